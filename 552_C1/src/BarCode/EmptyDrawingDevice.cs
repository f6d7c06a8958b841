/*
 * Adds nothing to the base class: only its direction transform and rectangle rotation apply.
 */
using Windows.Foundation;

namespace C1.BarCode
{
    sealed class EmptyDrawingDevice : DrawingDeviceBase
    {
        public EmptyDrawingDevice(BarCodeDirection direction, Rect bounds) : base(direction, bounds)
        {
        }
    }
}
