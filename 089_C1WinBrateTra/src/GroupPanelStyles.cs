// Written from its callers (BrateTraGroupPanel.Styles, GroupPanelThemeProvider, GroupPanelElement): the group panel's
// styles: the common style (colors, background image, drag marker) and the style of a group's button.
namespace C1.Win.BrateTra
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using C1.Framework;

    /// <summary>The styles of a <see cref="BrateTraGroupPanel"/>.</summary>
    public class GroupPanelStyles
    {
        private readonly CommonGroupPanelStyle _common = new CommonGroupPanelStyle("Common");
        private readonly Style _group = new Style("Group");
        private bool _isDefault = true;

        public GroupPanelStyles()
        {
            Reset();
            _common.StyleChanged += (s, e) => OnChanged("Common");
            _group.StyleChanged += (s, e) => OnChanged("Group");
        }

        /// <summary>Raised when a style changes, with the style's name.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The panel's colors, border, background image and drag marker.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        internal CommonGroupPanelStyle Common
        {
            get { return _common; }
        }

        /// <summary>The button that stands for a group.</summary>
        [Browsable(false)]
        public Style Group
        {
            get { return _group; }
        }

        /// <summary>Whether the styles hold their default values.</summary>
        [Browsable(false)]
        public bool IsDefault
        {
            get { return _isDefault; }
        }

        /// <summary>Gives the styles their default values.</summary>
        public void Reset()
        {
            _common.SetDefaultColors(SystemColors.Window, SystemColors.GrayText, SystemColors.ControlDark);
            _common.BackImage = null;
            _common.DragMarkerColor = SystemColors.Highlight;
            _common.Padding = new Thickness(4);
            _group.BackColor = SystemColors.Control;
            _group.ForeColor = SystemColors.ControlText;
            _group.BorderColor = SystemColors.ControlDark;
            _group.Border = new Thickness(1);
            _group.Padding = new Thickness(4, 2, 4, 2);
            _group.Margins = new Thickness(0, 0, 4, 0);
            _isDefault = true;
        }

        private void OnChanged(string name)
        {
            _isDefault = false;
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
