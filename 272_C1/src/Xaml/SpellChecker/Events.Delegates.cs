namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Represents the method that handles a bad word event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="BadWordEventArgs"/> that contains the event data.</param>
    public delegate void BadWordEventHandler(object sender, BadWordEventArgs e);

    /// <summary>
    /// Represents the method that handles the completion of a control check.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="CheckControlCompletedEventArgs"/> that contains the event data.</param>
    public delegate void CheckControlCompletedEventHandler(object sender, CheckControlCompletedEventArgs e);

    /// <summary>
    /// Represents the method that handles a context menu event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="ContextMenuEventArgs"/> that contains the event data.</param>
    public delegate void ContextMenuEventHandler(object sender, ContextMenuEventArgs e);
}
