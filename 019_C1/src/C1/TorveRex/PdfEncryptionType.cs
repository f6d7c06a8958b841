/*
 * NotPermit is 0; the values then jump to 2, 3 and 4.
 */
namespace C1.TorveRex
{
	internal enum PdfEncryptionType
	{
		NotPermit,
		Standard40 = 2,
		Standard128,
		Aes128
	}
}
