/*
 * Lists how a line marker responds to input: none, move or drag.
 */
using Windows.UI.Input;
namespace C1.UWP.Chart.Interaction
{
    public enum LineMarkerInteraction
    {
        None,
        Move,
        Drag,
    }
}
