// Stand-in for TextMesh Pro (not available here): the text components (TMP_Text, TextMeshProUGUI,
// TextMeshPro) keep their text and looks; TMP_InputField (text with onValueChanged, characterLimit,
// Alphanumeric validation) and TMP_Dropdown (options, value with onValueChanged). The host types
// through TMP_InputField.Type and picks through TMP_Dropdown.Choose.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { Left, Center }

    public struct VertexGradient
    {
        public Color topLeft, topRight, bottomLeft, bottomRight;

        public VertexGradient(Color topLeft, Color topRight, Color bottomLeft, Color bottomRight)
        {
            this.topLeft = topLeft; this.topRight = topRight; this.bottomLeft = bottomLeft; this.bottomRight = bottomRight;
        }
    }

    public abstract class TMP_Text : Graphic
    {
        [SerializeField] string m_text = "";
        public virtual string text { get => m_text; set => m_text = value; }
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;
        public VertexGradient colorGradient;

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public enum CharacterValidation { None, Alphanumeric }

        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        /// <summary>0: no limit.</summary>
        public int characterLimit;
        public CharacterValidation characterValidation;
        [SerializeField] string m_Text = "";

        /// <summary>Cut to characterLimit; onValueChanged fires only on a change.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_Text) return;
                m_Text = v;
                onValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>Host: a user types typed into the field (replacing its text): characters the validation
        /// refuses are dropped and typing stops at characterLimit. Ignored when not usable.</summary>
        public void Type(string typed)
        {
            if (!Usable) return;
            var sb = new StringBuilder();
            foreach (char c in typed ?? "")
            {
                if (characterLimit > 0 && sb.Length >= characterLimit) break;
                if (characterValidation == CharacterValidation.Alphanumeric && !char.IsAsciiLetterOrDigit(c)) continue;
                sb.Append(c);
            }
            text = sb.ToString();
        }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;

        public List<OptionData> options => m_Options;

        /// <summary>Clamped to the options; onValueChanged fires only on a change (never without options).</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (m_Options.Count == 0) return;
                int v = Math.Clamp(value, 0, m_Options.Count - 1);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options) m_Options.Add(new OptionData(s));
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }

        /// <summary>Host: a user picks option index (ignored when not usable).</summary>
        public void Choose(int index)
        {
            if (Usable) value = index;
        }
    }
}
