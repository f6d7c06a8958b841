/// <summary>
/// Reads a font, corner settings, focus border, underline, four state sets and scrollbar colors
/// from a ThemeProxy by building backslash-separated key paths under a caller-supplied prefix. Load
/// or LoadPair wraps a source object in one ThemeProxy and builds one or two ControlTheme objects
/// from it; a null source gives null outputs and builds nothing. The ControlTheme constructor
/// passes the proxy down to UnderlineStyle, StateSet and ScrollBarStyle, each of which appends its
/// own key segments and builds ColorState objects for every visual state. Lookups pass fixed
/// defaults for absent keys, and ColorState.BackgroundImage is the one member that stays null when
/// its key is missing. Values are read once at construction, and the properties afterwards are
/// plain stored fields with no link back to the proxy.
/// </summary>
internal class ControlTheme
{
    private System.Drawing.Font font;

    private int corners;

    private bool roundedCorners;

    private ControlTheme.UnderlineStyle underline;

    private bool showFocusBorder;

    private System.Drawing.Color focusBorderColor;

    private ControlTheme.StateSet primary;

    private ControlTheme.StateSet accent;

    private ControlTheme.StateSet subtle;

    private ControlTheme.StateSet buttons;

    private ControlTheme.ScrollBarStyle scrollbar;

    /// <summary>
    /// Wraps the source in a new ThemeProxy and reads one theme from the keys under prefix. A null
    /// source returns early with both outputs set to null and no proxy created, so callers must
    /// check theme before using it. The proxy is also returned, so the same wrapper is available
    /// for further reads.
    /// </summary>
    public static void Load(object source, string prefix, out ThemeProxy proxy, out ControlTheme theme)
    {
        if (source == null)
        {
            proxy = null;
            theme = null;
            return;
        }
        proxy = new ThemeProxy(source);
        theme = new ControlTheme(proxy, prefix);
    }
    
    /// <summary>
    /// Works like Load but builds two themes from one shared ThemeProxy that differ only in key
    /// prefix, so each theme is read from its own key subtree of the same source. A null source
    /// sets all three outputs to null.
    /// </summary>
    public static void LoadPair(object source, string prefix, string secondPrefix, out ThemeProxy proxy, out ControlTheme first, out ControlTheme second)
    {
        if (source == null)
        {
            proxy = null;
            first = null;
            second = null;
            return;
        }
        proxy = new ThemeProxy(source);
        first = new ControlTheme(proxy, prefix);
        second = new ControlTheme(proxy, secondPrefix);
    }

    /// <summary>
    /// Each key is prefix plus a name with no separator inserted, so a prefix that names a folder
    /// must already end in a backslash, as the nested prefixes below do. Example with prefix Edit\:
    /// the font key is Edit\Font and an accent hot foreground is Edit\Accent\Hot\ForeColor.
    /// </summary>
    internal ControlTheme(ThemeProxy proxy, string prefix)
    {
        // GetFont is called only when the key exists; otherwise a new 8-point Segoe UI font is
        // created, so each theme built without the key holds its own Font instance.
        if (proxy.HasValue(prefix + "Font"))
        {
            this.Font = proxy.GetFont(prefix + "Font");
        }
        else
        {
            this.Font = new System.Drawing.Font("Segoe UI", 8f);
        }
        // Absent keys give 0 corners, both flags false, and the system window-frame color for the
        // focus border.
        this.Corners = proxy.GetInt(prefix + "Corners", 0);
        this.RoundedCorners = proxy.GetBool(prefix + "RoundedCorners", false);
        this.ShowFocusBorder = proxy.GetBool(prefix + "ShowFocusBorder", false);
        this.FocusBorderColor = proxy.GetColor(prefix + "FocusBorderColor", System.Drawing.SystemColors.WindowFrame);
        // Underline keys sit one folder down, for example Edit\Underline\Visible.
        this.Underline = new ControlTheme.UnderlineStyle(proxy, prefix + "Underline\\");
        // Primary takes prefix unchanged, so its state folders sit beside Font and Corners
        // (Edit\Default\, Edit\Hot\), while Accent, Subtle and Buttons each add their own folder
        // first.
        this.Primary = new ControlTheme.StateSet(proxy, prefix);
        this.Accent = new ControlTheme.StateSet(proxy, prefix + "Accent\\");
        this.Subtle = new ControlTheme.StateSet(proxy, prefix + "Subtle\\");
        this.Buttons = new ControlTheme.StateSet(proxy, prefix + "Buttons\\");
        // Scrollbar also takes prefix unchanged and adds Bar\ or Thumb\ itself, giving keys such
        // as Edit\Thumb\HotPressed\Background.
        this.Scrollbar = new ControlTheme.ScrollBarStyle(proxy, prefix);
    }

    public System.Drawing.Font Font
    {
        get
        {
            return font;
        }
        set
        {
            font = value;
        }
    }

    /// <summary>
    /// Stored as read from the proxy; no range check is applied, so negative or large values pass
    /// through unchanged.
    /// </summary>
    public int Corners
    {
        get
        {
            return corners;
        }
        set
        {
            corners = value;
        }
    }

    public bool RoundedCorners
    {
        get
        {
            return roundedCorners;
        }
        set
        {
            roundedCorners = value;
        }
    }

    public ControlTheme.UnderlineStyle Underline
    {
        get
        {
            return underline;
        }
        set
        {
            underline = value;
        }
    }

    public bool ShowFocusBorder
    {
        get
        {
            return showFocusBorder;
        }
        set
        {
            showFocusBorder = value;
        }
    }

    public System.Drawing.Color FocusBorderColor
    {
        get
        {
            return focusBorderColor;
        }
        set
        {
            focusBorderColor = value;
        }
    }

    /// <summary>
    /// The state sets can be replaced after construction; a replacement is not re-read from the
    /// proxy.
    /// </summary>
    public ControlTheme.StateSet Primary
    {
        get
        {
            return primary;
        }
        set
        {
            primary = value;
        }
    }

    public ControlTheme.StateSet Accent
    {
        get
        {
            return accent;
        }
        set
        {
            accent = value;
        }
    }

    public ControlTheme.StateSet Subtle
    {
        get
        {
            return subtle;
        }
        set
        {
            subtle = value;
        }
    }

    public ControlTheme.StateSet Buttons
    {
        get
        {
            return buttons;
        }
        set
        {
            buttons = value;
        }
    }

    public ControlTheme.ScrollBarStyle Scrollbar
    {
        get
        {
            return scrollbar;
        }
        set
        {
            scrollbar = value;
        }
    }

    /// <summary>
    /// Holds the colors and optional background painter for one visual state, read from keys under
    /// a state folder such as Edit\Hot\.
    /// </summary>
    internal class ColorState
    {
        private System.Drawing.Color background;

        private System.Drawing.Color foreColor;

        private System.Drawing.Color border;

        private System.Drawing.Color arrowColor;

        private System.Drawing.Color arrowShadowColor;

        private BackgroundPainter backgroundImage;

        public ColorState(ThemeProxy proxy, string prefix)
        {
            // The Background key goes through BackgroundPainter.h; its member a is used only when
            // the result is a ThemeBackColor, and any other result, including null, leaves
            // Background white.
            ThemeBackColor backColor = (object)BackgroundPainter.h(proxy, prefix + "Background", null) as ThemeBackColor;
            this.Background = ((backColor != null) ? backColor.a : System.Drawing.Color.White);
            // ForeColor and Border default to Color.Empty rather than a visible color, so IsEmpty
            // tells an unset value from an explicit one. The border color is one folder deeper,
            // under Border\Color.
            this.ForeColor = proxy.GetColor(prefix + "ForeColor", System.Drawing.Color.Empty);
            this.Border = proxy.GetColor(prefix + "Border\\Color", System.Drawing.Color.Empty);
            // Arrow colors default to gray with a white shadow when their keys are absent.
            this.ArrowColor = proxy.GetColor(prefix + "ArrowColor", System.Drawing.Color.Gray);
            this.ArrowShadowColor = proxy.GetColor(prefix + "ArrowShadowColor", System.Drawing.Color.White);
            // BackgroundImage is created only when a Background key exists; without one the
            // property stays null, so readers must null-check it even though Background always
            // holds a color. The same key is read a second time here through BackgroundPainter.g.
            if (proxy.HasValue(prefix + "Background"))
            {
                this.BackgroundImage = new BackgroundPainter();
                this.BackgroundImage.p = BackgroundPainter.g(proxy, prefix + "Background");
            }
        }

        public System.Drawing.Color Background
        {
            get
            {
                return background;
            }
            set
            {
                background = value;
            }
        }

        public System.Drawing.Color ForeColor
        {
            get
            {
                return foreColor;
            }
            set
            {
                foreColor = value;
            }
        }

        public System.Drawing.Color Border
        {
            get
            {
                return border;
            }
            set
            {
                border = value;
            }
        }

        public System.Drawing.Color ArrowColor
        {
            get
            {
                return arrowColor;
            }
            set
            {
                arrowColor = value;
            }
        }

        public System.Drawing.Color ArrowShadowColor
        {
            get
            {
                return arrowShadowColor;
            }
            set
            {
                arrowShadowColor = value;
            }
        }

        public BackgroundPainter BackgroundImage
        {
            get
            {
                return backgroundImage;
            }
            set
            {
                backgroundImage = value;
            }
        }
    }

    /// <summary>
    /// Groups five interaction states, each read from its own folder under the given prefix.
    /// </summary>
    internal class StateSet
    {
        private ControlTheme.ColorState defaultState;

        private ControlTheme.ColorState hot;

        private ControlTheme.ColorState hotPressed;

        private ControlTheme.ColorState readonlyState;

        private ControlTheme.ColorState disabled;

        /// <summary>
        /// All five states are built eagerly, so none is null after construction, and absent keys
        /// just give the ColorState defaults. Each construction makes its own proxy lookups.
        /// </summary>
        internal StateSet(ThemeProxy proxy, string prefix)
        {
            this.Default = new ControlTheme.ColorState(proxy, prefix + "Default\\");
            this.Hot = new ControlTheme.ColorState(proxy, prefix + "Hot\\");
            this.HotPressed = new ControlTheme.ColorState(proxy, prefix + "HotPressed\\");
            this.Readonly = new ControlTheme.ColorState(proxy, prefix + "Readonly\\");
            this.Disabled = new ControlTheme.ColorState(proxy, prefix + "Disabled\\");
        }

        public ControlTheme.ColorState Default
        {
            get
            {
                return defaultState;
            }
            set
            {
                defaultState = value;
            }
        }

        public ControlTheme.ColorState Hot
        {
            get
            {
                return hot;
            }
            set
            {
                hot = value;
            }
        }

        public ControlTheme.ColorState HotPressed
        {
            get
            {
                return hotPressed;
            }
            set
            {
                hotPressed = value;
            }
        }

        public ControlTheme.ColorState Readonly
        {
            get
            {
                return readonlyState;
            }
            set
            {
                readonlyState = value;
            }
        }

        public ControlTheme.ColorState Disabled
        {
            get
            {
                return disabled;
            }
            set
            {
                disabled = value;
            }
        }
    }

    /// <summary>
    /// The bar has only default and disabled states, while the thumb adds hot and hot-pressed, so
    /// there is no bar hot state here.
    /// </summary>
    internal class ScrollBarStyle
    {
        private ControlTheme.ColorState barDefault;

        private ControlTheme.ColorState barDisabled;

        private ControlTheme.ColorState thumbDefault;

        private ControlTheme.ColorState thumbHot;

        private ControlTheme.ColorState thumbHotPressed;

        private ControlTheme.ColorState thumbDisabled;

        public ControlTheme.ColorState BarDefault
        {
            get
            {
                return barDefault;
            }
            set
            {
                barDefault = value;
            }
        }

        public ControlTheme.ColorState BarDisabled
        {
            get
            {
                return barDisabled;
            }
            set
            {
                barDisabled = value;
            }
        }

        public ControlTheme.ColorState ThumbDefault
        {
            get
            {
                return thumbDefault;
            }
            set
            {
                thumbDefault = value;
            }
        }

        public ControlTheme.ColorState ThumbHot
        {
            get
            {
                return thumbHot;
            }
            set
            {
                thumbHot = value;
            }
        }

        public ControlTheme.ColorState ThumbHotPressed
        {
            get
            {
                return thumbHotPressed;
            }
            set
            {
                thumbHotPressed = value;
            }
        }

        public ControlTheme.ColorState ThumbDisabled
        {
            get
            {
                return thumbDisabled;
            }
            set
            {
                thumbDisabled = value;
            }
        }

        /// <summary>
        /// Builds all six ColorStates from keys under prefix plus Bar\ or Thumb\; none is left
        /// null.
        /// </summary>
        internal ScrollBarStyle(ThemeProxy proxy, string prefix)
        {
            this.BarDefault = new ControlTheme.ColorState(proxy, prefix + "Bar\\Default\\");
            this.BarDisabled = new ControlTheme.ColorState(proxy, prefix + "Bar\\Disabled\\");
            this.ThumbDefault = new ControlTheme.ColorState(proxy, prefix + "Thumb\\Default\\");
            this.ThumbHot = new ControlTheme.ColorState(proxy, prefix + "Thumb\\Hot\\");
            this.ThumbHotPressed = new ControlTheme.ColorState(proxy, prefix + "Thumb\\HotPressed\\");
            this.ThumbDisabled = new ControlTheme.ColorState(proxy, prefix + "Thumb\\Disabled\\");
        }
    }

    /// <summary>
    /// Holds an underline flag and per-state colors read from the Underline\ folder the theme
    /// passes in.
    /// </summary>
    internal class UnderlineStyle
    {
        private bool visible;

        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }

        public System.Drawing.Color DefaultColor
        {
            get
            {
                return defaultColor;
            }
            set
            {
                defaultColor = value;
            }
        }

        public System.Drawing.Color HotColor
        {
            get
            {
                return hotColor;
            }
            set
            {
                hotColor = value;
            }
        }

        public System.Drawing.Color FocusedColor
        {
            get
            {
                return focusedColor;
            }
            set
            {
                focusedColor = value;
            }
        }

        public System.Drawing.Color ReadonlyColor
        {
            get
            {
                return readonlyColor;
            }
            set
            {
                readonlyColor = value;
            }
        }

        public System.Drawing.Color DisabledColor
        {
            get
            {
                return disabledColor;
            }
            set
            {
                disabledColor = value;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, which then overwrites each color
        /// with the proxy value or the same transparent default, so an absent key leaves the color
        /// transparent either way.
        /// </summary>
        private System.Drawing.Color defaultColor = System.Drawing.Color.Transparent;

        private System.Drawing.Color hotColor = System.Drawing.Color.Transparent;

        private System.Drawing.Color focusedColor = System.Drawing.Color.Transparent;

        private System.Drawing.Color readonlyColor = System.Drawing.Color.Transparent;

        private System.Drawing.Color disabledColor = System.Drawing.Color.Transparent;

        internal UnderlineStyle(ThemeProxy proxy, string prefix)
        {
            // Visible defaults to false, so it is true only when the key says so, whatever colors
            // are set.
            this.Visible = proxy.GetBool(prefix + "Visible", false);
            this.DefaultColor = proxy.GetColor(prefix + "DefaultColor", System.Drawing.Color.Transparent);
            this.HotColor = proxy.GetColor(prefix + "HotColor", System.Drawing.Color.Transparent);
            this.FocusedColor = proxy.GetColor(prefix + "FocusedColor", System.Drawing.Color.Transparent);
            this.ReadonlyColor = proxy.GetColor(prefix + "ReadonlyColor", System.Drawing.Color.Transparent);
            this.DisabledColor = proxy.GetColor(prefix + "DisabledColor", System.Drawing.Color.Transparent);
        }
    }
}
