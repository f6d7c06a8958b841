namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Specifies the animating effect on the drop-down window.
	/// </summary>
	internal enum DropDownAnimation
	{
		/// <summary>
		/// No animation.
		/// </summary>
		None,
		/// <summary>
		/// Scroll effect.
		/// </summary>
		Scroll,
		/// <summary>
		/// Slide effect.
		/// </summary>
		Slide,
		/// <summary>
		/// Fade effect.
		/// </summary>
		Fade,
		/// <summary>
		/// Drop down towards the center.
		/// </summary>
		Center,
		/// <summary>
		/// Drop down towards the edge.
		/// </summary>
		Extend,
		/// <summary>
		/// Drag animation.
		/// </summary>
		Drag
	}
	#endregion
}
