/*
 * Named horizontal alignments mapped to UIKit content alignments. Stretch maps to Fill, which
 * LabelEx.SetAlignments turns into justified text.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using UIKit;

namespace C1.iOS.Core
{
	internal static class HorizontalAlignmentEx
	{
		public static UIControlContentHorizontalAlignment Center { get; } = UIControlContentHorizontalAlignment.Center;
		public static UIControlContentHorizontalAlignment Left { get; } = UIControlContentHorizontalAlignment.Left;
		public static UIControlContentHorizontalAlignment Right { get; } = UIControlContentHorizontalAlignment.Right;
		public static UIControlContentHorizontalAlignment Stretch { get; } = UIControlContentHorizontalAlignment.Fill;
	}
}
