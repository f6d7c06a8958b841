namespace C1.Framework
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Represents expand button in the <see cref="TreeRow"/> or in the <see cref="TreeHeader"/> object.
    /// </summary>
    public class ExpandButtonElement : CheckButtonElement
    {
        private IconElement _icon;
        private C1Icon _expandedIcon;
        private C1Icon _collapsedIcon;
        private C1Icon _curIcon;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpandButtonElement"/> class.
        /// </summary>
        public ExpandButtonElement()
            :base()
        {
            this.Style = new Style()
            {
                VerticalAlignment = Alignment.Center,
                HorizontalAlignment = Alignment.Center
            };

            // Builds the first icon child, so Children[0] exists before any change of Checked.
            IconUpdate();
        }


        /// <summary>
        /// Determines whether the element is enabled
        /// </summary>
        public override bool IsEnabled
        {
            get 
            {
                // The button is disabled whenever any ancestor is disabled.
                return this.Enabled && (Parent == null || Parent.IsEnabled); 
            }
        }

        /// <summary>
        /// Raises the <see cref="CheckButtonElement.CheckedChanged"/> event.
        /// </summary>
        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();

            IconUpdate();
        }

        /// <summary>
        /// Represents the source for the expanded <see cref="Icon"/>.
        /// </summary>
        protected virtual C1Icon ExpandedIcon
        {
            get
            {
                if (_expandedIcon == null)
                {
                    // The icon is created once on first use and reused, which lets IconUpdate
                    // compare by reference.
                    _expandedIcon = new C1PathIcon()
                    {
                        Data = C1IconTemplate.Minus,
                        AllowSmoothing = false,
                        Size = new System.Drawing.Size(8, 8),
                    };
                }
                return _expandedIcon;
            }
        }

        /// <summary>
        /// Represents the source for the collapsed <see cref="Icon"/>.
        /// </summary>
        protected virtual C1Icon CollapsedIcon
        {
            get
            {
                if (_collapsedIcon == null)
                {
                    _collapsedIcon = new C1PathIcon()
                    {
                        Data = C1IconTemplate.Plus,
                        AllowSmoothing = false,
                        Size = new System.Drawing.Size(8, 8),
                    };
                }
                return _collapsedIcon;
            }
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

        private void IconUpdate()
        {
            C1Icon new_icon = this.ExpandedIcon;
            // Checked means collapsed here, which matches TreeRow.Expanded, so a checked button
            // shows the plus icon.
            if (this.Checked)
            {
                new_icon = this.CollapsedIcon;
            }
            // The icon element is rebuilt only when the icon source actually changes, so a
            // repeated Checked value does no work.
            if (_curIcon != new_icon)
            {
                _curIcon = new_icon;
                _icon = IconElement.CreateElement(new_icon);

                // IconUpdate keeps the icon as the only child, always at index 0.
                if (this.Children.Count == 0)
                {
                    this.Children.Add(_icon);
                }
                else
                {
                    this.Children[0] = _icon;
                }
            }
        }
    }
}
