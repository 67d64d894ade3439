// Stand-in for Unity's RectTransform (UnityEngine): a Transform with plain layout values. Not the engine.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        [NotCloned] internal Vector2 m_anchoredPosition;
        [NotCloned] internal Vector2 m_sizeDelta = new Vector2(100f, 100f);
        private static readonly Vector2 s_Pivot = new Vector2(0.5f, 0.5f);    // Unity's default pivot

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }

        /// <summary>
        /// The offsets use Unity's formulas with the pivot held at its default centre, so with
        /// anchoredPosition (0,0) and sizeDelta (100,100) offsetMin is (-50,-50) and offsetMax is
        /// (50,50); Unity would use the RectTransform's own, settable pivot.
        /// </summary>
        public Vector2 offsetMin
        {
            get
            {
                return new Vector2(
                    m_anchoredPosition.x - m_sizeDelta.x * s_Pivot.x,
                    m_anchoredPosition.y - m_sizeDelta.y * s_Pivot.y);
            }
            set
            {
                Vector2 current = offsetMin;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                m_sizeDelta = new Vector2(m_sizeDelta.x - dx, m_sizeDelta.y - dy);
                m_anchoredPosition = new Vector2(
                    m_anchoredPosition.x + dx * (1f - s_Pivot.x),
                    m_anchoredPosition.y + dy * (1f - s_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                return new Vector2(
                    m_anchoredPosition.x + m_sizeDelta.x * (1f - s_Pivot.x),
                    m_anchoredPosition.y + m_sizeDelta.y * (1f - s_Pivot.y));
            }
            set
            {
                Vector2 current = offsetMax;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                m_sizeDelta = new Vector2(m_sizeDelta.x + dx, m_sizeDelta.y + dy);
                m_anchoredPosition = new Vector2(
                    m_anchoredPosition.x + dx * s_Pivot.x,
                    m_anchoredPosition.y + dy * s_Pivot.y);
            }
        }

        internal override void CopyLocalValues(Transform source)
        {
            base.CopyLocalValues(source);
            if (source is RectTransform other)
            {
                m_anchoredPosition = other.m_anchoredPosition;
                m_sizeDelta = other.m_sizeDelta;
            }
        }
    }
}
