/*
 * Internal enum naming what a drag acts on: nothing, content, or lines.
 */
namespace C1.Xaml.Chart.Interaction
{
    internal enum DragElement
    {
        None,
        Content,
        Lines
    }
}
