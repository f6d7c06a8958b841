namespace C1.Win.NormeRel.UICustomization
{
	using System.Windows.Forms;
	using Presentation.Win.Xhtml;
	
	/// <summary>
	/// Character and paragraph formatting dialog.
	/// </summary>
	public interface IFormattingDialog
	{
		/// <summary>
		/// Bind data to dialog.
		/// </summary>
		/// <param name="support">Formatting support.</param>
		void BindData(FormattingSupport support);
		/// <summary>
		/// Show dialog. 
		/// </summary>
		/// <param name="owner">Owner window.</param>
		/// <returns>Returns true if dialog should be accepted.</returns>
		bool Show(IWin32Window owner);
	}
}
