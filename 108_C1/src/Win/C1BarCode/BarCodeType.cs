namespace C1.Win.C1BarCode
{
	/// <summary>
	/// The symbology a BarCodeControl draws; its CodeType picks the renderer by this value. Written from that caller:
	/// the members are the ones BarCodeControl names, in the order of the report's BarCodeEnum without its None
	/// (PostNet, Ean13, Ean8 and UpcA stand at the same places under the same names), so Default draws Code 39,
	/// Code39 draws Code 93, Alternate1 Code 128, Alternate2 interleaved 2 of 5 and Alternate3 Codabar.
	/// </summary>
	internal enum BarCodeType
	{
		Default,
		Code39,
		Alternate1,
		Alternate2,
		Alternate3,
		PostNet,
		Ean13,
		Ean8,
		UpcA
	}
}
