namespace C1.WPF.Core
{
    /// <summary>
    /// Represents the method that handles a drag and drop event.
    /// </summary>
    public delegate void DragDropEventHandler(object source, DragDropEventArgs e);
}
