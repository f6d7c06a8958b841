namespace C1.Win.NormeRel.UICustomization
{
	using System.Windows.Forms;

	/// <summary>
	/// Table properties editor dialog.
	/// </summary>
	public interface ITableItemDialog
	{
		/// <summary>
		/// Bind data to editor.
		/// </summary>
		/// <param name="item">Table item that has to be edited.</param>
		void BindData(XHTMLTableItem item);
		/// <summary>
		/// Show dialog. 
		/// </summary>
		/// <param name="owner">Owner window.</param>
		/// <returns>Returns true if dialog should be accepted.</returns>
		bool Show(IWin32Window owner);
	}
}
