// Stand-in for Unity's UI Dropdown (UnityEngine.UI): options and value; a new value fires onValueChanged. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        private List<OptionData> m_Options = new List<OptionData>();
        private int m_Value;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }

        // As in Unity: ignored when unchanged or without options, else clamped to the options and announced.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0)
                {
                    return;
                }
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }

        // Unity redraws the caption with the selected option's text; nothing is drawn here, so there is nothing to redraw.
        public void RefreshShownValue()
        {
        }
    }
}
