using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Data.Design;
using C1.Data.SchemaObjects;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Import dialog of the designer: on its connection page (DBConnectionCtrl) picks one of the
	/// schema's connections or types a new one, lists the tables of its database of the kinds
	/// ticked (SchemaImporter.Open) on its tables page (DBImportTablesCtrl) and adds the chosen ones, with their relations when
	/// asked, to the schema (SchemaImporter.Import). Written from its caller MainForm (the
	/// Import menu item); no part declares it.
	/// </summary>
	public class DBImportForm : Form
	{
		private DBConnectionCtrl connectionCtrl = new DBConnectionCtrl();
		private Button connectButton = new Button();
		// The tables page: the database's tables, those chosen for import, and whether relations come too.
		private DBImportTablesCtrl tablesCtrl = new DBImportTablesCtrl();
		private Button okButton = new Button();
		private Button cancelButton = new Button();
		private SchemaImporter importer;

		public DBImportForm()
		{
			Text = Consts.strImportDbDlg;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(464, 648);
			connectionCtrl.SetBounds(12, 8, 384, 264);
			connectButton.SetBounds(364, 276, 88, 23);
			connectButton.Text = "Connect";
			connectButton.Click += new EventHandler(OnConnectClick);
			tablesCtrl.SetBounds(12, 304, 440, 296);
			okButton.SetBounds(296, 613, 75, 23);
			okButton.Text = "OK";
			okButton.Click += new EventHandler(OnOkClick);
			cancelButton.SetBounds(377, 613, 75, 23);
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Controls.AddRange(new Control[] { connectionCtrl, connectButton, tablesCtrl, okButton, cancelButton });
		}

		/// <summary>
		/// Reads the table names of the chosen connection's database; a new connection is saved in
		/// the schema when asked, and the connection joins the recent ones.
		/// </summary>
		private void OnConnectClick(object sender, EventArgs e)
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
				Connection connection = connectionCtrl.SelectedConnection;
				importer = new SchemaImporter(MainForm.SchemaInfo, connection == null ? connectionCtrl.ConnectionType : connection.ConnectionType);
				importer.Connection = connection;
				importer.AvailableTableTypes.SyncCheckedState(connectionCtrl.importObjectsList);
				importer.Open(connection == null ? connectionCtrl.ConnectionString : connection.ConnectionString);
				connectionCtrl.AddRecentConnection(connection);
				tablesCtrl.availableTablesList.Items.Clear();
				tablesCtrl.selectedTablesList.Items.Clear();
				foreach (string table in importer.Tables)
					tablesCtrl.availableTablesList.Items.Add(table);
			}
			catch (Exception ex)
			{
				importer = null;
				MessageBox.Show(this, ex.Message, Consts.strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Adds the chosen tables to the schema; none chosen closes the dialog unchanged.
		/// </summary>
		private void OnOkClick(object sender, EventArgs e)
		{
			if (importer == null || tablesCtrl.selectedTablesList.Items.Count == 0)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
			try
			{
				Cursor = Cursors.WaitCursor;
				importer.SelectedTables.Clear();
				foreach (string table in tablesCtrl.selectedTablesList.Items)
					importer.SelectedTables.Add(table);
				importer.Import(tablesCtrl.createRelationsCheckBox.Checked);
				MainForm.SchemaDesigner.SetDirtyFlag(true);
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
