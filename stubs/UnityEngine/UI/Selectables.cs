// Stand-in for Unity's UnityEngine.UI controls (Selectable, Button, Toggle, ToggleGroup, Slider, Dropdown,
// InputField): they hold their values and fire their events; the ...WithoutNotify setters don't fire.
// The m_ fields may be set by scene and bundle lists (e.g. Slider m_MaxValue=255, Toggle m_Group=<path>).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        // The Image the control tints: the one on its own object, as a control made in the editor has.
        public Image image
        {
            get
            {
                Image img = GetComponent<Image>();
                if (img == null) img = gameObject.AddComponent<Image>();
                return img;
            }
        }

        // Gives the control the keyboard focus; there is no keyboard focus to move here.
        public virtual void Select() { }
    }

    public class Button : Selectable
    {
        private UnityEvent m_OnClick = new UnityEvent();
        public UnityEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : Selectable
    {
        private bool m_IsOn;
        private ToggleGroup m_Group;
        private UnityEvent<bool> m_OnValueChanged = new UnityEvent<bool>();

        public UnityEvent<bool> onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public ToggleGroup group { get => m_Group; set => m_Group = value; }

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        private void Set(bool value, bool sendCallback)
        {
            // The last toggle on in a group that doesn't allow switching off stays on.
            if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherToggleOn(this))
                value = true;
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_IsOn && m_Group != null) m_Group.SwitchOthersOff(this, sendCallback);
            if (sendCallback) m_OnValueChanged.Invoke(m_IsOn);
        }
    }

    // The toggles of a group are the active toggles whose group it is.
    public class ToggleGroup : UIBehaviour
    {
        private bool m_AllowSwitchOff;

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        internal void SwitchOthersOff(Toggle on, bool sendCallback)
        {
            foreach (Toggle t in FindObjectsOfType<Toggle>())
            {
                if (t == on || t.group != this || !t.isOn) continue;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }

        internal bool AnyOtherToggleOn(Toggle toggle)
        {
            foreach (Toggle t in FindObjectsOfType<Toggle>())
                if (t != toggle && t.group == this && t.isOn) return true;
            return false;
        }
    }

    public class Slider : Selectable
    {
        private float m_MinValue;
        private float m_MaxValue = 1f;
        private bool m_WholeNumbers;
        private float m_Value;
        private UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();

        public UnityEvent<float> onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public float value { get => m_Value; set => Set(value, true); }

        public void SetValueWithoutNotify(float input) { Set(input, false); }

        private void Set(float input, bool sendCallback)
        {
            float v = System.Math.Min(System.Math.Max(input, m_MinValue), m_MaxValue);
            if (m_WholeNumbers) v = (float)System.Math.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
            public OptionData(string text) { this.text = text; }
        }

        private int m_Value;
        private List<OptionData> m_Options = new List<OptionData>();
        private UnityEvent<int> m_OnValueChanged = new UnityEvent<int>();

        public List<OptionData> options { get => m_Options; set => m_Options = value; }
        public UnityEvent<int> onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public int value { get => m_Value; set => Set(value, true); }

        public void SetValueWithoutNotify(int input) { Set(input, false); }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options)
                m_Options.Add(new OptionData(s));
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }

        // Opening the list puts a blocker over the canvas behind it; nothing is opened here.
        protected virtual GameObject CreateBlocker(Canvas rootCanvas) => null;

        private void Set(int input, bool sendCallback)
        {
            // The value is an index into the options, when there are any.
            if (m_Options.Count > 0)
                input = System.Math.Min(System.Math.Max(input, 0), m_Options.Count - 1);
            if (input == m_Value) return;
            m_Value = input;
            if (sendCallback) m_OnValueChanged.Invoke(input);
        }
    }

    public class InputField : Selectable
    {
        private string m_Text = "";
        private UnityEvent<string> m_OnValueChanged = new UnityEvent<string>();
        private UnityEvent<string> m_OnEndEdit = new UnityEvent<string>();

        public UnityEvent<string> onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public UnityEvent<string> onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }

        public string text { get => m_Text; set => Set(value, true); }

        public void SetTextWithoutNotify(string input) { Set(input, false); }

        private void Set(string input, bool sendCallback)
        {
            input = input ?? "";
            if (input == m_Text) return;
            m_Text = input;
            if (sendCallback) m_OnValueChanged.Invoke(input);
        }
    }
}
