namespace C1.Win.DorviRo
{
	/// <summary>
	/// Represents the method that handles the event raised before a coordinate transformation.
	/// </summary>
	public delegate void TransformEventHandler(object sender, TransformEventArgs e);
}
