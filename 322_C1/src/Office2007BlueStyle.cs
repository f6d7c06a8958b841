/*
 * Supplies the blue palette for the Office 2007 scheme by giving fixed RGB values, through
 * SolidColor, to each table the base class builds. FillBtnColorTable fills six toolbar states,
 * including TS_NORMAL and TS_CHECKED, which the base page properties read. The nav bar, menu and
 * tab tables are each returned as a new instance, which the base class caches.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Win;
using C1.Win.CalviNix;
using System.Collections.Generic;

internal class Office2007BlueStyle : VsdOffice2007
{
  public Office2007BlueStyle(IC1StyledControl bar) : base(bar) { }

  public override VisualStyle VisualStyle { get { return VisualStyle.Office2007Blue; } }

  public override Color DefaultBackColor
	{
		get
		{
			// Returned as a new opaque color on each read. The base class uses it for both page
			// back colors.
			return SolidColor(0xeaf1fa);
		}
	}

	/// <summary>
	/// In every entry, the selection-border and top-down color arrays have as many entries as the
	/// positions array they share: four for most states and six for pressed.
	/// </summary>
	private protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable)
	{
		// Disabled uses the same gradients as normal and differs only in the arrow and text
		// colors.
		btnColorTable[TOOLBAR.TS_DISABLED] = new BtnColors(
			SolidColor(0x6593cf), SolidColor(0xd8e6f6), SolidColor(0x567db1), SolidColor(0xeaf2f9), SolidColor(0x8d8d8d),
			new Color[] { SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF) },
			new Color[] { SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF) },
			new float[] { 0, 0.38f, 0.42f, 1 });

		// checked
		btnColorTable[TOOLBAR.TS_CHECKED] = new BtnColors(
			SolidColor(0x6593cf), SolidColor(0xd8e6f6), SolidColor(0x567db1), SolidColor(0xeaf2f9), SolidColor(0x15428b),
			new Color[] { SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0xFFD442) },
			new Color[] { SolidColor(0xFFD6A5), SolidColor(0xFFBC6F), SolidColor(0xFFAB3F), SolidColor(0xFEE17B) },
			new float[] { 0, 0.38f, 0.42f, 1 });

		// hot checked
		btnColorTable[TOOLBAR.TS_HOTCHECKED] = new BtnColors(
			SolidColor(0x6593cf), SolidColor(0xd8e6f6), SolidColor(0x567db1), SolidColor(0xeaf2f9), SolidColor(0x15428b),
			new Color[] { SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0xD4C5AD) },
			new Color[] { SolidColor(0xF5B06D), SolidColor(0xE89352), SolidColor(0xE17B2F), SolidColor(0xFCCF64) },
			new float[] { 0, 0.38f, 0.42f, 1 });

		btnColorTable[TOOLBAR.TS_NORMAL] = new BtnColors(
			SolidColor(0x6593cf), SolidColor(0xd8e6f6), SolidColor(0x15428b), SolidColor(0xeaf2f9), SolidColor(0x15428b),
			new Color[] { SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF) },
			new Color[] { SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF) },
			new float[] { 0, 0.38f, 0.42f, 1 });

		btnColorTable[TOOLBAR.TS_HOT] = new BtnColors(
			SolidColor(0xddcf9b), SolidColor(0xfff2ba), SolidColor(0x15428b), SolidColor(0xeaf2f9), SolidColor(0x15428b),
			new Color[] { SolidColor(0xddcf9b), SolidColor(0xc5ae7d), SolidColor(0xc2aa79), SolidColor(0xd3cfbc) },
			new Color[] { SolidColor(0xfef7d5), SolidColor(0xfae5a8), SolidColor(0xffd048), SolidColor(0xffe59f) },
			new float[] { 0, 0.38f, 0.42f, 1 });


		// Six stops, with a short band near the top (0.1 to 0.16) and another around the middle
		// (0.45 to 0.55).
		btnColorTable[TOOLBAR.TS_PRESSED] = new BtnColors(
			SolidColor(0x6593cf), SolidColor(0xfac061), SolidColor(0x567db1), SolidColor(0xeaf2f9), SolidColor(0x204d89),
			new Color[] { SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0x908368), SolidColor(0x908368), SolidColor(0xfdad11) },
			new Color[] { SolidColor(0xcc9666), SolidColor(0xe7a66d), SolidColor(0xfcb16d), SolidColor(0xffaa46), SolidColor(0xff8d05), SolidColor(0xffc450) },
			new float[] { 0, 0.1f, 0.16f, 0.45f, 0.55f, 1 });
	}

	/// <summary>
	/// Section colors at 0, 0.5 and 1 repeat the first color at the end, so the horizontal section
	/// gradient is symmetric about its center.
	/// </summary>
	protected override NavBarColors FillNavBarColorTable()
	{
		return new NavBarColors(
			SolidColor(0xe3efff), SolidColor(0xb6d6ff), SolidColor(0xe3efff), SolidColor(0xAFD2FF),
			SolidColor(0x6593cf), SolidColor(0xadd1ff), SolidColor(0x15428b),
			new Color[] { SolidColor(0xd6e8ff), SolidColor(0xe2eeff), SolidColor(0xd6e8ff) }, new float[] { 0, 0.5f, 1 });
	}

	/// <summary>
	/// Selected-item stops at 0.49 and 0.5 make an almost instant step halfway down the item.
	/// </summary>
	protected override MenuColors FillMenuColorTable()
	{
		return new MenuColors(
			SolidColor(0x868686), SolidColor(0xe9eeee), SolidColor(0xc5c5c5), SolidColor(0xf29536), SolidColor(0xffe395), SolidColor(0x32357B),
			SolidColor(0xfafafa), SolidColor(0x000000), SolidColor(0x6a7ec5), SolidColor(0xDDE7EE), SolidColor(0xbfdbff), SolidColor(0x000000),
			new Color[] { SolidColor(0xdbce99), SolidColor(0xc1a877), SolidColor(0xc0a776), SolidColor(0xd7d0b3) },
			new Color[] { SolidColor(0xfffde9), SolidColor(0xffeba9), SolidColor(0xffd567), SolidColor(0xffe491) },
			new float[] { 0, 0.49f, 0.5f, 1 }
			);
	}

	/// <summary>
	/// The selected and unselected tab fore colors are the same value. Because the base constructor
	/// derives caption colors from them, active and inactive captions get identical fore and arrow
	/// colors.
	/// </summary>
	protected override TabColors FillTabColorTable()
	{
		return new TabColors(
			SolidColor(0xdee8f5), SolidColor(0xbfdbff), SolidColor(0x000000), SolidColor(0x000000), SolidColor(0x8db2e3), SolidColor(0xeec067), SolidColor(0x99bbe8),
			//tab selected colors
			new Color[] { SolidColor(0xF3F9FE), SolidColor(0xdde7f5), SolidColor(0xd6e2f2), SolidColor(0xcbdaee) },
			//tab hi colors
			new Color[] { SolidColor(0xc4ddfe), SolidColor(0xd9e9fe), SolidColor(0xdbd9c6), SolidColor(0xe1d2a5) },
			new float[] { 0, 0.4f, 0.7f, 1 });
	}
}
