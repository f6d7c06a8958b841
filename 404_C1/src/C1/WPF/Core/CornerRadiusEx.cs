/*
 * Builds CornerRadius values and tests whether all four corners match.
 */
using System.Windows;


namespace C1.WPF.Core
{
	internal static class CornerRadiusEx
	{
		public static CornerRadius Create(double uniformRadius)
		{
			return Create(uniformRadius, uniformRadius, uniformRadius, uniformRadius);
		}

		/// <summary>
		/// The arguments go clockwise from top left, in the same order as the CornerRadius
		/// constructor.
		/// </summary>
		public static CornerRadius Create(double topLeft, double topRight, double bottomRight, double bottomLeft)
		{
			return new CornerRadius(topLeft, topRight, bottomRight, bottomLeft);
		}

		public static bool IsUniform(this CornerRadius cornerRadius)
		{
			// This uses exact equality against TopLeft, so 4, 4, 4, 4.0001 is not uniform.
			return cornerRadius.TopLeft == cornerRadius.TopRight
				&& cornerRadius.TopLeft == cornerRadius.BottomRight
				&& cornerRadius.TopLeft == cornerRadius.BottomLeft;
		}
	}
}
