/*
 * Callback invoked when a control's child controls change.
 */
namespace C1.Win.CalviNix
{
    internal interface IControlsChanged
    {
        void ControlsChanged();
    }
}
