namespace C1.Win.NormeRel.UICustomization
{
	using System.Windows.Forms;

	/// <summary>
	/// Hyperlink properties editor dialog.
	/// </summary>
	public interface IHyperlinkItemDialog
	{
		/// <summary>
		/// Bind data to editor.
		/// </summary>
		/// <param name="item">Hyperlink item that has to be edited.</param>
		void BindData(XHTMLHyperlinkItem item);
		/// <summary>
		/// Show dialog. 
		/// </summary>
		/// <param name="owner">Owner window.</param>
		/// <returns>Returns true if dialog should be accepted.</returns>
		bool Show(IWin32Window owner);
	}
}
