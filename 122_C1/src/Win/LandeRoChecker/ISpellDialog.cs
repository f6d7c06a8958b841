namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// Dialog interface.
	/// </summary>
	public interface ISpellDialog
    {
		/// <summary>
		/// Initializes dialog.
		/// </summary>
		/// <param name="spell"><see cref="LandeRoChecker"/> associated with this dialog.</param>
		/// <param name="editor">Editor</param>
		/// <param name="errors">List of bad words</param>
		void Initialize(LandeRoChecker spell, ISpellCheckableEditor editor, CharRangeList errors);

		/// <summary>
		/// Gets number of errors.
		/// </summary>
		int ErrorCount { get; } 

	}

}
