namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Represents the method that handles global events or events that are not tied to a particular <see cref="C1Sizer"/>
	/// control instance.
	/// </summary>
	public delegate void C1SizerEventHandler(object sender, C1SizerEventArgs e);

	/// <summary>
	/// Represents the method that handles global events or events that are not tied to a particular control instance.
	/// </summary>
	public delegate void C1SizerLightEventHandler(object sender, C1SizerLightEventArgs e);
}
