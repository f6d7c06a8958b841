/*
 * Handler signature for events that pass LayoutLinkEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void LayoutLinkEventHandler(object sender, LayoutLinkEventArgs e);
}
