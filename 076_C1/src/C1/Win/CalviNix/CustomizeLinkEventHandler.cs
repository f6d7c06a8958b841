/*
 * Handler signature for events that pass CustomizeLinkEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void CustomizeLinkEventHandler(object sender, CustomizeLinkEventArgs e);
}
