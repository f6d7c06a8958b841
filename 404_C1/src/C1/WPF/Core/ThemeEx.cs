/*
 * Supplies a fixed light palette of theme brushes, each built by a private factory on first read
 * and then cached in a static Lazy field. Several brushes are derived from others: the selection
 * and cursor foregrounds reuse the foreground brush, the cursor background comes from the
 * selection background, and the header foreground comes from the foreground. Reading one property
 * can therefore force another factory to run first. Header, border and second background pick a
 * tone by IsDark, which is false, so the light tone is used.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Core
{
    internal static class ThemeEx
    {
        #region fields
        /// <summary>
        /// GetIsDark returns false, so every IsDark check below takes its light branch.
        /// </summary>
        private static Lazy<bool> _isDark = new Lazy<bool>(GetIsDark);
        /// <summary>
        /// Each Lazy uses the default thread-safe mode, so a factory runs once and every later read
        /// returns that same brush object, shared by all callers.
        /// </summary>
        private static Lazy<Brush> _backgroundColor = new Lazy<Brush>(GetBackgroundColor);
        private static Lazy<Brush> _foregroundColor = new Lazy<Brush>(GetForegroundColor);
        private static Lazy<Brush> _accentBackgroundColor = new Lazy<Brush>(GetAccentBackgroundColor);
        private static Lazy<Brush> _accentForegroundColor = new Lazy<Brush>(GetAccentForegroundColor);
        private static Lazy<Brush> _selectionBackgroundColor = new Lazy<Brush>(GetSelectionBackgroundColor);
        private static Lazy<Brush> _selectionForegroundColor = new Lazy<Brush>(GetSelectionForegroundColor);
        private static Lazy<Brush> _cursorBackgroundColor = new Lazy<Brush>(GetCursorBackgroundColor);
        private static Lazy<Brush> _editorBackgroundColor = new Lazy<Brush>(GetEditorBackgroundColor);
        private static Lazy<Brush> _editorForegroundColor = new Lazy<Brush>(GetEditorForegroundColor);
        private static Lazy<Brush> _headerBackgroundColor = new Lazy<Brush>(GetHeaderBackgroundColor);
        private static Lazy<Brush> _headerForegroundColor = new Lazy<Brush>(GetHeaderForegroundColor);
        
        private static Lazy<Brush> _borderColor = new Lazy<Brush>(GetBorderColor);
        private static Lazy<Brush> _secondBackgroundColor = new Lazy<Brush>(GetSecondBackgroundColor);

        #endregion

        #region properties
        /// <summary>
        /// Gets a value indicating whether this theme is "Dark Mode" or not.
        /// </summary>
        public static bool IsDark => _isDark.Value;

        public static Brush BackgroundColor=> _backgroundColor.Value;

        public static Brush ForegroundColor => _foregroundColor.Value;


        public static Brush AccentBackground => _accentBackgroundColor.Value;

        public static Brush AccentForeground => _accentForegroundColor.Value;

        public static Brush SelectionBackgroundColor => _selectionBackgroundColor.Value;

        public static Brush SelectionForegroundColor => _selectionForegroundColor.Value;

        public static Brush CursorBackgroundColor => _cursorBackgroundColor.Value;

        /// <summary>
        /// Has no cache of its own; it hands back the same brush as ForegroundColor.
        /// </summary>
        public static Brush CursorForegroundColor => ForegroundColor;

        public static Brush EditorBackgroundColor => _editorBackgroundColor.Value;

        public static Brush EditorForegroundColor => _editorForegroundColor.Value;

        public static Brush HeaderBackgroundColor => _headerBackgroundColor.Value;

        public static Brush HeaderForegroundColor => _headerForegroundColor.Value;


        public static Brush BorderColor => _borderColor.Value;

        public static Brush SecondBackgroundColor => _secondBackgroundColor.Value;


        #endregion

        #region private methods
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
            return ColorEx.FromARGB(255, 212, 234, 241).ToSolidBrush();
        }

        private static Brush GetAccentForegroundColor()
        {

            return new SolidColorBrush(Colors.Black);

        }

        private static Brush GetSelectionBackgroundColor()
        {
            return ColorEx.FromARGB(255, 224, 224, 224).ToSolidBrush();
        }

        private static Brush GetSelectionForegroundColor()
        {
            // Returns the ForegroundColor instance itself rather than a new brush, running its
            // factory first if it has not run yet.
            return ForegroundColor;
        }

        private static Brush GetCursorBackgroundColor()
        {
            // Built through WithAlpha(207) on SelectionBackgroundColor, so reading the cursor
            // brush first also creates and caches the selection brush.
            return SelectionBackgroundColor.WithAlpha(207);
        }

        private static Brush GetEditorBackgroundColor()
        {
            return new SolidColorBrush(Colors.White);
        }

        private static Brush GetEditorForegroundColor()
        {
            return new SolidColorBrush(Colors.Black);

        }

        private static Brush GetHeaderBackgroundColor()
        {
            // With IsDark false this always yields the light 239, 239, 243 tone.
            return IsDark
                ? ColorEx.FromARGB(255, 21, 21, 22).ToSolidBrush()
                : ColorEx.FromARGB(255, 239, 239, 243).ToSolidBrush();
        }

        private static Brush GetHeaderForegroundColor()
        {
            // Derived from the cached ForegroundColor brush through WithAlpha(153), so it forces
            // the foreground factory to run first.
            return ForegroundColor.WithAlpha(153);
        }
        
        private static Brush GetBorderColor()
        {
            return IsDark
                ? ColorEx.FromARGB(255, 38, 38, 38).ToSolidBrush()
                : ColorEx.FromARGB(255, 199, 199, 204).ToSolidBrush();

        }

        private static Brush GetSecondBackgroundColor()
        {
            return IsDark
                ? ColorEx.FromARGB(255, 169, 169, 169).ToSolidBrush()
                : ColorEx.FromARGB(255, 211, 211, 211).ToSolidBrush();
        }

        #endregion

        /// <summary>
        /// Looks up an application-level resource by key; it needs Application.Current to be set,
        /// and the ResourceDictionary indexer returns null for an unknown key.
        /// </summary>
        private static object GetResource(string resourceKey)
        {
            return Application.Current.Resources[resourceKey];
        }
    }
}
