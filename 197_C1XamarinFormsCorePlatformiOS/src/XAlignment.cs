/*
 * Maps Xamarin.Forms layout alignments onto UIKit content alignments, vertically and horizontally,
 * using values supplied by C1.iOS.Core. Each LayoutOptions overload reads only the Alignment part
 * and forwards it to the LayoutAlignment overload, so the Expands flag is dropped.
 */
using UIKit;
using XForms = global::Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the LayoutOptions.
	/// </summary>
	static class XAlignment
	{
		public static UIControlContentVerticalAlignment ToNativeVertical(this XForms.LayoutOptions options)
		{
			return ToNativeVertical(options.Alignment);
		}

        public static UIControlContentVerticalAlignment ToNativeVertical(this XForms.LayoutAlignment alignment)
		{
			// Start, Center, End and Fill map to top, center, bottom and stretch, and any other
			// value falls back to top.
			switch (alignment)
			{
				case XForms.LayoutAlignment.Start:
					return C1.iOS.Core.VerticalAlignmentEx.Top;
				case XForms.LayoutAlignment.Center:
					return C1.iOS.Core.VerticalAlignmentEx.Center;
				case XForms.LayoutAlignment.End:
					return C1.iOS.Core.VerticalAlignmentEx.Bottom;
				case XForms.LayoutAlignment.Fill:
					return C1.iOS.Core.VerticalAlignmentEx.Stretch;
				default:
					return C1.iOS.Core.VerticalAlignmentEx.Top;
			}
		}

		public static UIControlContentHorizontalAlignment ToNativeHorizontal(this XForms.LayoutOptions options)
		{
			return ToNativeHorizontal(options.Alignment);
		}

        public static UIControlContentHorizontalAlignment ToNativeHorizontal(this XForms.LayoutAlignment alignment)
		{
			// Uses the same mapping on the horizontal axis, with Start as left and End as right;
			// unknown values fall back to left.
			switch (alignment)
			{
				case XForms.LayoutAlignment.Start:
					return C1.iOS.Core.HorizontalAlignmentEx.Left;
				case XForms.LayoutAlignment.Center:
					return C1.iOS.Core.HorizontalAlignmentEx.Center;
				case XForms.LayoutAlignment.End:
					return C1.iOS.Core.HorizontalAlignmentEx.Right;
				case XForms.LayoutAlignment.Fill:
					return C1.iOS.Core.HorizontalAlignmentEx.Stretch;
				default:
					return C1.iOS.Core.HorizontalAlignmentEx.Left;
			}
		}
	}
}
