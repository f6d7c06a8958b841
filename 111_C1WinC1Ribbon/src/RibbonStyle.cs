/*
 * Holds a full ribbon look in six keyed sets (colors, brushes, layout constants, flags, fonts and
 * glyph images) and fills them for a chosen theme color and lightness. A shared instance is built
 * lazily under a lock from two static theme fields. UpdateInstance changes those fields and
 * rebuilds the shared instance's colors and brushes in place. Every rebuild runs between
 * BeginUpdate and EndUpdate, a nesting counter that holds back StyleChanged until the outermost
 * EndUpdate, so listeners see one notification per batch. Colors must be built before brushes,
 * because several brushes copy entries already stored in ColorSet, and both builders take their
 * accent tones from GetMainColorsFromTheme.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Imaging;
using C1.Win.C1Ribbon;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Each instance owns its six sets and a count of open update batches. The static members keep
    /// one shared instance and the theme it is built from. TryRecolorImage uses the current recolor
    /// colors to produce tinted copies of item images.
    /// </summary>
    public class RibbonStyle : IDisposable
    {
        public readonly int Version = 2;

        /// <summary>
        /// Each set is given this style as its owner. Nothing here fills the sets: the shared
        /// Instance fills them through CreateDefault right after construction. A separately
        /// constructed style needs Refresh with updateColorsOnly false to get the same content.
        /// </summary>
        public RibbonStyle()
        {
            _brushSet = new StyleBrushSet(this);
            _colorSet = new StyleColorSet(this);
            _constSet = new StyleConstSet(this);
            _flagSet = new StyleFlagSet(this);
            _fontSet = new StyleFontSet(this);
            _glyphSet = new StyleGlyphSet(this);
        }

        #region Members

        /// <summary>
        /// Clears the color, brush, font and glyph sets. ConstSet and FlagSet are left as they are.
        /// </summary>
        public void Dispose()
        {
            // The counter is pushed far above any normal nesting depth. RaiseStyleChanged fires
            // only at zero, so it stays silent during the clearing and afterwards, and a later
            // EndUpdate lowers the counter by just one.
            _updating = 1000000;
            _brushSet.Clear();
            _colorSet.Clear();
            _fontSet.Clear();
            _glyphSet.Clear();
        }
        /// <summary>
        /// The six set fields are assigned only in the constructor and never replaced. References
        /// handed out by these properties therefore stay valid across Refresh, which clears and
        /// refills the same sets in place.
        /// </summary>
        public StyleBrushSet BrushSet
        {
            get { return _brushSet; }
        }
        public StyleColorSet ColorSet
        {
            get { return _colorSet; }
        }
        public StyleConstSet ConstSet
        {
            get { return _constSet; }
        }
        public StyleFlagSet FlagSet
        {
            get { return _flagSet; }
        }
        public StyleFontSet FontSet
        {
            get { return _fontSet; }
        }
        public StyleGlyphSet GlyphSet
        {
            get { return _glyphSet; }
        }

        /// <summary>
        /// Raised through RaiseStyleChanged only when no batch is open and at least one handler is
        /// attached, so a batch produces one event when its outermost EndUpdate runs.
        /// </summary>
        public event EventHandler StyleChanged;
        /// <summary>
        /// Opens a batch. Calls may nest, and each one must be paired with EndUpdate, because no
        /// StyleChanged can fire while the counter is above zero.
        /// </summary>
        public void BeginUpdate()
        {
            _updating++;
        }
        /// <summary>
        /// Closes one nesting level. Example: two BeginUpdate calls give 2; the first EndUpdate
        /// drops it to 1 and returns quietly; the second sees 1, resets it to 0 and raises
        /// StyleChanged once. A surplus EndUpdate at 0 returns without raising, so the counter
        /// never goes negative.
        /// </summary>
        public void EndUpdate()
        {
            if (_updating > 1)
            {
                _updating--;
                return;
            }
            if (_updating == 0)
                return;
            // The reset must come before the raise, since RaiseStyleChanged checks for zero and
            // would otherwise stay silent.
            _updating = 0;
            RaiseStyleChanged();
        }
        #endregion

        #region Private

        private StyleBrushSet _brushSet;
        private StyleColorSet _colorSet;
        private StyleConstSet _constSet;
        private StyleFlagSet _flagSet;
        private StyleFontSet _fontSet;
        private StyleGlyphSet _glyphSet;
        /// <summary>
        /// Depth of open BeginUpdate calls; zero means changes may be announced.
        /// </summary>
        private int _updating;
        /// <summary>
        /// The shared style, created on the first read of Instance and guarded by
        /// StyleFactory.SyncRoot.
        /// </summary>
        private static RibbonStyle _instance;
        /// <summary>
        /// The theme used when the shared instance is first built. UpdateInstance overwrites both
        /// fields, so a first read of Instance after that call builds with the new theme.
        /// </summary>
        internal static ThemeColor currentThemeColor = ThemeColor.Blue;
        internal static ThemeLightness currentThemeLightness = ThemeLightness.LightGray; 

        /// <summary>
        /// Fires only when no batch is open and a handler is attached. It is internal, so other
        /// types in the assembly can trigger it after changing the style.
        /// </summary>
        internal void RaiseStyleChanged()
        {
            if ((_updating == 0) && (StyleChanged != null))
                StyleChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Static

        /// <summary>
        /// Creates the shared style inside the lock, so concurrent first reads build only one
        /// instance. The build runs inside a batch. The new object has no subscribers yet, so the
        /// closing EndUpdate raises nothing. StyleFactory.Begin and End bracket the locked region
        /// with the same argument and stay paired; End and the return run after the lock is
        /// released.
        /// </summary>
        public static RibbonStyle Instance 
        {
            get 
            {
                StyleFactory.Init(23);
                lock (StyleFactory.SyncRoot)
                {
                    StyleFactory.Begin(23);
                    if (_instance == null)
                    {
                        _instance = new RibbonStyle();
                        // Batching keeps the many separate assignments in CreateDefault from being
                        // announced one by one.
                        _instance.BeginUpdate();
                        _instance.CreateDefault(currentThemeColor, currentThemeLightness);
                        _instance.EndUpdate();
                    }
                }
                StyleFactory.End(23);
                return _instance;
            }
        }
        /// <summary>
        /// Stores the theme for future creation. If the shared style already exists, only its
        /// colors and brushes are rebuilt; constants, fonts, flags and glyphs stay as they are.
        /// Both steps run under the same lock as Instance. A concurrent first read therefore either
        /// builds before the fields change and is then refreshed, or builds afterwards with the new
        /// theme.
        /// </summary>
        public static void UpdateInstance(ThemeColor themeColor, ThemeLightness themeLightness)
        {
            StyleFactory.Init(24);
            lock (StyleFactory.SyncRoot)
            {
                StyleFactory.Begin(24);
                currentThemeColor = themeColor;
                currentThemeLightness = themeLightness;
                if (_instance != null)
                    _instance.Refresh(themeColor, themeLightness, true);
            }
            StyleFactory.End(24);
        }
        /// <summary>
        /// Rebuilds the style for a theme in one batch. Handlers get a single StyleChanged when
        /// this is the outermost batch, or none until an enclosing batch closes. With
        /// updateColorsOnly, only ColorSet and BrushSet are cleared and refilled. Otherwise
        /// ConstSet, FontSet and GlyphSet are cleared too and CreateDefault refills everything.
        /// FlagSet is never cleared here, but CreateDefault assigns the same flags again.
        /// </summary>
        public void Refresh(ThemeColor themeColor, ThemeLightness themeLightness, bool updateColorsOnly)
        {
            BeginUpdate();
            BrushSet.Clear();
            ColorSet.Clear();
            if (updateColorsOnly)
            {
                // Colors come first because CreateBrushesDefault copies ColorSet's FormBackground
                // and TabBackground entries, which must already hold the new theme's values.
                CreateColorsDefault(themeColor, themeLightness); // colors
                CreateBrushesDefault(themeColor, themeLightness);
            }
            else
            {
                ConstSet.Clear();
                FontSet.Clear();
                GlyphSet.Clear();

                CreateDefault(themeColor, themeLightness); // all
            }

            EndUpdate();
        }

        #endregion

        #region Render Utils

        /// <summary>
        /// Replaces image with a recolored copy and returns true, or leaves it untouched and
        /// returns false. The caller keeps ownership of the old image, which is not disposed here.
        /// w and h give the area to recolor, starting at the top-left corner; if either is zero or
        /// negative, both are taken from the bitmap.
        /// </summary>
        internal bool TryRecolorImage(ref Image image, ElementLayoutMode recolorItemType, int w = 0, int h = 0)
        {
            Color colorRecolor;
            // Each layout mode reads its own recolor entry. StatusBar and any mode not listed fall
            // through to the default, so a mode added without a case uses the status bar color.
            switch (recolorItemType)
            {
                default:
                    colorRecolor = ColorSet[StyleColor.StatusBarImageRecolor];
                    break;
                case ElementLayoutMode.Form:
                    colorRecolor = ColorSet[StyleColor.FormItemImageRecolor];
                    break;
                case ElementLayoutMode.Ribbon:
                    colorRecolor = ColorSet[StyleColor.RibbonItemImageRecolor];
                    break;
                case ElementLayoutMode.Gallery:
                    colorRecolor = ColorSet[StyleColor.GalleryItemImageRecolor];
                    break;
                case ElementLayoutMode.DropDown:
                    colorRecolor = ColorSet[StyleColor.DropDownImageRecolor];
                    break;
            }

            // A color with alpha zero, such as Color.Empty, turns recoloring off for this mode,
            // and the image is returned unchanged.
            if (colorRecolor.A == 0)
                return false;

            // Only raster bitmaps can be recolored; other Image kinds, such as metafiles, return
            // false.
            Bitmap bmp = image as Bitmap; // destination
            if (bmp == null)
                return false;

            // Example: calling with w = 0 and h = 16 on a 32×32 bitmap discards the 16 and
            // recolors the full 32×32. A bitmap that itself reports a zero size gives false.
            if (w <= 0 || h <= 0)
            {
                h = bmp.Height;
                w = bmp.Width;
                if (w <= 0 || h <= 0)
                    return false;
            }
            bool release = false;
            // The recolor step needs 32-bit ARGB input, so other formats are cloned into that
            // format over the w×h area. Example: a 24-bit 16×16 icon becomes a temporary 16×16
            // ARGB clone. release marks the clone as owned here, so it is disposed after use; the
            // caller's bitmap never is.
            if (bmp.PixelFormat != PixelFormat.Format32bppArgb)
            {
                bmp = bmp.Clone(new Rectangle(0, 0, w, h), PixelFormat.Format32bppArgb);
                // Guards against a clone that did not come back in the requested format. The clone
                // is disposed before giving up, so nothing is left undisposed on this path.
                if (bmp.PixelFormat != PixelFormat.Format32bppArgb)
                {
                    bmp.Dispose();
                    return false;
                }
                release = true;
            }

            // create result image
            Bitmap result = new Bitmap(w, h, PixelFormat.Format32bppPArgb);
            // The result is a premultiplied ARGB bitmap of w×h. It copies the source's resolution,
            // so drawing that honors DPI scales it the same way as the original.
            result.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);

            // The recolor color is passed as its packed ARGB integer. RecolorAttrib reads from bmp
            // and writes into result over the w×h area.
            RecolorAttrib attrib = new RecolorAttrib(colorRecolor.ToArgb());
            attrib.RecolorImage(bmp, result, w, h);
            if (release)
                bmp.Dispose();
            // The ref argument now points at a new bitmap, which the caller owns and must dispose.
            image = result;
            return true;
        }

        #endregion

        #region Protected

        /// <summary>
        /// Fills all six sets for a theme. Both callers wrap it in BeginUpdate and EndUpdate.
        /// Colors come before brushes because brush setup reads ColorSet. Most size constants pass
        /// through RibbonMetrics.Dpi. WatermarkOpacity, the two menu separator paddings and
        /// TooltipGradient are stored as given.
        /// </summary>
        private void CreateDefault(ThemeColor themeColor, ThemeLightness themeLightness)
        {
            CreateColorsDefault(themeColor, themeLightness);
            CreateBrushesDefault(themeColor, themeLightness);

            // Tooltips get a border and no shadow, rounded corners or fading. The seven font
            // padding flags below are all switched off.
            FlagSet[StyleFlag.TooltipBorder] = true;
            FlagSet[StyleFlag.TooltipShadow] = false;
            FlagSet[StyleFlag.TooltipRoundedCorners] = false;
            FlagSet[StyleFlag.TooltipUseFading] = false;

            FlagSet[StyleFlag.TextFontPadding] = false;
            FlagSet[StyleFlag.AppButtonTextFontPadding] = false;
            FlagSet[StyleFlag.TabGroupFontPadding] = false;
            FlagSet[StyleFlag.TabTextFontPadding] = false;
            FlagSet[StyleFlag.GroupTextFontPadding] = false;
            FlagSet[StyleFlag.MenuBoldFontPadding] = false;
            FlagSet[StyleFlag.MenuHeaderFontPadding] = false;

            // Form chrome sizes. Each is a base pixel value passed through RibbonMetrics.Dpi, so
            // the stored number depends on the display scaling when this runs. A DPI change only
            // takes effect after a rebuild with updateColorsOnly false, because color-only
            // refreshes leave ConstSet alone.
            ConstSet[StyleConst.FormIconOffsetX] =
                RibbonMetrics.Dpi(6);
            ConstSet[StyleConst.FormIconOffsetY] =
                RibbonMetrics.Dpi(4);
            ConstSet[StyleConst.FormTextOffsetX] =
                RibbonMetrics.Dpi(4);
            ConstSet[StyleConst.FormTextOffsetY] =
                RibbonMetrics.Dpi(4);
            ConstSet[StyleConst.FormButtonOffsetY] =
                RibbonMetrics.Dpi(1);
            ConstSet[StyleConst.FormButtonWidth] = 
                RibbonMetrics.Dpi(29);
            ConstSet[StyleConst.FormButtonHeight] =
                RibbonMetrics.Dpi(22);
            ConstSet[StyleConst.MdiChildButtonWidth] =
                RibbonMetrics.Dpi(22);
            ConstSet[StyleConst.FormTitleHeight] =
                RibbonMetrics.Dpi(25);

            // Watermark opacity depends on lightness. A lightness without a case leaves the entry
            // unassigned. After a full Refresh, which clears ConstSet first, such a lightness
            // would have no watermark value at all.
            switch (themeLightness)
            {
                case ThemeLightness.DarkGray:
                    ConstSet[StyleConst.WatermarkOpacity] = 15;
                    break;
                case ThemeLightness.LightGray:
                    ConstSet[StyleConst.WatermarkOpacity] = 16;
                    break;
                case ThemeLightness.White:
                    ConstSet[StyleConst.WatermarkOpacity] = 8;
                    break;
            }        

            ConstSet[StyleConst.StatusBarHeight] =
                RibbonMetrics.Dpi(22);
            ConstSet[StyleConst.StatusBarAreaSeparatorWidth] =
                RibbonMetrics.Dpi(2);
            ConstSet[StyleConst.StatusBarSeparatorWidth] =
                RibbonMetrics.Dpi(5);
            ConstSet[StyleConst.SizingGripAreaWidth] =
                RibbonMetrics.Dpi(12);

            // Ribbon body sizes, all DPI-scaled. Examples are the tab strip, the content area,
            // small and large item heights, and the track bar parts drawn inside groups.
            ConstSet[StyleConst.TabGroupTopLineHeight] =
                RibbonMetrics.Dpi(4);
            ConstSet[StyleConst.TabGroupBottomPadding] =
                RibbonMetrics.Dpi(2);
            ConstSet[StyleConst.TabAreaHeight] =
                RibbonMetrics.Dpi(25);
            ConstSet[StyleConst.ContentAreaHeight] =
                RibbonMetrics.Dpi(93);
            ConstSet[StyleConst.GroupButtonBoxSize] =
                RibbonMetrics.Dpi(30);
            ConstSet[StyleConst.SmallItemHeight] =
                RibbonMetrics.Dpi(23);
            ConstSet[StyleConst.LargeItemHeight] =
                RibbonMetrics.Dpi(69);
            ConstSet[StyleConst.CheckBoxSize] =
                RibbonMetrics.Dpi(13);
            ConstSet[StyleConst.ItemSeparatorWidth] =
                RibbonMetrics.Dpi(1);
            ConstSet[StyleConst.QatItemHeight] =
                RibbonMetrics.Dpi(22);
            ConstSet[StyleConst.ProgressBarPadding] =
                RibbonMetrics.Dpi(2);
            ConstSet[StyleConst.TrackBarThumbWidth] =
                RibbonMetrics.Dpi(5);
            ConstSet[StyleConst.TrackBarThumbHeight] =
                RibbonMetrics.Dpi(13);
            ConstSet[StyleConst.TrackBarTickWidth] =
                RibbonMetrics.Dpi(1);
            ConstSet[StyleConst.TrackBarTickHeight] =
                RibbonMetrics.Dpi(5);

            ConstSet[StyleConst.GripPanelHeight] =
                RibbonMetrics.Dpi(7);
            ConstSet[StyleConst.StackScrollButtonHeight] =
                RibbonMetrics.Dpi(12);
            ConstSet[StyleConst.ExpandedGalleryHeight] = 
                RibbonMetrics.Dpi(64);

            ConstSet[StyleConst.ExpandedGalleryPadding] =
                RibbonMetrics.Dpi(1);
            ConstSet[StyleConst.GalleryButtonWidth] =
                RibbonMetrics.Dpi(15);

            // These two paddings are stored unscaled, unlike the sizes around them, so they stay
            // at the same pixel count at any DPI.
            ConstSet[StyleConst.MenuSeparatorLeftPadding] = 28;
            ConstSet[StyleConst.LargeMenuSeparatorLeftPadding] = 41;            

            ConstSet[StyleConst.QatIndent] =
                RibbonMetrics.Dpi(5);
            ConstSet[StyleConst.TooltipGradient] = 0;

            // Some font entries cap their size with MaxSize while others fix it with Size. The
            // remaining tweaks only switch bold or italic.
            FontSet[StyleFont.FormTitle].MaxSize = 9f;
            FontSet[StyleFont.Text].MaxSize = 12f;
            FontSet[StyleFont.AppButtonText].MaxSize = 12f;
            FontSet[StyleFont.TabGroup].Size = 8.25f;
            FontSet[StyleFont.TabText].MaxSize = 12f;
            FontSet[StyleFont.GroupText].Size = 8.25f;
            FontSet[StyleFont.MenuBold].Bold = true;
            FontSet[StyleFont.MenuHeader].Bold = true;
            FontSet[StyleFont.Tooltip].Italic = false;
            FontSet[StyleFont.FontSample].Size = 12f;

            StyleGlyph id;
            // Loads one glyph for every StyleGlyph value except None, building the resource name
            // from the enum name. Example: a member named Foo is looked up as Office2013.Foo.png.
            // Adding an enum member therefore means a lookup under a resource named that way
            // during every full rebuild.
            foreach (StyleGlyph styleGlyph in Enum.GetValues(typeof(StyleGlyph)))
            {
                if (styleGlyph == StyleGlyph.None)
                    continue;
                id = styleGlyph;
                GlyphSet.Update(id, ButtonImages.ResourceBitmap(string.Format("Office2013.{0}.png", id)), true);
            } 
        }
        /// <summary>
        /// Fills ColorSet for a theme. Accent roles take the six main colors from
        /// GetMainColorsFromTheme. Per-theme glyph and tab text colors come from the first switch,
        /// lightness-dependent neutrals from the if chain, and the remaining entries are fixed for
        /// every theme.
        /// </summary>
        private void CreateColorsDefault(ThemeColor themeColor, ThemeLightness themeLightness)
        {
            Color mainColor, mainHotColor, mainPressedColor, mainToggledColor, 
                  mainDisabledColor, mainDisabledPressedColor;
            GetMainColorsFromTheme(themeColor, themeLightness, 
                out mainColor, out mainHotColor, out mainPressedColor, out mainToggledColor, 
                out mainDisabledColor, out mainDisabledPressedColor);

            // C# assignment is right-associative and yields the value assigned, so every key in a
            // chain receives the same color. Recoloring a group means changing only the value at
            // the chain's end.
            ColorSet[StyleColor.FormActiveBorder] =
                ColorSet[StyleColor.RibbonTrackBarHotGlyph] = mainColor;

            // Hot glyphs, hot arrows and the pressed border of button boxes share the theme's hot
            // accent, so they change together when the theme changes.
            ColorSet[StyleColor.GlyphHot] =
                ColorSet[StyleColor.CalendarArrowGlyphHot] =
                ColorSet[StyleColor.StatusDropDownArrowDisabled] =
                ColorSet[StyleColor.ButtonBoxPressedBorder] =
                ColorSet[StyleColor.HotSubmenuArrow] =
                ColorSet[StyleColor.StackScrollHotArrow] =
                ColorSet[StyleColor.RibbonTrackBarGlyph] =
                ColorSet[StyleColor.FormHotGlyph] = mainHotColor;

            ColorSet[StyleColor.HotToggledBorder] =
                ColorSet[StyleColor.CalendarHotToggledBorder] =
                ColorSet[StyleColor.MenuCheckBoxBorder] =
                ColorSet[StyleColor.ButtonBoxHotBorder] =
                ColorSet[StyleColor.CheckBoxHotBorder] =
                ColorSet[StyleColor.BoxHotBorder] = mainToggledColor;

            // Disabled status bar parts use mainDisabledColor. On LightGray and White this equals
            // the hot accent; on DarkGray it is a gray.
            ColorSet[StyleColor.StatusBarDisabledText] =
                ColorSet[StyleColor.StatusProgressDisabledBorder] =
                ColorSet[StyleColor.StatusTrackBarDisabled] =
                ColorSet[StyleColor.StatusTrackBarDisabledGlyph] = mainDisabledColor;

            ColorSet[StyleColor.GlyphDisabled] =
                ColorSet[StyleColor.DisabledSubmenuArrow] =
                ColorSet[StyleColor.FormDisabledGlyph] =
                ColorSet[StyleColor.FormInactiveGlyph] =
                ColorSet[StyleColor.RibbonTrackBarDisabled] =
                ColorSet[StyleColor.RibbonTrackBarDisabledGlyph] = mainDisabledPressedColor;

            // mainGlyphColor defaults to Color.Empty. A theme color without a case leaves it empty
            // and skips SelectedTabText and StatusTrackBarHotGlyph. For each listed theme it
            // equals the LightGray mainColor: Blue gives 25,71,138 in both places. SelectedTabText
            // equals the White variant's mainColor.
            Color mainGlyphColor = Color.Empty;
            switch (themeColor)
            {
                case ThemeColor.Azure:
                    mainGlyphColor = Color.FromArgb(255, 0, 103, 176);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 0, 114, 198);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 146, 183, 209);
                    break;
                case ThemeColor.Blue:
                    mainGlyphColor = Color.FromArgb(255, 25, 71, 138);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 43, 87, 154);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 152, 178, 217);
                    break;
                case ThemeColor.Green:
                    mainGlyphColor = Color.FromArgb(255, 10, 99, 50);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 33, 115, 70);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 153, 204, 176);
                    break;
                case ThemeColor.Orange:
                    mainGlyphColor = Color.FromArgb(255, 184, 59, 29);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 210, 71, 38);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 235, 176, 162);
                    break;
                case ThemeColor.Orchid:
                    mainGlyphColor = Color.FromArgb(255, 108, 47, 104);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 128, 57, 123);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 212, 174, 209);
                    break;
                case ThemeColor.Red:
                    mainGlyphColor = Color.FromArgb(255, 145, 44, 47);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 164, 55, 58);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 237, 178, 180);
                    break;
                case ThemeColor.Teal:
                    mainGlyphColor = Color.FromArgb(255, 35, 100, 92);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 7, 117, 104);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 153, 204, 198);
                    break;
                case ThemeColor.Violet:
                    mainGlyphColor = Color.FromArgb(255, 88, 46, 115);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 106, 56, 137);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 202, 175, 219);
                    break;
            }

            ColorSet[StyleColor.GlyphPressed] =
                ColorSet[StyleColor.CalendarArrowGlyphPressed] =
                ColorSet[StyleColor.FormPressedGlyph] =
                ColorSet[StyleColor.PressedSubmenuArrow] = mainGlyphColor;

            // Four lightness-dependent neutrals: mainGlyphColorD for idle glyphs, mainTextColor
            // for ordinary text, mainTextColorD for hot scrollbar borders, and mainTextColorH for
            // tab, popup and dropdown borders. They stay Color.Empty if no lightness branch
            // matches.
            Color mainGlyphColorD = Color.Empty, mainTextColor = Color.Empty,
            mainTextColorD = Color.Empty, mainTextColorH = Color.Empty;

            // Each branch also sets the form and tab backgrounds. CreateBrushesDefault later
            // copies both into brushes, so these values reach two sets.
            if (themeLightness == ThemeLightness.DarkGray)
            {
                mainGlyphColorD = Color.FromArgb(255, 119, 119, 119);
                mainTextColor = Color.FromArgb(255, 38, 38, 38);

                mainTextColorD = Color.FromArgb(255, 119, 119, 119);
                mainTextColorH = Color.FromArgb(255, 171, 171, 171);

                ColorSet[StyleColor.FormBackground] = Color.FromArgb(255, 229, 229, 229);
                ColorSet[StyleColor.FormInactiveTitleText] = Color.FromArgb(255, 128, 128, 128);

                ColorSet[StyleColor.TabBackground] = Color.FromArgb(255, 243, 243, 243);
                ColorSet[StyleColor.DropDownItemSeparator] = Color.FromArgb(255, 183, 183, 183);

                ColorSet[StyleColor.GroupSeparator] = Color.FromArgb(255, 171, 171, 171);
                ColorSet[StyleColor.GroupCaptionText] = Color.FromArgb(255, 38, 38, 38);
            }
            else if (themeLightness == ThemeLightness.LightGray)
            {
                mainGlyphColorD = Color.FromArgb(255, 94, 94, 94);
                mainTextColor = Color.FromArgb(255, 68, 68, 68);

                mainTextColorD = Color.FromArgb(255, 119, 119, 119);
                mainTextColorH = Color.FromArgb(255, 198, 198, 198);

                ColorSet[StyleColor.FormBackground] = Color.FromArgb(255, 246, 246, 246);
                ColorSet[StyleColor.FormInactiveTitleText] = Color.FromArgb(255, 177, 177, 177);

                ColorSet[StyleColor.TabBackground] = Color.FromArgb(255, 250, 250, 250);
                ColorSet[StyleColor.DropDownItemSeparator] = Color.FromArgb(255, 210, 210, 210);

                ColorSet[StyleColor.GroupSeparator] = Color.FromArgb(255, 198, 198, 198);
                ColorSet[StyleColor.GroupCaptionText] = Color.FromArgb(255, 38, 38, 38);
            }
            else if (themeLightness == ThemeLightness.White)
            {
                mainGlyphColorD = Color.FromArgb(255, 119, 119, 119);
                mainTextColor = Color.FromArgb(255, 68, 68, 68);

                mainTextColorD = Color.FromArgb(255, 171, 171, 171);
                mainTextColorH = Color.FromArgb(255, 212, 212, 212);

                ColorSet[StyleColor.FormBackground] = Color.White;
                ColorSet[StyleColor.FormInactiveTitleText] = Color.FromArgb(255, 177, 177, 177);

                ColorSet[StyleColor.TabBackground] = Color.White;
                ColorSet[StyleColor.DropDownItemSeparator] = Color.FromArgb(255, 224, 224, 224);

                ColorSet[StyleColor.GroupSeparator] = Color.FromArgb(255, 225, 225, 225);
                ColorSet[StyleColor.GroupCaptionText] = Color.FromArgb(255, 102, 102, 102);
            }

            ColorSet[StyleColor.Glyph] =
                ColorSet[StyleColor.FormActiveGlyph] =
                ColorSet[StyleColor.RibbonTrackBar] =
                ColorSet[StyleColor.SubmenuArrow] = 
                ColorSet[StyleColor.StackScrollArrow] =
                ColorSet[StyleColor.CalendarArrowGlyph] =
                ColorSet[StyleColor.ScrollBarArrow] = mainGlyphColorD;

            // All of these text states share one color, so hot, pressed and toggled text look the
            // same as normal text; only disabled text gets a separate value below.
            ColorSet[StyleColor.Text] =
                ColorSet[StyleColor.HotText] =
                ColorSet[StyleColor.PressedText] =
                ColorSet[StyleColor.ToggledText] =
                ColorSet[StyleColor.FormItemText] =
                ColorSet[StyleColor.TabGroupTabText] =
                ColorSet[StyleColor.TabText] =
                ColorSet[StyleColor.CalendarHeaderText] = mainTextColor;

            ColorSet[StyleColor.ScrollBarButtonHotBorder] =
                ColorSet[StyleColor.ScrollBarThumbHotBorder] = mainTextColorD;

            ColorSet[StyleColor.TabBorder] =
                ColorSet[StyleColor.GroupPopupBorder] =
                ColorSet[StyleColor.DropDownBorder] = mainTextColorH;

            // mainTextColor3 is reused as a scratch value. Each reassignment starts a new group,
            // and only the keys chained right after it take that value. A group moved away from
            // its reassignment would pick up the previous group's color.
            Color mainTextColor3 = Color.FromArgb(255, 152, 152, 152);
            ColorSet[StyleColor.DisabledText] =
                ColorSet[StyleColor.AppButtonDisabledText] =
                ColorSet[StyleColor.DisabledTabText] =
                ColorSet[StyleColor.GroupCaptionDisabledText] =
                ColorSet[StyleColor.FormItemDisabledText] = mainTextColor3;

            ColorSet[StyleColor.BoxBackground] = Color.White;
            ColorSet[StyleColor.BoxDisabledBackground] = Color.FromArgb(255, 253, 253, 253);

            // Border
            mainTextColor3 = Color.FromArgb(255, 171, 171, 171);
            ColorSet[StyleColor.BoxBorder] =
                ColorSet[StyleColor.ButtonBoxBorder] =
                ColorSet[StyleColor.RibbonProgressBorder] =
                ColorSet[StyleColor.CheckBoxBorder] = mainTextColor3;

            mainTextColor3 = Color.FromArgb(255, 225, 225, 225);
            ColorSet[StyleColor.BoxDisabledBorder] =
                ColorSet[StyleColor.ButtonBoxDisabledBorder] =
                ColorSet[StyleColor.RibbonProgressDisabledBorder] =
                ColorSet[StyleColor.CheckBoxDisabledBorder] = mainTextColor3;

            ColorSet[StyleColor.BoxText] = Color.Black;
            ColorSet[StyleColor.BoxSuggestedText] = Color.FromArgb(255, 109, 109, 109);

            mainTextColor3 = Color.FromArgb(255, 177, 177, 177);
            ColorSet[StyleColor.BoxDisabledText] =
                ColorSet[StyleColor.DropDownDisabledText] =
                ColorSet[StyleColor.CalendarTextInactive] = mainTextColor3;

            mainTextColor3 = Color.FromArgb(255, 119, 119, 119);
            ColorSet[StyleColor.DropDownArrow] =
                ColorSet[StyleColor.BoxDropDownArrow] = 
                ColorSet[StyleColor.FormDropDownArrow] =
                ColorSet[StyleColor.MenuDropDownArrow] = mainTextColor3;

            mainTextColor3 = Color.FromArgb(255, 198, 198, 198);
            ColorSet[StyleColor.DropDownArrowDisabled] =
                ColorSet[StyleColor.BoxDropDownArrowDisabled] =
                ColorSet[StyleColor.FormDropDownArrowDisabled] =
                ColorSet[StyleColor.MenuDropDownArrowDisabled] = mainTextColor3;

            mainTextColor3 = Color.FromArgb(255, 68, 68, 68);
            ColorSet[StyleColor.DropDownArrowHot] =
                ColorSet[StyleColor.DropDownArrowPressed] = mainTextColor3;

            ColorSet[StyleColor.DropDownBackground] = Color.White;
            ColorSet[StyleColor.MenuHeaderText] = Color.FromArgb(255, 119, 119, 119);

            mainTextColor3 = Color.FromArgb(255, 94, 94, 94);
            ColorSet[StyleColor.DropDownText] =
                ColorSet[StyleColor.MenuBoldText] =
                ColorSet[StyleColor.DropDownHotText] =
                ColorSet[StyleColor.DropDownPressedText] =
                ColorSet[StyleColor.GalleryItemText] =
                ColorSet[StyleColor.GalleryItemHotText] =
                ColorSet[StyleColor.GalleryItemPressedText] =
                ColorSet[StyleColor.MenuCheckMark] =
                ColorSet[StyleColor.CalendarText] = mainTextColor3;

            // White text and arrows for the status bar and application button.
            // CreateBrushesDefault paints those areas with mainColor tones.
            mainTextColor3 = Color.White;
            ColorSet[StyleColor.StatusBarText] =
                ColorSet[StyleColor.StatusBarHotText] =
                ColorSet[StyleColor.StatusBarPressedText] =
                ColorSet[StyleColor.AppButtonText] =
                ColorSet[StyleColor.AppButtonHotText] =
                ColorSet[StyleColor.AppButtonPressedText] =
                ColorSet[StyleColor.StatusTrackBar] =
                ColorSet[StyleColor.StatusDropDownArrow] =
                ColorSet[StyleColor.StatusDropDownArrowHot] =
                ColorSet[StyleColor.StatusDropDownArrowPressed] = mainTextColor3;

            ColorSet[StyleColor.StatusProgressBorder] = Color.WhiteSmoke;
            ColorSet[StyleColor.StatusTrackBarGlyph] = Color.WhiteSmoke;

            ColorSet[StyleColor.RibbonTrackBarPressedGlyph] =
                ColorSet[StyleColor.StatusTrackBarPressedGlyph] = Color.LightCoral;

            mainTextColor3 = Color.FromArgb(255, 171, 171, 171);

            ColorSet[StyleColor.ScrollBarThumbBorder] =
                ColorSet[StyleColor.ScrollBarButtonBorder] = mainTextColor3;

            mainTextColor3 = Color.FromArgb(255, 119, 119, 119);

            ColorSet[StyleColor.ScrollBarThumbPressedBorder] =
                ColorSet[StyleColor.ScrollBarButtonPressedBorder] = mainTextColor3;

            // ColorHotBorder, ColorPressedBorder and DayTodayBorder hold the same RGB value but
            // are set in two separate places, so changing one does not change the others.
            mainTextColor3 = Color.FromArgb(255, 239, 72, 16);

            ColorSet[StyleColor.ColorHotBorder] =
                ColorSet[StyleColor.ColorPressedBorder] = mainTextColor3;

            ColorSet[StyleColor.FormActiveTitleText] = Color.FromArgb(255, 68, 68, 68);
            ColorSet[StyleColor.FormInactiveBorder] = Color.FromArgb(255, 131, 131, 131);

            ColorSet[StyleColor.FormTitleLine] = Color.FromArgb(255, 135, 140, 146);

            ColorSet[StyleColor.KeyTipBackground] = Color.FromArgb(255, 82, 82, 82);
            ColorSet[StyleColor.KeyTipText] = Color.White;

            ColorSet[StyleColor.TooltipBackground] = Color.White;
            ColorSet[StyleColor.TooltipBorder] = Color.FromArgb(255, 190, 190, 190);
            ColorSet[StyleColor.TooltipText] = Color.FromArgb(255, 93, 93, 93);

            ColorSet[StyleColor.DayTodayBorder] = Color.FromArgb(255, 239, 72, 16);

            ColorSet[StyleColor.ColorBorder] = Color.FromArgb(255, 226, 228, 231);
            ColorSet[StyleColor.ColorInnerHotBorder] = Color.FromArgb(255, 255, 226, 148);

            ColorSet[StyleColor.GroupButtonBoxBorder] = Color.FromArgb(255, 198, 198, 198);

            ColorSet[StyleColor.ItemSeparator] = Color.FromArgb(255, 225, 225, 225);

            ColorSet[StyleColor.GalleryResizeGripper] = Color.FromArgb(255, 167, 167, 167);
            ColorSet[StyleColor.MenuResizeGripper] = Color.FromArgb(255, 181, 190, 199);

            ColorSet[StyleColor.CheckMark] = Color.FromArgb(255, 125, 125, 125);
            ColorSet[StyleColor.CheckMarkDisabled] = Color.FromArgb(255, 188, 188, 188);
            ColorSet[StyleColor.CheckMarkHot] = Color.FromArgb(255, 57, 60, 65);
            ColorSet[StyleColor.CheckMarkPressed] = Color.Black;

            // Contextual tab colors are the same for every theme and lightness. Each _Blue to
            // _Yellow key here has a matching TabGroup brush in CreateBrushesDefault, and the two
            // lists must be kept in step by hand.
            ColorSet[StyleColor.SelectedTabText_Blue] = Color.FromArgb(255, 52, 96, 157);
            ColorSet[StyleColor.SelectedTabText_Cyan] = Color.FromArgb(255, 0, 108, 125);
            ColorSet[StyleColor.SelectedTabText_Green] = Color.FromArgb(255, 6, 112, 6);
            ColorSet[StyleColor.SelectedTabText_Orange] = Color.FromArgb(255, 196, 83, 0);
            ColorSet[StyleColor.SelectedTabText_Red] = Color.FromArgb(255, 156, 39, 109);
            ColorSet[StyleColor.SelectedTabText_Violet] = Color.FromArgb(255, 107, 37, 186);
            ColorSet[StyleColor.SelectedTabText_Yellow] = Color.FromArgb(255, 133, 99, 0);

            ColorSet[StyleColor.TabGroupText_Blue] = Color.FromArgb(255, 52, 96, 157);
            ColorSet[StyleColor.TabGroupText_Cyan] = Color.FromArgb(255, 0, 132, 152); ;
            ColorSet[StyleColor.TabGroupText_Green] = Color.FromArgb(255, 17, 138, 17);
            ColorSet[StyleColor.TabGroupText_Orange] = Color.FromArgb(255, 207, 92, 10); 
            ColorSet[StyleColor.TabGroupText_Red] = Color.FromArgb(255, 161, 64, 122);
            ColorSet[StyleColor.TabGroupText_Violet] = Color.FromArgb(255, 136, 78, 207);
            ColorSet[StyleColor.TabGroupText_Yellow] = Color.FromArgb(255, 152, 119, 21);

            ColorSet[StyleColor.TabGroupLine_Blue] = Color.FromArgb(255, 80, 142, 230);
            ColorSet[StyleColor.TabGroupLine_Cyan] = Color.FromArgb(255, 34, 153, 171);
            ColorSet[StyleColor.TabGroupLine_Green] = Color.FromArgb(255, 73, 163, 73);
            ColorSet[StyleColor.TabGroupLine_Orange] = Color.FromArgb(255, 255, 157, 0);
            ColorSet[StyleColor.TabGroupLine_Red] = Color.FromArgb(255, 201, 89, 156);
            ColorSet[StyleColor.TabGroupLine_Violet] = Color.FromArgb(255, 147, 94, 211);
            ColorSet[StyleColor.TabGroupLine_Yellow] = Color.FromArgb(255, 242, 203, 29);
        }
        /// <summary>
        /// Fills BrushSet with solid colors through SetColor. It must run after CreateColorsDefault
        /// for the same theme, because the first three brushes copy ColorSet values instead of
        /// recomputing them.
        /// </summary>
        private void CreateBrushesDefault(ThemeColor themeColor, ThemeLightness themeLightness)
        {
            Color mainColor, mainHotColor, mainPressedColor, mainToggledColor,
                  mainDisabledColor, mainDisabledPressedColor;
            GetMainColorsFromTheme(themeColor, themeLightness, 
                out mainColor, out mainHotColor, out mainPressedColor, out mainToggledColor,
                out mainDisabledColor, out mainDisabledPressedColor);

            // Color is a struct, so these are copies, not links. A later change to ColorSet's
            // FormBackground or TabBackground reaches these brushes only when they are rebuilt.
            BrushSet.SetColor(StyleBrush.FormBackground2, ColorSet[StyleColor.FormBackground]);
            BrushSet.SetColor(StyleBrush.TabBackground2, ColorSet[StyleColor.TabBackground]);
            BrushSet.SetColor(StyleBrush.GroupPopupBackground, ColorSet[StyleColor.TabBackground]);
            
            // Accent brushes reuse the six main colors. Example: on Blue with LightGray, AppButton
            // and StatusBar both get 25,71,138, matching ColorSet's FormActiveBorder.
            BrushSet.SetColor(StyleBrush.AppButton, mainColor);
            BrushSet.SetColor(StyleBrush.StatusBar, mainColor);
            BrushSet.SetColor(StyleBrush.AppButtonHot, mainHotColor);
            BrushSet.SetColor(StyleBrush.StatusBarHotItem, mainHotColor);
            BrushSet.SetColor(StyleBrush.RibbonProgress, mainHotColor);
            BrushSet.SetColor(StyleBrush.AppButtonPressed, mainPressedColor);
            BrushSet.SetColor(StyleBrush.Pressed, mainToggledColor);
            BrushSet.SetColor(StyleBrush.FormPressedButton, mainToggledColor);
            BrushSet.SetColor(StyleBrush.DropDownPressedItem, mainToggledColor);
            BrushSet.SetColor(StyleBrush.CalendarPressedDay, mainToggledColor);
            BrushSet.SetColor(StyleBrush.StatusDisabledProgress, mainDisabledColor);
            BrushSet.SetColor(StyleBrush.RibbonDisabledProgress, mainDisabledPressedColor);

            // Pale per-theme fills for hot and toggled states. Like the glyph color, they stay
            // Color.Empty for a theme color without a case, and GalleryItemPressed and
            // MenuCheckBox are then not set.
            Color mainHotColorG = Color.Empty, mainPressedColorG = Color.Empty;
            switch (themeColor)
            {
                case ThemeColor.Azure:
                    mainHotColorG = Color.FromArgb(255, 205, 230, 247);
                    mainPressedColorG = Color.FromArgb(255, 177, 214, 240);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 184, 214, 235));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 230, 242, 250));
                    break;
                case ThemeColor.Blue:
                    mainHotColorG = Color.FromArgb(255, 213, 225, 242);
                    mainPressedColorG = Color.FromArgb(255, 194, 213, 242);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 195, 212, 237));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 230, 238, 250));
                    break;
                case ThemeColor.Green:
                    mainHotColorG = Color.FromArgb(255, 211, 240, 224);
                    mainPressedColorG = Color.FromArgb(255, 159, 213, 183);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 177, 214, 194));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 233, 245, 238));
                    break;
                case ThemeColor.Orange:
                    mainHotColorG = Color.FromArgb(255, 252, 228, 220);
                    mainPressedColorG = Color.FromArgb(255, 252, 205, 182);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 249, 210, 192));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 252, 240, 237));
                    break;
                case ThemeColor.Orchid:
                    mainHotColorG = Color.FromArgb(255, 240, 218, 238);
                    mainPressedColorG = Color.FromArgb(255, 224, 191, 222);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 227, 199, 225));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 247, 237, 247));
                    break;
                case ThemeColor.Red:
                    mainHotColorG = Color.FromArgb(255, 250, 220, 221);
                    mainPressedColorG = Color.FromArgb(255, 252, 194, 196);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 250, 199, 201));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 252, 240, 240));
                    break;
                case ThemeColor.Teal:
                    mainHotColorG = Color.FromArgb(255, 211, 240, 236);
                    mainPressedColorG = Color.FromArgb(255, 151, 204, 198);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 170, 210, 205));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 233, 245, 243));
                    break;
                case ThemeColor.Violet:
                    mainHotColorG = Color.FromArgb(255, 234, 220, 242);
                    mainPressedColorG = Color.FromArgb(255, 211, 191, 224);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 216, 199, 227));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 244, 237, 247));
                    break;
            }

            BrushSet.SetColor(StyleBrush.Hot, mainHotColorG);
            BrushSet.SetColor(StyleBrush.FormHotButton, mainHotColorG);
            BrushSet.SetColor(StyleBrush.DropDownHotItem, mainHotColorG);
            BrushSet.SetColor(StyleBrush.CalendarHotDay, mainHotColorG);
            BrushSet.SetColor(StyleBrush.Toggled, mainPressedColorG);
            BrushSet.SetColor(StyleBrush.CalendarToggledDay, mainPressedColorG);

            // Group buttons and scrollbars get lightness-specific grays. StatusBarPressedItem is
            // black on DarkGray, where mainColor is already a dark neutral; the other two
            // lightnesses use the theme's pressed accent.
            if (themeLightness == ThemeLightness.DarkGray)
            {
                BrushSet.SetColor(StyleBrush.GroupButtonHot, Color.FromArgb(255, 238, 238, 238));
                BrushSet.SetColor(StyleBrush.GroupButtonPressed, Color.FromArgb(255, 230, 230, 230));

                BrushSet.SetColor(StyleBrush.GroupButtonBox, Color.FromArgb(255, 252, 252, 252));

                BrushSet.SetColor(StyleBrush.ScrollBarThumbHot, Color.White);
                BrushSet.SetColor(StyleBrush.ScrollBarThumbPressed, Color.FromArgb(255, 225, 225, 225));
                BrushSet.SetColor(StyleBrush.ScrollBarButtonHot, Color.White);
                BrushSet.SetColor(StyleBrush.ScrollBarButtonPressed, Color.FromArgb(255, 243, 243, 243));
                BrushSet.SetColor(StyleBrush.ScrollBarTrack, Color.FromArgb(255, 214, 214, 214));

                BrushSet.SetColor(StyleBrush.StatusBarPressedItem, Color.Black);
            }
            else if (themeLightness == ThemeLightness.LightGray)
            {
                BrushSet.SetColor(StyleBrush.GroupButtonHot, Color.FromArgb(255, 247, 247, 247));
                BrushSet.SetColor(StyleBrush.GroupButtonPressed, Color.FromArgb(255, 240, 240, 240));

                BrushSet.SetColor(StyleBrush.GroupButtonBox, Color.FromArgb(255, 254, 254, 254));

                BrushSet.SetColor(StyleBrush.ScrollBarThumbHot, Color.White);
                BrushSet.SetColor(StyleBrush.ScrollBarThumbPressed, Color.FromArgb(255, 225, 225, 225));
                BrushSet.SetColor(StyleBrush.ScrollBarButtonHot, Color.White);
                BrushSet.SetColor(StyleBrush.ScrollBarButtonPressed, Color.FromArgb(255, 225, 225, 225));
                BrushSet.SetColor(StyleBrush.ScrollBarTrack, Color.FromArgb(255, 230, 230, 230));

                BrushSet.SetColor(StyleBrush.StatusBarPressedItem, mainPressedColor);
            }
            else if (themeLightness == ThemeLightness.White)
            {
                BrushSet.SetColor(StyleBrush.GroupButtonHot, Color.FromArgb(255, 247, 247, 247));
                BrushSet.SetColor(StyleBrush.GroupButtonPressed, Color.FromArgb(255, 240, 240, 240));

                BrushSet.SetColor(StyleBrush.GroupButtonBox, Color.White);

                BrushSet.SetColor(StyleBrush.ScrollBarThumbHot, Color.FromArgb(255, 240, 240, 240));
                BrushSet.SetColor(StyleBrush.ScrollBarThumbPressed, Color.FromArgb(255, 240, 240, 240));
                BrushSet.SetColor(StyleBrush.ScrollBarButtonHot, Color.FromArgb(255, 240, 240, 240));
                BrushSet.SetColor(StyleBrush.ScrollBarButtonPressed, Color.FromArgb(255, 240, 240, 240));
                BrushSet.SetColor(StyleBrush.ScrollBarTrack, Color.FromArgb(255, 243, 243, 243));

                BrushSet.SetColor(StyleBrush.StatusBarPressedItem, mainPressedColor);
            }  

            BrushSet.SetColor(StyleBrush.FormTitle, Color.White);
            BrushSet.SetColor(StyleBrush.MenuHeader, Color.FromArgb(255, 238, 238, 238));
            BrushSet.SetColor(StyleBrush.CalendarHeader, Color.FromArgb(255, 235, 235, 235));

            BrushSet.SetColor(StyleBrush.GalleryItem, Color.White);
            BrushSet.SetColor(StyleBrush.GalleryItemHot, Color.White);

            BrushSet.SetColor(StyleBrush.CheckBox, Color.FromArgb(255, 253, 253, 253));
            BrushSet.SetColor(StyleBrush.CheckBoxDisabled, Color.FromArgb(255, 225, 225, 225));

            BrushSet.SetColor(StyleBrush.StatusProgress, Color.WhiteSmoke);
            BrushSet.SetColor(StyleBrush.ScrollBarThumb, Color.White);
            BrushSet.SetColor(StyleBrush.ScrollBarButton, Color.White);

            BrushSet.SetColor(StyleBrush.TabGroup_Blue, Color.FromArgb(255, 240, 245, 252));
            BrushSet.SetColor(StyleBrush.TabGroup_Cyan, Color.FromArgb(255, 239, 248, 249));
            BrushSet.SetColor(StyleBrush.TabGroup_Green, Color.FromArgb(255, 230, 243, 230));
            BrushSet.SetColor(StyleBrush.TabGroup_Orange, Color.FromArgb(255, 255, 248, 237));
            BrushSet.SetColor(StyleBrush.TabGroup_Red, Color.FromArgb(255, 252, 240, 247));
            BrushSet.SetColor(StyleBrush.TabGroup_Violet, Color.FromArgb(255, 246, 241, 252));
            BrushSet.SetColor(StyleBrush.TabGroup_Yellow, Color.FromArgb(255, 255, 251, 230));

            // These two brushes are given Color.Empty on purpose, so after a rebuild they hold
            // Empty rather than any earlier value.
            BrushSet.SetColor(StyleBrush.AppButtonDisabled, Color.Empty);
            BrushSet.SetColor(StyleBrush.GroupButton, Color.Empty);
        }

        /// <summary>
        /// Derives the six accent colors used by both the color and the brush builders. Every out
        /// value starts as Color.Empty, because C# requires all out parameters to be assigned
        /// before return and an unmatched theme color or lightness would otherwise leave some
        /// unset. The theme color picks the toggled and hot tones; the lightness then picks the
        /// base, pressed and disabled tones.
        /// </summary>
        private void GetMainColorsFromTheme(ThemeColor themeColor, ThemeLightness themeLightness,
            out Color mainColor, out Color mainHotColor, out Color mainPressedColor, out Color mainToggledColor, 
            out Color mainDisabledColor, out Color mainDisabledPressedColor)
        {
            mainColor = Color.Empty;
            mainHotColor = Color.Empty;
            mainPressedColor = Color.Empty;
            mainToggledColor = Color.Empty;
            mainDisabledPressedColor = Color.Empty;

            switch (themeColor)
            {
                case ThemeColor.Azure:
                    mainToggledColor = Color.FromArgb(255, 146, 192, 224);
                    mainHotColor = Color.FromArgb(255, 42, 141, 212);
                    break;
                case ThemeColor.Blue:
                    mainToggledColor = Color.FromArgb(255, 163, 189, 227);
                    mainHotColor = Color.FromArgb(255, 62, 109, 181);
                    break;
                case ThemeColor.Green:
                    mainToggledColor = Color.FromArgb(255, 134, 191, 160);
                    mainHotColor = Color.FromArgb(255, 67, 148, 103);
                    break;
                case ThemeColor.Orange:
                    mainToggledColor = Color.FromArgb(255, 245, 186, 157);
                    mainHotColor = Color.FromArgb(255, 240, 98, 62);
                    break;
                case ThemeColor.Orchid:
                    mainToggledColor = Color.FromArgb(255, 212, 169, 209);
                    mainHotColor = Color.FromArgb(255, 163, 86, 158);
                    break;
                case ThemeColor.Red:
                    mainToggledColor = Color.FromArgb(255, 247, 168, 171);
                    mainHotColor = Color.FromArgb(255, 199, 86, 89);
                    break;
                case ThemeColor.Teal:
                    mainToggledColor = Color.FromArgb(255, 124, 186, 178);
                    mainHotColor = Color.FromArgb(255, 62, 148, 138);
                    break;
                case ThemeColor.Violet:
                    mainToggledColor = Color.FromArgb(255, 195, 169, 212);
                    mainHotColor = Color.FromArgb(255, 134, 83, 165);
                    break;
            }

            // Disabled defaults to the hot color. Only DarkGray overrides it with a gray, so on
            // LightGray and White disabled status items share the hot accent.
            mainDisabledColor = mainHotColor;

            // The lightness variants step along one accent ladder. For Blue, DarkGray uses the
            // neutral 51,51,51 as mainColor with 25,71,138 as pressed. LightGray uses 25,71,138 as
            // mainColor and the darker 17,50,96 as pressed. White uses the brighter 43,87,154 with
            // 25,71,138 as pressed. Every listed theme follows this pattern, so the LightGray base
            // reappears as the pressed tone of the other two.
            if (themeLightness == ThemeLightness.DarkGray)
            {
                mainColor = Color.FromArgb(255, 51, 51, 51);
                mainDisabledColor = Color.FromArgb(255, 102, 102, 102);
                mainDisabledPressedColor = Color.FromArgb(255, 198, 198, 198);
           
                switch (themeColor)
                {
                    case ThemeColor.Azure:
                        mainPressedColor = Color.FromArgb(255, 0, 103, 176);
                        break;
                    case ThemeColor.Blue:
                        mainPressedColor = Color.FromArgb(255, 25, 71, 138);
                        break;
                    case ThemeColor.Green:
                        mainPressedColor = Color.FromArgb(255, 10, 99, 50);
                        break;
                    case ThemeColor.Orange:
                        mainPressedColor = Color.FromArgb(255, 184, 59, 29);
                        break;
                    case ThemeColor.Orchid:
                        mainPressedColor = Color.FromArgb(255, 108, 47, 104);
                        break;
                    case ThemeColor.Red:
                        mainPressedColor = Color.FromArgb(255, 145, 44, 47);
                        break;
                    case ThemeColor.Teal:
                        mainPressedColor = Color.FromArgb(255, 35, 100, 92);
                        break;
                    case ThemeColor.Violet:
                        mainPressedColor = Color.FromArgb(255, 88, 46, 115);
                        break;
                }
            }
            else if (themeLightness == ThemeLightness.LightGray)
            {
                // If themeColor has no case in the switch below, mainColor and mainPressedColor
                // keep Color.Empty. Brushes built from them, such as AppButton and StatusBar, are
                // then empty as well.
                mainDisabledPressedColor = Color.FromArgb(255, 171, 171, 171);
           
                switch (themeColor)
                {
                    case ThemeColor.Azure:
                        mainColor = Color.FromArgb(255, 0, 103, 176);
                        mainPressedColor = Color.FromArgb(255, 0, 72, 123);
                        break;
                    case ThemeColor.Blue:
                        mainColor = Color.FromArgb(255, 25, 71, 138);
                        mainPressedColor = Color.FromArgb(255, 17, 50, 96);
                        break;
                    case ThemeColor.Green:
                        mainColor = Color.FromArgb(255, 10, 99, 50);
                        mainPressedColor = Color.FromArgb(255, 7, 69, 35);
                        break;
                    case ThemeColor.Orange:
                        mainColor = Color.FromArgb(255, 184, 59, 29);
                        mainPressedColor = Color.FromArgb(255, 128, 41, 20);
                        break;
                    case ThemeColor.Orchid:
                        mainColor = Color.FromArgb(255, 108, 47, 104);
                        mainPressedColor = Color.FromArgb(255, 75, 33, 73);
                   break;
                    case ThemeColor.Red:
                        mainColor = Color.FromArgb(255, 145, 44, 47);
                        mainPressedColor = Color.FromArgb(255, 101, 31, 33);
                        break;
                    case ThemeColor.Teal:
                        mainColor = Color.FromArgb(255, 35, 100, 92);
                        mainPressedColor = Color.FromArgb(255, 24, 70, 64);
                        break;
                    case ThemeColor.Violet:
                        mainColor = Color.FromArgb(255, 88, 46, 115);
                        mainPressedColor = Color.FromArgb(255, 61, 32, 80);
                        break;
                }
            }
            else if (themeLightness == ThemeLightness.White)
            {
                // White shares DarkGray's disabled-pressed gray but keeps the hot color as
                // mainDisabledColor, because only the DarkGray branch overrides that value.
                mainDisabledPressedColor = Color.FromArgb(255, 198, 198, 198);

                switch (themeColor)
                {
                    case ThemeColor.Azure:
                        mainColor = Color.FromArgb(255, 0, 114, 198);
                        mainPressedColor = Color.FromArgb(255, 0, 103, 176);
                        break;
                    case ThemeColor.Blue:
                        mainColor = Color.FromArgb(255, 43, 87, 154);
                        mainPressedColor = Color.FromArgb(255, 25, 71, 138);
                        break;
                    case ThemeColor.Green:
                        mainColor = Color.FromArgb(255, 33, 115, 70);
                        mainPressedColor = Color.FromArgb(255, 10, 99, 50);
                        break;
                    case ThemeColor.Orange:
                        mainColor = Color.FromArgb(255, 210, 71, 38);
                        mainPressedColor = Color.FromArgb(255, 184, 59, 29);
                        break;
                    case ThemeColor.Orchid:
                        mainColor = Color.FromArgb(255, 128, 57, 123);
                        mainPressedColor = Color.FromArgb(255, 108, 47, 104);
                        break;
                    case ThemeColor.Red:
                        mainColor = Color.FromArgb(255, 164, 55, 58);
                        mainPressedColor = Color.FromArgb(255, 145, 44, 47);
                        break;
                    case ThemeColor.Teal:
                        mainColor = Color.FromArgb(255, 7, 117, 104);
                        mainPressedColor = Color.FromArgb(255, 35, 100, 92);
                        break;
                    case ThemeColor.Violet:
                        mainColor = Color.FromArgb(255, 106, 56, 137);
                        mainPressedColor = Color.FromArgb(255, 88, 46, 115);
                        break;
                }
            
            } 
        }

        #endregion
    }
}
