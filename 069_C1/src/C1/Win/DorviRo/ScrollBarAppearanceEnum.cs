namespace C1.Win.DorviRo
{
	/// <summary>
	/// Enumeration values that can be assigned to the <see cref="ScrollBarBase.Appearance"/> property.
	/// </summary>
	public enum ScrollBarAppearanceEnum
	{
		/// <summary>
		/// The scroll buttons appear like standard scroll buttons.
		/// </summary>
		Normal,
		/// <summary>
		/// The scroll buttons appear flat (Office 2000 style).
		/// </summary>
		Flat,
		/// <summary>
		/// The scroll buttons appear flat with a blue border (Office XP style).
		/// </summary>
		XP
	}
}
