/*
 * Keeps rendering style values for the radial menu in one dictionary per XStyle, keyed by a path
 * prefix plus a property name. Each StyleBase is a view onto that dictionary with its own prefix
 * and a fallback style. Reads walk the fallback chain until some view owns the key; writing null
 * removes the local key, so the fallback shows through again. XStyle builds the tree: button sets
 * chain Nested to Top to Collapsed, the states of each set chain to one another, and window and
 * tooltip styles stand alone with system-colour defaults. The theme setters create a local value
 * only when the theme's value differs from the inherited one.
 */
namespace C1.Win.CalviNix.RadialMenu
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;

	// holds different computed styles, date in the right form for use by painting code
	// each style element is a StyleBase containing aggregated properties
	// falling back appropriately

	internal class StyleBase
	{
		/// <summary>
		/// Shared by every style built from the same XStyle, so all of them read and write one
		/// dictionary.
		/// </summary>
		private Dictionary<String, Object> _holder;
		private String _path;
		private StyleBase _fallback;

		public StyleBase(Dictionary<String, Object> holder, String path, StyleBase fallback)
		{
			_holder = holder;
			_path = path;
			_fallback = fallback;
		}

		/// <summary>
		/// Uses the base style's path but a different dictionary. Every lookup therefore misses
		/// locally and falls through to baseStyle under the same name, while writes stay in this
		/// private layer.
		/// </summary>
		protected StyleBase(Dictionary<String, Object> holder, StyleBase baseStyle)
		{
			_holder = holder;
			_path = baseStyle._path;
			_fallback = baseStyle;
		}

		/// <summary>
		/// When the theme gives a brush that equals the inherited helper's brush, nothing is
		/// stored. Otherwise, if no local helper exists, a new local one is created first, so the
		/// inherited helper object is never changed. A helper that is already local is updated in
		/// place. A null theme brush removes the local value and exposes the fallback.
		/// </summary>
		public void SetThemeBrushHelperProp(String tbhPropName, C1.Win.C1Themes.Shared.C1ThemeProxy tp, String path)
		{
			C1.Win.C1Themes.Shared.ThemeBrushBase tbb = C1.Win.C1Themes.Shared.ThemeBrushHelper.CreateThemeBrush(tp, path);
			if (tbb != null)
			{
				if (!OwnsValue(tbhPropName))
				{
					// no local value
					C1.Win.C1Themes.Shared.ThemeBrushHelper tbh = GetValue(tbhPropName) as C1.Win.C1Themes.Shared.ThemeBrushHelper;
					if (tbh != null && tbb.Equals(tbh.ThemeBrush))
					{
						return;  // no need to copy stuff we already have
					}
					SetValue(tbhPropName, new C1.Win.C1Themes.Shared.ThemeBrushHelper()); // copy-on-write
				}
				(GetValue(tbhPropName) as C1.Win.C1Themes.Shared.ThemeBrushHelper).ThemeBrush = tbb;
			}
			else
			{
				SetValue(tbhPropName, null);
			}
		}

		/// <summary>
		/// Unlike the theme-brush setter, an empty theme colour leaves the current value untouched.
		/// An owned value is always replaced with a new SolidBrush, even when its colour is the
		/// same.
		/// </summary>
		public void SetSolidBrushProp(String brushPropName, C1.Win.C1Themes.Shared.C1ThemeProxy tp, String path)
		{
			Color c = tp.GetColor(path, Color.Empty);
			if (!c.IsEmpty)
			{
				if (!OwnsValue(brushPropName))
				{
					// no local value
					SolidBrush sb = GetValue(brushPropName) as SolidBrush;
					if (sb != null && sb.Color == c)
						return;	// no need to copy stuff we already have
				}
				SetValue(brushPropName, new SolidBrush(c));
			}
		}

		/// <summary>
		/// Images are compared by reference, so an equal but distinct image from the theme is still
		/// stored locally.
		/// </summary>
		public void SetImageProp(String imagePropName, C1.Win.C1Themes.Shared.C1ThemeProxy tp, String path)
		{
			Image img = tp.GetImage(path, null);
			if (img != null)
			{
				if (!OwnsValue(imagePropName))
				{
					// no local value
					Image oldimg = GetValue(imagePropName) as Image;
					if (oldimg != null && oldimg == img)
						return;	// no need to copy stuff we already have
				}
				SetValue(imagePropName, img);
			}
		}

		/// <summary>
		/// For example, the path "/Button/Top/Hot/" and the name "Border" give
		/// "/Button/Top/Hot/Border".
		/// </summary>
		private String MakeKey(String name)
		{
			return _path + name;
		}

		/// <summary>
		/// Each fallback adds its own prefix to the same name. For example,
		/// Button.Nested.Pressed.Border tries Nested/Pressed, Nested/Hot, Top/Hot, Collapsed/Hot,
		/// Collapsed/Normal and then the shared default, which supplies ControlDarkDark. The result
		/// is null when no style in the chain has the key.
		/// </summary>
		protected Object GetValue(String name)
		{
			Object o;
			if (_holder.TryGetValue(MakeKey(name), out o))
				return o;
			if (_fallback != null)
				return _fallback.GetValue(name);
			return null;
		}

		protected void SetValue(String name, Object value)
		{
			String s = MakeKey(name);
			if (value != null)
				_holder[s] = value;
			else
				_holder.Remove(s);
		}

		protected bool OwnsValue(String name)
		{
			return _holder.ContainsKey(MakeKey(name));
		}
	}

	#region Window and Button Styling

	internal class ButtonStyle : StyleBase
	{
		/// <summary>
		/// Loaded once per process and shared by every XStyle as the nested buttons' image.
		/// </summary>
		public static readonly Image BackArrow = Utils.GetImageFromResource("rm_back0.png");

		public ButtonStyle(Dictionary<string, object> holder, string path, ButtonStyle fallback)
			: base(holder, path, fallback) 
		{ }

		public C1.Win.C1Themes.Shared.ThemeBrushHelper TbhBackground
		{ 
			get 
			{
				return GetValue("TbhBackground") as C1.Win.C1Themes.Shared.ThemeBrushHelper;
			}
			set { SetValue("TbhBackground", value); }
		}

		public Brush Border
		{
			get
			{ 
				return GetValue("Border") as Brush;
			}
			set { SetValue("Border", value); }
		}

		public Image Image
		{
			get
			{ 
				return GetValue("Image") as Image;
			}
			set { SetValue("Image", value); }
		}
	}

	internal class ButtonStyles
	{
		/// <summary>
		/// Built by the first ButtonStyles created in the process. Its values live in that first
		/// call's dictionary under "/Button/Collapsed/Default/", and every later ButtonStyles
		/// without a fallback falls back to this same object.
		/// </summary>
		private static ButtonStyle s_default;

		private ButtonStyle _normal;
		private ButtonStyle _hot;
		private ButtonStyle _pressed;
		private ButtonStyle _disabled;

		public ButtonStyles(Dictionary<string, object> holder, string path, ButtonStyles fallback)
		{
			if (s_default == null)
				s_default = new ButtonStyle(holder, path + "Default/", null)
                { 
					TbhBackground = new C1.Win.C1Themes.Shared.ThemeBrushHelper() { ForeignBrush = SystemBrushes.ControlDark },
                    Border = SystemBrushes.ControlDarkDark
                };

			// Normal and Hot fall back to the same state of the fallback set when one is given;
			// without it, Hot falls back to this set's Normal. Pressed always falls back to its
			// own Hot, and Disabled to its own Normal.
			_normal = new ButtonStyle(holder,	path + "Normal/",	
				fallback != null ? fallback.Normal : s_default);
			_hot = new ButtonStyle(holder,		path + "Hot/",		
				fallback != null ? fallback.Hot : _normal);
			_pressed = new ButtonStyle(holder,	path + "Pressed/",	_hot);
			_disabled = new ButtonStyle(holder,	path + "Disabled/", _normal);
		}

		public ButtonStyle Normal { get { return _normal; } }
		public ButtonStyle Hot { get { return _hot; } }
		public ButtonStyle Pressed { get { return _pressed; } }
		public ButtonStyle Disabled { get { return _disabled; } }
	}

	internal class ButtonStylesSet
	{
		private ButtonStyles _collapsed;
		private ButtonStyles _top;
		private ButtonStyles _nested;

		/// <summary>
		/// Each level falls back to the previous one, so anything left unset on Nested comes from
		/// Top and then from Collapsed.
		/// </summary>
		public ButtonStylesSet(Dictionary<String, Object> holder)
		{
			_collapsed = new ButtonStyles(holder, "/Button/Collapsed/", null);
			_top = new ButtonStyles(holder, "/Button/Top/", _collapsed);
			_nested = new ButtonStyles(holder, "/Button/Nested/", _top);
		}

		public ButtonStyles Collapsed { get { return _collapsed; } }
		public ButtonStyles Top { get { return _top; } }
		public ButtonStyles Nested { get { return _nested; } }
	}

	#endregion

	#region Window Style

	internal class WindowStyle : StyleBase
	{
		public WindowStyle(Dictionary<String, Object> holder, String path, WindowStyle fallback)
			: base(holder, path, fallback) { }

		public C1.Win.C1Themes.Shared.ThemeBrushHelper TbhBackground
		{ 
			get 
			{
				return GetValue("TbhBackground") as C1.Win.C1Themes.Shared.ThemeBrushHelper;
			}
			set { SetValue("TbhBackground", value); }
		}

		public C1.Win.C1Themes.Shared.ThemeBrushHelper TbhBorder
		{ 
			get 
			{ 
				return GetValue("TbhBorder") as C1.Win.C1Themes.Shared.ThemeBrushHelper;
			}
			set { SetValue("TbhBorder", value); }
		}

		public int? ButtonBorderWidth
		{ 
			get { return GetValue("ButtonBorderWidth") as int?; }
			set { SetValue("ButtonBorderWidth", value); }
		}

		public int? OuterPadding
		{ 
			get { return GetValue("OuterPadding") as int?; }
			set { SetValue("OuterPadding", value); }
		}

		public int? InnerPadding
		{ 
			get { return GetValue("InnerPadding") as int?; }
			set { SetValue("InnerPadding", value); }
		}

		public float? BorderGapAngle
		{ 
			get { return GetValue("BorderGapAngle") as float?; }
			set { SetValue("BorderGapAngle", value); }
		}

		public float? StartAngle
		{ 
			get { return GetValue("StartAngle") as float?; }
			set { SetValue("StartAngle", value); }
		}
	}

	#endregion

	#region Tooltip Style

	internal class TooltipStyle : StyleBase
	{
		public TooltipStyle(Dictionary<String, Object> holder, String path, TooltipStyle fallback)
			: base(holder, path, fallback) { }

		public Font Font
		{
			get { return GetValue("Font") as Font; }
			set { SetValue("Font", value); }
		}

		public Brush TextBrush
		{
			get { return GetValue("TextBrush") as Brush; }
			set { SetValue("TextBrush", value); }
		}

		public C1.Win.C1Themes.Shared.ThemeBrushHelper TbhBackground
		{ 
			get 
			{
				return GetValue("TbhBackground") as C1.Win.C1Themes.Shared.ThemeBrushHelper;
			}
			set { SetValue("TbhBackground", value); }
		}

		public int? BorderWidth
		{
			get { return GetValue("BorderWidth") as int?; }
			set { SetValue("BorderWidth", value); }
		}

		public Color? BorderColor
		{
			get { return GetValue("BorderColor") as Color?; }
			set { SetValue("BorderColor", value); }
		}

		public int? PaddingHorizontal
		{
			get { return GetValue("PaddingHorizontal") as int?; }
			set { SetValue("PaddingHorizontal", value); }
		}

		public int? PaddingVertical
		{
			get { return GetValue("PaddingVertical") as int?; }
			set { SetValue("PaddingVertical", value); }
		}
	}

	#endregion

	/// <summary>
	/// Owns the dictionary behind a complete style tree, filling in its defaults when the object is
	/// constructed.
	/// </summary>
	internal class XStyle
	{
		private Dictionary<String, Object> _holder = new Dictionary<string, object>();

		public XStyle()
		{
			Button = new ButtonStylesSet(_holder);
			// All four nested states store the back arrow locally, so nested buttons never inherit
			// a Top or Collapsed image.
			Button.Nested.Normal.Image = ButtonStyle.BackArrow;
			Button.Nested.Hot.Image = ButtonStyle.BackArrow;
			Button.Nested.Pressed.Image = ButtonStyle.BackArrow;
			Button.Nested.Disabled.Image = ButtonStyle.BackArrow;
			// StartAngle has no default, so it reads as null until it is set.
			Window = new WindowStyle(_holder, "/Window/", null)
			{
				TbhBackground = new C1.Win.C1Themes.Shared.ThemeBrushHelper() { ForeignBrush = SystemBrushes.Control },
				ButtonBorderWidth = 1, OuterPadding = 1, InnerPadding = 2, BorderGapAngle = 1.4f
			};
			Tooltip = new TooltipStyle(_holder, "/Tooltip/", null)
			{ 
				Font = SystemFonts.DefaultFont, TextBrush = SystemBrushes.InfoText, 
				TbhBackground = new C1.Win.C1Themes.Shared.ThemeBrushHelper() { ForeignBrush = SystemBrushes.Info }, 
				BorderWidth = 1, BorderColor = SystemColors.InfoText, 
				PaddingHorizontal = 4, PaddingVertical = 4
			};
			// The item defaults are set in XItemStyles.
			Items = new XItemStyles(_holder, "/Items/");
		}

		public ButtonStylesSet Button
		{ 
			get; 
			private set; 
		}

		public WindowStyle Window
		{ 
			get; 
			private set; 
		}

		public TooltipStyle Tooltip
		{ 
			get; 
			private set; 
		}

		public XItemStyles Items
		{ 
			get; 
			private set; 
		}
	}

	#region Menu Item Style

	internal class XItemStyle : StyleBase
	{
		public XItemStyle(Dictionary<String, Object> holder, String path, XItemStyle fallback)
			: base(holder, path, fallback) { }

		/// <summary>
		/// The fresh dictionary makes this an override layer on top of menuItemStyle.
		/// </summary>
		private XItemStyle(XItemStyle menuItemStyle)
			: base(new Dictionary<String, Object>(), menuItemStyle) { }

		public Brush Highlight
		{
			get { return GetValue("Highlight") as Brush; }
			set { SetValue("Highlight", value); }
		}

		public int? HighlightWidth
		{
			get { return GetValue("HighlightWidth") as int?; }
			set { SetValue("HighlightWidth", value); }
		}

		public C1.Win.C1Themes.Shared.ThemeBrushHelper TbhBackground
		{ 
			get 
			{
				return GetValue("TbhBackground") as C1.Win.C1Themes.Shared.ThemeBrushHelper;
			}
			set { SetValue("TbhBackground", value); }
		}

		public C1.Win.C1Themes.Shared.ThemeBrushHelper TbhBorder
		{ 
			get 
			{
				return GetValue("TbhBorder") as C1.Win.C1Themes.Shared.ThemeBrushHelper;
			}
			set { SetValue("TbhBorder", value); }
		}

		public C1.Win.C1Themes.Shared.ThemeBrushHelper TbhExpandableBorder
		{ 
			get 
			{
				return GetValue("TbhExpandableBorder") as C1.Win.C1Themes.Shared.ThemeBrushHelper;
			}
			set { SetValue("TbhExpandableBorder", value); }
		}

		public C1.Win.C1Themes.Shared.ThemeBrushHelper TbhHotExpandableBorder
		{ 
			get 
			{
				return GetValue("TbhHotExpandableBorder") as C1.Win.C1Themes.Shared.ThemeBrushHelper;
			}
			set { SetValue("TbhHotExpandableBorder", value); }
		}

		public Brush SubmenuArrowBrush
		{
			get { return GetValue("SubmenuArrowBrush") as Brush; }
			set { SetValue("SubmenuArrowBrush", value); }
		}

		public Brush HotSubmenuArrowBrush
		{
			get { return GetValue("HotSubmenuArrowBrush") as Brush; }
			set { SetValue("HotSubmenuArrowBrush", value); }
		}

		public Font Font
		{
			get { return GetValue("Font") as Font; }
			set { SetValue("Font", value); }
		}

		public Brush TextBrush
		{
			get { return GetValue("TextBrush") as Brush; }
			set { SetValue("TextBrush", value); }
		}

		public int?  TextImagePadding
		{
			get { return GetValue("TextImagePadding") as int?; }
			set { SetValue("TextImagePadding", value); }
		}

		public Brush CheckMarkBrush 
		{
			get { return GetValue("CheckMarkBrush") as Brush; }
			set { SetValue("CheckMarkBrush", value); }
		}

		public int? CheckMarkWidth
		{
			get { return GetValue("CheckMarkWidth") as int?; }
			set { SetValue("CheckMarkWidth", value); }
		}

		/// <summary>
		/// Gives a per-item style. Setting properties on it leaves the shared style unchanged, and
		/// unset properties read through to menuItemStyle.
		/// </summary>
		public static XItemStyle MakeItemStyle(XItemStyle menuItemStyle)
		{
			return new XItemStyle(menuItemStyle);
		}

	}

	internal class XItemStyles
	{
		/// <summary>
		/// Like ButtonStyles' default, this is created once by the first XItemStyles, in that
		/// call's dictionary, and is shared by all later ones.
		/// </summary>
		private static XItemStyle s_default;

		public XItemStyle Normal
		{ 
			get; 
			private set; 
		}

		public XItemStyle Hot
		{
			get; 
			private set; 
		}

		public XItemStyle Pressed
		{ 
			get; 
			private set; 
		}

		public XItemStyle Disabled
		{ 
			get; 
			private set; 
		}

		public XItemStyles(Dictionary<string, Object> holder, string path)
		{
			if (s_default == null)
				s_default = new XItemStyle(holder, path + "Default/", null) 
				{
					Font = SystemFonts.MenuFont, TextBrush = SystemBrushes.MenuText,
					TextImagePadding = 2, 
					TbhBackground = new C1.Win.C1Themes.Shared.ThemeBrushHelper() { ForeignBrush = SystemBrushes.ButtonFace },
					TbhBorder = new C1.Win.C1Themes.Shared.ThemeBrushHelper() { ForeignBrush = SystemBrushes.ButtonShadow },
					TbhExpandableBorder = new C1.Win.C1Themes.Shared.ThemeBrushHelper() { ForeignBrush = SystemBrushes.HotTrack },
					TbhHotExpandableBorder = new C1.Win.C1Themes.Shared.ThemeBrushHelper() { ForeignBrush = SystemBrushes.HotTrack },
					SubmenuArrowBrush = SystemBrushes.MenuHighlight, 
					HotSubmenuArrowBrush = SystemBrushes.MenuHighlight, 
					HighlightWidth = 3,
					Highlight = SystemBrushes.Highlight,
					CheckMarkWidth = 2, CheckMarkBrush = SystemBrushes.MenuHighlight
				};

			// Hot falls back to Normal and Pressed to Hot, so setting a Normal value changes all
			// three unless a state overrides it.
			Normal = new XItemStyle(holder,		path + "Normal/",		s_default);
			Hot = new XItemStyle(holder,		path + "Hot/",			Normal);
			Pressed = new XItemStyle(holder,	path + "Pressed/",		Hot);
			// Disabled inherits from Normal except for a transparent highlight, which is stored
			// locally.
			Disabled = new XItemStyle(holder,	path + "Disabled/",		Normal)
			{ 
				Highlight = Brushes.Transparent, 
			};
		}
	}

	#endregion

	
}
