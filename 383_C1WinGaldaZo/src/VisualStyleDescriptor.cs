/*
 * Provides per-style look data and renderer lookup for a family of styled WinForms controls.
 * VisualStyleDescriptor keeps one shared, lock-guarded renderer cache keyed by visual style and
 * control kind, and fills month-calendar settings through a virtual hook run from its constructor.
 * VsdSystem maps those settings to system colours. VsdOffice2007 adds per-state colour tables for
 * text boxes and buttons, calculator settings and range-slider colours. Concrete subclasses fill
 * these tables in a fixed constructor order, after an optional theme descriptor is stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
  /// <summary>
  /// Base for one visual style's look data. Subclasses pick the style they describe and supply its
  /// month-calendar settings; the static part picks and caches renderers for styled control types.
  /// </summary>
  internal abstract class VisualStyleDescriptor
  {
    /// <summary>
    /// Control types that GetRenderer can serve, filled by the static constructor. KnownType scans
    /// it in order and returns the first match, so list order decides the entry for a type matching
    /// more than one.
    /// </summary>
    private static List<Type> s_styledTypes = null;
    /// <summary>
    /// Renderers already built, one per style and known type. Only calls without a theme descriptor
    /// read or add entries.
    /// </summary>
    private static Dictionary<RendererKey, IVisualStyleRenderer> s_renderers = new Dictionary<RendererKey, IVisualStyleRenderer>();

    public abstract VisualStyle VisualStyle { get;}
    /// <summary>
    /// Starts with the MonthCalendarProps field defaults; the constructor then lets the subclass
    /// overwrite them.
    /// </summary>
    protected MonthCalendarProps _monthCalendarProps = new MonthCalendarProps();
    protected abstract void AdjustMonthCalendarProps( MonthCalendarProps mcp );

    /// <summary>
    /// AdjustMonthCalendarProps is virtual, so the override runs before the derived constructor
    /// body. It must not depend on fields that body sets; for example, VsdOffice2007's
    /// _themeDescriptor is still null at that point.
    /// </summary>
    public VisualStyleDescriptor()
    {
      this.AdjustMonthCalendarProps( _monthCalendarProps );
    }

    /// <summary>
    /// True for the six Office2007 and Office2010 variants, which GetRenderer also serves with one
    /// shared renderer family. Every other style returns false.
    /// </summary>
    public static bool IsOffice2007Style( VisualStyle visualStyle )
    {
      switch ( visualStyle )
      {
        case VisualStyle.Office2007Blue:
        case VisualStyle.Office2007Silver:
        case VisualStyle.Office2007Black:
        case VisualStyle.Office2010Blue:
        case VisualStyle.Office2010Silver:
        case VisualStyle.Office2010Black:
          return true;
        default: return false;
      }
    }

    /// <summary>
    /// Each Office variant gets a fixed opaque colour; every other style falls back to
    /// SystemColors.Control.
    /// </summary>
    internal static Color DefaultDisabledColor( VisualStyle visualStyle )
    {
      switch ( visualStyle )
      {
        case VisualStyle.Office2007Blue:
          return SolidColor( 0xEAF2FB );
        case VisualStyle.Office2007Silver:
          return SolidColor( 0xE8EAEC );
        case VisualStyle.Office2007Black:
          return SolidColor( 0xE8E8E8 );
        case VisualStyle.Office2010Blue:
          return SolidColor( 0xEAF2FF );
        case VisualStyle.Office2010Silver:
          return SolidColor( 0xE8EAEC );
        case VisualStyle.Office2010Black:
          return SolidColor( 0xE8E8E8 );
        default:
          return SystemColors.Control;
      }
    }

    /// <summary>
    /// Color.FromArgb(int) reads the top byte as alpha, so a plain 0xRRGGBB value would come out
    /// fully transparent. Re-wrapping it with alpha 0xff makes it opaque: 0xEAF2FB becomes A=255,
    /// R=0xEA, G=0xF2, B=0xFB.
    /// </summary>
    protected static Color SolidColor( int rgb )
    {
      return Color.FromArgb( 0xff, Color.FromArgb( rgb ) );
    }

    /// <summary>
    /// Always returns Color.DeepPink.
    /// </summary>
    protected Color TodoColor
    {
      get
      {
        return Color.DeepPink;
      }
    }

    /// <summary>
    /// Returns the live instance, not a copy, so a caller's changes are seen by every user of this
    /// descriptor.
    /// </summary>
    public MonthCalendarProps MonthCalendarProperties
    {
      get
      {
        return _monthCalendarProps;
      }
    }

    /// <summary>
    /// Changes the arrow colour on this descriptor's shared settings. Any caller holding the same
    /// instance, such as one of the static ones, sees the new colour.
    /// </summary>
    internal void SetCalArrowColor( Color c )
    {
      _monthCalendarProps.ArrowColor = c;
    }

    /// <summary>
    /// Month-calendar look settings as public mutable fields. The initial values here apply until a
    /// subclass's AdjustMonthCalendarProps replaces them.
    /// </summary>
    public class MonthCalendarProps
    {
      public Color Background = Color.Empty;
      public Color Foreground = Color.Black;
      public Color TitleBackColor = Color.Empty;
      public Color TitleForeColor = Color.Black;
      public Font TitleFont = new Font( "Tahoma", 8 );
      public Font DayNamesFont = new Font( "Tahoma", 8 );
      public Font DaysFont = new Font( "Tahoma", 8 );
      public Color LineColor = Color.Empty;
      public Color OtherMonthForeground = SolidColor( 0xB3B3B3 );
      public Color SelectedBackground = SolidColor( 0xFBC84F );
      public Color SelectedForeground = Color.Black;
      public Color TodayBorder = SolidColor( 0xBB5503 );
      public Color ArrowColor = Color.Empty;
      public Color DayNamesColor = Color.Black;
      public int DayNameLength = 1;
      public int TitleHeight = 0;
      public bool ArrowsOnCaption = true;
      public bool PageByOneMonth = false;
    }

    /// <summary>
    /// Returns visual style renderer for the given type of styled control.
    /// </summary>
    /// <param name="targetType">Type that uses styling.</param>
    /// <param name="visualStyle">Style to use.</param>
    /// <param name="themeDescriptor">Optional theme descriptor; renderers created with it are not cached.</param>
    public static IVisualStyleRenderer GetRenderer( Type targetType, VisualStyle visualStyle, ThemeDescriptor themeDescriptor = null )
    {
      // The known type, not the caller's type, is the cache key. A subclass of C1TextBox and
      // C1TextBox itself therefore share one cached renderer per style.
      IVisualStyleRenderer res = null;
      targetType = KnownType( targetType );
      // Fast path without the lock. A theme descriptor always skips the cache, because such a
      // renderer carries theme-specific state.
      if ( themeDescriptor == null && s_renderers.TryGetValue( new RendererKey( visualStyle, targetType ), out res ) )
        return res;
      lock ( s_renderers )
      {
        // All six Office variants get the same Office2007 renderer class, but each style gets its
        // own instance, later configured by SetVisualStyle. A style no case names leaves res null.
        if ( targetType == typeof( C1DropDownControl ) )
        {
          switch ( visualStyle )
          {
            case VisualStyle.Office2007Blue:
            case VisualStyle.Office2007Black:
            case VisualStyle.Office2007Silver:
            case VisualStyle.Office2010Blue:
            case VisualStyle.Office2010Black:
            case VisualStyle.Office2010Silver:
              res = new VsrOffice2007.DropDownControl();
              break;
            case VisualStyle.System:
              res = new VsrSystem.DropDownControl();
              break;
            case VisualStyle.Custom:
              res = new VsrCustom.DropDownControl();
              break;
          }
        }
        else if ( targetType == typeof( C1TextBox ) )
        {
          switch ( visualStyle )
          {
            case VisualStyle.Office2007Blue:
            case VisualStyle.Office2007Black:
            case VisualStyle.Office2007Silver:
            case VisualStyle.Office2010Blue:
            case VisualStyle.Office2010Black:
            case VisualStyle.Office2010Silver:
              res = new VsrOffice2007.TextBox();
              break;
            case VisualStyle.System:
              res = new VsrSystem.TextBox();
              break;
            case VisualStyle.Custom:
              res = new VsrCustom.TextBox();
              break;
          }
        }
        else if ( targetType == typeof( C1Label ) )
        {
          switch ( visualStyle )
          {
            case VisualStyle.Office2007Blue:
            case VisualStyle.Office2007Black:
            case VisualStyle.Office2007Silver:
            case VisualStyle.Office2010Blue:
            case VisualStyle.Office2010Black:
            case VisualStyle.Office2010Silver:
              res = new VsrOffice2007.Label();
              break;
            case VisualStyle.System:
              res = new VsrSystem.Label();
              break;
            case VisualStyle.Custom:
              res = new VsrCustom.Label();
              break;
          }
        }
        else if ( targetType == typeof( C1DbNavigator ) )
        {
          switch ( visualStyle )
          {
            case VisualStyle.Office2007Blue:
            case VisualStyle.Office2007Black:
            case VisualStyle.Office2007Silver:
            case VisualStyle.Office2010Blue:
            case VisualStyle.Office2010Black:
            case VisualStyle.Office2010Silver:
              res = new VsrOffice2007.DbNavigator();
              break;
            case VisualStyle.System:
              res = new VsrSystem.DbNavigator();
              break;
            case VisualStyle.Custom:
              res = new VsrCustom.DbNavigator();
              break;
          }
        }
        else if ( targetType == typeof( C1Button ) )
        {
          switch ( visualStyle )
          {
            case VisualStyle.Office2007Blue:
            case VisualStyle.Office2007Black:
            case VisualStyle.Office2007Silver:
            case VisualStyle.Office2010Blue:
            case VisualStyle.Office2010Black:
            case VisualStyle.Office2010Silver:
              res = new VsrOffice2007.StyledButton();
              break;
            case VisualStyle.System:
              res = new VsrSystem.StyledButton();
              break;
            case VisualStyle.Custom:
              res = new VsrCustom.StyledButton();
              break;
          }
        }
        else if ( targetType == typeof( IToolBar ) )
        {
          switch ( visualStyle )
          {
            case VisualStyle.Office2007Blue:
            case VisualStyle.Office2007Black:
            case VisualStyle.Office2007Silver:
            case VisualStyle.Office2010Blue:
            case VisualStyle.Office2010Black:
            case VisualStyle.Office2010Silver:
              res = new VsrOffice2007.Toolbar();
              break;
            case VisualStyle.System:
              res = new VsrSystem.Toolbar();
              break;
            case VisualStyle.Custom:
              res = new VsrCustom.Toolbar();
              break;
          }
        }
        else if ( targetType == typeof( DateEditMonthCalendar ) )
        {
          switch ( visualStyle )
          {
            case VisualStyle.Office2007Blue:
            case VisualStyle.Office2007Black:
            case VisualStyle.Office2007Silver:
            case VisualStyle.Office2010Blue:
            case VisualStyle.Office2010Black:
            case VisualStyle.Office2010Silver:
              res = new VsrOffice2007.MonthCalendar();
              break;
            case VisualStyle.System:
              res = new VsrSystem.MonthCalendar();
              break;
            case VisualStyle.Custom:
              res = new VsrCustom.MonthCalendar();
              break;
          }
        }
        else if ( targetType == typeof( NumericEditCalculator ) )
        {
          switch ( visualStyle )
          {
            case VisualStyle.Office2007Blue:
            case VisualStyle.Office2007Black:
            case VisualStyle.Office2007Silver:
            case VisualStyle.Office2010Blue:
            case VisualStyle.Office2010Black:
            case VisualStyle.Office2010Silver:
              res = new VsrOffice2007.Calculator();
              break;
            case VisualStyle.System:
              res = new VsrSystem.Calculator();
              break;
            case VisualStyle.Custom:
              res = new VsrCustom.Calculator();
              break;
          }
        }
        else if ( targetType == typeof( C1CheckBox ) )
        {
          switch ( visualStyle )
          {
            case VisualStyle.Office2007Blue:
            case VisualStyle.Office2007Black:
            case VisualStyle.Office2007Silver:
            case VisualStyle.Office2010Blue:
            case VisualStyle.Office2010Black:
            case VisualStyle.Office2010Silver:
              res = new VsrOffice2007.CheckBox();
              break;
            case VisualStyle.System:
              res = new VsrSystem.CheckBox();
              break;
            case VisualStyle.Custom:
              res = new VsrCustom.CheckBox();
              break;
          }
        }
        else if ( targetType == typeof( C1RangeSlider ) )
        {
          switch ( visualStyle )
          {
            case VisualStyle.Office2007Blue:
            case VisualStyle.Office2007Black:
            case VisualStyle.Office2007Silver:
            case VisualStyle.Office2010Blue:
            case VisualStyle.Office2010Black:
            case VisualStyle.Office2010Silver:
              res = new VsrOffice2007.RangeSlider();
              break;
            case VisualStyle.System:
              res = new VsrSystem.RangeSlider();
              break;
            case VisualStyle.Custom:
              res = new VsrCustom.RangeSlider();
              break;
          }
        }
        // A themed renderer gets the theme descriptor instead of a style. Without a theme, only
        // Office2007-family renderers are told which variant they draw; System and Custom
        // renderers need no call.
        if ( themeDescriptor != null )
          (res as VsrOffice2007.Base).SetThemeDescriptor( themeDescriptor );
        else if ( res is VsrOffice2007.Base )
          (res as VsrOffice2007.Base).SetVisualStyle( visualStyle );            
        // Trace: GetRenderer(C1TextBox, Office2010Silver) misses the cache, builds a
        // VsrOffice2007.TextBox, calls SetVisualStyle(Office2010Silver) and stores it under that
        // pair. The next same call returns it at the fast path. A null res is stored too.
        if ( themeDescriptor == null )
          s_renderers[new RendererKey( visualStyle, targetType )] = res;
      }
      return res;
    }

    /// <summary>
    /// Maps a type to the first listed styled type it equals, derives from or implements; the last
    /// test lets IToolBar match any implementer. Returns null when nothing matches.
    /// </summary>
    private static Type KnownType( Type type )
    {
      foreach ( var t in s_styledTypes )
      {
        if ( type == t || type.IsSubclassOf( t ) || type.GetInterfaces().Contains( t ) )
          return t;
      }
      return null;
    }

    /// <summary>
    /// Cache key. Default struct equality compares both fields, so two keys match only when style
    /// and known type are both the same.
    /// </summary>
    private struct RendererKey
    {
      VisualStyle VisualStyle;
      Type TargetType;

      public RendererKey( VisualStyle visualStyle, Type targetType )
      {
        VisualStyle = visualStyle;
        TargetType = targetType;
      }
    }

    /// <summary>
    /// Runs once before first use of the class, so s_styledTypes is filled before any GetRenderer
    /// call reaches KnownType.
    /// </summary>
    static VisualStyleDescriptor()
    {
      s_styledTypes = new List<Type>( 8 );
      s_styledTypes.Add( typeof( C1DropDownControl ) );
      s_styledTypes.Add( typeof( C1TextBox ) );
      s_styledTypes.Add( typeof( C1Label ) );
      s_styledTypes.Add( typeof( C1DbNavigator ) );
      s_styledTypes.Add( typeof( C1Button ) );
      s_styledTypes.Add( typeof( IToolBar ) );
      s_styledTypes.Add( typeof( DateEditMonthCalendar ) );
      s_styledTypes.Add( typeof( NumericEditCalculator ) );
      s_styledTypes.Add( typeof( C1CheckBox ) );
      s_styledTypes.Add( typeof( C1RangeSlider ) );
    }
  }

  // No styling.

  internal class VsdSystem : VisualStyleDescriptor
  {
    /// <summary>
    /// Shared instance; its constructor runs the override below once, at type initialisation.
    /// </summary>
    public static readonly VsdSystem System = new VsdSystem();

    public VsdSystem() { }

    public override VisualStyle VisualStyle
    {
      get { return VisualStyle.System; }
    }

    /// <summary>
    /// Replaces every calendar setting with system colours and the default control font. It shows
    /// two-letter day names, keeps arrows off the caption and pages one month at a time.
    /// </summary>
    protected override void AdjustMonthCalendarProps( MonthCalendarProps mcp )
    {
      mcp.Background = SystemColors.Window;
      mcp.Foreground = SystemColors.WindowText;
      mcp.TitleBackColor = SystemColors.Window;
      mcp.TitleForeColor = SystemColors.WindowText;
      mcp.DayNamesFont = Control.DefaultFont;
      mcp.DaysFont = Control.DefaultFont;
      mcp.TitleFont = Control.DefaultFont;
      mcp.LineColor = SystemColors.WindowText;
      mcp.OtherMonthForeground = SystemColors.GrayText;
      mcp.SelectedBackground = SystemColors.Highlight;
      mcp.SelectedForeground = SystemColors.HighlightText;
      mcp.TodayBorder = SystemColors.HotTrack;
      mcp.ArrowColor = SystemColors.WindowText;
      mcp.DayNamesColor = SystemColors.WindowText;
      mcp.DayNameLength = 2;
      mcp.TitleHeight = 0;
      mcp.ArrowsOnCaption = false;
      mcp.PageByOneMonth = true;
    }
  }

  // Office 2007 base class.

  internal abstract class VsdOffice2007 : VisualStyleDescriptor
  {
    /// <summary>
    /// Shared, ready-made descriptors for each Office variant, all built without a theme
    /// descriptor.
    /// </summary>
    public static readonly VsdOffice2007Blue Blue2007 = new VsdOffice2007Blue();
    public static readonly VsdOffice2007Silver Silver2007 = new VsdOffice2007Silver();
    public static readonly VsdOffice2007Black Black2007 = new VsdOffice2007Black();
    public static readonly VsdOffice2010Blue Blue2010 = new VsdOffice2010Blue();
    public static readonly VsdOffice2010Silver Silver2010 = new VsdOffice2010Silver();
    public static readonly VsdOffice2010Black Black2010 = new VsdOffice2010Black();
    /// <summary>
    /// Set to 1 in the constructor before SetThemeProperties runs, so an override can change it.
    /// </summary>
    public int Corners { get; set; }
    /// <summary>
    /// Null for the shared static instances; set first in the constructor so the later fill steps
    /// can read it.
    /// </summary>
    internal readonly ThemeDescriptor _themeDescriptor;

    /// <summary>
    /// Order matters: the theme descriptor is stored, then SetThemeProperties runs, then the tables
    /// and calculator settings are filled. The dictionaries exist already, because field
    /// initialisers run before any constructor body.
    /// </summary>
    public VsdOffice2007( ThemeDescriptor themeDescriptor = null )
    {
      this._themeDescriptor = themeDescriptor;
      this.Corners = 1;
      this.SetThemeProperties();
      this.FillTxtColorTable( _txtColorTable );
      this.FillBtnColorTableSubdued( _btnColorTableSubdued );
      this.FillBtnColorTableBright( _btnColorTableBright );
      this.AdjustCalculatorProps( _calculatorProps );
    }

    /// <summary>
    /// Same values as the MonthCalendarProps defaults, except that arrows are off the caption and
    /// paging is by one month.
    /// </summary>
    protected override void AdjustMonthCalendarProps( MonthCalendarProps mcp )
    {
      mcp.Background = Color.Empty;
      mcp.Foreground = Color.Black;
      mcp.TitleBackColor = Color.Empty;
      mcp.TitleForeColor = Color.Black;
      mcp.DayNamesFont = new Font( "Tahoma", 8 );
      mcp.DaysFont = new Font( "Tahoma", 8 );
      mcp.TitleFont = new Font( "Tahoma", 8 );
      mcp.LineColor = Color.Empty;
      mcp.OtherMonthForeground = SolidColor( 0xB3B3B3 );
      mcp.SelectedBackground = SolidColor( 0xFBC84F );
      mcp.SelectedForeground = Color.Black;
      mcp.TodayBorder = SolidColor( 0xBB5503 );
      mcp.ArrowColor = Color.Empty;
      mcp.DayNamesColor = Color.Black;
      mcp.DayNameLength = 1;
      mcp.TitleHeight = 0;
      mcp.ArrowsOnCaption = false;
      mcp.PageByOneMonth = true;
    }

    public BorderStyle BorderStyle
    {
      get
      {
        // Always FixedSingle for every Office variant.
        return BorderStyle.FixedSingle;
      }
    }

    #region Text editboxes

    /// <summary>
    /// Reference type, so changing a looked-up entry changes the stored table entry itself.
    /// </summary>
    public class TxtColors
    {
      public Color Foreground;
      public Color Background;
      public Color Border;

      public TxtColors( Color fore, Color back, Color border )
      {
        Foreground = fore;
        Background = back;
        Border = border;
      }
    }

    public enum TxtState
    {
      Inactive,
      Active,
      Readonly,
      Disabled
    }

    /// <summary>
    /// Filled by FillTxtColorTable in the constructor. The setters below expect all four TxtState
    /// keys to be present.
    /// </summary>
    Dictionary<TxtState, TxtColors> _txtColorTable = new Dictionary<TxtState, TxtColors>();

    /// <summary>
    /// Throws KeyNotFoundException if the subclass left the requested state out.
    /// </summary>
    public TxtColors GetTxtColors( TxtState txtState )
    {
      return _txtColorTable[txtState];
    }

    protected abstract void FillTxtColorTable( Dictionary<TxtState, TxtColors> txtColorTable );

    /// <summary>
    /// Sets the background in all four states at once, so a custom back colour ignores state.
    /// </summary>
    internal void SetCustomBackColor(Color color)
    {
      _txtColorTable[TxtState.Active].Background = color;
      _txtColorTable[TxtState.Inactive].Background = color;
      _txtColorTable[TxtState.Readonly].Background = color;
      _txtColorTable[TxtState.Disabled].Background = color;
    }

    /// <summary>
    /// Leaves the Disabled state alone; SetCustomDisabledForeColor sets that one on its own.
    /// </summary>
    internal void SetCustomForeColor(Color color)
    {
      _txtColorTable[TxtState.Active].Foreground = color;
      _txtColorTable[TxtState.Inactive].Foreground = color;
      _txtColorTable[TxtState.Readonly].Foreground = color;
    }

    internal void SetCustomDisabledForeColor(Color color)
    {
      _txtColorTable[TxtState.Disabled].Foreground = color;
    }

    #endregion
    #region Buttons

    /// <summary>
    /// Button look for one state. TopDownColors and TopDownPositions are parallel arrays; the
    /// single-colour constructors pair one colour with position 0.
    /// </summary>
    public class BtnColors
    {
      public Color OuterBorder;
      public Color InnerBorder;
      public Color Arrow;
      public Color ArrowShadow;
      public Color Text;
      public Color[] TopDownColors;
      public float[] TopDownPositions;
      public C1.Win.C1Themes.Shared.ThemeBrushHelper BackgroundBrushHelper;

      public BtnColors()
      {
        OuterBorder = Color.Empty;
        InnerBorder = Color.Empty;
        Arrow = Color.Empty;
        ArrowShadow = Color.White;
        Text = Color.Empty;
        TopDownColors = new Color[] { Color.White };
        TopDownPositions = new float[] { 0 };
      }

      /// <summary>
      /// Keeps the caller's arrays as given rather than copying them, so setting Background also
      /// changes the caller's first array element.
      /// </summary>
      public BtnColors( Color outerBorder, Color innerBorder, Color arrow, Color arrowShadow, Color text, Color[] topDownColors, float[] topDownPositions )
      {
        OuterBorder = outerBorder;
        InnerBorder = innerBorder;
        Arrow = arrow;
        ArrowShadow = arrowShadow;
        Text = text;
        TopDownColors = topDownColors;
        TopDownPositions = topDownPositions;
      }

      public BtnColors( Color outerBorder, Color innerBorder, Color arrow, Color arrowShadow, Color text, Color background )
      {
        OuterBorder = outerBorder;
        InnerBorder = innerBorder;
        Arrow = arrow;
        ArrowShadow = arrowShadow;
        Text = text;
        TopDownColors = new Color[] { background };
        TopDownPositions = new float[] { 0 };
      }

      /// <summary>
      /// True when exactly one top-down colour is present, as both single-colour constructors
      /// produce.
      /// </summary>
      public bool SolidBackground
      {
        get
        {
          return TopDownColors.Length == 1;
        }
      }

      /// <summary>
      /// True only once BackgroundBrushHelper is assigned; no constructor here sets it.
      /// </summary>
      public bool ThemeBackground
      {
        get
        {
          return BackgroundBrushHelper != null;
        }
      }

      /// <summary>
      /// Reads and writes element 0 of TopDownColors, so on a multi-colour entry the setter changes
      /// only the first colour.
      /// </summary>
      public Color Background
      {
        get
        {
          return TopDownColors[0];
        }
        internal set
        {
          TopDownColors[0] = value;
        }
      }
    }

    public enum BtnState
    {
      Disabled,
      Inactive,
      InactiveChecked,
      Active,
      ActiveHover,
      ActivePressed
    }

    public enum BtnFlavor
    {
      Subdued,
      Bright
    }

    /// <summary>
    /// Two tables, one per BtnFlavor, each filled by its own abstract method in the constructor.
    /// </summary>
    Dictionary<BtnState, BtnColors> _btnColorTableSubdued = new Dictionary<BtnState, BtnColors>();
    Dictionary<BtnState, BtnColors> _btnColorTableBright = new Dictionary<BtnState, BtnColors>();

    /// <summary>
    /// A missing state throws KeyNotFoundException. Null comes back only for a flavor value outside
    /// the two named members.
    /// </summary>
    public BtnColors GetBtnColors( BtnState btnState, BtnFlavor flavor )
    {
      switch ( flavor )
      {
        case BtnFlavor.Subdued:
          return _btnColorTableSubdued[btnState];
        case BtnFlavor.Bright:
          return _btnColorTableBright[btnState];
      }
      return null;
    }

    protected abstract void FillBtnColorTableSubdued( Dictionary<BtnState, BtnColors> btnColorTable );
    protected abstract void FillBtnColorTableBright( Dictionary<BtnState, BtnColors> btnColorTable );

    #endregion
    #region Range slider

    /// <summary>
    /// Range-slider colours each concrete variant must supply, split into bar and thumb for normal,
    /// hot, pressed and disabled.
    /// </summary>
    internal abstract Color RangeSliderBarBackColor { get; }
    internal abstract Color RangeSliderBarBorderColor { get; }
    internal abstract Color RangeSliderBarDisabledBackColor { get; }
    internal abstract Color RangeSliderBarDisabledBorderColor { get; }
    internal abstract Color RangeSliderBarSelectedAreaColor { get; }
    internal abstract Color RangeSliderThumbBackColor { get; }
    internal abstract Color RangeSliderThumbBorderColor { get; }
    internal abstract Color RangeSliderThumbHotBackColor { get; }
    internal abstract Color RangeSliderThumbHotBorderColor { get; }
    internal abstract Color RangeSliderThumbPressedBackColor { get; }
    internal abstract Color RangeSliderThumbPressedBorderColor { get; }
    internal abstract Color RangeSliderThumbDisabledBackColor { get; }
    internal abstract Color RangeSliderThumbDisabledBorderColor { get; }
    internal abstract int RangeSliderThumbCornerRadius { get; }
    internal abstract System.Windows.Forms.Padding RangeSliderThumbPadding { get; }

    /// <summary>
    /// Brush factories for the bar and thumb. They receive the target rectangle, the state flags
    /// and an integer angle.
    /// </summary>
    internal abstract Brush GetRangeSliderBarBrush( Rectangle rect, bool enabled, int angle );
    internal abstract Brush GetRangeSliderThumbBrush( Rectangle rect, bool hot, bool pressed, bool enabled, int angle );

    #endregion
    #region Calculator

    /// <summary>
    /// Calculator look settings; these defaults hold until AdjustCalculatorProps changes them in
    /// the constructor.
    /// </summary>
    public class CalculatorProps
    {
      public Color Background = Color.Empty;
      public Color Foreground = Color.Black;
    }

    CalculatorProps _calculatorProps = new CalculatorProps();

    /// <summary>
    /// Returns the live instance, so changes apply to every user of this descriptor.
    /// </summary>
    public CalculatorProps CalculatorProperties
    {
      get
      {
        return _calculatorProps;
      }
    }

    protected abstract void AdjustCalculatorProps( CalculatorProps cp );

    #endregion

    /// <summary>
    /// Splits range-slider states into two for the bar and four for the thumb.
    /// </summary>
    public enum RSState
    {
      BarDisabled,
      BarDefault,
      ThumbDisabled,
      ThumbDefault,
      ThumbHot,
      ThumbPressed,
    }

    /// <summary>
    /// Empty hook run in the constructor after _themeDescriptor is set and before any table is
    /// filled. An override can read the theme and prepare values the fill methods use.
    /// </summary>
    protected virtual void SetThemeProperties()
    {
    }
  }
}
