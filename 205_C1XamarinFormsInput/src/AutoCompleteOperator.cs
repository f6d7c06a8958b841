namespace C1.Xamarin.Forms.Input
{
	/// <summary>
	/// Specifies how the suggestion logic restricts the results.
	/// </summary>
	public enum AutoCompleteOperator
	{
		/// <summary>
		/// Contains condition.
		/// </summary>
		Contains = 0,
	}
}
