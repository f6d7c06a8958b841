/*
 * Handler signature for events that pass DrawPageEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void DrawPageEventHandler(object sender, DrawPageEventArgs e);
}
