/*
 * Delegate for handlers that receive owner-changed event arguments.
 */
namespace C1.Win.CalviNix
{
    internal delegate void OwnerChangedEventHandler(object sender, OwnerChangedEventArgs e);

}
