/*
 * Maps each visual style and control kind to a shared renderer, and holds the default colors,
 * fonts and button palettes that each style supplies. GetRenderer first maps a control type onto
 * one of a fixed list of styled base types, then picks an Office, System or no-op renderer for the
 * requested style. Renderers built without a ControlTheme are cached in a static dictionary keyed
 * by style and resolved type, so later calls share one instance. StyleBase and ButtonStyleBase
 * both call abstract setup methods from their constructors, so subclasses fill in settings before
 * their own constructor bodies run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Abstract base class for styles
/// </summary>
abstract class StyleBase
{
    #region ** static

    /// <summary>
    /// Cache key for rendererCache. It relies on the default value-type equality, which compares
    /// both fields, so two keys with the same style and the same resolved type find the same
    /// renderer.
    /// </summary>
    private struct StyleKey
    {
        private C1.Win.GaldaZo.VisualStyle style;
        private Type controlType;
        public StyleKey(C1.Win.GaldaZo.VisualStyle style, Type controlType)
        {
            this.style = style;
            this.controlType = controlType;
        }
    }

    /// <summary>
    /// True only for the six Office 2007/2010 values. System, Custom and any other value return
    /// false.
    /// </summary>
    public static bool IsOfficeStyle(C1.Win.GaldaZo.VisualStyle style)
    {
        return style == C1.Win.GaldaZo.VisualStyle.Office2007Blue
            || style == C1.Win.GaldaZo.VisualStyle.Office2007Silver
            || style == C1.Win.GaldaZo.VisualStyle.Office2007Black
            || style == C1.Win.GaldaZo.VisualStyle.Office2010Blue
            || style == C1.Win.GaldaZo.VisualStyle.Office2010Silver
            || style == C1.Win.GaldaZo.VisualStyle.Office2010Black;
    }

    /// <summary>
    /// Each Office value has its own fixed color. Two styles in different families can share a
    /// value, as Office2007Silver and Office2010Silver do.
    /// </summary>
    internal static System.Drawing.Color GetStyleColor(C1.Win.GaldaZo.VisualStyle style)
    {
        switch (style)
        {
            case C1.Win.GaldaZo.VisualStyle.Office2007Blue:
                return OpaqueColor(0xEAF2FB);
            case C1.Win.GaldaZo.VisualStyle.Office2007Silver:
                return OpaqueColor(0xE8EAEC);
            case C1.Win.GaldaZo.VisualStyle.Office2007Black:
                return OpaqueColor(0xE8E8E8);
            case C1.Win.GaldaZo.VisualStyle.Office2010Blue:
                return OpaqueColor(0xEAF2FF);
            case C1.Win.GaldaZo.VisualStyle.Office2010Silver:
                return OpaqueColor(0xE8EAEC);
            case C1.Win.GaldaZo.VisualStyle.Office2010Black:
                return OpaqueColor(0xE8E8E8);
        }
        // System, Custom and any unlisted style fall back to the current system control color.
        return SystemColors.Control;
    }

    /// <summary>
    /// Color.FromArgb(int) reads the top byte as alpha, so a plain 0xRRGGBB value such as 0xEAF2FB
    /// would have alpha 0 and be invisible. Wrapping it in FromArgb(255, ...) keeps its red, green
    /// and blue and forces alpha to 255.
    /// </summary>
    protected static System.Drawing.Color OpaqueColor(int rgb)
    {
        return Color.FromArgb(255, Color.FromArgb(rgb));
    }

    #endregion

    protected System.Drawing.Color PlaceholderColor { get { return Color.DeepPink; } }

    #region ** constructor

    /// <summary>
    /// The abstract InitializeAppearance runs here, before the derived constructor body. Field
    /// initializers have already run, so the appearance field exists. State that a subclass sets in
    /// its own constructor is not yet set when its override runs.
    /// </summary>
    public StyleBase()
    {
        this.InitializeAppearance(appearance);
    }

    #endregion ** constructor

    #region ** fields

    /// <summary>
    /// Created once per style and handed out by reference. Changes made through Appearance or
    /// SetAppearanceColor are seen by every holder of this style.
    /// </summary>
    readonly AppearanceSettings appearance = new AppearanceSettings();

    #endregion ** fields

    #region ** object model

    public abstract C1.Win.GaldaZo.VisualStyle Style { get; }
    public AppearanceSettings Appearance { get { return appearance; } }

    internal void SetAppearanceColor(System.Drawing.Color color)
    {
        // Changes only the selection background. All other appearance values keep what
        // InitializeAppearance set.
        appearance.SelectionBackColor = color;
    }

    #endregion ** object model

    #region ** configuration

    /// <summary>
    /// This method is called during style construction to initialize default values
    /// </summary>        
    protected abstract void InitializeAppearance(AppearanceSettings settings);

    #endregion ** configuration

    #region ** classes

    ///<exclude/>
    public class AppearanceSettings
    {
        /// <summary>
        /// Defaults that apply before InitializeAppearance runs. Any field an override leaves alone
        /// keeps the value given here.
        /// </summary>
        public System.Drawing.Color BackColor = Color.Empty;
        public System.Drawing.Color ForeColor = Color.Black;
        public System.Drawing.Color DisabledBackColor = Color.Empty;
        public System.Drawing.Color DisabledForeColor = Color.Black;
        /// <summary>
        /// Each instance creates its own Font objects, and the three font fields start as separate
        /// objects with equal values.
        /// </summary>
        public System.Drawing.Font NormalFont = new Font("Tahoma", 8F);
        public System.Drawing.Font HoverFont = new Font("Tahoma", 8F);
        public System.Drawing.Font PressedFont = new Font("Tahoma", 8F);
        public System.Drawing.Color BorderColor = Color.Empty;
        public System.Drawing.Color HoverBorderColor = OpaqueColor(0xB3B3B3);
        public System.Drawing.Color PressedBorderColor = OpaqueColor(0xFBC84F);
        public System.Drawing.Color PressedForeColor = Color.Black;
        public System.Drawing.Color FocusColor = OpaqueColor(0xBB5503);
        public System.Drawing.Color SelectionBackColor = Color.Empty;
        public System.Drawing.Color SelectionForeColor = Color.Black;
        public int BorderWidth = 1;
        public int Spacing = 0;
        public bool AllowFocus = true;
        public bool ShowFrame = false;
    }

    #endregion
    #region ** static members

    /// <summary>
    /// Filled once by the static constructor and only read afterwards, by ResolveStyledType.
    /// </summary>
    static List<System.Type> styledTypes = null;
    /// <summary>
    /// Holds only renderers built without a ControlTheme. Writes happen inside lock(rendererCache).
    /// </summary>
    static Dictionary<StyleKey, IThemeCore> rendererCache = new Dictionary<StyleKey, IThemeCore>();

    static StyleBase()
    {
        // Entries are tested in list order and the first match wins. A type that matches more than
        // one entry, through inheritance or an interface, resolves to the earliest one.
        styledTypes = new List<System.Type>(8);
        // order in type array is important - see usage
        styledTypes.Add(typeof(C1.Win.GaldaZo.C1DropDownControl));
        styledTypes.Add(typeof(C1.Win.GaldaZo.C1TextBox));
        styledTypes.Add(typeof(C1.Win.GaldaZo.C1Label));
        styledTypes.Add(typeof(C1.Win.GaldaZo.C1DbNavigator));
        styledTypes.Add(typeof(C1.Win.GaldaZo.C1Button));
        styledTypes.Add(typeof(C1.Win.GaldaZo.IToolBar));
        styledTypes.Add(typeof(C1.Win.GaldaZo.DateEditMonthCalendar));
        styledTypes.Add(typeof(C1.Win.GaldaZo.NumericEditCalculator));
        styledTypes.Add(typeof(C1.Win.GaldaZo.C1CheckBox));
        styledTypes.Add(typeof(C1.Win.GaldaZo.C1RangeSlider));
    }


    /// <summary>
    /// Turns a concrete control type into the styled entry it belongs to. For example, a class
    /// derived from C1TextBox resolves to typeof(C1TextBox), so every such subclass shares one
    /// cached renderer per style.
    /// </summary>
    static System.Type ResolveStyledType(System.Type controlType)
    {
        foreach (Type t in styledTypes)
        {
            // IsSubclassOf does not cover interfaces, so the GetInterfaces check is what lets a
            // type implementing IToolBar match that entry. controlType must not be null, or these
            // calls throw.
            if (controlType == t || controlType.IsSubclassOf(t) || controlType.GetInterfaces().Contains(t))
            {
                return t;
            }
        }
        // An unlisted type yields null. GetRenderer then matches no branch and returns a null
        // renderer.
        return null;
    }

    #endregion

    /// <summary>
    /// Returns the renderer for a control type and style. When no theme is given the result is
    /// cached and shared. When a theme is given, a new renderer is built and configured from that
    /// theme on every call, and it is never cached.
    /// </summary>
    public static IThemeCore GetRenderer(System.Type controlType, C1.Win.GaldaZo.VisualStyle style, ControlTheme theme = null)
    {
        IThemeCore renderer = null;
        // From here on controlType is the resolved styled type or null, and both the cache key and
        // the branch choice use it.
        controlType = ResolveStyledType(controlType);

        // Fast path for theme-less calls. A cached entry, even a null one stored earlier for an
        // unlisted type or style, is returned without taking the lock.
        if (theme == null && rendererCache.TryGetValue(new StyleKey(style, controlType), out renderer))
        {
            return renderer;
        }
        // Building and storing the renderer happen under the cache lock, so writes to the
        // dictionary do not overlap.
        lock (rendererCache)
        {
            // Each branch makes a new renderer: an Office renderer for any of the six Office
            // styles, a System renderer for System, and a no-op theme for Custom. Any other style
            // value leaves renderer null.
            if (controlType == typeof(C1.Win.GaldaZo.C1DropDownControl))
            {
                switch (style)
                {
                    case C1.Win.GaldaZo.VisualStyle.Office2007Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Silver:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Silver:
                        renderer = new OfficeRenderers.OfficeDropDownRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.System:
                        renderer = new SystemRenderers.SystemDropDownRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.Custom:
                        renderer = new ThemeImplementations.NoOpDropDownTheme();
                        break;
                }
            }
            else if (controlType == typeof(C1.Win.GaldaZo.C1TextBox))
            {
                switch (style)
                {
                    case C1.Win.GaldaZo.VisualStyle.Office2007Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Silver:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Silver:
                        renderer = new OfficeRenderers.OfficeTextBoxRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.System:
                        renderer = new SystemRenderers.SystemTextBoxRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.Custom:
                        renderer = new ThemeImplementations.NoOpTextBoxTheme();
                        break;
                }
            }
            else if (controlType == typeof(C1.Win.GaldaZo.C1Label))
            {
                switch (style)
                {
                    case C1.Win.GaldaZo.VisualStyle.Office2007Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Silver:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Silver:
                        renderer = new OfficeRenderers.OfficeLabelRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.System:
                        renderer = new SystemRenderers.SystemLabelRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.Custom:
                        renderer = new ThemeImplementations.NoOpLabelTheme();
                        break;
                }
            }
            else if (controlType == typeof(C1.Win.GaldaZo.C1DbNavigator))
            {
                switch (style)
                {
                    case C1.Win.GaldaZo.VisualStyle.Office2007Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Silver:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Silver:
                        renderer = new OfficeRenderers.OfficeDbNavigatorRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.System:
                        renderer = new SystemRenderers.SystemDbNavigatorRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.Custom:
                        renderer = new ThemeImplementations.NoOpDbNavigatorTheme();
                        break;
                }
            }
            else if (controlType == typeof(C1.Win.GaldaZo.C1Button))
            {
                switch (style)
                {
                    case C1.Win.GaldaZo.VisualStyle.Office2007Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Silver:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Silver:
                        renderer = new OfficeRenderers.OfficeButtonRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.System:
                        renderer = new SystemRenderers.SystemButtonRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.Custom:
                        renderer = new ThemeImplementations.NoOpButtonTheme();
                        break;
                }
            }
            else if (controlType == typeof(C1.Win.GaldaZo.IToolBar))
            {
                switch (style)
                {
                    case C1.Win.GaldaZo.VisualStyle.Office2007Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Silver:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Silver:
                        renderer = new OfficeRenderers.OfficeToolBarRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.System:
                        renderer = new SystemRenderers.SystemToolBarRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.Custom:
                        renderer = new ThemeImplementations.NoOpToolStripButtonTheme();
                        break;
                }
            }
            else if (controlType == typeof(C1.Win.GaldaZo.DateEditMonthCalendar))
            {
                switch (style)
                {
                    case C1.Win.GaldaZo.VisualStyle.Office2007Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Silver:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Silver:
                        renderer = new OfficeRenderers.OfficeCalendarRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.System:
                        renderer = new SystemRenderers.SystemCalendarRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.Custom:
                        renderer = new ThemeImplementations.NoOpTrackBarTheme();
                        break;
                }
            }
            else if (controlType == typeof(C1.Win.GaldaZo.NumericEditCalculator))
            {
                switch (style)
                {
                    case C1.Win.GaldaZo.VisualStyle.Office2007Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Silver:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Silver:
                        renderer = new OfficeRenderers.OfficeCalculatorRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.System:
                        renderer = new SystemRenderers.SystemCalculatorRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.Custom:
                        renderer = new ThemeImplementations.NoOpDefaultTheme();
                        break;
                }
            }
            else if (controlType == typeof(C1.Win.GaldaZo.C1CheckBox))
            {
                switch (style)
                {
                    case C1.Win.GaldaZo.VisualStyle.Office2007Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Silver:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Silver:
                        renderer = new OfficeRenderers.OfficeCheckBoxRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.System:
                        renderer = new SystemRenderers.SystemCheckBoxRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.Custom:
                        renderer = new ThemeImplementations.NoOpCheckBoxTheme();
                        break;
                }
            }
            else if (controlType == typeof(C1.Win.GaldaZo.C1RangeSlider))
            {
                switch (style)
                {
                    case C1.Win.GaldaZo.VisualStyle.Office2007Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2007Silver:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Blue:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Black:
                    case C1.Win.GaldaZo.VisualStyle.Office2010Silver:
                        renderer = new OfficeRenderers.OfficeRangeSliderRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.System:
                        renderer = new SystemRenderers.SystemRangeSliderRenderer();
                        break;
                    case C1.Win.GaldaZo.VisualStyle.Custom:
                        renderer = new ThemeImplementations.NoOpRangeSliderTheme();
                        break;
                }
            }

            // Only renderers of type OfficeRenderers.RendererBase get this step. A given theme is
            // passed to cri. Without a theme, b is called with the style. Other renderer types are
            // returned as built.
            if (theme != null && renderer is OfficeRenderers.RendererBase)
                ((OfficeRenderers.RendererBase)renderer).cri(theme);
            else if (renderer is OfficeRenderers.RendererBase)
                ((OfficeRenderers.RendererBase)renderer).b(style);

            // Theme-specific renderers are not cached, so one control's theme cannot leak into
            // another control's lookup. A null renderer is also stored for its key.
            if (theme == null)
                rendererCache[new StyleKey(style, controlType)] = renderer;
        }
        // May be null when the type or style matched no branch. Callers must allow for that.
        return renderer;
    }
}

/// <summary>
/// Style that uses the system colors
/// </summary>
class SystemStyle : StyleBase
{
    /// <summary>
    /// Always accessible instance of the class
    /// </summary>
    public static readonly SystemStyle Instance = new SystemStyle();

    #region ** constructor
    /// <summary>
    /// The base constructor runs InitializeAppearance, so Instance already holds the system-color
    /// settings once type initialization finishes.
    /// </summary>
    public SystemStyle() : base()
    {
    }
    #endregion ** constructor

    #region ** object model

    ///<exclude/>
    public override C1.Win.GaldaZo.VisualStyle Style
    {
        // Fixed value that reports this style as VisualStyle.System.
        get { return C1.Win.GaldaZo.VisualStyle.System; }
    }

    #endregion

    #region ** configuration

    /// <summary>
    /// Reads the SystemColors values once, when the style is built, so this instance does not
    /// follow later changes to the system colors. All three fonts share the single
    /// Control.DefaultFont object.
    /// </summary>
    protected override void InitializeAppearance(StyleBase.AppearanceSettings settings)
    {
        settings.BackColor = SystemColors.Window;
        settings.ForeColor = SystemColors.WindowText;
        settings.DisabledBackColor = SystemColors.Window;
        settings.DisabledForeColor = SystemColors.WindowText;
        settings.HoverFont = Control.DefaultFont;
        settings.PressedFont = Control.DefaultFont;
        settings.NormalFont = Control.DefaultFont;
        settings.BorderColor = SystemColors.WindowText;
        settings.HoverBorderColor = SystemColors.GrayText;
        settings.PressedBorderColor = SystemColors.Highlight;
        settings.PressedForeColor = SystemColors.HighlightText;
        settings.FocusColor = SystemColors.HotTrack;
        // Selection back and fore colors use the system highlight colors here.
        settings.SelectionBackColor = SystemColors.Highlight;
        settings.SelectionForeColor = SystemColors.HighlightText;
        // These four values replace the base defaults: a 2-pixel border, no spacing, focus
        // disallowed and the frame shown.
        settings.BorderWidth = 2;
        settings.Spacing = 0;
        settings.AllowFocus = false;
        settings.ShowFrame = true;
    }
    #endregion
}

/// <summary>
/// Base style for the button color themes
/// </summary>
abstract class ButtonStyleBase : StyleBase
{
    #region ** enums
    ///<exclude/>
    public enum ElementPart
    {
        Body,
        Border,
        Text,
        Glyph,
        Thumb,
        Track
    }
    ///<exclude/>
    public enum ColorSlot
    {
        Primary,
        Secondary,
        Highlight,
        Accent,
    }
    ///<exclude/>
    public enum ButtonGroup
    {
        Normal,
        Typed,
    }
    ///<exclude/>
    public enum ButtonState
    {
        /// <summary>
        /// Keys for the four appearance dictionaries. GetButton indexes them directly, so a state
        /// that the Populate methods did not add throws KeyNotFoundException.
        /// </summary>
        Normal,
        Hover,
        Pressed,
        Disabled,
        Focused,
        Checked,
    }
    #endregion

    /// <summary>
    /// One ButtonColors per slot, filled by PopulateSlotColors. The Set*Color methods expect all
    /// four slots to be present.
    /// </summary>
    private Dictionary<ColorSlot, ButtonColors> slotColors;
    /// <summary>
    /// normalButtons serves ButtonGroup.Normal. The other three serve ButtonGroup.Typed for the
    /// Default, Accent and Subtle button types.
    /// </summary>
    private Dictionary<ButtonState, ButtonAppearance> normalButtons;
    private Dictionary<ButtonState, ButtonAppearance> defaultButtons;
    private Dictionary<ButtonState, ButtonAppearance> accentButtons;
    private Dictionary<ButtonState, ButtonAppearance> subtleButtons;

    #region ** constructor
    /// <summary>
    /// The implicit base() call runs InitializeAppearance before any line here. The dictionaries,
    /// border and palette are then created, the simple defaults are set, and the abstract fill
    /// methods run last so they find every container ready.
    /// </summary>
    public ButtonStyleBase(ControlTheme owner = null)
    {
        slotColors = new Dictionary<ColorSlot, ButtonColors>();
        this.normalButtons = new Dictionary<ButtonState, ButtonAppearance>();
        defaultButtons = new Dictionary<ButtonState, ButtonAppearance>();
        accentButtons = new Dictionary<ButtonState, ButtonAppearance>();
        this.subtleButtons = new Dictionary<ButtonState, ButtonAppearance>();
        this.border = new ColorPair();
        palette = new ColorPalette2();
        this.Owner = owner;

        // Set before InitializeDefaults so an override can replace these starting values.
        this.Thickness = 1;
        this.IsHovered = false;
        this.IsPressed = false;
        this.FrameColor = SystemColors.WindowFrame;
        this.IsFocused = false;

        this.InitializeDefaults();

        // Each call fills the dictionary passed to it. The three typed calls differ only in the
        // ButtonType argument, so one override of PopulateButtons must handle Default, Accent and
        // Subtle.
        this.PopulateSlotColors(slotColors);
        this.PopulateNormalButtons(this.normalButtons);
        this.PopulateButtons(defaultButtons, C1.Win.GaldaZo.ButtonType.Default);
        this.PopulateButtons(accentButtons, C1.Win.GaldaZo.ButtonType.Accent);
        this.PopulateButtons(this.subtleButtons, C1.Win.GaldaZo.ButtonType.Subtle);
        // The border pair runs last, after all colors and button tables are filled.
        this.InitializeBorder(this.border);
    }

    /// <summary>
    /// Uses the same values as the AppearanceSettings defaults except that focus is disallowed and
    /// the frame is shown.
    /// </summary>
    protected override void InitializeAppearance(StyleBase.AppearanceSettings settings)
    {
        settings.BackColor = System.Drawing.Color.Empty;
        settings.ForeColor = System.Drawing.Color.Black;
        settings.DisabledBackColor = System.Drawing.Color.Empty;
        settings.DisabledForeColor = System.Drawing.Color.Black;
        settings.HoverFont = new Font("Tahoma", 8F);
        settings.PressedFont = new Font("Tahoma", 8F);
        settings.NormalFont = new Font("Tahoma", 8F);
        settings.BorderColor = System.Drawing.Color.Empty;
        settings.HoverBorderColor = OpaqueColor(0xB3B3B3);
        settings.PressedBorderColor = OpaqueColor(0xFBC84F);
        settings.PressedForeColor = System.Drawing.Color.Black;
        settings.FocusColor = OpaqueColor(0xBB5503);
        settings.SelectionBackColor = System.Drawing.Color.Empty;
        settings.SelectionForeColor = System.Drawing.Color.Black;
        settings.BorderWidth = 1;
        settings.Spacing = 0;
        settings.AllowFocus = false;
        settings.ShowFrame = true;
    }
    #endregion

    public System.Windows.Forms.BorderStyle BorderStyle
    {
        get
        {
            // Constant for every button style, whatever the settings or state.
            return System.Windows.Forms.BorderStyle.FixedSingle;
        }
    }

    /// <summary>
    /// Returns the stored object, not a copy, so changes to its fields reach every later caller. A
    /// slot that is not populated throws KeyNotFoundException.
    /// </summary>
    public ButtonColors GetSlotColors(ColorSlot slot)
    {
        return slotColors[slot];
    }

    /// <summary>
    /// The Normal group ignores type. Typed maps Accent and Subtle to their own tables, and every
    /// other type value, including Default, to defaultButtons. For example, GetButton(Hover, Typed,
    /// Subtle) returns subtleButtons[Hover].
    /// </summary>
    public ButtonAppearance GetButton(ButtonState state, ButtonGroup group, C1.Win.GaldaZo.ButtonType type = C1.Win.GaldaZo.ButtonType.Default)
    {
        switch (group)
        {
            case ButtonGroup.Normal:
                return this.normalButtons[state];
            case ButtonGroup.Typed:
                switch (type)
                {
                    case C1.Win.GaldaZo.ButtonType.Accent:
                        return accentButtons[state];
                    case C1.Win.GaldaZo.ButtonType.Subtle:
                        return this.subtleButtons[state];
                    default:
                        return defaultButtons[state];
                }
        }
        // Reached only for a group value outside Normal and Typed.
        return null;
    }

    /// <summary>
    /// Sets the same border color on all four slots, changing the shared ButtonColors objects in
    /// place.
    /// </summary>
    internal void SetSecondaryColor(System.Drawing.Color color)
    {
        slotColors[ColorSlot.Secondary].BorderColor = color;
        slotColors[ColorSlot.Primary].BorderColor = color;
        slotColors[ColorSlot.Highlight].BorderColor = color;
        slotColors[ColorSlot.Accent].BorderColor = color;
    }

    /// <summary>
    /// Has the same signature as StyleBase.SetAppearanceColor, so which one runs depends on the
    /// compile-time type of the reference. This version changes the background of three slots and
    /// leaves the Accent slot alone, which SetAccentColor sets on its own.
    /// </summary>
    internal void SetAppearanceColor(System.Drawing.Color color)
    {
        slotColors[ColorSlot.Secondary].BackColor = color;
        slotColors[ColorSlot.Primary].BackColor = color;
        slotColors[ColorSlot.Highlight].BackColor = color;
    }

    internal void SetAccentColor(System.Drawing.Color color)
    {
        slotColors[ColorSlot.Accent].BackColor = color;
    }

    /// <summary>
    /// Each concrete style states whether it paints with gradients. The brush methods below are
    /// where subclasses act on that.
    /// </summary>
    internal abstract bool HasGradient { get; }

    #region ** ThemeList Grrrr
    /// <summary>
    /// Per-state colors that each concrete style must supply. They are read-only here and separate
    /// from the slot and button tables.
    /// </summary>
    internal abstract System.Drawing.Color HoverBackColor { get; }
    internal abstract System.Drawing.Color PressedBackColor { get; }
    internal abstract System.Drawing.Color DisabledBackColor { get; }
    internal abstract System.Drawing.Color HoverBorderColor { get; }
    internal abstract System.Drawing.Color PressedBorderColor { get; }
    internal abstract System.Drawing.Color DisabledBorderColor { get; }
    internal abstract System.Drawing.Color FocusBorderColor { get; }
    internal abstract System.Drawing.Color TextColor { get; }
    internal abstract System.Drawing.Color HoverTextColor { get; }
    internal abstract System.Drawing.Color PressedTextColor { get; }
    internal abstract System.Drawing.Color DisabledTextColor { get; }
    internal abstract System.Drawing.Color TrackColor { get; }
    internal abstract System.Drawing.Color ThumbColor { get; }
    internal abstract System.Drawing.Color ThumbHoverColor { get; }
    internal abstract System.Drawing.Color ThumbPressedColor { get; }
    internal abstract System.Drawing.Color TickColor { get; }
    internal abstract System.Drawing.Color ShadowColor { get; }
    internal abstract System.Drawing.Color HighlightColor { get; }
    internal abstract System.Drawing.Color GlyphColor { get; }
    internal abstract System.Drawing.Color SeparatorColor { get; }
    #endregion
    internal abstract int ItemHeight { get; }
    internal abstract C1.Win.GaldaZo.ThumbType ThumbStyle { get; }
    internal abstract System.Windows.Forms.Padding ContentPadding { get; }

    #region ** brush selectors for painting theme
    /// <summary>
    /// Each concrete style builds its own fill and button brushes from the bounds, orientation,
    /// corner radius and, for buttons, the hover and pressed flags.
    /// </summary>
    internal abstract System.Drawing.Brush CreateFillBrush(System.Drawing.Rectangle bounds, bool vertical, int radius);
    internal abstract System.Drawing.Brush CreateButtonBrush(System.Drawing.Rectangle bounds, bool hovered, bool pressed, bool vertical, int radius);
    #endregion

    /// <summary>
    /// Plain mutable state, set by the constructor before InitializeDefaults and free to change
    /// afterwards.
    /// </summary>
    public int Thickness { get; set; }
    public bool IsHovered { get; set; }
    public bool IsPressed { get; set; }

    ///<exclude/>
    public System.Drawing.Color FrameColor { get; set; }

    ///<exclude/>
    public ColorPalette2 Palette
    {
        get { return palette; }
    }
    /// <summary>
    /// Created in the constructor and never replaced. Its colors are still mutable through the
    /// Palette properties.
    /// </summary>
    private readonly ColorPalette2 palette;

    /// <summary>
    /// Called once from the constructor, before any constructor body of the subclass has run.
    /// </summary>
    protected abstract void PopulateSlotColors(Dictionary<ColorSlot, ButtonColors> colors);
    protected abstract void PopulateNormalButtons(Dictionary<ButtonState, ButtonAppearance> buttons);
    protected abstract void PopulateButtons(Dictionary<ButtonState, ButtonAppearance> buttons, C1.Win.GaldaZo.ButtonType type);
    /// <summary>
    /// Empty by default. It runs after the simple properties are set and before any Populate call.
    /// </summary>
    protected virtual void InitializeDefaults()
    {
    }
    protected abstract void InitializeBorder(ColorPair pair);
    /// <summary>
    /// May be null, since the constructor parameter defaults to null.
    /// </summary>
    internal readonly ControlTheme Owner;

    public ColorPair Border
    {
        get
        {
            return this.border;
        }
    }
    private ColorPair border;

    ///<exclude/>
    public bool IsFocused { get; set; }

    /// <summary>
    /// Created once when ButtonStyleBase is first initialized and shared by every user of these
    /// fields.
    /// </summary>
    public static readonly Office2007BlueRenderer Office2007Blue = new Office2007BlueRenderer();
    public static readonly Office2007SilverRenderer Office2007Silver = new Office2007SilverRenderer();
    public static readonly Office2007BlackRenderer Office2007Black = new Office2007BlackRenderer();
    public static readonly Office2010BlueTheme Office2010Blue = new Office2010BlueTheme();
    public static readonly Office2010SilverTheme Office2010Silver = new Office2010SilverTheme();
    public static readonly Office2010BlackTheme Office2010Black = new Office2010BlackTheme();

    #region ** classes
    ///<exclude/>
    public class ColorPalette2
    {
        /// <summary>
        /// Every color starts as Transparent until a style assigns it.
        /// </summary>
        public System.Drawing.Color PrimaryColor { get { return this.primaryColor; } set { primaryColor = value; } }
        public System.Drawing.Color SecondaryColor { get { return this.secondaryColor; } set { secondaryColor = value; } }
        public System.Drawing.Color HoverColor { get { return this.hoverColor; } set { hoverColor = value; } }
        public System.Drawing.Color PressedColor { get { return this.pressedColor; } set { pressedColor = value; } }
        public System.Drawing.Color DisabledColor { get { return this.disabledColor; } set { disabledColor = value; } }
        System.Drawing.Color primaryColor = System.Drawing.Color.Transparent;
        System.Drawing.Color secondaryColor = System.Drawing.Color.Transparent;
        System.Drawing.Color hoverColor = System.Drawing.Color.Transparent;
        System.Drawing.Color pressedColor = System.Drawing.Color.Transparent;
        System.Drawing.Color disabledColor = System.Drawing.Color.Transparent;

    }

    ///<exclude/>
    public class ButtonColors
    {
        /// <summary>
        /// Public fields so the Set*Color methods can change a stored slot in place.
        /// </summary>
        public System.Drawing.Color BackColor;
        public System.Drawing.Color BorderColor;
        public System.Drawing.Color TextColor;

        public ButtonColors(System.Drawing.Color backColor, System.Drawing.Color borderColor, System.Drawing.Color textColor)
        {
            this.BackColor = backColor;
            this.BorderColor = borderColor;
            this.TextColor = textColor;
        }
    }
    
    ///<exclude/>
    public class ButtonAppearance
    {

        /// <summary>
        /// BackColor, BorderColor, ForeColor and FocusColor start Empty in the parameterless
        /// constructor. HighlightColor starts White.
        /// </summary>
        public System.Drawing.Color BackColor;
        public System.Drawing.Color BorderColor;
        public System.Drawing.Color ForeColor;
        public System.Drawing.Color HighlightColor;
        public System.Drawing.Color FocusColor;

        /// <summary>
        /// Stored as passed, with no length check. GradientOffsets is expected to line up with
        /// GradientColors.
        /// </summary>
        public System.Drawing.Color[] GradientColors;
        public float[] GradientOffsets;

        public BackgroundPainter Outline;
        /// <summary>
        /// True when exactly one gradient color is present. Both constructors that build the array
        /// themselves make a single entry, so their results count as solid.
        /// </summary>
        public bool IsSolid { get { return this.GradientColors.Length == 1; } }
        public bool HasOutline { get { return this.Outline != null; } }
        /// <summary>
        /// Reads or replaces the first gradient entry. The setter changes the shared array in
        /// place, so a caller-supplied array sees the change.
        /// </summary>
        public System.Drawing.Color SolidColor { get { return this.GradientColors[0]; } internal set { this.GradientColors[0] = value; } }

        /// <summary>
        /// One white gradient entry with offset 0, so the result is solid and has no outline.
        /// </summary>
        public ButtonAppearance()
        {
            this.BackColor = System.Drawing.Color.Empty;
            this.BorderColor = System.Drawing.Color.Empty;
            this.ForeColor = System.Drawing.Color.Empty;
            this.HighlightColor = System.Drawing.Color.White;
            this.FocusColor = System.Drawing.Color.Empty;
            this.GradientColors = new System.Drawing.Color[] { System.Drawing.Color.White };
            this.GradientOffsets = new float[1];
        }

        /// <summary>
        /// Keeps the given array references, so later edits to those arrays show in this
        /// appearance.
        /// </summary>
        public ButtonAppearance(Color backColor, Color borderColor, Color foreColor, Color highlightColor, Color focusColor, Color[] gradientColors, float[] gradientOffsets)
        {
            this.BackColor = backColor;
            this.BorderColor = borderColor;
            this.ForeColor = foreColor;
            this.HighlightColor = highlightColor;
            this.FocusColor = focusColor;
            this.GradientColors = gradientColors;
            this.GradientOffsets = gradientOffsets;
        }

        /// <summary>
        /// Builds a one-entry gradient from solidColor, with a single zero offset, so IsSolid is
        /// true and SolidColor returns solidColor.
        /// </summary>
        public ButtonAppearance(Color backColor, Color borderColor, Color foreColor, Color highlightColor, Color focusColor, Color solidColor)
        {
            this.BackColor = backColor;
            this.BorderColor = borderColor;
            this.ForeColor = foreColor;
            this.HighlightColor = highlightColor;
            this.FocusColor = focusColor;
            this.GradientColors = new Color[] { solidColor };
            this.GradientOffsets = new float[1];
        }
    }

    ///<exclude/>
    public class ColorPair
    {
        /// <summary>
        /// Starts as Empty and Black until InitializeBorder assigns real colors.
        /// </summary>
        public System.Drawing.Color PrimaryColor = Color.Empty;
        public System.Drawing.Color SecondaryColor = Color.Black;
    }
    #endregion
}
