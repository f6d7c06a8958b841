/*
 * Supplies the colour tables for the Office2007Silver visual style, overriding the same
 * VsdOffice2007 members as Office2007BlackColors and building the same kinds of objects. Button
 * colours are written into the dictionary passed to FillBtnColorTable, one entry per toolbar
 * state. The nav bar, menu and tab sets are returned as new objects. Many values equal the black
 * palette's, for example the TS_CHECKED, TS_HOTCHECKED and TS_PRESSED gradients and most menu
 * colours, so a change meant for both styles has to be made in both files.
 */
using System.Drawing;
using System.Collections.Generic;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Holds no state of its own; every member builds its result when called.
	/// </summary>
	class Office2007SilverColors : VsdOffice2007
	{
		#region Constructor
		/// <summary>
		/// Forwards the styled control to VsdOffice2007 and does nothing more.
		/// </summary>
		public Office2007SilverColors(IC1StyledControl disign)
			: base(disign)
		{

		}
		#endregion Constructor

		#region Overridden Colors Infomation
		/// <summary>
		/// Gets the visual style.
		/// </summary>
		public override VisualStyle VisualStyle
		{
			// Returns Office2007Silver, which marks these tables as belonging to that style.
			get { return VisualStyle.Office2007Silver; }
		}

		/// <summary>
		/// Gets the default background color.
		/// </summary>
		public override Color DefaultBackColor
		{
			// The default background is a fixed SolidColor value rather than a system colour.
			get { return SolidColor(15396338); }
		}
		#endregion Overridden color Infomation

		#region Protected methods

		/// <summary>
		/// Fills the button color table.
		/// </summary>
		/// <param name="btnColorTable">The button color table.</param>
		private protected override void FillBtnColorTable(Dictionary<TOOLBAR, VsdOffice2007.BtnColors> btnColorTable)
		{
			// Assigning through the indexer inserts or overwrites the TS_DISABLED entry. Its first
			// argument, SolidColor(7303284), is shared by every state except TS_HOT.
			btnColorTable[TOOLBAR.TS_DISABLED] = new VsdOffice2007.BtnColors(
				SolidColor(7303284),
				Color.FromArgb(96, Color.White),
				SolidColor(5668273),
				SolidColor(15592941),
				SolidColor(9276813),
				new Color[]
                {
                    SolidColor(14938111),
                    SolidColor(12967679),
                    SolidColor(11391487),
                    SolidColor(12704767)
                },
				new Color[]
                {
                    SolidColor(15330552),
                    SolidColor(14146533),
                    SolidColor(12961745),
                    SolidColor(13949154)
                },
				new float[] { 0.0f, 0.38f, 0.42f, 1.0f });

			// TS_CHECKED differs from TS_DISABLED in passing Color.Empty fourth and SolidColor(0)
			// fifth, and in its gradient colours.
			btnColorTable[TOOLBAR.TS_CHECKED] = new VsdOffice2007.BtnColors(
				SolidColor(7303284),
				Color.FromArgb(96, Color.White),
				SolidColor(5668273),
				Color.Empty,
				SolidColor(0),
				new Color[]
                {
                    SolidColor(9339237),
                    SolidColor(9339237),
                    SolidColor(9339237),
                    SolidColor(16766018)
                },
				new Color[]
                {
                    SolidColor(16766629),
                    SolidColor(16759919),
                    SolidColor(16755519),
                    SolidColor(16703867)
                },
				new float[] { 0.0f, 0.38f, 0.42f, 1.0f });

			btnColorTable[TOOLBAR.TS_HOTCHECKED] = new VsdOffice2007.BtnColors(
				SolidColor(7303284),
				Color.FromArgb(96, Color.White),
				SolidColor(5668273),
				Color.Empty,
				SolidColor(1393291),
				new Color[]
                {
                    SolidColor(9339237),
                    SolidColor(9339237),
                    SolidColor(9339237),
                    SolidColor(13944237)
                },
				new Color[]
                {
                    SolidColor(16101485),
                    SolidColor(15242066),
                    SolidColor(14777135),
                    SolidColor(16568164)
                },
				new float[] { 0.0f, 0.38f, 0.42f, 1.0f });

			// Unlike the black palette, TS_NORMAL repeats TS_DISABLED's two colour arrays exactly,
			// and its fifth argument equals TS_HOT's.
			btnColorTable[TOOLBAR.TS_NORMAL] = new VsdOffice2007.BtnColors(
				SolidColor(7303284),
				Color.FromArgb(96, Color.White),
				SolidColor(5668273),
				Color.Empty,
				SolidColor(1393291),
				new Color[]
                {
                    SolidColor(14938111),
                    SolidColor(12967679),
                    SolidColor(11391487),
                    SolidColor(12704767)
                },
				new Color[]
                {
                    SolidColor(15330552),
                    SolidColor(14146533),
                    SolidColor(12961745),
                    SolidColor(13949154)
                },
				new float[] { 0.0f, 0.38f, 0.42f, 1.0f });

			// TS_HOT keeps the 0.38/0.42 positions here, whereas Office2007BlackColors moves its
			// third stop to 0.62.
			btnColorTable[TOOLBAR.TS_HOT] = new VsdOffice2007.BtnColors(
				SolidColor(14536603),
				Color.FromArgb(96, Color.White),
				SolidColor(5668273),
				Color.Empty,
				SolidColor(1393291),
				new Color[]
                {
                    SolidColor(14536603),
                    SolidColor(12955261),
                    SolidColor(12757625),
                    SolidColor(13881276)
                },
				new Color[]
                {
                    SolidColor(16709589),
                    SolidColor(16442792),
                    SolidColor(16765000),
                    SolidColor(16770463)
                },
				new float[] { 0.0f, 0.38f, 0.42f, 1.0f });

			// Six colours per array on six positions; the two colour arrays and the float array
			// stay the same length.
			btnColorTable[TOOLBAR.TS_PRESSED] = new VsdOffice2007.BtnColors(
				SolidColor(7303284),
				Color.FromArgb(96, Color.White),
				SolidColor(5668273),
				Color.Empty,
				SolidColor(2117001),
				new Color[]
                {
                    SolidColor(9339237),
                    SolidColor(9339237),
                    SolidColor(9339237),
                    SolidColor(9470824),
                    SolidColor(9470824),
                    SolidColor(16624913)
                },
				new Color[]
                {
                    SolidColor(13407846),
                    SolidColor(15181421),
                    SolidColor(16560493),
                    SolidColor(16755270),
                    SolidColor(16747781),
                    SolidColor(16761936)
                },
				new float[] { 0.0f, 0.10f, 0.16f, 0.45f, 0.55f, 1.0f });
		}

		/// <summary>
		/// Fills the nav bar color table.
		/// </summary>
		/// <returns>Returns the NavBarColors object.</returns>
		protected override VsdOffice2007.NavBarColors FillNavBarColorTable()
		{
			// The three-colour array on 0.0, 0.5 and 1.0 starts and ends on the same colour; the
			// second and fifth single arguments are both SolidColor(7303284).
			return new VsdOffice2007.NavBarColors(
				SolidColor(10395063),
				SolidColor(7303284),
				SolidColor(16119543),
				SolidColor(14344167),
				SolidColor(7303284),
				SolidColor(12961735),
				SolidColor(1393291),
				new System.Drawing.Color[] {	
				SolidColor(14015463),
				SolidColor(15922421),
				SolidColor(14015463)},
				new float[] { 0.0f, 0.5f, 1.0f });
		}

		/// <summary>
		/// Fills the menu color table.
		/// </summary>
		/// <returns>Returns MenuColors object.</returns>
		protected override VsdOffice2007.MenuColors FillMenuColorTable()
		{
			// Only the eleventh and twelfth single colours differ from
			// Office2007BlackColors.FillMenuColorTable; the arrays and positions are identical.
			return new VsdOffice2007.MenuColors(
				SolidColor(8816262),
				SolidColor(15331054),
				SolidColor(12961221),
				SolidColor(15897910),
				SolidColor(16769941),
				SolidColor(3290491),
				SolidColor(16448250),
				SolidColor(0),
				SolidColor(6979269),
				SolidColor(14542830),
				SolidColor(13685981),
				SolidColor(0),

				new System.Drawing.Color[] { 
				SolidColor(14405273), 
				SolidColor(12691575), 
				SolidColor(12625782), 
				SolidColor(14143667)},

				new System.Drawing.Color[] { 
				SolidColor(16776681), 
				SolidColor(16772009), 
				SolidColor(16766311), 
				SolidColor(16770193)},
				new float[] { 0.0f, 0.49f, 0.50f, 1.0f });
		}

		/// <summary>
		/// Fills the tab color table.
		/// </summary>
		/// <returns>Returns TabColors object.</returns>
		protected override VsdOffice2007.TabColors FillTabColorTable()
		{
			// The third and fourth single colours are both SolidColor(0) here, while the black
			// palette uses different values for them.
			return new VsdOffice2007.TabColors(
				SolidColor(15001840),
				SolidColor(13685981),
				SolidColor(0),
				SolidColor(0),
				SolidColor(12632256),
				SolidColor(15646823),
				SolidColor(12435137),
				new System.Drawing.Color[] { 
				SolidColor(15857401), 
				SolidColor(15264753), 
				SolidColor(14804718), 
				SolidColor(14212583)},
				new System.Drawing.Color[] { 
				SolidColor(13883359), 
				SolidColor(14738408), 
				SolidColor(14800829), 
				SolidColor(15191960)},
				new float[] { 0.0f, 0.4f, 0.7f, 1.0f });
		}

		#endregion Protected methods

	}
}
