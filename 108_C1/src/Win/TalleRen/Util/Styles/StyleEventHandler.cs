namespace C1.Win.TalleRen.Util.Styles
{
	/// <summary>
	/// Represents the method that will handle events raised by Style object.
	/// </summary>
	internal delegate void StyleEventHandler(object sender, StyleEventArgs e);
}
