/*
 * Maps the native C1 pointer device type to the shared one. Pen and Mouse map by name, while Touch
 * and any unknown value both become Touch.
 */
namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the C1PointerDeviceType.
	/// </summary>
	static class XPointerDeviceType
	{
		public static C1PointerDeviceType FromNative(this C1.iOS.Core.C1PointerDeviceType pointerDeviceType)
		{
			switch (pointerDeviceType)
			{
				case C1.iOS.Core.C1PointerDeviceType.Pen:
					return C1PointerDeviceType.Pen;
				case C1.iOS.Core.C1PointerDeviceType.Mouse:
					return C1PointerDeviceType.Mouse;
				case C1.iOS.Core.C1PointerDeviceType.Touch:
				default:
					return C1PointerDeviceType.Touch;
			}
		}
	}
}
