/*
 * Maps native pointer device types to the Forms pointer device types. Mouse and Pen keep their
 * kind; Touch and any unmatched value become Touch.
 */
using NPointerDeviceType = C1.Android.Core.C1PointerDeviceType;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    internal static class XPointerDeviceType
    {
        public static C1PointerDeviceType FromNative(this NPointerDeviceType pointerDeviceType)
        {
            switch (pointerDeviceType)
            {
                case NPointerDeviceType.Mouse:
                    return C1PointerDeviceType.Mouse;
                case NPointerDeviceType.Pen:
                    return C1PointerDeviceType.Pen;
                default:
                case NPointerDeviceType.Touch:
                    return C1PointerDeviceType.Touch;
            }
        }
    }
}
