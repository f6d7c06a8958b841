/*
 * A fixed-size dialog that shows two trees for one schema object: what the object depends on, and
 * what depends on it. Assigning SchemaObject drives everything. It rebuilds both trees from
 * scratch, calls FindDependents to scan the global MainForm.SchemaInfo collections for objects
 * that reference the given one, and calls FindDependencies to walk the object's own references
 * recursively. The Create*Node helpers each add one labelled node with an icon and set its Tag to
 * the object that the Open menu item later passes to MainForm.SchemaDesigner.OpenDefaultEditor.
 * Both trees share one context menu, whose Popup and Click handlers use its SourceControl to tell
 * which tree raised it. A small class at the end wraps a toolbox button index in three fixed
 * instances.
 */
namespace C1.Data.Designer.Gui
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Util.Localization;
	using C1.Data.SchemaObjects;
	using System.ComponentModel;

	/// <summary>
	/// Shows schema object dependencies.
	/// </summary>
	public class DependenciesForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shows the selected object's ToString text and runtime type name; the SchemaObject setter
		/// clears and refills it.
		/// </summary>
		private System.Windows.Forms.Label labelObj;
		private System.Windows.Forms.Button buttonClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// One context menu is shared by both trees, so the handlers read its SourceControl to
		/// learn which tree was right-clicked.
		/// </summary>
		private System.Windows.Forms.ContextMenu menuContext;
		private System.Windows.Forms.MenuItem menuItemOpen;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		/// <summary>
		/// treeView1 sits on the "Depends On" tab and is filled by FindDependencies; treeView2 sits
		/// on the "Dependents" tab and is filled by FindDependents.
		/// </summary>
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.TreeView treeView2;
		/// <summary>
		/// Backing field for SchemaObject; it stays null until the property is first set.
		/// </summary>
		private object schemaObject = null;

		public DependenciesForm()
		{
			// The controls must exist before the localizer runs over them, so InitializeComponent
			// comes first. The Close button is both AcceptButton and CancelButton and carries
			// DialogResult.Cancel, so Enter, Escape and a click all close a modal showing with
			// Cancel.
			InitializeComponent();

			//
			// Required for Windows Form Designer support
			//

			// automatic string localization
			ResourceLocalizer.LocalizeControl(this, components);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The component container is released only on an explicit Dispose, not on the
			// finalizer path; the base class then disposes the child controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.menuContext = new System.Windows.Forms.ContextMenu();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.buttonClose = new System.Windows.Forms.Button();
			this.labelObj = new System.Windows.Forms.Label();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.treeView2 = new System.Windows.Forms.TreeView();
			this.tabControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label1";
			this.label2.TabIndex = 0;
			this.label2.Text = "Object:";
			// 
			//  menuContext
			//
			this.menuContext.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{menuItemOpen});
			this.menuContext.Popup += new System.EventHandler(this.menuContext_Popup);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Index = 0;
			this.menuItemOpen.Text = "Open";
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(272, 304);
			this.buttonClose.Name = "button1";
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "Close";
			// 
			// labelObj
			// 
			this.labelObj.Location = new System.Drawing.Point(8, 32);
			this.labelObj.Name = "labelObj";
			this.labelObj.Size = new System.Drawing.Size(344, 23);
			this.labelObj.TabIndex = 1;
			this.labelObj.Text = "labelObj";
			// 
			// tabControl
			// 
			this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[]{this.tabPage1, this.tabPage2});
			this.tabControl.Location = new System.Drawing.Point(8, 64);
			this.tabControl.Name = "tabControl1";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(344, 232);
			this.tabControl.TabIndex = 5;
			// 
			//  tabPage1
			//
			this.tabPage1.Controls.AddRange(new System.Windows.Forms.Control[]{this.treeView1 });
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(336, 206);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Depends On";
			// 
			// treeView1
			// 
			this.treeView1.ContextMenu = this.menuContext;
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(336, 206);
			this.treeView1.TabIndex = 4;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[]{this.treeView2});
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(336, 206);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Dependents";
			// 
			// treeView2
			// 
			this.treeView2.ContextMenu = this.menuContext;
			this.treeView2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView2.ImageIndex = -1;
			this.treeView2.Name = "treeView2";
			this.treeView2.SelectedImageIndex = -1;
			this.treeView2.Size = new System.Drawing.Size(336, 206);
			this.treeView2.TabIndex = 0;
			// 
			// DependenciesForm
			// 
			this.AcceptButton = this.buttonClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(360, 333);
			this.Controls.AddRange(new System.Windows.Forms.Control[]{this.tabControl, this.labelObj, this.buttonClose, this.label2});
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DependenciesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Schema Object Dependencies";
			this.Load += new System.EventHandler(this.DependenciesForm_Load);
			this.tabControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void DependenciesForm_Load (object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Open is enabled only for a selected node that has a parent, so the top-level category
		/// roots, which carry no Tag, cannot be opened. Any source control other than treeView1 is
		/// treated as treeView2.
		/// </summary>
		private void menuContext_Popup(object sender, System.EventArgs e)
		{
			if (menuContext.SourceControl == this.treeView1)
				// open parent(s)
				this.menuItemOpen.Enabled = treeView1.SelectedNode != null && treeView1.SelectedNode.Parent != null;
			else
				// dependent(s)
				this.menuItemOpen.Enabled = this.treeView2.SelectedNode != null && this.treeView2.SelectedNode.Parent != null;
		}

		/// <summary>
		/// Opens the Tag of the selected node in the tree that showed the menu. The Popup handler
		/// has already disabled the item for root nodes, so the parent check is not repeated here;
		/// with no selection it does nothing.
		/// </summary>
		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			TreeNode node = menuContext.SourceControl == this.treeView2 ? this.treeView2.SelectedNode : this.treeView1.SelectedNode;
			if (node == null)
				return;
			MainForm.SchemaDesigner.OpenDefaultEditor(node.Tag);
		}

		/// <summary>
		/// Adds a node for the connection under the given parent and returns it. A null connection
		/// adds nothing and returns null, so a DbTable without a connection yields no node.
		/// </summary>
		private TreeNode CreateConnectionNode(C1.Data.SchemaObjects.Connection connection, TreeNode node)
		{
			if (connection == null)
				return null;
			TreeNode connectionNode = node.Nodes.Add(connection.Name + " (" + connection.GetType().Name + ")");
			connectionNode.Tag = connection;
			connectionNode.ImageIndex = Consts.imgConnection;
			connectionNode.SelectedImageIndex = Consts.imgConnection;
			return connectionNode;
		}

		/// <summary>
		/// Labels the node as name plus runtime type, e.g. a field named Price whose type is
		/// TableViewField gives "Price (TableViewField)". Icons are set only for TableField and
		/// TableViewField kinds; other field types keep the tree's default image.
		/// </summary>
		private TreeNode CreateFieldNode(C1.Data.SchemaObjects.Field field, TreeNode node)
		{
			TreeNode fieldNode = node.Nodes.Add(field.Name + " (" + field.GetType().Name + ")");
			if (field is C1.Data.SchemaObjects.TableField) 
			{
				fieldNode.ImageIndex = Consts.imgTableField;
				fieldNode.SelectedImageIndex = Consts.imgTableField;
			}
			else if (field is C1.Data.SchemaObjects.TableViewField)
			{
				fieldNode.ImageIndex = Consts.imgTableViewField;
				fieldNode.SelectedImageIndex = Consts.imgTableViewField;
			}
			// A TableField node is tagged with its owning table rather than the field, so Open
			// edits the table. Every other field is tagged with itself.
			if (field is C1.Data.SchemaObjects.TableField)
			{
				C1.Data.SchemaObjects.TableField tableField = (C1.Data.SchemaObjects.TableField)field;
				fieldNode.Tag = tableField.Table;
			}
			else
				fieldNode.Tag = field;
			return fieldNode;
		}

		/// <summary>
		/// Composite tables get their own icon and every other Table kind gets the plain table
		/// icon; the Tag is always the table itself.
		/// </summary>
		private TreeNode CreateTableNode(C1.Data.SchemaObjects.Table table, TreeNode node)
		{
			TreeNode tableNode = node.Nodes.Add(table.Name + " (" + table.GetType().Name + ")");
			if (table is C1.Data.SchemaObjects.CompositeTable) 
			{
				tableNode.ImageIndex = Consts.imgCompositeTable;
				tableNode.SelectedImageIndex = Consts.imgCompositeTable;
			}
			else
			{
				tableNode.ImageIndex = Consts.imgTable;
				tableNode.SelectedImageIndex = Consts.imgTable;
			}
			tableNode.Tag = table;
			return tableNode;
		}

		/// <summary>
		/// The Tag points at the container that owns the view rather than at the view. That is the
		/// DataSetDef when the view's Diagram is one, the CompositeTable behind a CompositeTableDef
		/// diagram, and otherwise the view itself, so Open reaches that container's editor.
		/// </summary>
		private TreeNode CreateTableViewNode(C1.Data.SchemaObjects.TableView tableView, TreeNode node)
		{
			TreeNode tableViewNode = node.Nodes.Add(tableView.Name + " (" + tableView.GetType().Name + ")");
			tableViewNode.ImageIndex = Consts.imgTableView;
			tableViewNode.SelectedImageIndex = Consts.imgTableView;
			if (tableView.Diagram is C1.Data.SchemaObjects.DataSetDef)
				tableViewNode.Tag = tableView.Diagram;
			else if (tableView.Diagram is C1.Data.SchemaObjects.CompositeTableDef)
			{
				C1.Data.SchemaObjects.CompositeTableDef compositeTableDef = (C1.Data.SchemaObjects.CompositeTableDef)tableView.Diagram;
				tableViewNode.Tag = compositeTableDef.CompositeTable;
			} else
				tableViewNode.Tag = tableView;
			
			return tableViewNode;
		}

		private TreeNode CreateDataSetDefNode(C1.Data.SchemaObjects.DataSetDef dataSetDef, TreeNode node)
		{
			TreeNode dataSetDefNode = node.Nodes.Add(dataSetDef.Name + " (" + dataSetDef.GetType().Name + ")");
			dataSetDefNode.ImageIndex = Consts.imgDataSetDef;
			dataSetDefNode.SelectedImageIndex = Consts.imgDataSetDef;
			dataSetDefNode.Tag = dataSetDef;
			return dataSetDefNode;
		}

		/// <summary>
		/// Callers must pass a Relation or a ViewRelation; anything else falls into the
		/// ViewRelation branch, where the as cast yields null. Both kinds share the relation icon
		/// and are tagged with themselves.
		/// </summary>
		private TreeNode CreateRelationNode(object relation, TreeNode node)
		{
			TreeNode relationNode = null;
			if (relation is C1.Data.SchemaObjects.Relation)
			{
				C1.Data.SchemaObjects.Relation rel = relation as C1.Data.SchemaObjects.Relation;
			  relationNode = node.Nodes.Add(rel.Name + " (" + relation.GetType().Name + ")");
			}
			else
				relationNode = node.Nodes.Add((relation as C1.Data.SchemaObjects.ViewRelation).Name + " (" + relation.GetType().Name + ")");
			
			relationNode.Tag = relation;
			relationNode.ImageIndex = Consts.imgRelation;
			relationNode.SelectedImageIndex = Consts.imgRelation;
			return relationNode;
		}

		/// <summary>
		/// Fills the Dependents tree by scanning the global tables, relations and DataSetDefs for
		/// references to schemaObject. Matching tables go under dependenciesNode, relations under
		/// relationNode and containing DataSetDefs under dataSetDefNode. Comparisons are by
		/// reference because schemaObject is typed object. A type that no branch handles adds
		/// nothing.
		/// </summary>
		private void FindDependents(TreeNode dependenciesNode, TreeNode relationNode, TreeNode dataSetDefNode, object schemaObject)
		{
			if (schemaObject is C1.Data.SchemaObjects.DbTable)
			{
				// find Composite tables with the DbTable
				for (int i = 0; i < MainForm.SchemaInfo.Tables.Count; i++)
				{
					C1.Data.SchemaObjects.Table table = MainForm.SchemaInfo.Tables[i];
					if (table is C1.Data.SchemaObjects.CompositeTable) 
					{
						C1.Data.SchemaObjects.CompositeTable compositeTable = (C1.Data.SchemaObjects.CompositeTable)table;
						TreeNode compositeTableNode = null;
						for (int j = 0; j < compositeTable.CompositeTableDef.TableViews.Count; j++) 
						{
							C1.Data.SchemaObjects.TableView tableView = compositeTable.CompositeTableDef.TableViews[j];
							if (tableView.Table == schemaObject)
							{
								// The container node is created only on the first matching view. A
								// composite that does not use the table therefore gets no node,
								// and a composite with two views of the same table shows one table
								// node with two view children.
								if (compositeTableNode == null)
									compositeTableNode = CreateTableNode(compositeTable, dependenciesNode);
								CreateTableViewNode(tableView, compositeTableNode);
							}
						}
					}
				}
				// find relations with that DbTable
				for (int i = 0; i < MainForm.SchemaInfo.Relations.Count; i++)
				{
					C1.Data.SchemaObjects.Relation relation = MainForm.SchemaInfo.Relations[i];
					if (relation is C1.Data.SchemaObjects.SimpleRelation) 
					{
						C1.Data.SchemaObjects.SimpleRelation simpleRelation = (C1.Data.SchemaObjects.SimpleRelation)relation;
						// A simple relation counts when the table is at either end. The test runs
						// once per relation, so each matching relation is added once.
						if (simpleRelation.Parent == schemaObject || simpleRelation.Child == schemaObject)
							CreateRelationNode(simpleRelation, relationNode);
					}
					else if (relation is C1.Data.SchemaObjects.CompositeRelation)
					{
						C1.Data.SchemaObjects.CompositeRelation compositeRelation = (C1.Data.SchemaObjects.CompositeRelation)relation;
						// Composite relations are matched through the tables behind their parent
						// and child views; null views are skipped rather than dereferenced.
						if ((compositeRelation.ParentTableView != null && compositeRelation.ParentTableView.Table == schemaObject) || 
							(compositeRelation.ChildTableView != null && compositeRelation.ChildTableView.Table == schemaObject))
							CreateRelationNode(compositeRelation, relationNode);
					}
				}
				// find datasetdefs with the DbTable
				for (int i = 0; i < MainForm.SchemaInfo.DataSetDefs.Count; i++)
				{
					C1.Data.SchemaObjects.DataSetDef dataSetDef = MainForm.SchemaInfo.DataSetDefs[i];
					TreeNode dataSetDefNd = null;
					for (int j = 0; j < dataSetDef.TableViews.Count; j++) 
					{
						C1.Data.SchemaObjects.TableView tableView = dataSetDef.TableViews[j];
						if (tableView.Table == schemaObject)
						{
							if (dataSetDefNd == null)
								dataSetDefNd = CreateDataSetDefNode(dataSetDef, dataSetDefNode);
							CreateTableViewNode(tableView, dataSetDefNd);
						}
					}
				}
			}
			else if (schemaObject is C1.Data.SchemaObjects.CompositeTable)
			{
				// find relations with that CompositeTable
				for (int i = 0; i < MainForm.SchemaInfo.Relations.Count; i++)
				{
					C1.Data.SchemaObjects.Relation relation = MainForm.SchemaInfo.Relations[i];
					if (relation is C1.Data.SchemaObjects.CompositeRelation)
					{
						C1.Data.SchemaObjects.CompositeRelation compositeRelation = (C1.Data.SchemaObjects.CompositeRelation)relation;
						// Here the composite table itself is compared with the relation's Parent
						// and Child, not with the tables behind views.
						if (compositeRelation.Parent == schemaObject || compositeRelation.Child == schemaObject)
							CreateRelationNode(compositeRelation, relationNode);
					}
				}
				// find datasetdefs with the CompositeTable
				for (int i = 0; i < MainForm.SchemaInfo.DataSetDefs.Count; i++)
				{
					C1.Data.SchemaObjects.DataSetDef dataSetDef = MainForm.SchemaInfo.DataSetDefs[i];
					TreeNode dataSetDefNd = null;
					for (int j = 0; j < dataSetDef.TableViews.Count; j++) 
					{
						C1.Data.SchemaObjects.TableView tableView = dataSetDef.TableViews[j];
						if (tableView.Table == schemaObject)
						{
							if (dataSetDefNd == null)
								dataSetDefNd = CreateDataSetDefNode(dataSetDef, dataSetDefNode);
							CreateTableViewNode(tableView, dataSetDefNd);
						}
					}
				}
			}
			else if (schemaObject is C1.Data.SchemaObjects.SimpleRelation)
			{
				// find Composite relations with the SimpleRelation
				for (int i = 0; i < MainForm.SchemaInfo.Relations.Count; i++)
				{
					// The as cast yields null for non-composite relations, and the null check then
					// skips them.
					C1.Data.SchemaObjects.CompositeRelation compositeRelation = MainForm.SchemaInfo.Relations[i] as C1.Data.SchemaObjects.CompositeRelation;
					if (compositeRelation != null && compositeRelation.SimpleRelation == schemaObject)
						CreateRelationNode(compositeRelation, relationNode);
				}
				// find CompositeTables with the SimpleRelation
				for (int i = 0; i < MainForm.SchemaInfo.Tables.Count; i++)
				{
					C1.Data.SchemaObjects.CompositeTable compositeTable = MainForm.SchemaInfo.Tables[i] as C1.Data.SchemaObjects.CompositeTable;
					if (compositeTable != null) 
					{
						TreeNode compositeTableNode = null;
						for (int j = 0; j < compositeTable.CompositeTableDef.ViewRelations.Count; j++) 
						{
							// Lists the view relations in each composite table's definition that
							// wrap this relation, nested under that composite table's node.
							if (compositeTable.CompositeTableDef.ViewRelations[j].Relation == schemaObject)
							{
								if (compositeTableNode == null)
									compositeTableNode = CreateTableNode(compositeTable, dependenciesNode);
								CreateRelationNode(compositeTable.CompositeTableDef.ViewRelations[j], compositeTableNode);
							}
						}
					}
				}
				// find datasetdefs with the SimpleRelation
				for (int i = 0; i < MainForm.SchemaInfo.DataSetDefs.Count; i++)
				{
					C1.Data.SchemaObjects.DataSetDef dataSetDef = MainForm.SchemaInfo.DataSetDefs[i];
					if (dataSetDef != null)
					{
						TreeNode dataSetDefNd = null;
						for (int j = 0; j < dataSetDef.ViewRelations.Count; j++) 
						{
							if (dataSetDef.ViewRelations[j].Relation == schemaObject)
							{
								if (dataSetDefNd == null)
									dataSetDefNd = CreateDataSetDefNode(dataSetDef, dataSetDefNode);
								CreateRelationNode(dataSetDef.ViewRelations[j], dataSetDefNd);
							}
						}
					}
				}
			}
			else if (schemaObject is C1.Data.SchemaObjects.CompositeRelation)
			{
				// find datasetdefs with the CompositeRelation
				for (int i = 0; i < MainForm.SchemaInfo.DataSetDefs.Count; i++)
				{
					C1.Data.SchemaObjects.DataSetDef dataSetDef = MainForm.SchemaInfo.DataSetDefs[i];
					if (dataSetDef != null)
					{
						TreeNode dataSetDefNd = null;
						for (int j = 0; j < dataSetDef.ViewRelations.Count; j++) 
						{
							if (dataSetDef.ViewRelations[j].Relation == schemaObject)
							{
								if (dataSetDefNd == null)
									dataSetDefNd = CreateDataSetDefNode(dataSetDef, dataSetDefNode);
								CreateRelationNode(dataSetDef.ViewRelations[j], dataSetDefNd);
							}
						}
					}
				}
			}
			else if (schemaObject is C1.Data.SchemaObjects.TableField)
			{
				// The field's owning table narrows the search: only views of that table are
				// scanned for view fields that map to this field.
				C1.Data.SchemaObjects.Table table = ((C1.Data.SchemaObjects.TableField)schemaObject).Table;

				// find datasetdefs with tables using the TableField
				for (int i = 0; i < MainForm.SchemaInfo.DataSetDefs.Count; i++)
				{
					C1.Data.SchemaObjects.DataSetDef dataSetDef = MainForm.SchemaInfo.DataSetDefs[i];
					TreeNode dataSetDefNd = null;
					for (int j = 0; j < dataSetDef.TableViews.Count; j++) 
					{
						C1.Data.SchemaObjects.TableView tableView = dataSetDef.TableViews[j];
						// tableViewNode is reset for each view, so each view gets its own node the
						// first time one of its fields matches. The result nests a DataSetDef,
						// then its view, then the field.
						TreeNode tableViewNode = null;
						if (tableView.Table == table)
						{
							for (int k = 0; k < tableView.Fields.Count; k++) 
							{
								if (tableView.Fields[k].TableField == schemaObject)
								{
									if (dataSetDefNd == null)
										dataSetDefNd = CreateDataSetDefNode(dataSetDef, dataSetDefNode);
									if (tableViewNode == null)
										tableViewNode = CreateTableViewNode(tableView, dataSetDefNd);
									CreateFieldNode(tableView.Fields[k], tableViewNode);
								}
							}
						}
					}
				}
				// find compositetables with compositetablefields using the TableField
				for (int i = 0; i < MainForm.SchemaInfo.Tables.Count; i++)
				{
					C1.Data.SchemaObjects.CompositeTable compositeTable = MainForm.SchemaInfo.Tables[i] as C1.Data.SchemaObjects.CompositeTable;
					if (compositeTable != null) 
					{
						TreeNode compositeTableNode = null;
						for (int j = 0; j < compositeTable.Fields.Count; j++) 
						{
							// The cast requires every field of a composite table to be a
							// CompositeTableField. A field matches when its underlying view field
							// maps to this TableField.
							C1.Data.SchemaObjects.CompositeTableField compositeTableField = (C1.Data.SchemaObjects.CompositeTableField)compositeTable.Fields[j];
							if (compositeTableField.TableViewField != null && compositeTableField.TableViewField.TableField == schemaObject)
							{
								if (compositeTableNode == null)
									compositeTableNode = CreateTableNode(compositeTable, dependenciesNode);
								CreateFieldNode(compositeTableField, compositeTableNode);
							}
						}
					}
				}
				// find relations with the TableField
				for (int i = 0; i < MainForm.SchemaInfo.Relations.Count; i++)
				{
					C1.Data.SchemaObjects.SimpleRelation simpleRelation = MainForm.SchemaInfo.Relations[i] as C1.Data.SchemaObjects.SimpleRelation;
					if (simpleRelation != null) 
					{
						for (int j = 0; j < simpleRelation.Joins.Count; j ++)
						{
							// The break stops at the first matching join, so a relation whose
							// joins use the field more than once, say as both parent and child
							// field, still appears once.
							if (simpleRelation.Joins[j].ParentField == schemaObject || simpleRelation.Joins[j].ChildField == schemaObject)
							{
								CreateRelationNode(simpleRelation, relationNode);
								break;
							}
						}
					}
				}
			}
			else if (schemaObject is C1.Data.SchemaObjects.Connection)
			{
				// find DbTables with this connection
				for (int i = 0; i < MainForm.SchemaInfo.Tables.Count; i++)
				{
					// Lists each DbTable bound to this connection under the tables root; the as
					// cast skips other table kinds.
					C1.Data.SchemaObjects.DbTable dbTable = MainForm.SchemaInfo.Tables[i] as C1.Data.SchemaObjects.DbTable;
					if (dbTable != null && dbTable.Connection == schemaObject)
						CreateTableNode(dbTable, dependenciesNode);
				}
			}
		}

		/// <summary>
		/// Fills the Depends On tree by following the object's own references downward. Each
		/// referenced table or relation is added and then recursed into, with its new node passed
		/// as all three targets, so its own connection, tables and relations nest beneath it.
		/// Example: a DataSetDef with one view of DbTable Orders puts Orders under the tables root
		/// and Orders' connection under Orders.
		/// </summary>
		private void FindDependencies(TreeNode connectionNode, TreeNode relationNode, TreeNode dataSetDefNode, object schemaObject)
		{
			if (schemaObject is C1.Data.SchemaObjects.DbTable)
			{
				// The connection goes under the third node argument. From the setter that argument
				// is the Connections root; during recursion it is the table's own node.
				CreateConnectionNode((schemaObject as C1.Data.SchemaObjects.DbTable).Connection, dataSetDefNode);
			}
			else if (schemaObject is C1.Data.SchemaObjects.CompositeTable)
			{
				C1.Data.SchemaObjects.CompositeTable compositeTable = (C1.Data.SchemaObjects.CompositeTable)schemaObject;
				for (int i = 0; i < compositeTable.CompositeTableDef.TableViews.Count; i ++) 
				{
					C1.Data.SchemaObjects.TableView tableView = compositeTable.CompositeTableDef.TableViews[i];
					if (tableView.Table != null)
					{
						// Views with no table are skipped. Each underlying table is recursed into,
						// so a DbTable's connection appears beneath it.
						TreeNode tableNode = CreateTableNode(tableView.Table, connectionNode);
						FindDependencies(tableNode, tableNode, tableNode, tableView.Table);
					}
				}
				for (int i = 0; i < compositeTable.CompositeTableDef.ViewRelations.Count; i ++) 
				{
					C1.Data.SchemaObjects.ViewRelation viewRelation = (C1.Data.SchemaObjects.ViewRelation)compositeTable.CompositeTableDef.ViewRelations[i];
					if (viewRelation.Relation != null)
					{
						// The node is built from viewRelation.Relation, so the tree lists the
						// schema relation itself, not the view relation.
						TreeNode newRelationNode = CreateRelationNode(viewRelation.Relation, relationNode);
						FindDependencies(newRelationNode, newRelationNode, newRelationNode, viewRelation.Relation);
					}
				}
			}
			else if (schemaObject is C1.Data.SchemaObjects.Relation)
			{
				// This branch covers every Relation kind: first both end tables, then, for a
				// composite relation, the simple relation it is built on.
				C1.Data.SchemaObjects.Relation theRelation = schemaObject as C1.Data.SchemaObjects.Relation;
				if (theRelation.Parent != null)
				{
					TreeNode parentNode = CreateTableNode(theRelation.Parent, connectionNode);
					FindDependencies(parentNode, parentNode, parentNode, theRelation.Parent);
				}
				if (theRelation.Child != null)
				{
					TreeNode childNode = CreateTableNode(theRelation.Child, connectionNode);
					FindDependencies(childNode, childNode, childNode, theRelation.Child);
				}
				if (theRelation is C1.Data.SchemaObjects.CompositeRelation)
				{
					C1.Data.SchemaObjects.CompositeRelation compositeRelation = schemaObject as C1.Data.SchemaObjects.CompositeRelation;
					if (compositeRelation.SimpleRelation != null)
					{
						TreeNode simpleRelationNode = CreateRelationNode(compositeRelation.SimpleRelation, relationNode);
						FindDependencies(simpleRelationNode, simpleRelationNode, simpleRelationNode, compositeRelation.SimpleRelation);
					}
				}
			}
			else if (schemaObject is C1.Data.SchemaObjects.DataSetDef)
			{
				C1.Data.SchemaObjects.DataSetDef dataSetDef = schemaObject as C1.Data.SchemaObjects.DataSetDef;
				for (int i = 0; i < dataSetDef.TableViews.Count; i ++) 
				{
					C1.Data.SchemaObjects.TableView tableView = dataSetDef.TableViews[i];
					if (tableView.Table != null)
					{
						TreeNode tableNode = CreateTableNode(tableView.Table, connectionNode);
						FindDependencies(tableNode, tableNode, tableNode, tableView.Table);
					}
				}
				for (int i = 0; i < dataSetDef.ViewRelations.Count; i ++) 
				{
					C1.Data.SchemaObjects.ViewRelation viewRelation = dataSetDef.ViewRelations[i];
					if (viewRelation.Relation != null)
					{
						TreeNode newRelationNode = CreateRelationNode(viewRelation.Relation, relationNode);
						FindDependencies(newRelationNode, newRelationNode, newRelationNode, viewRelation.Relation);
					}
				}
			}
			else if (schemaObject is C1.Data.SchemaObjects.TableViewField)
			{
				// Shows the table that owns the mapped field, then the field; a composite field's
				// own underlying field nests one level further. A TableField that is neither
				// composite nor DbTableField gets only the table node.
				C1.Data.SchemaObjects.TableViewField tableViewField = schemaObject as C1.Data.SchemaObjects.TableViewField;
				if (tableViewField.TableField != null)
				{
					C1.Data.SchemaObjects.TableField tableField = tableViewField.TableField;
					TreeNode tableNode = CreateTableNode(tableField.Table, connectionNode);
					if (tableField is C1.Data.SchemaObjects.CompositeTableField) 
					{
						C1.Data.SchemaObjects.CompositeTableField compositeTableField = (C1.Data.SchemaObjects.CompositeTableField)tableField;
						TreeNode fieldNode = CreateFieldNode(compositeTableField, tableNode);
						if (compositeTableField.TableViewField != null && compositeTableField.TableViewField.TableField != null)
							CreateFieldNode(compositeTableField.TableViewField.TableField, fieldNode);
					}
					else if (tableField is C1.Data.SchemaObjects.DbTableField)
					{
						CreateFieldNode(tableField, tableNode);
					}
				}
			}
			else if (schemaObject is C1.Data.SchemaObjects.CompositeTableField)
			{
				C1.Data.SchemaObjects.CompositeTableField compositeTableField = schemaObject as C1.Data.SchemaObjects.CompositeTableField;
				// A composite field depends directly on the table and field behind its view field;
				// nothing is added if either link is null.
				if (compositeTableField.TableViewField != null && compositeTableField.TableViewField.TableField != null)
				{
					TreeNode tableNode = CreateTableNode(compositeTableField.TableViewField.TableField.Table, connectionNode);
					CreateFieldNode(compositeTableField.TableViewField.TableField, tableNode);
				}
			}
		}

		/// <summary>
		/// Setting this rebuilds both trees and picks the visible tab. The value must be non-null,
		/// because its ToString and GetType feed the label.
		/// </summary>
		internal object SchemaObject
		{
			get
			{
				return schemaObject;
			}
			set
			{
				schemaObject = value;
				labelObj.Text = "";
				treeView1.Nodes.Clear();
				treeView2.Nodes.Clear();
				// Uses the main form's image list so that the icon indexes from Consts resolve to
				// images.
				treeView1.ImageList = MainForm.Instance.tabImages;
				treeView2.ImageList = MainForm.Instance.tabImages;
				// Three category roots are added to each tree before filling; any that stay empty
				// are removed afterwards.
				TreeNode dependenciesNode = treeView1.Nodes.Add(Consts.strTables);
				dependenciesNode.ImageIndex = Consts.imgDependencies;
				dependenciesNode.SelectedImageIndex = Consts.imgDependencies;
				TreeNode relationNode = treeView1.Nodes.Add(Consts.strRelations);
				relationNode.ImageIndex = Consts.imgRelation;
				relationNode.SelectedImageIndex = Consts.imgRelation;
				TreeNode connectionNode = treeView1.Nodes.Add(Consts.strConnections);
				connectionNode.ImageIndex = Consts.imgConnection;
				connectionNode.SelectedImageIndex = Consts.imgConnection;
				TreeNode dependenceNode = treeView2.Nodes.Add(Consts.strTables);
				dependenceNode.ImageIndex = Consts.imgDependencies;
				dependenceNode.SelectedImageIndex = Consts.imgDependencies;
				TreeNode relationNode2 = treeView2.Nodes.Add(Consts.strRelations);
				relationNode2.ImageIndex = Consts.imgRelation;
				relationNode2.SelectedImageIndex = Consts.imgRelation;
				TreeNode dataSetDefNode = treeView2.Nodes.Add(Consts.strDataSetDefs);
				dataSetDefNode.ImageIndex = Consts.imgDataSetDef;
				dataSetDefNode.SelectedImageIndex = Consts.imgDataSetDef;
				this.labelObj.Text = schemaObject.ToString() + " (" + schemaObject.GetType().Name + ")";
				FindDependents(dependenceNode, relationNode2, dataSetDefNode, schemaObject);
				FindDependencies(dependenciesNode, relationNode, connectionNode, schemaObject);
				// Removes category roots that received no children and expands the rest. i
				// advances only when a node stays, because Remove shifts later nodes down by one.
				// With roots Tables(0), Relations(2), Connections(0): Tables is removed at i=0,
				// Relations moves to 0 and is expanded, then Connections is removed at i=1,
				// leaving one root.
				int i = 0;
				while (i < treeView1.Nodes.Count)
				{
					if (treeView1.Nodes[i].Nodes.Count == 0)
						treeView1.Nodes[i].Remove();
					else
					{
						treeView1.Nodes[i].Expand();
						i++;
					}
				}
				i = 0;
				while (i < treeView2.Nodes.Count)
				{
					if (treeView2.Nodes[i].Nodes.Count == 0)
						treeView2.Nodes[i].Remove();
					else
					{
						treeView2.Nodes[i].Expand();
						i++;
					}
				}

				// When the object depends on nothing, the Dependents tab is shown instead of an
				// empty first tab.
				if (treeView1.Nodes.Count == 0)
					this.tabControl.SelectedIndex = 1;
			}
		}
	}

	/// <summary>
	/// Wraps a toolbox button index; the three static instances hold indexes 0, 1 and 2. No Equals
	/// override is present, so instances compare by reference, and a comparison with a static field
	/// matches only that same instance, not a new one with an equal index.
	/// </summary>
	public class DiagramToolboxSelection
	{
		public DiagramToolboxSelection(int btnIndex)
		{
			this.btnIndex = btnIndex;
		}

		public int Index { get { return btnIndex; } }

		/// <summary>
		/// The -1 initializer never survives construction, because the constructor body runs after
		/// field initializers and overwrites it.
		/// </summary>
		private int btnIndex = -1;

		public static readonly DiagramToolboxSelection Pointer = new DiagramToolboxSelection(0);
		public static readonly DiagramToolboxSelection Table = new DiagramToolboxSelection(1);
		public static readonly DiagramToolboxSelection Relation = new DiagramToolboxSelection(2);
	}
}
