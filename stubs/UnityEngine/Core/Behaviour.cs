// Stand-in for Unity's Behaviour (UnityEngine): a component that can be enabled and disabled. Not the engine.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [NotCloned] internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (this is MonoBehaviour behaviour)
                {
                    Engine.OnEnabledChanged(behaviour);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && m_gameObject is not null && !IsDead && m_gameObject.activeInHierarchy; }
        }
    }
}
