namespace C1.Win.DorviRo
{
	/// <summary>
	/// Determines how the chart will scale when printing.  The value ScaleToMax constrains
	/// the graphics to maintian the aspect ratio and properly line sizes regarless of the 
	/// shape of the chart.
	/// </summary>
	public enum PrintScaleEnum {
		/// <summary>
		/// Values line up with the internal ScaleMode (0 to 4), so a cast maps ScaleToMax to
		/// Stretch and ScaleToFit to Fit.
		/// </summary>
		ScaleNone = 0,
		ScaleToFit = 1,
		ScaleToHeight = 2,
		ScaleToMax = 3,
		ScaleToWidth = 4,
	}
}
