/*
 * Supplies the colors of the Office2010Silver style on top of Office2007SilverStyle. The header,
 * tab and button factories take the instance built by the base class, overwrite selected fields
 * and return it, so any field not named here keeps its inherited value. ApplyStateAppearances does
 * not call base: it builds all six glyph state entries itself and then replaces the border and
 * inner colors of the Exposed, Hot and ExposedHot entries. The look-and-feel property reports the
 * Office2010 family, shared with the Blue and Black variants.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// A class that implements the <see cref="VisualStyle.Office2010Silver"/> visual style colors.
	/// </summary>
	internal class Office2010SilverTheme : Office2007SilverStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Office2010SilverTheme"/> class.
		/// </summary>
		/// <param name="mgr">A <see cref="IStyledControl"/> instance.</param>
		public Office2010SilverTheme(IStyledControl mgr) : base(mgr) { }

		#region Public

		/// <summary>
		/// Returns a <see cref="LookAndFeelEnum"/> enumeration value.
		/// </summary>
		public override LookAndFeelEnum LookAndFeelStyle
		{
			// Matches the Blue and Black Office2010 themes; the color variant is told apart by
			// GetVisualStyle below.
			get { return LookAndFeelEnum.Office2010; }
		}

		/// <summary>
		/// Returns a <see cref="VisualStyle"/> enumeration value.
		/// </summary>
		public override VisualStyle GetVisualStyle()
		{
			return VisualStyle.Office2010Silver;
		}

		#endregion

		#region Protected

		/// <summary>
		/// Returns a <see cref="BackgroundColorSet"/> instance.
		/// </summary>
		/// <returns>An instance of the <see cref="BackgroundColorSet"/> class.</returns>
		protected override BackgroundColorSet CreateHeaderAppearance()
		{
			// The base instance is changed in place, so the header fields set below override
			// whatever the base class put there.
			BackgroundColorSet colors = base.CreateHeaderAppearance();
			colors.MenuBorder = Color.FromArgb(164, 171, 178);
			colors.StandardImageGutterBegin = Color.FromArgb(240, 243, 247);
			colors.StandardImageGutterEnd = Color.FromArgb(213, 218, 223);
			colors.TopLevelItemText = Color.Black;
			colors.TopLevelItemPressedText = Color.FromArgb(21, 66, 139);
			// These selected sub-level colors are the same as in the other Office2010 themes.
			colors.SubLevelSelectedBackground = Color.FromArgb(219, 225, 231);
			colors.SubLevelSelectedBorder = Color.FromArgb(186, 196, 207);
            return colors;
		}

		/// <summary>
		/// Returns the base <see cref="Color"/> of the style.
		/// </summary>
		public override Color GetBaseColor()
		{
			// The same integer is passed to GetColor for each of the three inactive tab strip
			// colors further down.
			return GetColor(16777215);
		}

		/// <summary>
		/// Returns the shadow <see cref="Color"/> of the style.
		/// </summary>
		public override Color ShadowColor
		{
			get { return GetColor(14344164); }
		}

        /// <summary>
        /// Returns a <see cref="ButtonAppearance"/> instance.
        /// </summary>
        /// <returns>An instance of the <see cref="ButtonAppearance"/> class.</returns>
        protected override ButtonAppearance CreateButtonAppearance()
        {
            // Only the inner color and the two border blends are replaced; every other button
            // field keeps the base value.
            ButtonAppearance colors = base.CreateButtonAppearance();
			colors.Inner = GetColor(14935784);
            // Five equal colors, so the outside border draws one color regardless of the stop
            // positions.
            colors.OutsideBorderBlend = new Color[]
            {
                GetColor(16242763), GetColor(16242763), GetColor(16242763), GetColor(16242763), GetColor(16242763)
            };
            // Five stops at 0, 0.45, 0.55, 0.65 and 1 line up with the five outside border colors.
            colors.OutsideBorderPosition = new float[] { 0, 0.45f, 0.55f, 0.65f, 1 };
            colors.InsideBorderBlend = new Color[]
			{
				GetColor(16641715), GetColor(16639116), GetColor(16639629), GetColor(16640673), GetColor(16645611)
			};
            return colors;
        }

        /// <summary>
        /// Returns a <see cref="TabAppearance"/> instance.
        /// </summary>
        /// <returns>An instance of the <see cref="TabAppearance"/> class.</returns>
        protected override TabAppearance CreateTabAppearance()
        {
            // The base tab colors are edited in place and returned.
            TabAppearance colors = base.CreateTabAppearance();
			colors.TabInnerHot = GetColor(14935784);
			// Unlike the Blue and Black themes, the strip gradient begin and the pressed end get
			// two different colors here.
			colors.TabStripGradientBegin = GetColor(11975359);
			colors.TabStripGradientPressedEnd = GetColor(11646394);
			// The chained assignment stores black in both the active and inactive tab strip
			// borders.
			colors.ActiveTabStripBorder = colors.InactiveTabStripBorder = Color.Black;
            // Three stops at 0, 0.3 and 1 must stay in step with the three-color inactive arrays
            // below.
            colors.TabBackgroundPositions = new float[] { 0, 0.3f, 1 };
            colors.InactiveTabBackground = new Color[]
            {
                GetColor(15067371), GetColor(15198955), GetColor(15198699)
            };
            // All three colors are equal, so the inactive strip background shows one color at
            // every stop.
            colors.InactiveTabStripBackground = new Color[]
			{
				GetColor(16777215), GetColor(16777215), GetColor(16777215)
			};
            return colors;
        }

		/// <summary>
		/// Fills the per-state <see cref="ItemColorSet" /> dictionary.
		/// </summary>
		/// <param name="colors">A dictionary of <see cref="ItemColorSet"/> instances.</param>
		protected override void ApplyStateAppearances(Dictionary<GlyphState, ItemColorSet> colors)
		{
			// Base is not called, so all six state entries are created here and none of the
			// Office2007Silver state colors remain. Unlike the Blue theme, Normal here has two
			// different color arrays.
			colors[GlyphState.Normal] = new ItemColorSet(
				GetColor(7303284), Color.FromArgb(96, Color.White), GetColor(5668273), GetColor(15592941), GetColor(9276813),
				new Color[] { GetColor(14938111), GetColor(12967679), GetColor(11391487), GetColor(12704767) },
				new Color[] { GetColor(15330552), GetColor(14146533), GetColor(12961745), GetColor(13949154) },
				new float[] { 0, 0.38f, 0.42f, 1 });
			// Hot places its middle stops at 0.48 and 0.72 rather than 0.38 and 0.42.
			colors[GlyphState.Hot] = new ItemColorSet(
				GetColor(7303284), Color.FromArgb(96, Color.White), GetColor(5668273), Color.Empty, GetColor(0),
				new Color[] { GetColor(9339237), GetColor(9339237), GetColor(9339237), GetColor(16766018) },
				new Color[] { GetColor(16767084), GetColor(16767596), GetColor(16767596), GetColor(16774272) },
				new float[] { 0, 0.48f, 0.72f, 1 });
			colors[GlyphState.Pressed] = new ItemColorSet(
				GetColor(7303284), Color.FromArgb(96, Color.White), GetColor(5668273), Color.Empty, GetColor(1393291),
				new Color[] { GetColor(9339237), GetColor(9339237), GetColor(9339237), GetColor(13944237) },
				new Color[] { GetColor(16101485), GetColor(15242066), GetColor(14777135), GetColor(16568164) },
				new float[] { 0, 0.38f, 0.42f, 1 });
			// Checked reuses the first color array of Normal and gets its own second array.
			colors[GlyphState.Checked] = new ItemColorSet(
				GetColor(7303284), Color.FromArgb(96, Color.White), GetColor(5668273), Color.Empty, GetColor(1393291),
				new Color[] { GetColor(14938111), GetColor(12967679), GetColor(11391487), GetColor(12704767) },
				new Color[] { GetColor(14541035), GetColor(13620189), GetColor(12566987), GetColor(13422810) },
				new float[] { 0, 0.38f, 0.42f, 1 });
			// Exposed places its third stop at 0.62.
			colors[GlyphState.Exposed] = new ItemColorSet(
				GetColor(14536603), Color.FromArgb(96, Color.White), GetColor(5668273), Color.Empty, GetColor(1393291),
				new Color[] { GetColor(14536603), GetColor(12955261), GetColor(12757625), GetColor(13881276) },
				new Color[] { GetColor(16772768), GetColor(16769383), GetColor(16769902), GetColor(16775096) },
				new float[] { 0, 0.38f, 0.62f, 1 });
			// Six colors in each array against six stops at 0, 0.10, 0.16, 0.45, 0.55 and 1.
			colors[GlyphState.ExposedHot] = new ItemColorSet(
				GetColor(7303284), Color.FromArgb(96, Color.White), GetColor(5668273), Color.Empty, GetColor(2117001),
				new Color[] { GetColor(9339237), GetColor(9339237), GetColor(9339237), GetColor(9470824), GetColor(9470824), GetColor(16624913) },
				new Color[] { GetColor(13407846), GetColor(15181421), GetColor(16560493), GetColor(16755270), GetColor(16747781), GetColor(16761936) },
				new float[] { 0, 0.10f, 0.16f, 0.45f, 0.55f, 1 });
			// These writes must come after the entries are created above, since the Dictionary
			// indexer getter throws on a missing key. They override the border and inner colors
			// given to the constructors.
			colors[GlyphState.Exposed].ButtonBorder = Color.FromArgb(161, 169, 179);
			colors[GlyphState.Exposed].Inner = Color.FromArgb(239, 241, 245);
			colors[GlyphState.Exposed].InnerExp = Color.FromArgb(237, 239, 244);
			colors[GlyphState.Hot].ButtonBorder = Color.FromArgb(161, 169, 179);
			colors[GlyphState.Hot].Inner = Color.FromArgb(235, 239, 242);
			colors[GlyphState.Hot].InnerExp = Color.FromArgb(221, 227, 233);
			// ExposedHot gets a darker border and inner pair than Hot; for example its inner color
			// is 178, 184, 192 against 235, 239, 242 for Hot.
			colors[GlyphState.ExposedHot].ButtonBorder = Color.FromArgb(156, 165, 176);
			colors[GlyphState.ExposedHot].Inner = Color.FromArgb(178, 184, 192);
			colors[GlyphState.ExposedHot].InnerExp = Color.FromArgb(192, 199, 207);
		}
		#endregion
	}
}
