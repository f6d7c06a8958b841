using System;
using System.Drawing;

namespace C1.Framework
{
    /// <summary>
    /// Represents a check box element of <see cref="TreePanel"/>. 
    /// </summary>
    public class CheckBoxButtonElement : CheckButtonElement
    {
        private C1Icon _checkedIcon;
        private C1Icon _uncheckedIcon;

        /// <summary>
        /// Occurs when the value of the <see cref="Checked"/> property changes.
        /// </summary>
        public event EventHandler CheckedChanged;

        /// <summary>
        /// Create a new instance of the CheckBoxButtonElement class.
        /// </summary>
        public CheckBoxButtonElement()
        {
            // Centers the icon inside the check box bounds.
            Style = new Style
            {
                VerticalAlignment = Alignment.Center,
                HorizontalAlignment = Alignment.Center
            };
            // Each getter builds a new icon, so both are cached once per instance here.
            _checkedIcon = CheckIcon;
            _uncheckedIcon = UncheckedIcon;
            // Starts unchecked; UpdateIcon relies on this child sitting at index 0.
            Children.Add(IconElement.CreateElement(_uncheckedIcon));
        }

        /// <summary>
        /// The image used to represent the checked option button.
        /// </summary>
        protected virtual C1Icon CheckIcon
        {
            get
            {
                // A 13x13 box drawn with the check mark inside it.
                C1CompositeIcon result = new C1CompositeIcon { Size = new Size(13, 13) };
                var checkRectIcon = new C1PathIcon
                {
                    ViewBox = new Rectangle(0, 0, 13, 13),
                    Data = C1IconTemplate.CheckBoxRect,
                    AllowSmoothing = false
                };
                result.Icons.Add(checkRectIcon);
                // The check mark uses a view box offset by one pixel so it sits inside the box
                // outline.
                result.Icons.Add(new C1PathIcon
                {
                    ViewBox = new Rectangle(1, 1, 12, 12),
                    Data = C1IconTemplate.CheckMark,
                });
                return result;
            }
        }

        /// <summary>
        /// The image used to represent the unchecked option button.
        /// </summary>
        protected virtual C1Icon UncheckedIcon
        {
            get
            {
                C1CompositeIcon result = new C1CompositeIcon { Size = new Size(13, 13) };
                var strokeColor = new C1PathIcon
                {
                    ViewBox = new Rectangle(0, 0, 13, 13),
                    Data = C1IconTemplate.CheckBoxRect,
                    AllowSmoothing = false
                };
                result.Icons.Add(strokeColor);
                return result;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void FinalizeUI()
        {
            Style?.Dispose();
            Children.Clear();
            base.FinalizeUI();
        }

        protected override void OnCheckedChanged()
        {
            // The icon is swapped before base handling and the event, so handlers see the new
            // look.
            UpdateIcon();
            base.OnCheckedChanged();

            // fire event
            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        #region Private Methods

        private void UpdateIcon()
        {
            if (Checked)
            {
                // Only index 0 is replaced; any other children are left alone.
                Children[0] = IconElement.CreateElement(_checkedIcon);
            }
            else
            {
                Children[0] = IconElement.CreateElement(_uncheckedIcon);
            }
        }
        #endregion
    }
}
