namespace C1.Win.NormeRel.UICustomization
{
	using System.Windows.Forms;

	/// <summary>
	/// MessageBox interface to allow alternative UI.
	/// </summary>
	public interface IMessageBox
	{
		/// <summary>
		/// Show message box.
		/// </summary>
		/// <param name="owner">owner window</param>
		/// <param name="text">message text</param>
		/// <param name="caption">caption text</param>
		/// <param name="buttons">message box buttons</param>
		/// <param name="icon">message box icon</param>
		/// <returns></returns>
		DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
	}
}
