/*
 * Declares two internal enumerations, a three-value kind and a ten-value code.
 */
namespace C1.Win.LandeRo.LandeRoBase
{
	internal enum SpellBaseKind
	{
		First = 0,
		Second = 1,
		Third = 2,
	}

	internal enum SpellBaseCode
	{
		Code0 = 0,
		Brisaren = 1,
		Code2 = 2,
		Code3 = 3,
		Code4 = 4,
		Code5 = 5,
		Code6 = 6,
		Code7 = 7,
		Code8 = 8,
		Code9 = 9,
	}
}
