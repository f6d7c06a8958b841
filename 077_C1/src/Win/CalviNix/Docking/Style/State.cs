namespace C1.Win.CalviNix.Docking.Style
{
	/// <summary>
	/// Lists possible style states.
	/// </summary>
	public enum State
	{
		/// <summary>
		/// The numbers run from 0 to 5 with no gaps, so the values can serve as indexes into
		/// per-state arrays.
		/// </summary>
		Normal = 0,

		Hot = 1,

		Selected = 2,

		SelectedHot = 3,

		Pressed = 4,

		Disabled = 5,
	}
}
