using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Modal progress dialog shown while the schema is compared with the database; the comparison
	/// thread writes its status into labelStatus and closes the dialog when done. Written from its
	/// caller MainForm; no part declares it.
	/// </summary>
	public class DiffProcessForm : Form
	{
		internal Label labelStatus = new Label();
		private Button cancelButton = new Button();

		public DiffProcessForm()
		{
			Text = Consts.strCaption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ControlBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 90);
			labelStatus.SetBounds(12, 12, 336, 36);
			cancelButton.SetBounds(273, 56, 75, 23);
			cancelButton.Text = "Cancel";
			cancelButton.Click += new EventHandler(OnCancelClick);
			Controls.AddRange(new Control[] { labelStatus, cancelButton });
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
			MainForm.OnDiffClosing(this, new System.ComponentModel.CancelEventArgs(true));
		}
	}
}
