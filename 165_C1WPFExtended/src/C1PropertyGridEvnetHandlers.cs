namespace C1.WPF.Extended
{
	/// <summary>
	/// Represents the method that will handle the <see cref="C1PropertyGrid.SelectedPropertyChanged"/> event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
	public delegate void PropertyBoxChangedEventHandler(object sender, PropertyBoxChangedEventArgs e);
}
