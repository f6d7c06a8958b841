using System;

namespace C1.Xaml
{
	/// <summary>
	/// Indicates how the slider's pinned range will change when the user scrolls the mouse hover.
	/// </summary>
	public enum RangeSliderScrollBehavior
	{
		/// <summary>
		/// Disables user's <see cref="C1RangeSlider"/> control differes by scrolling.
		/// </summary>
		None = 0,
		/// <summary>
		/// All effects of the mouse scrolling work only on highlighted part, called thumb. 
		/// Thumb is an area inside of <see cref="C1RangeSlider"/> that is highlighted by bold color usually, looks darker and lighter between <see cref="C1RangeSlider.Minimum"/> and <see cref="C1RangeSlider.Maximum"/>, while the usual range between NumericMinimum and NumericMaximum simply doesn’t have this option enabled.
		/// </summary>
		Thumb = 1,
		/// <summary>See <see cref="RangeSliderScrollBehavior.Thumb"/>.</summary>
		Range = 2
	}
}
