using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The look of an input panel: the colours, background brushes, glyphs, metrics, flags and fonts that its
    /// elements' styles read. A panel uses the shared <see cref="Instance"/> until a theme gives it one of its own
    /// (GaldaZoPanel.UpdateInputStyle). Written from its callers, on the pattern of the style engine's other styles.
    /// </summary>
    public class InputStyle : IDisposable
    {
        private readonly StyleBrushSet _brushSet;
        private readonly StyleColorSet _colorSet;
        private readonly StyleConstSet _constSet;
        private readonly StyleFlagSet _flagSet;
        private readonly StyleFontSet _fontSet;
        private readonly StyleGlyphSet _glyphSet;
        private int _updating;
        private static InputStyle _instance;
        private static readonly object _syncRoot = new object();

        /// <summary>
        /// Initializes a new, empty instance of the <see cref="InputStyle"/> class (Refresh fills it).
        /// </summary>
        public InputStyle()
        {
            _brushSet = new StyleBrushSet(this);
            _colorSet = new StyleColorSet(this);
            _constSet = new StyleConstSet(this);
            _flagSet = new StyleFlagSet(this);
            _fontSet = new StyleFontSet(this);
            _glyphSet = new StyleGlyphSet(this);
        }

        /// <summary>
        /// Occurs once a value changes, or once at the end of an outermost BeginUpdate/EndUpdate pair.
        /// </summary>
        public event EventHandler StyleChanged;

        /// <summary>
        /// The style that panels without a style of their own share, made with the default palette.
        /// </summary>
        public static InputStyle Instance
        {
            get
            {
                lock (_syncRoot)
                {
                    if (_instance == null)
                    {
                        InputStyle rs = new InputStyle();
                        rs.Refresh(DefaultThemeColor, DefaultThemeLightness, false);
                        _instance = rs;
                    }
                    return _instance;
                }
            }
        }

        internal static ThemeColor DefaultThemeColor
        {
            get { return ThemeColor.Blue; }
        }

        internal static ThemeLightness DefaultThemeLightness
        {
            get { return ThemeLightness.LightGray; }
        }

        internal StyleBrushSet BrushSet { get { return _brushSet; } }
        internal StyleColorSet ColorSet { get { return _colorSet; } }
        internal StyleConstSet ConstSet { get { return _constSet; } }
        internal StyleFlagSet FlagSet { get { return _flagSet; } }
        internal StyleFontSet FontSet { get { return _fontSet; } }
        internal StyleGlyphSet GlyphSet { get { return _glyphSet; } }

        /// <summary>
        /// Starts a batch of changes; StyleChanged is raised once, by the matching EndUpdate. Calls nest.
        /// </summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>
        /// Ends a batch of changes started by BeginUpdate. An EndUpdate without a BeginUpdate does nothing.
        /// </summary>
        public void EndUpdate()
        {
            if (_updating == 0)
                return;
            if (--_updating == 0)
                RaiseStyleChanged();
        }

        internal void RaiseStyleChanged()
        {
            if (_updating == 0 && StyleChanged != null)
                StyleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Releases the style's brushes, fonts and glyph images; the disposed style raises no more events.
        /// </summary>
        public void Dispose()
        {
            _updating = int.MaxValue / 2;
            _brushSet.Clear();
            _colorSet.Clear();
            _fontSet.ClearCache();
            _glyphSet.Clear();
        }

        /// <summary>
        /// Rebuilds the palette for a theme colour and lightness in one update. With
        /// <paramref name="updateColorsOnly"/> the metrics, flags, fonts and glyphs stay as they are.
        /// </summary>
        internal void Refresh(ThemeColor themeColor, ThemeLightness themeLightness, bool updateColorsOnly)
        {
            BeginUpdate();
            try
            {
                _brushSet.Clear();
                _colorSet.Clear();
                CreateColors();
                CreateBrushes();
                if (!updateColorsOnly)
                {
                    _fontSet.ClearCache();
                    _glyphSet.Clear();
                    CreateConstants();
                    CreateFlags();
                    CreateGlyphs();
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        #region the default palette (Blue, LightGray)

        private static readonly Color Border = Color.FromArgb(171, 186, 208);
        private static readonly Color HotBorder = Color.FromArgb(255, 183, 0);
        private static readonly Color PressedBorder = Color.FromArgb(194, 118, 43);
        private static readonly Color Hot = Color.FromArgb(255, 231, 162);
        private static readonly Color Pressed = Color.FromArgb(251, 200, 79);
        private static readonly Color Face = Color.FromArgb(221, 231, 243);
        private static readonly Color Text = Color.FromArgb(21, 66, 139);
        private static readonly Color Disabled = Color.FromArgb(141, 141, 141);
        private static readonly Color DisabledBack = Color.FromArgb(244, 244, 244);

        // every colour slot by the part of its name that tells its role
        private void CreateColors()
        {
            foreach (StyleColor sc in Enum.GetValues(typeof(StyleColor)))
            {
                if (sc == StyleColor.None)
                    continue;
                string n = sc.ToString();
                Color c;
                if (n.Contains("Transparent"))
                    c = Color.Transparent;
                else if (n.Contains("Disabled"))
                    c = n.Contains("Background") ? DisabledBack : Disabled;
                else if (n.Contains("Pressed"))
                    c = n.Contains("Border") ? PressedBorder : Color.Black;
                else if (n.Contains("Hot") || n.Contains("Hover") || n.Contains("OnFocus"))
                    c = n.Contains("Border") ? HotBorder : Color.Black;
                else if (n.Contains("Border") || n.Contains("Separator") || n.Contains("Tick"))
                    c = Border;
                else if (n.Contains("Background"))
                    c = Color.White;
                else if (n.StartsWith("Header") || n.StartsWith("CalendarHeader") || n.StartsWith("MenuHeader"))
                    c = Text;
                else
                    c = Color.Black;
                _colorSet[sc] = c;
            }
            _colorSet[StyleColor.TooltipBackground] = SystemColors.Info;
            _colorSet[StyleColor.TooltipText] = SystemColors.InfoText;
            _colorSet[StyleColor.Primary] = Face;
            _colorSet[StyleColor.Dark] = Border;
            _colorSet[StyleColor.Normal] = Face;
            _colorSet[StyleColor.Hot] = Hot;
            _colorSet[StyleColor.Pressed] = Pressed;
            _colorSet[StyleColor.Disabled] = DisabledBack;
            _colorSet[StyleColor.DropDownBackground] = Color.White;
        }

        private void CreateBrushes()
        {
            foreach (StyleBrush sb in Enum.GetValues(typeof(StyleBrush)))
            {
                if (sb == StyleBrush.None)
                    continue;
                string n = sb.ToString();
                Color c;
                if (n.EndsWith("Disabled"))
                    c = DisabledBack;
                else if (n.EndsWith("Pressed") || n.EndsWith("Toggled") || n.EndsWith("PressedDay") || n.EndsWith("ToggledDay"))
                    c = Pressed;
                else if (n.EndsWith("Hot") || n.StartsWith("Hot") || n.EndsWith("HotDay"))
                    c = Hot;
                else if (n == "Panel" || n == "CheckBox" || n == "MenuCheckBox" || n == "ScrollBarTrack")
                    c = Color.White;
                else if (n == "ProgressBar")
                    c = Color.FromArgb(6, 176, 37);
                else
                    c = Face;
                _brushSet.SetColor(sb, c);
            }
        }

        private void CreateConstants()
        {
            _constSet[StyleConst.CheckBoxSize] = 13;
            _constSet[StyleConst.RadioBoxSize] = 13;
            _constSet[StyleConst.RadioMarkSize] = 5;
            _constSet[StyleConst.ProgressBarPadding] = 1;
            _constSet[StyleConst.TrackBarThumbWidth] = 11;
            _constSet[StyleConst.TrackBarThumbHeight] = 19;
            _constSet[StyleConst.TrackBarTickWidth] = 1;
            _constSet[StyleConst.TrackBarTickHeight] = 4;
            _constSet[StyleConst.NavigatorSeparatorWidth] = 6;
            _constSet[StyleConst.StackScrollButtonHeight] = 10;
            _constSet[StyleConst.MenuSeparatorLeftPadding] = 28;
            _constSet[StyleConst.GripPanelHeight] = 9;
            _constSet[StyleConst.TooltipGradient] = (int)ToolTipGradient.None;
        }

        private void CreateFlags()
        {
            _flagSet[StyleFlag.TooltipBorder] = true;
            _flagSet[StyleFlag.TooltipShadow] = true;
            _flagSet[StyleFlag.TooltipRoundedCorners] = false;
            _flagSet[StyleFlag.TooltipUseFading] = false;
        }

        // the glyph images are art no part holds: blank placeholders of each glyph's size
        private void CreateGlyphs()
        {
            foreach (StyleGlyph sg in Enum.GetValues(typeof(StyleGlyph)))
            {
                if (sg == StyleGlyph.None)
                    continue;
                _glyphSet.Update(sg, new Bitmap(GlyphSize(sg).Width, GlyphSize(sg).Height, PixelFormat.Format32bppArgb), true);
            }
        }

        private static Size GlyphSize(StyleGlyph sg)
        {
            switch (sg)
            {
                case StyleGlyph.ArrowLeft:
                case StyleGlyph.ArrowRight:
                case StyleGlyph.SubmenuArrow:
                case StyleGlyph.PrevMonthArrow:
                case StyleGlyph.NextMonthArrow:
                case StyleGlyph.PrevYearArrow:
                case StyleGlyph.NextYearArrow:
                    return new Size(4, 7);
                case StyleGlyph.SmallArrowDown:
                case StyleGlyph.SmallArrowUp:
                    return new Size(5, 3);
                case StyleGlyph.ArrowDown:
                case StyleGlyph.ArrowUp:
                case StyleGlyph.ScrollArrowDown:
                case StyleGlyph.ScrollArrowUp:
                case StyleGlyph.CalendarDropDown:
                case StyleGlyph.DateDropDown:
                    return new Size(7, 4);
                default:
                    return new Size(9, 9);
            }
        }

        #endregion
    }
}
