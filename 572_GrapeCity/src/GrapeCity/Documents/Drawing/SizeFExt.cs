/*
 * Converts System.Drawing SizeF into Windows.Foundation Size, with a nullable overload that turns
 * null into null.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using Size = Windows.Foundation.Size;

namespace GrapeCity.Documents.Drawing
{
    internal static class SizeFExt
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Size ToC1Size(this SizeF size)
        {
            // Width and height widen from float to double unchanged.
            return new Size(size.Width, size.Height);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Size? ToC1Size(this SizeF? size)
        {
            return size == null
                ? (Size?) null
                : size.Value.ToC1Size();
        }
    }
}
