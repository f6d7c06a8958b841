/*
 * Radio button element whose first child is an icon that swaps between a checked and an unchecked
 * glyph whenever the checked state changes. Both icons are built once in the constructor from
 * virtual properties, so subclasses can supply their own. The unchecked icon is the one added at
 * construction.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// MnemonicRadioButtonElement with icons.
    /// </summary>
    public class RadioButtonWithIconElement : MnemonicRadioButtonElement
    {
        C1Icon _checkIcon;
        C1Icon _unCheckIcon;

        /// <summary>
        /// Default ctor
        /// </summary>
        public RadioButtonWithIconElement()
        {
            Style = new Style() { VerticalAlignment = Alignment.Center, HorizontalAlignment = Alignment.Center };
            // These virtual getters run from the constructor, so an override executes before a
            // derived class's constructor body and cannot rely on that class's fields.
            _checkIcon = CheckIcon;
            _unCheckIcon = UncheckedIcon;
            Children.Add(IconElement.CreateElement(_unCheckIcon));  
        }

        /// <summary>
        /// Check icon
        /// </summary>
        protected virtual C1Icon CheckIcon
        {
            get
            {
                // Each read builds a new 16x16 composite icon, which is why the constructor stores
                // the result instead of reading the property on every refresh.
                var iconcheck = new C1CompositeIcon { Size = new Size(16, 16) };
                var iconCheck = new C1PathIcon { ViewBox = new Rectangle(-1, -1, 15, 15), Data = C1IconTemplate.RadioCheck, AllowSmoothing = true };
                iconcheck.Icons.Add(iconCheck);
                return iconcheck;
            }
        }

        /// <summary>
        /// Unchecked icon
        /// </summary>
        protected virtual C1Icon UncheckedIcon
        {
            get
            {
                var iconUnckeck = new C1CompositeIcon { Size = new Size(16, 16) };
                var iconuncheck = new C1PathIcon { ViewBox = new Rectangle(-1, -1, 15, 15), Data = C1IconTemplate.RadioBorder, AllowSmoothing = true };
                iconUnckeck.Icons.Add(iconuncheck);
                return iconUnckeck;
            }
        }

        /// <summary>
        /// OnCheckedChanged
        /// </summary>
        protected override void OnCheckedChanged()
        {
            // The icon is swapped before the base handling runs.
            RefreshIcon();
            base.OnCheckedChanged();
        }

        /// <summary>
        /// GetTextElement
        /// </summary>
        /// <param name="force"></param>
        /// <returns></returns>
        public override TextElement GetTextElement(bool force)
        {
            var textElement = base.GetTextElement(force);
            if (textElement != null)
            {
                if (textElement.Style == null)
                {
                    textElement.Style = new Style();
                }
                // The padding is replaced on every call: 3 pixels left and right, 0 top and
                // bottom.
                textElement.Style.Padding = new System.Windows.Forms.Padding
                {
                    Left = 3,
                    Right = 3
                };
            }
            return textElement;
        }

        /// <summary>
        /// Dispose custom styles
        /// </summary>
        protected override void FinalizeUI()
        {
            Style?.Dispose();
            Children.Clear();
            base.FinalizeUI();
        }

        /// <summary>
        /// Refresh the icon depends on the state
        /// </summary>
        private void RefreshIcon()
        {
            if (Checked)
            {
                // Index 0 holds the icon element added by the constructor; it is replaced rather
                // than mutated.
                Children[0] = IconElement.CreateElement(_checkIcon);
            }
            else
            {
                Children[0] = IconElement.CreateElement(_unCheckIcon);
            }
        }
    }
}
