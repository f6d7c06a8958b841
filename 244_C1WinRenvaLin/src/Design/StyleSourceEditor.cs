/*
 * File-name editor whose open dialog lists .c1d and .c1dx files by default, with an all-files
 * choice as the second filter.
 */
using System.Drawing.Design;
using System.Windows.Forms.Design;


namespace C1.Win.RenvaLin.Design
{
	internal class StyleSourceEditor : FileNameEditor
	{
		protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog)
		{
			base.InitializeDialog(openFileDialog);
			openFileDialog.Filter = "C1D files (*.c1d;*.c1dx)|*.c1d;*.c1dx|All files (*.*)|*.*";
		}
	}

}
