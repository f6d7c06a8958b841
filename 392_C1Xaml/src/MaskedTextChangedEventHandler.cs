namespace C1.Xaml
{
	/// <summary>
	/// Represents the method that will handle a masked text changed event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="MaskedTextChangedEventArgs"/> that contains the event data.</param>
	public delegate void MaskedTextChangedEventHandler(object sender, MaskedTextChangedEventArgs e);
}
