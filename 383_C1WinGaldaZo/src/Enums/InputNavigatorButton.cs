namespace C1.Win.GaldaZo.Enums
{
	/// <summary>
	/// Specifies a button of the data navigator.
	/// </summary>
	public enum InputNavigatorButton
	{
		/// <summary>
		/// Move first.
		/// </summary>
		MoveFirst = 0,
		/// <summary>
		/// Move previous.
		/// </summary>
		MovePrevious = 1,
		/// <summary>
		/// Move next.
		/// </summary>
		MoveNext = 2,
		/// <summary>
		/// Move last.
		/// </summary>
		MoveLast = 3,
		/// <summary>
		/// Add new.
		/// </summary>
		AddNew = 4,
		/// <summary>
		/// Delete.
		/// </summary>
		Delete = 5,
		/// <summary>
		/// Edit.
		/// </summary>
		Edit = 6,
		/// <summary>
		/// Apply.
		/// </summary>
		Apply = 7,
		/// <summary>
		/// Cancel.
		/// </summary>
		Cancel = 8,
		/// <summary>
		/// Save.
		/// </summary>
		Save = 9,
		/// <summary>
		/// Reload.
		/// </summary>
		Reload = 10
	}
}
