/*
 * Defines unit, alignment and side enums for the document's measured items.
 */
namespace C1.C1PrintDocument
{
	#region enums

	//		UnitTypeEnum------------------------------

	public enum UnitTypeEnum
	{
		Cm = 0,
		Em,
		Ex,
		Inch,
		Mm,
		Percentage,
		Pica,
		Pixel,
		Point,
		Twip,
		Document,
	}

	//		AlignHorzEnum------------------------------

	public enum AlignHorzEnum
	{
		/// <summary>
		/// Right comes before Center here, unlike Names.HorzTextAlignment, so casting one enum's
		/// numbers to the other swaps center and right.
		/// </summary>
		Left = 0,
		Right,
		Center,
		Justify
	}

	//		AlignInParentHorzEnum------------------------------

	public enum AlignInParentHorzEnum
	{
		/// <summary>
		/// Default takes 0, so each named value is one above its AlignHorzEnum counterpart; for
		/// example Left is 1 here and 0 there.
		/// </summary>
		Default = 0,
		Left,
		Right,
		Center,
		Justify
	}

	//		ImageAlignHorzEnum------------------------------

	public enum ImageAlignHorzEnum
	{
		Left = 0,
		Right,
		Center
	}

	//		AlignVertEnum------------------------------

	public enum AlignVertEnum
	{
		Top = 0,
		Bottom,
		Center,
		Justify
	}

	//		AlignInParentVertEnum------------------------------

	public enum AlignInParentVertEnum
	{
		Default = 0,
		Top,
		Bottom,
		Center,
		Justify
	}

	//		ImageAlignVertEnum------------------------------

	public enum ImageAlignVertEnum
	{
		Top = 0,
		Bottom,
		Center
	}

	//		SideEnum------------------------------

	public enum SideEnum
	{
		Left = 0,
		Top,
		Right,
		Bottom,
	}

	#endregion
}
