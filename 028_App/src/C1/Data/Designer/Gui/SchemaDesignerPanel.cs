/*
 * Coordinates the schema designer's user interface. It holds six tree views and refreshes several
 * of them to match the Schema, and it passes schema change callbacks to the designer tabs that
 * MainForm hosts and to the schema graph. Each On* override refreshes the open designer for the
 * changed object, the graph entity and the tree node where these apply, and most of them then mark
 * the document as modified through the status panel. The currentObject field names an object that
 * is in the middle of a bulk edit. The Refresh* helpers return early for that object, and
 * SetCurrentObject flushes the previous object through HandleObjectChanged before it switches. A
 * field rename can spread to composite table fields and table view fields, depending on a rename
 * mode taken from the options or from a warning dialog.
 */
using System.Reflection;
using System;
using System.Globalization;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using C1.Data.SchemaObjects;
using C1.Data.Design;
using C1.Data.Designer.Design;
namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// The overrides below are the ISchemaDesigner callbacks. The tree view fields stay null until
	/// their Set...Tree methods run, and the schema stays null until SetSchemaInfo runs, so every
	/// method that walks a tree or the schema needs these assigned first.
	/// </summary>
	internal class SchemaDesignerPanel : ISchemaDesigner
	{
		/// <summary>
		/// Stored by SetSelectedConnection and returned by SelectedConnection. No other method in
		/// this class reads it.
		/// </summary>
		private Connection selectedConnection;

		/// <summary>
		/// True while OnFieldNameChanged is spreading a rename, so a nested rename notification
		/// skips the options lookup and the dialog and reuses the current renameMode. The finally
		/// block saves and restores it so that nesting unwinds to the outer value.
		/// </summary>
		private bool renamingFields;

		/// <summary>
		/// When true, OnFieldNameChanged forces renameMode to All and spreads renames without
		/// asking.
		/// </summary>
		private bool renameAllFields;

		/// <summary>
		/// The constructor creates both clipboards, so they are never null afterwards. This class
		/// only hands them out.
		/// </summary>
		private SchemaClipboard fieldClipboard;

		private SchemaClipboard tableClipboard;

		private TreeView tableTree;

		private TreeView relationTree;

		private TreeView dataSetDefTree;

		private TreeView connectionTree;

		private TreeView dataSetTablesTree;

		private TreeView fieldTree;

		/// <summary>
		/// Read by UpdateTableNode, HandleObjectChanged, the graph refreshes and the rename
		/// cascade. Some tree rebuilds read MainForm.SchemaInfo instead of this field.
		/// </summary>
		private Schema schema;

		/// <summary>
		/// While true, OpenEditorFor returns without opening anything.
		/// </summary>
		private bool updating;

		/// <summary>
		/// Holds the object that is under a bulk edit. Each Refresh* helper returns early when its
		/// argument is this same reference. SetCurrentObject maps table views, view relations and
		/// composite table definitions up to their owning DataSetDef or CompositeTable, so
		/// refreshes for the owner are suppressed as well.
		/// </summary>
		private object currentObject;

		/// <summary>
		/// Starts as AskConfirmation. Each top-level rename in OnFieldNameChanged overwrites it
		/// from the options, and a forced rename or the warning dialog overwrites it again.
		/// </summary>
		private RenameRelatedFields renameMode = RenameRelatedFields.AskConfirmation;

		/// <summary>
		/// Only the clipboards are created here. Trees and schema must be assigned later through
		/// their setters.
		/// </summary>
		internal SchemaDesignerPanel()
		{
			this.tableClipboard = new SchemaClipboard();
			this.fieldClipboard = new SchemaClipboard();
		}

		internal SchemaClipboard TableClipboard()
		{
			return this.tableClipboard;
		}

		internal SchemaClipboard FieldClipboard()
		{
			return this.fieldClipboard;
		}

		internal TreeView TableTree()
		{
			return this.tableTree;
		}

		internal void SetTableTree(TreeView tree)
		{
			this.tableTree = tree;
		}

		internal TreeView RelationTree()
		{
			return this.relationTree;
		}

		internal void SetRelationTree(TreeView tree)
		{
			this.relationTree = tree;
		}

		internal TreeView DataSetDefTree()
		{
			return this.dataSetDefTree;
		}

		internal void SetDataSetDefTree(TreeView tree)
		{
			this.dataSetDefTree = tree;
		}

		internal TreeView ConnectionTree()
		{
			return this.connectionTree;
		}

		internal void SetConnectionTree(TreeView tree)
		{
			this.connectionTree = tree;
		}

		internal TreeView DataSetTablesTree()
		{
			return this.dataSetTablesTree;
		}

		internal void SetDataSetTablesTree(TreeView tree)
		{
			this.dataSetTablesTree = tree;
		}

		internal TreeView FieldTree()
		{
			return this.fieldTree;
		}

		internal void SetFieldTree(TreeView tree)
		{
			this.fieldTree = tree;
		}

		/// <summary>
		/// Opens a modal dependencies dialog for any schema object and returns when the user closes
		/// it.
		/// </summary>
		internal void ShowDependencies(object schemaObject)
		{
			DependenciesForm dependenciesForm = new DependenciesForm();
			dependenciesForm.SchemaObject = schemaObject;
			dependenciesForm.ShowDialog();
		}

		/// <summary>
		/// Passing null makes UpdateTableNode rebuild the whole table tree.
		/// </summary>
		internal void ClearEntity()
		{
			this.RefreshTableNode(null);
		}

		internal void RefreshTableNode(object item)
		{
			// onlyExisting is false here, so a null item rebuilds the tree instead of doing
			// nothing.
			this.UpdateTableNode(item, false);
		}

		/// <summary>
		/// Works in four cases. For a null item, it rebuilds the whole tree unless onlyExisting is
		/// set. For an item in schema.Tables whose node exists, it renames the node. For a Table
		/// whose node exists but which is no longer in the schema, it removes the node. For an item
		/// in the schema with no node, it adds one. For example, a newly inserted DbTable named
		/// Orders has no node yet, so a node named Orders is added under folder 0.
		/// </summary>
		internal void UpdateTableNode(object item, bool onlyExisting)
		{
			// Suppresses repainting of the tree until the matching EndUpdate call at the end of
			// the method.
			this.TableTree().BeginUpdate();
			bool flag = false;
			// Membership is checked by reference, so a different object with the same name does
			// not count as present.
			for (int i = 0; i < this.schema.Tables.Count; i++)
			{
				if (this.schema.Tables[i] == item)
				{
					flag = true;
					break;
				}
			}
			if (item != null)
			{
				TreeNode treeNode = ComCtrlServices.FindTreeNodeByTag(this.TableTree(), item);
				if (treeNode != null)
				{
					// Only Table items are renamed or removed. A node tagged with any other type
					// is left as it is.
					if (item is Table && flag)
					{
						Table table = (Table)item;
						treeNode.Text = table.Name;
					}
					else if (!flag && item is Table)
					{
						treeNode.Remove();
					}
				}
				else if (flag)
				{
					TreeNode treeNode2 = null;
					if (item is CompositeTable)
					{
						// Index 1 is the composite tables folder, and index 0 is the plain tables
						// folder. This depends on the order the rebuild branch creates them in, so
						// the tree must have been rebuilt at least once before an add.
						treeNode2 = this.tableTree.Nodes[1].Nodes.Add(((Table)item).Name);
						treeNode2.ImageIndex = Consts.imgCompositeTable;
						treeNode2.SelectedImageIndex = treeNode2.ImageIndex;
					}
					else if (item is DbTable)
					{
						treeNode2 = this.tableTree.Nodes[0].Nodes.Add(((Table)item).Name);
						treeNode2.ImageIndex = Consts.imgTable;
						treeNode2.SelectedImageIndex = treeNode2.ImageIndex;
					}
					if (treeNode2 != null)
					{
						treeNode2.Tag = item;
					}
				}
			}
			else
			{
				if (onlyExisting)
				{
					return;
				}
				// The rebuild creates the two folder nodes in a fixed order. The Tables folder
				// goes first at index 0 and the composite folder second at index 1, and the add
				// branch above depends on this order.
				this.tableTree.Nodes.Clear();
				TreeNode treeNode3 = this.tableTree.Nodes.Add(Consts.strTables);
				treeNode3.ImageIndex = Consts.ImageEntitiesFolderIndex;
				treeNode3.SelectedImageIndex = treeNode3.ImageIndex;
				TreeNode treeNode4 = this.tableTree.Nodes.Add(Consts.strCompositeTables);
				treeNode4.ImageIndex = Consts.ImageSprocsFolderIndex;
				treeNode4.SelectedImageIndex = treeNode4.ImageIndex;
				// Each table goes under the folder that matches its type. If both type tests
				// matched, the composite folder and icon would win, because that test runs second.
				for (int j = 0; j < this.schema.Tables.Count; j++)
				{
					TreeNode treeNode5 = null;
					int num = -1;
					if (this.schema.Tables[j] is DbTable)
					{
						treeNode5 = treeNode3;
						num = Consts.imgTable;
					}
					if (this.schema.Tables[j] is CompositeTable)
					{
						treeNode5 = treeNode4;
						num = Consts.imgCompositeTable;
					}
					Table table2 = this.schema.Tables[j];
					TreeNode treeNode6 = treeNode5.Nodes.Add(table2.Name);
					treeNode6.Tag = table2;
					treeNode6.ImageIndex = num;
					treeNode6.SelectedImageIndex = num;
				}
				// Expands both top-level folders so that every table is visible after a rebuild.
				for (int k = 0; k < this.tableTree.Nodes.Count; k++)
				{
					this.tableTree.Nodes[k].Expand();
				}
			}
			this.TableTree().EndUpdate();
		}

		internal Schema SchemaInfo()
		{
			return this.schema;
		}

		internal void SetSchemaInfo(Schema value)
		{
			this.schema = value;
		}

		/// <summary>
		/// A new EntityDesignerCtrl is built only when MainForm.ShowDesigner returns false.
		/// InitDone is set after the object and the mode are assigned and before the control is
		/// shown.
		/// </summary>
		internal void OpenDbTableEditor(DbTable table, EditorModeKind mode)
		{
			if (!this.ShowDesigner(table, mode))
			{
				EntityDesignerCtrl entityDesignerCtrl = new EntityDesignerCtrl();
				entityDesignerCtrl.SchemaObject = table;
				entityDesignerCtrl.EditorMode = mode;
				entityDesignerCtrl.InitDone = true;
				entityDesignerCtrl.ShowInMainForm();
			}
		}

		/// <summary>
		/// Follows the same pattern as OpenDbTableEditor but builds a ComplexEntityDesignerCtrl for
		/// composite tables.
		/// </summary>
		internal void OpenCompositeTableEditor(CompositeTable table, EditorModeKind mode)
		{
			if (!this.ShowDesigner(table, mode))
			{
				ComplexEntityDesignerCtrl complexEntityDesignerCtrl = new ComplexEntityDesignerCtrl();
				complexEntityDesignerCtrl.SchemaObject = table;
				complexEntityDesignerCtrl.EditorMode = mode;
				complexEntityDesignerCtrl.InitDone = true;
				complexEntityDesignerCtrl.ShowInMainForm();
			}
		}

		/// <summary>
		/// Returns true when MainForm already has a designer tab for this exact object.
		/// </summary>
		internal bool HasDesigner(object schemaObject)
		{
			return MainForm.Instance.FindDesignerTab(schemaObject) != null;
		}

		internal bool ShowDesigner(object schemaObject, EditorModeKind mode)
		{
			return MainForm.Instance.ShowDesigner(schemaObject, mode);
		}

		internal bool IsDesignerOpen(object schemaObject)
		{
			return MainForm.Instance.ShowDesigner(schemaObject);
		}

		/// <summary>
		/// Does nothing when no designer tab is open for the object. Otherwise it asks that tab to
		/// reload, fully or partly according to the flag.
		/// </summary>
		internal void RefreshDesigner(object schemaObject, bool full)
		{
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(schemaObject);
			if (schemaItemDesignerBaseCtrl != null)
			{
				schemaItemDesignerBaseCtrl.RefreshObjectInfo(full);
			}
		}

		/// <summary>
		/// Compares the object by reference with the schema and with each of its top-level
		/// collections, and rebuilds the matching tree or the graph. It then refreshes the object's
		/// own designer if one is open. SetCurrentObject calls this method to flush the object
		/// whose bulk edit just ended.
		/// </summary>
		internal void HandleObjectChanged(object schemaObject)
		{
			if (schemaObject == this.schema)
			{
				this.RefreshGraph();
			}
			if (schemaObject == this.schema.Tables)
			{
				this.ClearEntity();
			}
			if (schemaObject == this.schema.DataSetDefs)
			{
				this.RefreshDataSetDefNodes();
			}
			if (schemaObject == this.schema.Relations)
			{
				this.RefreshRelationNodes();
			}
			if (schemaObject == this.schema.Connections)
			{
				this.RefreshConnectionNodes();
			}
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(schemaObject);
			if (schemaItemDesignerBaseCtrl != null)
			{
				schemaItemDesignerBaseCtrl.RefreshObjectInfo();
			}
		}

		/// <summary>
		/// Every designer lookup goes through this call, and it returns null when no tab is open
		/// for the object.
		/// </summary>
		internal SchemaItemDesignerBaseCtrl GetDesigner(object schemaObject)
		{
			return MainForm.Instance.FindDesignerTab(schemaObject);
		}

		/// <summary>
		/// Unlike the table editors, this uses IsDesignerOpen and passes no editor mode.
		/// </summary>
		internal void OpenRelationDesigner(Relation relation)
		{
			if (!this.IsDesignerOpen(relation))
			{
				RelationshipDesignerCtrl relationshipDesignerCtrl = new RelationshipDesignerCtrl();
				relationshipDesignerCtrl.SchemaObject = relation;
				relationshipDesignerCtrl.InitDone = true;
				relationshipDesignerCtrl.ShowInMainForm();
			}
		}

		/// <summary>
		/// Keeps one relation node in step. If the relation is in the schema and has no node, a
		/// node is added already carrying its name, and the method returns. If it has a node, the
		/// text is updated. If the relation is gone from the schema, its node is removed.
		/// </summary>
		internal void UpdateRelationNode(Relation relation)
		{
			bool flag = false;
			int i;
			for (i = 0; i < this.schema.Relations.Count; i++)
			{
				if (this.schema.Relations[i] == relation)
				{
					flag = true;
					break;
				}
			}
			TreeNode treeNode = ComCtrlServices.FindTreeNodeByTag(this.relationTree, relation);
			if (flag)
			{
				if (treeNode == null)
				{
					treeNode = this.relationTree.Nodes.Add(relation.Name);
					treeNode.Tag = relation;
					treeNode.ImageIndex = Consts.imgRelation;
					treeNode.SelectedImageIndex = treeNode.ImageIndex;
					return;
				}
				treeNode.Text = relation.Name;
			}
			else if (treeNode != null)
			{
				treeNode.Remove();
			}
		}

		/// <summary>
		/// Rebuilds the flat relation list from MainForm.SchemaInfo rather than from the schema
		/// field. Each node is tagged with its relation so that FindTreeNodeByTag can locate it
		/// later.
		/// </summary>
		internal void RefreshRelationNodes()
		{
			this.relationTree.Nodes.Clear();
			for (int i = 0; i < MainForm.SchemaInfo.Relations.Count; i++)
			{
				TreeNode treeNode = this.relationTree.Nodes.Add(MainForm.SchemaInfo.Relations[i].Name);
				treeNode.ImageIndex = Consts.imgRelation;
				treeNode.SelectedImageIndex = treeNode.ImageIndex;
				treeNode.Tag = MainForm.SchemaInfo.Relations[i];
			}
		}

		/// <summary>
		/// Accepts any Diagram and always opens a DataSetDefDesignerCtrl for it when
		/// MainForm.ShowDesigner returns false.
		/// </summary>
		internal void OpenDataSetDefEditor(Diagram diagram, EditorModeKind mode)
		{
			if (!this.ShowDesigner(diagram, mode))
			{
				DataSetDefDesignerCtrl dataSetDefDesignerCtrl = new DataSetDefDesignerCtrl();
				dataSetDefDesignerCtrl.SchemaObject = diagram;
				dataSetDefDesignerCtrl.EditorMode = mode;
				dataSetDefDesignerCtrl.InitDone = true;
				dataSetDefDesignerCtrl.ShowInMainForm();
			}
		}

		internal void OpenConnectionEditor(Connection connection)
		{
			if (!this.IsDesignerOpen(connection))
			{
				ConnectionDesignerCtrl connectionDesignerCtrl = new ConnectionDesignerCtrl();
				connectionDesignerCtrl.SchemaObject = connection;
				connectionDesignerCtrl.InitDone = true;
				connectionDesignerCtrl.ShowInMainForm();
			}
		}

		/// <summary>
		/// When the DataSetDef has no node, this falls back to a full rebuild. Otherwise only its
		/// child table-view nodes are rebuilt, and the DataSetDef node's own text is left
		/// unchanged.
		/// </summary>
		internal void UpdateDataSetDefNode(DataSetDef dataSetDef)
		{
			TreeNode treeNode = ComCtrlServices.FindTreeNodeByTag(this.dataSetDefTree, dataSetDef);
			if (treeNode == null)
			{
				this.RefreshDataSetDefNodes();
				return;
			}
			treeNode.Nodes.Clear();
			for (int i = 0; i < dataSetDef.TableViews.Count; i++)
			{
				TreeNode treeNode2 = treeNode.Nodes.Add(dataSetDef.TableViews[i].Name);
				treeNode2.ImageIndex = Consts.imgTableView;
				treeNode2.SelectedImageIndex = treeNode2.ImageIndex;
				treeNode2.Tag = dataSetDef.TableViews[i];
			}
		}

		/// <summary>
		/// Builds a two-level tree. The top level holds one node per DataSetDef, and each has one
		/// child per table view, tagged with that view.
		/// </summary>
		internal void RefreshDataSetDefNodes()
		{
			this.dataSetDefTree.Nodes.Clear();
			for (int i = 0; i < MainForm.SchemaInfo.DataSetDefs.Count; i++)
			{
				DataSetDef dataSetDef = MainForm.SchemaInfo.DataSetDefs[i];
				TreeNode treeNode = this.dataSetDefTree.Nodes.Add(dataSetDef.Name);
				treeNode.ImageIndex = Consts.imgDataSetDef;
				treeNode.SelectedImageIndex = treeNode.ImageIndex;
				treeNode.Tag = MainForm.SchemaInfo.DataSetDefs[i];
				for (int j = 0; j < dataSetDef.TableViews.Count; j++)
				{
					TreeNode treeNode2 = treeNode.Nodes.Add(dataSetDef.TableViews[j].Name);
					treeNode2.ImageIndex = Consts.imgTableView;
					treeNode2.SelectedImageIndex = treeNode2.ImageIndex;
					treeNode2.Tag = dataSetDef.TableViews[j];
				}
			}
		}

		/// <summary>
		/// Rebuilds the flat connection list from MainForm.SchemaInfo, tagging each node with its
		/// connection.
		/// </summary>
		internal void RefreshConnectionNodes()
		{
			this.connectionTree.Nodes.Clear();
			for (int i = 0; i < MainForm.SchemaInfo.Connections.Count; i++)
			{
				TreeNode treeNode = this.connectionTree.Nodes.Add(MainForm.SchemaInfo.Connections[i].Name);
				treeNode.ImageIndex = Consts.imgConnection;
				treeNode.SelectedImageIndex = Consts.imgConnection;
				treeNode.Tag = MainForm.SchemaInfo.Connections[i];
			}
		}

		/// <summary>
		/// Closes every designer tab in MainForm.
		/// </summary>
		internal void RefreshMainForm()
		{
			MainForm.Instance.CloseAllDesignerTabs();
		}

		/// <summary>
		/// Returns true only for table views in a DataSetDef diagram that have a table. A view with
		/// no fields is filled without asking. A view that already has fields needs the user to
		/// press OK. Views in any other diagram always return false.
		/// </summary>
		internal bool CanRetrieveFields(TableView tableView)
		{
			if (tableView.Diagram is DataSetDef)
			{
				if (tableView.Table == null)
				{
					return false;
				}
				if (tableView.Fields.Count == 0)
				{
					return true;
				}
				if (MessageBox.Show(Consts.strAskReplaceViewFields, Consts.strCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
				{
					return true;
				}
			}
			return false;
		}

		internal void RetrieveTableViewFields(TableView tableView)
		{
			if (this.CanRetrieveFields(tableView))
			{
				tableView.RetrieveFields();
			}
		}

		/// <summary>
		/// With confirm set and existing fields, it first asks whether to retrieve at all. It then
		/// checks each field for use. At the first field in use, a second dialog either aborts the
		/// method (No) or stops the check and proceeds (Yes). For example, with 3 fields where the
		/// second is in use, answering Yes to both dialogs retrieves the fields. With confirm
		/// false, there are no prompts and no in-use check.
		/// </summary>
		internal void RetrieveTableFields(DbTable table, bool confirm)
		{
			DialogResult dialogResult = DialogResult.Yes;
			if (table.Fields.Count > 0 && confirm)
			{
				dialogResult = MessageBox.Show(Consts.strAskRetrieveFields, Consts.strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			}
			if (dialogResult == DialogResult.Yes)
			{
				bool flag = false;
				if (confirm)
				{
					for (int i = 0; i < table.Fields.Count; i++)
					{
						flag = C1DataSchemaManager.IsFieldInUse(table.Fields[i]);
						if (flag)
						{
							DialogResult dialogResult2 = MessageBox.Show(Consts.strFieldsInUse, Consts.strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
							if (dialogResult2 != DialogResult.No)
							{
								break;
							}
							return;
						}
					}
				}
				// Marks the table as the current object so the many per-field notifications raised
				// during import skip its designer. Resetting to null in the finally block makes
				// SetCurrentObject call HandleObjectChanged on the table, which refreshes its
				// designer once.
				MainForm.SchemaDesigner.SetCurrentObject(table);
				try
				{
					SchemaImporter.RetrieveFields(table, confirm);
					// After import, each field's referencing names are reassigned through the
					// schema manager.
					for (int j = 0; j < table.Fields.Count; j++)
					{
						C1DataSchemaManager.ReassignRefFieldNames(table.Fields[j]);
					}
				}
				catch
				{
					MessageBox.Show(Consts.strRetrieveFieldsFailed, Consts.strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				finally
				{
					MainForm.SchemaDesigner.SetCurrentObject(null);
				}
			}
		}

		internal bool IsUpdating()
		{
			return this.updating;
		}

		internal void SetUpdating(bool value)
		{
			this.updating = value;
		}

		/// <summary>
		/// Opens the editor in the Default2 mode.
		/// </summary>
		internal void OpenDefaultEditor(object schemaObject)
		{
			this.OpenEditorFor(schemaObject, EditorModeKind.Default2);
		}

		/// <summary>
		/// Chooses the editor by runtime type. DbTable is tested before CompositeTable, and Diagram
		/// covers both DataSetDef and CompositeTableDef. Null input, input while updating is set,
		/// and objects of any other type open nothing.
		/// </summary>
		internal void OpenEditorFor(object schemaObject, EditorModeKind mode)
		{
			if (this.updating)
			{
				return;
			}
			if (schemaObject == null)
			{
				return;
			}
			if (schemaObject is DbTable)
			{
				this.OpenDbTableEditor((DbTable)schemaObject, mode);
				return;
			}
			if (schemaObject is CompositeTable)
			{
				this.OpenCompositeTableEditor((CompositeTable)schemaObject, mode);
				return;
			}
			if (schemaObject is Relation)
			{
				this.OpenRelationDesigner((Relation)schemaObject);
				return;
			}
			if (schemaObject is Diagram)
			{
				this.OpenDataSetDefEditor((Diagram)schemaObject, mode);
				return;
			}
			if (schemaObject is Connection)
			{
				this.OpenConnectionEditor((Connection)schemaObject);
			}
		}

		internal void SelectInMainForm(object schemaObject)
		{
			MainForm.Instance.CloseDesignerTab(schemaObject);
		}

		/// <summary>
		/// Returns the schema object currently selected in MainForm.
		/// </summary>
		internal object SelectedObject()
		{
			return MainForm.Instance.SelectedSchemaObject;
		}

		/// <summary>
		/// Does a partial (non-full) refresh of the table's designer.
		/// </summary>
		internal void RefreshDbTable(DbTable table)
		{
			this.RefreshDbTableInfo(table, false);
		}

		/// <summary>
		/// Returns without action when the table is the current object or has no open designer.
		/// Otherwise it casts the designer to EntityDesignerCtrl and refreshes just the one field.
		/// </summary>
		internal void RefreshEntityField(DbTable table, TableField field)
		{
			if (table == this.currentObject)
			{
				return;
			}
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(table);
			EntityDesignerCtrl entityDesignerCtrl = null;
			if (schemaItemDesignerBaseCtrl != null)
			{
				entityDesignerCtrl = (EntityDesignerCtrl)schemaItemDesignerBaseCtrl;
			}
			else
			{
				return;
			}
			entityDesignerCtrl.RefreshEntityField(field);
		}

		/// <summary>
		/// Follows the same guards as RefreshEntityField, then reloads the whole designer, fully or
		/// partly according to the flag.
		/// </summary>
		internal void RefreshDbTableInfo(DbTable table, bool full)
		{
			if (table == this.currentObject)
			{
				return;
			}
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(table);
			if (schemaItemDesignerBaseCtrl != null)
			{
				schemaItemDesignerBaseCtrl.RefreshObjectInfo(full);
			}
		}

		internal void RefreshCompositeTable(CompositeTable table)
		{
			this.RefreshCompositeTableInfo(table, false);
		}

		/// <summary>
		/// Same guards as above. The designer found for a composite table is cast to
		/// ComplexEntityDesignerCtrl before it is refreshed.
		/// </summary>
		internal void RefreshCompositeTableInfo(CompositeTable table, bool full)
		{
			if (table == this.currentObject)
			{
				return;
			}
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(table);
			ComplexEntityDesignerCtrl complexEntityDesignerCtrl = null;
			if (schemaItemDesignerBaseCtrl != null)
			{
				complexEntityDesignerCtrl = (ComplexEntityDesignerCtrl)schemaItemDesignerBaseCtrl;
			}
			else
			{
				return;
			}
			complexEntityDesignerCtrl.RefreshObjectInfo(full);
		}

		/// <summary>
		/// With allFields set, the whole field list is reloaded. Otherwise only the given field is
		/// refreshed, so callers that pass false must supply that field.
		/// </summary>
		internal void RefreshCompositeTableFields(CompositeTable table, bool allFields, CompositeTableField field)
		{
			if (table == this.currentObject)
			{
				return;
			}
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(table);
			ComplexEntityDesignerCtrl complexEntityDesignerCtrl = null;
			if (schemaItemDesignerBaseCtrl != null)
			{
				complexEntityDesignerCtrl = (ComplexEntityDesignerCtrl)schemaItemDesignerBaseCtrl;
			}
			else
			{
				return;
			}
			if (allFields)
			{
				complexEntityDesignerCtrl.RefreshFieldsList();
				return;
			}
			complexEntityDesignerCtrl.RefreshFieldsList(field);
		}

		/// <summary>
		/// IndexOf returning -1 means the view has left the composite definition, so its entity is
		/// removed from the diagram. Otherwise the entity is redrawn.
		/// </summary>
		internal void RefreshCompositeTableView(CompositeTable table, TableView tableView)
		{
			if (table == this.currentObject)
			{
				return;
			}
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(table);
			ComplexEntityDesignerCtrl complexEntityDesignerCtrl = null;
			if (schemaItemDesignerBaseCtrl != null)
			{
				complexEntityDesignerCtrl = (ComplexEntityDesignerCtrl)schemaItemDesignerBaseCtrl;
			}
			else
			{
				return;
			}
			if (table.CompositeTableDef.TableViews.IndexOf(tableView) == -1)
			{
				complexEntityDesignerCtrl.diagramDesigner.RemoveEntity(tableView);
			}
			else
			{
				complexEntityDesignerCtrl.diagramDesigner.RefreshDiagramEntity(tableView);
			}
		}

		/// <summary>
		/// Only design info owned by a TableView causes a redraw, and that redraw passes true.
		/// Design info with any other owner is ignored.
		/// </summary>
		internal void RefreshCompositeTableDesignInfo(CompositeTable table, DesignTimeInfo designInfo)
		{
			if (table == this.currentObject)
			{
				return;
			}
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(table);
			ComplexEntityDesignerCtrl complexEntityDesignerCtrl = null;
			if (schemaItemDesignerBaseCtrl != null)
			{
				complexEntityDesignerCtrl = (ComplexEntityDesignerCtrl)schemaItemDesignerBaseCtrl;
			}
			else
			{
				return;
			}
			if (designInfo.Owner is TableView)
			{
				complexEntityDesignerCtrl.diagramDesigner.RefreshDiagramEntity((TableView)designInfo.Owner, true);
			}
		}

		/// <summary>
		/// A view relation that is no longer in the composite definition is only repainted, and one
		/// that is still present is fully refreshed.
		/// </summary>
		internal void RefreshCompositeTableRelation(CompositeTable table, ViewRelation viewRelation)
		{
			if (table == this.currentObject)
			{
				return;
			}
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(table);
			ComplexEntityDesignerCtrl complexEntityDesignerCtrl = null;
			if (schemaItemDesignerBaseCtrl != null)
			{
				complexEntityDesignerCtrl = (ComplexEntityDesignerCtrl)schemaItemDesignerBaseCtrl;
			}
			else
			{
				return;
			}
			if (table.CompositeTableDef.ViewRelations.IndexOf(viewRelation) == -1)
			{
				complexEntityDesignerCtrl.diagramDesigner.RepaintObject(viewRelation);
			}
			else
			{
				complexEntityDesignerCtrl.diagramDesigner.RefreshRelation(viewRelation);
			}
		}

		internal void RefreshRelation(Relation relation)
		{
			this.RefreshRelationInfo(relation, false);
		}

		internal void RefreshRelationInfo(Relation relation, bool full)
		{
			if (relation == this.currentObject)
			{
				return;
			}
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(relation);
			RelationshipDesignerCtrl relationshipDesignerCtrl = null;
			if (schemaItemDesignerBaseCtrl != null)
			{
				relationshipDesignerCtrl = (RelationshipDesignerCtrl)schemaItemDesignerBaseCtrl;
			}
			else
			{
				return;
			}
			relationshipDesignerCtrl.RefreshObjectInfo(full);
		}

		/// <summary>
		/// The relation is cast to SimpleRelation to reach its joins. A join missing from the list
		/// is reported to the designer as removed, and any other join is refreshed.
		/// </summary>
		internal void RefreshRelationJoin(Relation relation, JoinCondition join)
		{
			if (relation == this.currentObject)
			{
				return;
			}
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(relation);
			RelationshipDesignerCtrl relationshipDesignerCtrl = null;
			if (schemaItemDesignerBaseCtrl != null)
			{
				relationshipDesignerCtrl = (RelationshipDesignerCtrl)schemaItemDesignerBaseCtrl;
			}
			else
			{
				return;
			}
			SimpleRelation simpleRelation = (SimpleRelation)relation;
			if (simpleRelation.Joins.IndexOf(join) == -1)
			{
				relationshipDesignerCtrl.RemoveJoinComplete(join);
			}
			else
			{
				relationshipDesignerCtrl.RefreshJoins(join);
			}
		}

		/// <summary>
		/// The designer is cast directly to DataSetDefDesignerCtrl. A null result from GetDesigner
		/// passes the cast and is skipped by the check below.
		/// </summary>
		internal void RefreshDiagramInfo(Diagram diagram, bool full)
		{
			if (diagram == this.currentObject)
			{
				return;
			}
			DataSetDefDesignerCtrl dataSetDefDesignerCtrl = (DataSetDefDesignerCtrl)this.GetDesigner(diagram);
			if (dataSetDefDesignerCtrl != null)
			{
				dataSetDefDesignerCtrl.RefreshObjectInfo(full);
			}
		}

		/// <summary>
		/// Follows the same membership rule as the composite version, applied to the diagram's own
		/// TableViews through the DataSetDef designer's DiagramDesigner.
		/// </summary>
		internal void RefreshDiagramTableView(Diagram diagram, TableView tableView)
		{
			if (diagram == this.currentObject)
			{
				return;
			}
			DataSetDefDesignerCtrl dataSetDefDesignerCtrl = (DataSetDefDesignerCtrl)this.GetDesigner(diagram);
			if (dataSetDefDesignerCtrl != null)
			{
				if (diagram.TableViews.IndexOf(tableView) == -1)
				{
					dataSetDefDesignerCtrl.DiagramDesigner.RemoveEntity(tableView);
				}
				else
				{
					dataSetDefDesignerCtrl.DiagramDesigner.RefreshDiagramEntity(tableView);
				}
			}
		}

		/// <summary>
		/// A view relation that is gone from the diagram is repainted, and one that is still
		/// present is refreshed.
		/// </summary>
		internal void RefreshDiagramRelation(Diagram diagram, ViewRelation viewRelation)
		{
			if (diagram == this.currentObject)
			{
				return;
			}
			DataSetDefDesignerCtrl dataSetDefDesignerCtrl = (DataSetDefDesignerCtrl)this.GetDesigner(diagram);
			if (dataSetDefDesignerCtrl != null)
			{
				if (diagram.ViewRelations.IndexOf(viewRelation) == -1)
				{
					dataSetDefDesignerCtrl.DiagramDesigner.RepaintObject(viewRelation);
				}
				else
				{
					dataSetDefDesignerCtrl.DiagramDesigner.RefreshRelation(viewRelation);
				}
			}
		}

		/// <summary>
		/// Only design info owned by a TableView is redrawn, and that redraw passes true.
		/// </summary>
		internal void RefreshDiagramDesignInfo(Diagram diagram, DesignTimeInfo designInfo)
		{
			if (diagram == this.currentObject)
			{
				return;
			}
			DataSetDefDesignerCtrl dataSetDefDesignerCtrl = (DataSetDefDesignerCtrl)this.GetDesigner(diagram);
			if (dataSetDefDesignerCtrl != null)
			{
				if (designInfo.Owner is TableView)
				{
					dataSetDefDesignerCtrl.DiagramDesigner.RefreshDiagramEntity((TableView)designInfo.Owner, true);
				}
			}
		}

		/// <summary>
		/// Same guards as the other Refresh*Info helpers, with the designer cast to
		/// ConnectionDesignerCtrl.
		/// </summary>
		internal void RefreshConnectionInfo(Connection connection, bool full)
		{
			if (connection == this.currentObject)
			{
				return;
			}
			SchemaItemDesignerBaseCtrl schemaItemDesignerBaseCtrl = this.GetDesigner(connection);
			ConnectionDesignerCtrl connectionDesignerCtrl = null;
			if (schemaItemDesignerBaseCtrl != null)
			{
				connectionDesignerCtrl = (ConnectionDesignerCtrl)schemaItemDesignerBaseCtrl;
			}
			else
			{
				return;
			}
			connectionDesignerCtrl.RefreshObjectInfo(full);
		}

		/// <summary>
		/// The dirty state has no field of its own. It lives in the text of MainForm's status
		/// panel, which holds the modified string when dirty and is empty otherwise.
		/// </summary>
		internal void SetDirtyFlag(bool dirty)
		{
			if (dirty)
			{
				MainForm.Instance.statePanel.Text = Consts.strModified;
				return;
			}
			MainForm.Instance.statePanel.Text = "";
		}

		/// <summary>
		/// Any non-empty status panel text reads as dirty, so other code that writes to that panel
		/// changes this result.
		/// </summary>
		internal bool IsDirty()
		{
			return MainForm.Instance.statePanel.Text.Length != 0;
		}

		/// <summary>
		/// Lists the tables of an external DataSet with their columns as children. A table's
		/// PublishedName extended property, when present, replaces its TableName as the node text.
		/// Tags hold the DataTable and DataColumn objects themselves.
		/// </summary>
		internal void RefreshExternalTables(DataSet dataSet)
		{
			this.dataSetTablesTree.Nodes.Clear();
			for (int i = 0; i < dataSet.Tables.Count; i++)
			{
				string text = dataSet.Tables[i].TableName;
				if (dataSet.Tables[i].ExtendedProperties.Contains("PublishedName"))
				{
					text = (string)dataSet.Tables[i].ExtendedProperties["PublishedName"];
				}
				TreeNode treeNode = this.dataSetTablesTree.Nodes.Add(text);
				treeNode.ImageIndex = Consts.ImageIndexTable;
				treeNode.SelectedImageIndex = Consts.ImageIndexTable;
				treeNode.Tag = dataSet.Tables[i];
				for (int j = 0; j < dataSet.Tables[i].Columns.Count; j++)
				{
					TreeNode treeNode2 = treeNode.Nodes.Add(dataSet.Tables[i].Columns[j].ColumnName);
					treeNode2.ImageIndex = Consts.ImageIndexColumn;
					treeNode2.SelectedImageIndex = Consts.ImageIndexColumn;
					treeNode2.Tag = dataSet.Tables[i].Columns[j];
				}
			}
		}

		internal void RefreshTableEntity(Table table)
		{
			this.RefreshGraphEntity(table, false);
		}

		/// <summary>
		/// Skips the refresh while the whole schema is the current object, or when MainForm has no
		/// graph control. A DbTable still in schema.Tables is refreshed in the graph, and one that
		/// is missing is removed from it. Composite tables never touch the graph.
		/// </summary>
		internal void RefreshGraphEntity(Table table, bool full)
		{
			if (this.currentObject == this.schema)
			{
				return;
			}
			if (MainForm.Instance.SchemaGraphControl == null)
			{
				return;
			}
			for (int i = 0; i < this.schema.Tables.Count; i++)
			{
				if (this.schema.Tables[i] == table && table is DbTable)
				{
					MainForm.Instance.SchemaGraphControl.RefreshEntity(table, full);
					return;
				}
			}
			if (table is DbTable)
			{
				MainForm.Instance.SchemaGraphControl.RemoveEntity(table);
			}
		}

		/// <summary>
		/// Uses the same two guards as RefreshGraphEntity, then asks the graph control to refresh
		/// the relation.
		/// </summary>
		internal void RefreshGraphRelation(Relation relation)
		{
			if (this.currentObject == this.schema)
			{
				return;
			}
			if (MainForm.Instance.SchemaGraphControl == null)
			{
				return;
			}
			MainForm.Instance.SchemaGraphControl.RefreshRelation(relation);
		}

		/// <summary>
		/// Reloads all graph entities and repaints the design panel, unless the schema itself is
		/// under bulk edit or no graph control exists.
		/// </summary>
		internal void RefreshGraph()
		{
			if (this.currentObject == this.schema)
			{
				return;
			}
			if (MainForm.Instance.SchemaGraphControl == null)
			{
				return;
			}
			MainForm.Instance.SchemaGraphControl.RefreshEntities();
			MainForm.Instance.SchemaGraphControl.designPanel.Refresh();
		}

		/// <summary>
		/// The previous object is flushed before the switch, so passing null ends a bulk edit and
		/// refreshes that object once. For example, a TableView in DataSetDef d makes d the current
		/// object, and a TableView in a CompositeTableDef makes that definition's CompositeTable
		/// current. Other objects are stored as they are.
		/// </summary>
		internal override void SetCurrentObject(object schemaObject)
		{
			if (this.currentObject != null)
			{
				this.HandleObjectChanged(this.currentObject);
			}
			this.currentObject = schemaObject;
			if (this.currentObject is CompositeTableDef)
			{
				this.currentObject = ((CompositeTableDef)this.currentObject).CompositeTable;
				return;
			}
			if (this.currentObject is TableView || this.currentObject is ViewRelation)
			{
				Diagram diagram = null;
				if (this.currentObject is TableView)
				{
					TableView tableView = (TableView)this.currentObject;
					diagram = tableView.Diagram;
				}
				else
				{
					ViewRelation viewRelation = (ViewRelation)this.currentObject;
					diagram = viewRelation.Diagram;
				}
				if (diagram is DataSetDef)
				{
					this.currentObject = diagram;
					return;
				}
				if (diagram is CompositeTableDef)
				{
					this.currentObject = ((CompositeTableDef)diagram).CompositeTable;
				}
			}
		}

		/// <summary>
		/// Any diagram that is not a DataSetDef is cast to CompositeTableDef, so a view in another
		/// kind of diagram would throw here.
		/// </summary>
		internal void RefreshTableViewDiagram(TableView tableView)
		{
			if (tableView.Diagram is DataSetDef)
			{
				this.RefreshDiagramTableView(tableView.Diagram, tableView);
				return;
			}
			this.RefreshCompositeTableView(((CompositeTableDef)tableView.Diagram).CompositeTable, tableView);
		}

		internal override void ResetDirty()
		{
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Opens the default editor for the new table, then updates the graph and adds the tree
		/// node, and finally marks the schema dirty.
		/// </summary>
		internal override void OnEntityInserted(Table table)
		{
			this.OpenDefaultEditor(table);
			this.RefreshTableEntity(table);
			this.RefreshTableNode(table);
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Calls SelectInMainForm for the table. The graph and tree refreshes then remove the
		/// entity and the node, because the table is no longer found in the schema.
		/// </summary>
		internal override void OnEntityRemoved(Table table)
		{
			this.SelectInMainForm(table);
			this.RefreshTableEntity(table);
			this.RefreshTableNode(table);
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Refreshes the table's designer in full, updates its graph entity if it is a DbTable, and
		/// renames its tree node. Then, for a DbTable only, it redraws every view over this table
		/// in open composite and DataSetDef designers, because those entities show the table's
		/// name.
		/// </summary>
		internal override void OnEntityNameChanged(Table table)
		{
			if (table is DbTable)
			{
				this.RefreshDbTableInfo((DbTable)table, true);
			}
			else
			{
				if (!(table is CompositeTable))
				{
					// A Table that is neither DbTable nor CompositeTable is rejected with an
					// exception.
					throw new Exception("EntityNameChange not implemented");
				}
				this.RefreshCompositeTableInfo((CompositeTable)table, true);
			}
			if (table is DbTable)
			{
				this.RefreshTableEntity(table);
			}
			this.UpdateTableNode(table, true);
			this.SetDirtyFlag(true);
			if (table is CompositeTable)
			{
				return;
			}
			for (int i = 0; i < this.schema.Tables.Count; i++)
			{
				if (this.schema.Tables[i] is CompositeTable)
				{
					CompositeTable compositeTable = (CompositeTable)this.schema.Tables[i];
					// This may be null when the composite table has no open designer, and the
					// check inside the loop skips it then.
					ComplexEntityDesignerCtrl complexEntityDesignerCtrl = (ComplexEntityDesignerCtrl)this.GetDesigner(this.schema.Tables[i]);
					for (int j = 0; j < compositeTable.CompositeTableDef.TableViews.Count; j++)
					{
						if (compositeTable.CompositeTableDef.TableViews[j].Table == table && complexEntityDesignerCtrl != null)
						{
							complexEntityDesignerCtrl.RefreshDiagramEntity(compositeTable.CompositeTableDef.TableViews[j]);
						}
					}
				}
			}
			for (int k = 0; k < this.schema.DataSetDefs.Count; k++)
			{
				DataSetDef dataSetDef = this.schema.DataSetDefs[k];
				DataSetDefDesignerCtrl dataSetDefDesignerCtrl = this.GetDesigner(dataSetDef) as DataSetDefDesignerCtrl;
				if (dataSetDefDesignerCtrl != null)
				{
					DiagramDesignerCtrl diagramDesigner = dataSetDefDesignerCtrl.DiagramDesigner;
					for (int l = 0; l < dataSetDef.TableViews.Count; l++)
					{
						if (dataSetDef.TableViews[l].Table == table && diagramDesigner != null)
						{
							diagramDesigner.RefreshDiagramEntity(dataSetDef.TableViews[l]);
						}
					}
				}
			}
		}

		internal override void OnEntityChanged(Table table)
		{
			this.RefreshGraphEntity(table, true);
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// With AutoCreateFields on and a non-composite field, every composite table field bound to
		/// this field through a view on its table gets a new CompositeTableField named by
		/// GetUniqueName from the field's name. Then every DataSetDef view over the field's table
		/// gets a new TableViewField bound to the field. The DataSetDef step also runs for
		/// composite fields.
		/// </summary>
		internal override void OnFieldInserted(TableField field)
		{
			if (MainForm.Instance.Options.AutoCreateFields)
			{
				if (!(field is CompositeTableField))
				{
					for (int i = 0; i < MainForm.SchemaInfo.Tables.Count; i++)
					{
						if (MainForm.SchemaInfo.Tables[i] is CompositeTable)
						{
							CompositeTable compositeTable = (CompositeTable)MainForm.SchemaInfo.Tables[i];
							for (int j = 0; j < compositeTable.CompositeTableDef.TableViews.Count; j++)
							{
								TableView tableView = compositeTable.CompositeTableDef.TableViews[j];
								if (tableView.Table == field.Table)
								{
									for (int k = 0; k < tableView.Fields.Count; k++)
									{
										if (tableView.Fields[k].TableField == field)
										{
											// The field's name is the base for GetUniqueName, and
											// the same name followed by an underscore is the
											// prefix for alternatives when that name is taken.
											CompositeTableField compositeTableField = new CompositeTableField(compositeTable, Schema.GetUniqueName(compositeTable.Fields, field.Name + "_", field.Name));
											compositeTableField.TableViewField = tableView.Fields[k];
										}
									}
								}
							}
						}
					}
				}
				for (int l = 0; l < MainForm.SchemaInfo.DataSetDefs.Count; l++)
				{
					DataSetDef dataSetDef = MainForm.SchemaInfo.DataSetDefs[l];
					for (int m = 0; m < dataSetDef.TableViews.Count; m++)
					{
						TableView tableView2 = dataSetDef.TableViews[m];
						if (tableView2.Table == field.Table)
						{
							TableViewField tableViewField = new TableViewField(tableView2);
							tableViewField.Name = Schema.GetUniqueName(tableView2.Fields, field.Name + "_", field.Name);
							tableViewField.TableField = field;
						}
					}
				}
			}
			// Once the automatic fields are created, the owning table's display is refreshed. A
			// DbTable refreshes its designer and graph entity, and a composite table refreshes
			// only the new field.
			if (field.Table is DbTable)
			{
				this.RefreshDbTable((DbTable)field.Table);
				this.RefreshTableEntity(field.Table);
			}
			else
			{
				if (!(field.Table is CompositeTable))
				{
					throw new Exception("EntityFields_InsertComplete not implemented");
				}
				this.RefreshCompositeTableFields((CompositeTable)field.Table, false, (CompositeTableField)field);
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Refreshes only the removed field in the owning table's designer, plus the graph for a
		/// DbTable. A field of any other table type throws.
		/// </summary>
		internal override void OnFieldRemoved(TableField field)
		{
			if (field.Table is DbTable)
			{
				this.RefreshEntityField((DbTable)field.Table, field);
				this.RefreshTableEntity(field.Table);
			}
			else
			{
				if (!(field.Table is CompositeTable))
				{
					throw new Exception("EntityFields_RemoveComplete not implemented");
				}
				CompositeTableField compositeTableField = (CompositeTableField)field;
				this.RefreshCompositeTableFields((CompositeTable)field.Table, false, compositeTableField);
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Refreshes the table designer after all its fields are cleared. The graph is refreshed
		/// only for a DbTable.
		/// </summary>
		internal override void OnEntityCleared(Table table)
		{
			if (table is DbTable)
			{
				this.RefreshDbTable((DbTable)table);
				this.RefreshTableEntity(table);
			}
			else
			{
				if (!(table is CompositeTable))
				{
					throw new Exception("EntityFields_Clear not implemented");
				}
				this.RefreshCompositeTable((CompositeTable)table);
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Resolves the mode first. A top-level rename reads it from the options, and
		/// renameAllFields forces All. The cascade proceeds when it is nested, forced, or the mode
		/// is not AskConfirmation. The dialog appears only for a top-level, unforced rename whose
		/// options say ask and whose field is referenced. If the options say ask and the field is
		/// unreferenced, nothing cascades.
		/// </summary>
		internal override void OnFieldNameChanged(Field field, string oldName)
		{
			if (field is DbTableField || field is CompositeTableField)
			{
				if (!this.renamingFields)
				{
					this.renameMode = MainForm.Instance.Options.RenameRelatedFields;
				}
				if (this.renameAllFields)
				{
					this.renameMode = RenameRelatedFields.All;
				}
				bool flag = this.renamingFields || this.renameAllFields;
				if (!flag && this.renameMode != RenameRelatedFields.AskConfirmation)
				{
					flag = true;
				}
				if (!this.renamingFields && !this.renameAllFields && MainForm.Instance.Options.RenameRelatedFields == RenameRelatedFields.AskConfirmation && C1DataSchemaManager.IsFieldReferenced(field as TableField, false))
				{
					RenameFieldWarningForm renameFieldWarningForm = new RenameFieldWarningForm();
					renameFieldWarningForm.Text = Consts.strCaption;
					renameFieldWarningForm.labelMessage.Text = string.Format(renameFieldWarningForm.labelMessage.Text, field.Name);
					if (renameFieldWarningForm.ShowDialog() == DialogResult.OK)
					{
						// The dialog picks All or ContainingOriginalName. If remember is checked,
						// the choice is saved to the options. Otherwise the options stay on
						// AskConfirmation, so the dialog appears again next time. Cancel leaves
						// the proceed flag false, and no related field is renamed.
						this.renameMode = renameFieldWarningForm.radioAll.Checked ? RenameRelatedFields.All : RenameRelatedFields.ContainingOriginalName;
						if (renameFieldWarningForm.checkRemember.Checked)
						{
							MainForm.Instance.Options.RenameRelatedFields = this.renameMode;
						}
						else
						{
							MainForm.Instance.Options.RenameRelatedFields = RenameRelatedFields.AskConfirmation;
						}
						flag = true;
					}
				}
				if (flag)
				{
					// Setting renamingFields makes any nested call to this method reuse renameMode
					// without a dialog. The saved value is restored in the finally block, even if
					// a rename throws.
					bool flag2 = this.renamingFields;
					try
					{
						this.renamingFields = true;
						string text = field.Name;
						for (int i = 0; i < this.schema.Tables.Count; i++)
						{
							CompositeTable compositeTable = this.schema.Tables[i] as CompositeTable;
							if (compositeTable != null)
							{
								for (int j = 0; j < compositeTable.Fields.Count; j++)
								{
									CompositeTableField compositeTableField = compositeTable.Fields[j] as CompositeTableField;
									if (compositeTableField.TableViewField != null && compositeTableField.TableViewField.TableField == field)
									{
										// All renames every composite field bound to the renamed
										// field. ContainingOriginalName renames only those whose
										// name equals oldName, ignoring case. For example, after
										// renaming Qty to Quantity, a bound field named qty is
										// renamed and one named OrderQty keeps its name.
										bool flag3 = this.renameMode == RenameRelatedFields.All;
										if (this.renameMode == RenameRelatedFields.ContainingOriginalName)
										{
											flag3 = string.Compare(compositeTableField.Name, oldName, true) == 0;
										}
										if (flag3)
										{
											// The field being renamed is passed as the item to
											// skip, so its own current name does not count as a
											// clash.
											compositeTableField.Name = Schema.GetUniqueName(compositeTable.Fields, text + "_", text, compositeTableField);
										}
									}
								}
							}
						}
						for (int k = 0; k < this.schema.DataSetDefs.Count; k++)
						{
							for (int l = 0; l < this.schema.DataSetDefs[k].TableViews.Count; l++)
							{
								TableView tableView = this.schema.DataSetDefs[k].TableViews[l];
								// DataSetDef views are first filtered by the renamed field's
								// table, and then matched field by field with the same mode rule
								// as the composite loop.
								if (tableView.Table == ((field as TableField).Table as Table))
								{
									for (int m = 0; m < tableView.Fields.Count; m++)
									{
										if (tableView.Fields[m].TableField == field)
										{
											bool flag4 = this.renameMode == RenameRelatedFields.All;
											if (this.renameMode == RenameRelatedFields.ContainingOriginalName)
											{
												flag4 = string.Compare(tableView.Fields[m].Name, oldName, true) == 0;
											}
											if (flag4)
											{
												tableView.Fields[m].Name = Schema.GetUniqueName(tableView.Fields, text + "_", text, tableView.Fields[m]);
											}
										}
									}
								}
							}
						}
					}
					finally
					{
						this.renamingFields = flag2;
					}
				}
			}
			// After any cascade, the renamed field's own table is refreshed. A composite table
			// refreshes one field, a DbTable refreshes the field and its graph entity, and other
			// table types throw.
			if (field is TableField)
			{
				TableField tableField = (TableField)field;
				if (tableField.Table is CompositeTable)
				{
					this.RefreshCompositeTableFields((CompositeTable)tableField.Table, false, (CompositeTableField)tableField);
				}
				else
				{
					if (!(tableField.Table is DbTable))
					{
						throw new Exception("Field_NameChangeComplete not implemented");
					}
					this.RefreshEntityField((DbTable)tableField.Table, tableField);
					this.RefreshTableEntity(tableField.Table);
				}
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Runs before the field is removed. For every composite table with a view over the field's
		/// table, it redraws that view and each composite field bound to this field, so the
		/// designers show the state before removal.
		/// </summary>
		internal override void OnFieldRemoving(TableField field)
		{
			Table table = field.Table;
			Schema schema = field.Table.Schema;
			for (int i = 0; i < schema.Tables.Count; i++)
			{
				if (schema.Tables[i] is CompositeTable)
				{
					CompositeTable compositeTable = (CompositeTable)schema.Tables[i];
					for (int j = 0; j < compositeTable.CompositeTableDef.TableViews.Count; j++)
					{
						TableView tableView = compositeTable.CompositeTableDef.TableViews[j];
						if (tableView.Table == table)
						{
							this.RefreshCompositeTableView(compositeTable, tableView);
							for (int k = 0; k < compositeTable.Fields.Count; k++)
							{
								CompositeTableField compositeTableField = (CompositeTableField)compositeTable.Fields[k];
								if (compositeTableField.TableViewField != null && compositeTableField.TableViewField.TableField == field)
								{
									this.RefreshCompositeTableFields(compositeTable, false, compositeTableField);
								}
							}
						}
					}
				}
			}
		}

		internal override void OnFieldChanged(TableField field)
		{
			// The as-casts yield null when the field does not belong to a composite table, and
			// RefreshCompositeTableFields receives those nulls as they are.
			this.RefreshCompositeTableFields(field.Table as CompositeTable, false, field as CompositeTableField);
			this.SetDirtyFlag(true);
		}

		internal override void OnDiagramRemoved(Diagram diagram)
		{
			this.OpenDefaultEditor(diagram);
			this.SetDirtyFlag(true);
		}

		internal override void OnDiagramInserted(Diagram diagram)
		{
			this.SelectInMainForm(diagram);
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Reloads the designer in full, then renames the first top-level node tagged with this
		/// diagram in the DataSetDef tree, if that tree exists. Child nodes are not searched.
		/// </summary>
		internal override void OnDiagramNameChanged(Diagram diagram)
		{
			this.RefreshDiagramInfo(diagram, true);
			if (MainForm.SchemaDesigner.DataSetDefTree() != null)
			{
				TreeNodeCollection nodes = MainForm.SchemaDesigner.DataSetDefTree().Nodes;
				for (int i = 0; i < nodes.Count; i++)
				{
					if (nodes[i].Tag == diagram)
					{
						nodes[i].Text = diagram.Name;
						break;
					}
				}
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Each table-view callback routes by diagram type. A DataSetDef goes to the DataSetDef
		/// designer, and every other diagram is cast to CompositeTableDef and refreshed through its
		/// composite table.
		/// </summary>
		internal override void OnTableViewRemoved(TableView tableView)
		{
			if (tableView.Diagram is DataSetDef)
			{
				this.RefreshDiagramTableView(tableView.Diagram, tableView);
			}
			else
			{
				CompositeTable compositeTable = ((CompositeTableDef)tableView.Diagram).CompositeTable;
				this.RefreshCompositeTableView(compositeTable, tableView);
			}
			this.SetDirtyFlag(true);
		}

		internal override void OnTableViewChanged(TableView tableView)
		{
			if (tableView.Diagram is DataSetDef)
			{
				this.RefreshDiagramTableView(tableView.Diagram, tableView);
			}
			else
			{
				CompositeTable compositeTable = ((CompositeTableDef)tableView.Diagram).CompositeTable;
				this.RefreshCompositeTableView(compositeTable, tableView);
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// The diagram's ViewRelations list decides whether the relation is refreshed or only
		/// repainted.
		/// </summary>
		internal override void OnViewRelationInserted(ViewRelation viewRelation)
		{
			if (viewRelation.Diagram is DataSetDef)
			{
				this.RefreshDiagramRelation(viewRelation.Diagram, viewRelation);
			}
			else
			{
				CompositeTable compositeTable = ((CompositeTableDef)viewRelation.Diagram).CompositeTable;
				this.RefreshCompositeTableRelation(compositeTable, viewRelation);
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Guards against a missing diagram or composite table, which the other view-relation
		/// handlers do not check. A diagram that is neither type is ignored but still marks the
		/// schema dirty.
		/// </summary>
		internal override void OnViewRelationRemoved(ViewRelation viewRelation)
		{
			if (viewRelation.Diagram is DataSetDef)
			{
				Diagram diagram = viewRelation.Diagram;
				if (diagram != null)
				{
					this.RefreshDiagramRelation(diagram, viewRelation);
				}
			}
			else if (viewRelation.Diagram is CompositeTableDef)
			{
				CompositeTableDef compositeTableDef = (CompositeTableDef)viewRelation.Diagram;
				if (compositeTableDef.CompositeTable != null)
				{
					this.RefreshCompositeTableRelation(compositeTableDef.CompositeTable, viewRelation);
				}
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Routes like the insert handler but leaves the dirty flag unchanged.
		/// </summary>
		internal override void OnViewRelationChanged(ViewRelation viewRelation)
		{
			if (viewRelation.Diagram is DataSetDef)
			{
				this.RefreshDiagramRelation(viewRelation.Diagram, viewRelation);
				return;
			}
			Diagram diagram = viewRelation.Diagram;
			CompositeTable compositeTable = ((CompositeTableDef)diagram).CompositeTable;
			this.RefreshCompositeTableRelation(compositeTable, viewRelation);
		}

		internal override void OnTableViewUpdated(TableView tableView)
		{
			if (tableView.Diagram is DataSetDef)
			{
				this.RefreshDiagramTableView(tableView.Diagram, tableView);
			}
			else
			{
				CompositeTable compositeTable = ((CompositeTableDef)tableView.Diagram).CompositeTable;
				this.RefreshCompositeTableView(compositeTable, tableView);
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// With ApplyRelationships on, each schema relation that touches the new view's table is
		/// mirrored into the diagram. A view relation is created for every other view there that
		/// covers the relation's other table. For example, with relation Orders to Details,
		/// inserting a Details view into a diagram that already shows Orders links the existing
		/// Orders view as parent and the new view as child.
		/// </summary>
		internal override void OnTableViewInserted(TableView tableView)
		{
			if (MainForm.Instance.Options.ApplyRelationships)
			{
				Diagram diagram = tableView.Diagram;
				for (int i = 0; i < this.schema.Relations.Count; i++)
				{
					TableView parentView = null;
					TableView childView = null;
					Table table = null;
					if (this.schema.Relations[i].Parent == tableView.Table)
					{
						parentView = tableView;
						table = this.schema.Relations[i].Child;
					}
					// For a relation whose parent and child are the same table, both branches run.
					// The new view becomes the child, and each other view over that table becomes
					// the parent.
					if (this.schema.Relations[i].Child == tableView.Table)
					{
						childView = tableView;
						table = this.schema.Relations[i].Parent;
					}
					if (childView != null || parentView != null)
					{
						for (int j = 0; j < diagram.TableViews.Count; j++)
						{
							if (diagram.TableViews[j].Table == table && diagram.TableViews[j] != tableView)
							{
								TableView parent = parentView;
								TableView child = childView;
								if (child == null)
								{
									child = diagram.TableViews[j];
								}
								else
								{
									parent = diagram.TableViews[j];
								}
								Relation relation = this.schema.Relations[i];
								// Composite definitions get a CompositeDefRelation, and every
								// other diagram gets a plain ViewRelation. In both cases the name
								// comes from the relation's name through GetUniqueName.
								ViewRelation viewRelation = (!(diagram is CompositeTableDef)) ? new ViewRelation(diagram, relation) : new CompositeDefRelation(diagram, relation);
								viewRelation.Name = Schema.GetUniqueName(diagram.ViewRelations, this.schema.Relations[i].Name + "_", this.schema.Relations[i].Name);
								viewRelation.Parent = parent;
								viewRelation.Child = child;
							}
						}
					}
				}
			}
			if (tableView.Diagram is DataSetDef)
			{
				this.RefreshDiagramTableView(tableView.Diagram, tableView);
			}
			else
			{
				CompositeTable compositeTable = ((CompositeTableDef)tableView.Diagram).CompositeTable;
				this.RefreshCompositeTableView(compositeTable, tableView);
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Redraws the view's diagram entity from its design info, through whichever designer owns
		/// the diagram.
		/// </summary>
		internal override void OnTableViewDesignChanged(TableView tableView)
		{
			if (tableView.Diagram is DataSetDef)
			{
				this.RefreshDiagramDesignInfo(tableView.Diagram, tableView.DesignInfo);
			}
			else
			{
				CompositeTable compositeTable = ((CompositeTableDef)tableView.Diagram).CompositeTable;
				this.RefreshCompositeTableDesignInfo(compositeTable, tableView.DesignInfo);
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Redraws the view after its fields are retrieved and marks the schema dirty.
		/// </summary>
		internal override void OnTableViewFieldsRetrieved(TableView tableView)
		{
			this.RefreshTableViewDiagram(tableView);
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Only views that move into a composite definition are redrawn. The dirty flag is not set
		/// here.
		/// </summary>
		internal override void OnTableViewDiagramChanged(TableView tableView)
		{
			if (tableView.Diagram is CompositeTableDef)
			{
				Diagram diagram = tableView.Diagram;
				CompositeTable compositeTable = ((CompositeTableDef)diagram).CompositeTable;
				this.RefreshCompositeTableView(compositeTable, tableView);
			}
		}

		internal override void OnTableViewFieldRemoved(TableViewField field)
		{
			TableView tableView = field.TableView;
			if (tableView.Diagram is DataSetDef)
			{
				this.RefreshDiagramTableView(tableView.Diagram, tableView);
			}
			else
			{
				CompositeTable compositeTable = ((CompositeTableDef)tableView.Diagram).CompositeTable;
				this.RefreshCompositeTableView(compositeTable, tableView);
			}
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Reuses the removal handler, because both cases redraw the whole view and mark the schema
		/// dirty.
		/// </summary>
		internal override void OnTableViewFieldInserted(TableViewField field)
		{
			this.OnTableViewFieldRemoved(field);
		}

		/// <summary>
		/// Adds or renames the tree node first, then calls SelectInMainForm and refreshes the graph
		/// relation.
		/// </summary>
		internal override void OnRelationInserted(Relation relation)
		{
			this.UpdateRelationNode(relation);
			this.SelectInMainForm(relation);
			this.RefreshGraphRelation(relation);
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Opens the default editor for the relation and refreshes its graph drawing.
		/// </summary>
		internal override void OnRelationRemoved(Relation relation)
		{
			this.OpenDefaultEditor(relation);
			this.RefreshGraphRelation(relation);
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Reloads the relation's designer in full and updates its tree node, which renames, adds
		/// or removes it as needed.
		/// </summary>
		internal override void OnRelationChanged(Relation relation)
		{
			this.RefreshRelationInfo(relation, true);
			this.UpdateRelationNode(relation);
			this.SetDirtyFlag(true);
		}

		internal override void OnRelationUpdated(Relation relation)
		{
			this.RefreshRelation(relation);
			this.SetDirtyFlag(true);
		}

		internal override void OnRelationDeleted(Relation relation)
		{
			this.RefreshRelation(relation);
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Reaches the relation through the join's owner, so the refresh lands in that relation's
		/// designer.
		/// </summary>
		internal override void OnJoinChanged(JoinCondition join)
		{
			this.RefreshRelationJoin(join.Owner.Relation, join);
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Calls SelectInMainForm for the new connection and marks the schema dirty.
		/// </summary>
		internal override void OnConnectionInserted(Connection connection)
		{
			this.SelectInMainForm(connection);
			this.SetDirtyFlag(true);
		}

		internal override void OnConnectionRemoved(Connection connection)
		{
			this.OpenDefaultEditor(connection);
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Reloads the connection's designer in full and marks the schema dirty.
		/// </summary>
		internal override void OnConnectionChanged(Connection connection)
		{
			this.RefreshConnectionInfo(connection, true);
			this.SetDirtyFlag(true);
		}

		/// <summary>
		/// Returns false at once when item or previousName is null. Otherwise it compares
		/// item.ToString() with every other non-null member, ignoring case in the invariant
		/// culture. On a clash, it writes previousName back through the item's public Name property
		/// and shows a message. For example, renaming a second relation to orders while Orders
		/// exists restores the old name and returns false.
		/// </summary>
		internal bool EnsureUniqueName(object item, CollectionBase collection, object previousName)
		{
			if (item == null || previousName == null)
			{
				return false;
			}
			bool flag = false;
			IEnumerator enumerator = collection.GetEnumerator();
			// Resets the enumerator so the scan starts before the first element.
			enumerator.Reset();
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (current != null && current != item && string.Compare(current.ToString(), item.ToString(), true, CultureInfo.InvariantCulture) == 0)
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				// Needs a public settable Name property on the item's type that accepts the type
				// of previousName.
				PropertyInfo property = item.GetType().GetProperty("Name");
				property.SetValue(item, previousName, new object[0]);
				MessageBox.Show(string.Format(CultureInfo.CurrentUICulture, Consts.XWithThisNameAlreadyExist, new object[]
				{
					Consts.ObjectName(item),
					item
				}), Consts.strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			// The caption is updated whether or not the name was accepted.
			MainForm.Instance.UpdateCaption();
			return !flag;
		}

		internal Connection SelectedConnection()
		{
			return this.selectedConnection;
		}

		internal void SetSelectedConnection(Connection connection)
		{
			this.selectedConnection = connection;
		}

		internal bool RenameAllFields()
		{
			return this.renameAllFields;
		}

		/// <summary>
		/// The value is read at the start of every OnFieldNameChanged call and stays in force until
		/// it is set again.
		/// </summary>
		internal void SetRenameAllFields(bool value)
		{
			this.renameAllFields = value;
		}
	}
}
