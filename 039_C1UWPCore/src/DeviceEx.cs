/*
 * Names the platforms as string constants, reports UWP as the running platform, and maps the
 * Windows device family string to a DeviceType: Windows.Mobile to Phone, Windows.Desktop to
 * Desktop and any other family to Other.
 */
using Windows.System.Profile;

namespace C1.UWP.Core
{
    internal static class DeviceEx
    {
        public const string iOS = "iOS";
        public const string Mac = "Mac";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string WPF = "WPF";

        public static string RuntimePlatform => UWP;

        public static DeviceType DeviceType
        {
            get
            {
                switch (AnalyticsInfo.VersionInfo.DeviceFamily)
                {
                    case "Windows.Mobile":
                        return DeviceType.Phone;
                    case "Windows.Desktop":
                        return DeviceType.Desktop;
                    default:
                        return DeviceType.Other;
                }
            }
        }
    }
}
