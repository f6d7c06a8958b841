/*
 * Builds the nav bar's appearance from nested style objects. NavBarStyle holds grip, button,
 * panel, section and separator styles. NavBarPanelStyle holds a header and a border style, and
 * NavBarSectionStyle holds a header style. Each child is exposed through a read-only property
 * marked for Content serialization, and ShouldSerializeX/ResetX pairs hand off to the child's
 * HasCustomValues and ResetStyle. A parent reports custom values when any child has them.
 * NavBarStyle and NavBarPanelStyle reset by muting events across their subtree through
 * StyleActive, resetting each child, restoring the saved flag and raising one StyleChanged.
 */
using System;
using System.ComponentModel;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
    public class NavBarStyle : NavBarBaseStyle, IDisposable
    {
        /// <summary>
        /// The constructor creates each child style, and the read-only properties below return
        /// these same instances, so callers edit them in place rather than replacing them.
        /// </summary>
        private NavBarGripStyle _gripStyle;
        private NavBarCommonButtonStyle _buttonStyle;
        private NavBarPanelStyle _panelStyle;
        private NavBarSectionStyle _sectionStyle;
        private NavBarSeparatorStyle _seporatorStyle;

        /// <summary>
        /// Every child style receives the same owning control as this object.
        /// </summary>
        internal NavBarStyle(C1NavBar control) : base(control)
        {
            _gripStyle = new NavBarGripStyle(control);
            _buttonStyle = new NavBarCommonButtonStyle(control);
            _panelStyle = new NavBarPanelStyle(control);
            _sectionStyle = new NavBarSectionStyle(control);
            _seporatorStyle = new NavBarSeparatorStyle(control);
        }

        #region overrides

        /// <summary>
        /// Standard dispose pattern: the real work is in Dispose(bool), and finalization is
        /// suppressed afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When disposing is true, this disposes the button and panel child styles, and the null
        /// checks skip any that are missing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_buttonStyle != null)
                    _buttonStyle.Dispose();
                if (_panelStyle != null)
                    _panelStyle.Dispose();
            }
        }
        #endregion

        #region Grip
        /// <summary>
        /// With Content visibility the designer writes the grip style's own properties instead of
        /// assigning a new object, which matters because this property has no setter.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("NavBarStyle.Grip", "Represents style of grip."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ]
        public NavBarGripStyle Grip
        {
            get { return _gripStyle; }
        }
        /// <summary>
        /// The designer matches this method to the Grip property by its name pattern, so renaming
        /// the property without renaming this pair loses the serialization check.
        /// </summary>
        internal bool ShouldSerializeGrip()
        {
            return Grip.HasCustomValues();
        }

        internal void ResetGrip()
        {
            Grip.ResetStyle();
        }
        #endregion Grip

        #region Button
        [
        C1Category("Appearance"),
        C1Description("NavBarStyle.Button", "Represents style of buttons."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ]
        public NavBarCommonButtonStyle Button
        {
            get { return _buttonStyle; }
        }

        /// <summary>
        /// Serialized only when the button style differs from its defaults.
        /// </summary>
        internal bool ShouldSerializeButton()
        {
            return Button.HasCustomValues();
        }

        internal void ResetButton()
        {
            Button.ResetStyle();
        }
        #endregion Button

        #region Panel
        [
        C1Category("Appearance"),
        C1Description("NavBarStyle.Panel", "Represents style of panels."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ]
        public NavBarPanelStyle Panel
        {
            get { return _panelStyle; }
        }

        /// <summary>
        /// The panel style reports custom values when its header or border does.
        /// </summary>
        internal bool ShouldSerializePanel()
        {
            return Panel.HasCustomValues();
        }

        internal void ResetPanel()
        {
            Panel.ResetStyle();
        }
        #endregion Panel

        #region Section
        [
        C1Category("Appearance"),
        C1Description("NavBarStyle.Section", "Represents style of sections."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),]
        public NavBarSectionStyle Section
        {
            get { return _sectionStyle; }
        }


        /// <summary>
        /// The section style reports custom values only through its header.
        /// </summary>
        internal bool ShouldSerializeSection()
        {
            return Section.HasCustomValues();
        }

        internal void ResetSection()
        {
            Section.ResetStyle();
        }
        #endregion Section

        #region Separator
        [
        C1Category("Appearance"),
        C1Description("NavBarStyle.Separator", "Represents style of separator."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),]
        public NavBarSeparatorStyle Separator
        {
            get { return _seporatorStyle; }
        }

        /// <summary>
        /// Serialized only when the separator style reports custom values.
        /// </summary>
        internal bool ShouldSerializeSeparator()
        {
            return Separator.HasCustomValues();
        }

        internal void ResetSeparator()
        {
            Separator.ResetStyle();
        }
        #endregion Separator

        #region Common
        /// <summary>
        /// The getter reads only this object's own flag, while the setter pushes the value down
        /// through every child. The panel and section styles forward it further to their headers
        /// and borders, so one assignment mutes or unmutes the whole tree.
        /// </summary>
        internal bool StyleActive
        {
            get { return RaiseStyleEvents; }
            set
            {
                RaiseStyleEvents = value;
                Grip.RaiseStyleEvents = value;
                Panel.StyleActive = value;
                Button.RaiseEvents = value;
                Section.StyleActive = value;
                Separator.RaiseStyleEvents = value;
            }
        }
        #endregion
        #region General [overriden]
        /// <summary>
        /// True as soon as any of the five children reports custom values; the checks stop at the
        /// first true result.
        /// </summary>
        internal override bool HasCustomValues()
        {

            return ShouldSerializeButton() || ShouldSerializePanel() || ShouldSerializeSection() ||
            ShouldSerializeSeparator() || ShouldSerializeGrip();
        }

        /// <summary>
        /// Returns early when nothing is customised, so a reset of default styles raises no event.
        /// Children are reset with events muted, and the saved value is restored rather than true,
        /// so a tree that was already muted stays muted.
        /// </summary>
        internal override void ResetStyle()
        {
            if (!HasCustomValues()) return;
            bool save = this.StyleActive;
            this.StyleActive = false;

            ResetSection();
            ResetPanel();
            ResetGrip();
            ResetButton();
            ResetSeparator();

            this.StyleActive = save;

            // One notification covers the whole reset instead of one per child that changed.
            RaiseStyleChanged();
        }
        #endregion
    }

    /// <summary>
    /// Panel appearance made of a header style and a border style, with the same mute, reset and
    /// serialize pattern as NavBarStyle.
    /// </summary>
    public class NavBarPanelStyle : NavBarBaseStyle, IDisposable
    {
        private NavBarPanelHeaderStyle _headerStyle;
        private NavBarBorderStyle _borderStyle;

        internal NavBarPanelStyle(C1NavBar control)
            : base(control)
        {
            _headerStyle = new NavBarPanelHeaderStyle(control);
            _borderStyle = new NavBarBorderStyle(control);
        }

        #region overrides

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the header style is disposed here, and only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_headerStyle != null)
                    _headerStyle.Dispose();
            }
        }
        #endregion

        #region Header
        [
        C1Category("Appearance"),
        C1Description("NavBarPanelStyle.Header", "Represents style of panel header."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),]
        public NavBarPanelHeaderStyle Header
        {
            get
            {
                return _headerStyle;
            }
        }

        /// <summary>
        /// Reads the field directly; it is the same instance the Header property returns.
        /// </summary>
        internal bool ShouldSerializeHeader()
        {
            return _headerStyle.HasCustomValues();
        }

        internal void ResetHeader()
        {
            Header.ResetStyle();
        }
        #endregion

        #region Border
        [
        C1Category("Appearance"),
        C1Description("NavBarPanelStyle.Border", "Gets style for the panel border."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),]
        public NavBarBorderStyle Border
        {
            get
            {
                return _borderStyle;
            }
        }

        internal bool ShouldSerializeBorder()
        {
            return _borderStyle.HasCustomValues();
        }

        internal void ResetBorder()
        {
            Border.ResetStyle();
        }
        #endregion

        #region Common
        /// <summary>
        /// Mutes or unmutes this style, its border and its header together.
        /// </summary>
        internal bool StyleActive
        {
            get { return RaiseStyleEvents; }
            set
            {
                RaiseStyleEvents = value;
                Border.RaiseStyleEvents = value;
                Header.RaiseStyleEvents = value;
            }
        }
        #endregion

        #region General [overriden]
        /// <summary>
        /// Skips everything when neither child is customised. Otherwise it resets the header and
        /// border silently and then raises a single StyleChanged.
        /// </summary>
        internal override void ResetStyle()
        {
            if (!HasCustomValues()) return;
            bool save = this.StyleActive;
            this.StyleActive = false;

            ResetHeader();
            ResetBorder();

            this.StyleActive = save;

            RaiseStyleChanged();
        }

        /// <summary>
        /// True when the header or the border has custom values.
        /// </summary>
        internal override bool HasCustomValues()
        {
            return ShouldSerializeHeader() || ShouldSerializeBorder();
        }
        #endregion
    }

    /// <summary>
    /// Section appearance, which currently consists only of the section header style.
    /// </summary>
    public class NavBarSectionStyle : NavBarBaseStyle
    {
        private NavBarSectionHeaderStyle _headerStyle;

        public NavBarSectionStyle(C1NavBar owner)
            : base(owner)
        {
            _headerStyle = new NavBarSectionHeaderStyle(owner);
        }

        #region Header
        [
        C1Category("Appearance"),
        C1Description("NavBarSectionStyle.Header", "Represents style of section header."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),]
        public NavBarSectionHeaderStyle Header
        {
            get
            {
                return _headerStyle;
            }
        }

        internal bool ShouldSerializeHeader()
        {
            return _headerStyle.HasCustomValues();
        }

        internal void ResetHeader()
        {
            Header.ResetStyle();
        }
        #endregion

        #region Common
        /// <summary>
        /// Propagates the flag to the header so both mute or unmute together.
        /// </summary>
        internal bool StyleActive
        {
            get { return RaiseStyleEvents; }
            set
            {
                RaiseStyleEvents = value;
                Header.RaiseStyleEvents = value;
            }
        }
        #endregion

        /// <summary>
        /// Resets the header directly, with no early return and no muting, so any notifications the
        /// header raises during its reset pass straight through.
        /// </summary>
        internal override void ResetStyle()
        {
            ResetHeader();
        }

        internal override bool HasCustomValues()
        {
            return ShouldSerializeHeader();
        }
    }
}
