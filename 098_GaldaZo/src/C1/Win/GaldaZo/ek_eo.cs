/*
 * Defines three button color themes, Office2010BlueTheme, Office2010SilverTheme and
 * Office2010BlackTheme, each a ButtonStyleBase subclass whose overrides supply fixed colors and
 * nothing else. The Populate* overrides fill dictionaries passed in by their caller, keyed by
 * ColorSlot or ButtonState, with one ButtonAppearance or ButtonColors entry per key. Single-value
 * properties give fixed colors for back, border, text, thumb, track and glyph drawing, and two
 * factory methods build a new brush on every call. The three classes have the same members, branch
 * order and gradient stop positions, and differ mainly in their color values.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace C1.Win.GaldaZo
{
	#region Office2010Blue
	/// <summary>
	/// Blue variant; every member returns or builds values from constants, so an instance holds no
	/// state of its own and gives the same colors each time it is asked.
	/// </summary>
	internal class Office2010BlueTheme : ButtonStyleBase
	{
		/// <summary>
		/// Reports which VisualStyle member this theme stands for, so code holding a
		/// ButtonStyleBase can tell the themes apart without a type check.
		/// </summary>
		public override VisualStyle Style
		{
			get
			{
				return VisualStyle.Office2010Blue;
			}
		}
		/// <summary>
		/// Fills the four ColorSlot keys through the indexer, which adds a missing key and
		/// overwrites an existing one, so calling this twice leaves the same four entries. Each
		/// ButtonColors gets three colors; Primary, Secondary and Highlight start with Color.Black,
		/// while Accent uses a theme color in that position.
		/// </summary>
		protected override void PopulateSlotColors(Dictionary<ButtonStyleBase.ColorSlot, ButtonStyleBase.ButtonColors> state)
		{
			state[ColorSlot.Primary] = new ButtonColors(Color.Black, OpaqueColor(15397631), OpaqueColor(11782097));
			state[ColorSlot.Secondary] = new ButtonColors(Color.Black, OpaqueColor(16645631), OpaqueColor(11782097));
			state[ColorSlot.Highlight] = new ButtonColors(Color.Black, OpaqueColor(15592943), OpaqueColor(11782097));
			state[ColorSlot.Accent] = new ButtonColors(OpaqueColor(12040119), OpaqueColor(15724525), OpaqueColor(11647958));
		}
		/// <summary>
		/// Normal and Hover use the six-color ButtonAppearance constructor; Disabled, Focused and
		/// Checked use the overload that takes a gradient color array plus a matching positions
		/// array. Pressed passes PlaceholderColor for all six arguments.
		/// </summary>
		protected override void PopulateNormalButtons(Dictionary<ButtonStyleBase.ButtonState, ButtonStyleBase.ButtonAppearance> state)
		{
			state[ButtonStyleBase.ButtonState.Normal] = new ButtonAppearance(Color.Empty, Color.Empty, OpaqueColor(12040119), OpaqueColor(15592941), OpaqueColor(9276813), Color.Empty);
			state[ButtonStyleBase.ButtonState.Hover] = new ButtonAppearance(OpaqueColor(11782113), Color.Empty, OpaqueColor(5668273), Color.Empty, OpaqueColor(5002076), OpaqueColor(15397627));
			state[ButtonStyleBase.ButtonState.Pressed] = new ButtonAppearance(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor);
			state[ButtonStyleBase.ButtonState.Disabled] = new ButtonAppearance(OpaqueColor(11519199), Color.Empty, OpaqueColor(5668273), OpaqueColor(16775371), OpaqueColor(5002076), new Color[] { OpaqueColor(15003902), OpaqueColor(13623283), OpaqueColor(13623283), OpaqueColor(15266301) }, new float[] { 0, .38f, .42f, 1 });
			// Color.FromArgb(96, Color.White) keeps white's RGB and sets alpha to 96 of 255, about
			// 38% opaque, so whatever is drawn beneath shows through.
			state[ButtonStyleBase.ButtonState.Focused] = new ButtonAppearance(OpaqueColor(14405273), Color.FromArgb(96, Color.White), OpaqueColor(5668273), OpaqueColor(16775371), OpaqueColor(5002076), new Color[] { OpaqueColor(16776418), OpaqueColor(16771222), OpaqueColor(16767349), OpaqueColor(16770981) }, new float[] { 0, .38f, .42f, 1 });
			// Six colors pair with six positions; the counts must match index for index. On a 100
			// px span the stops fall at 0, 5, 12, 45, 55 and 100 px, giving two thin bands at the
			// top and a 10 px transition around the middle.
			state[ButtonStyleBase.ButtonState.Checked] = new ButtonAppearance(OpaqueColor(11642226), Color.FromArgb(96, Color.White), OpaqueColor(5668273), OpaqueColor(16775371), OpaqueColor(5002076), new Color[] { OpaqueColor(12630437), OpaqueColor(14734514), OpaqueColor(15392959), OpaqueColor(15711607), OpaqueColor(251635768), OpaqueColor(16766038) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
		}
		/// <summary>
		/// The buttonType argument is not read, so every button type receives this same table of
		/// six states.
		/// </summary>
		protected override void PopulateButtons(Dictionary<ButtonStyleBase.ButtonState, ButtonStyleBase.ButtonAppearance> stateSpin, ButtonType buttonType)
		{
			// Stops {0, .38, .42, 1} put the first color at the start and the last at the end; the
			// 4% gap between .38 and .42 makes a sharp change near the middle, e.g. between 38 and
			// 42 px on a 100 px button. Alpha here is 92, not the 96 used in the other entries.
			stateSpin[ButtonStyleBase.ButtonState.Normal] = new ButtonAppearance(OpaqueColor(10073804), Color.FromArgb(92, Color.White), OpaqueColor(7765425), OpaqueColor(14540253), OpaqueColor(10329501), new Color[] { OpaqueColor(13163502), OpaqueColor(13229558), OpaqueColor(12374249), OpaqueColor(13689335) }, new float[] { 0, .38f, .42f, 1 });
			stateSpin[ButtonStyleBase.ButtonState.Hover] = new ButtonAppearance(OpaqueColor(10073819), Color.Empty, OpaqueColor(5668273), Color.Empty, OpaqueColor(1393291), new Color[] { OpaqueColor(13163502), OpaqueColor(13229558), OpaqueColor(12374249), OpaqueColor(13689335) }, new float[] { 0, .38f, .42f, 1 });
			stateSpin[ButtonStyleBase.ButtonState.Pressed] = new ButtonAppearance(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor);
			stateSpin[ButtonStyleBase.ButtonState.Disabled] = new ButtonAppearance(OpaqueColor(10073819), Color.FromArgb(96, Color.White), OpaqueColor(5668273), Color.Empty, OpaqueColor(1393291), new Color[] { OpaqueColor(13163502), OpaqueColor(13229558), OpaqueColor(12374249), OpaqueColor(13689335) }, new float[] { 0, .38f, .42f, 1 });
			stateSpin[ButtonStyleBase.ButtonState.Focused] = new ButtonAppearance(OpaqueColor(10073819), Color.FromArgb(96, Color.White), OpaqueColor(5668273), Color.Empty, OpaqueColor(1393291), new Color[] { OpaqueColor(16709589), OpaqueColor(16442792), OpaqueColor(16765000), OpaqueColor(16770463) }, new float[] { 0, .38f, .42f, 1 });
			stateSpin[ButtonStyleBase.ButtonState.Checked] = new ButtonAppearance(OpaqueColor(8087109), Color.Empty, OpaqueColor(5668273), OpaqueColor(16775371), OpaqueColor(5002076), new Color[] { OpaqueColor(13407846), OpaqueColor(15181421), OpaqueColor(16560493), OpaqueColor(16755270), OpaqueColor(16747781), OpaqueColor(16761936) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
		}
		/// <summary>
		/// Calls the base version first and then overwrites three properties, so these three values
		/// are the ones that hold whatever the base set for them. The Silver and Black themes do
		/// not call the base here.
		/// </summary>
		protected override void InitializeAppearance(StyleBase.AppearanceSettings colors)
		{
			base.InitializeAppearance(colors);
			colors.BackColor = OpaqueColor(14938111);
			colors.BorderColor = OpaqueColor(10143487);
			colors.SelectionBackColor = OpaqueColor(7314905);
		}
		/// <summary>
		/// Sets only PrimaryColor on the pair and leaves its other member untouched; the value
		/// equals the BackColor set in InitializeAppearance.
		/// </summary>
		protected override void InitializeBorder(ButtonStyleBase.ColorPair colors)
		{
			colors.PrimaryColor = OpaqueColor(14938111);
		}
		/// <summary>
		/// Returns false for this theme, even though CreateButtonBrush still builds gradient
		/// brushes when it is called.
		/// </summary>
		internal override bool HasGradient
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Color.Empty has IsEmpty set and all ARGB channels at zero, so drawing with it gives
		/// nothing visible; callers that test IsEmpty can treat it as no color.
		/// </summary>
		internal override Color HoverBackColor
		{
			get
			{
				return Color.Empty;
			}
		}
		/// <summary>
		/// Pressed back and hover border share one value, and disabled back, pressed border and
		/// pressed text share another; changing one of them alone breaks that match.
		/// </summary>
		internal override Color PressedBackColor
		{
			get
			{
				return OpaqueColor(16645631);
			}
		}
		internal override Color DisabledBackColor
		{
			get
			{
				return OpaqueColor(10073819);
			}
		}
		internal override Color HoverBorderColor
		{
			get
			{
				return OpaqueColor(16645631);
			}
		}
		internal override Color PressedBorderColor
		{
			get
			{
				return OpaqueColor(10073819);
			}
		}
		internal override Color DisabledBorderColor
		{
			get
			{
				return OpaqueColor(15724525);
			}
		}
		/// <summary>
		/// The focus border color is the same value as the glyph and separator colors below.
		/// </summary>
		internal override Color FocusBorderColor
		{
			get
			{
				return OpaqueColor(10073804);
			}
		}
		internal override Color TextColor
		{
			get
			{
				return Color.Empty;
			}
		}
		/// <summary>
		/// SystemColors values follow the user's Windows color scheme at runtime, unlike the fixed
		/// OpaqueColor values, so hover text, track, pressed thumb and highlight can change with
		/// the desktop theme.
		/// </summary>
		internal override Color HoverTextColor
		{
			get
			{
				return SystemColors.Control;
			}
		}
		internal override Color PressedTextColor
		{
			get
			{
				return OpaqueColor(10073819);
			}
		}
		internal override Color DisabledTextColor
		{
			get
			{
				return OpaqueColor(10073819);
			}
		}
		internal override Color TrackColor
		{
			get
			{
				return SystemColors.ControlLightLight;
			}
		}
		/// <summary>
		/// Thumb and thumb-hover return the same color, so hovering the thumb gives no color
		/// change; only the pressed thumb differs.
		/// </summary>
		internal override Color ThumbColor
		{
			get
			{
				return OpaqueColor(10073819);
			}
		}
		internal override Color ThumbHoverColor
		{
			get
			{
				return OpaqueColor(10073819);
			}
		}
		internal override Color ThumbPressedColor
		{
			get
			{
				return SystemColors.ControlDarkDark;
			}
		}
		/// <summary>
		/// Tick and shadow share one color in this theme.
		/// </summary>
		internal override Color TickColor
		{
			get
			{
				return OpaqueColor(8087109);
			}
		}
		internal override Color ShadowColor
		{
			get
			{
				return OpaqueColor(8087109);
			}
		}
		internal override Color HighlightColor
		{
			get
			{
				return SystemColors.InactiveCaption;
			}
		}
		internal override Color GlyphColor
		{
			get
			{
				return OpaqueColor(10073804);
			}
		}
		internal override Color SeparatorColor
		{
			get
			{
				return OpaqueColor(10073804);
			}
		}
		/// <summary>
		/// Returns the inherited Thickness value unchanged, so item height follows whatever
		/// Thickness is set to.
		/// </summary>
		internal override int ItemHeight
		{
			get
			{
				return Thickness;
			}
		}
		/// <summary>
		/// Every theme in this file uses the rectangular thumb shape.
		/// </summary>
		internal override ThumbType ThumbStyle
		{
			get
			{
				return ThumbType.Rectangle;
			}
		}
		/// <summary>
		/// A Padding built from a single 0 sets all four sides to zero, so content runs up to the
		/// control's edges.
		/// </summary>
		internal override System.Windows.Forms.Padding ContentPadding
		{
			get
			{
				return new System.Windows.Forms.Padding(0);
			}
		}
		/// <summary>
		/// Chooses one of two solid colors by value; rc and mode are not read. A new SolidBrush is
		/// made on each call, and the caller owns it and must dispose it to free the GDI+ handle.
		/// </summary>
		internal override Brush CreateFillBrush(Rectangle rc, bool value, int mode)
		{
			if (value == false)
			{
				return new SolidBrush(OpaqueColor(15724525));
			}
			return new SolidBrush(OpaqueColor(16645631));
		}
		/// <summary>
		/// Picks a color blend by state in fixed priority: pressed first, then hot, then the rest;
		/// e.g. pressed = true and hot = true gives the six-stop pressed blend. The int mode binds
		/// to the LinearGradientBrush overload that takes a float angle, so it is read as degrees,
		/// e.g. 90 gives a top-to-bottom gradient. A rectangle of zero width or height makes that
		/// constructor throw.
		/// </summary>
		internal override Brush CreateButtonBrush(Rectangle rc, bool hot, bool pressed, bool stateTransparent, int mode)
		{
			// The two end colors are placeholders; setting InterpolationColors below replaces them
			// with the multi-stop blend.
			LinearGradientBrush lg = new LinearGradientBrush(rc, Color.Empty, Color.Empty, mode);
			Color[] colors;
			float[] patten;
			// The pressed blend matches the Checked gradient in PopulateButtons, so a pressed
			// button and a checked button are filled with the same colors.
			if (pressed)
			{
				colors = new Color[] { OpaqueColor(13407846), OpaqueColor(15181421), OpaqueColor(16560493), OpaqueColor(16755270), OpaqueColor(16747781), OpaqueColor(16761936) };
				patten = new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1f };
			}
			else if (hot)
			{
				colors = new Color[] { OpaqueColor(16709589), OpaqueColor(16442792), OpaqueColor(16765000), OpaqueColor(16770463) };
				patten = new float[] { 0, .38f, .42f, 1 };
			}
			else if (!stateTransparent)
			{
				colors = new Color[] { OpaqueColor(13163502), OpaqueColor(13229558), OpaqueColor(12374249), OpaqueColor(13689335) };
				patten = new float[] { 0, .38f, .42f, 1 };
			}
			else
			{
				colors = new Color[] { OpaqueColor(13163502), OpaqueColor(13229558), OpaqueColor(12374249), OpaqueColor(13689335) };
				patten = new float[] { 0, .38f, .42f, 1 };
			}
			// The constructor sizes both arrays to colors.Length, and the next two lines replace
			// them. InterpolationColors needs Colors and Positions of equal length, a first
			// position of 0 and a last of 1, or the assignment throws ArgumentException.
			ColorBlend cb = new ColorBlend(colors.Length);
			cb.Colors = colors;
			cb.Positions = patten;
			lg.InterpolationColors = cb;
			// A new brush is returned on every call, and the caller must dispose it.
			return lg;
		}
		/// <summary>
		/// Passes null to the base constructor; the theme has nothing else to set up.
		/// </summary>
		public Office2010BlueTheme() : base(null)
		{
		}
	}
	#endregion
	#region Office2010Silver
	/// <summary>
	/// Silver variant with the same members and branch logic as the Blue theme, but with its own
	/// color values.
	/// </summary>
	internal class Office2010SilverTheme : ButtonStyleBase
	{
		public override VisualStyle Style
		{
			get
			{
				return VisualStyle.Office2010Silver;
			}
		}
		/// <summary>
		/// Same four slots as the Blue theme; Highlight here uses a different third color from
		/// Primary and Secondary.
		/// </summary>
		protected override void PopulateSlotColors(Dictionary<ButtonStyleBase.ColorSlot, ButtonStyleBase.ButtonColors> state)
		{
			state[ColorSlot.Primary] = new ButtonColors(Color.Black, OpaqueColor(15264492), OpaqueColor(11121080));
			state[ColorSlot.Secondary] = new ButtonColors(Color.Black, OpaqueColor(16777215), OpaqueColor(10790052));
			state[ColorSlot.Highlight] = new ButtonColors(Color.Black, OpaqueColor(15724527), OpaqueColor(11782113));
			state[ColorSlot.Accent] = new ButtonColors(OpaqueColor(12040119), OpaqueColor(15724527), OpaqueColor(11647942));
		}
		/// <summary>
		/// Unlike the Blue theme, Pressed supplies a real color in the fifth argument while the
		/// other five stay PlaceholderColor.
		/// </summary>
		protected override void PopulateNormalButtons(Dictionary<ButtonStyleBase.ButtonState, ButtonStyleBase.ButtonAppearance> state)
		{
			state[ButtonStyleBase.ButtonState.Normal] = new ButtonAppearance(Color.Empty, Color.Empty, OpaqueColor(12040119), OpaqueColor(15592941), OpaqueColor(9276813), Color.Empty);
			state[ButtonStyleBase.ButtonState.Hover] = new ButtonAppearance(OpaqueColor(9013641), Color.Empty, OpaqueColor(8158332), Color.Empty, OpaqueColor(5002076), OpaqueColor(15263976));
			state[ButtonStyleBase.ButtonState.Pressed] = new ButtonAppearance(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, OpaqueColor(5002076), PlaceholderColor);
			state[ButtonStyleBase.ButtonState.Disabled] = new ButtonAppearance(OpaqueColor(12040119), Color.Empty, OpaqueColor(8158332), OpaqueColor(16775371), OpaqueColor(5002076), new Color[] { OpaqueColor(15528181), OpaqueColor(14344423), OpaqueColor(14344423), OpaqueColor(15725302) }, new float[] { 0, .38f, .42f, 1 });
			state[ButtonStyleBase.ButtonState.Focused] = new ButtonAppearance(OpaqueColor(14405273), Color.FromArgb(96, Color.White), OpaqueColor(8158332), OpaqueColor(16775371), OpaqueColor(5002076), new Color[] { OpaqueColor(16776418), OpaqueColor(16771222), OpaqueColor(16767349), OpaqueColor(16770981) }, new float[] { 0, .38f, .42f, 1 });
			// The positions array must keep six entries to match the six colors; adding a color
			// without a position makes the two arrays differ in length.
			state[ButtonStyleBase.ButtonState.Checked] = new ButtonAppearance(OpaqueColor(11642226), Color.FromArgb(96, Color.White), OpaqueColor(8158332), OpaqueColor(16775371), OpaqueColor(5002076), new Color[] { OpaqueColor(12630437), OpaqueColor(14734514), OpaqueColor(15392959), OpaqueColor(15711607), OpaqueColor(251635768), OpaqueColor(16766038) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
		}
		/// <summary>
		/// As in the Blue theme, buttonType is not read and every type gets the same six entries.
		/// </summary>
		protected override void PopulateButtons(Dictionary<ButtonStyleBase.ButtonState, ButtonStyleBase.ButtonAppearance> stateSpin, ButtonType buttonType)
		{
			stateSpin[ButtonStyleBase.ButtonState.Normal] = new ButtonAppearance(OpaqueColor(13093064), Color.FromArgb(96, Color.White), OpaqueColor(5668273), OpaqueColor(15592941), OpaqueColor(9276813), new Color[] { OpaqueColor(15856627), OpaqueColor(15790834), OpaqueColor(15198958), OpaqueColor(16185336) }, new float[] { 0, .38f, .42f, 1 });
			stateSpin[ButtonStyleBase.ButtonState.Hover] = new ButtonAppearance(OpaqueColor(13093064), Color.Empty, OpaqueColor(5668273), Color.Empty, OpaqueColor(1393291), new Color[] { OpaqueColor(15856627), OpaqueColor(15790834), OpaqueColor(15198958), OpaqueColor(16185336) }, new float[] { 0, .38f, .42f, 1 });
			stateSpin[ButtonStyleBase.ButtonState.Pressed] = new ButtonAppearance(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor);
			stateSpin[ButtonStyleBase.ButtonState.Disabled] = new ButtonAppearance(OpaqueColor(13093064), Color.FromArgb(96, Color.White), OpaqueColor(5668273), Color.Empty, OpaqueColor(1393291), new Color[] { OpaqueColor(15856627), OpaqueColor(15790834), OpaqueColor(15198958), OpaqueColor(16185336) }, new float[] { 0, .38f, .42f, 1 });
			stateSpin[ButtonStyleBase.ButtonState.Focused] = new ButtonAppearance(OpaqueColor(13093064), Color.FromArgb(96, Color.White), OpaqueColor(5668273), Color.Empty, OpaqueColor(1393291), new Color[] { OpaqueColor(16709589), OpaqueColor(16442792), OpaqueColor(16765000), OpaqueColor(16770463) }, new float[] { 0, .38f, .42f, 1 });
			stateSpin[ButtonStyleBase.ButtonState.Checked] = new ButtonAppearance(OpaqueColor(8087109), Color.Empty, OpaqueColor(5668273), OpaqueColor(16775371), OpaqueColor(5002076), new Color[] { OpaqueColor(13407846), OpaqueColor(15181421), OpaqueColor(16560493), OpaqueColor(16755270), OpaqueColor(16747781), OpaqueColor(16761936) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
		}
		/// <summary>
		/// This override does not call base.InitializeAppearance, so any values the base would set
		/// are not applied here; only these three are assigned.
		/// </summary>
		protected override void InitializeAppearance(StyleBase.AppearanceSettings colors)
		{
			colors.BackColor = OpaqueColor(15790578);
			colors.BorderColor = OpaqueColor(7237007);
			colors.SelectionBackColor = OpaqueColor(10855613);
		}
		/// <summary>
		/// PrimaryColor repeats the BackColor from InitializeAppearance so the border matches the
		/// background.
		/// </summary>
		protected override void InitializeBorder(ButtonStyleBase.ColorPair colors)
		{
			colors.PrimaryColor = OpaqueColor(15790578);
		}
		internal override bool HasGradient
		{
			get
			{
				return false;
			}
		}
		internal override Color HoverBackColor
		{
			get
			{
				return Color.Empty;
			}
		}
		/// <summary>
		/// Pressed back and hover border share one color, and the pressed and disabled text, border
		/// and glyph colors share another, as in the Blue theme.
		/// </summary>
		internal override Color PressedBackColor
		{
			get
			{
				return OpaqueColor(16777215);
			}
		}
		internal override Color DisabledBackColor
		{
			get
			{
				return OpaqueColor(13093064);
			}
		}
		internal override Color HoverBorderColor
		{
			get
			{
				return OpaqueColor(16777215);
			}
		}
		internal override Color PressedBorderColor
		{
			get
			{
				return OpaqueColor(13093064);
			}
		}
		internal override Color DisabledBorderColor
		{
			get
			{
				return OpaqueColor(15724527);
			}
		}
		internal override Color FocusBorderColor
		{
			get
			{
				return OpaqueColor(13093064);
			}
		}
		internal override Color TextColor
		{
			get
			{
				return Color.Empty;
			}
		}
		/// <summary>
		/// The hover text color comes from SystemColors and so depends on the user's desktop
		/// scheme.
		/// </summary>
		internal override Color HoverTextColor
		{
			get
			{
				return SystemColors.Control;
			}
		}
		internal override Color PressedTextColor
		{
			get
			{
				return OpaqueColor(13093064);
			}
		}
		internal override Color DisabledTextColor
		{
			get
			{
				return OpaqueColor(13093064);
			}
		}
		internal override Color TrackColor
		{
			get
			{
				return SystemColors.ControlLightLight;
			}
		}
		/// <summary>
		/// Thumb and thumb-hover return the same value, as do glyph, separator and focus border.
		/// </summary>
		internal override Color ThumbColor
		{
			get
			{
				return OpaqueColor(13093064);
			}
		}
		internal override Color ThumbHoverColor
		{
			get
			{
				return OpaqueColor(13093064);
			}
		}
		internal override Color ThumbPressedColor
		{
			get
			{
				return SystemColors.ControlDarkDark;
			}
		}
		internal override Color TickColor
		{
			get
			{
				return OpaqueColor(8087109);
			}
		}
		internal override Color ShadowColor
		{
			get
			{
				return OpaqueColor(8087109);
			}
		}
		internal override Color HighlightColor
		{
			get
			{
				return SystemColors.InactiveCaption;
			}
		}
		internal override Color GlyphColor
		{
			get
			{
				return OpaqueColor(13093064);
			}
		}
		internal override Color SeparatorColor
		{
			get
			{
				return OpaqueColor(13093064);
			}
		}
		/// <summary>
		/// Item height is tied to the inherited Thickness, as in the other themes.
		/// </summary>
		internal override int ItemHeight
		{
			get
			{
				return Thickness;
			}
		}
		internal override ThumbType ThumbStyle
		{
			get
			{
				return ThumbType.Rectangle;
			}
		}
		internal override System.Windows.Forms.Padding ContentPadding
		{
			get
			{
				return new System.Windows.Forms.Padding(0);
			}
		}
		/// <summary>
		/// rc and mode are not read; the brush depends only on value, and each call allocates a new
		/// SolidBrush for the caller to dispose.
		/// </summary>
		internal override Brush CreateFillBrush(Rectangle rc, bool value, int mode)
		{
			if (value == false)
			{
				return new SolidBrush(OpaqueColor(15724527));
			}
			return new SolidBrush(OpaqueColor(16777215));
		}
		/// <summary>
		/// Same priority as the Blue theme: pressed beats hot, and hot beats the transparent test.
		/// Only the non-hot, non-pressed blend differs from Blue's; the pressed and hot stops are
		/// identical.
		/// </summary>
		internal override Brush CreateButtonBrush(Rectangle rc, bool hot, bool pressed, bool stateTransparent, int mode)
		{
			LinearGradientBrush lg = new LinearGradientBrush(rc, Color.Empty, Color.Empty, mode);
			Color[] colors;
			float[] patten;
			if (pressed)
			{
				colors = new Color[] { OpaqueColor(13407846), OpaqueColor(15181421), OpaqueColor(16560493), OpaqueColor(16755270), OpaqueColor(16747781), OpaqueColor(16761936) };
				patten = new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1f };
			}
			else if (hot)
			{
				colors = new Color[] { OpaqueColor(16709589), OpaqueColor(16442792), OpaqueColor(16765000), OpaqueColor(16770463) };
				patten = new float[] { 0, .38f, .42f, 1 };
			}
			else if (!stateTransparent)
			{
				colors = new Color[] { OpaqueColor(15856627), OpaqueColor(15790834), OpaqueColor(15198958), OpaqueColor(16185336) };
				patten = new float[] { 0, .38f, .42f, 1 };
			}
			else
			{
				colors = new Color[] { OpaqueColor(15856627), OpaqueColor(15790834), OpaqueColor(15198958), OpaqueColor(16185336) };
				patten = new float[] { 0, .38f, .42f, 1 };
			}
			// Colors and positions both have four or six entries in every branch, which the
			// ColorBlend assignment requires.
			ColorBlend cb = new ColorBlend(colors.Length);
			cb.Colors = colors;
			cb.Positions = patten;
			lg.InterpolationColors = cb;
			return lg;
		}
		/// <summary>
		/// Passes null to the base constructor, like the other two themes.
		/// </summary>
		public Office2010SilverTheme() : base(null)
		{
		}
	}
	#endregion
	#region Office2010Black
	/// <summary>
	/// Black variant; its structure matches the other two, and it differs in colors, including a
	/// pressed and hot blend of its own in CreateButtonBrush.
	/// </summary>
	internal class Office2010BlackTheme : ButtonStyleBase
	{
		public override VisualStyle Style
		{
			get
			{
				return VisualStyle.Office2010Black;
			}
		}
		/// <summary>
		/// Primary and Secondary share the same third color here, and Accent uses a lighter third
		/// color than in the other themes.
		/// </summary>
		protected override void PopulateSlotColors(Dictionary<ButtonStyleBase.ColorSlot, ButtonStyleBase.ButtonColors> state)
		{
			state[ColorSlot.Primary] = new ButtonColors(Color.Black, OpaqueColor(15263976), OpaqueColor(9013641));
			state[ColorSlot.Secondary] = new ButtonColors(Color.Black, OpaqueColor(16777215), OpaqueColor(9013641));
			state[ColorSlot.Highlight] = new ButtonColors(Color.Black, OpaqueColor(15724527), OpaqueColor(11782113));
			state[ColorSlot.Accent] = new ButtonColors(OpaqueColor(12040119), OpaqueColor(15724527), OpaqueColor(13421772));
		}
		/// <summary>
		/// Matches the Silver table except for the Focused fourth color and one Checked gradient
		/// stop.
		/// </summary>
		protected override void PopulateNormalButtons(Dictionary<ButtonStyleBase.ButtonState, ButtonStyleBase.ButtonAppearance> state)
		{
			state[ButtonStyleBase.ButtonState.Normal] = new ButtonAppearance(Color.Empty, Color.Empty, OpaqueColor(12040119), OpaqueColor(15592941), OpaqueColor(9276813), Color.Empty);
			state[ButtonStyleBase.ButtonState.Hover] = new ButtonAppearance(OpaqueColor(9013641), Color.Empty, OpaqueColor(8158332), Color.Empty, OpaqueColor(5002076), OpaqueColor(15263976));
			state[ButtonStyleBase.ButtonState.Pressed] = new ButtonAppearance(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, OpaqueColor(5002076), PlaceholderColor);
			state[ButtonStyleBase.ButtonState.Disabled] = new ButtonAppearance(OpaqueColor(12040119), Color.Empty, OpaqueColor(8158332), OpaqueColor(16775371), OpaqueColor(5002076), new Color[] { OpaqueColor(15528181), OpaqueColor(14344423), OpaqueColor(14344423), OpaqueColor(15725302) }, new float[] { 0, .38f, .42f, 1 });
			state[ButtonStyleBase.ButtonState.Focused] = new ButtonAppearance(OpaqueColor(14405273), Color.FromArgb(96, Color.White), OpaqueColor(8158332), OpaqueColor(16709835), OpaqueColor(5002076), new Color[] { OpaqueColor(16776418), OpaqueColor(16771222), OpaqueColor(16767349), OpaqueColor(16770981) }, new float[] { 0, .38f, .42f, 1 });
			state[ButtonStyleBase.ButtonState.Checked] = new ButtonAppearance(OpaqueColor(11642226), Color.FromArgb(96, Color.White), OpaqueColor(8158332), OpaqueColor(16775371), OpaqueColor(5002076), new Color[] { OpaqueColor(12630437), OpaqueColor(14734514), OpaqueColor(15392959), OpaqueColor(15711607), OpaqueColor(250587192), OpaqueColor(16766038) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
		}
		/// <summary>
		/// buttonType is ignored here too. Hover's gradient differs from Normal's only in its third
		/// stop, so hovering shifts just the lower-middle band.
		/// </summary>
		protected override void PopulateButtons(Dictionary<ButtonStyleBase.ButtonState, ButtonStyleBase.ButtonAppearance> stateSpin, ButtonType buttonType)
		{
			stateSpin[ButtonStyleBase.ButtonState.Normal] = new ButtonAppearance(OpaqueColor(9871267), Color.FromArgb(96, Color.White), OpaqueColor(5668273), OpaqueColor(15592941), OpaqueColor(9276813), new Color[] { OpaqueColor(14081759), OpaqueColor(14410468), OpaqueColor(13555159), OpaqueColor(14738919) }, new float[] { 0, .38f, .42f, 1 });
			stateSpin[ButtonStyleBase.ButtonState.Hover] = new ButtonAppearance(OpaqueColor(9871267), Color.Empty, OpaqueColor(5668273), Color.Empty, OpaqueColor(4605510), new Color[] { OpaqueColor(14081759), OpaqueColor(14410468), OpaqueColor(13818331), OpaqueColor(14738919) }, new float[] { 0, .38f, .42f, 1 });
			stateSpin[ButtonStyleBase.ButtonState.Pressed] = new ButtonAppearance(PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor, PlaceholderColor);
			stateSpin[ButtonStyleBase.ButtonState.Disabled] = new ButtonAppearance(OpaqueColor(9871267), Color.FromArgb(96, Color.White), OpaqueColor(5668273), Color.Empty, OpaqueColor(4605510), new Color[] { OpaqueColor(14081759), OpaqueColor(14410468), OpaqueColor(13555159), OpaqueColor(14738919) }, new float[] { 0, .38f, .42f, 1 });
			stateSpin[ButtonStyleBase.ButtonState.Focused] = new ButtonAppearance(OpaqueColor(9871283), Color.FromArgb(96, Color.White), OpaqueColor(5668273), Color.Empty, OpaqueColor(4605510), new Color[] { OpaqueColor(16709589), OpaqueColor(16442792), OpaqueColor(16699464), OpaqueColor(16704927) }, new float[] { 0, .38f, .42f, 1 });
			// Checked colors here are the same values CreateButtonBrush uses for the pressed
			// state, so checked and pressed buttons match.
			stateSpin[ButtonStyleBase.ButtonState.Checked] = new ButtonAppearance(OpaqueColor(8087108), Color.Empty, OpaqueColor(5668273), OpaqueColor(16709835), OpaqueColor(5723991), new Color[] { OpaqueColor(13408102), OpaqueColor(15181422), OpaqueColor(16626029), OpaqueColor(16689734), OpaqueColor(16616709), OpaqueColor(16761952) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
		}
		/// <summary>
		/// No base call, as in the Silver theme. BorderColor and SelectionBackColor get the same
		/// value, so a selection is drawn in the border color.
		/// </summary>
		protected override void InitializeAppearance(StyleBase.AppearanceSettings colors)
		{
			colors.BackColor = OpaqueColor(15856114);
			colors.BorderColor = OpaqueColor(9607588);
			colors.SelectionBackColor = OpaqueColor(9607588);
		}
		/// <summary>
		/// PrimaryColor equals the BackColor assigned in InitializeAppearance.
		/// </summary>
		protected override void InitializeBorder(ButtonStyleBase.ColorPair colors)
		{
			colors.PrimaryColor = OpaqueColor(15856114);
		}
		internal override bool HasGradient
		{
			get
			{
				return false;
			}
		}
		internal override Color HoverBackColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color PressedBackColor
		{
			get
			{
				return OpaqueColor(16777215);
			}
		}
		/// <summary>
		/// Disabled back, pressed border, pressed and disabled text, glyph, separator and focus
		/// border all share one color in this theme.
		/// </summary>
		internal override Color DisabledBackColor
		{
			get
			{
				return OpaqueColor(9871267);
			}
		}
		internal override Color HoverBorderColor
		{
			get
			{
				return OpaqueColor(16777215);
			}
		}
		internal override Color PressedBorderColor
		{
			get
			{
				return OpaqueColor(9871267);
			}
		}
		internal override Color DisabledBorderColor
		{
			get
			{
				return OpaqueColor(15724527);
			}
		}
		internal override Color FocusBorderColor
		{
			get
			{
				return OpaqueColor(9871267);
			}
		}
		internal override Color TextColor
		{
			get
			{
				return Color.Empty;
			}
		}
		internal override Color HoverTextColor
		{
			get
			{
				return SystemColors.Control;
			}
		}
		internal override Color PressedTextColor
		{
			get
			{
				return OpaqueColor(9871267);
			}
		}
		internal override Color DisabledTextColor
		{
			get
			{
				return OpaqueColor(9871267);
			}
		}
		internal override Color TrackColor
		{
			get
			{
				return SystemColors.ControlLightLight;
			}
		}
		/// <summary>
		/// The thumb uses a value one step off the glyph color, the same value as the Focused
		/// border color in PopulateButtons.
		/// </summary>
		internal override Color ThumbColor
		{
			get
			{
				return OpaqueColor(9871283);
			}
		}
		internal override Color ThumbHoverColor
		{
			get
			{
				return OpaqueColor(9871283);
			}
		}
		internal override Color ThumbPressedColor
		{
			get
			{
				return SystemColors.ControlDarkDark;
			}
		}
		/// <summary>
		/// Tick and shadow share a color that is the same value as the Checked border color in
		/// PopulateButtons.
		/// </summary>
		internal override Color TickColor
		{
			get
			{
				return OpaqueColor(8087108);
			}
		}
		internal override Color ShadowColor
		{
			get
			{
				return OpaqueColor(8087108);
			}
		}
		internal override Color HighlightColor
		{
			get
			{
				return SystemColors.InactiveCaption;
			}
		}
		internal override Color GlyphColor
		{
			get
			{
				return OpaqueColor(9871267);
			}
		}
		internal override Color SeparatorColor
		{
			get
			{
				return OpaqueColor(9871267);
			}
		}
		/// <summary>
		/// Item height follows the inherited Thickness.
		/// </summary>
		internal override int ItemHeight
		{
			get
			{
				return Thickness;
			}
		}
		internal override ThumbType ThumbStyle
		{
			get
			{
				return ThumbType.Rectangle;
			}
		}
		internal override System.Windows.Forms.Padding ContentPadding
		{
			get
			{
				return new System.Windows.Forms.Padding(0);
			}
		}
		/// <summary>
		/// Returns one of two solid brushes by value and ignores rc and mode; the caller disposes
		/// the result.
		/// </summary>
		internal override Brush CreateFillBrush(Rectangle rc, bool value, int mode)
		{
			if (value == false)
			{
				return new SolidBrush(OpaqueColor(15724527));
			}
			return new SolidBrush(OpaqueColor(16777215));
		}
		/// <summary>
		/// Pressed is tested before hot, so a button that is both pressed and hot gets the pressed
		/// blend. The int mode is passed as the gradient angle in degrees, as in the other themes.
		/// </summary>
		internal override Brush CreateButtonBrush(Rectangle rc, bool hot, bool pressed, bool stateTransparent, int mode)
		{
			LinearGradientBrush lg = new LinearGradientBrush(rc, Color.Empty, Color.Empty, mode);
			Color[] colors;
			float[] patten;
			if (pressed)
			{
				colors = new Color[] { OpaqueColor(13408102), OpaqueColor(15181422), OpaqueColor(16626029), OpaqueColor(16689734), OpaqueColor(16616709), OpaqueColor(16761952) };
				patten = new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1f };
			}
			else if (hot)
			{
				colors = new Color[] { OpaqueColor(16709589), OpaqueColor(16442792), OpaqueColor(16699464), OpaqueColor(16704927) };
				patten = new float[] { 0, .38f, .42f, 1 };
			}
			else if (!stateTransparent)
			{
				colors = new Color[] { OpaqueColor(14081759), OpaqueColor(14410468), OpaqueColor(13555159), OpaqueColor(14738919) };
				patten = new float[] { 0, .38f, .42f, 1 };
			}
			else
			{
				colors = new Color[] { OpaqueColor(14081759), OpaqueColor(14410468), OpaqueColor(13555159), OpaqueColor(14738919) };
				patten = new float[] { 0, .38f, .42f, 1 };
			}
			// Assigning Colors and Positions replaces the arrays sized by the constructor; their
			// lengths must stay equal.
			ColorBlend cb = new ColorBlend(colors.Length);
			cb.Colors = colors;
			cb.Positions = patten;
			lg.InterpolationColors = cb;
			return lg;
		}
		/// <summary>
		/// Passes null to the base constructor; no other setup is needed.
		/// </summary>
		public Office2010BlackTheme() : base(null)
		{
		}
	}
	#endregion
}
