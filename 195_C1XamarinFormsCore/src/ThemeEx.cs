// Written from its callers: the Xamarin.Forms form of the other platforms' ThemeEx (003_C1AndroidCore reads the
// Android theme); here the theme is the application's requested theme (light or dark).
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Theme colours of the application, read on every access so that they follow the current theme.
    /// </summary>
    internal static class ThemeEx
    {
        public static bool IsDark => Application.Current?.RequestedTheme == OSAppTheme.Dark;

        public static Color BackgroundColor => IsDark ? Color.Black : Color.White;

        public static Color ForegroundColor => IsDark ? Color.White : Color.Black;

        public static Color HeaderBackgroundColor => IsDark ? Color.FromRgb(0x2B, 0x2B, 0x2B) : Color.FromRgb(0xE6, 0xE6, 0xE6);

        public static Color HeaderForegroundColor => ForegroundColor;

        public static Color EditorBackgroundColor => BackgroundColor;

        public static Color EditorForegroundColor => ForegroundColor;

        public static Color BorderColor => IsDark ? Color.FromRgb(0x55, 0x55, 0x55) : Color.FromRgb(0xC8, 0xC8, 0xC8);

        public static Color SecondBackgroundColor => IsDark ? Color.FromRgb(0x33, 0x33, 0x33) : Color.FromRgb(0xF2, 0xF2, 0xF2);

        /// <summary>
        /// The platform's accent colour (<see cref="Color.Accent"/>), or a blue where the platform sets none.
        /// </summary>
        public static Color AccentBackground => Color.Accent.IsDefault ? Color.FromRgb(0x00, 0x78, 0xD7) : Color.Accent;

        public static Color AccentForeground => Color.White;
    }
}
