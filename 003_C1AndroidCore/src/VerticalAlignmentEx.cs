/*
 * Maps vertical alignment names to Android GravityFlags for the vertical argument of
 * LabelEx.SetAlignments; Stretch maps to FillVertical.
 */
using Android.Views;

namespace C1.Android.Core
{
    internal static class VerticalAlignmentEx
    {
        #region Properties
        public static GravityFlags Top { get; } = GravityFlags.Top;
        public static GravityFlags Bottom { get; } = GravityFlags.Bottom;
        public static GravityFlags Center { get; } = GravityFlags.CenterVertical;
        public static GravityFlags Stretch { get; } = GravityFlags.FillVertical;

        #endregion Properties
    }
}
