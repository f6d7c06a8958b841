/*
 * A radio button element with a hotkey prefix, mnemonic support and a CheckedChanged event.
 * Clicking checks it, and becoming checked unchecks every other RadioButtonElement under the same
 * parent, so each parent acts as one group.
 */
using System;
using System.Windows.Forms;

namespace C1.Framework
{
    public class MnemonicRadioButtonElement : RadioButtonElement, IMnemonicElement
    {
        private System.Drawing.Text.HotkeyPrefix hotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;

        /// <summary>
        /// When true, clicking an already checked button does nothing, so a click cannot leave the
        /// group empty.
        /// </summary>
        public bool AutoChecked { get; set; } = true;
        
        public event EventHandler CheckedChanged;

        public MnemonicRadioButtonElement(Style style, params object[] content) : base(style, content)
        {
        }

        public MnemonicRadioButtonElement(Style style) : this(style, null)
        {
        }

        public MnemonicRadioButtonElement(params object[] content) : this(null, content)
        {
        }

        public MnemonicRadioButtonElement() : this(null, null)
        {
        }

        /// <summary>
        /// Toggles Checked and IsPressed together, then raises Click. With AutoChecked false, a
        /// second click unchecks the button.
        /// </summary>
        protected override void OnClick()
        {
            if (AutoChecked && Checked)
            {
                return;
            }
            Checked = IsPressed = !Checked;
            OnClick(EventArgs.Empty);
        }

        protected override void OnCheckedChanged()
        {
            // Only a button that became checked clears its siblings, and siblings that are not
            // radio buttons are left alone.
            if (Checked && Parent != null && Parent.HasChildren)
            {
                foreach (Element current in Parent.Children)
                {
                    var radioButton = current as RadioButtonElement;
                    if (radioButton != null)
                    {
                        radioButton.Checked = radioButton == this;
                    }
                }
            }
            if (CheckedChanged != null)
            {
                CheckedChanged(this, EventArgs.Empty);
            }
        }

        public override TextElement GetTextElement(bool force)
        {
            var textElement = base.GetTextElement(force);
            if (textElement == null)
            {
                return null;
            }
            ApplyHotkeyPrefix(textElement);
            return textElement;
        }

        /// <summary>
        /// Besides setting the hotkey prefix, this also centers the element vertically through its
        /// style.
        /// </summary>
        internal void ApplyHotkeyPrefix(Element element)
        {
            if (element == null)
            {
                return;
            }

            var style = element.Style != null ? element.Style : new Style();
            style.HotkeyPrefix = HotkeyPrefix;
            style.VerticalAlignment = Alignment.Center;
            element.Style = style;
            SetDirty();
        }

        /// <summary>
        /// Clicks the button only when it is visible and enabled, and returns whether it did.
        /// </summary>
        public bool HandleMnemonic()
        {
            if (Visible && Enabled)
            {
                PerformClick();
                return true;
            }
            return false;
        }

        public System.Drawing.Text.HotkeyPrefix HotkeyPrefix
        {
            get { return hotkeyPrefix; }
            set
            {
                if (hotkeyPrefix == value)
                {
                    return;
                }
                hotkeyPrefix = value;
                ApplyHotkeyPrefix(GetTextElement());
            }
        }
    }
}
