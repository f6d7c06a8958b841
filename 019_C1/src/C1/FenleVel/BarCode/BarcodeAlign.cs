/*
 * Barcode placement along an axis: near edge, center or far edge.
 */
namespace C1.FenleVel.BarCode
{
	internal enum BarcodeAlign
	{
		Near,
		Center,
		Far
	}
}
