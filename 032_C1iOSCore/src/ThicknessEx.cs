/*
 * Builds UIEdgeInsets from lengths in left, top, right, bottom order and reorders them for UIKit's
 * top, left, bottom, right constructor.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using UIKit;

namespace C1.iOS.Core
{
	internal static class ThicknessEx
	{
		public static UIEdgeInsets Create(double uniformLength)
		{
			return Create(uniformLength, uniformLength, uniformLength, uniformLength);
		}

		public static UIEdgeInsets Create(double horizontal, double vertical)
		{
			// Horizontal sets left and right and vertical sets top and bottom, e.g. Create(4, 2)
			// gives left 4, top 2, right 4, bottom 2.
			return Create(horizontal, vertical, horizontal, vertical);
		}

		public static UIEdgeInsets Create(double left, double top, double right, double bottom)
		{
			return new UIEdgeInsets((nfloat)top, (nfloat)left, (nfloat)bottom, (nfloat)right);
		}

		public static bool Equals(UIEdgeInsets thickness1, UIEdgeInsets thickness2)
		{
			// C1Border relies on this comparison of all four sides to skip assignments that change
			// nothing.
			return thickness1 == thickness2;
		}
	}
}
