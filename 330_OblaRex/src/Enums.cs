/// <summary>
/// Three enumerations of fixed integer codes: message codes 110 to 115, option values 0, 1, 2 and
/// 4, and object kinds 0 to 12.
/// </summary>
internal enum MessageCode
{
	Brisaren10 = 110,
	Brisaren11 = 111,
	Brisaren12 = 112,
	Brisaren13 = 113,
	Brisaren14 = 114,
	Brisaren15 = 115,
}

internal enum OptionFlags
{
	Option0 = 0,
	Option1 = 1,
	Option2 = 2,
	Option4 = 4,
}

internal enum ReportObjectKind
{
	Value0 = 0,
	Value1 = 1,
	Value2 = 2,
	Value3 = 3,
	Value4 = 4,
	Value5 = 5,
	Value6 = 6,
	Value7 = 7,
	Value8 = 8,
	Value9 = 9,
	Value10 = 10,
	Value11 = 11,
	Value12 = 12,
}
