namespace C1.Win.NormeRel.UICustomization
{
	using System.Windows.Forms;

	/// <summary>
	/// Row properties editor dialog.
	/// </summary>
	public interface IRowItemDialog
	{
		/// <summary>
		/// Bind data to editor.
		/// </summary>
		/// <param name="item">Row item that has to be edited.</param>
		void BindData(XHTMLRowItem item);
		/// <summary>
		/// Show dialog. 
		/// </summary>
		/// <param name="owner">Owner window.</param>
		/// <returns>Returns true if dialog should be accepted.</returns>
		bool Show(IWin32Window owner);
	}
}
