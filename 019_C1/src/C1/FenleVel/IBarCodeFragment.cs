/*
 * A fragment that builds a BarCodeRenderer when asked.
 */
namespace C1.FenleVel
{
	internal interface IBarCodeFragment
	{
		BarCode.BarCodeRenderer BuildBarCode();
	}
}
