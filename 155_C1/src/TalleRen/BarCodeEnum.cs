namespace C1.TalleRen
{
	public enum BarCodeEnum
	{
		/// <summary>
		/// None is zero, so a field shows no barcode unless this is set.
		/// </summary>
		None,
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
