/*
 * Handler signature for events that pass DrawBarEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void DrawBarEventHandler(object sender, DrawBarEventArgs e);
}
