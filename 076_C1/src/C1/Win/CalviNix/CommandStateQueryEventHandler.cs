/*
 * Handler signature for events that pass CommandStateQueryEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void CommandStateQueryEventHandler(object sender, CommandStateQueryEventArgs e);
}
