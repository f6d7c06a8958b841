namespace C1.Win.NormeRel.UICustomization
{
	using System.Windows.Forms;

	/// <summary>
	/// Cell properties editor dialog.
	/// </summary>
	public interface ICellItemDialog
	{
		/// <summary>
		/// Bind data to editor.
		/// </summary>
		/// <param name="item">Cell item that has to be edited.</param>
		void BindData(XHTMLCellItem item);
		/// <summary>
		/// Show dialog. 
		/// </summary>
		/// <param name="owner">Owner window.</param>
		/// <returns>Returns true if dialog should be accepted.</returns>
		bool Show(IWin32Window owner);
	}
}
