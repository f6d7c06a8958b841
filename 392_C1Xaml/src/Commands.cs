namespace C1.Xaml
{
    /// <summary>
    /// Represents the method that handles the can-execute routed event.
    /// </summary>
    public delegate void CanExecuteRoutedEventHandler(object sender, CanExecuteRoutedEventArgs e);

    /// <summary>
    /// Represents the method that handles the executed routed event.
    /// </summary>
    public delegate void ExecutedRoutedEventHandler(object sender, ExecutedRoutedEventArgs e);
}
