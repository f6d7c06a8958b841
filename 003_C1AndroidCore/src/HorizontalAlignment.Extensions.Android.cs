/*
 * Maps horizontal alignment names onto Android GravityFlags values, which callers apply as view
 * gravity. Left and Right are absolute, not start or end, so they don't flip in right-to-left
 * layouts.
 */
using Android.Views;

namespace C1.Android.Core
{
    internal static class HorizontalAlignmentEx
    {
        public static GravityFlags Center
        {
            get
            {
                return GravityFlags.CenterHorizontal;
            }
        }

        public static GravityFlags Left
        {
            get
            {
                return GravityFlags.Left;
            }
        }

        public static GravityFlags Right
        {
            get
            {
                return GravityFlags.Right;
            }
        }

        /// <summary>
        /// Stretch makes the content fill the available width.
        /// </summary>
        public static GravityFlags Stretch
        {
            get
            {
                return GravityFlags.FillHorizontal;
            }
        }
    }
}
