// Written for 552_C1 from its callers (C1BarCode.BarDirection, DrawingDeviceBase): no UWP part declares it.
namespace C1.BarCode
{
    /// <summary>
    /// The way a bar code runs; DrawingDeviceBase turns the drawing by 0, 180, 90 or 270 degrees.
    /// </summary>
    public enum BarCodeDirection
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop,
    }
}
