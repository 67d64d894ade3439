// Stand-in for Unity's CanvasGroup (UnityEngine): alpha (kept in 0..1) and interactable as plain values.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;
    }
}
