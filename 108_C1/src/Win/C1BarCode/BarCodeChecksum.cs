/*
 * Declares an internal checksum option enum with three members numbered 0 to 2.
 */
namespace C1.Win.C1BarCode
{
	internal enum BarCodeChecksum
	{
		Option0 = 0,
		Option1 = 1,
		Option2 = 2
	}
}
