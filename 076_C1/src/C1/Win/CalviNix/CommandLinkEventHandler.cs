/*
 * Handler signature for events that pass CommandLinkEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void CommandLinkEventHandler(object sender, CommandLinkEventArgs e);
}
