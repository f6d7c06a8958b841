/*
 * Handler signature for events that pass DropDownEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void DropDownEventHandler(object sender, DropDownEventArgs e);
}
