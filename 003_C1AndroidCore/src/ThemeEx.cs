/*
 * Supplies theme colors for controls, read lazily from the running application's theme and cached
 * in Lazy fields. Context prefers Application.Context and falls back to BackupContext. Assigning
 * BackupContext replaces the Lazy instances it covers, so those values are recomputed from the new
 * context on their next read. Base colors come from theme attributes through
 * ObtainStyledAttributes. Selection, cursor, header, border and second-background colors are
 * derived from the base colors or from IsDark, so reading a derived color forces its inputs.
 * Without any context the base lookups return fixed fallback colors.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using System;

namespace C1.Android.Core
{
    internal static class ThemeEx
    {
        #region Fields
        private static Context _context;
        /// <summary>
        /// A Lazy built from a factory initializes thread-safely by default, so each value is
        /// computed once until its field is replaced.
        /// </summary>
        private static Lazy<bool> _isDark = new Lazy<bool>(GetIsDark);

        private static Lazy<Color> _backgroundColor = new Lazy<Color>(GetBackgroundColor);
        private static Lazy<Color> _foregroundColor = new Lazy<Color>(GetForegroundColor);

        private static Lazy<Color> _accentBackgroundColor = new Lazy<Color>(GetAccentBackgroundColor);
        private static Lazy<Color> _accentForegroundColor = new Lazy<Color>(GetAccentForegroundColor);

        private static Lazy<Color> _selectionBackgroundColor = new Lazy<Color>(GetSelectionBackgroundColor);
        private static Lazy<Color> _cursorBackgroundColor = new Lazy<Color>(GetCursorBackgroundColor);

        private static Lazy<Color> _editorBackgroundColor = new Lazy<Color>(GetEditorBackgroundColor);
        private static Lazy<Color> _editorForegroundColor = new Lazy<Color>(GetEditorForegroundColor);

        private static Lazy<Color> _headerBackgroundColor = new Lazy<Color>(GetHeaderBackgroundColor);
        private static Lazy<Color> _headerForegroundColor = new Lazy<Color>(GetHeaderForegroundColor);

        private static Lazy<Color> _borderColor = new Lazy<Color>(GetBorderColor);

        private static Lazy<Color> _secondBackgroundColor = new Lazy<Color>(GetSecondBackgroundColor);
        #endregion Fields

        #region Properties
        internal static Context BackupContext
        {
            get { return _context; }
            set
            {
                _context = value;
                _isDark = new Lazy<bool>(GetIsDark);
                _backgroundColor = new Lazy<Color>(GetBackgroundColor);
                _foregroundColor = new Lazy<Color>(GetForegroundColor);

                _accentBackgroundColor = new Lazy<Color>(GetAccentBackgroundColor);
                _accentForegroundColor = new Lazy<Color>(GetAccentForegroundColor);

                _editorBackgroundColor = new Lazy<Color>(GetEditorBackgroundColor);
                _editorForegroundColor = new Lazy<Color>(GetEditorForegroundColor);

                _headerBackgroundColor = new Lazy<Color>(GetHeaderBackgroundColor);
                _headerForegroundColor = new Lazy<Color>(GetHeaderForegroundColor);

                _borderColor = new Lazy<Color>(GetBorderColor);
            }
        }

        /// <summary>
        /// Application.Context wins whenever it is non-null, so BackupContext is used only when it
        /// is null.
        /// </summary>
        internal static Context Context => Application.Context ?? BackupContext;

        public static bool IsDark => _isDark.Value;

        public static Color BackgroundColor => _backgroundColor.Value;

        public static Color ForegroundColor => _foregroundColor.Value;

        public static Color AccentBackground => _accentBackgroundColor.Value;

        public static Color AccentForeground => _accentForegroundColor.Value;

        public static Color SelectionBackgroundColor => _selectionBackgroundColor.Value;

        /// <summary>
        /// Selected text and text under the cursor reuse the normal foreground color.
        /// </summary>
        public static Color SelectionForegroundColor => ForegroundColor;

        public static Color CursorBackgroundColor => _cursorBackgroundColor.Value;

        public static Color CursorForegroundColor => ForegroundColor;

        public static Color EditorBackgroundColor => _editorBackgroundColor.Value;

        public static Color EditorForegroundColor => _editorForegroundColor.Value;

        public static Color HeaderBackgroundColor => _headerBackgroundColor.Value;

        public static Color HeaderForegroundColor => _headerForegroundColor.Value;

        public static float HeaderTextSize => 12.0f;
        
        public static Color BorderColor => _borderColor.Value;

        public static Color SecondBackgroundColor => _secondBackgroundColor.Value;
        #endregion Properties

        #region Methods
        /// <summary>
        /// Computes brightness with the 0.299/0.587/0.114 luma weights and inverts it into a
        /// darkness value from 0 to 1. The theme counts as dark at 0.5 or more. E.g. white gives 0
        /// (not dark), gray 127 gives about 0.502 (dark) and gray 128 gives about 0.498 (not dark).
        /// </summary>
        private static bool GetIsDark()
        {
            // calculate lumination
            Color backgroundColor = BackgroundColor;
            var l = 1 - (0.299 * Color.GetRedComponent((int)backgroundColor) + 0.587 * Color.GetGreenComponent((int)backgroundColor) + 0.114 * Color.GetBlueComponent((int)backgroundColor)) / 255;
            if (l < 0.5)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Resolves android:colorBackground from the application theme to a resource id and loads
        /// that resource. The attribute must point to a color resource so that the drawable is a
        /// ColorDrawable.
        /// </summary>
        private static Color GetBackgroundColor()
        {
            Context context = Context;

            if (context == null)
            {
                return Color.Red;
            }

            int applicationThemeResId = context.ApplicationInfo.Theme;
            int backgroundResId = context.Theme.ObtainStyledAttributes(applicationThemeResId, new int[] { global::Android.Resource.Attribute.ColorBackground }).GetResourceId(0, 0);
            return (context.Resources.GetDrawable(backgroundResId).Current as global::Android.Graphics.Drawables.ColorDrawable).Color;
        }

        /// <summary>
        /// Same lookup as the background color, using android:colorForeground.
        /// </summary>
        private static Color GetForegroundColor()
        {
            Context context = Context;

            if (context == null)
            {
                return Color.Orange;
            }

            int applicationThemeResId = context.ApplicationInfo.Theme;
            int textResId = context.Theme.ObtainStyledAttributes(applicationThemeResId, new int[] { global::Android.Resource.Attribute.ColorForeground }).GetResourceId(0, 0);
            return (context.Resources.GetDrawable(textResId).Current as global::Android.Graphics.Drawables.ColorDrawable).Color;
        }

        private static Color GetAccentBackgroundColor()
        {
            Context context = Context;

            if (context == null)
            {
                return Color.Red;
            }

            int applicationThemeResId = context.ApplicationInfo.Theme;
            // The attribute is passed by its numeric id; the rest follows the background lookup.
            int accentResId = context.Theme.ObtainStyledAttributes(applicationThemeResId, new int[] { 16843664 }).GetResourceId(0, 0);

            return (context.Resources.GetDrawable(accentResId).Current as global::Android.Graphics.Drawables.ColorDrawable).Color;
        }

        private static Color GetAccentForegroundColor()
        {
            return Color.White;
        }

        /// <summary>
        /// Mixes the accent into the background through ColorEx.Blend with factor 0.089. The cursor
        /// color below uses 0.12.
        /// </summary>
        private static Color GetSelectionBackgroundColor()
        {
            return ColorEx.Blend(AccentBackground, BackgroundColor, 0.089);
        }

        private static Color GetCursorBackgroundColor()
        {
            return ColorEx.Blend(AccentBackground, BackgroundColor, 0.12);
        }
        private static Color GetEditorBackgroundColor()
        {
            // Calls the lookup directly instead of reading the cached BackgroundColor, so it
            // queries the theme again on first access.
            return GetBackgroundColor();
        }

        private static Color GetEditorForegroundColor()
        {
            return GetForegroundColor();
        }

        private static Color GetHeaderBackgroundColor()
        {
            // Reading IsDark forces BackgroundColor to resolve first.
            if (!IsDark)
            {
                return ColorEx.FromARGB(255, 239, 239, 243);
            }
            else
            {
                return ColorEx.FromARGB(255, 93, 93, 93);
            }
        }

        private static Color GetHeaderForegroundColor()
        {
            // 153 of 255 gives 60% opacity on the theme foreground.
            return ColorEx.WithAlpha(ForegroundColor, 153); // 60%
        }

        private static Color GetBorderColor()
        {
            // A light theme gets a light gray border and a dark theme a near-black one.
            if (!IsDark)
            {
                return ColorEx.FromARGB(255, 199, 199, 204);
            }
            else
            {
                return ColorEx.FromARGB(255, 38, 38, 38);
            }
        }

        private static Color GetSecondBackgroundColor()
        {
            // Chooses between Android's named LightGray and DarkGray colors.
            if (!IsDark)
            {
                return Color.LightGray;
            }
            else
            {
                return Color.DarkGray;
            }
        }
        #endregion Methods
    }
}
