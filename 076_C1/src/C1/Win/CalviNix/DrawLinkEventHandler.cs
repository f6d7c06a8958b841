/*
 * Handler signature for events that pass DrawLinkEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void DrawLinkEventHandler(object sender, DrawLinkEventArgs e);
}
