using System.Collections;
using System.Drawing;

namespace C1.Win.VisualStyles
{
	/// <summary>
	/// This class holds the color tables for the  Office2007 look.
	/// </summary>
	internal class Office2007ColorTable
	{
		/// <summary>
		/// The hash table of button tables.
		/// </summary>
		private Hashtable _buttonTable = new Hashtable();
		/// <summary>
		/// The hash table of text box tables.
		/// </summary>
		private Hashtable _textBoxTable = new Hashtable();
		/// <summary>
		/// RibbonTabItem color tables for each state.
		/// </summary>
		private Office2007RibbonTabItemColorTableCollection _ribbonTabItemColors;
		/// <summary>
		/// RibbonTabGroup color tables for each state.
		/// </summary>
		private Office2007RibbonTabGroupColorTableCollection _ribbonTabGroupColors;
		/// <summary>
		/// Color table used to render the bar.
		/// </summary>
		public Office2007BarColorTable Bar;
		/// <summary>
		/// Color table used to render the color item.
		/// </summary>
		public Office2007ColorItemColorTable ColorItem;
		/// <summary>
		/// Color table used to render the dialog launcher.
		/// </summary>
		public Office2007DialogLauncherColorTable DialogLauncher;
		/// <summary>
		/// Color table used to render the form.
		/// </summary>
		public Office2007FormColorTable Form;
		/// <summary>
		/// Color table used to render the item group.
		/// </summary>
		public Office2007ItemGroupColorTable ItemGroup;
		/// <summary>
		/// Color table used to render the menu.
		/// </summary>
		public Office2007MenuColorTable Menu;
		/// <summary>
		/// Color table used to render the quick access toolbar.
		/// </summary>
		public Office2007QuickAccessToolbarColorTable QuickAccessToolbar;
		/// <summary>
		/// Color table used to render the ribbon bar.
		/// </summary>
		public Office2007RibbonBarColorTable RibbonBar;
		/// <summary>
		/// Color table used to render the ribbon.
		/// </summary>
		public Office2007RibbonColorTable RibbonControl;
		/// <summary>
		/// Color table used to render the system button.
		/// </summary>
		public Office2007SystemButtonColorTable SystemButton;
		/// <summary>
		/// Color table used to render the tab.
		/// </summary>
		public Office2007TabColorTable TabControl;

		/// <summary>
		/// Initializer.
		/// </summary>
		public Office2007ColorTable()
		{
			// The two ribbon tab collections are created only here, and no scheme method replaces
			// or writes into them, so RibbonTabItemColors and RibbonTabGroupColors return these
			// same instances for the whole life of the object.
			_ribbonTabItemColors = new Office2007RibbonTabItemColorTableCollection();
			_ribbonTabGroupColors = new Office2007RibbonTabGroupColorTableCollection();
			// RibbonBar and ColorItem are never assigned by any of the three scheme methods, so
			// they keep whatever their own constructors set. ItemGroup is written only by the
			// black scheme, and RibbonControl is replaced only by the black scheme.
			RibbonBar = new Office2007RibbonBarColorTable();
			ItemGroup = new Office2007ItemGroupColorTable();
			Bar = new Office2007BarColorTable();
			RibbonControl = new Office2007RibbonColorTable();
			ColorItem = new Office2007ColorItemColorTable();
			Menu = new Office2007MenuColorTable();
			DialogLauncher = new Office2007DialogLauncherColorTable();
			SystemButton = new Office2007SystemButtonColorTable();
			Form = new Office2007FormColorTable();
			QuickAccessToolbar = new Office2007QuickAccessToolbarColorTable();
			// Every sub-table must exist before the palette call below, because ApplyBlueScheme
			// writes directly into Bar, Menu, DialogLauncher, SystemButton, Form,
			// QuickAccessToolbar and TabControl through these fields. If any of them were still
			// null, the first assignment to it would throw NullReferenceException.
			TabControl = new Office2007TabColorTable();

			// Blue is the starting palette, so a freshly built table already has blue button, text
			// box, bar, menu, dialog launcher, system button, form, quick access and tab colors.
			// Switching later means calling ApplyBlackScheme or ApplySilverScheme on this same
			// instance.
			ApplyBlueScheme();
		}

		#region Scheme setting

		/// <summary>
		/// Applies the blue scheme.
		/// </summary>
		internal void ApplyBlueScheme()
		{
			#region Button scheme
			// A new Hashtable is assigned instead of clearing the old one. A caller that kept the
			// Hashtable returned earlier by the Button property still sees the previous palette,
			// so the property must be read again after a scheme change.
			_buttonTable = new Hashtable();
			// Table for the inactive look. Only the top and bottom background gradients, the outer
			// border and the text color are set, so InnerBorder, the two highlight gradients and
			// the split border pair keep whatever a new Office2007ButtonColorTable holds.
			Office2007ButtonColorTable buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("DCE7F4"),
				HexColorConverter.FromString("D1DFF0"));
			buttonColorTable.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("C7D8ED"),
				HexColorConverter.FromString("D8E8F5"));
			// Both ends of the outer border gradient use the same string, so the border comes out
			// as a single color whatever the gradient direction.
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("ABC1DE"),
				HexColorConverter.FromString("ABC1DE"));
			buttonColorTable.ForeColor = HexColorConverter.FromString("15428B");
			// InActive and Disabled map to one and the same object. Changing a color through one
			// key therefore changes it for the other; to separate them, store a new
			// Office2007ButtonColorTable under one of the keys.
			_buttonTable[BtnState.InActive] = buttonColorTable;
			_buttonTable[BtnState.Disabled] = buttonColorTable;
            
			// Table for hover and active. Unlike the inactive table, it also fills the inner
			// border, both highlights and both split border gradients.
			buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("DDCF9B"), 
                HexColorConverter.FromString("C0A776"));
			buttonColorTable.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("FFFFF7"), 
                HexColorConverter.FromString("FFF2BE"));
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FFFCD9"), 
                HexColorConverter.FromString("FFE78D"));
			// Color.FromArgb(192, Color.White) keeps white's RGB and sets alpha to 192 of 255,
			// about 75 percent opaque. Paired with Color.Transparent, this highlight runs from
			// that partial white to fully clear.
			buttonColorTable.TopBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(192,Color.White), 
				Color.Transparent);
			buttonColorTable.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FFD748"), 
                HexColorConverter.FromString("FFE793"));
			// Alpha 132 of 255 is roughly 52 percent opacity, a weaker highlight than the 192 used
			// on the top half. The black and silver palettes use 164 at this same spot.
			buttonColorTable.BottomBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(132, Color.White), 
				Color.Transparent);
            buttonColorTable.SplitBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("DBC374"), 
				HexColorConverter.FromString("DBC373"));
            buttonColorTable.SplitBorderLight = new LinearGradientColorTable(
				HexColorConverter.FromString("FFF0BF"), 
                HexColorConverter.FromString("FFF4D9"));
			buttonColorTable.ForeColor = HexColorConverter.FromString("15428B");
			// Hover and Active share this instance, following the same sharing rule as InActive
			// and Disabled above.
			_buttonTable[BtnState.Hover] = buttonColorTable;
			_buttonTable[BtnState.Active] = buttonColorTable;

			// Table for pressed and dropped-down. Its text color string differs from the hover
			// table's, and its bottom highlight starts from a parsed hex color rather than from a
			// translucent white built with Color.FromArgb.
			buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("5F7FB6"), 
				HexColorConverter.FromString("C4B9A8"));
			buttonColorTable.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("B1905D"), 
                HexColorConverter.FromString("FDAD11"));
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("F8B869"), 
				HexColorConverter.FromString("FDA361"));
			// Alpha 64 gives a top highlight about 25 percent opaque. Among the button highlights
			// only the checked table's 32 is fainter.
			buttonColorTable.TopBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(64, Color.White),
				Color.Transparent);
			buttonColorTable.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FB8A3C"), 
				HexColorConverter.FromString("FEBB60"));
			buttonColorTable.BottomBackgroundHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("FFDCA6"), 
				Color.Transparent);
			buttonColorTable.SplitBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("B07D4B"), 
				HexColorConverter.FromString("907853"));
			buttonColorTable.SplitBorderLight = new LinearGradientColorTable(
                HexColorConverter.FromString("FAC094"), 
				HexColorConverter.FromString("FFD9AC"));
			buttonColorTable.ForeColor = HexColorConverter.FromString("00156E");
			// Pressed and DroppedDown share this single instance.
			_buttonTable[BtnState.Pressed] = buttonColorTable;
			_buttonTable[BtnState.DroppedDown] = buttonColorTable;
            
			// Table for the checked state. It is the only button table whose split border pairs
			// are Color.Empty at both ends, and its inner border runs from a parsed color to
			// Color.Transparent.
			buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("CBB499"), 
				HexColorConverter.FromString("FFE47F"));
            buttonColorTable.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("EBD1B4"),
				Color.Transparent);
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FBDBB5"), 
				HexColorConverter.FromString("FEC778"));
			// Alpha 32 of 255, about 12.5 percent, is the weakest top highlight among the button
			// tables.
			buttonColorTable.TopBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(32, Color.White), 
				Color.Transparent);
			buttonColorTable.BottomBackground = new LinearGradientColorTable( 
				HexColorConverter.FromString("FEB456"), 
				HexColorConverter.FromString("FDEB9F"));
			buttonColorTable.BottomBackgroundHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("FDEB9F"), 
				Color.Transparent);
            buttonColorTable.SplitBorder = new LinearGradientColorTable(
				Color.Empty, 
				Color.Empty);
            buttonColorTable.SplitBorderLight = new LinearGradientColorTable(
				Color.Empty, 
				Color.Empty);
			buttonColorTable.ForeColor = HexColorConverter.FromString("00156E");
			// Checked is the only key that uses this table. In all, seven BtnState keys are filled
			// from four distinct tables; looking up any other BtnState value in this Hashtable
			// returns null.
			_buttonTable[BtnState.Checked] = buttonColorTable;
			#endregion

			#region TextBox scheme
			// Like the button table, the text box Hashtable is replaced rather than cleared.
			// References obtained earlier from the TextBox property keep the previous palette's
			// colors.
			_textBoxTable = new Hashtable();
			// Inactive, Disabled and Readonly share this instance, so a color change made through
			// any one of those keys shows under all three.
			Office2007TextBoxColorTable textboxColorTable = new Office2007TextBoxColorTable();
			textboxColorTable.BackColor = HexColorConverter.FromString("EAF2FB");
			textboxColorTable.ForeColor = HexColorConverter.FromString("567DB1");
			textboxColorTable.BorderColor = HexColorConverter.FromString("ABC1DE");
			_textBoxTable[TxtState.Inactive] = textboxColorTable;
			_textBoxTable[TxtState.Disabled] = textboxColorTable;
			_textBoxTable[TxtState.Readonly] = textboxColorTable;

			// Active and Hover share this table. It keeps the same text color string as the
			// inactive table and changes only the background and border strings.
			textboxColorTable = new Office2007TextBoxColorTable();
			textboxColorTable.BackColor = HexColorConverter.FromString("FFFFFF");
			textboxColorTable.ForeColor = HexColorConverter.FromString("567DB1");
			textboxColorTable.BorderColor = HexColorConverter.FromString("B3C7E1");
			_textBoxTable[TxtState.Active] = textboxColorTable;
			_textBoxTable[TxtState.Hover] = textboxColorTable;
			#endregion

			#region Bar scheme
			// Bar fields are assigned directly on the instance created in the constructor. No new
			// Office2007BarColorTable is built here, so anything holding the Bar reference sees
			// these values right away.
			Bar.ToolbarTopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("D7E6F9"), 
				HexColorConverter.FromString("C7DCF8"));
			Bar.ToolbarBottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("B3D0F5"),
				HexColorConverter.FromString("D7E5F7"));
			Bar.ToolbarBottomBorder = HexColorConverter.FromString("BAD4F7");
			// The popup toolbar background gets only a start color; its end is Color.Empty.
			Bar.PopupToolbarBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FAFAFA"), 
				Color.Empty);
			Bar.PopupToolbarBorder = HexColorConverter.FromString("868686");
			#endregion

			#region Menu scheme
			// Each menu gradient supplies only a start color, with Color.Empty as the end. The
			// menu values written here match the black palette string for string, so switching
			// between blue and black changes only the file tab blends and container borders below.
			Menu.BackColor = new LinearGradientColorTable(
				HexColorConverter.FromString("FAFAFA"),
				Color.Empty);
			Menu.Border = new LinearGradientColorTable(
				HexColorConverter.FromString("868686"), 
				Color.Empty);
			Menu.Side = new LinearGradientColorTable(
				HexColorConverter.FromString("E9EEEE"), 
				Color.Empty);
			Menu.SideBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("C5C5C5"), 
				Color.Empty);
			Menu.SideBorderLight = new LinearGradientColorTable(
				HexColorConverter.FromString("F5F5F5"), 
				Color.Empty);
			Menu.SideUnused = new LinearGradientColorTable(
				HexColorConverter.FromString("E5E5E5"), 
				Color.Empty);
            #region File tab
            // Clear runs before AddRange so that a repeat call, or a call after another scheme,
            // replaces the stops instead of appending a second set to the existing list.
            Menu.FileBackgroundBlend.Clear();
            // Each stop pairs a float position with a Color.FromArgb red, green, blue triple,
            // which is fully opaque because that overload sets alpha to 255.
            Menu.FileBackgroundBlend.AddRange(new BackgroundColorBlend[]{
                                        new BackgroundColorBlend(Color.FromArgb(215, 229, 247), 0f),
                                        new BackgroundColorBlend(Color.FromArgb(218, 231, 247), 4f),
                                        new BackgroundColorBlend(Color.FromArgb(207, 223, 243), 4f),
                                        new BackgroundColorBlend(Color.FromArgb(189, 211, 239), 1f)});
            // The file container borders use a named color and an RGB triple rather than hex
            // strings. Both are opaque.
            Menu.FileContainerBorder = Color.White;
            Menu.FileContainerBorderLight = Color.FromArgb(155, 175, 202);
			Menu.FileColumnOneBackground = HexColorConverter.FromString("FAFAFA");
			Menu.FileColumnOneBorder = HexColorConverter.FromString("C5C5C5");
			Menu.FileColumnTwoBackground = HexColorConverter.FromString("E9EAEE");
			// Same clear-then-add order as above. Of the four stops, the two middle ones share
			// position 0.4, so a stop closing the upper part and a stop opening the lower part sit
			// at the same point.
			Menu.FileBottomContainerBackgroundBlend.Clear();
            Menu.FileBottomContainerBackgroundBlend.AddRange(new BackgroundColorBlend[]{
                                        new BackgroundColorBlend(Color.FromArgb(189, 211, 239), 0f),
                                        new BackgroundColorBlend(Color.FromArgb(190, 212, 240), 0.4f),
                                        new BackgroundColorBlend(Color.FromArgb(176, 201, 234), 0.4f),
                                        new BackgroundColorBlend(Color.FromArgb(207, 224, 245), 1f)});
            #endregion
			#endregion

			#region DialogLauncher scheme
            // The dialog launcher's Default, Hover and Pressed state tables are written through,
            // not replaced. They must already exist when this runs, because this method never
            // creates them.
            DialogLauncher.Default.DialogLauncher = HexColorConverter.FromString("668EAF");
			DialogLauncher.Default.DialogLauncherShade = HexColorConverter.FromString("FFFFFF");
			DialogLauncher.Hover.DialogLauncher = HexColorConverter.FromString("668EAF");
			// Color.FromArgb(192, color) keeps the parsed color's RGB and replaces its alpha with
			// 192, so the hover and pressed shades are translucent. The default shade uses the
			// parsed value as is.
			DialogLauncher.Hover.DialogLauncherShade = Color.FromArgb(192, HexColorConverter.FromString("FFFFFF"));
			DialogLauncher.Hover.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FFFCDF"),
				HexColorConverter.FromString("FFEFA7"));
			DialogLauncher.Hover.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FFD975"),
				HexColorConverter.FromString("FFE398"));
			DialogLauncher.Hover.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("FFFFFB"),
				HexColorConverter.FromString("FFFBF2"));
			DialogLauncher.Hover.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("DBCE99"),
				HexColorConverter.FromString(""));
			DialogLauncher.Pressed.DialogLauncher = HexColorConverter.FromString("668EAF");
			DialogLauncher.Pressed.DialogLauncherShade = Color.FromArgb(192, HexColorConverter.FromString("FFFFFF"));
			// The pressed state repeats the launcher glyph color and the translucent shade of the
			// hover state; only its background and border gradients differ.
			DialogLauncher.Pressed.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("E8DEBD"),
				HexColorConverter.FromString("EAC68D"));
			DialogLauncher.Pressed.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FFA738"),
				HexColorConverter.FromString("FFCC4E"));
			DialogLauncher.Pressed.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("F0EAD4"),
				HexColorConverter.FromString("FFE391"));
			DialogLauncher.Pressed.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("9A8F63"),
				HexColorConverter.FromString("B0A472"));
			#endregion

			#region SystemButton Scheme
			// Unlike the dialog launcher tables, the SystemButton state tables are replaced by new
			// instances on every call. A color not assigned below therefore falls back to whatever
			// a new Office2007SystemButtonStateColorTable holds, not to the previous palette's
			// value.
			SystemButton.Default = new Office2007SystemButtonStateColorTable();
			// The default state gets only a foreground gradient and two shades. It receives no
			// background, highlight or border, unlike Hover and Pressed.
			SystemButton.Default.Foreground = new LinearGradientColorTable(
				HexColorConverter.FromString("798DA7"),
				HexColorConverter.FromString("8BA7CC"));
			SystemButton.Default.LightShade= HexColorConverter.FromString("F8F9FA");
			SystemButton.Default.DarkShade= HexColorConverter.FromString("656565");
			// Hover repeats the default state's foreground and shade strings and adds background,
			// highlight and border gradients.
			SystemButton.Hover = new Office2007SystemButtonStateColorTable();
			SystemButton.Hover.Foreground = new LinearGradientColorTable(
				HexColorConverter.FromString("798DA7"),
				HexColorConverter.FromString("8BA7CC"));
			SystemButton.Hover.LightShade= HexColorConverter.FromString("F8F9FA");
			SystemButton.Hover.DarkShade= HexColorConverter.FromString("656565");
			SystemButton.Hover.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("F5F8FE"),
				HexColorConverter.FromString("EAF2FF"));
			SystemButton.Hover.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("D2E4FE"),
				HexColorConverter.FromString("D1E2FB"));
			// Both highlights run from a parsed color to Color.Transparent, and in this state the
			// top and bottom highlights start from the same hex string.
			SystemButton.Hover.TopHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("FBFCFF"),
				Color.Transparent);
			SystemButton.Hover.BottomHighlight= new LinearGradientColorTable(
					HexColorConverter.FromString("FBFCFF"),
					Color.Transparent);
			SystemButton.Hover.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("C1D4EE"),
				HexColorConverter.FromString("AAC4E9"));
			SystemButton.Hover.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("FEFEFF"),
				HexColorConverter.FromString("E6F4FE"));
			// Pressed also repeats the default foreground and shades. It differs from hover only
			// in its backgrounds, highlights and borders.
			SystemButton.Pressed = new Office2007SystemButtonStateColorTable();
			SystemButton.Pressed.Foreground = new LinearGradientColorTable(
				HexColorConverter.FromString("798DA7"),
				HexColorConverter.FromString("8BA7CC"));
			SystemButton.Pressed.LightShade= HexColorConverter.FromString("F8F9FA");
			SystemButton.Pressed.DarkShade= HexColorConverter.FromString("656565");
			SystemButton.Pressed.TopBackground = new LinearGradientColorTable(
					HexColorConverter.FromString("BAD5F8"),
					HexColorConverter.FromString("9EC2ED"));
			SystemButton.Pressed.TopHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("B8CEE9"),
				Color.Transparent);
			SystemButton.Pressed.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("84B2E9"),
				HexColorConverter.FromString("AFD6F7"));
			SystemButton.Pressed.BottomHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("C6EAFD"),
				Color.Transparent);
			SystemButton.Pressed.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("A1BFE5"),
				HexColorConverter.FromString("B2CAE7"));
			SystemButton.Pressed.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("D3E6FF"),
				HexColorConverter.FromString("DCE9FB"));
			#endregion

			#region Form scheme
			// Form.Active and Form.Inactive are written in place. The active borders use
			// Color.FromArgb red, green, blue triples, while the inactive ones use parsed hex
			// strings.
			Form.Active.OuterBorder = Color.FromArgb(59, 90, 130);
			Form.Active.InnerBorder = Color.FromArgb(177, 198, 225);
			Form.Inactive.OuterBorder = HexColorConverter.FromString("97A5B7");
			Form.Inactive.InnerBorder = HexColorConverter.FromString("E6E5E5");
			// Each caption background is split into a top and a bottom gradient. In this palette
			// the caption text color is the same string for active and inactive forms.
			Form.Active.CaptionTopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("E3EBF6"), 
				HexColorConverter.FromString("D9E7F9"));
			Form.Active.CaptionBottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("CADEF7"), 
				HexColorConverter.FromString("E4EFFD"));
			Form.Active.CaptionText = HexColorConverter.FromString("3E6AAA");
			Form.Inactive.CaptionTopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("E3E7EC"), 
				HexColorConverter.FromString("DEE5ED"));
			Form.Inactive.CaptionBottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("D8E1EC"), 
				HexColorConverter.FromString("E3E8EF"));
			Form.Inactive.CaptionText = HexColorConverter.FromString("3E6AAA");
			// BackColor sits on the form table itself rather than on the Active or Inactive state,
			// so it does not change with activation.
			Form.BackColor = HexColorConverter.FromString("AFC9EB");
			#endregion

			#region Quick Access scheme
			// The quick access toolbar has three state tables, Active, Inactive and Standalone.
			// Each is written in place with a top and a bottom gradient and three border colors.
			QuickAccessToolbar.Active.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("C3DBFA"),
				HexColorConverter.FromString("A7C8F3"));
			QuickAccessToolbar.Active.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("9ABBE6"),
				HexColorConverter.FromString("C1D8F7"));
			QuickAccessToolbar.Active.OutterBorderColor = HexColorConverter.FromString("F1F9FE");
			QuickAccessToolbar.Active.MiddleBorderColor = HexColorConverter.FromString("9EB7D8");
			QuickAccessToolbar.Active.InnerBorderColor = HexColorConverter.FromString("D2E3F9");
			QuickAccessToolbar.Inactive.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("D5E0ED"), 
				HexColorConverter.FromString("C8D7EA"));
			QuickAccessToolbar.Inactive.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("C2D1E4"), 
				HexColorConverter.FromString("D4DEEC"));
			QuickAccessToolbar.Inactive.OutterBorderColor = HexColorConverter.FromString("E9ECEF");
			QuickAccessToolbar.Inactive.MiddleBorderColor = HexColorConverter.FromString("C7D2DF");
			QuickAccessToolbar.Inactive.InnerBorderColor = HexColorConverter.FromString("DBE2ED");
			// Standalone.TopBackground is built with the parameterless LinearGradientColorTable
			// constructor, so its ends hold whatever that constructor sets rather than a palette
			// color. The black palette does the same.
			QuickAccessToolbar.Standalone.TopBackground = new LinearGradientColorTable();
			QuickAccessToolbar.Standalone.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("B2CDED"), 
				HexColorConverter.FromString("AAC5EA"));
			QuickAccessToolbar.Standalone.OutterBorderColor = HexColorConverter.FromString("7EA1CD");
			// Standalone has no middle border color: it is set to Color.Empty, while its outer and
			// inner borders get parsed colors.
			QuickAccessToolbar.Standalone.MiddleBorderColor = Color.Empty;
			QuickAccessToolbar.Standalone.InnerBorderColor = HexColorConverter.FromString("DCE8F7");
			#endregion

			#region Tab scheme
			// TabControl.Default, Hover and Selected are replaced with new instances on each call.
			// References to these state tables read earlier stop reflecting the current palette.
			TabControl.Default = new Office2007TabItemStateColorTable();
			TabControl.Default.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("D9E7F9"), 
				HexColorConverter.FromString("B6D2F5"));
			TabControl.Default.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("7DAAE6"), 
				HexColorConverter.FromString("D8E7FA"));
			TabControl.Default.InnerBorder = HexColorConverter.FromString("F3F7FD");
			// The default tab uses its own outer border string. Hover and Selected share a
			// different one.
			TabControl.Default.OuterBorder = HexColorConverter.FromString("8DB2E3");
			TabControl.Default.ForeColor = HexColorConverter.FromString("15428B");
			TabControl.Hover = new Office2007TabItemStateColorTable();
			TabControl.Hover.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("DAE8FA"), 
				HexColorConverter.FromString("C0D9F6"));
			TabControl.Hover.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("CBDFF8"), 
				HexColorConverter.FromString("F3F7FD"));
			TabControl.Hover.InnerBorder = HexColorConverter.FromString("F3F7FD");
			// In this palette Hover and Selected have the same outer border and text color
			// strings; they differ only in their background gradients.
			TabControl.Hover.OuterBorder = HexColorConverter.FromString("567DB0");
			TabControl.Hover.ForeColor = HexColorConverter.FromString("15428B");
			TabControl.Selected = new Office2007TabItemStateColorTable();
			TabControl.Selected.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("E3EFFF"), 
				HexColorConverter.FromString("D7E8FF"));
			TabControl.Selected.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("CBDFF8"), 
				HexColorConverter.FromString("EEF4FD"));
			TabControl.Selected.InnerBorder = HexColorConverter.FromString("F3F7FD");
			TabControl.Selected.OuterBorder = HexColorConverter.FromString("567DB0");
			TabControl.Selected.ForeColor = HexColorConverter.FromString("15428B");
			// The tab strip background, the tab panel background and the panel border belong to
			// the TabControl table itself rather than to a per-state table, so they are assigned
			// without creating anything.
			TabControl.TabBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("E3EFFF"),
				HexColorConverter.FromString("B0D2FF"));
			TabControl.TabPanelBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FDFDFE"), 
				HexColorConverter.FromString("9DBCE3")); 
			TabControl.TabPanelBorder = HexColorConverter.FromString("92A5C7");
			#endregion
		}

		/// <summary>
		/// Applies the black scheme.
		/// </summary>
		internal void ApplyBlackScheme()
		{
			#region Button scheme
			// Black rebuilds the button Hashtable the same way as blue, with the same seven keys
			// mapped onto four shared tables. Only the colors differ, so lookups by BtnState
			// behave the same whichever palette is active.
			_buttonTable = new Hashtable();
			// Every button table built in this region carries the same values as those in
			// ApplySilverScheme. A change meant for both palettes must be made in both methods.
			Office2007ButtonColorTable buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("ECF0F5"), 
				HexColorConverter.FromString("E4E9EF"));
			buttonColorTable.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("DAE0E7"), 
				HexColorConverter.FromString("EFF2F6"));
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("B7B7B7"),
				HexColorConverter.FromString("B7B7B7"));
			buttonColorTable.ForeColor = HexColorConverter.FromString("000000");
			_buttonTable[BtnState.InActive] = buttonColorTable;
			_buttonTable[BtnState.Disabled] = buttonColorTable;

			buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("DDCF9B"), 
				HexColorConverter.FromString("C0A776"));
			buttonColorTable.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("FFFFF7"), 
				HexColorConverter.FromString("FFF796"));
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FFFCD9"), 
				HexColorConverter.FromString("FFE78D"));
			buttonColorTable.TopBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(192, Color.White),
				Color.Transparent);
			buttonColorTable.BottomBackground = new LinearGradientColorTable( 
				HexColorConverter.FromString("FFD748"), 
				HexColorConverter.FromString("FFE793"));
			// Alpha 164 of 255 is about 64 percent opacity, stronger than the blue palette's 132
			// at this position.
			buttonColorTable.BottomBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(164, Color.White), 
				Color.Transparent);
			buttonColorTable.SplitBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("DBC374"), 
				HexColorConverter.FromString("C8BB8C"));
			buttonColorTable.SplitBorderLight = new LinearGradientColorTable(
				HexColorConverter.FromString("FFF0BF"),
				HexColorConverter.FromString("FFF6DF"));
			buttonColorTable.ForeColor = HexColorConverter.FromString("15428B");
			_buttonTable[BtnState.Hover] = buttonColorTable;
			_buttonTable[BtnState.Active] = buttonColorTable;

			buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("8B7654"), 
				HexColorConverter.FromString("C4B9A8"));
			buttonColorTable.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("E9A861"), 
				HexColorConverter.FromString("FDAD11"));
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("F8B56A"), 
				HexColorConverter.FromString("FCA060"));
			buttonColorTable.TopBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(64, Color.White),
				Color.Transparent);
			buttonColorTable.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FB8A3C"), 
				HexColorConverter.FromString("FEBD62"));
			buttonColorTable.BottomBackgroundHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("FFE0AF"), 
				Color.Transparent);
			buttonColorTable.SplitBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("B07D4B"), 
				HexColorConverter.FromString("907853"));
			buttonColorTable.SplitBorderLight = new LinearGradientColorTable(
				HexColorConverter.FromString("FAC094"), 
				HexColorConverter.FromString("FFD9AC"));
			buttonColorTable.ForeColor = HexColorConverter.FromString("00156E");
			_buttonTable[BtnState.Pressed] = buttonColorTable;
			_buttonTable[BtnState.DroppedDown] = buttonColorTable;

			buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("9F7559"), 
				HexColorConverter.FromString("FFCF2D"));
			buttonColorTable.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("EBD1B4"),
				Color.Transparent);
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FBDBB5"), 
				HexColorConverter.FromString("FEC778"));
			buttonColorTable.TopBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(32, Color.White),
				Color.Transparent);
			buttonColorTable.BottomBackground = new LinearGradientColorTable( 
				HexColorConverter.FromString("FEB456"), 
				HexColorConverter.FromString("FDEB9F"));
			buttonColorTable.BottomBackgroundHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("FFF59F"), 
				Color.Transparent);
			buttonColorTable.SplitBorder = new LinearGradientColorTable(
				Color.Empty,
				Color.Empty);
			buttonColorTable.SplitBorderLight = new LinearGradientColorTable(
				Color.Empty,
				Color.Empty);
			buttonColorTable.ForeColor = HexColorConverter.FromString("00156E");
			_buttonTable[BtnState.Checked] = buttonColorTable;
			#endregion

			#region TextBox Scheme
			// The black text box tables are again a replaced Hashtable with three keys on one
			// shared table and two on the other.
			_textBoxTable = new Hashtable();
			Office2007TextBoxColorTable textboxColorTable = new Office2007TextBoxColorTable();
			textboxColorTable.BackColor = HexColorConverter.FromString("E8E8E8");
			textboxColorTable.BorderColor = HexColorConverter.FromString("898989"); 
			textboxColorTable.ForeColor = HexColorConverter.FromString("7C7C7C");
			_textBoxTable[TxtState.Inactive] = textboxColorTable;
			_textBoxTable[TxtState.Disabled] = textboxColorTable;
			_textBoxTable[TxtState.Readonly] = textboxColorTable;

			// The active and hover table keeps the blue palette's text color string and reuses the
			// inactive table's border string.
			textboxColorTable = new Office2007TextBoxColorTable();
			textboxColorTable.BackColor = HexColorConverter.FromString("FFFFFF");
			textboxColorTable.ForeColor = HexColorConverter.FromString("567DB1");
			textboxColorTable.BorderColor = HexColorConverter.FromString("898989");
			_textBoxTable[TxtState.Active] = textboxColorTable;
			_textBoxTable[TxtState.Hover] = textboxColorTable;
			#endregion

			#region RibbonControl scheme
			// Black is the only one of the three schemes that replaces RibbonControl with a new
			// instance and fills it. The blue and silver methods never write it, so a later blue
			// or silver call leaves these ribbon colors in place, and a RibbonControl reference
			// read before this line no longer reflects the table.
			RibbonControl = new Office2007RibbonColorTable();
			// The tabs background and the outer border each use the same string at both ends, so
			// each paints as a single color.
			RibbonControl.TabsBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("535353"), 
				HexColorConverter.FromString("535353"));
			RibbonControl.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("D7DADF"), 
				HexColorConverter.FromString("3A3A3A"));
			RibbonControl.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("BEBEBE"), 
				HexColorConverter.FromString("BEBEBE"));
			// The tab divider and its light companion are plain colors rather than gradients.
			RibbonControl.TabDividerBorder = HexColorConverter.FromString("414141");
			RibbonControl.TabDividerBorderLight = HexColorConverter.FromString("666666");
			RibbonControl.PanelTopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("D7DBE0"), 
				HexColorConverter.FromString("C1C6CF"));
			RibbonControl.PanelBottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("B4BBC5"), 
				HexColorConverter.FromString("EBEBEB"));
			#endregion

			#region ItemGroup scheme
			// Among the three schemes, only this method writes ItemGroup. Blue and silver leave
			// the values set here, or the constructor's values, untouched.
			ItemGroup.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("D6DEDF"),
				HexColorConverter.FromString("DBE2E4"));
			ItemGroup.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("D3D8DA"), 
				HexColorConverter.FromString("E0E5E7"));
			ItemGroup.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("DFE6E6"), 
				HexColorConverter.FromString("EDF0F1"));
			ItemGroup.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("ADB7BB"), 
				HexColorConverter.FromString("8C959A"));
			// The dividers take the parsed color's RGB with alpha 196, about 77 percent, and 128,
			// about 50 percent, so both dividers are partly see-through.
			ItemGroup.ItemGroupDividerDark = Color.FromArgb(196, HexColorConverter.FromString("CECECE"));
			ItemGroup.ItemGroupDividerLight = Color.FromArgb(128, HexColorConverter.FromString("FFFFFF"));
			#endregion

			#region Bar scheme
			// The bar fields are written in place, exactly as in blue. The popup toolbar
			// background keeps the same start string as blue, while its border gets its own
			// string.
			Bar.ToolbarTopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("333333"), 
				HexColorConverter.FromString("3B3E46"));
			Bar.ToolbarBottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("2F3030"), 
				HexColorConverter.FromString("454545"));
			Bar.ToolbarBottomBorder = HexColorConverter.FromString("4C4C4C");
			Bar.PopupToolbarBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FAFAFA"), 
				Color.Empty);
			Bar.PopupToolbarBorder = HexColorConverter.FromString("2F2F2F");
			#endregion

			#region Menu scheme
			// The menu values here repeat the blue palette string for string; only the file tab
			// blends and container borders below differ.
			Menu.BackColor = new LinearGradientColorTable(
				HexColorConverter.FromString("FAFAFA"), 
				Color.Empty);
			Menu.Border = new LinearGradientColorTable(
				HexColorConverter.FromString("868686"),
				Color.Empty);
			Menu.Side = new LinearGradientColorTable(
				HexColorConverter.FromString("E9EEEE"), 
				Color.Empty);
			Menu.SideBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("C5C5C5"), 
				Color.Empty);
			Menu.SideBorderLight = new LinearGradientColorTable(
				HexColorConverter.FromString("F5F5F5"), 
				Color.Empty);
			Menu.SideUnused = new LinearGradientColorTable(
				HexColorConverter.FromString("E5E5E5"), 
				Color.Empty);
            #region File tab
            // The black file background blend has only two stops, at 0 and 1, both parsed from
            // hex. Because Clear runs first, the four blue stops do not survive a switch to black.
            Menu.FileBackgroundBlend.Clear();
            Menu.FileBackgroundBlend.AddRange(new BackgroundColorBlend[]{
                                        new BackgroundColorBlend(HexColorConverter.FromString("515050"), 0f),
                                        new BackgroundColorBlend(HexColorConverter.FromString("4E4E4F"), 1f)});
            // Both file container borders use the same parsed string, so the light and regular
            // container edges match in this palette.
            Menu.FileContainerBorder = HexColorConverter.FromString("6B6C71");
            Menu.FileContainerBorderLight = HexColorConverter.FromString("6B6C71");
			Menu.FileColumnOneBackground = HexColorConverter.FromString("FAFAFA");
			Menu.FileColumnOneBorder = HexColorConverter.FromString("C5C5C5");
			Menu.FileColumnTwoBackground = HexColorConverter.FromString("E9EAEE");
			// The bottom container blend keeps the blue palette's four-stop layout, including the
			// pair at 0.4, but parses its colors from hex strings.
			Menu.FileBottomContainerBackgroundBlend.Clear();
            Menu.FileBottomContainerBackgroundBlend.AddRange(new BackgroundColorBlend[]{
                                        new BackgroundColorBlend(HexColorConverter.FromString("434652"), 0f),
                                        new BackgroundColorBlend(HexColorConverter.FromString("3C404A"), 0.4f),
                                        new BackgroundColorBlend(HexColorConverter.FromString("2F2F2F"), 0.4f),
                                        new BackgroundColorBlend(HexColorConverter.FromString("404040"), 1f)});
            #endregion
			#endregion

			#region DialogLauncher scheme
			// The dialog launcher's hover and pressed backgrounds and borders repeat the blue
			// palette's strings; only the glyph and shade colors change. Unlike blue, the hover
			// and pressed shades here use the parsed color without an alpha override.
			DialogLauncher.Default.DialogLauncher = HexColorConverter.FromString("656870");
			DialogLauncher.Default.DialogLauncherShade = HexColorConverter.FromString("EBEBEB");
			DialogLauncher.Hover.DialogLauncher = HexColorConverter.FromString("656870");
			DialogLauncher.Hover.DialogLauncherShade = HexColorConverter.FromString("EBEBEB");
			DialogLauncher.Hover.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FFFCDF"),
				HexColorConverter.FromString("FFEFA7"));
			DialogLauncher.Hover.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FFD975"),
				HexColorConverter.FromString("FFE398"));
			DialogLauncher.Hover.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("FFFFFB"),
				HexColorConverter.FromString("FFFBF2"));
			DialogLauncher.Hover.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("DBCE99"),
				HexColorConverter.FromString(""));
			DialogLauncher.Pressed.DialogLauncher = HexColorConverter.FromString("656870");
			DialogLauncher.Pressed.DialogLauncherShade = HexColorConverter.FromString("EBEBEB");
			DialogLauncher.Pressed.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("E8DEBD"),
				HexColorConverter.FromString("EAC68D"));
			DialogLauncher.Pressed.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FFA738"),
				HexColorConverter.FromString("FFCC4E"));
			DialogLauncher.Pressed.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("F0EAD4"),
				HexColorConverter.FromString("FFE391"));
			DialogLauncher.Pressed.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("9A8F63"),
				HexColorConverter.FromString("B0A472"));
			#endregion

			#region SystemButton Scheme
			// As in blue, each SystemButton state is a fresh instance. Here the hover and pressed
			// foregrounds and shades differ from the default ones, whereas blue reused the same
			// strings for all three states.
			SystemButton.Default = new Office2007SystemButtonStateColorTable();
			SystemButton.Default.Foreground = new LinearGradientColorTable(
				HexColorConverter.FromString("848C95"),
				HexColorConverter.FromString("9FA9B7"));
			SystemButton.Default.LightShade= HexColorConverter.FromString("9FA9B7");
			SystemButton.Default.DarkShade= HexColorConverter.FromString("818080");
			SystemButton.Hover = new Office2007SystemButtonStateColorTable();
			SystemButton.Hover.Foreground = new LinearGradientColorTable(
				HexColorConverter.FromString("363535"),
				HexColorConverter.FromString("4F5763"));
			SystemButton.Hover.LightShade= HexColorConverter.FromString("9BA1A8");
			SystemButton.Hover.DarkShade= HexColorConverter.FromString("454C56");
			SystemButton.Hover.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("B1B8C1"), 
				HexColorConverter.FromString("8894A1"));
			SystemButton.Hover.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("687585"), 
				HexColorConverter.FromString("9DB1C1"));
			SystemButton.Hover.TopHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("CDD3DA"),
				Color.Transparent);
			SystemButton.Hover.BottomHighlight= new LinearGradientColorTable(
				HexColorConverter.FromString("B5DDF4"),
				Color.Transparent);
			SystemButton.Hover.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("57606D"), 
				HexColorConverter.FromString("5C6269"));
			SystemButton.Hover.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("CDD3DA"), 
				HexColorConverter.FromString("DADFE3"));
			SystemButton.Pressed = new Office2007SystemButtonStateColorTable();
			SystemButton.Pressed.Foreground = new LinearGradientColorTable(
				HexColorConverter.FromString("6D6C6C"),
				HexColorConverter.FromString("8B96A4"));
			SystemButton.Pressed.LightShade= HexColorConverter.FromString("7F8894");
			SystemButton.Pressed.DarkShade= HexColorConverter.FromString("6D6C6C");
			// The pressed top and bottom backgrounds are separate two-color gradients, and each
			// highlight runs to Color.Transparent, as in the hover state.
			SystemButton.Pressed.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("373737"), 
				HexColorConverter.FromString("2B2B2B"));
			SystemButton.Pressed.TopHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("686868"),
				Color.Transparent);
			SystemButton.Pressed.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("000000"), 
				HexColorConverter.FromString("07090B"));
			SystemButton.Pressed.BottomHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("516982"),
				Color.Transparent);
			SystemButton.Pressed.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("222429"), 
				HexColorConverter.FromString("191919"));
			SystemButton.Pressed.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("464646"), 
				HexColorConverter.FromString("333333"));
			#endregion

			#region Form scheme
			// Unlike blue, every form border here is parsed from a hex string. The active and
			// inactive captions again share one text color string.
			Form.Active.OuterBorder = HexColorConverter.FromString("2F2F2F");
			Form.Active.InnerBorder = HexColorConverter.FromString("818081");
			Form.Inactive.OuterBorder = HexColorConverter.FromString("929292");
			Form.Inactive.InnerBorder = HexColorConverter.FromString("9F9F9F");
			Form.Active.CaptionTopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("434752"),
				HexColorConverter.FromString("3A3D45"));
			Form.Active.CaptionBottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("2F3030"), 
				HexColorConverter.FromString("3E3E3E"));
			Form.Active.CaptionText = HexColorConverter.FromString("AED1FF");
			Form.Inactive.CaptionTopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("9B9DA2"), 
				HexColorConverter.FromString("97989C"));
			Form.Inactive.CaptionBottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("929292"), 
				HexColorConverter.FromString("9E9E9E"));
			Form.Inactive.CaptionText = HexColorConverter.FromString("AED1FF");
			// The form-level back color is a single parsed color, independent of activation.
			Form.BackColor = HexColorConverter.FromString("7D7D7D");
			#endregion

			#region Quick Access scheme
			// The quick access tables are written in place, in the same Active, Inactive and
			// Standalone layout as blue.
			QuickAccessToolbar.Active.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("C7C6C7"), 
				HexColorConverter.FromString("B0B0B0"));
			QuickAccessToolbar.Active.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("9A9B9B"), 
				HexColorConverter.FromString("464E59"));
			QuickAccessToolbar.Active.OutterBorderColor = HexColorConverter.FromString("494949");
			QuickAccessToolbar.Active.MiddleBorderColor = HexColorConverter.FromString("818081");
			QuickAccessToolbar.Active.InnerBorderColor = HexColorConverter.FromString("");
			QuickAccessToolbar.Inactive.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("D6D6D6"), 
				HexColorConverter.FromString("CCCCCC"));
			QuickAccessToolbar.Inactive.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("C2C3C3"),
				HexColorConverter.FromString("9CA0A5"));
			QuickAccessToolbar.Inactive.OutterBorderColor = HexColorConverter.FromString("9E9E9E");
			QuickAccessToolbar.Inactive.MiddleBorderColor = HexColorConverter.FromString("D0D1D1");
			QuickAccessToolbar.Inactive.InnerBorderColor = HexColorConverter.FromString("");
			// The Standalone top background again uses the parameterless gradient constructor and
			// its middle border is Color.Empty, matching the blue layout with different colors.
			QuickAccessToolbar.Standalone.TopBackground = new LinearGradientColorTable();
			QuickAccessToolbar.Standalone.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("8D9093"), 
				HexColorConverter.FromString("858789"));
			QuickAccessToolbar.Standalone.OutterBorderColor = HexColorConverter.FromString("5D6064");
			QuickAccessToolbar.Standalone.MiddleBorderColor = Color.Empty;
			QuickAccessToolbar.Standalone.InnerBorderColor = HexColorConverter.FromString("CBCCCE");
			#endregion

			#region Tab scheme
			// New tab state instances again. In this palette each state gets its own text color
			// string, whereas blue shares one string across all three states.
			TabControl.Default = new Office2007TabItemStateColorTable();
			TabControl.Default.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("D8DCE2"),
				HexColorConverter.FromString("B4BDC7"));
			TabControl.Default.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("D4D9DF"), 
				HexColorConverter.FromString("EBEBEB"));
			TabControl.Default.InnerBorder = HexColorConverter.FromString("EBEBEB");
			TabControl.Default.OuterBorder = HexColorConverter.FromString("AEB0B4");
			TabControl.Default.ForeColor = HexColorConverter.FromString("303030");
			TabControl.Hover = new Office2007TabItemStateColorTable();
			TabControl.Hover.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("BAC1CC"), 
				HexColorConverter.FromString("F5F6F7"));
			TabControl.Hover.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("F5F6F7"), 
				HexColorConverter.FromString("FFFFFF"));
			TabControl.Hover.InnerBorder = HexColorConverter.FromString("EBEBEB");
			TabControl.Hover.OuterBorder = HexColorConverter.FromString("464646");
			TabControl.Hover.ForeColor = HexColorConverter.FromString("363636");
			TabControl.Selected = new Office2007TabItemStateColorTable();
			TabControl.Selected.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("F7F7F7"), 
				HexColorConverter.FromString("BAC1CC"));
			TabControl.Selected.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("DCE0E5"), 
				HexColorConverter.FromString("F7F7F7"));
			TabControl.Selected.InnerBorder = HexColorConverter.FromString("EBEBEB");
			TabControl.Selected.OuterBorder = HexColorConverter.FromString("464646");
			TabControl.Selected.ForeColor = HexColorConverter.FromString("272727");
			// The tab strip and panel colors are written on the TabControl table itself, as in
			// blue.
			TabControl.TabBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FDFDFD"), 
				HexColorConverter.FromString("C3C3C3"));
			TabControl.TabPanelBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("F7F7F7"), 
				HexColorConverter.FromString("C3C3C3"));
			TabControl.TabPanelBorder = HexColorConverter.FromString("464646");
			#endregion
		}

		/// <summary>
		/// Applies the silver scheme.
		/// </summary>
		internal void ApplySilverScheme()
		{
			#region Button scheme
			// Silver rebuilds only the button and text box tables. Bar, Menu, DialogLauncher,
			// SystemButton, Form, QuickAccessToolbar, TabControl, RibbonControl and ItemGroup keep
			// whatever the last blue or black call, or the constructor, left in them, so calling
			// silver right after construction pairs silver buttons with blue colors everywhere
			// else.
			_buttonTable = new Hashtable();
			// Every button color below matches ApplyBlackScheme value for value, including how the
			// four tables are shared across seven BtnState keys.
			Office2007ButtonColorTable buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("ECF0F5"), 
				HexColorConverter.FromString("E4E9EF"));
			buttonColorTable.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("DAE0E7"), 
				HexColorConverter.FromString("EFF2F6"));
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("B7B7B7"),
				HexColorConverter.FromString("B7B7B7"));
			buttonColorTable.ForeColor = HexColorConverter.FromString("000000");
			_buttonTable[BtnState.InActive] = buttonColorTable;
			_buttonTable[BtnState.Disabled] = buttonColorTable;
			
			buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("DDCF9B"), 
				HexColorConverter.FromString("C0A776"));
			buttonColorTable.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("FFFFF7"), 
				HexColorConverter.FromString("FFF796"));
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FFFCD9"), 
				HexColorConverter.FromString("FFE78D"));
			buttonColorTable.TopBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(192, Color.White),
				Color.Transparent);
			buttonColorTable.BottomBackground = new LinearGradientColorTable( 
				HexColorConverter.FromString("FFD748"), 
				HexColorConverter.FromString("FFE793"));
			buttonColorTable.BottomBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(164, Color.White), 
				Color.Transparent);
			buttonColorTable.SplitBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("DBC374"), 
				HexColorConverter.FromString("C8BB8C"));
			buttonColorTable.SplitBorderLight = new LinearGradientColorTable(
				HexColorConverter.FromString("FFF0BF"),
				HexColorConverter.FromString("FFF6DF"));
			buttonColorTable.ForeColor = HexColorConverter.FromString("15428B");
			_buttonTable[BtnState.Hover] = buttonColorTable;
			_buttonTable[BtnState.Active] = buttonColorTable;

			buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("8B7654"), 
				HexColorConverter.FromString("C4B9A8"));
			buttonColorTable.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("E9A861"), 
				HexColorConverter.FromString("FDAD11"));
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("F8B56A"), 
				HexColorConverter.FromString("FCA060"));
			buttonColorTable.TopBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(64, Color.White),
				Color.Transparent);
			buttonColorTable.BottomBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FB8A3C"), 
				HexColorConverter.FromString("FEBD62"));
			buttonColorTable.BottomBackgroundHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("FFE0AF"), 
				Color.Transparent);
			buttonColorTable.SplitBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("B07D4B"), 
				HexColorConverter.FromString("907853"));
			buttonColorTable.SplitBorderLight = new LinearGradientColorTable(
				HexColorConverter.FromString("FAC094"), 
				HexColorConverter.FromString("FFD9AC"));
			buttonColorTable.ForeColor = HexColorConverter.FromString("00156E");
			_buttonTable[BtnState.Pressed] = buttonColorTable;
			_buttonTable[BtnState.DroppedDown] = buttonColorTable;

			buttonColorTable = new Office2007ButtonColorTable();
			buttonColorTable.OuterBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("9F7559"), 
				HexColorConverter.FromString("FFCF2D"));
			buttonColorTable.InnerBorder = new LinearGradientColorTable(
				HexColorConverter.FromString("EBD1B4"),
				Color.Transparent);
			buttonColorTable.TopBackground = new LinearGradientColorTable(
				HexColorConverter.FromString("FBDBB5"), 
				HexColorConverter.FromString("FEC778"));
			buttonColorTable.TopBackgroundHighlight = new LinearGradientColorTable(
				Color.FromArgb(32, Color.White),
				Color.Transparent);
			buttonColorTable.BottomBackground = new LinearGradientColorTable( 
				HexColorConverter.FromString("FEB456"), 
				HexColorConverter.FromString("FDEB9F"));
			buttonColorTable.BottomBackgroundHighlight = new LinearGradientColorTable(
				HexColorConverter.FromString("FFF59F"), 
				Color.Transparent);
			buttonColorTable.SplitBorder = new LinearGradientColorTable(
				Color.Empty,
				Color.Empty);
			buttonColorTable.SplitBorderLight = new LinearGradientColorTable(
				Color.Empty,
				Color.Empty);
			buttonColorTable.ForeColor = HexColorConverter.FromString("00156E");
			_buttonTable[BtnState.Checked] = buttonColorTable;
			#endregion

			#region TextBox Scheme
			// The silver text boxes differ from black: both tables use the same text color string,
			// and the borders and the inactive background have their own strings.
			_textBoxTable = new Hashtable();
			Office2007TextBoxColorTable textboxColorTable = new Office2007TextBoxColorTable();
			textboxColorTable.BackColor = HexColorConverter.FromString("E8EAEC");
			textboxColorTable.BorderColor = HexColorConverter.FromString("A9B1B8"); 
			textboxColorTable.ForeColor = HexColorConverter.FromString("000000");
			_textBoxTable[TxtState.Inactive] = textboxColorTable;
			_textBoxTable[TxtState.Disabled] = textboxColorTable;
			_textBoxTable[TxtState.Readonly] = textboxColorTable;

			textboxColorTable = new Office2007TextBoxColorTable();
			textboxColorTable.BackColor = HexColorConverter.FromString("FFFFFF");
			textboxColorTable.BorderColor = HexColorConverter.FromString("A4A4A4");
			textboxColorTable.ForeColor = HexColorConverter.FromString("000000");
			// Active and Hover share this instance. Nothing is written after it, so the method
			// ends with all other tables untouched.
			_textBoxTable[TxtState.Active] = textboxColorTable;
			_textBoxTable[TxtState.Hover] = textboxColorTable;
			#endregion
		}
		#endregion

		#region Properties
			/// <summary>
			/// Gets the button tables.
			/// </summary>
			public Hashtable Button
			{
				// Returns whichever Hashtable the most recent scheme call created. Keys are
				// BtnState values and values are Office2007ButtonColorTable objects, so callers
				// cast what a lookup returns, and a key no scheme stored yields null.
				get
				{
					return _buttonTable;
				}
			}

			/// <summary>
			/// Gets the text box tables.
			/// </summary>
			public Hashtable TextBox
			{
				// Returns the text box Hashtable from the last scheme call. It holds five TxtState
				// keys mapped onto two Office2007TextBoxColorTable instances, and a key no scheme
				// stored yields null.
				get
				{
					return _textBoxTable;
				}
			}

			/// <summary>
			/// Gets the tab group color tables.
			/// </summary>
			public Office2007RibbonTabGroupColorTableCollection RibbonTabGroupColors
			{
				// This is the collection created in the constructor. No scheme method writes into
				// it or replaces it, so its contents depend only on the collection's own
				// initialization and on what callers change.
				get
				{
					return _ribbonTabGroupColors;
				}
			}

			/// <summary>
			/// Gets the tab item color tables.
			/// </summary>
			public Office2007RibbonTabItemColorTableCollection RibbonTabItemColors
			{
				// Like the group collection, this item collection is the constructor's instance
				// and is not touched by any scheme method.
				get
				{
					return _ribbonTabItemColors;
				}
			}
		#endregion
	}
}
