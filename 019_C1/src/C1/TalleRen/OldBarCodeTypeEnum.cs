/*
 * Barcode types with None at zero; each other value is its CodeTypeEnum value plus one.
 */
namespace C1.TalleRen
{
	internal enum OldBarCodeTypeEnum
	{
		None = 0,
		Code39 = 1,
		Code93 = 2,
		Brisaren28 = 3,
		CodeI2of5 = 4,
		Codabar	= 5,
		PostNet = 0x06,
		Ean13	= 0x07,
		Ean8	= 0x08,
		UpcA	= 0x09,
		UpcE	= 0x0A,
		Ean128	= 0x0B
	}
}
