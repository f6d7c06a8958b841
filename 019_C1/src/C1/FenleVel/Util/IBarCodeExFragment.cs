/*
 * A fragment that builds a BarcodeExRenderer when asked.
 */
#region Imported NameSpaces
using C1.FenleVel.BarCode;
#endregion Imported NameSpaces

namespace C1.FenleVel.Util
{
	internal interface IBarCodeExFragment
	{
		#region Methods
		BarcodeExRenderer BuildBarCode(); 
		#endregion Methods
	}
}
