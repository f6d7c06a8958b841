namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Represents the method that will handle the BandsChanged event.
	/// </summary>
	public delegate void C1SizerLightEventHandler(object sender, C1SizerLightEventArgs e);
}
