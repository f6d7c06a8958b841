/*
 * Selects which axes a gesture acts on: none, X, Y or both.
 */
using Windows.UI.Input;
namespace C1.UWP.Chart.Interaction
{
    public enum GestureMode
    {
        None,
        X,
        Y,
        XY
    }
}
