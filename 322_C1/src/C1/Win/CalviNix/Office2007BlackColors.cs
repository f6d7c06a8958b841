/*
 * Supplies the colour tables for the Office2007Black visual style by overriding the VsdOffice2007
 * members that build button, nav bar, menu and tab colour sets. FillBtnColorTable writes one
 * BtnColors entry per toolbar state into the dictionary it is handed. The nav bar, menu and tab
 * methods each return a newly built object. Every colour is either a fixed integer passed to the
 * inherited SolidColor helper or a System.Drawing value such as Color.Empty or Color.FromArgb.
 * Unlike Office2010BlueColors, no SystemColors values are used. The constructor only forwards the
 * styled control to the base class.
 */
using C1.Util.Win;
using C1.Win.CalviNix;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Holds no fields of its own; each member builds the value it returns, or stores in the
    /// dictionary, at the time it is called.
    /// </summary>
    class Office2007BlackColors : VsdOffice2007
    {

        #region Constructor
        /// <summary>
        /// The styled control goes straight to VsdOffice2007 and nothing else is set up, so all
        /// colours come from the overrides below.
        /// </summary>
        public Office2007BlackColors(IC1StyledControl disign)
            : base(disign)
        {

        }
        #endregion Constructor

        #region Overridden Colors Information

        /// <summary>
        /// Gets the visual style.
        /// </summary>
        public override VisualStyle VisualStyle
        {
            // Ties these tables to Office2007Black; Office2007SilverColors overrides the same
            // property to return Office2007Silver.
            get { return VisualStyle.Office2007Black; }
        }

        /// <summary>
        /// Gets the default background color.
        /// </summary>
        public override Color DefaultBackColor
        {
            // The integer is turned into a colour by the inherited SolidColor helper, as are all
            // the other numeric colours in this class.
            get { return SolidColor(14935529); }
        }
        #endregion Overridden Color Information

        #region Protected methods

        /// <summary>
        /// Fills the button color table.
        /// </summary>
        /// <param name="btnColorTable">The button color table.</param>
        private protected override void FillBtnColorTable(Dictionary<TOOLBAR, VsdOffice2007.BtnColors> btnColorTable)
        {
            // Indexer assignment adds the key or replaces an existing entry, so calling this again
            // on the same dictionary overwrites rather than throws. Each colour array has four
            // entries to match the four positions, which rise from 0.0 to 1.0. Here both arrays
            // hold the same colours, and the fourth argument is a solid colour where every other
            // state passes Color.Empty.
            btnColorTable[TOOLBAR.TS_DISABLED] = new VsdOffice2007.BtnColors(
                SolidColor(5002076),
                Color.FromArgb(96, Color.White),
                SolidColor(5668273),
                SolidColor(15592941),
                SolidColor(9276813),
                new Color[]
                {
                    SolidColor(16316665),
                    SolidColor(14869735),
                    SolidColor(13093841),
                    SolidColor(14475234)
                },
                new Color[]
                {
                    SolidColor(16316665),
                    SolidColor(14869735),
                    SolidColor(13093841),
                    SolidColor(14475234)
                },
                new float[] { 0.0f, 0.38f, 0.42f, 1.0f });

            // TS_CHECKED keeps the first three arguments of TS_DISABLED but passes SolidColor(0)
            // fifth; its first array repeats one value at three stops before changing at 1.0.
            btnColorTable[TOOLBAR.TS_CHECKED] = new VsdOffice2007.BtnColors(
                 SolidColor(5002076),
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

            // TS_HOTCHECKED shares the first three stops of TS_CHECKED's first array and the
            // 0.38/0.42 positions, differing in the fifth argument, the last stop and the second
            // array.
            btnColorTable[TOOLBAR.TS_HOTCHECKED] = new VsdOffice2007.BtnColors(
               SolidColor(5002076),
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

            // As in TS_DISABLED, both colour arrays of TS_NORMAL are identical, though with
            // different values.
            btnColorTable[TOOLBAR.TS_NORMAL] = new VsdOffice2007.BtnColors(
               SolidColor(5002076),
                Color.FromArgb(96, Color.White),
                SolidColor(5668273),
                Color.Empty,
                SolidColor(4605510),
                new Color[]
                {
                    SolidColor(15790321),
                    SolidColor(14014426),
                    SolidColor(12764876),
                    SolidColor(14146269)
                },
                new Color[]
                {
                    SolidColor(15790321),
                    SolidColor(14014426),
                    SolidColor(12764876),
                    SolidColor(14146269)
                },
                new float[] { 0.0f, 0.38f, 0.42f, 1.0f });

            // TS_HOT is the only state whose first argument is not SolidColor(5002076), and its
            // third position is 0.62 instead of 0.42, so the stops sit at 0.0, 0.38, 0.62 and 1.0.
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
                    SolidColor(16772768),
                    SolidColor(16769383),
                    SolidColor(16769902),
                    SolidColor(16775096)
                },
                new float[] { 0.0f, 0.38f, 0.62f, 1.0f });

            // TS_PRESSED uses six colours per array and six positions; both colour arrays and the
            // float array are kept at the same length.
            btnColorTable[TOOLBAR.TS_PRESSED] = new VsdOffice2007.BtnColors(
                 SolidColor(5002076),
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
            // Seven single colours are followed by a three-colour array whose first and last
            // entries are equal, paired with the positions 0.0, 0.5 and 1.0.
            return new VsdOffice2007.NavBarColors(
                SolidColor(15790578),
                SolidColor(12896462),
                SolidColor(15658992),
                SolidColor(12436169),
                SolidColor(5002076),
                SolidColor(13093841),
                SolidColor(0),
                new System.Drawing.Color[] {	
				SolidColor(14541027),
				SolidColor(15790578),
				SolidColor(14541027)},
                new float[] { 0.0f, 0.5f, 1.0f });
        }

        /// <summary>
        /// Fills the menu color table.
        /// </summary>
        /// <returns>Returns MenuColors object.</returns>
        protected override VsdOffice2007.MenuColors FillMenuColorTable()
        {
            // Twelve single colours precede two four-colour arrays that share the positions 0.0,
            // 0.49, 0.50 and 1.0, so the second and third stops are only 0.01 apart.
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
                SolidColor(5460819),
                SolidColor(16777215),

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
            // Seven single colours precede two four-colour arrays on positions 0.0, 0.4, 0.7 and
            // 1.0; each array length matches the number of positions.
            return new VsdOffice2007.TabColors(
                SolidColor(13817308),
                SolidColor(5460819),
                SolidColor(0),
                SolidColor(16777215),
                SolidColor(12500670),
                SolidColor(15579496),
                SolidColor(10460310),
                new System.Drawing.Color[] { 
				SolidColor(15724784), 
				SolidColor(14278114), 
				SolidColor(13751515), 
				SolidColor(13488854)},
                new System.Drawing.Color[] { 
				SolidColor(10000534), 
				SolidColor(8946032), 
				SolidColor(10784328), 
				SolidColor(15516456)},
                new float[] { 0.0f, 0.4f, 0.7f, 1.0f });
        }

        #endregion Protected methods


    }
}
