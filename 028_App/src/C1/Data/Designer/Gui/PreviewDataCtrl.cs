using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using C1.Data.SchemaObjects;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Base of the designer's preview pages: fills a C1DataSet from a copy of the designed schema
	/// for the edited table or data set, with the filter conditions typed in the page's grid, and
	/// writes its changes back. Written from its callers (TablePreviewCtrl, DataSetPreviewCtrl,
	/// EntityDesignerCtrl, DataSetDefDesignerCtrl); no part declares it.
	/// </summary>
	public class PreviewDataCtrl : UserControl
	{
		// The conditions of the page whose Fill button was pressed last (column 0: condition,
		// column 1 when present: table view name).
		internal static DataTable filterTable;

		private object schemaObject;
		private C1DataSet dataSet;

		public virtual object SchemaObject
		{
			get { return schemaObject; }
			set { schemaObject = value; dataSet = null; }
		}

		public C1DataSet DataSet
		{
			get { return dataSet; }
		}

		/// <summary>
		/// Fills the data set; a table is shown through a data set holding one view of it.
		/// </summary>
		protected void DoPreview()
		{
			try
			{
				MemoryStream stream = new MemoryStream();
				MainForm.SchemaInfo.Save(stream);
				stream.Position = 0;
				Schema copy = Schema.Load(stream);
				DataSetDef def;
				if (schemaObject is DataSetDef)
					def = copy.DataSetDefs[((DataSetDef)schemaObject).Name];
				else
				{
					Table table = copy.Tables[((Table)schemaObject).Name];
					def = new DataSetDef(copy);
					def.Name = Schema.GetUniqueName(copy.DataSetDefs, table.Name + "_", table.Name);
					TableView view = new TableView(def, table);
					view.Name = table.Name;
				}
				C1SchemaDef schemaDef = new C1SchemaDef();
				schemaDef.SetSchema(copy);
				dataSet = new C1DataSet();
				dataSet.SchemaDef = schemaDef;
				dataSet.DataSetDef = def.Name;
				FilterConditions filters = new FilterConditions();
				if (filterTable != null)
				{
					foreach (DataRow row in filterTable.Rows)
					{
						if (row.RowState == DataRowState.Deleted || row[0] == DBNull.Value || ((string)row[0]).Length == 0)
							continue;
						string viewName = filterTable.Columns.Count > 1 && row[1] != DBNull.Value ? (string)row[1] : def.TableViews[0].Name;
						filters.Add(new FilterCondition(dataSet, viewName, (string)row[0]));
					}
				}
				dataSet.Fill(filters, false);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, MainForm.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Writes the preview's changes to the database.
		/// </summary>
		protected void DoUpdate()
		{
			if (dataSet == null)
				return;
			try
			{
				dataSet.Update();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, MainForm.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Lets the grid take the Delete key itself instead of the designer's menu shortcut while it
		/// has the focus; allKeys gives it every key (an editing grid keeps Enter and Tab too).
		/// </summary>
		protected void AllowKeyDownWork(Control grid)
		{
			AllowKeyDownWork(grid, false);
		}

		protected void AllowKeyDownWork(Control grid, bool allKeys)
		{
			PreviewKeyDownEventHandler handler = allKeys ? new PreviewKeyDownEventHandler(OnAnyPreviewKeyDown) : new PreviewKeyDownEventHandler(OnDeletePreviewKeyDown);
			grid.PreviewKeyDown -= handler;
			grid.PreviewKeyDown += handler;
		}

		private void OnDeletePreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
				e.IsInputKey = true;
		}

		private void OnAnyPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			e.IsInputKey = true;
		}

		/// <summary>
		/// Delete in a filter grid removes the current condition row.
		/// </summary>
		protected void OnGridKeyDown(object sender, KeyEventArgs e)
		{
			DataGrid grid = sender as DataGrid;
			if (grid == null || e.KeyCode != Keys.Delete || grid.CurrentRowIndex < 0)
				return;
			DataTable table = grid.DataSource as DataTable;
			if (table != null && grid.CurrentRowIndex < table.Rows.Count)
			{
				table.Rows[grid.CurrentRowIndex].Delete();
				e.Handled = true;
			}
		}
	}
}
