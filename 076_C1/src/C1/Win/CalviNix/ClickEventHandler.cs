/*
 * Handler signature for events that pass ClickEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void ClickEventHandler(object sender, ClickEventArgs e);
}
