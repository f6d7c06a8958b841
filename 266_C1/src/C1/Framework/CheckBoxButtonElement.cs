namespace C1.Framework
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Represents check box in the <see cref="TreeRow"/> or in the <see cref="TreeHeader"/> object.
    /// </summary>
    public class CheckBoxButtonElement : CheckButtonElement
    {
        private C1Icon _cbIcon;
        private C1Icon _brIcon;
        private C1Icon _cIIcon;

        #region ** events

        /// <summary>
        /// Occurs when the checked state of the element changes.
        /// </summary>
        public event EventHandler CheckedChanged;

        #endregion ** events

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxButtonElement"/> class.
        /// </summary>
        public CheckBoxButtonElement()
            : base()
        {
            this.Style = new Style()
            {
                VerticalAlignment = Alignment.Center,
                HorizontalAlignment = Alignment.Center
            };

            // The three icon sources are built once; the getters return a new composite on each
            // call.
            _cbIcon = this.CheckIcon;
            _brIcon = this.UncheckedIcon;
            _cIIcon = this.IndeterminateIcon;

            // Starts in the unchecked look; checkedStateUpdate later replaces Children[0], so the
            // icon must stay at index 0.
            this.Children.Add(IconElement.CreateElement(_brIcon));
        }

        /// <summary>
        /// Represents the source for the check <see cref="Icon"/>.
        /// </summary>
        protected virtual C1Icon CheckIcon
        {
            get
            {
                // Each icon is 13 by 13; the mark layer uses a 12 by 12 view box offset by one
                // pixel so it sits inside the box outline.
                var iconComposite = new C1CompositeIcon()
                {
                    Size = new Size(13, 13)
                };
                var iconCheckBox = new C1PathIcon()
                {
                    ViewBox = new Rectangle(0, 0, 13, 13),
                    Data = C1IconTemplate.CheckBoxRect,
                    AllowSmoothing = false,
                };
                iconComposite.Icons.Add(iconCheckBox);
                iconComposite.Icons.Add(new C1PathIcon()
                {
                    ViewBox = new Rectangle(1, 1, 12, 12),
                    Data = C1IconTemplate.CheckMark,
                });
                return iconComposite;
            }
        }

        /// <summary>
        /// Represents the source for the unchecked <see cref="Icon"/>.
        /// </summary>
        protected virtual C1Icon UncheckedIcon
        {
            get
            {
                var iconComposite = new C1CompositeIcon()
                {
                    Size = new Size(13, 13)
                };
                var iconCheckBox = new C1PathIcon()
                {
                    ViewBox = new Rectangle(0, 0, 13, 13),
                    Data = C1IconTemplate.CheckBoxRect,
                    AllowSmoothing = false,
                };
                iconComposite.Icons.Add(iconCheckBox);
                return iconComposite;
            }
        }

        /// <summary>
        /// Represents the source for the indeterminate <see cref="Icon"/>.
        /// </summary>
        protected virtual C1Icon IndeterminateIcon
        {
            get
            {
                var iconComposite = new C1CompositeIcon()
                {
                    Size = new Size(13, 13),
                };
                var iconCheckBox = new C1PathIcon()
                {
                    ViewBox = new Rectangle(0, 0, 14, 14),
                    Data = C1IconTemplate.CheckBoxRect,
                    AllowSmoothing = false,
                };
                iconComposite.Icons.Add(iconCheckBox);
                iconComposite.Icons.Add(new C1PathIcon()
                {
                    ViewBox = new Rectangle(1, 1, 12, 12),
                    Data = C1IconTemplate.CheckBoxIndeterminate,
                });
                return iconComposite;
            }
        }

        /// <summary>
        /// Gets or sets whether indeterminate state is allowed.
        /// </summary>
        /// <remarks>
        /// If true, element will contain third state denoting indeterminate state of content checkboxes.
        /// </remarks>
        public bool ShowIndeterminate
        {
            get;
            set;
        }

        ///<summary>
        ///Returns the <see cref="IconElement"/> object for this instance .
        ///</summary>
        ///<returns>
        ///The <see cref="IconElement"/> object that represents the icon element in this .
        ///</returns>
        public IconElement GetIconElement()
        {
            foreach (object child in this.Children)
            {
                IconElement ie = child as IconElement;
                if (ie != null)
                {
                    return ie;
                }
            }
            return null;
        }

        /// <summary>
        /// Release unmanaged resources.
        /// </summary>
        protected override void FinalizeUI()
        {
            this.Style?.Dispose();
            this.Children.Clear();
            base.FinalizeUI();
        }

        /// <summary>
        /// Raises the <see cref="CheckButtonElement.CheckedChanged"/> event.
        /// </summary>
        protected override void OnCheckedChanged()
        {
            // The icon is swapped before the base event and this class's own CheckedChanged run,
            // so handlers see the new look.
            checkedStateUpdate();
            base.OnCheckedChanged();

            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        private void checkedStateUpdate()
        {
            if (Checked)
            {
                // The indeterminate icon is used only when ShowIndeterminate is set and the state
                // is Indeterminate while Checked is true; otherwise an indeterminate state shows
                // as checked.
                if (ShowIndeterminate && CheckState == CheckState.Indeterminate)
                {
                    this.Children[0] = IconElement.CreateElement(_cIIcon);
                }
                else 
                {
                    this.Children[0] = IconElement.CreateElement(_cbIcon);
                }
            }
            else 
            {
                this.Children[0] = IconElement.CreateElement(_brIcon);
            }
        }
    }
}
