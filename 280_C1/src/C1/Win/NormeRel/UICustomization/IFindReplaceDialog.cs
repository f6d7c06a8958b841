namespace C1.Win.NormeRel.UICustomization
{
	using System.Windows.Forms;

	/// <summary>
	/// Find and replace dialog.
	/// </summary>
	public interface IFindReplaceDialog
	{
		/// <summary>
		/// Bind data to dialog.
		/// </summary>
		/// <param name="support">Support object that holds find and replace settings.</param>
		void BindData(FindReplaceSupport support);
		/// <summary>
		/// Show dialog.
		/// </summary>
		/// <param name="owner">Owner window.</param>
		/// <param name="startWithFindDialog">True if Find dialog should be shown.</param>
		void Show(IWin32Window owner, bool startWithFindDialog);
	}

	/// <summary>
	/// Find and replace dialog - options and data interface.
	/// </summary>
	internal interface IFindReplaceOptions
	{
		/// <summary>
		/// Get or sets Search veriable.
		/// </summary>
		string SearchPattern { get; set; }
		/// <summary>
		/// Get or sets Replace pattern.
		/// </summary>
		string ReplacePattern { get; set; }
		/// <summary>
		/// Get or sets Match case variable.
		/// </summary>
		bool MatchCase { get; set; }
		/// <summary>
		/// Gets or sets Match whole word variable.
		/// </summary>
		bool MatchWholeWord { get; set; }
		/// <summary>
		/// Gets or sets find and replace direction.
		/// </summary>
		bool SearchUp { get; set; }
    }
}
