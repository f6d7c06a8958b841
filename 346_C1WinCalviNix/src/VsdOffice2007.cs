/*
 * Defines the shared Office 2007 color model for CalviNix visual styles: an abstract descriptor
 * stores per-state button colors plus nav-bar, menu and tab color sets, and concrete subclasses
 * supply every value through the abstract Fill methods. InternalReset fills the button dictionary
 * and rebuilds the nav-bar set, while the nav-bar, menu and tab sets are also built lazily on
 * first property access. The page caption, arrow, back and border overrides all read from these
 * tables, so the TS_NORMAL and TS_CHECKED button entries must exist before those overrides are
 * used. Nested holder classes carry the colors, gradient stops and theme border data that callers
 * read.
 */
namespace C1.Win.CalviNix
{
    using C1.Win.C1Themes.Shared;
    using C1.Util.Win;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Collections.Generic;

    /// <summary>
    /// Subclasses decide VisualStyle, DefaultBackColor and the color tables; this class stores the
    /// tables and maps the base descriptor's page colors onto them.
    /// </summary>
    internal abstract class VsdOffice2007 : VisualStyleDescriptor
    {
        public VsdOffice2007(IC1StyledControl bar)
            : base(bar)
        { }

        /// <summary>
        /// Returns false at this level; it is virtual so a subclass can return true.
        /// </summary>
        internal virtual bool Themed
        {
            get { return false; }
        }

        public override LookAndFeelEnum LookAndFeel
        {
            get
            {
                return LookAndFeelEnum.Office2007;
            }
        }

        /// <summary>
        /// Runs the base reset first, then refills the button table in place and replaces the
        /// nav-bar set. The Fill method writes through the dictionary indexer, so repeated resets
        /// overwrite each state's entry instead of failing on a duplicate key. Menu and tab sets
        /// are not cleared here, so after a reset they keep the instance their properties built
        /// first.
        /// </summary>
        protected override void InternalReset()
        {
            base.InternalReset();
            FillBtnColorTable(_btnColorTable);
            _navBarColorTable = FillNavBarColorTable();
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a state the subclass did not
        /// fill, or when called before InternalReset has filled the table.
        /// </summary>
        public BtnColors GetBtnColors(TOOLBAR btnState)
        {
            return _btnColorTable[btnState];
        }

        public BtnColors GetPageColors(TOOLBAR btnState)
        {
            return _pageColorTable[btnState];
        }
        /// <summary>
        /// Subclasses store one BtnColors per TOOLBAR state into the passed dictionary; the
        /// dictionary belongs to this class and is reused across resets.
        /// </summary>
        protected abstract void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable);

        /// <summary>
        /// Created by a field initializer, which C# runs before the base constructor, so the
        /// dictionary already exists if InternalReset is reached during construction.
        /// </summary>
        private Dictionary<TOOLBAR, BtnColors> _btnColorTable = new Dictionary<TOOLBAR, BtnColors>();

        private Dictionary<TOOLBAR, BtnColors> _pageColorTable = new Dictionary<TOOLBAR, BtnColors>();
        #region BtnColors

        /// <summary>
        /// Colors for one button state. In every shown table TopDownColors and TopDownPositions
        /// have the same length, one position per color, running from 0 to 1.
        /// </summary>
        public class BtnColors
        {
            /// <summary>
            /// The constructor never sets Background, so it stays Color.Empty unless a caller
            /// assigns it.
            /// </summary>
            public Color Background;
            public Color OuterBorder;
            public Color InnerBorder;
            public Color Arrow;
            public Color ArrowShadow;
            public Color Text;

            public Color[] TopDownColors;
            public Color[] SelBorderColors;
            public float[] TopDownPositions;
            public Color[] LightTopDownColors;
            public ThemeBrushHelper TopDownBrush { get; set; }

            public int ThemedCorners;

            public ThemedBorder Border;
            /// <summary>
            /// WinForms Padding.All reports -1 when the four sides differ, so this is true only
            /// when Thickness has one value on every side.
            /// </summary>
            public bool HasThemedBorder 
            {
                get { return Border.Thickness.All != -1; }
            }
            
            /// <summary>
            /// Stores the three arrays by reference, so later edits to a caller's array change
            /// these colors too. topDownColors must not be null because it is cloned.
            /// </summary>
            public BtnColors(Color outerBorder, Color innerBorder, Color arrow, Color arrowShadow,
                Color text, Color[] selBorderColors, Color[] topDownColors, float[] topDownPositions)
            {
                this.OuterBorder = outerBorder;
                this.InnerBorder = innerBorder;
                this.Arrow = arrow;
                this.ArrowShadow = arrowShadow;
                this.Text = text;

                this.SelBorderColors = selBorderColors;
                this.TopDownColors = topDownColors;
                this.TopDownPositions = topDownPositions;
                // Cloning before lightening keeps TopDownColors unchanged; ControlPaint.LightLight
                // then moves each stop far toward white.
                this.LightTopDownColors = (Color[])topDownColors.Clone();

                for (int i = 0; i < LightTopDownColors.Length; i++)
                {
                    LightTopDownColors[i] = System.Windows.Forms.ControlPaint.LightLight(LightTopDownColors[i]);
                }

                TopDownBrush = new ThemeBrushHelper();
                ThemedCorners = 0;
                Border = new ThemedBorder();
            }

            
            /// <summary>
            /// Border read from a theme proxy: one color, a per-side thickness and optional
            /// per-edge colors. Color starts Transparent and the edges start Empty.
            /// </summary>
            internal class ThemedBorder
            {
                public Color Color { get; set; }
                public System.Windows.Forms.Padding  Thickness { get; set; }
                
                public ThemedBorderEdges BorderEdges { get; set; }

                internal ThemedBorder()
                {
                    BorderEdges = new ThemedBorderEdges();
                    Color = Color.Transparent;
                }

                /// <summary>
                /// Keys are built by appending backslash segments; with path Border it queries
                /// Border\Color, Border\Thickness and Border\BorderEdges\Left and the other edges.
                /// Color is replaced only when its key exists, so a missing key keeps the prior
                /// color, while Thickness is always reassigned from ThemeReader.GetThickness.
                /// </summary>
                public void ReadBorder(CalviNixThemeProxy proxy, string path)
                {
                    if ( proxy.HasValue(path + @"\Color"  ))
                        Color = proxy.GetColor(path + @"\Color");
                    Thickness = ThemeReader.GetThickness(proxy, path + @"\Thickness" );
                    BorderEdges.Read(proxy, path + @"\BorderEdges");
                }

                internal class ThemedBorderEdges
                {
                    public Color Left { get; set; }
                    public Color Top { get; set; }
                    public Color Right { get; set; }
                    public Color Bottom { get; set; }

                    /// <summary>
                    /// True only when each of the four edges is either Empty or Transparent, so a
                    /// single visible edge makes the edges non-empty.
                    /// </summary>
                    public bool IsEmpty
                    {
                               get
                               {
                                    return
                            (Left.IsEmpty || Left == Color.Transparent) &&
                            (Right.IsEmpty || Right == Color.Transparent) &&
                            (Top.IsEmpty || Top == Color.Transparent) &&
                            (Bottom.IsEmpty || Bottom == Color.Transparent);
                               }
                   }

                    internal ThemedBorderEdges()
                    {
                        Left = Color.Empty;
                        Right = Color.Empty;
                        Top = Color.Empty;
                        Bottom = Color.Empty;
                    }

                    /// <summary>
                    /// Each edge is replaced only when its key exists, so a second Read layers a
                    /// new path over the first instead of resetting absent edges to Empty.
                    /// </summary>
                    internal void Read( CalviNixThemeProxy proxy, string path )
        {
            if ( proxy.HasValue( path + @"\Left"))
                Left = proxy.GetColor( path + @"\Left");
            if ( proxy.HasValue( path + @"\Right"))
                Right = proxy.GetColor( path + @"\Right");
            if ( proxy.HasValue( path + @"\Top"))
                Top = proxy.GetColor( path + @"\Top");
            if ( proxy.HasValue( path + @"\Bottom"))
                Bottom = proxy.GetColor( path + @"\Bottom");
        }
                }
            }
        }
        #endregion BtnColors

        #region NavBarColors

        /// <summary>
        /// Nav-bar colors; DraggerFirstLine and the collapsed header hot and pressed back colors
        /// are not set by the constructor and stay Color.Empty unless assigned.
        /// </summary>
        public class NavBarColors
        {
            public Color DraggerFirstLine;

            public Color DraggerGradientBegin;
            public Color DraggerGradientEnd;

            public Color HeaderGradientBegin;
            public Color HeaderGradientEnd;

            public Color BorderColor;

            public Color LightBorderColor;

            public Color TextColor;

            public Color CollapsedHeaderTextColor;

            public Color CollapsedHeaderHotBackColor;

            public Color CollapsedHeaderPressedBackColor;

            public Color[] SectionColors;
            public float[] SectionPositions;

            public NavBarColors(Color draggerGradientBegin, Color draggerGradientEnd,
                Color headerGradientBegin, Color headerGradientEnd, Color borderColor, Color lightBorderColor,
                Color textColor, Color[] sectionColors, float[] sectionPositions)
            {
                DraggerGradientBegin = draggerGradientBegin;
                DraggerGradientEnd = draggerGradientEnd;
                HeaderGradientBegin = headerGradientBegin;
                HeaderGradientEnd = headerGradientEnd;
                BorderColor = borderColor;
                LightBorderColor = lightBorderColor;
                TextColor = textColor;
                // Collapsed header text follows the normal text color until a caller sets it
                // separately.
                CollapsedHeaderTextColor = TextColor;
                SectionColors = sectionColors;
                SectionPositions = sectionPositions;
            }

            /// <summary>
            /// Returns a new vertical gradient from HeaderGradientBegin at the top of r to
            /// HeaderGradientEnd at the bottom; the caller owns and disposes it. TileFlipXY mirrors
            /// the gradient for areas outside r instead of restarting it with a hard seam. GDI+
            /// rejects a rectangle with zero width or height.
            /// </summary>
            public Brush HeaderGradientBrush(Rectangle r)
            {
                LinearGradientBrush b = new LinearGradientBrush(r,
                    HeaderGradientBegin, HeaderGradientEnd,
                    LinearGradientMode.Vertical);
                b.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipXY;
                return b;
            }

            /// <summary>
            /// Builds a horizontal gradient (angle 0) across r whose stops come from SectionColors
            /// and SectionPositions; the Empty begin and end colors given to the constructor are
            /// overridden once InterpolationColors is set. The two arrays must have equal length
            /// with positions starting at 0 and ending at 1, or GDI+ rejects the blend. The caller
            /// disposes the returned brush.
            /// </summary>
            public Brush SectionGradientBrush(Rectangle r)
            {
                System.Drawing.Drawing2D.ColorBlend blend =
                    new System.Drawing.Drawing2D.ColorBlend(SectionColors.Length);
                blend.Colors = SectionColors;
                blend.Positions = SectionPositions;
                LinearGradientBrush b = new LinearGradientBrush(r,
                    Color.Empty, Color.Empty,
                    0f);
                b.InterpolationColors = blend;
                return b;
            }
        }

        #endregion NavBarColors

        #region MenuColors

        /// <summary>
        /// Plain holder for menu colors; the three selected-item arrays are kept by reference, not
        /// copied.
        /// </summary>
        public class MenuColors
        {
            public Color Border;
            public Color ImageBarArea;
            public Color Separator;
            public Color CheckBorder, CheckArea, CheckMark;
            public Color ItemArea, ItemText;
            public Color SubmenuArrow;
            public Color CaptionArea, MainArea, MainText;
            public Color[] SelItemBorder,
                           SelItemColors;
            public float[] SelItemPositions;

            public MenuColors(
                Color border, Color imageBarArea, Color separator,
                Color checkBorder, Color checkArea, Color checkMark,
                Color itemArea, Color itemText, Color submenuArrow,
                Color captionArea, Color mainArea, Color mainText,
                Color[] selBorder, Color[] selColors, float[] selPositions)
            {
                Border = border;
                ImageBarArea = imageBarArea;
                Separator = separator;
                CheckBorder = checkBorder;
                CheckArea = checkArea;
                CheckMark = checkMark;
                ItemArea = itemArea;
                ItemText = itemText;
                SubmenuArrow = submenuArrow;
                CaptionArea = captionArea;
                MainArea = mainArea;
                MainText = mainText;
                SelItemBorder = selBorder;
                SelItemColors = selColors;
                SelItemPositions = selPositions;
            }
        }

        #endregion MenuColors

        #region TabColors
        /// <summary>
        /// Fields with initializers start as Color.Empty, or SystemColors.ControlText for button
        /// text, and the HotArrow border colors have no initializer, so each stays Color.Empty
        /// until a caller fills it.
        /// </summary>
        public class TabColors
        {
            public Color BackColor;
            public Color TabAreaBackColor;
            public Color TabForeSelColor;
            public Color TabForeColor;
            public Color TabBorderSelColor;
            public Color TabBorderSelHiColor;
            public Color TabBorderHiColor;

            public Color TabAreaArrowColor = Color.Empty;
            public Color ArrowColor = Color.Empty;
            public Color ArrowColorSelected = Color.Empty;

            public Color CaptionInactiveBorderColor = Color.Empty;
            public Color CaptionInactiveForeColor = Color.Empty;
            public Color CaptionInactiveArrowColor = Color.Empty;

            public Color CaptionActiveBorderColor = Color.Empty;
            public Color CaptionActiveForeColor = Color.Empty;
            public Color CaptionActiveArrowColor = Color.Empty;

            public Color ButtonNormalForeColor = SystemColors.ControlText;
            public Color ButtonSelectedForeColor = SystemColors.ControlText;
          
            public Color ButtonNormalBorderColor = Color.Empty;
            public Color ButtonSelectedBorderColor = Color.Empty;
            public Color ButtonNormalBorderColor2 = Color.Empty;
            public Color ButtonSelectedBorderColor2 = Color.Empty;

            public Color[] TabSelColors;
            public Color[] TabHiColors;
            public float[] TabPositions;

            public Color HotArrowTabAreaBorderColor;
            public Color HotArrowBorderColor;
            public Color HotArrowSelectedBorderColor;
            public Color HotArrowCaptionNormalBorderColor;
            public Color HotArrowCaptionActiveBorderColor;

            public ThemeBrushHelper CaptionInactiveBackgroundBrush { get; set; }
            public ThemeBrushHelper CaptionActiveBackgroundBrush { get; set; }
            public ThemeBrushHelper BackgroundBrush { get; set; }
            public ThemeBrushHelper ButtonNormalBackgroundBrush { get; set; }
            public ThemeBrushHelper ButtonSelectedBackgroundBrush { get; set; }
            public ThemeBrushHelper HotArrowTabAreaBackground { get; set; }
            public ThemeBrushHelper HotArrowBackground { get; set; }
            public ThemeBrushHelper HotArrowSelectedBackground { get; set; }
            public ThemeBrushHelper HotArrowCaptionNormalBackground { get; set; }
            public ThemeBrushHelper HotArrowCaptionActiveBackground { get; set; }
            
            /// <summary>
            /// Besides storing its arguments it seeds the caption colors: both captions take
            /// tabBorderSelColor as border, the inactive caption takes tabForeColor for text and
            /// arrow, and the active caption takes tabForeSelColor. Every ThemeBrushHelper is
            /// created fresh, so no two instances share one.
            /// </summary>
            public TabColors(Color backColor, Color tabAreaBackColor, Color tabForeSelColor,
                Color tabForeColor, Color tabBorderSelColor,Color tabBorderSelHiColor, Color tabBorderHiColor,
                Color[] tabSelColors, Color[] tabHiColors, float[] tabPositions)
            {
                this.BackColor = backColor;
                this.TabAreaBackColor = tabAreaBackColor;
                this.TabForeSelColor = tabForeSelColor;
                this.TabForeColor = tabForeColor;
                this.TabBorderSelColor = tabBorderSelColor;
                this.TabBorderSelHiColor = tabBorderSelHiColor;
                this.TabBorderHiColor = tabBorderHiColor;
                this.TabSelColors = tabSelColors;
                this.TabHiColors = tabHiColors;
                this.TabPositions = tabPositions;
                this.BackgroundBrush = new ThemeBrushHelper();

                this.CaptionInactiveBackgroundBrush = new ThemeBrushHelper();
                this.CaptionInactiveArrowColor = tabForeColor;
                this.CaptionInactiveBorderColor = tabBorderSelColor;
                this.CaptionInactiveForeColor = tabForeColor;
                this.CaptionActiveBackgroundBrush = new ThemeBrushHelper();
                this.CaptionActiveArrowColor = tabForeSelColor;
                this.CaptionActiveBorderColor = tabBorderSelColor;
                this.CaptionActiveForeColor = tabForeSelColor;

                this.ButtonNormalBackgroundBrush = new ThemeBrushHelper();               
                this.ButtonSelectedBackgroundBrush = new ThemeBrushHelper();

                this.HotArrowTabAreaBackground = new ThemeBrushHelper();
                this.HotArrowBackground = new ThemeBrushHelper();
                this.HotArrowSelectedBackground = new ThemeBrushHelper();
                this.HotArrowCaptionNormalBackground = new ThemeBrushHelper();
                this.HotArrowCaptionActiveBackground = new ThemeBrushHelper();
            }
        }

        #endregion TabColors
        /// <summary>
        /// Color.FromArgb(int) reads the top byte as alpha, which is 0 for a plain 0xRRGGBB
        /// literal, so the outer call forces alpha to 255. For 0x6593cf the inner call gives A=0,
        /// R=0x65, G=0x93, B=0xCF and the result keeps that RGB with A=255; any alpha bits in rgb
        /// are discarded.
        /// </summary>
        protected internal Color SolidColor(int rgb)
        {
            return Color.FromArgb(255, Color.FromArgb(rgb));
        }

        /// <summary>
        /// Built lazily by the properties below; InternalReset also rebuilds the nav-bar set.
        /// </summary>
        NavBarColors _navBarColorTable;
        TabColors _tabColorTable;
        MenuColors _menuColorTable;

        /// <summary>
        /// Each Fill method returns a new instance, which the matching property caches.
        /// </summary>
        protected abstract NavBarColors FillNavBarColorTable();
        protected abstract MenuColors FillMenuColorTable();
        protected abstract TabColors FillTabColorTable();

        /// <summary>
        /// Builds the set on first read if InternalReset has not already done so, then returns that
        /// same instance on every later read.
        /// </summary>
        public NavBarColors NavBarColor
        {
            get
            {
                if (_navBarColorTable == null)
                {
                    _navBarColorTable = FillNavBarColorTable();
                }
                return _navBarColorTable;
            }
        }

        /// <summary>
        /// Built on first read and kept for the life of the descriptor, since InternalReset does
        /// not clear it.
        /// </summary>
        public MenuColors MenuColor
        {
            get
            {
                if (_menuColorTable == null)
                {
                    _menuColorTable = FillMenuColorTable();
                }
                return _menuColorTable;
            }
        }

        /// <summary>
        /// Same lazy caching as MenuColor; a reset does not rebuild it.
        /// </summary>
        public TabColors TabColor
        {
            get
            {
                if (_tabColorTable == null)
                {
                    _tabColorTable = FillTabColorTable();
                }
                return _tabColorTable;
            }
        }

        /// <summary>
        /// The bar itself uses the TS_NORMAL button colors, so it throws like GetBtnColors if the
        /// table is unfilled; virtual so a subclass can pick another entry.
        /// </summary>
        public virtual BtnColors BarColors
        {
            get { return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL); }
        }

        /// <summary>
        /// Normal pages take text from the TS_NORMAL entry and special pages from TS_CHECKED; the
        /// arrow overrides below follow the same split and return one text color for the plain, hot
        /// and pressed arrow states alike.
        /// </summary>
        public override Color DefaultPageCaptionForeColor
        {
            get { return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text; }
        }

        public override Color SpecialPageCaptionForeColor
        {
            get { return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text; }
        }

        /// <summary>
        /// Both page back colors come from the subclass's DefaultBackColor.
        /// </summary>
        public override Color DefaultPageBackColor
        {
            get { return this.DefaultBackColor; }
        }

        public override Color SpecialPageBackColor
        {
            get { return this.DefaultBackColor; }
        }

        /// <summary>
        /// Both page border colors come from the nav-bar set, so reading them builds that set if
        /// needed.
        /// </summary>
        public override Color DefaultPageBorderColor
        {
            get { return this.NavBarColor.BorderColor; }
        }

        public override Color SpecialPageBorderColor
        {
            get { return this.NavBarColor.BorderColor; }
        }

        public override Color DefaultPageArrowColor
        {
            get { return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text; }
        }

        public override Color DefaultPageArrowColorHot
        {
            get { return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text; }
        }

        public override Color DefaultPageArrowColorPressed
        {
            get { return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text; }
        }

        public override Color SpecialPageArrowColor
        {
            get { return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text; }
        }

        public override Color SpecialPageArrowColorHot
        {
            get { return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text; }
        }

        public override Color SpecialPageArrowColorPressed
        {
            get { return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text; }
        }
    }
}
