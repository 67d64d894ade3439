// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): current and the selected object; there is no pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Enabled event systems in enable order; the first is current, as in Unity.
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        [NotCloned]
        private GameObject m_CurrentSelected;

        static EventSystem()
        {
            StandIn.OnReset += () => s_EventSystems.Clear();
        }

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        // The start clicks handlers directly: no pointer is ever over a UI object.
        public bool IsPointerOverGameObject()
        {
            return false;
        }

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
