/*
 * A button element that shows its text and image with a configurable hotkey prefix (Hide by
 * default) and clicks itself when its mnemonic is handled. The prefix is written into the child
 * elements' styles each time they are fetched through the getters and again when HotkeyPrefix
 * changes. Gaining and losing focus toggles IsHot on the text element and the first icon child.
 */
using System.Windows.Forms;

namespace C1.Framework
{
    public class MnemonicButtonElement : ButtonElement, IMnemonicElement
    {
        private System.Drawing.Text.HotkeyPrefix hotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;

        public MnemonicButtonElement(Style style, params object[] content) : base(style, content)
        {
        }

        public MnemonicButtonElement(Style style) : this(style, null)
        {
        }

        public MnemonicButtonElement(params object[] content) : this(null, content)
        {
        }

        public MnemonicButtonElement() : this(null, null)
        {
        }

        /// <summary>
        /// Each fetch reapplies the prefix, so a text element created later still gets the current
        /// setting.
        /// </summary>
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
        /// Reuses the element's Style when it has one and otherwise assigns a new Style. Either way
        /// the button is marked dirty. A null element does nothing.
        /// </summary>
        internal void ApplyHotkeyPrefix(Element element)
        {
            if (element == null)
            {
                return;
            }

            var style = element.Style != null ? element.Style : new Style();
            style.HotkeyPrefix = HotkeyPrefix;
            element.Style = style;
            SetDirty();
        }

        public ImageElement GetImageElement(bool force)
        {
            var imageElement = base.GetImageElement(force);
            if (imageElement == null)
            {
                return null;
            }
            ApplyHotkeyPrefix(imageElement);
            return imageElement;
        }

        /// <summary>
        /// Returns the first IconElement child, or null when there is none.
        /// </summary>
        public IconElement GetIconElement()
        {
            foreach (Element child in this.Children)
            {
                var iconElement = child as IconElement;
                if (iconElement != null)
                {
                    return iconElement;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets IsHot on the text and icon while focused, and OnLostFocus clears both.
        /// </summary>
        public override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            var textElement = GetTextElement();
            if (textElement != null)
            {
                textElement.IsHot = true;
            }
            var iconElement = GetIconElement();
            if (iconElement != null)
            {
                iconElement.IsHot = true;
            }
        }

        public override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            var textElement = GetTextElement();
            if (textElement != null)
            {
                textElement.IsHot = false;
            }
            var iconElement = GetIconElement();
            if (iconElement != null)
            {
                iconElement.IsHot = false;
            }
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
            // An equal value returns early. A new value is applied to the current text and image
            // elements.
            set
            {
                if (hotkeyPrefix == value)
                {
                    return;
                }
                hotkeyPrefix = value;
                ApplyHotkeyPrefix(GetTextElement());
                ApplyHotkeyPrefix(GetImageElement());
            }
        }
    }
}
