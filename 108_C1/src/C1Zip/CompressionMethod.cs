/*
 * Declares internal compression method codes 0, 1 and 9, plus NotSet as -1.
 */
namespace C1.C1Zip
{
	internal enum CompressionMethod
	{
		Option0 = 0,
		Option1 = 1,
		Option9 = 9,
		NotSet = -1
	}
}
