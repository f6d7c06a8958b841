using System;
using System.ComponentModel;


namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents any chart with Palette property regardless of the chart's type.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IPalette
	{
		/// <summary>
		/// Returns object; callers cast the result to the platform's color type.
		/// </summary>
		object GetColor(int i);

		/// <summary>
		/// Convert Color to BorderColor by changing luminance.
		/// </summary>
		/// <param name="color">The original Color.</param>
		/// <returns>The new BorderColor.</returns>
		object GenerateBorderColor(object color);
	}
}
