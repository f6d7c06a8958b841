namespace C1.Xaml
{
	/// <summary>
	/// Describes the validation behavior of the <see cref="RangeSlider"/>.
	/// </summary>
	public enum RangeValidationMode
	{
		/// <summary>
		/// <see cref="C1.Xaml.RangeSlider"/> checks the <see cref="RangeSlider.Minimum"/> and <see cref="RangeSlider.Maximum"/> property values always, creates an exception if the current value is out of bounds.
		/// </summary>
		Always = 0,
		/// <summary>
		/// <see cref="C1.Xaml.RangeSlider"/> checks the <see cref="RangeSlider.Minimum"/> and <see cref="RangeSlider.Maximum"/> property values always and does not create an exception if the Value is out of bounds, but truncates the <see cref="RangeSlider.NumericMaximum"/> and <see cref="RangeSlider.NumericMinimum"/> property values.
		/// </summary>
		AlwaysTruncate = 1,
		/// <summary>
		/// <see cref="C1.Xaml.RangeSlider"/> performs validation of the <see cref="RangeSlider.Minimum"/> and <see cref="RangeSlider.Maximum"/> property values that is when the <see cref="RangeSlider"/> loses the focus. The validation mode automatically truncates to a valid state and does not create an exception if there is a violation of ratio.
		/// </summary>
		OnLostFocus = 2
	}
}
