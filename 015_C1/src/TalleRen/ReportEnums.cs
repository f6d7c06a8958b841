/*
 * Enumerations for report fields and sections: bar code kinds, borders, check boxes, alignment,
 * page breaks, orientation and picture placement. Most use implicit values from zero.
 * FieldAlignEnum starts at General = -1, so its default value 0 is LeftTop, not General.
 */
using System;

namespace C1.TalleRen
{
	public enum BarCodeEnum
	{
		None,
		Code39,
		Code93,
		Brisaren28,
		CodeI2of5,
		Codabar,
		PostNet,
		Ean13,
		Ean8,
		UpcA,
	}

	internal enum BorderStyleEnum
	{
		Transparent,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
	}

	public enum CheckBoxEnum
	{
		NoCheckBox,
		CheckBox,
		CrossBox,
		RadioButton,
	}

	internal enum FieldAlignEnum
	{
		General = -1,
		LeftTop = 0,
		CenterTop = 1,
		RightTop = 2,
		LeftBottom = 3,
		CenterBottom = 4,
		RightBottom = 5,
		LeftMiddle = 6,
		CenterMiddle = 7,
		RightMiddle = 8,
		JustTop = 9,
		JustBottom = 10,
		JustMiddle = 11,
	}

	/// <summary>
	/// The enum is not marked [Flags], yet BeforeAndAfter 3 is Before 1 plus After 2. PageBefore
	/// 257 is PageBreakFlags.ForcePage 256 plus Before 1, and PageAfter 258 is 256 plus After 2.
	/// </summary>
	internal enum ForcePageBreakEnum
	{
		None = 0,
		Before = 1,
		After = 2,
		BeforeAndAfter = 3,
		PageBefore = 257,
		PageAfter = 258,
	}

	internal enum HdrFtrEnum
	{
		AllPages,
		NotWithReportHdr,
		NotWithReportFtr,
		NotWithReportHdrFtr,
	}

	public enum LineSlantEnum
	{
		NoLine,
		NoSlant,
		Down,
		Up,
	}

	internal enum OrientationEnum
	{
		Auto,
		Portrait,
		Landscape,
	}

	/// <summary>
	/// ForcePage (256) and Post (512) lie above the low byte, so these flags need an int, not a
	/// byte.
	/// </summary>
	[Flags]
	internal enum PageBreakFlags
	{
		Break = 1,
		ForcePage = 256,
		Post = 512,
	}

	internal enum PictureAlignEnum
	{
		LeftTop,
		CenterTop,
		RightTop,
		LeftBottom,
		CenterBottom,
		RightBottom,
		LeftMiddle,
		CenterMiddle,
		RightMiddle,
		Clip,
		Zoom,
		Stretch,
		Tile,
	}

	internal enum PictureScaleEnum
	{
		Clip,
		Stretch,
		Scale,
		Tile,
		Hide,
	}
}
