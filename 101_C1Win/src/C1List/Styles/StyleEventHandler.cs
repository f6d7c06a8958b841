namespace C1.Win.C1List.Styles
{
	/// <summary>
	/// A delegate for handling style events.
	/// </summary>
	internal delegate void StyleEventHandler( object sender, StyleEventArgs e );
}
