using System;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF
{
    /// <summary>
    /// Provides static properties describing the default theme colours.
    /// </summary>
    public static class ThemeEx
    {
        /// <summary>
        /// Each value is built on first read and then cached for the process lifetime, so later
        /// changes to IsDark or to the getters below never reach brushes already handed out. Lazy's
        /// default mode runs each getter only once, even under concurrent first reads.
        /// </summary>
        private static Lazy<bool> _isDark = new Lazy<bool>(GetIsDark);

        private static Lazy<Brush> _backgroundColor = new Lazy<Brush>(GetBackgroundColor);

        /// <summary>
        /// SelectionForegroundColor and CursorForegroundColor return this same brush object, so a
        /// change made through any of the three shows up in all of them.
        /// </summary>
        private static Lazy<Brush> _foregroundColor = new Lazy<Brush>(GetForegroundColor);

        private static Lazy<Brush> _accentBackgroundColor = new Lazy<Brush>(GetAccentBackgroundColor);

        private static Lazy<Brush> _accentForegroundColor = new Lazy<Brush>(GetAccentForegroundColor);

        /// <summary>
        /// Same colour as the accent background, but a separate brush object produced by its own
        /// getter.
        /// </summary>
        private static Lazy<Brush> _selectionBackgroundColor = new Lazy<Brush>(GetSelectionBackgroundColor);

        private static Lazy<Brush> _cursorBackgroundColor = new Lazy<Brush>(GetCursorBackgroundColor);

        private static Lazy<Brush> _editorBackgroundColor = new Lazy<Brush>(GetEditorBackgroundColor);

        private static Lazy<Brush> _editorForegroundColor = new Lazy<Brush>(GetEditorForegroundColor);

        private static Lazy<Brush> _headerBackgroundColor = new Lazy<Brush>(GetHeaderBackgroundColor);

        private static Lazy<Brush> _headerForegroundColor = new Lazy<Brush>(GetHeaderForegroundColor);

        private static Lazy<Brush> _borderColor = new Lazy<Brush>(GetBorderColor);

        /// <summary>
        /// Gets an estimation of whether the Theme is a dark one, or a light one.
        /// </summary>
        public static bool IsDark => _isDark.Value;

        /// <summary>
        /// Gets the default background colour for the Theme.
        /// </summary>
        public static Brush BackgroundColor => _backgroundColor.Value;

        /// <summary>
        /// Gets the colour for foreground elements in the Theme (usually text).
        /// </summary>
        public static Brush ForegroundColor => _foregroundColor.Value;

        /// <summary>
        /// Gets the suggested background colour to be used for accenting and highlighting elements.
        /// </summary>
        public static Brush AccentBackground => _accentBackgroundColor.Value;

        /// <summary>
        /// Gets the suggested accent foreground colour (text).
        /// </summary>
        public static Brush AccentForeground => _accentForegroundColor.Value;

        /// <summary>
        /// Gets the suggested background colour for selected rows in GridView like widgets.
        /// </summary>
        public static Brush SelectionBackgroundColor => _selectionBackgroundColor.Value;

        /// <summary>
        /// Gets the suggested foreground colour for selected rows in GridView like widgets.
        /// </summary>
        public static Brush SelectionForegroundColor => ForegroundColor;

        /// <summary>
        /// Gets the suggested background colour for the current row in GridView like widgets.
        /// </summary>
        public static Brush CursorBackgroundColor => _cursorBackgroundColor.Value;

        /// <summary>
        /// Gets the suggested foreground colour for the current row in GridView like widgets.
        /// </summary>
        public static Brush CursorForegroundColor => ForegroundColor;

        /// <summary>
        /// Gets the suggested background colour for editor surfaces and cells like text boxes.
        /// </summary>
        public static Brush EditorBackgroundColor => _editorBackgroundColor.Value;

        /// <summary>
        /// Gets the suggested foreground colour for editor surfaces and cells like text boxes.
        /// </summary>
        public static Brush EditorForegroundColor => _editorForegroundColor.Value;

        /// <summary>
        /// Gets the suggested background colour for headers in the theme.
        /// </summary>
        public static Brush HeaderBackgroundColor => _headerBackgroundColor.Value;

        /// <summary>
        /// Gets the suggested foreground colour for headers in the theme.
        /// </summary>
        public static Brush HeaderForegroundColor => _headerForegroundColor.Value;

        /// <summary>
        /// Gets the suggested colour for box-like borders.
        /// </summary>
        public static Brush BorderColor => _borderColor.Value;

        /// <summary>
        /// Always false here, so the header and border getters take their light colours.
        /// </summary>
        private static bool GetIsDark()
        {
            return false;
        }

        private static Brush GetBackgroundColor()
        {
            return new SolidColorBrush(Colors.White);
        }

        private static Brush GetForegroundColor()
        {
            return new SolidColorBrush(Colors.Black);
        }

        private static Brush GetAccentBackgroundColor()
        {
            return ColorEx.FromARGB(0xff, 0xd4, 0xea, 0xf1);
        }

        private static Brush GetAccentForegroundColor()
        {
            return new SolidColorBrush(Colors.Black);
        }

        private static Brush GetSelectionBackgroundColor()
        {
            return ColorEx.FromARGB(0xff, 0xd4, 0xea, 0xf1);
        }

        private static Brush GetCursorBackgroundColor()
        {
            return ColorEx.FromARGB(0xff, 0xba, 0xdd, 0xe9);
        }

        private static Brush GetEditorBackgroundColor()
        {
            return new SolidColorBrush(Colors.White);
        }

        private static Brush GetEditorForegroundColor()
        {
            return new SolidColorBrush(Colors.Black);
        }

        /// <summary>
        /// Reads IsDark, which forces _isDark first; the light or dark choice is fixed when the
        /// header brush is first built.
        /// </summary>
        private static Brush GetHeaderBackgroundColor()
        {
            return IsDark ? ColorEx.FromARGB(0xff, 0x15, 0x15, 0x16) : ColorEx.FromARGB(0xff, 0xef, 0xef, 0xf3);
        }

        /// <summary>
        /// Calls the getter rather than the ForegroundColor property, so headers get their own
        /// brush instead of the shared foreground instance.
        /// </summary>
        private static Brush GetHeaderForegroundColor()
        {
            return GetForegroundColor();
        }

        private static Brush GetBorderColor()
        {
            return IsDark ? ColorEx.FromARGB(0xff, 0x26, 0x26, 0x26) : ColorEx.FromARGB(0xff, 0xc7, 0xc7, 0xcc);
        }

        private static object GetResource(string resourceKey)
        {
            return Application.Current.Resources[resourceKey];
        }
    }
}
