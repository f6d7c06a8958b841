/*
 * Eleven barcode symbologies numbered from zero, each one less than its OldBarCodeTypeEnum
 * counterpart.
 */
namespace C1.FenleVel.BarCode
{
	internal enum CodeTypeEnum
	{
		Code39,
		Code93,
		Brisaren28,
		CodeI2of5,
		Codabar,
		PostNet,
		Ean13,
		Ean8,
		UpcA,
		UpcE,
		Ean128
	}
}
