/*
 * Handler signature for events that pass CheckedChangedEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void CheckedChangedEventHandler(object sender, CheckedChangedEventArgs e);
}
