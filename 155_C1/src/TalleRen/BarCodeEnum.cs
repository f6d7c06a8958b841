namespace C1.TalleRen
{
	public enum BarCodeEnum
	{
		/// <summary>
		/// None is zero, so a field shows no barcode unless this is set.
		/// </summary>
		None,
#if PRINT_CORE
		// the newer engine's symbologies (C1.BarCode's CodeType by name: 484's BarCodeExUtils and 519's
		// BarCodeTypeMap map them one to one); 018's TalleRen.FixBarCodeType converts the older values
		Ansi39,
		Ansi39x,
		Code_2_of_5,
		Code25intlv,
		Matrix_2_of_5,
		Code39,
		Code39x,
		Code_128_A,
		Code_128_B,
		Code_128_C,
		Code_128auto,
		Code93,
		Code93x,
		MSI,
		PostNet,
		Codabar,
		EAN_8,
		EAN_13,
		UPC_A,
		UPC_E0,
		UPC_E1,
		RM4SCC,
		UCCEAN128,
		QRCode,
		Code49,
		JapanesePostal,
		Pdf417,
		EAN128FNC1,
		RSS14,
		RSS14Truncated,
		RSS14Stacked,
		RSS14StackedOmnidirectional,
		RSSExpanded,
		RSSExpandedStacked,
		RSSLimited,
		DataMatrix,
		MicroPDF417,
		IntelligentMail,
#else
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
#endif
	}
}
