namespace C1.WPF.Extended
{
    /// <summary>
    /// Represents the method that will handle a category container change.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="CategoryContainerChangedEventArgs"/> that contains the event data.</param>
    public delegate void CategoryContainerChangedEventHandler(object sender, CategoryContainerChangedEventArgs e);

	/// <summary>
	/// Represents the method that will handle a change of a property box.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="ChangingPropertyBoxEventArgs"/> that contains the event data.</param>
	public delegate void ChangingPropertyBoxEventHandler(object sender, ChangingPropertyBoxEventArgs e);
}
