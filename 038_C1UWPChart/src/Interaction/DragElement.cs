/*
 * Internal list of drag targets: nothing, the content or the lines.
 */
namespace C1.UWP.Chart.Interaction
{
    internal enum DragElement
    {
        None,
        Content,
        Lines
    }
}
