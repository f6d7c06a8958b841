/*
 * Handler signature for events that pass CustomizeToolBarEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void CustomizeToolBarEventHandler(object sender, CustomizeToolBarEventArgs e);
}
