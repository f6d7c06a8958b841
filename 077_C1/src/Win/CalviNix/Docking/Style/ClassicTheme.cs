/*
 * Holds the theme settings for docking tabs: corner sizes, per-state tab styles, border colors,
 * captions, button boxes and the tab area. Most of these classes build a backslash-separated id
 * from a parent root and their own child name. They use that id as their ToString result and as
 * the key prefix for reads from an IThemeValues source. Per-state looks live in dictionaries keyed
 * by State or CaptionState and filled in constructors, so asking for a state that was not added
 * throws KeyNotFoundException. LoadCorners, LoadColors and LoadStyle pass a fallback with each
 * corner and color they read.
 */
using System.Collections.Generic;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.C1Themes.Shared;
using System.Reflection;
using System.Drawing;
using System;

namespace C1.Win.CalviNix.Docking.Style
{
    #region DockingTabStyle

    internal sealed class DockingTabStyle : IDockingTabStyle
    {
        /// <summary>
        /// ToString returns this text as the style's name.
        /// </summary>
        private const string THEME_ROOT = "CalviNix\\C1DockingTab";

        private readonly TabAreaStyle _tabArea;
        private readonly CaptionsStyle _box;
        private readonly TabsStyle _tab;
        private readonly TabsStyle _unpinned;
        private readonly CornersStyle _cornerStyle;
        private readonly BorderColorsStyle _borderColors;
        /// <summary>
        /// These are plain settable values behind the interface; no load method reads them from a
        /// theme.
        /// </summary>
        private TabSizeModeEnum _sizeMode;
        private Size _size;
        private Color _tabBackColor;

        TabSizeModeEnum IDockingTabStyle.SizeMode
        {
            get { return _sizeMode; }
            set { _sizeMode = value; }
        }

        Size IDockingTabStyle.Size
        {
            get { return _size; }
            set { _size = value; }
        }

        ITabsStyle IDockingTabStyle.Tab
        {
            get { return _tab; }
        }

        ITabsStyle IDockingTabStyle.Unpinned
        {
            get { return _unpinned; }
        }

        ICaptionsStyle IDockingTabStyle.Caption
        {
            get { return _box; }
        }

        ITabAreaStyle IDockingTabStyle.TabArea
        {
            get { return _tabArea; }
        }

        Color IDockingTabStyle.BackColor
        {
            get { return _tabBackColor; }
            set { _tabBackColor = value; }
        }

        ICorners IDockingTabStyle.Corners
        {
            get { return _cornerStyle; }
        }

        IBorderColors IDockingTabStyle.BorderColor
        {
            get { return _borderColors; }
        }

        public override string ToString()
        {
            return THEME_ROOT;
        }
    }

    #endregion DockingTabStyle

    #region CornersStyle

    internal sealed class CornersStyle : ICorners
    {
        /// <summary>
        /// These fallback values are used at construction and again whenever LoadCorners finds no
        /// theme entry.
        /// </summary>
        private const int DEFAULT_TAB = 3;
        private const int DEFAULT_CAPTION = 2;
        private const int DEFAULT_BUTTON = 1;
        private const int DEFAULT_UNPINNED = 1;


        private int _tab;
        private int _button;
        private int _caption;
        private int _unpinned;
        private string _id;

        public CornersStyle(string rootDocking, string rootTab)
        {
            // For example, rootDocking "CalviNix\C1DockingTab" with rootTab "Corners" gives the id
            // "CalviNix\C1DockingTab\Corners".
            _id = String.Format("{0}\\{1}", rootDocking, rootTab);

            _tab = DEFAULT_TAB;
            _button = DEFAULT_BUTTON;
            _caption = DEFAULT_CAPTION;
            _unpinned = DEFAULT_UNPINNED;
        }

        public string GetName() { return _id; }

        #region ICornerStyle Members

        int ICorners.Tab
        {
            get { return _tab; }
            set { _tab = value; }
        }

        int ICorners.Button
        {
            get { return _button; }
            set { _button = value; }
        }

        int ICorners.Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        int ICorners.Unpinned
        {
            get { return _unpinned; }
            set { _unpinned = value; }
        }

        #endregion

        #region Theme Members

        internal void LoadCorners(IThemeValues theme)
        {
            // Each corner is read from the id plus "\Tab", "\Caption", "\Button" or "\Unpinned",
            // such as "CalviNix\C1DockingTab\Corners\Tab". A missing key yields the matching
            // default, so a reload also overwrites values set earlier through ICorners.
            _tab = theme.GetCorner(this.GetName() + "\\Tab", DEFAULT_TAB);
            _caption = theme.GetCorner(this.GetName() + "\\Caption", DEFAULT_CAPTION);
            _button = theme.GetCorner(this.GetName() + "\\Button", DEFAULT_BUTTON);
            _unpinned = theme.GetCorner(this.GetName() + "\\Unpinned", DEFAULT_UNPINNED);
        }

        #endregion Theme Members

        public override string ToString()
        {
            return this.GetName();
        }
    }

    #endregion CornersStyle

    #region TabsStyle

    [System.Reflection.DefaultMember("Item")]
    internal sealed class TabsStyle : ITabsStyle
    {
        private readonly IDictionary<State, ITabStyle> _tabStates;

        /// <summary>
        /// Spacing and text alignment start at their type defaults, 0 and StringAlignment.Near,
        /// until set through ITabsStyle.
        /// </summary>
        private int _spacing;

        private string _id;

        private System.Drawing.StringAlignment _textAlignment;

        public TabsStyle(string rootDocking, string classicTab, IFontOwner fontOwner)
        {
            _id = String.Format("{0}\\{1}", rootDocking, classicTab);

            // Adds six states, each with its own TabStyle under this id. State.Normal is named
            // "Default" and the others use their state names. Any other State value is absent, so
            // the indexer throws for it.
            _tabStates = new Dictionary<State, ITabStyle>
            {
                { State.Normal, new TabStyle(GetName(),"Default", fontOwner) },
                { State.Hot, new TabStyle(GetName(), "Hot", fontOwner)}, 
                { State.Selected, new TabStyle(GetName(), "Selected", fontOwner) },
                { State.SelectedHot, new TabStyle(GetName(), "SelectedHot", fontOwner)},
                { State.Pressed, new TabStyle(GetName(), "Pressed", fontOwner) }, 
                { State.Disabled, new TabStyle(GetName(), "Disabled", fontOwner) }
        };
        }

        public string GetName() { return _id; }

        #region ITabsStyle Members

        ITabStyle ITabsStyle.this[State state]
        {
            get { return _tabStates[state]; }
        }

        int ITabsStyle.Spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        System.Drawing.StringAlignment ITabsStyle.TextAlignment
        {
            get { return _textAlignment; }
            set { _textAlignment = value; }
        }

        #endregion

        public override string ToString()
        {
            return GetName();
        }
    }

    #endregion TabsStyle

    #region BorderColorsStyle

    [System.Reflection.DefaultMember("Item")]
    internal sealed class BorderColorsStyle : IBorderColors
    {
        private readonly System.Collections.Generic.IDictionary<CaptionState, Color> _borderColors;

        private string _id;

        public BorderColorsStyle(string rootDocking, string rootColors)
        {
            _id = string.Format("{0}\\{1}", rootDocking, rootColors);

            // All three caption states start at SystemColors.ControlDark.
            _borderColors = new Dictionary<CaptionState, Color>
            {
                {CaptionState.Active, SystemColors.ControlDark},
                {CaptionState.Inactive, SystemColors.ControlDark}, 
                {CaptionState.Disabled, SystemColors.ControlDark}
            };
        }

        public string GetName() { return _id; }

        #region IBorderColor Members

        Color IBorderColors.this[CaptionState state]
        {
            get { return _borderColors[state]; }
            // The setter replaces the entry for that state, or adds one if it is missing.
            set { _borderColors[state] = value; }
        }

        #endregion

        #region Theme Methods

        internal void LoadColors(IThemeValues theme)
        {
            // Walks every CaptionState value and reads the id plus "\" plus the state's name,
            // passing the current color as fallback. A missing key therefore keeps the color the
            // entry already holds.
            foreach (CaptionState caption in Enum.GetValues(typeof(CaptionState)))
            {
                _borderColors[caption] = theme.GetColor(string.Format("{0}\\{1}", this.GetName(),
                    caption.ToString()), _borderColors[caption]);
            }
        }

        #endregion Theme Methods
    }

    #endregion BorderColorsStyle
    #region CaptionsStyle
    
    [System.Reflection.DefaultMember("Item")]
    internal sealed class CaptionsStyle : ICaptionsStyle
    {
        private readonly IDictionary<CaptionState, ICaptionStyle> _captionsStates;

        private string _id;

        private System.Windows.Forms.Padding _padding;

        private System.Windows.Forms.Padding _margin;

        private System.Drawing.StringAlignment _captionsAlignment;

        public string GetName()
        {
            return _id;
        }

        #region ICaptionsStyle Members

        ICaptionStyle ICaptionsStyle.this[CaptionState state]
        {
            get { return _captionsStates[state]; }
        }

        System.Windows.Forms.Padding ICaptionsStyle.Padding
        {
            get { return _padding; }
            set { _padding = value; }
        }

        System.Windows.Forms.Padding ICaptionsStyle.Margin
        {
            get { return _margin; }
            set { _margin = value; }
        }

        #endregion

        #region ICaptionsStyle

        public System.Drawing.StringAlignment GetTextAlignment()
        {
            return _captionsAlignment;
        }

        public void SetTextAlignment(System.Drawing.StringAlignment value)
        {
            _captionsAlignment = value;
        }

        #endregion

        public override string ToString()
        {
            return this.GetName();
        }
    }

    #endregion CaptionsStyle

    #region CaptionStyle

    [System.Reflection.DefaultMember("Item")]
    internal sealed partial class CaptionStyle : ICaptionStyle, IButtonStyles
    {
        private IBrushSource _theme;
        private readonly IFontOwner _owningControl;
        private Font _font;
        private readonly IDictionary<State, IBoxStyle> _buttonStates;
        private string _id;
        private Color _foreColor;
        private Color _borderColor;
        private Image _image;

        public CaptionStyle(string rootDocking, string classicCaption, IFontOwner fontOwner)
        {
            _id = string.Format("{0}\\{1}", rootDocking, classicCaption);

            _owningControl = fontOwner;
            _buttonStates = new Dictionary<State, IBoxStyle>();
            // Captions whose name ends in "Disabled" get only a Disabled button box; all others
            // get Normal, Hot and Pressed. Looking up a state outside that set throws.
            if (!classicCaption.EndsWith("Disabled"))
            {
                _buttonStates.Add(State.Normal, new BoxStyle(this.GetName(), @"Buttons\Normal"));
                _buttonStates.Add(State.Hot, new BoxStyle(this.GetName(), @"Buttons\Hot"));
                _buttonStates.Add(State.Pressed, new BoxStyle(this.GetName(), @"Buttons\Pressed"));
            }
            else
                _buttonStates.Add(State.Disabled, new BoxStyle(this.GetName(), @"Buttons\Disabled"));
            
            // Both colors start at ControlText until a theme or caller changes them.
            SetForeColor(System.Drawing.SystemColors.ControlText);
            SetBorderColor(System.Drawing.SystemColors.ControlText);
        }

        string IBoxStyle.Name
        {
            get { return _id; }
        }

        #region Base Theme Members

        Font ICaptionStyle.Font
        {
            // Falls back to the owner's current font while no font is set; assigning null restores
            // that fallback.
            get { return _font ?? _owningControl.Font; }
            set { _font = value; }
        }

        #endregion

        #region Theme Methods

        Color IBoxStyle.ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        Color IBoxStyle.BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        internal IBrushSource GetBackgroundTheme()
        {
            return _theme;
        }

        internal void SetBackgroundTheme(IBrushSource value)
        {
            _theme = value;
        }

        #endregion

        Image ICaptionStyle.TrailImage
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Creates a brush to paint the background of this element
        /// </summary>
        public Brush GetBackgroundBrush(Rectangle rect)
        {
            // Returns null instead of a brush when SetBackgroundTheme has not supplied a source,
            // so callers must handle null.
            return _theme != null ? _theme.GetBrush(rect) : null;
        }

        IButtonStyles ICaptionStyle.Button
        {
            // The caption itself serves as its button-style table, indexed by the states added in
            // the constructor.
            get { return this; }
        }

        IBoxStyle IButtonStyles.this[State state]
        {
            get { return _buttonStates[state]; }
        }

        public override string ToString()
        {
            return this.GetName();
        }
    }

    #endregion CaptionStyle

    #region BoxStyle

    internal partial class BoxStyle : IBoxStyle
    {
        private IBrushSource _theme;
        private Color _foreColor;

        private Color _borderColor;
        private string _id;

        public BoxStyle(string rootDocking, string rootBox)
        {
            _id = String.Format("{0}\\{1}", rootDocking, rootBox);
            // The border color is left at Color.Empty, the struct default, until LoadStyle or a
            // caller sets it.
            SetForeColor(SystemColors.ControlText);
        }

        #region Theme Methods

        Color IBoxStyle.ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        Color IBoxStyle.BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// Creates a brush to paint the background of this element
        /// </summary>
        public Brush GetBackgroundBrush(Rectangle rect)
        {
            return _theme != null ? _theme.GetBrush(rect) : null;
        }

        #endregion

        string IBoxStyle.Name
        {
            get { return _id; }
        }

        internal virtual void LoadStyle(IThemeValues theme)
        {
            // Keys are formed under this box's id. For example, the id
            // "CalviNix\C1DockingTab\TabArea\Buttons\Hot" reads "...\ForeColor", "...\BorderColor"
            // and "...\Background". The two colors fall back to ControlText and Color.Empty.
            SetForeColor(theme.GetColor(String.Format("{0}\\ForeColor", GetName()), SystemColors.ControlText));
            SetBorderColor(theme.GetColor(String.Format("{0}\\BorderColor", GetName()), Color.Empty));
            // Replaces any earlier background source. GetBackgroundBrush gives null whenever this
            // ends up null.
            _theme = theme.GetTheme(String.Format("{0}\\{1}", GetName(), "Background"));
        }

        public override string ToString()
        {
            return GetName();
        }
    }
    #endregion
    #region TabAreaStyle

    [System.Reflection.DefaultMember("Item")]
    internal sealed class TabAreaStyle : ITabAreaStyle, IButtonStyles
    {
        private readonly IDictionary<State, IBoxStyle> _buttonStates;

        private string _id;

        private Color _backgroundColor;

        private int _tabsSpacing;

        public TabAreaStyle(string rootDocking, string rootTabArea)
        {
            _id = string.Format("{0}\\{1}", rootDocking, rootTabArea);

            // Tab-area buttons have all four states, unlike a caption's set, which is either
            // Normal/Hot/Pressed or Disabled alone.
            _buttonStates = new Dictionary<State, IBoxStyle>
            {
                {State.Normal, new BoxStyle(this.GetName(), @"Buttons\Normal")}, 
                {State.Hot, new BoxStyle(this.GetName(), @"Buttons\Hot")}, 
                {State.Pressed, new BoxStyle(this.GetName(), @"Buttons\Pressed")}, 
                {State.Disabled, new BoxStyle(this.GetName(), @"Buttons\Disabled")}
            };
        }

        public string GetName()
        {
            return _id;
        }

        #region ITabAreaStyle Members

        /// <summary>
        /// BackColor starts as Color.Empty and TabsSpacing as 0, and nothing here loads them from a
        /// theme.
        /// </summary>
        Color ITabAreaStyle.BackColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        int ITabAreaStyle.TabsSpacing
        {
            get { return _tabsSpacing; }
            set { _tabsSpacing = value; }
        }

        IButtonStyles ITabAreaStyle.Button
        {
            // Returns this, so button lookups go to _buttonStates through the indexer below.
            get { return this; }
        }

        IBoxStyle IButtonStyles.this[State state]
        {
            get { return _buttonStates[state]; }
        }

        #endregion ITabAreaStyle Members

        public override string ToString()
        {
            return GetName();
        }
    }

    #endregion TabAreaStyle
}
