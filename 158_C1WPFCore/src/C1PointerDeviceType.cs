/*
 * Names the input device behind a pointer: mouse, touch or pen.
 */
namespace C1.WPF.Core
{
    public enum C1PointerDeviceType
    {
        Mouse,
        Touch,
        Pen
    }
}
