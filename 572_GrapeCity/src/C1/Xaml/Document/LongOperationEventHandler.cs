namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents a method that handles the progress of a long operation.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void LongOperationEventHandler(object sender, LongOperationEventArgs e);
}
