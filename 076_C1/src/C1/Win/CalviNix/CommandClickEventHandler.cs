/*
 * Handler signature for events that pass CommandClickEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void CommandClickEventHandler(object sender, CommandClickEventArgs e);
}
