/*
 * Declares handler delegates for drag-drop, masked-text-changed and selection-changing events.
 */
namespace C1.WPF
{
    public delegate void DragDropEventHandler(object source, DragDropEventArgs e);

    public delegate void MaskedTextChangedEventHandler(object sender, MaskedTextChangedEventArgs e);

    public delegate void SelectionChangingEventHandler(object source, SelectionChangingEventArgs e);
}
