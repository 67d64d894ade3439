// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): current; nothing is selected and there is no pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Enabled event systems in enable order; the first is current, as in Unity.
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        static EventSystem()
        {
            StandIn.OnReset += () => s_EventSystems.Clear();
        }

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
        }

        // The start clicks handlers directly: nothing is ever selected.
        public GameObject currentSelectedGameObject
        {
            get { return null; }
        }

        // The start clicks handlers directly: no pointer is ever over a UI object.
        public bool IsPointerOverGameObject()
        {
            return false;
        }

        /// <summary>
        /// Always false too, whatever the pointer id; Unity answers for that pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }

        protected void OnEnable()
        {
            s_EventSystems.Add(this);
        }

        protected void OnDisable()
        {
            s_EventSystems.Remove(this);
        }
    }
}
