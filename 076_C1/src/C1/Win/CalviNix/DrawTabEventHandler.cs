/*
 * Handler signature for events that pass DrawTabEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void DrawTabEventHandler(object sender, DrawTabEventArgs e);
}
