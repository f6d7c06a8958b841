/*
 * Holds the Office 2007 color tables that a styled control reads when it paints buttons, pages,
 * the navigation bar, menus and tabs. Subclasses supply every table through the abstract Fill
 * methods. InternalReset rebuilds the button, page and navigation bar tables, while the menu and
 * tab tables are built when first read. The page caption, arrow and border colors are read from
 * the TS_NORMAL and TS_CHECKED button entries and from the navigation bar table, so those entries
 * must exist before the properties are read.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.Command.Design;
using C1.Util.Win;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
	/// <summary>Base for all Office2007 styles.</summary>
	internal abstract class VsdOffice2007 : VisualStyleDescriptor
	{
		#region BtnColors
		/// <summary>
		/// Colors for one button state. TopDownColors are gradient stops placed at the matching
		/// TopDownPositions, so both arrays must have the same length.
		/// </summary>
		public class BtnColors
		{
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
			public int ThemedCorners;

            /// <summary>
            /// Every array is stored by reference except LightTopDownColors. That one is a clone of
            /// topDownColors with each stop passed through ControlPaint.LightLight, so lightening
            /// it leaves TopDownColors unchanged. A null topDownColors fails at the Clone call.
            /// </summary>
            public BtnColors(Color outerBorder, Color innerBorder, Color arrow, Color arrowShadow, Color text, Color[] selBorderColors, Color[] topDownColors, float[] topDownPositions)
            {
                this.OuterBorder = outerBorder;
                this.InnerBorder = innerBorder;
                this.Arrow = arrow;
                this.ArrowShadow = arrowShadow;
                this.Text = text;
                this.SelBorderColors = selBorderColors;
                this.TopDownColors = topDownColors;
                this.TopDownPositions = topDownPositions;
                this.LightTopDownColors = topDownColors.Clone() as Color[];
                for (int i = 0; i < LightTopDownColors.Length; i++)
                {
                    LightTopDownColors[i] = ControlPaint.LightLight(LightTopDownColors[i]);
                }

                // The brush helper and border start empty here so callers never see null. The
                // theme values are filled in afterwards.
                this.TopDownBrush = new ThemeBrushHelper();
                this.ThemedCorners = 0;
                this.Border = new ThemedBorder();
            }

            /// <summary>
            /// Padding.All returns -1 when the four sides are not all equal. This is therefore true
            /// only when ReadBorder has produced one uniform thickness.
            /// </summary>
            public bool HasThemedBorder
            {
                get { return Border.Thickness.All != -1; }
            }

            public ThemeBrushHelper TopDownBrush { get; set; }

            public ThemedBorder Border;

            /// <summary>
            /// Border settings read from a theme: one overall color, a thickness and optional
            /// colors for each edge.
            /// </summary>
            internal class ThemedBorder
            {
                public Color Color { get; set; }
                public Padding Thickness { get; set; }
                public ThemedBorderEdges BorderEdges { get; set; }

                internal ThemedBorder()
                {
                    this.BorderEdges = new ThemedBorderEdges();
                    this.Color = Color.Transparent;
                }

                /// <summary>
                /// Keys are built by appending backslash segments to path, for example path +
                /// "\Color". Color keeps its previous value, Transparent at first, when the key is
                /// absent. Thickness is always overwritten with whatever ThemeReader.GetThickness
                /// returns.
                /// </summary>
                public void ReadBorder(CalviNixThemeProxy proxy, string path)
                {
                    if (proxy.HasValue(path + "\\Color"))
                        this.Color = proxy.GetColor(path + "\\Color");

                    this.Thickness = ThemeReader.GetThickness(proxy, path + "\\Thickness");

                    this.BorderEdges.Read(proxy, path + "\\BorderEdges");
                }

                internal class ThemedBorderEdges
                {
                    public Color Left { get; set; }
                    public Color Top { get; set; }
                    public Color Right { get; set; }
                    public Color Bottom { get; set; }

                    internal ThemedBorderEdges()
                    {
                        this.Left = Color.Empty;
                        this.Right = Color.Empty;
                        this.Top = Color.Empty;
                        this.Bottom = Color.Empty;
                    }

                    /// <summary>
                    /// Each edge is replaced only when its key exists. Missing edges keep their
                    /// earlier value, which is Color.Empty after construction.
                    /// </summary>
                    internal void Read(CalviNixThemeProxy proxy, string path)
                    {
                        if (proxy.HasValue(path + "\\Left"))
                            this.Left = proxy.GetColor(path + "\\Left");
                        if (proxy.HasValue(path + "\\Right"))
                            this.Right = proxy.GetColor(path + "\\Right");
                        if (proxy.HasValue(path + "\\Top"))
                            this.Top = proxy.GetColor(path + "\\Top");
                        if (proxy.HasValue(path + "\\Bottom"))
                            this.Bottom = proxy.GetColor(path + "\\Bottom");
                    }

                    /// <summary>
                    /// True when no edge would draw anything. For example, Left set to Red with the
                    /// other edges Empty gives false, and all edges Transparent gives true.
                    /// </summary>
                    public bool IsEmpty
                    {
                        get
                        {
                            return (this.Left.IsEmpty || this.Left == Color.Transparent) && (this.Right.IsEmpty || this.Right == Color.Transparent) && (this.Top.IsEmpty || this.Top == Color.Transparent) && (this.Bottom.IsEmpty || this.Bottom == Color.Transparent);
                        }
                    }
                }
            }
        }

		#endregion

		#region NavBarColors

		/// <summary>
		/// Colors for the navigation bar: the dragger, the header gradient, the borders, the text
		/// and a multi-stop section gradient.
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
			/// <summary>
			/// DraggerFirstLine and the collapsed-header hot and pressed back colors are not
			/// assigned here and stay at the default Color value. CollapsedHeaderTextColor starts
			/// as a copy of TextColor.
			/// </summary>
			public NavBarColors(Color draggerGradientBegin, Color draggerGradientEnd, 
				Color headerGradientBegin, Color headerGradientEnd,
				Color borderColor, Color lightBorderColor,
				Color textColor, 
				Color[] sectionColors, float[] sectionPositions)
			{
				DraggerGradientBegin = draggerGradientBegin;
				DraggerGradientEnd = draggerGradientEnd;
				HeaderGradientBegin = headerGradientBegin;
				HeaderGradientEnd = headerGradientEnd;
				BorderColor = borderColor;
				LightBorderColor = lightBorderColor;
				TextColor = textColor;
				SectionColors = sectionColors;
				SectionPositions = sectionPositions;
				CollapsedHeaderTextColor = TextColor;
			}

			/// <summary>
			/// Returns a new brush that the caller owns and should dispose. The gradient runs top
			/// to bottom across r, and TileFlipXY mirrors it instead of repeating it when painting
			/// goes past r.
			/// </summary>
			public Brush HeaderGradientBrush(Rectangle r)
			{
				return new LinearGradientBrush(r, HeaderGradientBegin, HeaderGradientEnd,
					LinearGradientMode.Vertical) {WrapMode = WrapMode.TileFlipXY};
			}

			/// <summary>
			/// Builds a horizontal (angle 0) gradient whose two Empty end colors are replaced by
			/// InterpolationColors. GDI+ requires SectionColors and SectionPositions to have equal
			/// length and the positions to run from 0 to 1. With three stops at 0, 0.5 and 1, the
			/// middle color peaks at the center.
			/// </summary>
			public Brush SectionGradientBrush(Rectangle r)
			{
				ColorBlend blend = new ColorBlend(this.SectionColors.Length);
				blend.Colors = this.SectionColors;
				blend.Positions = this.SectionPositions;
				LinearGradientBrush lgb = new LinearGradientBrush(r, Color.Empty, Color.Empty, 0f);
				lgb.InterpolationColors = blend;
				return lgb;
			}
		}

		#endregion

		#region MenuColors

		/// <summary>
		/// Menu colors. SelItemBorder and SelItemColors are the stops for a highlighted item,
		/// placed at SelItemPositions.
		/// </summary>
		public class MenuColors
		{
			public Color Border;
			public Color ImageBarArea;
			public Color Separator;
			public Color CheckBorder;
			public Color CheckArea;
			public Color CheckMark;
			public Color ItemArea;
			public Color ItemText;
			public Color SubmenuArrow;
			public Color CaptionArea;
			public Color MainArea;
			public Color MainText;
			public Color[] SelItemBorder;
			public Color[] SelItemColors;
			public float[] SelItemPositions;
			public MenuColors(Color border, 
				Color imageBarArea, Color separator, 
				Color checkBorder, Color checkArea, Color checkMark, 
				Color itemArea, Color itemText, Color submenuArrow, 
				Color captionArea,
				Color mainArea, Color mainText,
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

		#endregion

		#region TabColors

		/// <summary>
		/// Tab colors. Fields with initializers keep Empty or ControlText until a subclass or a
		/// theme assigns them.
		/// </summary>
		public class TabColors
		{
			public Color BackColor;
			public Color TabAreaBackColor;
			public Color TabAreaArrowColor = Color.Empty;
			public Color ArrowColor = Color.Empty;
			public Color ArrowColorSelected = Color.Empty;
			public Color TabForeSelColor;
			public Color TabForeColor;
			public Color TabBorderSelColor;
			public Color TabBorderSelHiColor;
			public Color TabBorderHiColor;
			public Color[] TabSelColors;
			public Color[] TabHiColors;
			public float[] TabPositions;
			public Color HotArrowTabAreaBorderColor;
			public Color HotArrowBorderColor;
			public Color HotArrowSelectedBorderColor;
			public Color HotArrowCaptionNormalBorderColor;
			public Color HotArrowCaptionActiveBorderColor;

			// office Ribbons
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
			/// Caption colors are derived from the tab colors. The inactive caption copies the
			/// unselected fore color, the active caption copies the selected fore color, and both
			/// borders use tabBorderSelColor. Every brush helper is created empty, so none is null
			/// after construction.
			/// </summary>
			public TabColors(Color backColor, 
				Color tabAreaBackColor, Color tabForeSelColor, Color tabForeColor,  
				Color tabBorderSelColor, Color tabBorderSelHiColor, Color tabBorderHiColor, 
				Color[] tabSelColors, Color[] tabHiColors, float[] tabPositions)
			{
				BackColor = backColor;
				TabAreaBackColor = tabAreaBackColor;
				TabForeSelColor = tabForeSelColor;
				TabForeColor = tabForeColor;
				TabBorderSelColor = tabBorderSelColor;
				TabBorderSelHiColor = tabBorderSelHiColor;
				TabBorderHiColor = tabBorderHiColor;
				TabSelColors = tabSelColors;
				TabHiColors = tabHiColors;
				TabPositions = tabPositions;

				BackgroundBrush = new ThemeBrushHelper();

				CaptionInactiveBackgroundBrush = new ThemeBrushHelper();
				CaptionInactiveArrowColor = tabForeColor;
				CaptionInactiveBorderColor = tabBorderSelColor;
				CaptionInactiveForeColor = tabForeColor;

				CaptionActiveBackgroundBrush = new ThemeBrushHelper();
				CaptionActiveArrowColor = tabForeSelColor;
				CaptionActiveBorderColor = tabBorderSelColor;
				CaptionActiveForeColor = tabForeSelColor;


				ButtonNormalBackgroundBrush = new ThemeBrushHelper();
				ButtonSelectedBackgroundBrush = new ThemeBrushHelper();

				HotArrowTabAreaBackground = new ThemeBrushHelper();
				HotArrowBackground = new ThemeBrushHelper();
				HotArrowSelectedBackground = new ThemeBrushHelper();
				HotArrowCaptionNormalBackground = new ThemeBrushHelper();
				HotArrowCaptionActiveBackground = new ThemeBrushHelper();
			}
		}

		#endregion
		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Office2007;
			}
		}

		#region constructors
		public VsdOffice2007(IC1StyledControl bar)
			: base(bar)
		{
		}

		#endregion
		/// <summary>
		/// Both tables are filled by the same FillBtnColorTable call. The subclasses here create
		/// new BtnColors objects on each call, so changing a page entry does not alter the matching
		/// button entry.
		/// </summary>
		private Dictionary<TOOLBAR, BtnColors> _btnColorTable = new Dictionary<TOOLBAR, BtnColors>();
		private Dictionary<TOOLBAR, BtnColors> _pageColorTable = new Dictionary<TOOLBAR, BtnColors>();
		private NavBarColors _navBarColorTable;
		protected abstract void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable);
		protected abstract NavBarColors FillNavBarColorTable();
		protected abstract MenuColors FillMenuColorTable();
		protected abstract TabColors FillTabColorTable();
		private TabColors _tabColorTable;
		private MenuColors _menuColorTable;
		/// <summary>
		/// False at this level; a derived class can override it to report true.
		/// </summary>
		internal virtual bool Themed
		{
			get { return false; }
		}

		#region  Invalidation methods
		/// <summary>
		/// Only the button, page and navigation bar tables are rebuilt here. Menu and tab tables are
		/// built lazily on first access and kept afterwards. Assigning through the indexer replaces
		/// existing entries, so repeated resets do not duplicate states.
		/// </summary>
		protected override void InternalReset()
		{
			base.InternalReset();
			FillBtnColorTable(_btnColorTable);
			FillBtnColorTable(_pageColorTable);
			_navBarColorTable = FillNavBarColorTable();
		}

		#endregion

		#region Accessors

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for a state that has not been filled,
		/// for instance before InternalReset has run.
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
		/// Filled on first read if InternalReset has not already built it. A later reset replaces
		/// the cached table.
		/// </summary>
		public NavBarColors NavBarColor
		{
			get 
			{
				if (_navBarColorTable == null)
					_navBarColorTable = FillNavBarColorTable();
				return _navBarColorTable;
			}
		}

		public MenuColors MenuColor
		{
			get 
			{
				if (_menuColorTable == null)
					_menuColorTable = FillMenuColorTable();
				return _menuColorTable;
			}
		}

		public TabColors TabColor
		{
			get 
			{
				if (_tabColorTable == null)
					_tabColorTable = FillTabColorTable();
				return _tabColorTable;
			}
		}

		/// <summary>
		/// Color.FromArgb(int) reads the top byte as alpha, so a plain 0xRRGGBB literal would be
		/// fully transparent. Re-wrapping it forces alpha to 255; 0x123456, for example, becomes
		/// A=255, R=0x12, G=0x34, B=0x56.
		/// </summary>
		protected internal Color SolidColor(Int32 rgb)
		{
			return Color.FromArgb(255, Color.FromArgb(rgb));
		}
		/// <summary>
		/// Defaults to the TS_NORMAL entry and may be overridden.
		/// </summary>
		public virtual BtnColors BarColors
		{
			get { return GetBtnColors(TOOLBAR.TS_NORMAL); }
		}
		#endregion

		/// <summary>
		/// Default pages take their text color from the TS_NORMAL button entry, and special pages
		/// take it from TS_CHECKED.
		/// </summary>
		public override Color DefaultPageCaptionForeColor
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_NORMAL).Text;
			}
		}
		public override Color SpecialPageCaptionForeColor
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_CHECKED).Text;
			}
		}
		/// <summary>
		/// Default and special pages share the subclass's DefaultBackColor.
		/// </summary>
		public override Color DefaultPageBackColor
		{
			get
			{
				return DefaultBackColor;
			}
		}
		public override Color SpecialPageBackColor
		{
			get
			{
				return DefaultBackColor;
			}
		}
		/// <summary>
		/// Reading this can trigger the lazy navigation bar fill. Default and special pages share
		/// its border color.
		/// </summary>
		public override Color DefaultPageBorderColor
		{
			get
			{
				return NavBarColor.BorderColor;
			}
		}
		public override Color SpecialPageBorderColor
		{
			get
			{
				return NavBarColor.BorderColor;
			}
		}
		/// <summary>
		/// The normal, hot and pressed arrow colors are all the TS_NORMAL text color, so hovering
		/// or pressing does not change the arrow.
		/// </summary>
		public override Color DefaultPageArrowColor
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_NORMAL).Text;
			}
		}
		public override Color DefaultPageArrowColorHot
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_NORMAL).Text;
			}
		}
		public override Color DefaultPageArrowColorPressed
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_NORMAL).Text;
			}
		}
		/// <summary>
		/// The special arrow colors for all three states come from the TS_CHECKED text color.
		/// </summary>
		public override Color SpecialPageArrowColor
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_CHECKED).Text;
			}
		}
		public override Color SpecialPageArrowColorHot
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_CHECKED).Text;
			}
		}
		public override Color SpecialPageArrowColorPressed
		{
			get
			{
				return GetBtnColors(TOOLBAR.TS_CHECKED).Text;
			}
		}
	}
}
