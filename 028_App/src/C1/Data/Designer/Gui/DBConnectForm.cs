using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Data.Design;
using C1.Data.SchemaObjects;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Connect dialog of the designer: picks one of the schema's connections, reads its
	/// database's tables (SchemaImporter.Open) and shows them in the database tables window
	/// (RefreshExternalTables). Written from its callers MainForm, DBTableNameEditor and
	/// DBFieldNameEditor (Connection in and out); no part declares it.
	/// </summary>
	public class DBConnectForm : Form
	{
		private ComboBox connectionCombo = new ComboBox();
		private Button okButton = new Button();
		private Button cancelButton = new Button();

		public DBConnectForm()
		{
			Text = Consts.strConnectDlg;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 80);
			connectionCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			connectionCombo.SetBounds(12, 12, 336, 21);
			foreach (Connection connection in MainForm.SchemaInfo.Connections)
				connectionCombo.Items.Add(connection);
			if (connectionCombo.Items.Count != 0)
				connectionCombo.SelectedIndex = 0;
			okButton.SetBounds(192, 45, 75, 23);
			okButton.Text = "OK";
			okButton.Click += new EventHandler(OnOkClick);
			cancelButton.SetBounds(273, 45, 75, 23);
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Controls.AddRange(new Control[] { connectionCombo, okButton, cancelButton });
		}

		/// <summary>
		/// The chosen connection; set before showing, it is the one preselected.
		/// </summary>
		public Connection Connection
		{
			get { return connectionCombo.SelectedItem as Connection; }
			set
			{
				if (value != null && connectionCombo.Items.IndexOf(value) != -1)
					connectionCombo.SelectedItem = value;
			}
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			Connection connection = Connection;
			if (connection == null)
			{
				MessageBox.Show(this, Consts.strNeedConnection, Consts.strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			try
			{
				Cursor = Cursors.WaitCursor;
				SchemaImporter importer = new SchemaImporter(MainForm.SchemaInfo, connection.ConnectionType);
				importer.Connection = connection;
				importer.Open(connection.ConnectionString);
				MainForm.SchemaDesigner.RefreshExternalTables(importer.InternalDataSet);
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Consts.strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}
	}
}
