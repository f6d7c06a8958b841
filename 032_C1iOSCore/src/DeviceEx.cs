/*
 * Platform constants and a device query for this iOS build. RuntimePlatform is always the iOS
 * constant, and DeviceType maps the phone idiom to Phone and every other idiom, such as pad, to
 * Other.
 */
using UIKit;

namespace C1.iOS.Core {

	internal static class DeviceEx {
		public const string iOS = "iOS";
		public const string Mac = "Mac";
		public const string Android = "Android";
		public const string UWP = "UWP";
		public const string WPF = "WPF";

		public static string RuntimePlatform => iOS;

		public static DeviceType DeviceType {
			get {
				return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone ? DeviceType.Phone : DeviceType.Other;
			}
		}
	}
}
