/*
 * Supplies two fixed palettes, Blue and Silver, by filling the base class's tables with literal
 * colors passed through SolidColor. Each palette writes six button states; five use four gradient
 * stops at 0, 0.38, 0.42 and 1, and TS_PRESSED uses six. The base class calls FillBtnColorTable
 * twice on each reset, once for the button table and once for the page table. It calls the
 * navigation bar, menu and tab fills when those tables are built.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.Command.Design;
using C1.Util.Win;

namespace C1.Win.Command
{
	/// <summary>
	/// Blue palette; it returns VisualStyle.Office2007Blue.
	/// </summary>
	internal class VsdOffice2007Blue : VsdOffice2007
	{
		#region constructors
		public VsdOffice2007Blue(IC1StyledControl bar)
			: base(bar)
		{
		}

		#endregion

		public override VisualStyle VisualStyle
		{
			get
			{
				return VisualStyle.Office2007Blue;
			}
		}

		#region Colors

		/// <summary>
		/// The base class also uses this value as the default and special page back color.
		/// </summary>
		public override Color DefaultBackColor
		{
			get
			{
				return SolidColor(0xEAF1FA);
			}
		}

		#endregion

		#region FillBtnColorTable

		/// <summary>
		/// Entries are written through the indexer, so a refill replaces the existing values
		/// without throwing. Every state uses the same four-stop layout except TS_PRESSED. The
		/// short 0.38 to 0.42 band turns the second stop into the third over 4% of the height, a
		/// sharp step between the upper and lower halves. Each color array must match its positions
		/// array in length.
		/// </summary>
		protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable)
		{
			BtnColors btnColor;

			// TS_DISABLED
			btnColor = new BtnColors(SolidColor(0x6593CF), SolidColor(0xD8E6F6), SolidColor(0x567DB1), SolidColor(0xEAF2F9), SolidColor(0x8D8D8D), 
				// SelBorderColors
				new Color[] { SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF) },
				// TopDownColors
				new Color[] { SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF) },
				// TopDownPositions
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[TOOLBAR.TS_DISABLED] = btnColor;
			
			// TS_CHECKED
			btnColor = new BtnColors(SolidColor(0x6593CF), SolidColor(0xD8E6F6), SolidColor(0x567DB1), SolidColor(0xEAF2F9), SolidColor(0x15428B),
				// SelBorderColors
				new Color[] { SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0xFFD442) },
				// TopDownColors
				new Color[] { SolidColor(0xFFD6A5), SolidColor(0xFFBC6F), SolidColor(0xFFAB3F), SolidColor(0xFEE17B) },
				// TopDownPositions
				new float[] { 0f, 0.38f, 0.42f, 1f });
			// TS_CHECKED and TS_HOTCHECKED share the outer and inner borders and the text color,
			// and differ in the last border stop and in the gradient.
			btnColorTable[TOOLBAR.TS_CHECKED] = btnColor;
			
			// TS_HOTCHECKED
			btnColor = new BtnColors(SolidColor(0x6593CF), SolidColor(0xD8E6F6), SolidColor(0x567DB1), SolidColor(0xEAF2F9), SolidColor(0x15428B),
				// SelBorderColors
				new Color[] { SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0xD4C5AD) },
				// TopDownColors
				new Color[] { SolidColor(0xF5B06D), SolidColor(0xE89352), SolidColor(0xE17B2F), SolidColor(0xFCCF64) },
				// TopDownPositions
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[TOOLBAR.TS_HOTCHECKED] = btnColor;

			// TS_NORMAL
			btnColor = new BtnColors(SolidColor(0x6593CF), SolidColor(0xD8E6F6), SolidColor(0x15428B), SolidColor(0xEAF2F9), SolidColor(0x15428B),
				// SelBorderColors
				new Color[] { SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF) },
				// TopDownColors
				new Color[] { SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF) },
				// TopDownPositions
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[TOOLBAR.TS_NORMAL] = btnColor;
			
			// TS_HOT
			btnColor = new BtnColors(SolidColor(0xDDCF9B), SolidColor(0xFFF2BA), SolidColor(0x15428B), SolidColor(0xEAF2F9), SolidColor(0x15428B),
				// SelBorderColors
				new Color[] { SolidColor(0xDDCF9B), SolidColor(0xC5AE7D), SolidColor(0xC2AA79), SolidColor(0xD3CFBC) },
				// TopDownColors
				new Color[] { SolidColor(0xFEF7D5), SolidColor(0xFAE5A8), SolidColor(0xFFD048), SolidColor(0xFFE59F) },
				// TopDownPositions
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[TOOLBAR.TS_HOT] = btnColor;
			
			// TS_PRESSED
			btnColor = new BtnColors(SolidColor(0x6593CF), SolidColor(0xFAC061), SolidColor(0x567DB1), SolidColor(0xEAF2F9), SolidColor(0x204D89),
				// SelBorderColors
				new Color[] { SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x908368), SolidColor(0x908368), SolidColor(0xFDAD11) },
				// TopDownColors
				new Color[] { SolidColor(0xCC9666), SolidColor(0xE7A66D), SolidColor(0xFCB16D), SolidColor(0xFFAA46), SolidColor(0xFF8D05), SolidColor(0xFFC450) },
				// TopDownPositions
				new float[] { 0f, 0.1f, 0.16f, 0.45f, 0.55f, 1f });
			btnColorTable[TOOLBAR.TS_PRESSED] = btnColor;
		}

		#endregion

		#region FillNavBarColorTable

		/// <summary>
		/// The arguments run in this order: dragger begin and end, header begin and end, border,
		/// light border, text. The three section stops make the middle color peak at 0.5.
		/// </summary>
		protected override NavBarColors FillNavBarColorTable()
		{
			return new NavBarColors(SolidColor(0xE3EFFF), SolidColor(0xB6D6FF), SolidColor(0xE3EFFF), SolidColor(0xAFD2FF), SolidColor(0x6593CF), SolidColor(0xADD1FF), SolidColor(0x15428B),
				// Section Colors
				new Color[] { SolidColor(0xD6E8FF), SolidColor(0xE2EEFF), SolidColor(0xD6E8FF) },
				// Section Positions
				new float[] { 0f, 0.5f, 1f });
		}

		#endregion

		#region FillMenuColorTable

		/// <summary>
		/// The twelve single colors follow MenuColors' order, ending with the main area and main
		/// text. Both highlight arrays use the stops 0, 0.49, 0.5 and 1, which give a hard split at
		/// the middle.
		/// </summary>
		protected override MenuColors FillMenuColorTable()
		{
			return new MenuColors(SolidColor(0x868686), SolidColor(0xE9EEEE), SolidColor(0xC5C5C5), SolidColor(0xF29536), SolidColor(0xFFE395), SolidColor(0x32357B), SolidColor(0xFAFAFA), SolidColor(0x000000), SolidColor(0x6A7EC5), SolidColor(0xDDE7EE), SolidColor(0xBFDBFF), SolidColor(0x000000),
				// SelItem
				new Color[] {SolidColor(0xDBCE99), SolidColor(0xC1A877), SolidColor(0xC0A776), SolidColor(0xD7D0B3)},
				new Color[] {SolidColor(0xFFFDE7), SolidColor(0xFFEBA9), SolidColor(0xFFD567), SolidColor(0xFFE491)},
				new float[] { 0f, 0.49f, 0.5f, 1f });
		}

        #endregion

		#region FillTabColorTable

		/// <summary>
		/// Both fore colors here are black, so the TabColors constructor copies black into the
		/// active and inactive caption fore and arrow colors. TabSelColors and TabHiColors share
		/// the positions 0, 0.4, 0.7 and 1.
		/// </summary>
		protected override TabColors FillTabColorTable()
		{
			return new TabColors(SolidColor(0xDEE8F5), SolidColor(0xBFDBFF), SolidColor(0x000000), SolidColor(0x000000), SolidColor(0x8DB2E3), SolidColor(0xEEC067), SolidColor(0x99BBE8),
				// TabSel
				new Color[] { SolidColor(0xF3F9FE), SolidColor(0xDDE7F5), SolidColor(0xD6E2F2), SolidColor(0xCBDAEE) },
				new Color[] { SolidColor(0xC4DDFE), SolidColor(0xD9E9FE), SolidColor(0xDBD9C6), SolidColor(0xE1D2A5) },
				new float[] { 0f, 0.4f, 0.7f, 1f });
		}

        #endregion
	}

	/// <summary>
	/// Silver palette; it returns VisualStyle.Office2007Silver.
	/// </summary>
	class VsdOffice2007Silver : VsdOffice2007
	{
		#region constructors
		public VsdOffice2007Silver(IC1StyledControl bar)
			: base(bar)
		{
		}

		#endregion

		public override VisualStyle VisualStyle
		{
			get
			{
				return VisualStyle.Office2007Silver;
			}
		}

		#region Colors

		/// <summary>
		/// The base class also uses this value as the default and special page back color.
		/// </summary>
		public override Color DefaultBackColor
		{
			get
			{
				return SolidColor(0xEAEDF2);
			}
		}

		#endregion

		#region FillBtnColorTable

		/// <summary>
		/// Every Silver state uses a white inner border at alpha 96. The arrow shadow is
		/// Color.Empty in every state except TS_DISABLED. The checked, hot-checked, hot and pressed
		/// gradients and selection borders repeat the Blue palette's values. TS_DISABLED and
		/// TS_NORMAL share a grey gradient and Blue's selection border, and differ only in text
		/// color.
		/// </summary>
		protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable)
		{
			BtnColors btnColor;

			// TS_DISABLED
			btnColor = new BtnColors(SolidColor(0x6F7074), Color.FromArgb(96, Color.White), SolidColor(0x567DB1), SolidColor(0xEDEDED), SolidColor(0x8D8D8D),
				// SelBorderColors
				new Color[] { SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF) },
				// TopDownColors
				new Color[] { SolidColor(0xE9ECF8), SolidColor(0xD7DBE5), SolidColor(0xC5C7D1), SolidColor(0xD4D8E2) },
				// TopDownPositions
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[TOOLBAR.TS_DISABLED] = btnColor;
			
			// TS_CHECKED
			btnColor = new BtnColors(SolidColor(0x6F7074), Color.FromArgb(96, Color.White), SolidColor(0x567DB1), Color.Empty, SolidColor(0x000000),
				// SelBorderColors
				new Color[] { SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0xFFD442) },
				// TopDownColors
				new Color[] { SolidColor(0xFFD6A5), SolidColor(0xFFBC6F), SolidColor(0xFFAB3F), SolidColor(0xFEE17B) },
				// TopDownPositions
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[TOOLBAR.TS_CHECKED] = btnColor;
			
			// TS_HOTCHECKED
			btnColor = new BtnColors(SolidColor(0x6F7074), Color.FromArgb(96, Color.White), SolidColor(0x567DB1), Color.Empty, SolidColor(0x15428B),
				// SelBorderColors
				new Color[] { SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0xD4C5AD) },
				// TopDownColors
				new Color[] { SolidColor(0xF5B06D), SolidColor(0xE89352), SolidColor(0xE17B2F), SolidColor(0xFCCF64) },
				// TopDownPositions
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[TOOLBAR.TS_HOTCHECKED] = btnColor;

			// TS_NORMAL
			btnColor = new BtnColors(SolidColor(0x6F7074), Color.FromArgb(96, Color.White), SolidColor(0x567DB1), Color.Empty, SolidColor(0x15428B),
				// SelBorderColors
				new Color[] { SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF) },
				// TopDownColors
				new Color[] { SolidColor(0xE9ECF8), SolidColor(0xD7DBE5), SolidColor(0xC5C7D1), SolidColor(0xD4D8E2) },
				// TopDownPositions
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[TOOLBAR.TS_NORMAL] = btnColor;
			
			// TS_HOT
			btnColor = new BtnColors(SolidColor(0xDDCF9B), Color.FromArgb(96, Color.White), SolidColor(0x567DB1), Color.Empty, SolidColor(0x15428B),
				// SelBorderColors
				new Color[] { SolidColor(0xDDCF9B), SolidColor(0xC5AE7D), SolidColor(0xC2AA79), SolidColor(0xD3CFBC) },
				// TopDownColors
				new Color[] { SolidColor(0xFEF7D5), SolidColor(0xFAE5A8), SolidColor(0xFFD048), SolidColor(0xFFE59F) },
				// TopDownPositions
				new float[] { 0f, 0.38f, 0.42f, 1f });
			btnColorTable[TOOLBAR.TS_HOT] = btnColor;
			
			// TS_PRESSED
			btnColor = new BtnColors(SolidColor(0x6F7074), Color.FromArgb(96, Color.White), SolidColor(0x567DB1), Color.Empty, SolidColor(0x204D89),
				// SelBorderColors
				new Color[] { SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x908368), SolidColor(0x908368), SolidColor(0xFDAD11) },
				// TopDownColors
				new Color[] { SolidColor(0xCC9666), SolidColor(0xE7A66D), SolidColor(0xFCB16D), SolidColor(0xFFAA46), SolidColor(0xFF8D05), SolidColor(0xFFC450) },
				// TopDownPositions
				new float[] { 0f, 0.1f, 0.16f, 0.45f, 0.55f, 1f });
			btnColorTable[TOOLBAR.TS_PRESSED] = btnColor;
		}

		#endregion

		#region FillNavBarColorTable

		/// <summary>
		/// Grey dragger, header and border values, in the same argument order as the Blue palette.
		/// The three section stops make the middle color peak at 0.5.
		/// </summary>
		protected override NavBarColors FillNavBarColorTable()
		{
			return new NavBarColors(SolidColor(0x9E9DB7), SolidColor(0x6F7074), SolidColor(0xF5F6F7), SolidColor(0xDADFE7), SolidColor(0x6F7074), SolidColor(0xC5C7C7), SolidColor(0x15428B),
				// Section Colors
				new Color[] { SolidColor(0xD5DBE7), SolidColor(0xF2F4F5), SolidColor(0xD5DBE7) },
				// Section Positions
				new float[] { 0f, 0.5f, 1f });
		}

		#endregion

		#region FillMenuColorTable

		/// <summary>
		/// Identical to the Blue menu table except for the main area color, the eleventh argument.
		/// </summary>
		protected override MenuColors FillMenuColorTable()
		{
			return new MenuColors(SolidColor(0x868686), SolidColor(0xE9EEEE), SolidColor(0xC5C5C5), SolidColor(0xF29536), SolidColor(0xFFE395), SolidColor(0x32357B), SolidColor(0xFAFAFA), SolidColor(0x000000), SolidColor(0x6A7EC5), SolidColor(0xDDE7EE), SolidColor(0xD0D4DD), SolidColor(0x000000),
				// SelItem
				new Color[] {SolidColor(0xDBCE99), SolidColor(0xC1A877), SolidColor(0xC0A776), SolidColor(0xD7D0B3)},
				new Color[] {SolidColor(0xFFFDE7), SolidColor(0xFFEBA9), SolidColor(0xFFD567), SolidColor(0xFFE491)},
				new float[] { 0f, 0.49f, 0.5f, 1f });
		}

		#endregion

		#region FillTabColorTable

		/// <summary>
		/// Uses the same stop positions as Blue, with grey selected-tab stops. Black fore colors
		/// again become the caption fore and arrow colors through the TabColors constructor.
		/// </summary>
		protected override TabColors FillTabColorTable()
		{
			TabColors colors = new TabColors(SolidColor(0xE4E8F0), SolidColor(0xD0D4DD), SolidColor(0x000000), SolidColor(0x000000), SolidColor(0xC0C0C0), SolidColor(0xEEC067), SolidColor(0xBDBEC1),
				// TabSel
				new Color[] { SolidColor(0xF1F6F9), SolidColor(0xE8EBF1), SolidColor(0xE1E6EE), SolidColor(0xD8DDE7) },
				new Color[] { SolidColor(0xD3D7DF), SolidColor(0xE0E3E8), SolidColor(0xE1D7BD), SolidColor(0xE7CF98) },
				new float[] { 0f, 0.4f, 0.7f, 1f });
			return colors;

		}

        #endregion

	}
}
