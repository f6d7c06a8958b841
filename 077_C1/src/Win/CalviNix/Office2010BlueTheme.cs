/*
 * Supplies the colors of the Office2010Blue style on top of Office2007BlueStyle. The header, tab
 * and button factories first take the instance built by the base class and then overwrite selected
 * fields before returning it, so fields not named here keep the inherited values. The per-state
 * glyph colors work differently: ApplyStateAppearances does not call base and builds all six state
 * entries itself, then adjusts three fields of three of them. The look-and-feel property reports
 * the Office2010 family, shared with the Silver and Black variants.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// A class that implements the <see cref="VisualStyle.Office2010Blue"/> visual style colors.
	/// </summary>
	internal class Office2010BlueTheme : Office2007BlueStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Office2010BlueTheme"/> class.
		/// </summary>
		/// <param name="mgr">A <see cref="IStyledControl"/> instance.</param>
		public Office2010BlueTheme(IStyledControl mgr) : base(mgr) { }

		#region Public

		/// <summary>
		/// Returns a <see cref="LookAndFeelEnum"/> enumeration value.
		/// </summary>
		public override LookAndFeelEnum LookAndFeelStyle
		{
			// The same value is returned by the Office2010 Silver and Black themes, so the look
			// and feel marks the family and not the color variant.
			get { return LookAndFeelEnum.Office2010; }
		}

		/// <summary>
		/// Returns a <see cref="VisualStyle"/> enumeration value.
		/// </summary>
		public override VisualStyle GetVisualStyle()
		{
			return VisualStyle.Office2010Blue;
		}

		#endregion

		#region Protected

		/// <summary>
		/// Returns a <see cref="BackgroundColorSet"/> instance.
		/// </summary>
		/// <returns>An instance of the <see cref="BackgroundColorSet"/> class.</returns>
		protected override BackgroundColorSet CreateHeaderAppearance()
		{
			// The base instance is changed in place and returned, so every header field set below
			// takes precedence over the value the base class set.
			BackgroundColorSet colors = base.CreateHeaderAppearance();
			colors.MenuBorder = Color.FromArgb(133, 158, 191);
			colors.StandardImageGutterBegin = Color.FromArgb(219, 235, 255);
			colors.StandardImageGutterEnd = Color.FromArgb(198, 215, 237);
			colors.TopLevelItemText = Color.Black;
			colors.TopLevelItemPressedText = Color.FromArgb(21, 66, 139);
			// The selected sub-level background and border are the same values as in the Silver
			// and Black Office2010 themes.
			colors.SubLevelSelectedBackground = Color.FromArgb(219, 225, 231);
			colors.SubLevelSelectedBorder = Color.FromArgb(186, 196, 207);
			return colors;
		}

		/// <summary>
		/// Returns the base <see cref="Color"/> of the style.
		/// </summary>
		public override Color GetBaseColor()
		{
			return GetColor(15726333);
		}

		/// <summary>
		/// Returns the shadow <see cref="Color"/> of the style.
		/// </summary>
		public override Color ShadowColor
		{
			get { return GetColor(12373475); }
		}

		/// <summary>
		/// Returns a <see cref="TabAppearance"/> instance.
		/// </summary>
		/// <returns>An instance of the <see cref="TabAppearance"/> class.</returns>
		protected override TabAppearance CreateTabAppearance()
		{
			// The base result is edited and returned, so tab fields not set below keep the
			// Office2007Blue values.
			TabAppearance colors = base.CreateTabAppearance();
			colors.TabInnerHot = GetColor(12308198);
			colors.TabStripGradientPressedBegin = GetColor(11646394);
			// A chained assignment evaluates once and stores that one color in both properties.
			colors.TabStripGradientBegin = colors.TabStripGradientPressedEnd = GetColor(12110299);
			// Both the active and inactive tab strip borders become black.
			colors.ActiveTabStripBorder = colors.InactiveTabStripBorder = Color.Black;
			// Three stops at 0, 0.3 and 1 are set to match the three-color inactive arrays below;
			// keep their lengths equal if either is changed.
			colors.TabBackgroundPositions = new float[] { 0, 0.3f, 1 };
			colors.InactiveTabBackground = new Color[]
			{
				GetColor(14082026), GetColor(13162474), GetColor(13162473)
			};
			// The first two colors are equal, so the strip background stays on one color up to the
			// 0.3 stop before moving toward the third.
			colors.InactiveTabStripBackground = new Color[]
			{
				GetColor(16120575), GetColor(16120575), GetColor(15726333)
			};
			return colors;
		}
		
		/// <summary>
		/// Returns a <see cref="ButtonAppearance"/> instance.
		/// </summary>
		/// <returns>An instance of the <see cref="ButtonAppearance"/> class.</returns>
		protected override ButtonAppearance CreateButtonAppearance()
		{
			// Takes the base button colors and replaces the inner color and the border blends.
			ButtonAppearance colors = base.CreateButtonAppearance();
			colors.Inner = GetColor(12308198);
			// All five outside border colors are the same, so this blend draws a single color
			// whatever the stops are.
			colors.OutsideBorderBlend = new Color[]
			{
				GetColor(16242763), GetColor(16242763), GetColor(16242763), GetColor(16242763), GetColor(16242763)
			};
			// Five stops at 0, 0.45, 0.55, 0.65 and 1 match the five outside border colors.
			colors.OutsideBorderPosition = new float[] { 0, 0.45f, 0.55f, 0.65f, 1 };
			colors.InsideBorderBlend = new Color[]
			{
				GetColor(16641715), GetColor(16639116), GetColor(16639629), GetColor(16640673), GetColor(16645611)
			};
			return colors;
		}

		/// <summary>
		/// Fills the per-state <see cref="ItemColorSet" /> dictionary.
		/// </summary>
		/// <param name="colors">A dictionary of <see cref="ItemColorSet"/> instances.</param>
		protected override void ApplyStateAppearances(Dictionary<GlyphState, ItemColorSet> colors)
		{
			// Base is not called, so all six states are built here and none of the Office2007Blue
			// state colors survive. Each entry pairs two four- or six-color arrays with a stop
			// array of the same length.
			colors[GlyphState.Normal] = new ItemColorSet(
				GetColor(6656975), GetColor(14214902), GetColor(5668273), GetColor(15397625), GetColor(9276813),
				new Color[] { GetColor(14938111), GetColor(12967679), GetColor(11391487), GetColor(12704767) },
				new Color[] { GetColor(14938111), GetColor(12967679), GetColor(11391487), GetColor(12704767) },
				new float[] { 0, 0.38f, 0.42f, 1 });
			// Hot uses stops at 0, 0.48, 0.72 and 1 instead of the 0, 0.38, 0.42, 1 layout shared
			// by Normal, Pressed and Checked.
			colors[GlyphState.Hot] = new ItemColorSet(
				GetColor(6656975), GetColor(14214902), GetColor(5668273), GetColor(15397625), GetColor(1393291),
				new Color[] { GetColor(9339237), GetColor(9339237), GetColor(9339237), GetColor(16766018) },
				new Color[] { GetColor(16767084), GetColor(16767596), GetColor(16767596), GetColor(16774272) },
				new float[] { 0, 0.48f, 0.72f, 1 });
			colors[GlyphState.Pressed] = new ItemColorSet(
				GetColor(6656975), GetColor(14214902), GetColor(5668273), GetColor(15397625), GetColor(1393291),
				new Color[] { GetColor(9339237), GetColor(9339237), GetColor(9339237), GetColor(13944237) },
				new Color[] { GetColor(16101485), GetColor(15242066), GetColor(14777135), GetColor(16774272) },
				new float[] { 0, 0.38f, 0.42f, 1 });
			// Checked passes the same four colors for both arrays, as Normal does.
			colors[GlyphState.Checked] = new ItemColorSet(
				GetColor(6656975), GetColor(14214902), GetColor(1393291), GetColor(15397625), GetColor(1393291),
				new Color[] { GetColor(14411766), GetColor(12111854), GetColor(10930420), GetColor(12177908) },
				new Color[] { GetColor(14411766), GetColor(12111854), GetColor(10930420), GetColor(12177908) },
				new float[] { 0, 0.38f, 0.42f, 1 });
			// Exposed places its third stop at 0.62.
			colors[GlyphState.Exposed] = new ItemColorSet(
				GetColor(14536603), GetColor(16773818), GetColor(1393291), GetColor(15397625), GetColor(1393291),
				new Color[] { GetColor(14536603), GetColor(12955261), GetColor(12757625), GetColor(13881276) },
				new Color[] { GetColor(16772768), GetColor(16769383), GetColor(16769902), GetColor(16775096) },
				new float[] { 0, 0.38f, 0.62f, 1 });
			// Six colors against six stops at 0, 0.10, 0.16, 0.45, 0.55 and 1.
			colors[GlyphState.ExposedHot] = new ItemColorSet(
				GetColor(6656975), GetColor(16433249), GetColor(5668273), GetColor(15397625), GetColor(2117001),
				new Color[] { GetColor(9339237), GetColor(9339237), GetColor(9339237), GetColor(9470824), GetColor(9470824), GetColor(16624913) },
				new Color[] { GetColor(13407846), GetColor(15181421), GetColor(16560493), GetColor(16755270), GetColor(16747781), GetColor(16761936) },
				new float[] { 0, 0.10f, 0.16f, 0.45f, 0.55f, 1 });
			// These writes must follow the entries above, because reading a missing key from a
			// Dictionary throws KeyNotFoundException. They replace the border and inner colors
			// passed to the constructors of Exposed, Hot and ExposedHot.
			colors[GlyphState.Exposed].ButtonBorder = Color.FromArgb(133, 158, 191);
			colors[GlyphState.Exposed].Inner = Color.FromArgb(247, 255, 255);
			colors[GlyphState.Exposed].InnerExp = Color.FromArgb(212, 229, 246);
			colors[GlyphState.Hot].ButtonBorder = Color.FromArgb(133, 158, 191);
			colors[GlyphState.Hot].Inner = Color.FromArgb(214, 227, 243);
			colors[GlyphState.Hot].InnerExp = Color.FromArgb(190, 210, 233);
			// ExposedHot gets a darker border and inner pair than Hot; for example its inner red
			// channel is 146 against 214 for Hot.
			colors[GlyphState.ExposedHot].ButtonBorder = Color.FromArgb(122, 147, 176);
			colors[GlyphState.ExposedHot].Inner = Color.FromArgb(146, 170, 201);
			colors[GlyphState.ExposedHot].InnerExp = Color.FromArgb(159, 183, 214);
		}
		#endregion
	}
}
