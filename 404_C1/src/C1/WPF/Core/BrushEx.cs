using System;
using System.Windows.Media;

namespace C1.WPF.Core
{
	/// <summary>
	/// BrushEx allows you to give you advanced control over  <see cref="Brush" /> objects.
	/// </summary>
	internal static class BrushEx
	{
		#region static

		/// <summary>
		/// These brushes are shared static instances, so callers that need to modify one should
		/// clone it first.
		/// </summary>
		internal static Brush Transparent = new SolidColorBrush(ColorEx.Transparent);
		/// <summary>
		/// Null marks "no brush set": IsDefaultColor treats null as default, and Cascade returns
		/// this when no delegate yields a brush.
		/// </summary>
		internal static Brush Default = null!;
		internal static Brush LightGray = new SolidColorBrush(ColorEx.LightGray);
		internal static Brush DarkGray = new SolidColorBrush(ColorEx.DarkGray);
		internal static Brush White = new SolidColorBrush(ColorEx.White);
		internal static Brush Black = new SolidColorBrush(ColorEx.Black);

		/// <summary>
		/// Create new brush base on original brush.
		/// If it is solid brush then return a new brush, else modify opacity value of new cloned brush.
		/// </summary>
		public static Brush WithAlpha(Brush brush, byte a)
		{
			// A solid brush gets a new color with the alpha replaced, so the original brush's
			// color and opacity are not carried over.
			if (brush is SolidColorBrush scb)
			{
				return scb.Color.WithAlpha(a).ToSolidBrush();
			}
			else
			{
				var cloned = brush.Clone();
				// Other brushes keep their own alpha and scale Opacity instead, so a=128 on
				// Opacity 1 gives about 0.502.
				cloned.Opacity *= (double)a / 255d;
				return cloned;
			}
		}

		/// <summary>
		/// Check if the color is a default color.
		/// </summary>
		internal static bool IsDefaultColor(Brush brush)
			=> brush == null;

		public static string ToHexString(this Brush brush, bool includeAlpha = true)
		{
			if (brush is SolidColorBrush scb)
				return scb.Color.ToHexString(includeAlpha);

			// Only solid brushes have a single color to print, so gradient and other brushes
			// throw.
			throw new NotSupportedException();
		}

		#endregion static

		/// <summary>
		/// Return the first brushes which is not a default color,
		/// or return <see cref="Default"/> if all the brushes is a default color.
		/// </summary>
		/// <param name="colors">
		/// A list of delegates which each of them returns a brush.
		/// The earlier delegate will always have higher priority.
		/// </param>
		internal static Brush Cascade(params Func<Brush>[] colors)
		{
			// Delegates run in order and stop at the first non-null brush, so later ones are never
			// evaluated.
			foreach (var color in colors)
			{
				var c = color();
				if (!IsDefaultColor(c))
					return c;
			}
			return Default;
		}

		/// <summary>
		/// Blend current color to another color's background.
		/// </summary>
		public static Brush Blend(this Brush color, Brush backgroundColor, double amount)
		{
			// Both brushes must be SolidColorBrush; any other brush gives null here and fails on
			// the Color access below.
			var c1 = (color as SolidColorBrush)!;
			var c2 = (backgroundColor as SolidColorBrush)!;
			return c1.Color.Blend(c2.Color, amount).ToSolidBrush();
		}
	}
}
