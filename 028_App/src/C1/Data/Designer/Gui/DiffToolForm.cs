using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Dialog that starts the comparison of the schema with a database: the comparison page
	/// (DiffWelcomeScreenCtrl) picks the connection, what is compared and the object types.
	/// Written from its caller MainForm after ImportNewFieldsForm, which fills the same page;
	/// no part declares it.
	/// </summary>
	public class DiffToolForm : Form
	{
		internal DiffWelcomeScreenCtrl checkAllControl1 = new DiffWelcomeScreenCtrl();
		private Panel buttonPanel = new Panel();
		private Button okButton = new Button();
		private Button cancelButton = new Button();

		public DiffToolForm()
		{
			Text = Consts.strCaption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(480, 400);
			okButton.SetBounds(312, 8, 75, 23);
			okButton.Text = "OK";
			okButton.Click += new EventHandler(OnOkClick);
			cancelButton.SetBounds(393, 8, 75, 23);
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.Height = 40;
			buttonPanel.Controls.AddRange(new Control[] { okButton, cancelButton });
			checkAllControl1.Dock = DockStyle.Fill;
			Controls.AddRange(new Control[] { checkAllControl1, buttonPanel });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			if (checkAllControl1.tableObjectList.Items.Count != 0)
				checkAllControl1.tableObjectList.SetItemCheckState(0, CheckState.Checked);
			for (int i = 0; i < MainForm.SchemaInfo.Connections.Count; i++)
				checkAllControl1.connectionCombo.Items.Add(MainForm.SchemaInfo.Connections[i]);
			if (MainForm.SchemaInfo.Connections.Count > 0)
				checkAllControl1.connectionCombo.SelectedIndex = 0;
		}

		/// <summary>
		/// A connection must be picked before the comparison can start.
		/// </summary>
		private void OnOkClick(object sender, EventArgs e)
		{
			if (checkAllControl1.connectionCombo.SelectedItem == null)
			{
				MessageBox.Show(this, Consts.noDatabaseSelected, Consts.messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
