/*
 * Defines the shared Office 2007 color scheme, where concrete subclasses supply fixed palettes and
 * the base class stores, caches and exposes them. Button colors are kept per toolbar state in a
 * dictionary that InternalReset refills through FillBtnColorTable, and InternalReset also rebuilds
 * the nav bar colors. Menu and tab colors are built lazily on first access and kept afterwards.
 * The page caption, arrow and border properties required by VisualStyleDescriptor are answered
 * from the TS_NORMAL and TS_CHECKED button entries, DefaultBackColor and the nav bar border color,
 * so a subclass must fill at least those two states.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Collections.Generic;
using C1.Util.Win;


namespace C1.Win.CalviNix
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class VsdOffice2007 : VisualStyleDescriptor
	{
		/// <summary>
		/// Maps a toolbar state to its button colors. It is filled only by InternalReset, so
		/// lookups before the first reset, or for a state the subclass did not add, throw
		/// KeyNotFoundException.
		/// </summary>
		private Dictionary<C1.Util.Win.TOOLBAR, BtnColors> m_BtnColorTable = new Dictionary<C1.Util.Win.TOOLBAR, BtnColors>();
		private Dictionary<C1.Util.Win.TOOLBAR, BtnColors> m_PageColorTable = new Dictionary<C1.Util.Win.TOOLBAR, BtnColors>();
		/// <summary>
		/// Rebuilt on every InternalReset, and also created lazily by NavBarColor when still null.
		/// </summary>
		private NavBarColors m_NavBarColorTable;
		/// <summary>
		/// Created lazily by TabColor on first access and not cleared by InternalReset.
		/// </summary>
		private TabColors m_TabColorTable;
		/// <summary>
		/// Created lazily by MenuColor on first access and not cleared by InternalReset.
		/// </summary>
		private MenuColors m_MenuColorTable;

		public VsdOffice2007(IC1StyledControl bar) : base (bar)
		{
		
		}

		/// <summary>
		/// Returns false here; it is virtual so a subclass can return a different value.
		/// </summary>
		internal virtual bool IsLegacyLayout {	get { return false;} }

		/// <summary>
		/// Calls the base reset first, then refills the button dictionary in place through the
		/// subclass and replaces the nav bar colors with a freshly built instance.
		/// </summary>
		protected override void InternalReset()
		{
			base.InternalReset ();

			FillBtnColorTable (m_BtnColorTable);
			m_NavBarColorTable = FillNavBarColorTable();
		}
		/// <summary>
		/// Holds the colors for one button state, including gradient arrays whose color and
		/// position entries pair up index by index.
		/// </summary>
		public class BtnColors
		{
			/// <summary>
			/// The constructor does not set this field, so it stays at the default Color value
			/// unless assigned later.
			/// </summary>
			public Color Background;
			public Color	OuterBorder;
			public Color	InnerBorder;
			public Color	Arrow;
			public	Color ArrowShadow;
			public Color Text;
			public Color[] TopDownColors;
			public Color[] SelBorderColors;
			/// <summary>
			/// Gradient stop positions shared by TopDownColors and SelBorderColors, so each color
			/// array needs one entry per position.
			/// </summary>
			public float[] TopDownPositions;
		  /// <summary>
		  /// Lightened copy of TopDownColors, built once in the constructor and not updated if
		  /// TopDownColors is replaced later.
		  /// </summary>
		  public Color[] LightTopDownColors;
      public int ThemedCorners = 0;
      public ThemedBorder Border = new ThemedBorder();
      /// <summary>
      /// True only when Thickness has one value for all four sides; Padding.All gives -1 when the
      /// sides differ, so a non-uniform thickness reads as no themed border.
      /// </summary>
      public bool HasThemedBorder
      {
        get { return Border.Thickness.All != -1; }
      }
      internal NavBarElementStyle Theme { get; set; }
			public BtnColors(Color outerBorder, Color innerBorder, Color arrow, Color arrowShadow, Color text, Color[] selBorderColors, Color[] topDownColors, float[] topDownPositions)
			{
				OuterBorder = outerBorder;
				InnerBorder = innerBorder;
				Arrow = arrow;
				ArrowShadow = arrowShadow;
				Text = text;
				SelBorderColors = selBorderColors;
				TopDownColors = topDownColors;
				TopDownPositions = topDownPositions;

        // Clones the array first so that lightening each entry leaves the caller's TopDownColors
        // array unchanged. A null topDownColors throws here.
        LightTopDownColors = topDownColors.Clone() as Color[];
        for (int i = 0; i < LightTopDownColors.Length; i++)
					LightTopDownColors[i] = ControlPaint.LightLight(LightTopDownColors[i]);

        Theme = new NavBarElementStyle();

      }
      /// <summary>
      /// Border color, thickness and per-edge colors that can be read from a theme. The color
      /// starts as Transparent and every edge starts as Empty.
      /// </summary>
      public class ThemedBorder
      {
        internal ThemedBorder()
        {
          BorderEdges = new ThemedBorderEdges();
          this.Color = Color.Transparent;
        }
        public Color Color { get ;  set ; }
        public Padding Thickness { get ;  set ; }

        public ThemedBorderEdges BorderEdges { get; set; }

        /// <summary>
        /// Builds each key by appending a backslash segment to thmName, so a name "X" reads
        /// "X\Color", "X\Thickness" and "X\BorderEdges\…". The color changes only when its key
        /// exists. The thickness is always replaced by whatever ThemeHelpers.GetThickness returns.
        /// </summary>
        internal void LoadFrom(ThemeReader r, string thmName)
        {
          if (r.HasValue(thmName + "\\Color"))
          {
            Color = r.GetColor(thmName + "\\Color");
          }
          Thickness = ThemeHelpers.GetThickness(r, thmName + "\\Thickness");
          BorderEdges.LoadFrom(r, thmName + "\\BorderEdges");
        }

        /// <summary>
        /// Optional per-side border colors, each starting as Color.Empty.
        /// </summary>
        public  class ThemedBorderEdges
        {

          internal ThemedBorderEdges()
          {
            Left = Color.Empty;
            Right = Color.Empty;
            Top = Color.Empty;
            Bottom = Color.Empty;
          }
          /// <summary>
          /// Overwrites only the sides whose keys exist in the reader, so a side that is absent
          /// keeps its earlier value.
          /// </summary>
          internal void LoadFrom(ThemeReader r, string thmName)
          {
            if (r.HasValue(thmName + "\\Left"))
            {
              Left = r.GetColor(thmName + "\\Left");
            }

            if (r.HasValue(thmName + "\\Right"))
            {
              Right = r.GetColor(thmName + "\\Right");
            }

            if (r.HasValue(thmName + "\\Top"))
            {
              Top = r.GetColor(thmName + "\\Top");
            }

            if (r.HasValue(thmName + "\\Bottom"))
            {
              Bottom = r.GetColor(thmName + "\\Bottom");
            }
          }
          public Color Left { get ; set ; }
          public Color Top { get ;  set ; }
          public Color Right { get ;  set ; }
          public Color Bottom { get; set; }
          /// <summary>
          /// True when every side is either Empty or Transparent, so a border with all four sides
          /// Transparent still counts as empty.
          /// </summary>
          public bool IsEmpty
          {
            get 
            {
              if ((Left.IsEmpty || Left == Color.Transparent) 
                && (Right.IsEmpty || Right == Color.Transparent)
              && (Top.IsEmpty || Top == Color.Transparent)
              && (Bottom.IsEmpty || Bottom == Color.Transparent))
                return true;
              return false;
            }
          }            
        }
 
      }
		}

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
			/// DraggerFirstLine and the collapsed-header hot and pressed back colors are not set
			/// here and stay at the default Color value until assigned.
			/// </summary>
			public NavBarColors(Color draggerGradientBegin, Color draggerGradientEnd, Color headerGradientBegin, Color headerGradientEnd, Color borderColor, Color lightBorderColor, Color textColor, Color[] sectionColors, float[] sectionPositions)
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
				// Copies the text color once at construction; a later change to TextColor does not
				// carry over, because Color is a value type.
				CollapsedHeaderTextColor = TextColor;
			}

			/// <summary>
			/// Returns a new brush that the caller must dispose.
			/// </summary>
			public Brush HeaderGradientBrush(Rectangle r)
			{
				LinearGradientBrush b = new LinearGradientBrush(r, HeaderGradientBegin, HeaderGradientEnd, LinearGradientMode.Vertical);
				// Mirroring the tiles makes areas painted outside r repeat the gradient in
				// reverse, so there is no hard seam where a tile ends.
				b.WrapMode = WrapMode.TileFlipXY;
				return b;
			}

			/// <summary>
			/// Returns a new brush running left to right across r, with colors taken from
			/// SectionColors at SectionPositions. The caller must dispose it.
			/// </summary>
			public Brush SectionGradientBrush(Rectangle r)
			{
				// SectionColors and SectionPositions must have the same length. GDI+ also expects
				// the positions to start at 0 and end at 1, or assigning InterpolationColors
				// fails.
				ColorBlend cb = new ColorBlend(SectionColors.Length);
				cb.Colors = SectionColors;
				cb.Positions = SectionPositions;
				// The Empty start and end colors are placeholders. The interpolation colors
				// assigned next decide the whole gradient, and the 0 angle makes it horizontal.
				LinearGradientBrush b = new LinearGradientBrush(r, Color.Empty, Color.Empty, 0f);
				b.InterpolationColors = cb;
				return b;
			}
		}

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
			public MenuColors(Color border, Color imageBarArea, Color separator, Color checkBorder, Color checkArea, Color checkMark, Color itemArea, Color itemText, Color submenuArrow, Color captionArea, Color mainArea, Color mainText, Color[] selBorder, Color[] selColors, float[] selPositions)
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

		/// <summary>
		/// Tab strip colors. Caption colors are derived from the tab colors passed to the
		/// constructor, and every theme style starts as a new NavBarElementStyle.
		/// </summary>
		public class TabColors
		{
			public Color BackColor;
			public Color TabAreaBackColor;
			public Color TabForeSelColor;
			public Color TabForeColor;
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
			public Color TabBorderSelColor;
			public Color TabBorderSelHiColor;
			public Color TabBorderHiColor;
			public Color[] TabSelColors;
			public Color[] TabHiColors;
			public float[] TabPositions;
			internal NavBarElementStyle TabAreaTheme { get; set; }
			internal NavBarElementStyle CaptionInactiveTheme { get; set; }
			internal NavBarElementStyle TabTheme { get; set; }
			internal NavBarElementStyle ButtonNormalTheme { get; set; }
			internal NavBarElementStyle ButtonSelectedTheme { get; set; }
			public Color HotArrowTabAreaBorderColor;
			public Color HotArrowBorderColor;
			public Color HotArrowSelectedBorderColor;
			public Color HotArrowCaptionNormalBorderColor;
			public Color HotArrowCaptionActiveBorderColor;
			internal NavBarElementStyle HotArrowTheme { get; set; }
			internal NavBarElementStyle HotArrowSelectedTheme { get; set; }
			internal NavBarElementStyle CaptionNormalTheme { get; set; }
			internal NavBarElementStyle CaptionActiveTheme { get; set; }
			internal NavBarElementStyle ButtonTheme { get; set; }
			public TabColors(Color backColor, Color tabAreaBackColor, Color tabForeSelColor, Color tabForeColor, Color tabBorderSelColor, Color tabBorderSelHiColor, Color tabBorderHiColor, Color[] tabSelColors, Color[] tabHiColors, float[] tabPositions)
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

				TabTheme = new NavBarElementStyle();
				TabAreaTheme = new NavBarElementStyle();
				// Inactive captions reuse the unselected tab fore color, and active captions reuse
				// the selected one. Both use the selected-tab border color.
				CaptionInactiveArrowColor = tabForeColor;
				CaptionInactiveBorderColor = tabBorderSelColor;
				CaptionInactiveForeColor = tabForeColor;
				CaptionInactiveTheme = new NavBarElementStyle();
				CaptionActiveArrowColor = tabForeSelColor;
				CaptionActiveBorderColor = tabBorderSelColor;
				CaptionActiveForeColor = tabForeSelColor;
				ButtonNormalTheme = new NavBarElementStyle();
				ButtonSelectedTheme = new NavBarElementStyle();
				HotArrowTheme = new NavBarElementStyle();
				HotArrowSelectedTheme = new NavBarElementStyle();
				CaptionNormalTheme = new NavBarElementStyle();
				CaptionActiveTheme = new NavBarElementStyle();
				ButtonTheme = new NavBarElementStyle();
			}
		}

		/// <summary>
		/// Each subclass writes one BtnColors per supported toolbar state into the given
		/// dictionary. It is called on every InternalReset.
		/// </summary>
		private protected abstract void FillBtnColorTable(Dictionary<C1.Util.Win.TOOLBAR, BtnColors> btnColorTable); 
		protected abstract NavBarColors FillNavBarColorTable();
		protected abstract MenuColors FillMenuColorTable();
		protected abstract TabColors FillTabColorTable ();

		/// <summary>
		/// Plain dictionary lookup, so an unfilled state throws instead of falling back to another
		/// state.
		/// </summary>
		internal BtnColors GetBtnColors(C1.Util.Win.TOOLBAR btnState)
		{
			return m_BtnColorTable[btnState];
		}

		internal BtnColors GetPageColors (C1.Util.Win.TOOLBAR btnState)
		{
			return m_PageColorTable [btnState];
		}

		/// <summary>
		/// Fills the table on first use if InternalReset has not run yet. After that it returns the
		/// same cached instance.
		/// </summary>
		public NavBarColors NavBarColor
		{
			get
			{
				if (m_NavBarColorTable == null)
					m_NavBarColorTable = FillNavBarColorTable();
				
				return m_NavBarColorTable;
			}
		}

		/// <summary>
		/// Built once on first access and then cached for the object's lifetime.
		/// </summary>
		public MenuColors MenuColor
		{
			get
			{
				if (m_MenuColorTable == null)
					m_MenuColorTable = FillMenuColorTable ();
				return m_MenuColorTable;
			}
		}
		public TabColors TabColor	{get {if (m_TabColorTable == null) m_TabColorTable = FillTabColorTable (); return m_TabColorTable;}}

		/// <summary>
		/// Color.FromArgb(int) reads the top byte as alpha, which is zero in a six-digit hex
		/// literal. Re-wrapping with alpha 255 makes the color opaque: 0x6593cf gives A=255,
		/// R=0x65, G=0x93, B=0xCF.
		/// </summary>
		protected internal Color SolidColor(int rgb)
		{
			return Color.FromArgb(255, Color.FromArgb(rgb));
		}
 
		/// <summary>
		/// The TS_NORMAL entry, which also answers the default page caption and arrow colors.
		/// </summary>
		public virtual BtnColors BarColors { get { return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL); } }

		/// <summary>
		/// Default-page properties use the TS_NORMAL button text color. Special-page properties use
		/// TS_CHECKED.
		/// </summary>
		public override Color DefaultPageCaptionForeColor
		{
			get
			{
				return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text;
			}
		}

		public override Color SpecialPageCaptionForeColor
		{
			get
			{
				return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text;
			}
		}

		/// <summary>
		/// Both page back colors share DefaultBackColor, which each subclass supplies.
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
		/// Both page border colors come from the nav bar border color, so reading them builds the
		/// nav bar table if it is still null.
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
		/// Normal, hot and pressed default arrows all return the same TS_NORMAL text color, so the
		/// arrow color does not change with state.
		/// </summary>
		public override Color DefaultPageArrowColor
		{
			get
			{
				return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text;
			}
		}

		public override Color DefaultPageArrowColorHot
		{
			get
			{
				return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text;
			}
		}

		public override Color DefaultPageArrowColorPressed
		{
			get
			{
				return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text;
			}
		}

		/// <summary>
		/// Normal, hot and pressed special arrows all use the TS_CHECKED text color.
		/// </summary>
		public override Color SpecialPageArrowColor
		{
			get
			{				
				return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text;
			}
		}

		public override Color SpecialPageArrowColorHot
		{
			get
			{
				return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text;
			}
		}

		public override Color SpecialPageArrowColorPressed
		{
			get
			{
				return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text;
			}
		}
	}
}
