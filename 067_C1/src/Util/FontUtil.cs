/*
 * Lazily creates one 1x1 bitmap per thread and caches it, so later reads on that thread return the
 * same object.
 */
using System;

namespace C1.Util
{
    static class FontUtil
    {
        /// <summary>
        /// Each thread starts with null here, so the getter's null check builds one bitmap per
        /// thread.
        /// </summary>
        [ThreadStatic]
        static System.Drawing.Bitmap s_ContextBitmap;
        public static System.Drawing.Bitmap ContextBitmap
        {
            get
            {
                if (s_ContextBitmap == null)
                {
                    s_ContextBitmap = new System.Drawing.Bitmap(1, 1);
                }
                return s_ContextBitmap;
            }
        }
    }
}
