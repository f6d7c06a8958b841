/*
 * Groups the navigation bar's appearance settings into a tree of style objects that share one
 * owner C1NavBar. NavBarStyle creates the grip, button, panel, section and separator styles.
 * NavBarPanelStyle holds header and border styles, and NavBarSectionStyle holds a header style.
 * Each composite reports ShouldSerialize as true when any child does, and resets by resetting its
 * children. While NavBarStyle and NavBarPanelStyle reset, FireEvents is switched off down the tree
 * and one RaiseStyleChanged follows. NavBarBorderStyle falls back to the active renderer's border
 * color until a color of its own is stored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Represents the overall style of the navigation bar.
    /// </summary>
    public class NavBarStyle : NavBarBaseStyle, IDisposable
    {
        /// <summary>
        /// Sub-styles are created once in the constructor and exposed through getters without
        /// setters, so the designer serializes their contents rather than replacing them.
        /// </summary>
        private NavBarGripStyle _grip;
        private NavBarCommonButtonStyle _button;
        private NavBarPanelStyle _panel;
        private NavBarSectionStyle _section;
        private NavBarSeparatorStyle _separator;

        internal NavBarStyle(C1NavBar owner) : base(owner)
        {
            _grip = new NavBarGripStyle(owner);
            _button = new NavBarCommonButtonStyle(owner);
            _panel = new NavBarPanelStyle(owner);
            _section = new NavBarSectionStyle(owner);
            _separator = new NavBarSeparatorStyle(owner);
        }

        /// <summary>
        /// Releases the resources used by the style.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used by the style.
        /// </summary>
        /// <param name="disposing">True to release managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the button and panel sub-styles are disposed here, and only when called from
            // Dispose().
            if (disposing)
            {
                if (_button != null)
                    _button.Dispose();
                if (_panel != null)
                    _panel.Dispose();
            }
        }

        /// <summary>
        /// Represents style of grip.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "NavBarStyle.Grip", "Represents style of grip.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarGripStyle Grip
        {
            get { return _grip; }
        }

        /// <summary>
        /// ShouldSerializeX and ResetX follow the WinForms designer naming pattern, letting the
        /// designer and property grid decide whether X is written to code and whether Reset is
        /// offered.
        /// </summary>
        internal bool ShouldSerializeGrip() { return Grip.ShouldSerialize(); }

        internal void ResetGrip() { Grip.ResetStyle(); }

        /// <summary>
        /// Represents style of buttons.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "NavBarStyle.Button", "Represents style of buttons.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarCommonButtonStyle Button
        {
            get { return _button; }
        }

        internal bool ShouldSerializeButton() { return Button.ShouldSerialize(); }

        internal void ResetButton() { Button.ResetStyle(); }

        /// <summary>
        /// Represents style of panels.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "NavBarStyle.Panel", "Represents style of panels.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarPanelStyle Panel
        {
            get { return _panel; }
        }

        internal bool ShouldSerializePanel() { return Panel.ShouldSerialize(); }

        internal void ResetPanel() { Panel.ResetStyle(); }

        /// <summary>
        /// Represents style of sections.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "NavBarStyle.Section", "Represents style of sections.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarSectionStyle Section
        {
            get { return _section; }
        }

        internal bool ShouldSerializeSection() { return Section.ShouldSerialize(); }

        internal void ResetSection() { Section.ResetStyle(); }

        /// <summary>
        /// Represents style of separator.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "NavBarStyle.Separator", "Represents style of separator.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarSeparatorStyle Separator
        {
            get { return _separator; }
        }

        internal bool ShouldSerializeSeparator() { return Separator.ShouldSerialize(); }

        internal void ResetSeparator() { Separator.ResetStyle(); }

        /// <summary>
        /// Declared new rather than override, so setting it cascades to every sub-style only
        /// through a NavBarStyle reference; the getter reads only this object's own flag.
        /// </summary>
        internal new bool FireEvents
        {
            get { return base.FireEvents; }
            set
            {
                base.FireEvents = value;
                Grip.FireEvents = value;
                Panel.FireEvents = value;
                Button.FireEvents = value;
                Section.FireEvents = value;
                Separator.FireEvents = value;
            }
        }

        /// <summary>
        /// True when any sub-style holds a non-default value.
        /// </summary>
        internal override bool ShouldSerialize()
        {
            return ShouldSerializeButton() || ShouldSerializePanel() || ShouldSerializeSection()
                || ShouldSerializeSeparator() || ShouldSerializeGrip();
        }

        internal override void ResetStyle()
        {
            // Does nothing when no sub-style holds a set value, so no change event is raised.
            if (ShouldSerialize())
            {
                // The current flag is saved and events are switched off across the whole tree.
                // Each sub-style is reset silently, the saved flag is restored, and one
                // RaiseStyleChanged then reports the whole reset.
                bool fireEvents = FireEvents;
                FireEvents = false;
                ResetSection();
                ResetPanel();
                ResetGrip();
                ResetButton();
                ResetSeparator();
                FireEvents = fireEvents;
                RaiseStyleChanged();
            }
        }
    }

    /// <summary>
    /// Represents the style of panels.
    /// </summary>
    public class NavBarPanelStyle : NavBarBaseStyle, IDisposable
    {
        /// <summary>
        /// Header and border sub-styles are created once in the constructor and never replaced.
        /// </summary>
        private NavBarPanelHeaderStyle _header;
        private NavBarBorderStyle _border;

        internal NavBarPanelStyle(C1NavBar owner) : base(owner)
        {
            _header = new NavBarPanelHeaderStyle(owner);
            _border = new NavBarBorderStyle(owner);
        }

        /// <summary>
        /// Releases the resources used by the style.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used by the style.
        /// </summary>
        /// <param name="disposing">True to release managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the header style is disposed.
            if (disposing && _header != null)
                _header.Dispose();
        }

        /// <summary>
        /// Represents style of panel header.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "NavBarPanelStyle.Header", "Represents style of panel header.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarPanelHeaderStyle Header
        {
            get { return _header; }
        }

        internal bool ShouldSerializeHeader() { return _header.ShouldSerialize(); }

        internal void ResetHeader() { Header.ResetStyle(); }

        /// <summary>
        /// Gets style for the panel border.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "NavBarPanelStyle.Border", "Gets style for the panel border.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarBorderStyle Border
        {
            get { return _border; }
        }

        internal bool ShouldSerializeBorder() { return _border.ShouldSerialize(); }

        internal void ResetBorder() { Border.ResetStyle(); }

        /// <summary>
        /// Cascades the flag to the border and header styles, with the same new-versus-override
        /// caveat as NavBarStyle.FireEvents.
        /// </summary>
        internal new bool FireEvents
        {
            get { return base.FireEvents; }
            set
            {
                base.FireEvents = value;
                Border.FireEvents = value;
                Header.FireEvents = value;
            }
        }

        internal override void ResetStyle()
        {
            // Same pattern as NavBarStyle.ResetStyle: skip when nothing is set, reset the children
            // with events off, restore the flag, then raise one change.
            if (ShouldSerialize())
            {
                bool fireEvents = FireEvents;
                FireEvents = false;
                ResetHeader();
                ResetBorder();
                FireEvents = fireEvents;
                RaiseStyleChanged();
            }
        }

        /// <summary>
        /// True when either the header or the border holds a non-default value.
        /// </summary>
        internal override bool ShouldSerialize()
        {
            return ShouldSerializeHeader() || ShouldSerializeBorder();
        }
    }

    /// <summary>
    /// Represents the style of sections.
    /// </summary>
    public class NavBarSectionStyle : NavBarBaseStyle
    {
        private NavBarSectionHeaderStyle _header;

        /// <summary>
        /// Initializes a new instance of the <see cref="NavBarSectionStyle"/> class.
        /// </summary>
        /// <param name="owner">The owner navigation bar.</param>
        public NavBarSectionStyle(C1NavBar owner) : base(owner)
        {
            _header = new NavBarSectionHeaderStyle(owner);
        }

        /// <summary>
        /// Represents style of section header.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "NavBarSectionStyle.Header", "Represents style of section header.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarSectionHeaderStyle Header
        {
            get { return _header; }
        }

        internal bool ShouldSerializeHeader() { return _header.ShouldSerialize(); }

        internal void ResetHeader() { Header.ResetStyle(); }

        /// <summary>
        /// Setting the flag also sets it on the header style.
        /// </summary>
        internal new bool FireEvents
        {
            get { return base.FireEvents; }
            set
            {
                base.FireEvents = value;
                Header.FireEvents = value;
            }
        }

        /// <summary>
        /// Delegates straight to the header without switching events off, so the header's own reset
        /// decides what is raised.
        /// </summary>
        internal override void ResetStyle() { ResetHeader(); }

        internal override bool ShouldSerialize() { return ShouldSerializeHeader(); }
    }

    /// <summary>
    /// Represents the style of a border.
    /// </summary>
    public class NavBarBorderStyle : NavBarBaseStyle
    {
        /// <summary>
        /// Color.Empty is the unset value; the Color getter then falls back to the renderer.
        /// </summary>
        private Color _borderColor = Color.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="NavBarBorderStyle"/> class.
        /// </summary>
        /// <param name="owner">The owner navigation bar.</param>
        public NavBarBorderStyle(C1NavBar owner) : base(owner)
        {
        }

        /// <summary>
        /// Represents color of border.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "NavBarBorderStyle.Color", "Represents color of border.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color Color
        {
            get
            {
                // When no color is stored, the renderer supplies it: NavBarRendererOffice2007
                // returns its descriptor's BorderColor, while NavBarRendererOffice2010 returns
                // Color.Empty. The border, button and dragger painters read this property.
                if (!ShouldSerializeColor())
                    return Renderer.GetBorderColor(Owner);
                return _borderColor;
            }
            set
            {
                // Stores the value and raises a change even when it equals the current one.
                _borderColor = value;
                RaiseStyleChanged();
            }
        }

        internal bool ShouldSerializeColor() { return ShouldSerialize(_borderColor); }

        /// <summary>
        /// Assigning Color.Empty through the setter returns the getter to the renderer default and
        /// raises a change, unless events are switched off.
        /// </summary>
        internal void ResetColor() { Color = Color.Empty; }

        internal override void ResetStyle() { ResetColor(); }

        internal override bool ShouldSerialize() { return ShouldSerializeColor(); }

        /// <summary>
        /// Removes the Color property from the property list when the renderer supplies no border
        /// color, as with the Office2010 renderer, so it cannot be edited there.
        /// </summary>
        internal override PropertyDescriptorCollection GetFilteredProps(PropertyDescriptorCollection pdc)
        {
            if (Renderer.GetBorderColor(Owner).IsEmpty)
                pdc.Remove(pdc["Color"]);
            return pdc;
        }
    }
}
