/*
 * Handler signature for events that pass DrawFloatingCaptionEventArgs with their sender.
 */
namespace C1.Win.CalviNix
{
    public delegate void DrawFloatingCaptionEventHandler(object sender, DrawFloatingCaptionEventArgs e);
}
