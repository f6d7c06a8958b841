namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the gradient mode.
	/// </summary>
	public enum GradientModeEnum
	{
		/// <summary>
		/// Use no gradient.
		/// </summary>
		None = 0,
		/// <summary>
		/// Use backward diagonal gradient.
		/// </summary>
		BackwardDiagonal = 1,
		/// <summary>
		/// Use forward diagonal gradient.
		/// </summary>
		ForwardDiagonal = 2,
		/// <summary>
		/// Use horizontal gradient.
		/// </summary>
		Horizontal = 3,
		/// <summary>
		/// Use vertical gradient.
		/// </summary>
		Vertical = 4,
	};
}
