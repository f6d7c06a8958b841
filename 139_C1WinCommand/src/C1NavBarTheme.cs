/*
 * Holds the colors a C1NavBar paints with: panel and section headers, separators, grip, buttons in
 * normal, highlighted, pressed and checked states, and the border. Five shared preset instances
 * are filled once in the static constructor. Each owner-bound instance copies one preset through
 * SetBaseStyle and remembers it as its base theme. Every public color has a ShouldSerialize and
 * Reset pair that compares against or restores from that base, so the designer writes only colors
 * that differ from the current preset. Changing the base keeps colors the user edited and replaces
 * the rest, while SetVisualStyle overwrites all of them.
 */
namespace C1.Win.Command
{
	using System.Drawing;
	using System.ComponentModel.Design;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;
	using System.Drawing.Design;
	using System.Xml.Serialization;
	using C1.Win.Command.Localization;

	#region NavBar theme

	/// <summary>
	/// Represents C1NavBar theme.
	/// </summary>
	[TypeConverter(typeof(C1GenericExpandableConverter))]
	public class C1NavBarTheme
	{
		#region Fields

		/// <summary>
		/// Shared presets, built once by the static constructor and returned as is by the public
		/// static properties. Every owner-bound instance based on the same style compares against
		/// the same object, so changing a preset's colors moves that baseline for all of them.
		/// </summary>
		private static C1NavBarTheme _classicTheme;
		private static C1NavBarTheme _blueTheme;
		private static C1NavBarTheme _oliveGreenTheme;
		private static C1NavBarTheme _silverTheme;
		private static C1NavBarTheme _royaleTheme;

		/// <summary>
		/// Control to repaint after a color change. The private constructor leaves it null for the
		/// five presets, so their setters store the value without repainting anything.
		/// </summary>
		private C1NavBar _owner;
		/// <summary>
		/// Record which preset this instance was last based on. _baseTheme stays null until
		/// SetBaseStyle or SetVisualStyle runs, and the ShouldSerialize and Reset members read its
		/// fields, so the public constructor sets it before the instance is handed out.
		/// </summary>
		private C1NavBarVisualStyle _baseStyle;
		private C1NavBarTheme _baseTheme;

		/// <summary>
		/// Backing fields for the public colors. Color is a struct, so assigning from a preset
		/// copies the value and later edits here never reach the preset.
		/// </summary>
		private Color _panelHeaderForeColor;
		private System.Drawing.Color _panelHeaderGradientBegin;
		private System.Drawing.Color _panelHeaderGradientEnd;

		private Color _sectionHeaderForeColor;
		private System.Drawing.Color _sectionHeaderGradientBegin;
		private System.Drawing.Color _sectionHeaderGradientEnd;

		private Color _separatorLightColor;
		private System.Drawing.Color _separatorNormalColor;
		
		private Color _gripGradientBegin;
		private Color _gripGradientEnd;

		private Color _buttonNormalForeColor;
		private Color _buttonNormalGradientBegin;
		private Color _buttonNormalGradientEnd;
		
		private Color _buttonHighlightedForeColor;
		private Color _buttonHighlightedGradientBegin;
		private Color _buttonHighlightedGradientEnd;
		
		private Color _buttonPressedForeColor;
		private Color _buttonPressedGradientBegin;
		private Color _buttonPressedGradientEnd;
		
		private Color _buttonCheckedForeColor;
		private Color _buttonCheckedGradientBegin;
		private Color _buttonCheckedGradientEnd;
		
		private Color _borderColor;		

		/// <summary>
		/// These five border colors, and the icon and brush auto-properties further down, get no
		/// preset value. SetBaseStyle, SetVisualStyle and Reset do not touch them, so they hold
		/// default(Color), which is Color.Empty, until something assigns them.
		/// </summary>
		private Color _buttonNormalBorderColor;
		private Color _buttonHighlightedBorderColor;
		private Color _buttonPressedBorderColor;
		private Color _buttonCheckedBorderColor;
		private Color _gripBorderColor;
		#endregion

		#region Constructors
		
		/// <summary>
		/// Runs once, before the class is first used, and fills the five presets with fixed RGB
		/// values. FromArgb with three arguments gives an opaque color. Only the 23 public colors
		/// are set, which are exactly the ones SetBaseStyle copies and the ShouldSerialize members
		/// compare.
		/// </summary>
		static C1NavBarTheme()
		{
			// init. C1NavBarTheme class
			_classicTheme = new C1NavBarTheme();
			// In Classic, panel header begin and end are both 128,128,128, so any gradient between
			// them shows no change in color. The same holds for highlighted, pressed and checked
			// buttons.
			_classicTheme._panelHeaderForeColor = Color.FromArgb(255,255,255);
			_classicTheme._panelHeaderGradientBegin = Color.FromArgb(128,128,128);
			_classicTheme._panelHeaderGradientEnd = Color.FromArgb(128,128,128);

			_classicTheme._sectionHeaderForeColor = Color.FromArgb(0,0,0);
			_classicTheme._sectionHeaderGradientBegin = Color.FromArgb(246,245,244);
			_classicTheme._sectionHeaderGradientEnd = Color.FromArgb(214,210,203);
			
			_classicTheme._separatorLightColor = Color.FromArgb(212,208,200);
			_classicTheme._separatorNormalColor = Color.FromArgb(212,208,200);

			_classicTheme._gripGradientBegin = Color.FromArgb(212,208,200);
			_classicTheme._gripGradientEnd = Color.FromArgb(142,141,140);

			_classicTheme._buttonNormalForeColor = Color.FromArgb(0,0,0);
			_classicTheme._buttonNormalGradientBegin = Color.FromArgb(255,255,255);
			_classicTheme._buttonNormalGradientEnd = Color.FromArgb(214,210,202);

			_classicTheme._buttonHighlightedForeColor = Color.FromArgb(0,0,0);
			_classicTheme._buttonHighlightedGradientBegin = Color.FromArgb(182,189,210);
			_classicTheme._buttonHighlightedGradientEnd = Color.FromArgb(182,189,210);

			_classicTheme._buttonPressedForeColor = Color.FromArgb(255,255,255);
			_classicTheme._buttonPressedGradientBegin = Color.FromArgb(133,146,181);
			_classicTheme._buttonPressedGradientEnd = Color.FromArgb(133,146,181);

			_classicTheme._buttonCheckedForeColor = Color.FromArgb(0,0,0);
			_classicTheme._buttonCheckedGradientBegin = Color.FromArgb(212,213,216);
			_classicTheme._buttonCheckedGradientEnd = Color.FromArgb(212,213,216);

			_classicTheme._borderColor = System.Drawing.Color.FromArgb(128, 128, 128);

			// init. C1NavBarTheme.BlueTheme
			_blueTheme = new C1NavBarTheme();
			// Blue, OliveGreen and Silver use identical highlighted, pressed and checked button
			// colors; for example, highlighted runs from 255,255,220 to 247,192,91. They differ
			// only in headers, separators, grip, normal buttons and border.
			_blueTheme._panelHeaderForeColor = Color.FromArgb(255,255,255);
			_blueTheme._panelHeaderGradientBegin = Color.FromArgb(89,135,214);
			_blueTheme._panelHeaderGradientEnd = Color.FromArgb(4,57,148);

			_blueTheme._sectionHeaderForeColor = Color.FromArgb(0,0,0);
			_blueTheme._sectionHeaderGradientBegin = Color.FromArgb(196,218,250);
			_blueTheme._sectionHeaderGradientEnd = Color.FromArgb(160,192,245);

			_blueTheme._separatorLightColor = Color.FromArgb(158,190, 245);
			_blueTheme._separatorNormalColor = Color.FromArgb(123,164,224);

			_blueTheme._gripGradientBegin = Color.FromArgb(89,135,214);
			_blueTheme._gripGradientEnd = Color.FromArgb(15,67,157);

			_blueTheme._buttonNormalForeColor = Color.FromArgb(0,0,0);
			_blueTheme._buttonNormalGradientBegin = Color.FromArgb(203,225,252);
			_blueTheme._buttonNormalGradientEnd = Color.FromArgb(126,166,225);

			_blueTheme._buttonHighlightedForeColor = Color.FromArgb(0,0,0);
			_blueTheme._buttonHighlightedGradientBegin = Color.FromArgb(255,255,220);
			_blueTheme._buttonHighlightedGradientEnd = Color.FromArgb(247,192,91);

			_blueTheme._buttonPressedForeColor = Color.FromArgb(0,0,0);
			_blueTheme._buttonPressedGradientBegin = Color.FromArgb(232,127,8);
			_blueTheme._buttonPressedGradientEnd = Color.FromArgb(248,219,124);

			_blueTheme._buttonCheckedForeColor = Color.FromArgb(0,0,0);
			_blueTheme._buttonCheckedGradientBegin = Color.FromArgb(251,230,148);
			_blueTheme._buttonCheckedGradientEnd = Color.FromArgb(239,150,21);

			_blueTheme._borderColor = System.Drawing.Color.FromArgb(0, 45, 150);

			// init. C1NavBarTheme.OliveGreenTheme
			_oliveGreenTheme = new C1NavBarTheme();
			// OliveGreen's panel header runs from 175,192,130 down to 99,122,69, lighter to
			// darker, as Blue's runs from 89,135,214 to 4,57,148.
			_oliveGreenTheme._panelHeaderForeColor = Color.FromArgb(255,255,255);
			_oliveGreenTheme._panelHeaderGradientBegin = Color.FromArgb(175,192,130);
			_oliveGreenTheme._panelHeaderGradientEnd = Color.FromArgb(99,122,69);

			_oliveGreenTheme._sectionHeaderForeColor = Color.FromArgb(0,0,0);
			_oliveGreenTheme._sectionHeaderGradientBegin = Color.FromArgb(242,241,228);
			_oliveGreenTheme._sectionHeaderGradientEnd = Color.FromArgb(219,219,171);

			_oliveGreenTheme._separatorLightColor = Color.FromArgb(217,217,167);
			_oliveGreenTheme._separatorNormalColor = Color.FromArgb(181,196,143);

			_oliveGreenTheme._gripGradientBegin = Color.FromArgb(120,142,111);
			_oliveGreenTheme._gripGradientEnd = Color.FromArgb(73,91,68);

			_oliveGreenTheme._buttonNormalForeColor = Color.FromArgb(0,0,0);
			_oliveGreenTheme._buttonNormalGradientBegin = Color.FromArgb(234,240,207);
			_oliveGreenTheme._buttonNormalGradientEnd = Color.FromArgb(178,193,140);

			_oliveGreenTheme._buttonHighlightedForeColor = Color.FromArgb(0,0,0);
			_oliveGreenTheme._buttonHighlightedGradientBegin = Color.FromArgb(255,255,220);
			_oliveGreenTheme._buttonHighlightedGradientEnd = Color.FromArgb(247,192,91);

			_oliveGreenTheme._buttonPressedForeColor = Color.FromArgb(0,0,0);
			_oliveGreenTheme._buttonPressedGradientBegin = Color.FromArgb(232,127,8);
			_oliveGreenTheme._buttonPressedGradientEnd = Color.FromArgb(248,219,124);

			_oliveGreenTheme._buttonCheckedForeColor = Color.FromArgb(0,0,0);
			_oliveGreenTheme._buttonCheckedGradientBegin = Color.FromArgb(251,230,148);
			_oliveGreenTheme._buttonCheckedGradientEnd = Color.FromArgb(239,150,21);

			_oliveGreenTheme._borderColor = System.Drawing.Color.FromArgb(96, 128, 88);

			// init C1NavBarTheme.SilverTheme
			_silverTheme = new C1NavBarTheme();
			// Silver's grip begins at its panel header begin color, 168,167,191, just as Blue's
			// grip begins at 89,135,214.
			_silverTheme._panelHeaderForeColor = Color.FromArgb(255,255,255);
			_silverTheme._panelHeaderGradientBegin = Color.FromArgb(168,167,191);
			_silverTheme._panelHeaderGradientEnd = Color.FromArgb(113, 112, 145);
			
			_silverTheme._sectionHeaderForeColor = Color.FromArgb(0,0,0);
			_silverTheme._sectionHeaderGradientBegin = Color.FromArgb(243,243,247);
			_silverTheme._sectionHeaderGradientEnd = Color.FromArgb(217,217,230);

			_silverTheme._separatorLightColor = Color.FromArgb(215,215,229);
			_silverTheme._separatorNormalColor = Color.FromArgb(147,145,176);
			
			_silverTheme._gripGradientBegin = Color.FromArgb(168,167,191);
			_silverTheme._gripGradientEnd = Color.FromArgb(120,119,151);
			
			_silverTheme._buttonNormalForeColor = Color.FromArgb(0,0,0);
			_silverTheme._buttonNormalGradientBegin = Color.FromArgb(225,226,236);
			_silverTheme._buttonNormalGradientEnd = Color.FromArgb(150,148,178);

			_silverTheme._buttonHighlightedForeColor = Color.FromArgb(0,0,0);
			_silverTheme._buttonHighlightedGradientBegin = Color.FromArgb(255,255,220);
			_silverTheme._buttonHighlightedGradientEnd = Color.FromArgb(247,192,91);
			
			_silverTheme._buttonPressedForeColor = Color.FromArgb(0,0,0);
			_silverTheme._buttonPressedGradientBegin = Color.FromArgb(232,127,8);
			_silverTheme._buttonPressedGradientEnd = Color.FromArgb(248,219,124);
			
			_silverTheme._buttonCheckedForeColor = Color.FromArgb(0,0,0);
			_silverTheme._buttonCheckedGradientBegin = Color.FromArgb(251,230,148);
			_silverTheme._buttonCheckedGradientEnd = Color.FromArgb(239,150,21);

			_silverTheme._borderColor = System.Drawing.Color.FromArgb(124, 124, 148);

			// init. C1NavBarTheme.RoyaleTheme
			_royaleTheme = new C1NavBarTheme();

			// Royale is the only preset whose pressed fore color is neither pure black nor pure
			// white (68,68,68). SetVisualStyle never chooses it, so it becomes a base only through
			// SetBaseStyle.
			_royaleTheme._panelHeaderForeColor = Color.FromArgb(255,255,255);
			_royaleTheme._panelHeaderGradientBegin = Color.FromArgb(167, 166, 170);
			_royaleTheme._panelHeaderGradientEnd = Color.FromArgb(167, 166, 170);
			
			_royaleTheme._sectionHeaderForeColor = Color.FromArgb(0,0,0);
			_royaleTheme._sectionHeaderGradientBegin = Color.FromArgb(251, 250, 251);
			_royaleTheme._sectionHeaderGradientEnd = Color.FromArgb(235, 234, 237);

			_royaleTheme._separatorLightColor = Color.FromArgb(235, 233, 237);
			_royaleTheme._separatorNormalColor = Color.FromArgb(235, 233, 237);
			
			_royaleTheme._gripGradientBegin = Color.FromArgb(235, 233, 237);
			_royaleTheme._gripGradientEnd = Color.FromArgb(178, 177, 181);
			
			_royaleTheme._buttonNormalForeColor = Color.FromArgb(0,0,0);
			_royaleTheme._buttonNormalGradientBegin = Color.FromArgb(255, 255, 255);
			_royaleTheme._buttonNormalGradientEnd = Color.FromArgb(235, 233, 237);

			_royaleTheme._buttonHighlightedForeColor = Color.FromArgb(0,0,0);
			_royaleTheme._buttonHighlightedGradientBegin = Color.FromArgb(194, 207, 229);
			_royaleTheme._buttonHighlightedGradientEnd = Color.FromArgb(194, 207, 229);
			
			_royaleTheme._buttonPressedForeColor = Color.FromArgb(68, 68, 68);
			_royaleTheme._buttonPressedGradientBegin = Color.FromArgb(153, 175, 212);
			_royaleTheme._buttonPressedGradientEnd = Color.FromArgb(153, 175, 212);
			
			_royaleTheme._buttonCheckedForeColor = Color.FromArgb(0,0,0);
			_royaleTheme._buttonCheckedGradientBegin = Color.FromArgb(226, 229, 238);
			_royaleTheme._buttonCheckedGradientEnd = Color.FromArgb(226, 229, 238);

			_royaleTheme._borderColor = System.Drawing.Color.FromArgb(167, 166, 170);
		}

		/// <summary>
		/// Used only by the static constructor. It leaves _owner and _baseTheme null, so setting a
		/// preset's colors never triggers a repaint.
		/// </summary>
		private C1NavBarTheme()
		{
		}

		/// <summary>
		/// Maps a VisualStyle to a preset and overwrites all 23 public colors with that preset's
		/// values, discarding custom colors; SetBaseStyle, by contrast, keeps them.
		/// VisualStyle.System changes nothing, and any value without its own case ends in the
		/// default branch as Classic. No Invalidate is called here, so a caller that needs a
		/// repaint must request it.
		/// </summary>
		internal void SetVisualStyle(VisualStyle visualStyle)
		{
			switch (visualStyle)
			{
				// _baseTheme follows _baseStyle, so the ShouldSerialize and Reset members compare
				// against the scheme just applied.
				case (VisualStyle.Office2003Blue):
				{
					// The literals below match the Blue preset field by field. If they drifted
					// apart, every ShouldSerialize member would report a change right after this
					// call and the designer would write the colors out.
					_baseStyle = C1NavBarVisualStyle.Blue;
					_baseTheme = C1NavBarTheme.BlueTheme;

					_panelHeaderForeColor = Color.FromArgb(255,255,255);
					_panelHeaderGradientBegin = Color.FromArgb(89,135,214);
					_panelHeaderGradientEnd = Color.FromArgb(4,57,148);

					_sectionHeaderForeColor = Color.FromArgb(0,0,0);
					_sectionHeaderGradientBegin = Color.FromArgb(196,218,250);
					_sectionHeaderGradientEnd = Color.FromArgb(160,192,245);

					_separatorLightColor = Color.FromArgb(158,190, 245);
					_separatorNormalColor = Color.FromArgb(123,164,224);

					_gripGradientBegin = Color.FromArgb(89,135,214);
					_gripGradientEnd = Color.FromArgb(15,67,157);

					_buttonNormalForeColor = Color.FromArgb(0,0,0);
					_buttonNormalGradientBegin = Color.FromArgb(203,225,252);
					_buttonNormalGradientEnd = Color.FromArgb(126,166,225);

					_buttonHighlightedForeColor = Color.FromArgb(0,0,0);
					_buttonHighlightedGradientBegin = Color.FromArgb(255,255,220);
					_buttonHighlightedGradientEnd = Color.FromArgb(247,192,91);

					_buttonPressedForeColor = Color.FromArgb(0,0,0);
					_buttonPressedGradientBegin = Color.FromArgb(232,127,8);
					_buttonPressedGradientEnd = Color.FromArgb(248,219,124);

					_buttonCheckedForeColor = Color.FromArgb(0,0,0);
					_buttonCheckedGradientBegin = Color.FromArgb(251,230,148);
					_buttonCheckedGradientEnd = Color.FromArgb(239,150,21);

					_borderColor = System.Drawing.Color.FromArgb(0, 45, 150);

					break;
				}
				case (VisualStyle.Office2003Olive):
				{
					// Same order for OliveGreen: base first, then every color from literals equal
					// to that preset.
					_baseStyle = C1NavBarVisualStyle.OliveGreen;
					_baseTheme = C1NavBarTheme.OliveGreenTheme;

					_panelHeaderForeColor = Color.FromArgb(255,255,255);
					_panelHeaderGradientBegin = Color.FromArgb(175,192,130);
					_panelHeaderGradientEnd = Color.FromArgb(99,122,69);

					_sectionHeaderForeColor = Color.FromArgb(0,0,0);
					_sectionHeaderGradientBegin = Color.FromArgb(242,241,228);
					_sectionHeaderGradientEnd = Color.FromArgb(219,219,171);

					_separatorLightColor = Color.FromArgb(217,217,167);
					_separatorNormalColor = Color.FromArgb(181,196,143);

					_gripGradientBegin = Color.FromArgb(120,142,111);
					_gripGradientEnd = Color.FromArgb(73,91,68);

					_buttonNormalForeColor = Color.FromArgb(0,0,0);
					_buttonNormalGradientBegin = Color.FromArgb(234,240,207);
					_buttonNormalGradientEnd = Color.FromArgb(178,193,140);

					_buttonHighlightedForeColor = Color.FromArgb(0,0,0);
					_buttonHighlightedGradientBegin = Color.FromArgb(255,255,220);
					_buttonHighlightedGradientEnd = Color.FromArgb(247,192,91);

					_buttonPressedForeColor = Color.FromArgb(0,0,0);
					_buttonPressedGradientBegin = Color.FromArgb(232,127,8);
					_buttonPressedGradientEnd = Color.FromArgb(248,219,124);

					_buttonCheckedForeColor = Color.FromArgb(0,0,0);
					_buttonCheckedGradientBegin = Color.FromArgb(251,230,148);
					_buttonCheckedGradientEnd = Color.FromArgb(239,150,21);

					_borderColor = System.Drawing.Color.FromArgb(96, 128, 88);

					break;
				}
				case (VisualStyle.Office2003Silver):
				{
					// Same order for Silver; the literals match _silverTheme.
					_baseStyle = C1NavBarVisualStyle.Silver;
					_baseTheme = C1NavBarTheme.SilverTheme;

					_panelHeaderForeColor = Color.FromArgb(255,255,255);
					_panelHeaderGradientBegin = Color.FromArgb(168,167,191);
					_panelHeaderGradientEnd = Color.FromArgb(113, 112, 145);
			
					_sectionHeaderForeColor = Color.FromArgb(0,0,0);
					_sectionHeaderGradientBegin = Color.FromArgb(243,243,247);
					_sectionHeaderGradientEnd = Color.FromArgb(217,217,230);

					_separatorLightColor = Color.FromArgb(215,215,229);
					_separatorNormalColor = Color.FromArgb(147,145,176);
			
					_gripGradientBegin = Color.FromArgb(168,167,191);
					_gripGradientEnd = Color.FromArgb(120,119,151);
			
					_buttonNormalForeColor = Color.FromArgb(0,0,0);
					_buttonNormalGradientBegin = Color.FromArgb(225,226,236);
					_buttonNormalGradientEnd = Color.FromArgb(150,148,178);

					_buttonHighlightedForeColor = Color.FromArgb(0,0,0);
					_buttonHighlightedGradientBegin = Color.FromArgb(255,255,220);
					_buttonHighlightedGradientEnd = Color.FromArgb(247,192,91);
			
					_buttonPressedForeColor = Color.FromArgb(0,0,0);
					_buttonPressedGradientBegin = Color.FromArgb(232,127,8);
					_buttonPressedGradientEnd = Color.FromArgb(248,219,124);
			
					_buttonCheckedForeColor = Color.FromArgb(0,0,0);
					_buttonCheckedGradientBegin = Color.FromArgb(251,230,148);
					_buttonCheckedGradientEnd = Color.FromArgb(239,150,21);

					_borderColor = System.Drawing.Color.FromArgb(124, 124, 148);

					break;
				}
				// Returns without touching any field, so the previous base and colors, including
				// user edits, stay in effect.
				case (VisualStyle.System):
					break;
				default:
				{
					// Any other VisualStyle value lands here and sets Classic as the base and for
					// every color.
					_baseStyle = C1NavBarVisualStyle.Classic;
					_baseTheme = C1NavBarTheme.ClassicTheme;

					_panelHeaderForeColor = Color.FromArgb(255,255,255);
					_panelHeaderGradientBegin = Color.FromArgb(128,128,128);
					_panelHeaderGradientEnd = Color.FromArgb(128,128,128);

					_sectionHeaderForeColor = Color.FromArgb(0,0,0);
					_sectionHeaderGradientBegin = Color.FromArgb(246,245,244);
					_sectionHeaderGradientEnd = Color.FromArgb(214,210,203);
			
					_separatorLightColor = Color.FromArgb(212,208,200);
					_separatorNormalColor = Color.FromArgb(212,208,200);

					_gripGradientBegin = Color.FromArgb(212,208,200);
					_gripGradientEnd = Color.FromArgb(142,141,140);

					_buttonNormalForeColor = Color.FromArgb(0,0,0);
					_buttonNormalGradientBegin = Color.FromArgb(255,255,255);
					_buttonNormalGradientEnd = Color.FromArgb(214,210,202);

					_buttonHighlightedForeColor = Color.FromArgb(0,0,0);
					_buttonHighlightedGradientBegin = Color.FromArgb(182,189,210);
					_buttonHighlightedGradientEnd = Color.FromArgb(182,189,210);

					_buttonPressedForeColor = Color.FromArgb(255,255,255);
					_buttonPressedGradientBegin = Color.FromArgb(133,146,181);
					_buttonPressedGradientEnd = Color.FromArgb(133,146,181);

					_buttonCheckedForeColor = Color.FromArgb(0,0,0);
					_buttonCheckedGradientBegin = Color.FromArgb(212,213,216);
					_buttonCheckedGradientEnd = Color.FromArgb(212,213,216);

					_borderColor = System.Drawing.Color.FromArgb(128, 128, 128);

					break;
				}
			}
		}

		/// <summary>
		/// Initializes new instance of the C1NavBarTheme class.
		/// </summary>
		/// <param name="owner">C1NavBar object which theme belongs.</param>
		public C1NavBarTheme(C1NavBar owner)
		{
			_owner = owner;
			// _baseTheme is still null here, so SetBaseStyle takes its copy-everything branch. The
			// instance starts as an exact copy of Classic, with every ShouldSerialize member
			// returning false.
			this.SetBaseStyle(C1NavBarVisualStyle.Classic);
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets C1NavBarTheme object that implements "Classic" visual style. 
		/// </summary>
		public static C1NavBarTheme ClassicTheme
		{
			// Returns the shared preset itself, not a copy, so assigning its color properties
			// changes the baseline of every instance based on it.
			get
			{
				return _classicTheme;
			}
		}
		/// <summary>
		/// Gets C1NavBarTheme object that implements "Blue" visual style. 
		/// </summary>
		public static C1NavBarTheme BlueTheme
		{
			get
			{
				return _blueTheme;
			}
		}
		/// <summary>
		/// Gets C1NavBarTheme object that implements "Olive Green" visual style. 
		/// </summary>
		public static C1NavBarTheme OliveGreenTheme
		{
			get
			{
				return _oliveGreenTheme;
			}
		}
		/// <summary>
		/// Gets C1NavBarTheme object that implements "Silver" visual style. 
		/// </summary>
		public static C1NavBarTheme SilverTheme
		{
			get
			{
				return _silverTheme;
			}
		}
		/// <summary>
		/// Gets C1NavBarTheme object that implements "Royale" visual style. 
		/// </summary>
		public static C1NavBarTheme RoyaleTheme
		{
			get
			{
				return _royaleTheme;
			}
		}

		/// <summary>
		/// Setting the current style again does nothing once a base exists. Otherwise SetBaseStyle
		/// swaps the base and the owner repaints here, because SetBaseStyle itself never
		/// invalidates.
		/// </summary>
		internal C1NavBarVisualStyle BaseStyle
		{
			get{return _baseStyle;}
			set
			{
				// Example: the base is Classic and the user set BorderColor to red. Setting Blue
				// keeps red, since it differs from Classic's 128,128,128, while an unedited
				// PanelHeaderGradientBegin at 128,128,128 becomes 89,135,214.
				if (_baseTheme == null || _baseStyle != value)
				{
					this.SetBaseStyle(value);
					if (_owner != null)
						_owner.Invalidate();
				}
			}
		}

		/// <summary>
		/// Like every public color below, the setter stores the value without comparing it to the
		/// old one and calls Invalidate on the owner, so even assigning the current value causes a
		/// repaint.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.PanelHeaderForeColor", "Gets or sets the height of the button strip at the bottom of the navigation bar.")]
		public Color PanelHeaderForeColor
		{
			get{return _panelHeaderForeColor;}
			set{_panelHeaderForeColor = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializePanelHeaderForeColor()
		{
			// The Windows Forms designer finds ShouldSerialize<Name> and Reset<Name> by naming
			// convention. True means the value differs from the base preset and is written to
			// generated code. Color equality also compares names, so Color.White is not equal to
			// FromArgb(255,255,255) and would be written even though the pixels match.
			return _panelHeaderForeColor != _baseTheme._panelHeaderForeColor;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetPanelHeaderForeColor()
		{
			// Goes through the property setter rather than the field, so the owner repaints after
			// the restore.
			this.PanelHeaderForeColor = _baseTheme._panelHeaderForeColor;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.PanelHeaderGradientBegin", "Represents 1st background gradient color of panel header.")]
		public Color PanelHeaderGradientBegin
		{
			get{return _panelHeaderGradientBegin;}
			set{_panelHeaderGradientBegin = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializePanelHeaderGradientBegin()
		{
			// Right after construction both sides are Classic's 128,128,128, so this returns false
			// until the value is changed.
			return _panelHeaderGradientBegin != _baseTheme._panelHeaderGradientBegin;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetPanelHeaderGradientBegin()
		{
			// After this call the field equals the base value, so the matching ShouldSerialize
			// member returns false.
			this.PanelHeaderGradientBegin = _baseTheme._panelHeaderGradientBegin;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.PanelHeaderGradientEnd", "Represents 2nd background gradient color of panel header.")]
		public Color PanelHeaderGradientEnd
		{
			get{return _panelHeaderGradientEnd;}
			set{_panelHeaderGradientEnd = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializePanelHeaderGradientEnd()
		{
			// Example: with a Blue base the field starts at 4,57,148. Setting it to 0,0,0 makes
			// this true, and Reset returns it to 4,57,148.
			return _panelHeaderGradientEnd != _baseTheme._panelHeaderGradientEnd;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetPanelHeaderGradientEnd()
		{
			this.PanelHeaderGradientEnd = _baseTheme._panelHeaderGradientEnd;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.SectionHeaderForeColor", "Represents foreground color of section header.")]
		public Color SectionHeaderForeColor
		{
			get{return _sectionHeaderForeColor;}
			set{_sectionHeaderForeColor = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeSectionHeaderForeColor()
		{
			// Black is the section header fore color in every preset, so this stays false across
			// base switches unless the user picks another color.
			return _sectionHeaderForeColor != _baseTheme._sectionHeaderForeColor;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetSectionHeaderForeColor()
		{
			this.SectionHeaderForeColor = _baseTheme._sectionHeaderForeColor;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.SectionHeaderGradientBegin", "Represents 1st background gradient color of section header.")]
		public Color SectionHeaderGradientBegin
		{
			get{return _sectionHeaderGradientBegin;}
			set{_sectionHeaderGradientBegin = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeSectionHeaderGradientBegin()
		{
			// Classic holds 246,245,244 here and Silver 243,243,247. Switching an unedited
			// instance from Classic to Silver moves the field to 243,243,247, and this still
			// returns false.
			return _sectionHeaderGradientBegin != _baseTheme._sectionHeaderGradientBegin;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetSectionHeaderGradientBegin()
		{
			this.SectionHeaderGradientBegin = _baseTheme._sectionHeaderGradientBegin;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.SectionHeaderGradientEnd", "Represents 2nd background gradient color of section header.")]
		public Color SectionHeaderGradientEnd
		{
			get{return _sectionHeaderGradientEnd;}
			set
			{_sectionHeaderGradientEnd = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeSectionHeaderGradientEnd()
		{
			// With a Classic base this compares against 214,210,203. A switch to OliveGreen moves
			// an unedited value to 219,219,171.
			return _sectionHeaderGradientEnd != _baseTheme._sectionHeaderGradientEnd;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetSectionHeaderGradientEnd()
		{
			this.SectionHeaderGradientEnd = _baseTheme._sectionHeaderGradientEnd;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.SeparatorLightColor", "Represents color of horizontal rule in C1NavBar section header.")]
		public Color SeparatorLightColor
		{
			get{return _separatorLightColor;}
			set{this._separatorLightColor = value;
			if(this._owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeSeparatorLightColor()
		{
			// Classic and Royale give the light and normal separators the same value (212,208,200
			// and 235,233,237 respectively), so under those bases both fields compare equal to it.
			return _separatorLightColor != _baseTheme._separatorLightColor;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetSeparatorLightColor()
		{
			this.SeparatorLightColor = _baseTheme._separatorLightColor;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.SeparatorNormalColor", "Represents color of horizontal rule between C1NavBar sections.")]
		public Color SeparatorNormalColor
		{
			get{return _separatorNormalColor;}
			set{_separatorNormalColor = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeSeparatorNormalColor()
		{
			// Silver sets normal to 147,145,176 against light 215,215,229, so a Silver base yields
			// two distinct separator colors.
			return _separatorNormalColor != _baseTheme._separatorNormalColor;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetSeparatorNormalColor()
		{
			this.SeparatorNormalColor = _baseTheme._separatorNormalColor;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.GripGradientBegin", "Represents 1st gradient color of grip line.")]
		public Color GripGradientBegin
		{
			get{return _gripGradientBegin;}
			set{_gripGradientBegin = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeGripGradientBegin()
		{
			// The grip gradient is copied and compared like the other colors. GripBorderColor and
			// GripBackground are separate members and take no part in this base handling.
			return _gripGradientBegin != _baseTheme._gripGradientBegin;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetGripGradientBegin()
		{
			this.GripGradientBegin = _baseTheme._gripGradientBegin;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.GripGradientEnd", "Represents 2nd gradient color of grip line.")]
		public Color GripGradientEnd
		{
			get{return _gripGradientEnd;}
			set{_gripGradientEnd = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeGripGradientEnd()
		{
			// OliveGreen ends the grip at 73,91,68 and Classic at 142,141,140. An unedited value
			// follows whichever base is current.
			return _gripGradientEnd != _baseTheme._gripGradientEnd;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetGripGradientEnd()
		{
			this.GripGradientEnd = _baseTheme._gripGradientEnd;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonNormalForeColor", "Represents foreground color of button in normal state.")]
		public Color ButtonNormalForeColor
		{
			get{return _buttonNormalForeColor;}
			set{_buttonNormalForeColor = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonNormalForeColor()
		{
			// Black in all five presets, so a base switch never changes an unedited value and this
			// stays false until the user picks another color.
			return _buttonNormalForeColor != _baseTheme._buttonNormalForeColor;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonNormalForeColor()
		{
			this.ButtonNormalForeColor = _baseTheme._buttonNormalForeColor;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonNormalGradientBegin", "Represents 1st gradient color of button background in normal state.")]
		public Color ButtonNormalGradientBegin
		{
			get{return _buttonNormalGradientBegin;}
			set{_buttonNormalGradientBegin = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonNormalGradientBegin()
		{
			// Classic and Royale both start this gradient at 255,255,255, so switching between
			// those two bases leaves the field as it was, edited or not.
			return _buttonNormalGradientBegin != _baseTheme._buttonNormalGradientBegin;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonNormalGradientBegin()
		{
			this.ButtonNormalGradientBegin = _baseTheme._buttonNormalGradientBegin;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonNormalGradientEnd", "Represents 2nd gradient color of button background in normal state.")]
		public Color ButtonNormalGradientEnd
		{
			get{return _buttonNormalGradientEnd;}
			set{_buttonNormalGradientEnd = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonNormalGradientEnd()
		{
			// Blue ends the normal button gradient at 126,166,225. Changing it to anything else
			// makes this true.
			return _buttonNormalGradientEnd != _baseTheme._buttonNormalGradientEnd;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonNormalGradientEnd()
		{
			this.ButtonNormalGradientEnd = _baseTheme._buttonNormalGradientEnd;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonHighlightedForeColor", "Represents foreground color of button when it is highlighted.")]
		public Color ButtonHighlightedForeColor
		{
			get{return _buttonHighlightedForeColor;}
			set{_buttonHighlightedForeColor = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonHighlightedForeColor()
		{
			// Black in every preset, like the normal and checked fore colors.
			return _buttonHighlightedForeColor != _baseTheme._buttonHighlightedForeColor;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonHighlightedForeColor()
		{
			this.ButtonHighlightedForeColor = _baseTheme._buttonHighlightedForeColor;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonHighlightedGradientBegin", "Represents 1st gradient color of button background when it is highlighted.")]
		public Color ButtonHighlightedGradientBegin
		{
			get{return _buttonHighlightedGradientBegin;}
			set{_buttonHighlightedGradientBegin = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonHighlightedGradientBegin()
		{
			// Classic uses 182,189,210, Royale 194,207,229, and the other three 255,255,220.
			// Switching among Blue, OliveGreen and Silver leaves this value unchanged.
			return _buttonHighlightedGradientBegin != _baseTheme._buttonHighlightedGradientBegin;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonHighlightedGradientBegin()
		{
			this.ButtonHighlightedGradientBegin = _baseTheme._buttonHighlightedGradientBegin;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonHighlightedGradientEnd", "Represents 2nd gradient color of button background when it is highlighted.")]
		public Color ButtonHighlightedGradientEnd
		{
			get{return _buttonHighlightedGradientEnd;}
			set{_buttonHighlightedGradientEnd = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonHighlightedGradientEnd()
		{
			// Blue, OliveGreen and Silver share 247,192,91 here, so a switch among them keeps the
			// field and this result as they were.
			return _buttonHighlightedGradientEnd != _baseTheme._buttonHighlightedGradientEnd;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonHighlightedGradientEnd()
		{
			this.ButtonHighlightedGradientEnd = _baseTheme._buttonHighlightedGradientEnd;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonPressedForeColor", "Represents foreground color of button when it is pressed.")]
		public Color ButtonPressedForeColor
		{
			get{return _buttonPressedForeColor;}
			set{_buttonPressedForeColor = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonPressedForeColor()
		{
			// Pressed fore differs most between presets: white under Classic, black under Blue,
			// OliveGreen and Silver, and 68,68,68 under Royale. A switch from Classic to Blue
			// turns an unedited white into black.
			return _buttonPressedForeColor != _baseTheme._buttonPressedForeColor;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonPressedForeColor()
		{
			this.ButtonPressedForeColor = _baseTheme._buttonPressedForeColor;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonPressedGradientBegin", "Represents 1st gradient color of button background when it is pressed.")]
		public Color ButtonPressedGradientBegin
		{
			get{return _buttonPressedGradientBegin;}
			set{_buttonPressedGradientBegin = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonPressedGradientBegin()
		{
			// Blue, OliveGreen and Silver start the pressed gradient at 232,127,8, while Classic
			// uses 133,146,181 for both ends.
			return _buttonPressedGradientBegin != _baseTheme._buttonPressedGradientBegin;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonPressedGradientBegin()
		{
			this.ButtonPressedGradientBegin = _baseTheme._buttonPressedGradientBegin;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonPressedGradientEnd", "Represents 2nd gradient color of button background when it is pressed.")]
		public Color ButtonPressedGradientEnd
		{
			get{return _buttonPressedGradientEnd;}
			set{_buttonPressedGradientEnd = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonPressedGradientEnd()
		{
			// Returns false for an unedited instance with any of the three Office-like bases,
			// since all three hold 248,219,124 here.
			return _buttonPressedGradientEnd != _baseTheme._buttonPressedGradientEnd;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonPressedGradientEnd()
		{
			this.ButtonPressedGradientEnd = _baseTheme._buttonPressedGradientEnd;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonCheckedForeColor", "Represents foreground color of button when it is in checked state.")]
		public Color ButtonCheckedForeColor
		{
			get{return _buttonCheckedForeColor;}
			set{_buttonCheckedForeColor = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonCheckedForeColor()
		{
			// Black in all five presets.
			return _buttonCheckedForeColor != _baseTheme._buttonCheckedForeColor;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonCheckedForeColor()
		{
			this.ButtonCheckedForeColor = _baseTheme._buttonCheckedForeColor;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonCheckedGradientBegin", "Represents 1st gradient color of button background when it is in checked state.")]
		public Color ButtonCheckedGradientBegin
		{
			get{return _buttonCheckedGradientBegin;}
			set{_buttonCheckedGradientBegin = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonCheckedGradientBegin()
		{
			// Classic uses 212,213,216 for both checked ends and Royale 226,229,238, so under
			// those bases begin and end compare against the same value.
			return _buttonCheckedGradientBegin != _baseTheme._buttonCheckedGradientBegin;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonCheckedGradientBegin()
		{
			this.ButtonCheckedGradientBegin = _baseTheme._buttonCheckedGradientBegin;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonCheckedGradientEnd", "Represents 2nd gradient color of button background when it is in checked state.")]
		public Color ButtonCheckedGradientEnd
		{
			get{return _buttonCheckedGradientEnd;}
			set{_buttonCheckedGradientEnd = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeButtonCheckedGradientEnd()
		{
			// With a Blue, OliveGreen or Silver base this compares against 239,150,21.
			return _buttonCheckedGradientEnd != _baseTheme._buttonCheckedGradientEnd;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetButtonCheckedGradientEnd()
		{
			this.ButtonCheckedGradientEnd = _baseTheme._buttonCheckedGradientEnd;
		}
		#endregion

		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.BorderColor", "Represents border color.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get{return _borderColor;}
			set{_borderColor = value;
			if(_owner != null)
				_owner.Invalidate();}
		}

		#region ** custom serialization of base color implementation
		
		/// <summary>
		/// Restores all 23 public colors to the base preset by calling each Reset member in turn.
		/// Each goes through a setter, so the owner gets one Invalidate per color. The base style
		/// and the internal border, icon and brush members are left as they are.
		/// </summary>
		internal void Reset()
		{
			this.ResetBorderColor();
			this.ResetButtonCheckedForeColor();
			this.ResetButtonCheckedGradientBegin();
			this.ResetButtonCheckedGradientEnd();
			this.ResetButtonHighlightedForeColor();
			this.ResetButtonHighlightedGradientBegin();
			this.ResetButtonHighlightedGradientEnd();
			this.ResetButtonNormalForeColor();
			this.ResetButtonNormalGradientBegin();
			this.ResetButtonNormalGradientEnd();
			this.ResetButtonPressedForeColor();
			this.ResetButtonPressedGradientBegin();
			this.ResetButtonPressedGradientEnd();
			this.ResetGripGradientBegin();
			this.ResetGripGradientEnd();
			this.ResetPanelHeaderForeColor();
			this.ResetPanelHeaderGradientBegin();
			this.ResetPanelHeaderGradientEnd();
			this.ResetSectionHeaderForeColor();
			this.ResetSectionHeaderGradientBegin();
			this.ResetSectionHeaderGradientEnd();
			this.ResetSeparatorLightColor();
			this.ResetSeparatorNormalColor();
		}

		/// <summary>
		/// Tell to Designer if should serialize.
		/// </summary>
		protected bool ShouldSerializeBorderColor()
		{
			// Preset border colors are Classic 128,128,128, Blue 0,45,150, OliveGreen 96,128,88,
			// Silver 124,124,148 and Royale 167,166,170.
			return _borderColor != _baseTheme._borderColor;
		}

		/// <summary>
		/// Tell to Designer to reset.
		/// </summary>
		protected void ResetBorderColor()
		{
			// Uses the setter, so restoring the border also repaints the owner.
			this.BorderColor = _baseTheme._borderColor;
		}
		#endregion

		/// <summary>
		/// These have no ShouldSerialize or Reset pair and no preset value, unlike the public
		/// colors; the setter still repaints the owner.
		/// </summary>
		internal Color ButtonNormalBorderColor
		{
			get{return _buttonNormalBorderColor;}
			set{_buttonNormalBorderColor = value;
				if(_owner != null)
					_owner.Invalidate();
			}
		}

		internal Color ButtonCheckedBorderColor
		{
			get{return _buttonCheckedBorderColor;}
			set{_buttonCheckedBorderColor = value;
				if(_owner != null)
					_owner.Invalidate();
			}
		}

		internal Color ButtonPressedBorderColor
		{
			get{return _buttonPressedBorderColor;}
			set{_buttonPressedBorderColor = value;
				if(_owner != null)
					_owner.Invalidate();
			}
		}

		internal Color ButtonHighlightedBorderColor
		{
			get{return _buttonHighlightedBorderColor;}
			set{_buttonHighlightedBorderColor = value;
				if(_owner != null)
					_owner.Invalidate();
			}
		}

		internal Color GripBorderColor
		{
			get{return _gripBorderColor;}
			set{_gripBorderColor = value;
				if(_owner != null)
					_owner.Invalidate();
			}
		}

		/// <summary>
		/// Auto-properties: assignment only stores the value and does not invalidate the owner,
		/// unlike the color properties above.
		/// </summary>
		internal Color MoreIconDefaultColor
		{
			get;set;
		}

		internal Color MoreIconHotColor
		{
			get; set;
		}

		internal Color MoreIconPressedColor
		{
			get; set;
		}

		internal Color CollapseIconDefaultColor
		{
			get; set;
		}

		internal Color CollapseIconHotColor
		{
			get; set;
		}

		internal Color CollapseIconPressedColor
		{
			get; set;
		}

		/// <summary>
		/// Brush helpers from C1.Win.Themes.Shared. Nothing in this class assigns or reads them;
		/// they are plain stored values.
		/// </summary>
		internal C1.Win.Themes.Shared.ThemeBrushHelper ButtonNormalBackground
		{
			get; set;
		}

		internal C1.Win.Themes.Shared.ThemeBrushHelper ButtonHighlightedBackground
		{
			get; set;
		}

		internal C1.Win.Themes.Shared.ThemeBrushHelper ButtonPressedBackground
		{
			get; set;
		}

		internal C1.Win.Themes.Shared.ThemeBrushHelper ButtonCheckedBackground
		{
			get; set;
		}

		internal C1.Win.Themes.Shared.ThemeBrushHelper GripBackground
		{
			get; set;
		}

		internal C1.Win.Themes.Shared.ThemeBrushHelper PanelHeaderBackground
		{
			get; set;
		}

		internal C1.Win.Themes.Shared.ThemeBrushHelper SectionHeaderBackground
		{
			get; set;
		}

		#endregion

		/// <summary>
		/// Switches the base preset for the Classic, Blue, OliveGreen, Silver and Royale styles.
		/// With no previous base it copies all 23 colors. Otherwise it replaces each color only if
		/// it still equals the old base's value, so edits survive and untouched colors follow the
		/// new preset. It does not repaint; BaseStyle does that.
		/// </summary>
		private void SetBaseStyle(C1NavBarVisualStyle baseStyle)
		{
			C1NavBarTheme theme = null;
			switch(baseStyle)
			{
				case C1NavBarVisualStyle.Classic:
					theme = _classicTheme;
					break;
				case C1NavBarVisualStyle.Blue:
					theme = _blueTheme;
					break;
				case C1NavBarVisualStyle.OliveGreen:
					theme = _oliveGreenTheme;
					break;
				case C1NavBarVisualStyle.Silver:
					theme = _silverTheme;
					break;
				case C1NavBarVisualStyle.Royale:
					theme = _royaleTheme;
					break;
			}

			// A null base means no preset has been applied yet, so there are no edits to keep and
			// the else branch copies everything.
			if(_baseTheme != null)
			{
				// Edits are detected by value only. A color the user set to exactly the old base
				// value looks unedited and is replaced. Example: with a Blue base and BorderColor
				// left at 0,45,150, switching to Silver makes it 124,124,148.
				if(_panelHeaderForeColor == _baseTheme._panelHeaderForeColor)
					_panelHeaderForeColor = theme._panelHeaderForeColor;
				if(_panelHeaderGradientBegin == _baseTheme._panelHeaderGradientBegin)
					_panelHeaderGradientBegin = theme._panelHeaderGradientBegin;
				if(_panelHeaderGradientEnd == _baseTheme._panelHeaderGradientEnd)
					_panelHeaderGradientEnd = theme._panelHeaderGradientEnd;

				if(_sectionHeaderForeColor == _baseTheme._sectionHeaderForeColor)
					_sectionHeaderForeColor = theme._sectionHeaderForeColor;
				if(_sectionHeaderGradientBegin == _baseTheme._sectionHeaderGradientBegin)
					_sectionHeaderGradientBegin = theme._sectionHeaderGradientBegin;
				if(_sectionHeaderGradientEnd == _baseTheme._sectionHeaderGradientEnd)
					_sectionHeaderGradientEnd = theme._sectionHeaderGradientEnd;
				
				if(_separatorLightColor == _baseTheme._separatorLightColor)
					_separatorLightColor = theme._separatorLightColor;
				if(_separatorNormalColor == _baseTheme._separatorNormalColor)
					_separatorNormalColor = theme._separatorNormalColor;

				if(_gripGradientBegin == _baseTheme._gripGradientBegin)
					_gripGradientBegin = theme._gripGradientBegin;
				if(_gripGradientEnd == _baseTheme._gripGradientEnd)
					_gripGradientEnd = theme._gripGradientEnd;
				
				// The normal, highlighted and checked fore colors are black in every preset, so
				// these comparisons leave unedited values as they were.
				if(_buttonNormalForeColor == _baseTheme._buttonNormalForeColor)
					_buttonNormalForeColor = theme._buttonNormalForeColor;
				if(_buttonNormalGradientBegin == _baseTheme._buttonNormalGradientBegin)
					_buttonNormalGradientBegin = theme._buttonNormalGradientBegin;
				if(_buttonNormalGradientEnd == _baseTheme._buttonNormalGradientEnd)
					_buttonNormalGradientEnd = theme._buttonNormalGradientEnd;
				
				if(_buttonHighlightedForeColor == _baseTheme._buttonHighlightedForeColor)
					_buttonHighlightedForeColor = theme._buttonHighlightedForeColor;
				if(_buttonHighlightedGradientBegin == _baseTheme._buttonHighlightedGradientBegin)
					_buttonHighlightedGradientBegin = theme._buttonHighlightedGradientBegin;
				if(_buttonHighlightedGradientEnd == _baseTheme._buttonHighlightedGradientEnd)
					_buttonHighlightedGradientEnd = theme._buttonHighlightedGradientEnd;
				
				// This is where an unedited pressed fore color switches, for example from
				// 255,255,255 under Classic to 68,68,68 under Royale.
				if(_buttonPressedForeColor == _baseTheme._buttonPressedForeColor)
					_buttonPressedForeColor = theme._buttonPressedForeColor;
				if(_buttonPressedGradientBegin == _baseTheme._buttonPressedGradientBegin)
					_buttonPressedGradientBegin = theme._buttonPressedGradientBegin;
				if(_buttonPressedGradientEnd == _baseTheme._buttonPressedGradientEnd)
					_buttonPressedGradientEnd = theme._buttonPressedGradientEnd;
				
				if(_buttonCheckedForeColor == _baseTheme._buttonCheckedForeColor)
					_buttonCheckedForeColor = theme._buttonCheckedForeColor;
				if(_buttonCheckedGradientBegin == _baseTheme._buttonCheckedGradientBegin)
					_buttonCheckedGradientBegin = theme._buttonCheckedGradientBegin;
				if(_buttonCheckedGradientEnd == _baseTheme._buttonCheckedGradientEnd)
					_buttonCheckedGradientEnd = theme._buttonCheckedGradientEnd;

				if(_borderColor == _baseTheme._borderColor)
					_borderColor = theme._borderColor;
			}
			else
			{
				// First-time path: every field takes the new preset's value, which makes the
				// instance match that preset exactly.
				_panelHeaderForeColor = theme._panelHeaderForeColor;
				_panelHeaderGradientBegin = theme._panelHeaderGradientBegin;
				_panelHeaderGradientEnd = theme._panelHeaderGradientEnd;

				_sectionHeaderForeColor = theme._sectionHeaderForeColor;
				_sectionHeaderGradientBegin = theme._sectionHeaderGradientBegin;
				_sectionHeaderGradientEnd = theme._sectionHeaderGradientEnd;
				
				_separatorLightColor = theme._separatorLightColor;
				_separatorNormalColor = theme._separatorNormalColor;

				_gripGradientBegin = theme._gripGradientBegin;
				_gripGradientEnd = theme._gripGradientEnd;
				
				_buttonNormalForeColor = theme._buttonNormalForeColor;
				_buttonNormalGradientBegin = theme._buttonNormalGradientBegin;
				_buttonNormalGradientEnd = theme._buttonNormalGradientEnd;
				
				_buttonHighlightedForeColor = theme._buttonHighlightedForeColor;
				_buttonHighlightedGradientBegin = theme._buttonHighlightedGradientBegin;
				_buttonHighlightedGradientEnd = theme._buttonHighlightedGradientEnd;
				
				_buttonPressedForeColor = theme._buttonPressedForeColor;
				_buttonPressedGradientBegin = theme._buttonPressedGradientBegin;
				_buttonPressedGradientEnd = theme._buttonPressedGradientEnd;
				
				_buttonCheckedForeColor = theme._buttonCheckedForeColor;
				_buttonCheckedGradientBegin = theme._buttonCheckedGradientBegin;
				_buttonCheckedGradientEnd = theme._buttonCheckedGradientEnd;

				_borderColor = theme._borderColor;
			}
			// Set after the comparisons. Doing it first would compare against the new preset and
			// leave every unedited color on the old preset's values.
			_baseStyle = baseStyle;
			_baseTheme = theme;
		}
	}

	#endregion

}
