using C1.Framework.Theming;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Framework
{
    /// <summary>
    /// Represents a button that allows to expand or collapse nodes in <see cref="TreePanel"/>. 
    /// </summary>
    public class ExpandButtonElement : CheckButtonElement
    {
        private IconElement _icon;
        private C1Icon _expandedIcon;
        private C1Icon _collapsedIcon;
        private C1Icon _currentIcon;

        /// <summary>
        /// Create a new instance of the ExpandButtonElement class.
        /// </summary>
        public ExpandButtonElement()
        {
            // Centers the icon within the button's bounds.
            Style = new Style
            {
                VerticalAlignment = Alignment.Center,
                HorizontalAlignment = Alignment.Center
            };
            UpdateIcon();
        }

        /// <summary>
        /// Whether the element is Enabled.
        /// </summary>
        public override bool IsEnabled
        {
            // Also disabled whenever its parent is disabled.
            get
            {
                return Enabled && (Parent == null || Parent.IsEnabled);
            }
        }

        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();
            // The icon follows the new checked state after the base class handles the change.
            UpdateIcon();
        }

        /// <summary>
        /// The icon used to represent a node is expanded.
        /// </summary>
        protected virtual C1Icon ExpandedIcon
        {
            get
            {
                if (_expandedIcon == null)
                {
                    // Created on first use and reused, so each button builds each icon at most
                    // once.
                    _expandedIcon = new C1PathIcon { Data = C1IconTemplate.Minus, AllowSmoothing = false, Size = new Size(8, 8) };
                }
                return _expandedIcon;
            }
        }

        /// <summary>
        /// The icon used to represent a node is collapsed.
        /// </summary>
        protected virtual C1Icon CollapsedIcon
        {
            get
            {
                if (_collapsedIcon == null)
                {
                    _collapsedIcon = new C1PathIcon { Data = C1IconTemplate.Plus, AllowSmoothing = false, Size = new Size(8, 8) };
                }
                return _collapsedIcon;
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

        #region Private Methods

        private void UpdateIcon()
        {
            C1Icon newIcon = ExpandedIcon;
            // Checked means collapsed, matching TreeRow.Expanded.
            if (Checked)
            {
                newIcon = CollapsedIcon;
            }
            // A new element is made only when the icon changes, avoiding needless rebuilds.
            if (_currentIcon != newIcon)
            {
                _currentIcon = newIcon;
                _icon = IconElement.CreateElement(newIcon);
                // The icon is always the only child: added the first time, replaced afterwards.
                if (Children.Count == 0)
                {
                    Children.Add(_icon);
                }
                else
                {
                    Children[0] = _icon;
                }
            }
        }
        #endregion
    }
}
