/*
 * Named line break modes mapped to UIKit. NoWrap maps to Clip, which LabelEx.SetLineBreakMode also
 * treats as single-line.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using UIKit;

namespace C1.iOS.Core
{
	internal static class LineBreakModeEx
	{
		public static UILineBreakMode NoWrap = UILineBreakMode.Clip;
		public static UILineBreakMode WordWrap = UILineBreakMode.WordWrap;
		public static UILineBreakMode TailTruncation = UILineBreakMode.TailTruncation;
	}
}
