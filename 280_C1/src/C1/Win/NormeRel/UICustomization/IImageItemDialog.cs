namespace C1.Win.NormeRel.UICustomization
{
	using System.Windows.Forms;

	/// <summary>
	/// Picture properties editor dialog.
	/// </summary>
	public interface IImageItemDialog
	{
		/// <summary>
		/// Bind data to editor.
		/// </summary>
		/// <param name="item">Image item that has to be edited.</param>
		void BindData(XHTMLImageItem item);
		/// <summary>
		/// Show dialog. 
		/// </summary>
		/// <param name="owner">Owner window.</param>
		/// <returns>Returns true if dialog should be accepted.</returns>
		bool Show(IWin32Window owner);
	}
}
