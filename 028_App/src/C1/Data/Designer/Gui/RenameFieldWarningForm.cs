using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Asks, when a field with dependent fields is renamed, whether all related fields are
	/// renamed or only those containing the old name, and whether the choice is kept in the
	/// options. Written from its caller SchemaDesignerPanel; no part declares it.
	/// </summary>
	public class RenameFieldWarningForm : Form
	{
		internal Label labelMessage = new Label();
		internal RadioButton radioAll = new RadioButton();
		internal RadioButton radioContaining = new RadioButton();
		internal CheckBox checkRemember = new CheckBox();
		private Button okButton = new Button();
		private Button cancelButton = new Button();

		public RenameFieldWarningForm()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(380, 170);
			labelMessage.SetBounds(12, 12, 356, 36);
			labelMessage.Text = "Other fields refer to the field '{0}'. Rename them too?";
			radioContaining.SetBounds(24, 52, 344, 20);
			radioContaining.Text = "Rename the related fields whose names contain the old name";
			radioContaining.Checked = true;
			radioAll.SetBounds(24, 74, 344, 20);
			radioAll.Text = "Rename all related fields";
			checkRemember.SetBounds(12, 104, 356, 20);
			checkRemember.Text = "Do not ask again";
			okButton.SetBounds(212, 136, 75, 23);
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			cancelButton.SetBounds(293, 136, 75, 23);
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Controls.AddRange(new Control[] { labelMessage, radioContaining, radioAll, checkRemember, okButton, cancelButton });
		}
	}
}
