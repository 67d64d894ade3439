// Stand-in for Unity's Component (UnityEngine): the link to its GameObject and the GetComponent family. Not the engine.
namespace UnityEngine
{
    public class Component : Object
    {
        [NotCloned] internal GameObject m_gameObject;

        /// <summary>
        /// The getter makes no destroyed check, unlike Unity, which throws
        /// MissingReferenceException for a destroyed component.
        /// </summary>
        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject is null ? null : m_gameObject.m_transform; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>();
        }
    }
}
