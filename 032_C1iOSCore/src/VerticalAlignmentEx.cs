/*
 * Named vertical alignments mapped to UIKit content alignments, with Stretch mapping to Fill. The
 * getters are read-only and return the same values every time.
 */
using UIKit;

namespace C1.iOS.Core {
	internal static class VerticalAlignmentEx
    {
		public static UIControlContentVerticalAlignment Top { get; } = UIControlContentVerticalAlignment.Top;
		public static UIControlContentVerticalAlignment Bottom { get; } = UIControlContentVerticalAlignment.Bottom;
		public static UIControlContentVerticalAlignment Center { get; } = UIControlContentVerticalAlignment.Center;
		public static UIControlContentVerticalAlignment Stretch { get; } = UIControlContentVerticalAlignment.Fill;
	}
}
