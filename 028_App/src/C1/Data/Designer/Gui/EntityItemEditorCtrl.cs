using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Data.Design;
using C1.Data.Designer.Design;
using C1.Data.SchemaObjects;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Drop-down list of the designer's property editors. ItemType (an image index or item kind
	/// of Consts) says what it lists: database tables or columns of the edited table's connection
	/// (with an entry that opens the connect dialog), the schema's connections, tables or
	/// relations, the table views and fields of a composite table, or a table's fields. A click
	/// sets SelectedObject and closes the drop-down. Written from its callers (DBTableNameEditor,
	/// DBFieldNameEditor, ConnectionEditor, DiagramEntityEditor, DiagramFieldEditor, EntityEditor);
	/// no part declares it.
	/// </summary>
	public class EntityItemEditorCtrl : ListBox
	{
		private IWindowsFormsEditorService service;
		private Schema schemaInfo;
		private object selectedEntity;
		private object simpleEntity;
		private Table parentTable;
		private Table childTable;
		private TableView parentDiagramEntity;
		private TableView childDiagramEntity;
		private object selectedObject;
		private int itemType = -1;

		public EntityItemEditorCtrl()
		{
			BorderStyle = BorderStyle.None;
			IntegralHeight = false;
			Height = 160;
		}

		internal IWindowsFormsEditorService Service { get { return service; } set { service = value; } }
		internal Schema SchemaInfo { get { return schemaInfo; } set { schemaInfo = value; } }
		internal object SelectedEntity { get { return selectedEntity; } set { selectedEntity = value; } }
		internal object SimpleEntity { get { return simpleEntity; } set { simpleEntity = value; } }
		internal Table ParentTable { get { return parentTable; } set { parentTable = value; } }
		internal Table ChildTable { get { return childTable; } set { childTable = value; } }
		internal TableView ParentDiagramEntity { get { return parentDiagramEntity; } set { parentDiagramEntity = value; } }
		internal TableView ChildDiagramEntity { get { return childDiagramEntity; } set { childDiagramEntity = value; } }

		/// <summary>
		/// Setting the kind fills the list.
		/// </summary>
		internal int ItemType
		{
			get { return itemType; }
			set
			{
				itemType = value;
				Fill();
			}
		}

		/// <summary>
		/// The value shown selected when the list opens, and the one picked when it closes.
		/// </summary>
		internal object SelectedObject
		{
			get { return selectedObject; }
			set
			{
				selectedObject = value;
				int index = value == null ? -1 : Items.IndexOf(value);
				if (index != -1)
					SelectedIndex = index;
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (SelectedItem != null)
				selectedObject = SelectedItem;
			if (service != null)
				service.CloseDropDown();
		}

		private Schema CurrentSchema
		{
			get { return schemaInfo != null ? schemaInfo : MainForm.SchemaInfo; }
		}

		private void Fill()
		{
			BeginUpdate();
			Items.Clear();
			DbTable dbTable = selectedEntity as DbTable;
			if (itemType == Consts.imgValueTable)
			{
				Items.Add(EntityItemSpecialValues.EditTable);
				if (dbTable != null && dbTable.Connection != null)
				{
					foreach (string name in ReadDatabase(dbTable.Connection, null).Tables)
						Items.Add(name);
				}
			}
			else if (itemType == Consts.imgValueField)
			{
				Items.Add(EntityItemSpecialValues.EditField);
				if (dbTable != null && dbTable.Connection != null && dbTable.DbTableName.Length != 0)
				{
					ArrayList only = new ArrayList();
					only.Add(dbTable.DbTableName);
					DataTable table = ReadDatabase(dbTable.Connection, only).InternalDataSet.Tables[dbTable.DbTableName];
					if (table != null)
					{
						foreach (DataColumn column in table.Columns)
							Items.Add(column.ColumnName);
					}
				}
			}
			else if (itemType == Consts.iiConnection)
			{
				foreach (Connection connection in CurrentSchema.Connections)
					Items.Add(connection);
			}
			else if (itemType == Consts.ENT_P_DB || itemType == Consts.ENT_M_SEL)
			{
				// A composite table's views take database tables only.
				foreach (Table table in CurrentSchema.Tables)
				{
					if (itemType == Consts.ENT_M_SEL || table is DbTable)
						Items.Add(table);
				}
			}
			else if (itemType == Consts.imgDiagramEntity)
			{
				CompositeTable composite = selectedEntity as CompositeTable;
				if (composite != null)
				{
					foreach (TableView view in composite.CompositeTableDef.TableViews)
						Items.Add(view);
				}
			}
			else if (itemType == Consts.DBFieldID)
			{
				CompositeTable composite = parentTable as CompositeTable;
				if (composite != null)
				{
					foreach (TableView view in composite.CompositeTableDef.TableViews)
						foreach (TableViewField field in view.Fields)
							Items.Add(field);
				}
			}
			else if (itemType == Consts.ENT_F_VW)
			{
				Table table = selectedEntity as Table;
				if (table != null)
				{
					foreach (TableField field in table.Fields)
						Items.Add(field);
				}
			}
			else if (itemType == Consts.ENT_MIMG_REL)
			{
				// Relations between the two tables, in either direction.
				Table parent = parentDiagramEntity != null ? parentDiagramEntity.Table : parentTable;
				Table child = childDiagramEntity != null ? childDiagramEntity.Table : childTable;
				foreach (Relation relation in CurrentSchema.Relations)
				{
					if ((relation.Parent == parent && relation.Child == child) || (relation.Parent == child && relation.Child == parent))
						Items.Add(relation);
				}
			}
			EndUpdate();
		}

		/// <summary>
		/// Reads the table names (or the columns of the given tables) of the connection's database.
		/// </summary>
		private static SchemaImporter ReadDatabase(Connection connection, ArrayList onlyTheseTables)
		{
			SchemaImporter importer = new SchemaImporter(connection.Schema, connection.ConnectionType);
			importer.Connection = connection;
			importer.Open(connection.ConnectionString, onlyTheseTables == null, onlyTheseTables);
			return importer;
		}
	}
}
