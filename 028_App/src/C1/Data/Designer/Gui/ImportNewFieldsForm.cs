/*
 * Runs a three-page wizard that adds to the designer's schema the database tables, fields and
 * relations the schema does not yet hold. The welcome page picks a connection and what to import.
 * ProcessSelectedDatabase opens a SchemaImporter on that connection. CollectFields and
 * CollectRelations fill the left trees of the two ImportNewObjectsCtrl pages with candidates.
 * ImportFieldsToSchema turns whatever was moved to the right trees into DbTable, DbTableField and
 * SimpleRelation objects. buttonOK_Click and buttonBack_Click switch pages by toggling visibility
 * and docking; _connection and _schemaImporter are set on leaving the welcome page and every later
 * step depends on them.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using C1.Util.Localization;
using C1.Data;
using C1.Data.SchemaObjects;
using C1.Data.Design;
using C1.Data.Designer.Common;

namespace C1.Data.Designer.Gui
{
	public class ImportNewFieldsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelForm;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonBack;

		/// <summary>
		/// Welcome page. It holds the connection combo, the table type list and the fields and
		/// relations check boxes that decide which later pages are shown.
		/// </summary>
		private ImportWelcomeScreenCtrl importWelcomeScreenCtrl1;
		/// <summary>
		/// Page listing missing fields. Its right tree is what ImportFieldsToSchema imports and
		/// what CollectRelations treats as selected.
		/// </summary>
		private ImportNewObjectsCtrl importFieldsControl;
		/// <summary>
		/// Page listing candidate relations. Only its right tree is turned into SimpleRelation
		/// objects.
		/// </summary>
		private ImportNewObjectsCtrl importRelationsControl;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Created anew on each pass through the welcome page. Its InternalDataSet and
		/// ImportedRelations feed both collection steps.
		/// </summary>
		private SchemaImporter _schemaImporter;
		/// <summary>
		/// Connection chosen on the welcome page. It keeps its previous value if the combo's
		/// selection is not a Connection.
		/// </summary>
		private Connection _connection;

		/// <summary>
		/// Names of the new tables (DataTable-tagged nodes) selected on the fields page.
		/// CollectRelations rebuilds it so relations to tables not yet in the schema can still be
		/// offered.
		/// </summary>
		private StringCollection _existingTables = new StringCollection();

		public ImportNewFieldsForm()
		{
			InitializeComponent();
			ResourceLocalizer.LocalizeControl(this, components);

			if (!DesignMode)
			{
				this.importWelcomeScreenCtrl1.Dock = DockStyle.Fill;

				this.importFieldsControl.Visible = false;
				this.importRelationsControl.Visible = false;

				// All four trees share the main form's tab image list, so the Consts image indexes
				// given to nodes refer to that list.
				this.importFieldsControl.LeftView.ImageList = this.importFieldsControl.RightView.ImageList = MainForm.Instance.tabImages;
				this.importRelationsControl.LeftView.ImageList = this.importRelationsControl.RightView.ImageList = MainForm.Instance.tabImages;

				// Relation nodes have no children, so tree lines are hidden and clicks select the
				// whole row.
				this.importRelationsControl.LeftView.ShowLines = this.importRelationsControl.RightView.ShowLines = false;
				this.importRelationsControl.LeftView.FullRowSelect = this.importRelationsControl.RightView.FullRowSelect = true;

				// default options
				this.importWelcomeScreenCtrl1.tableObjectList.SetItemCheckState(0, System.Windows.Forms.CheckState.Checked);

				// fill combobox with available connections
				for (int i = 0; i < MainForm.SchemaInfo.Connections.Count; i++)
				{
					this.importWelcomeScreenCtrl1.connectionCombo.Items.Add(MainForm.SchemaInfo.Connections[i]);
				}
				// Preselecting the first entry lets Next proceed at once. With no connections the
				// index stays -1 and buttonOK_Click shows a warning instead.
				if (MainForm.SchemaInfo.Connections.Count > 0)
				{
					this.importWelcomeScreenCtrl1.connectionCombo.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The three page controls are stacked in panelForm. Only one of them is visible and docked
		/// to fill at a time, and the click handlers do the switching.
		/// </summary>
		void InitializeComponent()
		{
			this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelForm = new System.Windows.Forms.Panel();
            this.importRelationsControl = new C1.Data.Designer.Gui.ImportNewObjectsCtrl();
            this.importFieldsControl = new C1.Data.Designer.Gui.ImportNewObjectsCtrl();
            this.importWelcomeScreenCtrl1 = new C1.Data.Designer.Gui.ImportWelcomeScreenCtrl();
            this.panelButtons.SuspendLayout();
            this.panelForm.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.buttonBack,
            this.buttonCancel,
            this.buttonOK});
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 333);
            this.panelButtons.Name = "panel2";
            this.panelButtons.Size = new System.Drawing.Size(554, 40);
            this.panelButtons.TabIndex = 1;
            // 
            // buttonBack
            // 
            this.buttonBack.Enabled = false;
            this.buttonBack.Location = new System.Drawing.Point(304, 8);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.TabIndex = 0;
            this.buttonBack.Text = "< Back";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(464, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(384, 8);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "Next >";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panelForm
            // 
            this.panelForm.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelForm.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.importRelationsControl,
            this.importFieldsControl,
            this.importWelcomeScreenCtrl1});
            this.panelForm.Name = "panel1";
            this.panelForm.Size = new System.Drawing.Size(554, 330);
            this.panelForm.TabIndex = 0;
            // 
            // importRelationsControl
            // 
            this.importRelationsControl.AvailableObjectsText = "&Available relations:";
            this.importRelationsControl.BottomText = "Press Finish to insert selected objects to the schema. Press Cancel to exit.";
            this.importRelationsControl.Location = new System.Drawing.Point(336, 24);
            this.importRelationsControl.Name = "importRelationsControl";
            this.importRelationsControl.SelectedObjectsText = "&Selected relations:";
            this.importRelationsControl.Size = new System.Drawing.Size(160, 264);
            this.importRelationsControl.TabIndex = 2;
            // 
            // importFieldsControl
            // 
            this.importFieldsControl.AvailableObjectsText = "&Available tables and fields:";
            this.importFieldsControl.BottomText = "Press Next when you have selected all necessary tables and fields. Press Cancel t" +
                "o exit.";
            this.importFieldsControl.Location = new System.Drawing.Point(160, 24);
            this.importFieldsControl.Name = "importFieldsControl";
            this.importFieldsControl.SelectedObjectsText = "&Selected tables and fields:";
            this.importFieldsControl.Size = new System.Drawing.Size(136, 264);
            this.importFieldsControl.TabIndex = 1;
            this.importFieldsControl.CustomOptionCheckedChanged += new System.EventHandler(this.importFieldsControl_CustomOptionCheckedChanged);
            // 
            // importWelcomeScreenCtrl1
            // 
            this.importWelcomeScreenCtrl1.Location = new System.Drawing.Point(16, 8);
            this.importWelcomeScreenCtrl1.Name = "importWelcomeScreenCtrl1";
            this.importWelcomeScreenCtrl1.Size = new System.Drawing.Size(104, 280);
            this.importWelcomeScreenCtrl1.TabIndex = 0;
            // 
            // ImportNewFieldsForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(554, 373);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panelForm,
            this.panelButtons});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportNewFieldsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add absent database objects";
            this.panelButtons.ResumeLayout(false);
            this.panelForm.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Opens the schema importer for the chosen connection. Every tree and the selected-table
		/// list are cleared first, so results from an earlier connection cannot mix with the new
		/// one. Throws for an unknown connection type, and buttonOK_Click shows that message.
		/// Returns without opening anything when no Connection was ever picked.
		/// </summary>
		private void ProcessSelectedDatabase()
		{
			if (this.importWelcomeScreenCtrl1.connectionCombo.SelectedItem is Connection)
			{
				_connection = (Connection)this.importWelcomeScreenCtrl1.connectionCombo.SelectedItem;
			}

			if (_connection == null)
				return;

			if (_connection.ConnectionType == ConnectionTypeEnum.Unknown)
			{
				throw new Exception(Consts.unknownConnectionType);
			}

			this.importFieldsControl.LeftView.Nodes.Clear();
			this.importFieldsControl.RightView.Nodes.Clear();
			this.importRelationsControl.LeftView.Nodes.Clear();
			this.importRelationsControl.RightView.Nodes.Clear();

			_existingTables.Clear();

			_schemaImporter = new SchemaImporter(MainForm.SchemaInfo, _connection.ConnectionType);
			_schemaImporter.Connection = _connection;
			// Copies the checked table types from the welcome page into the importer before Open
			// reads the database.
			_schemaImporter.AvailableTableTypes.SyncCheckedState(this.importWelcomeScreenCtrl1.tableObjectList);
			_schemaImporter.Open(_connection.ConnectionString);

			// Only the fields page offers the schema-tables-only option.
			importRelationsControl.checkCustomOption.Visible = false;
			importFieldsControl.checkCustomOption.Visible = true;
		}

		/// <summary>
		/// Rebuilds the fields page. It adds one node per database table that still has columns
		/// missing from the schema, then one node per query-based schema table whose result set has
		/// columns missing from its fields. Tables with nothing missing get no node. The right tree
		/// is cleared too, so anything already selected is dropped whenever the option check box
		/// changes.
		/// </summary>
		private void CollectFields()
		{
			if (_connection == null || _schemaImporter == null)
				return;

			// With the option checked this is false, and tables not yet in the schema are skipped
			// below. When the option is unchecked, those tables appear tagged with their DataTable
			// so that ImportFieldsToSchema creates them.
			bool ignoreExistingTables = !importFieldsControl.checkCustomOption.Checked;

			Schema schema = MainForm.SchemaInfo;
			this.importFieldsControl.LeftView.Nodes.Clear();
			this.importFieldsControl.RightView.Nodes.Clear();

			ArrayList relatedTables = new ArrayList();
			// Gathers the schema tables on this connection that carry select command text. The
			// IndexOf test keeps each table to a single entry.
			for (int j = 0; j < schema.Tables.Count; j++)
			{
				if (schema.Tables[j] is DbTable)
				{
					DbTable dbTable = (DbTable)schema.Tables[j];
					if (dbTable.Connection == _connection && dbTable.SelectCommandText.Length != 0 && relatedTables.IndexOf(dbTable) == -1)
					{
						relatedTables.Add(dbTable);
					}
				}
			}

			for (int i = 0; i < _schemaImporter.InternalDataSet.Tables.Count; i++)
			{
				DataTable internalTable = _schemaImporter.InternalDataSet.Tables[i];

				string tableName = internalTable.TableName;
				string realName = internalTable.TableName;

				// tableName is the name used to find the schema table; realName is only the node
				// caption.
				if (internalTable.ExtendedProperties.Contains("DbTableName"))
				{
					tableName = (string)internalTable.ExtendedProperties["DbTableName"];
				}
				if (internalTable.ExtendedProperties.Contains("PublishedName"))
				{
					realName = (string)internalTable.ExtendedProperties["PublishedName"];
				}

                DbTable dbTable = C1DataSchemaManager.GetDBTable(_connection, tableName);

				if (dbTable == null && ignoreExistingTables == false)
					continue;

				TreeNode nodeTable = new TreeNode(realName);
				// The tag decides what the import does: a DbTable gets fields added to it, while a
				// DataTable becomes a new table.
				nodeTable.Tag = (dbTable != null) ? (object)dbTable : (object)internalTable;
				nodeTable.ImageIndex = nodeTable.SelectedImageIndex = Consts.ImageIndexTable;

				for (int j = 0; j < internalTable.Columns.Count; j++)
				{
					DataColumn internalField = internalTable.Columns[j];

                    // Only columns with no matching field on the schema table are offered, and
                    // each field node is tagged with its DataColumn.
                    if (C1DataSchemaManager.GetDBTableField(dbTable, internalField.ColumnName) == null)
					{
						TreeNode nodeField = nodeTable.Nodes.Add(internalField.ColumnName);
						nodeField.Tag = internalField;
						nodeField.ImageIndex = nodeField.SelectedImageIndex = Consts.ImageIndexColumn;
					}
				}

				if (nodeTable.Nodes.Count > 0)
				{
					importFieldsControl.LeftView.Nodes.Add(nodeTable);
				}
			}

			for (int i = 0; i < relatedTables.Count; i++)
			{
				DbTable dbTable = (DbTable)relatedTables[i];

				TreeNode nodeTable = new TreeNode(dbTable.Name + Consts.resultSetLabel);
				nodeTable.Tag = dbTable;
				nodeTable.ImageIndex = nodeTable.SelectedImageIndex = Consts.ImageIndexTableQuery;

				// try to retrieve fields
				DataTable schemaTbl = SchemaImporter.GetCommandSchemaTable(dbTable, null, CommandTypeEnum.Text);
				if (schemaTbl != null)
				{
					for (int j = 0; j < schemaTbl.Rows.Count; j++)
					{
						string fieldName = (string)schemaTbl.Rows[j]["ColumnName"];
						bool isFieldPresent = false;

						for (int k = 0; k < dbTable.Fields.Count; k++)
						{
							DbTableField field = (DbTableField)dbTable.Fields[k];
							if (string.Compare(field.DbFieldName, fieldName, true, CultureInfo.InvariantCulture) == 0)
							{
								isFieldPresent = true;
								break;
							}
						}

						if (isFieldPresent == false)
						{
							TreeNode node = nodeTable.Nodes.Add(fieldName);
							// Query columns are tagged with their schema row, which
							// ImportFieldsToSchema passes to the DataRow overload.
							node.Tag = schemaTbl.Rows[j];
							node.ImageIndex = node.SelectedImageIndex = Consts.ImageIndexColumn;
						}
					}
				}
				if (nodeTable.Nodes.Count > 0)
				{
					importFieldsControl.LeftView.Nodes.Add(nodeTable);
				}
			}
		}

		/// <summary>
		/// Rebuilds the relations page from the importer's relations. A relation is kept only when
		/// each of its tables is either in the schema for this connection or selected as a new
		/// table on the fields page. It must also not already be present with the same columns. The
		/// right tree is cleared, so relations picked earlier must be picked again.
		/// </summary>
		private void CollectRelations()
		{
			if (_connection == null || _schemaImporter == null)
				return;

			Schema schema = MainForm.SchemaInfo;

			_existingTables.Clear();

			this.importRelationsControl.LeftView.Nodes.Clear();
			this.importRelationsControl.RightView.Nodes.Clear();

			// fill collection of tables selected for import
			for (int i = 0; i < this.importFieldsControl.RightView.Nodes.Count; i++)
			{
				TreeNode tableNode = this.importFieldsControl.RightView.Nodes[i];
				if (tableNode.Tag is DataTable)
				{
					_existingTables.Add(((DataTable)tableNode.Tag).TableName);
				}
			}

			// fill tree view of available relations
			foreach (SchemaImporter.RelationInfo rItem in _schemaImporter.ImportedRelations.Values)
			{
				// childObj is the schema table for rItem.parentTableName, and parentObj is the one
				// for childTableName. The rest of this method keeps that same pairing.
				DbTable childObj = C1DataSchemaManager.GetDBTable(_connection, rItem.parentTableName);
				DbTable parentObj = C1DataSchemaManager.GetDBTable(_connection, rItem.childTableName);

				// For example, a parent table in the schema with a child table neither there nor
				// selected as new causes the relation to be skipped.
				if (childObj == null && _existingTables.IndexOf(rItem.parentTableName) == -1 ||
					parentObj == null && _existingTables.IndexOf(rItem.childTableName) == -1)
				{
					continue;
				}

				// Both tables are already in the schema. The relation is offered only if no equal
				// relation exists and every key column can be resolved.
				if (childObj != null && parentObj != null)
				{
					// searching in existing relations
					bool relationExists = false;
					for (int i = 0; i < schema.Relations.Count; i++)
					{
						bool startCheck = false;
						// An existing relation matches when its tables match and, for a
						// SimpleRelation, every column pair k is found among its joins, ignoring
						// case. A relation with the same tables that is not a SimpleRelation also
						// counts as a match.
						if (schema.Relations[i].Parent == childObj &&
							schema.Relations[i].Child == parentObj)
						{
							startCheck = true;

							if (schema.Relations[i] is SimpleRelation)
							{
								SimpleRelation rel = (SimpleRelation)schema.Relations[i];                            
								for (int k = 0; k < rItem.childColumnNames.Count; k++)
								{
									bool isFieldPresent = false;

									for (int j = 0; j < rel.Joins.Count; j++)
									{
										JoinCondition joinItem = rel.Joins[j];
										if (joinItem.ParentField is DbTableField && joinItem.ChildField is DbTableField)
										{
											DbTableField parentTableField = (DbTableField)joinItem.ParentField;
											DbTableField childTableField = (DbTableField)joinItem.ChildField;

											if (string.Compare(parentTableField.DbFieldName, rItem.parentColumnNames[k], true, CultureInfo.InvariantCulture) == 0 &&
												string.Compare(childTableField.DbFieldName, rItem.childColumnNames[k], true, CultureInfo.InvariantCulture) == 0)
											{
												isFieldPresent = true;
											}
										}
									}
									if (isFieldPresent == false)
									{
										startCheck = false;
										break;
									}
								}
							}
						}
						if (startCheck)
						{
							relationExists = true;
							break;
						}
					}
					// Every key column must exist on its table or be selected for import, or the
					// joins could not be built.
					for (int k = 0; k < rItem.childColumnNames.Count && relationExists == false; k++)
					{
						// relationExists doubles as a skip flag here, and the loop stops at the
						// first key column that cannot be resolved.
						if (!IsRelationFieldAvailable(childObj, (string)rItem.parentColumnNames[k]) ||
							!IsRelationFieldAvailable(parentObj, (string)rItem.childColumnNames[k]))
						{
							relationExists = true;
						}
					}
					if (relationExists == false)
					{
						TreeNode relNode = this.importRelationsControl.LeftView.Nodes.Add(rItem.parentTableName + " - " + rItem.childTableName);
						relNode.ImageIndex = relNode.SelectedImageIndex = Consts.ImageIndexRelations;
						relNode.Tag = rItem;
					}
				}
				else
				{
					// At least one table is new. Every key column on each new side must have been
					// moved to the right tree under that table's node; the side already in the
					// schema is not checked on this path.
					bool areFieldsExists = true;

					// primary key
					if (childObj == null)
					{
						TreeNode tblNode = null;

						for (int i = 0; i < importFieldsControl.RightView.Nodes.Count; i++)
						{
							if (importFieldsControl.RightView.Nodes[i].Tag is DataTable)
							{
								DataTable table = (DataTable)importFieldsControl.RightView.Nodes[i].Tag;

								if (string.Compare(table.TableName, rItem.parentTableName, true, CultureInfo.InvariantCulture) == 0)
								{
									tblNode = importFieldsControl.RightView.Nodes[i];
									break;
								}
							}
						}

						// The new table was not selected on the fields page, so the relation is
						// skipped.
						if (tblNode == null)
							continue;

						for (int i = 0; i < rItem.parentColumnNames.Count; i++)
						{
							bool isFieldPresent = false;
							for (int j = 0; j < tblNode.Nodes.Count; j++)
							{
								if (tblNode.Nodes[j].Tag is DataColumn)
								{
									DataColumn col = (DataColumn)tblNode.Nodes[j].Tag;

									if (string.Compare(col.ColumnName, rItem.parentColumnNames[i], true, CultureInfo.InvariantCulture) == 0)
									{
										isFieldPresent = true;
										break;
									}
								}
							}
							if (isFieldPresent == false)
							{
								areFieldsExists = false;
								break;
							}
						}
					}

					if (areFieldsExists)
					{
						// referenced key
						if (parentObj == null)
						{
							TreeNode tblNode = null;

							for (int i = 0; i < importFieldsControl.RightView.Nodes.Count; i++)
							{
								if (importFieldsControl.RightView.Nodes[i].Tag is DataTable)
								{
									DataTable table = (DataTable)importFieldsControl.RightView.Nodes[i].Tag;

									if (string.Compare(table.TableName, rItem.childTableName, true, CultureInfo.InvariantCulture) == 0)
									{
										tblNode = importFieldsControl.RightView.Nodes[i];
										break;
									}
								}
							}

							if (tblNode == null)
								continue;

							for (int i = 0; i < rItem.childColumnNames.Count; i++)
							{
								bool isFieldPresent = false;
								for (int j = 0; j < tblNode.Nodes.Count; j++)
								{
									if (tblNode.Nodes[j].Tag is DataColumn)
									{
										DataColumn col = (DataColumn)tblNode.Nodes[j].Tag;

										if (string.Compare(col.ColumnName, rItem.childColumnNames[i], true, CultureInfo.InvariantCulture) == 0)
										{
											isFieldPresent = true;
											break;
										}
									}
								}
								if (isFieldPresent == false)
								{
									areFieldsExists = false;
									break;
								}
							}
						}

						if (areFieldsExists)
						{
							TreeNode relNode = this.importRelationsControl.LeftView.Nodes.Add(rItem.parentTableName + " - " + rItem.childTableName);
							relNode.ImageIndex = relNode.SelectedImageIndex = Consts.ImageIndexRelations;
							relNode.Tag = rItem;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true when the schema table already has the field. Otherwise it returns true when
		/// the fields page's right tree holds a node tagged with this same table that has a child
		/// whose text equals fieldName, ignoring case. The tag is compared by reference, so only
		/// DbTable-tagged nodes can match.
		/// </summary>
		private bool IsRelationFieldAvailable(DbTable table, string fieldName)
		{
			if (C1DataSchemaManager.GetDBTableField(table, fieldName) != null)
				return true;
			for (int i = 0; i < importFieldsControl.RightView.Nodes.Count; i++)
			{
				TreeNode tblNode = importFieldsControl.RightView.Nodes[i];
				if (tblNode.Tag != table)
					continue;
				for (int j = 0; j < tblNode.Nodes.Count; j++)
				{
					if (string.Compare(tblNode.Nodes[j].Text, fieldName, true, CultureInfo.InvariantCulture) == 0)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Applies the selections: tables and fields from the fields page first, then relations,
		/// with designer updating switched on for the whole run. Relation endpoints and join fields
		/// are looked up by name through C1DataSchemaManager after the first loop has handled the
		/// tables.
		/// </summary>
		private void ImportFieldsToSchema()
		{
			Schema schema = MainForm.SchemaInfo;

			MainForm.SchemaDesigner.SetUpdating(true);

			// import tables
			for (int i = 0; i < this.importFieldsControl.RightView.Nodes.Count; i++)
			{
				TreeNode tableNode = this.importFieldsControl.RightView.Nodes[i];
				DbTable table = null;

				// just import needed fields to existent table
				if (tableNode.Tag is DbTable)
				{
					table = (DbTable)tableNode.Tag;
				}
				else
				{
					// create new table with specified fields
					DataTable dataTable = (DataTable)tableNode.Tag;

					table = new DbTable(schema);
					table.Connection = _connection;

					// The name comes from GetUniqueName, given the TableName plus an underscore
					// and the plain TableName. DbTableName keeps the database name from the
					// DbTableName extended property when that property is present.
					table.Name = Schema.GetUniqueName(schema.Tables, dataTable.TableName + "_", dataTable.TableName, table);

					string dbTableName = dataTable.TableName;
					if (dataTable.ExtendedProperties.Contains("DbTableName"))
					{
						dbTableName = (string)dataTable.ExtendedProperties["DbTableName"];
					}
					table.DbTableName = dbTableName;
				}

				for (int j = 0; j < tableNode.Nodes.Count; j++)
				{
					// Each child node becomes a new DbTableField of this table. Its properties
					// come from the node's column tag or schema row tag.
					DbTableField newField = new DbTableField(table);

					if (tableNode.Nodes[j].Tag is DataColumn)
					{
						// import table column
						SchemaImporter.AssignFieldProperties(newField, (DataColumn)tableNode.Nodes[j].Tag);
					}
					else if (tableNode.Nodes[j].Tag is DataRow)
					{
						// import query column
						SchemaImporter.AssignFieldProperties(newField, (DataRow)tableNode.Nodes[j].Tag);
					}

                    C1DataSchemaManager.ReassignRefFieldNames(newField);
				}
			}

			// import relations
			for (int i = 0; i < this.importRelationsControl.RightView.Nodes.Count; i++)
			{
				TreeNode nodeRelation = this.importRelationsControl.RightView.Nodes[i];
				SchemaImporter.RelationInfo rItem = (SchemaImporter.RelationInfo)nodeRelation.Tag;

				// One relation is created per node on the right tree, named through GetUniqueName
				// from the node text "parent - child".
				SimpleRelation newRelation = new SimpleRelation(schema);

				newRelation.Name = Schema.GetUniqueName(schema.Relations, nodeRelation.Text + "_", nodeRelation.Text);
                newRelation.Parent = C1DataSchemaManager.GetDBTable(_connection, rItem.parentTableName);
                newRelation.Child = C1DataSchemaManager.GetDBTable(_connection, rItem.childTableName);

				// One join is created per key column index: parentColumnNames[j] resolves on
				// Parent and childColumnNames[j] resolves on Child.
				for (int j = 0; j < rItem.childColumnNames.Count; j++)
				{
					JoinCondition joinCondition = new JoinCondition(newRelation.Joins);

                    joinCondition.ParentField = C1DataSchemaManager.GetDBTableField(newRelation.Parent, (string)rItem.parentColumnNames[j]);
                    joinCondition.ChildField = C1DataSchemaManager.GetDBTableField(newRelation.Child, (string)rItem.childColumnNames[j]);
				}

				MainForm.SchemaDesigner.UpdateRelationNode(newRelation);
			}

			MainForm.SchemaDesigner.SetUpdating(false);
		}
		
		#region Events
		/// <summary>
		/// Next/Finish handler. On the welcome page it opens the database and moves to the fields
		/// page, or to the relations page when only relations are wanted. On the fields page it
		/// either imports or moves on to relations, and on the relations page it imports. Once the
		/// button's DialogResult is OK, the modal dialog closes after this handler returns, so the
		/// import runs first.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (this.importWelcomeScreenCtrl1.Visible)
			{
				if (this.importWelcomeScreenCtrl1.connectionCombo.SelectedIndex == -1)
				{
					MessageBox.Show(Consts.noDatabaseSelected, Consts.messageBoxCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					try
					{
						MainForm.Instance.Cursor = Cursors.WaitCursor;

						ProcessSelectedDatabase();

						// Fields take precedence. With both boxes checked, the relations page
						// follows the fields page so it can see the selected tables.
						if (this.importWelcomeScreenCtrl1.checkBoxFields.Checked)
						{
							CollectFields();

							importFieldsControl.Visible = true;
							importFieldsControl.Dock = DockStyle.Fill;

							if (this.importWelcomeScreenCtrl1.checkBoxRelations.Checked == false)
							{
								buttonOK.DialogResult = DialogResult.OK;
								buttonOK.Text = Consts.finishLabel;
								importFieldsControl.BottomText = Consts.selectFieldsText;
							}
							else
							{
								importFieldsControl.BottomText = Consts.moveToRelDlgText;
							}

							importWelcomeScreenCtrl1.Visible = false;
							this.buttonBack.Enabled = true;
						}
						else if (this.importWelcomeScreenCtrl1.checkBoxRelations.Checked)
						{
							// With fields skipped, the selected-table list is empty, so only
							// relations between tables already in the schema can appear.
							CollectRelations();

							importRelationsControl.Dock = DockStyle.Fill;

							importRelationsControl.Visible = true;
							buttonOK.DialogResult = DialogResult.OK;
							buttonOK.Text = Consts.finishLabel;

							importWelcomeScreenCtrl1.Visible = false;
							this.buttonBack.Enabled = true;
						}
						else
						{
							MessageBox.Show(Consts.oneObjectCheckedOnly, Consts.messageBoxCaption,
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
					catch (Exception ex)
					{
						// Any failure while opening or reading is shown as an error. The wizard
						// then stays on the welcome page, because the page switch is only reached
						// on success.
						MessageBox.Show(ex.Message, Consts.messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					finally
					{
						MainForm.Instance.Cursor = Cursors.Default;
					}
				}
			}
			else
			{
				if (this.importFieldsControl.Visible)
				{
					if (this.importWelcomeScreenCtrl1.checkBoxRelations.Checked == false)
					{
						ImportFieldsToSchema();
					}
					else
					{
						CollectRelations();

						this.buttonOK.Text = Consts.finishLabel;
						this.buttonOK.DialogResult = DialogResult.OK;

						importRelationsControl.Dock = DockStyle.Fill;

						importRelationsControl.Visible = true;
						importFieldsControl.Visible = false;
					}
				}
				else
				{
					ImportFieldsToSchema();
				}
			}
		}
		/// <summary>
		/// Goes back one page and restores the Next caption and DialogResult.None, so the OK button
		/// no longer closes the dialog. From relations it returns to fields only when fields were
		/// chosen. Tree contents are kept, and moving forward again rebuilds them.
		/// </summary>
		private void buttonBack_Click(object sender, EventArgs e)
		{
			if (importFieldsControl.Visible)
			{
				importWelcomeScreenCtrl1.Dock = DockStyle.Fill;

				importWelcomeScreenCtrl1.Visible = true;
				importFieldsControl.Visible = false;

				this.buttonBack.Enabled = false;

				this.buttonOK.DialogResult = DialogResult.None;
				this.buttonOK.Focus();
				this.buttonOK.Text = Consts.nextButtonLabel;
			}
			else if (importRelationsControl.Visible)
			{
				if (importWelcomeScreenCtrl1.checkBoxFields.Checked)
				{
					importFieldsControl.Dock = DockStyle.Fill;
					importFieldsControl.Visible = true;
				}
				else
				{
					this.importWelcomeScreenCtrl1.Dock = DockStyle.Fill;
					this.importWelcomeScreenCtrl1.Visible = true;
					this.buttonBack.Enabled = false;
				}

				importRelationsControl.Visible = false;

				this.buttonOK.DialogResult = DialogResult.None;
				this.buttonOK.Focus();
				this.buttonOK.Text = Consts.nextButtonLabel;
			}
		}

		/// <summary>
		/// Changing the schema-tables-only option rebuilds the available fields.
		/// </summary>
		private void importFieldsControl_CustomOptionCheckedChanged(object sender, EventArgs e)
		{
			CollectFields();
		}
		#endregion
	}
}
