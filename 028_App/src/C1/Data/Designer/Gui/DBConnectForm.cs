using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Data.Design;
using C1.Data.SchemaObjects;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Connect dialog of the designer: on its connection page (DBConnectionCtrl) picks one of the
	/// schema's connections or types a new one (saved in the schema when asked), reads its
	/// database's tables of the kinds ticked (SchemaImporter.Open), shows them in the database
	/// tables window (RefreshExternalTables) and keeps the connection among the recent ones.
	/// Written from its callers MainForm, DBTableNameEditor and DBFieldNameEditor (Connection in
	/// and out); no part declares it.
	/// </summary>
	public class DBConnectForm : Form
	{
		private DBConnectionCtrl connectionCtrl = new DBConnectionCtrl();
		private Button okButton = new Button();
		private Button cancelButton = new Button();
		private Connection connection;

		public DBConnectForm()
		{
			Text = Consts.strConnectDlg;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(400, 310);
			connectionCtrl.SetBounds(8, 8, 384, 264);
			okButton.SetBounds(236, 279, 75, 23);
			okButton.Text = "OK";
			okButton.Click += new EventHandler(OnOkClick);
			cancelButton.SetBounds(317, 279, 75, 23);
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Controls.AddRange(new Control[] { connectionCtrl, okButton, cancelButton });
		}

		/// <summary>
		/// Set before showing, the schema connection preselected; after OK, the one connected
		/// (null for a new connection not saved in the schema).
		/// </summary>
		public Connection Connection
		{
			get { return connection; }
			set
			{
				int index = value == null ? -1 : connectionCtrl.cmbConnections.Items.IndexOf(value.Name);
				if (index > 0)
				{
					connectionCtrl.cmbConnections.SelectedIndex = index;
					connectionCtrl.UseExistingConnection = true;
				}
			}
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			bool isNew = connectionCtrl.cmbConnections.SelectedIndex == 0;
			if (isNew ? connectionCtrl.ConnectionString.Length == 0 : connectionCtrl.SelectedConnection == null)
			{
				MessageBox.Show(this, Consts.strNeedConnection, Consts.strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			try
			{
				Cursor = Cursors.WaitCursor;
				// Read once: a new connection to be saved is added to the schema by this read.
				Connection chosen = connectionCtrl.SelectedConnection;
				SchemaImporter importer = new SchemaImporter(MainForm.SchemaInfo, chosen == null ? connectionCtrl.ConnectionType : chosen.ConnectionType);
				importer.Connection = chosen;
				importer.AvailableTableTypes.SyncCheckedState(connectionCtrl.importObjectsList);
				importer.Open(chosen == null ? connectionCtrl.ConnectionString : chosen.ConnectionString);
				MainForm.SchemaDesigner.RefreshExternalTables(importer.InternalDataSet);
				connectionCtrl.AddRecentConnection(chosen);
				connection = chosen;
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
