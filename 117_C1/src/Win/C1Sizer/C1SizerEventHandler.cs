namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Represents the method that will handle the BeforeResize and the Resized events.
	/// </summary>
	public delegate void C1SizerEventHandler(object sender, C1SizerEventArgs e);
}
