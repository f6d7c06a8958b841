/*
 * Converts a Xamarin.Forms line break mode to its UIKit equivalent.
 */
using UIKit;
using XForms = global::Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the LineBreakMode.
	/// </summary>
	static class XLineBreakMode
	{
		public static UILineBreakMode ToNative(this XForms.LineBreakMode lineBreakMode)
		{
			// Word and character wrapping and the three truncation modes map one to one by name.
			// NoWrap becomes Clip, and any value not listed also falls back to Clip, so the text
			// is cut rather than wrapped.
			switch (lineBreakMode)
			{
				case XForms.LineBreakMode.NoWrap:
					return UILineBreakMode.Clip;
				case XForms.LineBreakMode.WordWrap:
					return UILineBreakMode.WordWrap;
				case XForms.LineBreakMode.CharacterWrap:
					return UILineBreakMode.CharacterWrap;
				case XForms.LineBreakMode.HeadTruncation:
					return UILineBreakMode.HeadTruncation;
				case XForms.LineBreakMode.TailTruncation:
					return UILineBreakMode.TailTruncation;
				case XForms.LineBreakMode.MiddleTruncation:
					return UILineBreakMode.MiddleTruncation;
				default:
					return UILineBreakMode.Clip;
			}
		}
	}
}
