/*
 * Handler signature for events that pass DrawArrowEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void DrawArrowEventHandler(object sender, DrawArrowEventArgs e);
}
