// Stand-in for TextMeshPro (TMPro): texts that hold their string and echo each change while shown,
// and the dropdown with its options and value notifications.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        string m_text = "";

        /// <summary>Each change while the object is shown in a scene echoes "[text] parent/name: text".</summary>
        public virtual string text
        {
            get => m_text;
            set
            {
                if (m_text == value) return;
                m_text = value;
                if (gameObject.sceneData != null && isActiveAndEnabled) Echo();
            }
        }

        /// <summary>A text coming into view is seen as well.</summary>
        void OnEnable() { if (!string.IsNullOrEmpty(m_text)) Echo(); }

        void Echo() => Engine.Echo("text", ShortPath() + ": " + (m_text ?? "").Replace("\r", "").Replace("\n", "\\n"));

        string ShortPath() => transform.parent != null ? transform.parent.name + "/" + name : name;
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            string m_Text;
            public string text { get => m_Text; set => m_Text = value; }
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        TMP_Text m_CaptionText;
        int m_Value;
        List<OptionData> m_Options = new List<OptionData>();
        DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>An index into options; ignored while there are none, clamped otherwise; a change notifies.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string o in options) m_Options.Add(new OptionData(o));
            RefreshShownValue();
        }

        /// <summary>Shows the chosen option's text on the caption text (m_CaptionText), if one is set.</summary>
        public void RefreshShownValue()
        {
            if (m_CaptionText == null) return;
            m_CaptionText.text = m_Options.Count > 0 && m_Value >= 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text ?? "" : "";
        }
    }
}
