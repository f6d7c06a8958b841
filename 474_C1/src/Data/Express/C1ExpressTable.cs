using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Util.Licensing;
using C1.Data;
using C1.Data.SchemaObjects;
using C1.Data.Design;
using C1.Data.Express.InternalImpl;
using SchemaImporter = C1.Data.Design.SchemaImporter;
using System.Reflection;

using C1DescriptionAttribute = C1.Util.Localization.LocalizedDescriptionAttribute;
using C1CategoryAttribute = C1.Util.Localization.LocalizedCategoryAttribute;
namespace C1.Data.Express
{
    /// <summary>
    /// C1ExpressTable component (part of C1Express). Use it to specify a database entity and to retrieve data from it
    /// into an internal data structure. This component is designed to be compatible with the .NET ADO.NET DataTable in
    /// terms of programming model.
    /// </summary>
    [ToolboxBitmap(typeof(C1.Data.Express.C1ExpressTable), "C1ExpressTable.png")]
    [Designer("C1.Data.Express.Designers.C1ExpressTableComponentDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b")]
    [DesignerSerializer("C1.Data.Design.SchemaDefCodeDomSerializer, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b",
        typeof(CodeDomSerializer))]
    [LicenseProvider]

    public class C1ExpressTable : BaseDataTableSource, ISupportInitialize, IExpressTable
    {
        internal static ArrayList ActiveTables;

        private C1ExpressConnection _connection, _intConnection;
        bool _tableNameChanged;
        string _schemaTableName = "";
        C1.Data.SchemaObjects.DataAccessModeEnum _dataAccessMode;
        CommandTypeEnum _selectCommandType;
        bool _readOnly, _userReadOnly;
        bool _allowAddNew = true, _allowDelete = true;
        string _filter = "";
        string _sort = "";
        C1ExpressFieldCollection _fields;
        bool _initialized = true;
        private IDbDataAdapter _da;
        string _ctxKey = "";
        Bitmap _imgDummy = new Bitmap(1, 1);
        private FillEventHandler _beforeFill;
        private FillEventHandler _afterFill;
        private C1.Data.Express.ExpressGenerateSqlEventHandler _beforeGenerateSql;
        private C1.Data.Express.ExpressGenerateSqlEventHandler _afterGenerateSql;
        private RowUpdateEventHandler _beforeUpdateRow;
        private RowUpdateEventHandler _afterUpdateRow;
        private System.ComponentModel.IComponent _owner;

        /// <summary>
        /// Creates a new instance of the C1ExpressTable component.
        /// </summary>
        public C1ExpressTable()
        {
            LicenseDisplay.Validate(typeof(C1.Data.Express.C1ExpressTable), this);
            Init();
        }

        /// <summary>
        /// Constructor includes license context (used by preview version).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1ExpressTable(System.ComponentModel.IComponent owner, string inf)
        {
            _owner = owner;
            LicenseResult lic = LicenseDisplay.Validate(typeof(C1.Data.Express.C1ExpressTable), this, System.Reflection.Assembly.GetCallingAssembly(), inf);
            if (!lic.IsValid())
            {
                throw new System.ComponentModel.LicenseException(typeof(C1.Data.Express.C1ExpressTable));
            }
            Init();
        }

        private void Init()
        {
            // Every table starts with its own internal connection. ConnectionComponent can later
            // replace _connection, but _intConnection stays as the fallback and owner of the
            // serialized schema.
            _connection = new C1ExpressConnection(this, ExpressResources.EncodedTextTwo);
            _intConnection = _connection;

            _fields = new C1ExpressFieldCollection(this);

            base.DiagramEntityName = ExpressResources.ExpressTableElementName;

            // Registration comes before DataSet is set, because DataSet is taken from the
            // connection's data set.
            _connection.RegisterTable(this);

            DataSet = _connection.DataSet;
            DataSet.RefreshDiagramSession();
        }

        #region IExpressTable members
        string IExpressTable.InternalConnectionString => InternalConnectionString;

        ConnectionTypeEnum IExpressTable.ConnectionType => ConnectionType;

        CommandTypeEnum IExpressTable.CommandType => SelectCommandType;
        #endregion

        #region Public methods
        /// <summary>
        /// Displays the About Box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ShowAboutBox()
        {
            LicenseDisplay.ShowAboutBox(this);
        }

        /// <summary>
        /// Disposes of the component and releases all resources.
        /// </summary>
        /// <param name="disposing">A value indicating whether the object is disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A lock on the type guards the static ActiveTables list, which the
                // FullComponentName setter shares.
                lock (typeof(C1ExpressTable))
                {
                    if (ActiveTables != null && ActiveTables.Contains(this)) ActiveTables.Remove(this);
                    if (DesignMode)
                    {
                        // update references on designer views
                        if (C1ExpressView.DesignTimeViews != null)
                        {
                            foreach (C1ExpressView view in C1ExpressView.DesignTimeViews)
                            {
                                if (view.ExpressTable == this)
                                {
                                    // Views bound to this table in the designer are unbound so
                                    // they do not keep a disposed table.
                                    view.RefreshExpressTable(null);
                                }
                            }
                        }
                    }
                }
                // Only the internal connection is owned and disposed; a shared ConnectionComponent
                // is left alone.
                _intConnection.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Notifies the table that its structure has been changed.
        /// </summary>
        protected override void RefreshStructure()
        {
            // The connection's data set is refreshed before names, fields and state are rebuilt
            // from it.
            if (_connection != null)
            {
                _connection.RefreshDataSet();
            }

            RefreshTableName();
            RefreshFields();
            RefreshState();
            
            base.RefreshStructure();
        }

		/// <summary>
		/// Called to return an enumerable collection of C1Record object types representing
		/// the rows that have a specified master-detail relationship with the given row.
		/// </summary>
		protected internal override void OnGetChildRows(C1DataRow row, ref System.Collections.ArrayList list, string relationName)
		{
            if (_connection != null)
            {
                // Without a connection, the list is left unchanged.
                _connection.RaiseGetChildRows(row, ref list, relationName);
            }
		}

		/// <summary>
		/// Called to return a C1Record representing
		/// the rows that have a specified master-detail relationship with the given row.
		/// </summary>
		protected internal override C1DataRow OnGetParentRow(C1DataRow row, string relationName)
		{
            if (_connection != null)
            {
                return _connection.FindChildRow(row, relationName);
            }

            return null;
		}

		/// <summary>
		/// Gets an instance of C1.Data.CurrentRowChangedEventArgs with data for the specified change.
		/// </summary>
		protected override CurrentRowChangedEventArgs GetCurrentRowChangedEventArgs(bool forPosChanged, ListChangedType changeType, int changeRowNo, string dataMember)
		{
            string realTableName = "";
            string tblName = "";
            C1.Data.SchemaObjects.TableView tv = this.TableView;
            if (tv != null)
            {
                tblName = tv.Name;
                realTableName = tv.TableName;
            }

            return BaseDataSourceComponent.GetCurrentRowChangedEventArgs(forPosChanged, changeType, changeRowNo,
                this.CurrencyManager, realTableName,
                tblName, dataMember);
		}

        /// <summary>
        /// Deserializes schema from project resources. Called from the designer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string GetSchemaFromResources(System.Resources.ResourceManager resources, string schemaDefName, object container)
        {
            return (string)resources.GetObject(schemaDefName + ".SerializedSchemaXML");
        }
        
        /// <summary>
        /// Deserializes schema from project resources. Called from the designer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Schema GetSchemaFromResources2(System.Resources.ResourceManager resources, string schemaDefName, object container)
        {
            return (Schema)resources.GetObject(schemaDefName + ".SerializedSchema");
        }

        #region ISupportInitialize Members
        /// <summary>
        /// Begins the initialization process.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginInit()
        {
            InitBegin();
            _initialized = false;
            // Initialization is forwarded only to an owned internal connection; a shared component
            // manages its own.
            if (_connection == _intConnection)
            {
                _connection.BeginInit();
            }
        }

        /// <summary>
        /// Ends the initialization process.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndInit()
        {
            if (_connection == _intConnection)
            {
                _connection.EndInit();
            }

            InitEnd();

            // Relations are applied once, after the last table view in the schema has registered
            // its table with the connection.
            if (_connection.ExpressTablesArray.Count == Schema.DataSetDefs[0].TableViews.Count
                && !_connection.RelationsLoaded)
            {
                _connection.ApplyRelations();
            }

            _initialized = true;
            // Loading through initialization should not leave the schema marked as modified.
            ExpressConnection.Schema.IsModified = false;
        }
        #endregion

        #region Internal methods
        internal void BindCompositeTable(CompositeTable table)
        {
            // The view is refreshed before its Table reference is replaced, so the view exists and
            // is bound to the composite.
            C1ExpressServices.RefreshTableView(this, table);
            if (this.TableView.Table != table)
            {
                this.TableView.Table = table;
            }
            _schemaTableName = table.Name;

            RefreshTableName();
            RefreshFields();

            // Runs after binding, so tables still in use by the new composite are kept.
            C1ExpressServices.RemoveUnusedSchemaElements(ExpressConnection);
        }

        internal void SetDiagramEntityName(string tableName)
        {
            base.DiagramEntityName = tableName;
        }

        internal void SetSchemaTableAndEntity(string tableName, string viewName)
        {
            _schemaTableName = tableName;
            SetDiagramEntityName(viewName);
        }

        /// <summary>
        /// Rebuilds Fields from the table view. When the schema table is missing, the view's fields
        /// are cleared as well, so the two collections stay empty together.
        /// </summary>
        internal void RefreshFields()
        {
            //clear the fields now
            Fields.ClearInnerList();

            C1.Data.SchemaObjects.Table table = Schema.Tables[_schemaTableName];
            C1.Data.SchemaObjects.TableView tableview = this.TableView;
            if (table == null)
            {
                if (tableview != null) tableview.Fields.Clear();
                return;
            }

            // The view must be refreshed before its fields are enumerated below.
            C1ExpressServices.RefreshTableView(this, null);

            for (int i = 0; i < tableview.Fields.Count; i++)
            {
                // The C1ExpressField is not added here; it is expected to join Fields through its
                // constructor or through BindRefField.
                C1ExpressField designField = new C1ExpressField(this);
                designField.BindRefField(tableview.Fields[i]);
            }

            // map fields
            if (this._da != null)
            {
                C1.Data.SchemaObjects.DbTable dbTable = table as C1.Data.SchemaObjects.DbTable;
                if (dbTable != null)
                {
                    // Table mappings are refreshed on every field rebuild so the adapter matches
                    // the current columns.
                    DesignTimeHelper.UpdateAdapterTableMappings(this._da, dbTable);

                    // The adapter is attached to the schema table only at run time, so design-time
                    // edits never fill through it.
                    if (!this.DesignMode)
                    {
                        dbTable.DataAdapter = _da;
                    }
                }
            }
        }

        internal void RefreshTableName()
        {
            // A user-assigned name is kept; automatic naming applies only while _tableNameChanged
            // is false.
            if (_tableNameChanged) return;

            string separator = "_";
            string realName = "";
            if (this.IsSqlBased)
            {
                realName = "SqlTable";
            }
            else if (this.IsComposite)
            {
                realName = "CompositeTable";
            }
            else
            {
                realName = this.DbTableName;
                realName = IdentifierHelper.ToIdentifier(realName);
            }

            C1.Data.SchemaObjects.TableView tv = this.TableView;
            if (tv != null)
            {
                // Produces a name that is unique among the diagram's table views, using the base
                // name or the base name plus "_" as the prefix, and ignoring this view itself. SQL
                // and composite tables get a fixed base name; database tables get their sanitized
                // table name.
                realName = Schema.GetUniqueName(tv.Diagram.TableViews, realName + separator, realName, tv);
                ((BaseTable)tv).Name = realName;
                this.DiagramEntityName = realName;
            }
        }

        /// <summary>
        /// Pushes the cached flags into the table view. For SQL-based tables, ReadOnly is also
        /// applied to the underlying table.
        /// </summary>
        void RefreshState()
        {
            C1.Data.SchemaObjects.TableView tableview = this.TableView;
            if (tableview != null)
            {
                tableview.ReadOnly = _readOnly;
                tableview.UserReadOnly = _userReadOnly;
                if (tableview.Table != null && this.IsSqlBased)
                {
                    tableview.Table.ReadOnly = _readOnly;
                }
                tableview.AllowAddNew = _allowAddNew;
                tableview.AllowDelete = _allowDelete;
            }
        }

        /// <summary>
        /// Setting an empty command still resets the SQL table and view, but it skips field
        /// retrieval.
        /// </summary>
        private void SetCommand(string propVal)
        {
            C1.Data.SchemaObjects.DbTable table = C1ExpressServices.RefreshSqlTable(this, propVal, false);

            table.SelectCommandText = propVal;

            C1ExpressServices.RefreshTableView(this, table);

            if (propVal.Length != 0)
            {
                if (IsValidConnection && DesignMode)
                {
                    DialogResult result = DialogResult.Yes;
                    // In the designer, fields are fetched from the database only after the user
                    // confirms. A failure there shows a warning instead of throwing.
                    result = MessageBox.Show(ExpressResources.RetrieveFieldsPrompt, ExpressResources.ProductTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        try
                        {
                            C1ExpressServices.RefreshSqlTable(this, null, true);
                            C1ExpressServices.RetrieveFields(this);
                        }
                        catch
                        {
                            MessageBox.Show(ExpressResources.RetrieveFieldsFailedError, ExpressResources.ProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
                else if (!DesignMode)
                {
                    // get the backend schema, but don't touch connection details since it is now set
                    // to a table outside of composite
                    C1ExpressServices.RefreshSqlTable(this, null, true);
                    C1ExpressServices.RetrieveFields(this);
                }
            }
            RefreshTableName();
            RefreshFields();
            C1ExpressServices.RemoveUnusedSchemaElements(_connection);

            // The user's adapter command is kept in step with the text and type, so fills through
            // it use the same query.
            if (_da != null && _da.SelectCommand != null)
            {
                _da.SelectCommand.CommandText = propVal;
                _da.SelectCommand.CommandType = _selectCommandType == CommandTypeEnum.StoredProcedure ? CommandType.StoredProcedure : CommandType.Text;
            }
        }
        #endregion

        #region Events
		/// <summary>
		/// Occurs before the table is filled with data.
		/// </summary>
		[C1Category("Fill")]
		[C1Description("C1ExpressTable.BeforeFill", "Fired before the table is filled with data.")]
		public event FillEventHandler BeforeFill
		{
			add { _beforeFill += value; }
			remove { _beforeFill -= value; }
		}

		/// <summary>
		/// Occurs after the table has been filled with data.
		/// </summary>
		[C1Description("C1ExpressTable.AfterFill", "Fired after the table has been filled with data.")]
		[C1Category("Fill")]
		public event FillEventHandler AfterFill
		{
			add { _afterFill += value; }
			remove { _afterFill -= value; }
		}

		/// <summary>
		/// Occurs when errors occur in an attempt to update the database
        /// when the end user leaves a row that has been modified.
		/// </summary>
		[C1Description("C1ExpressTable.UpdateError", "Fired when errors occur in an attempt to update the database when the end user leaves a modifies row.")]
		[C1Category("ErrorHandling")]
		public event ErrorEventHandler UpdateError
		{
			add { base.UpdateErrorEventField += value; }
			remove { base.UpdateErrorEventField -= value; }
		}

		/// <summary>
		/// Occurs before generating the SQL SELECT statement for fetching table data from the database.
		/// </summary>
		[C1Category("Fill")]
		[C1Description("C1ExpressTable.BeforeGenerateSql", "Fired before generating the SQL SELECT statement for fetching table data from the database.")]
		public event C1.Data.Express.ExpressGenerateSqlEventHandler BeforeGenerateSql
		{
			add { _beforeGenerateSql += value; }
			remove { _beforeGenerateSql -= value; }
		}

		/// <summary>
		/// Occurs after generating the SQL SELECT statement for fetching table data from the database.
		/// </summary>
		[C1Category("Fill")]
		[C1Description("C1ExpressTable.AfterGenerateSql", "Fired after generating the SQL SELECT statement for fetching table data from the database.")]
		public event C1.Data.Express.ExpressGenerateSqlEventHandler AfterGenerateSql
		{
			add { _afterGenerateSql += value; }
			remove { _afterGenerateSql -= value; }
		}

		/// <summary>
		/// Occurs before modifications made to a row are commited to the database.
		/// </summary>
		[C1Description("C1ExpressTable.BeforeUpdateRow", "Fired before modifications made to a row are commited to the database.")]
		[C1Category("Update")]
		public event RowUpdateEventHandler BeforeUpdateRow
		{
			add { _beforeUpdateRow += value; }
			remove { _beforeUpdateRow -= value; }
		}

		/// <summary>
		/// Occurs after modifications made to a row are commited to the database.
		/// </summary>
		[C1Description("C1ExpressTable.AfterUpdateRow", "Fired after modifications made to a row are commited to the database.")]
		[C1Category("Update")]
		public event RowUpdateEventHandler AfterUpdateRow
		{
			add { _afterUpdateRow += value; }
			remove { _afterUpdateRow -= value; }
		}

		/// <summary>
		/// Called before filling this component.
		/// </summary>
		/// <param name="e">A FillEventArgs that contains the event data.</param>
		protected internal virtual void OnBeforeFill(FillEventArgs e)
		{
            // The schema's modified flag is saved here and restored at the end, so the field, sort
            // and filter values pushed into the table view before a fill do not mark the design as
            // changed.
            bool isMod = ExpressConnection.Schema.IsModified;

            // silently refresh fill conditions
            RefreshState();

            // refresh fill conditions
            C1.Data.SchemaObjects.TableView tv = this.TableView;
            // -1 means no fill filter was added to e.Filter by this method, either because
            // FillFilter is empty or because an identical condition for this table view was
            // already present.
            int fillFilterIndex = -1;
            if (tv != null)
            {
                tv.DataAccessMode = _dataAccessMode;
				tv.FillSort = _sort;
                fillFilterIndex = this.AppendFillFilter(e.Filter);
            }

            // pass fill event
            if (_beforeFill != null)
            {
                _beforeFill(this, e);

                // consider user changes to the filter array
                if (fillFilterIndex != -1)
                {
                    e.Filter.RemoveAt(fillFilterIndex);
                }
                fillFilterIndex = this.AppendFillFilter(e.Filter);

                // A handler may have changed FillSort, so the table view is refreshed with the
                // current value after the event.
                if (tv != null) tv.FillSort = _sort;
            }

            // restore modification state
            ExpressConnection.Schema.IsModified = isMod;

    }

		/// <summary>
		/// Returns the index at which the fill filter was appended, or -1 if nothing was added. A
		/// condition counts as a duplicate only when both the table view and the condition text
		/// match exactly; text that differs only in case or spacing is added again. Example: with 2
		/// existing conditions and no match, the filter is added at index 2 and 2 is returned.
		/// </summary>
		private int AppendFillFilter(FilterConditions filter)
		{
			// add 'fill filter' to the fill filter list (if any)
			if (_filter.Length == 0)
			{
				return -1;
			}

			// add fill filter to the special list
			C1.Data.SchemaObjects.TableView tv = this.TableView;

			int filterIndex = -1;
			bool alreadyExists = false;
			foreach (FilterCondition fc in filter)
			{
				// check if table and filter already exist
				if (fc.TableView == tv && fc.ConditionText == _filter)
				{
					// if it already exists, do not add again
					alreadyExists = true;
					break;
				}
			}

			// fill filter does not exist in array
			if (!alreadyExists)
			{
				filterIndex = filter.Count;
				filter.Add(new FilterCondition(tv, _filter));
			}

			return filterIndex;
		}

		/// <summary>
		/// Called after filling this component.
		/// </summary>
		/// <param name="e">A FillEventArgs that contains the event data.</param>
		internal void RaiseAfterFill(FillEventArgs e)
		{
			if (_afterFill!=null)
			{
				_afterFill(this, e);
			}
		}

		/// <summary>
		/// Called when errors occur in an attempt to update the database
        /// when the end user leaves the modifies row.
		/// </summary>
		internal bool RaiseUpdateError(Exception ex)
		{
			return this.OnUpdateError(ex);
		}

		/// <summary>
		/// Called before generating the SQL statement.
		/// </summary>
		/// <param name="e">A ExpressGenerateSqlEventArgs that contains the event data.</param>
		internal void RaiseBeforeGenerateSql(ExpressGenerateSqlEventArgs e)
		{
			if (_beforeGenerateSql!=null)
			{
				_beforeGenerateSql(this, e);
			}
		}

		/// <summary>
		/// Called after generating the SQL statement.
		/// </summary>
		/// <param name="e">A ExpressGenerateSqlEventArgs that contains the event data.</param>
		internal void RaiseAfterGenerateSql(ExpressGenerateSqlEventArgs e)
		{
			if (_afterGenerateSql!=null)
			{
				_afterGenerateSql(this, e);
			}
		}

        /// <summary>
        /// Called before modifications made to a row are commited to the database.
        /// </summary>
        /// <param name="e">A RowUpdateEventArgs that contains the event data.</param>
        internal void RaiseBeforeUpdateRow(RowUpdateEventArgs e)
		{
			if (_beforeUpdateRow!=null)
			{
				_beforeUpdateRow(this, e);
			}
		}

        /// <summary>
        /// Called after modifications made to a row are commited to the database.
        /// </summary>
        /// <param name="e">A RowUpdateEventArgs that contains the event data.</param>
        internal void RaiseAfterUpdateRow(RowUpdateEventArgs e)
		{
			if (_afterUpdateRow!=null)
			{
				_afterUpdateRow(this, e);
			}
		}

        /// <summary>
        /// The data set raises this event for every table. Only changes whose table name matches
        /// DbTableName, compared case-insensitively, are forwarded.
        /// </summary>
        void OnCurrentRowChanged(object sender, CurrentRowChangedEventArgs e)
        {
            if (String.Compare(e.TableName, this.DbTableName, true) == 0)
                base.OnCurrentRowChanged(e);
        }
        #endregion
        
        #region Properties
        /// <summary>
		/// Gets the <see cref="C1ExpressConnection"/> component for this table.
		/// </summary>
        [Browsable(false)]
        [C1Description("C1ExpressTable.ExpressConnection", "Gets the C1ExpressionConnection component for this table.")]
        [C1Category("Data")]
        public C1ExpressConnection ExpressConnection
        {
            get { return _connection; }
        }

        internal C1ExpressConnection InternalConnection
        {
            get { return _intConnection; }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1ExpressConnection"/> component this table is attached to.
        /// </summary>
        [C1Description("C1ExpressTable.ConnectionComponent", "Gets or sets the C1ExpressionConnection component this table is attached to.")]
        [C1Category("Data")]
        public C1ExpressConnection ConnectionComponent
        {
            get
            {
                return _connection != _intConnection ? _connection : null;
            }
            // Moving the table to another connection runs in three steps. While initialized, the
            // table and its view are first copied into the target schema. Then the table is
            // re-registered with the new connection and the data set is swapped. Finally the
            // copied view is applied to this table's view in that schema. During designer
            // deserialization (_initialized false), only the registration and the data set change.
            set
            {
                // Reassigning the current connection would unregister and re-register the table
                // and rebuild its schema, so it is skipped.
                if (_connection == value) return;
                C1.Data.SchemaObjects.Table currentTable = this.Schema.Tables[_schemaTableName];
                C1ExpressConnection oldCon = _connection;
                bool tablefound = false;
                C1.Data.SchemaObjects.TableView designView = null;
                C1.Data.SchemaObjects.Table designTable = null;
                C1.Data.SchemaObjects.Schema schemaTo = null;
                // A null value means falling back to the internal connection, which is imported
                // with the OleDb connection type.
                ConnectionTypeEnum ctype = value == null ? ConnectionTypeEnum.OleDb : value.ConnectionType;
                if (_initialized)
                {
                    // synchronize with new connection
                    schemaTo = value == null ? _intConnection.Schema : value.Schema;

                    // retrieve schema from where the component is being moved to
                    SchemaImporter importer = new SchemaImporter(schemaTo, ctype);
                    ArrayList alTables = new ArrayList();

                    // 1) refresh table component

                    if (currentTable is DbTable)
                    {
                        // SQL-based tables have no database table to re-import, so they are copied
                        // as they are. A null target also copies, because the internal connection
                        // has no connection string to import from.
                        if (value != null && !IsSqlBased)
                        {
                            alTables.Add(currentTable.Name);
                            importer.Open(value.ConnectionString, false, alTables);

                            // copy table and calculated columns
                            designTable = C1ExpressServices.RefreshSimpleTable(schemaTo, importer, _schemaTableName, this.TableView);
                        }
                        else
                        {
                            designTable = C1ExpressServices.CopyTable(currentTable, schemaTo);
                        }
                        tablefound = (designTable != null);
                    }
                    else if (currentTable is CompositeTable)
                    {
                        CompositeTable composite = currentTable as CompositeTable;

                        // A composite counts as found only if every member table view's table can
                        // be imported from the new connection. A single failure clears everything
                        // below.
                        tablefound = true;
                        if (value != null)
                        {
                            for (int i = 0; i < composite.CompositeTableDef.TableViews.Count; i++)
                            {
                                alTables.Add(composite.CompositeTableDef.TableViews[i].Name);
                            }

                            importer.Open(value.ConnectionString, false, alTables);

                            for (int i = 0; i < composite.CompositeTableDef.TableViews.Count; i++)
                            {
                                C1.Data.SchemaObjects.Table tableFrom = null;
                                string tableName = composite.CompositeTableDef.TableViews[i].Table.Name;
                                tableFrom = C1ExpressServices.RefreshSimpleTable(schemaTo, importer, tableName, composite.CompositeTableDef.TableViews[i]);
                                if (tableFrom == null)
                                {
                                    tablefound = false;
                                    break;
                                }
                            }

                            if (tablefound)
                            {
                                designTable = C1ExpressServices.CopyTable(currentTable, schemaTo);
                            }
                        }
                        else
                        {
                            designTable = C1ExpressServices.CopyTable(currentTable, schemaTo);
                        }
                    }

                    // 2) refresh table view
                    if (tablefound)
                    {
                        // designView is a temporary holder created in the target schema's first
                        // data set definition. It is removed again further down, once its contents
                        // have been copied to the real view.
                        designView = new C1.Data.SchemaObjects.TableView(schemaTo.DataSetDefs[0], null);
                        C1ExpressServices.CopyTableView(this.TableView, designView, designTable);
                    }
                }

                if (_connection != null)
                {
                    _connection.UnregisterTable(this);
                }
                // Setting null always restores the internal connection, so _connection is never
                // null after this.
                _connection = value;
                if (_connection == null)
                {
                    _connection = _intConnection;
                }

                if (_connection != null)
                {
                    _connection.RegisterTable(this);
                }

                // DataSet must follow the connection before TableView is read below, because
                // TableView resolves through the schema of the current connection.
                DataSet = _connection.DataSet;

                if (tablefound)
                {
                    // 3) refresh table and table view (target)
                    C1.Data.SchemaObjects.TableView targetView = this.TableView;
                    if (currentTable is DbTable)
                    {
                        C1ExpressServices.CopyTableView(designView, targetView);
                    }
                    else
                    {
                        C1ExpressServices.CopyTableView(designView, targetView);
                        this.BindCompositeTable((CompositeTable)designTable);
                    }

                    // Removes the temporary view so it does not stay in the target diagram.
                    int viewIndex = schemaTo.DataSetDefs[0].TableViews.IndexOf(designView);
                    if (viewIndex > -1)
                    {
                        designView.Diagram.TableViews.RemoveAt(viewIndex);
                    }

                    if (designTable != null)
                    {
                        _schemaTableName = designTable.Name;
                    }
                    RefreshFields();
                }
                else if (_initialized)
                {
                    // remove everything
                    this.TableView.Fields.Clear();
                    this.Fields.Clear();
                    _schemaTableName = "";
                }

                // The old connection's schema may now hold tables that only this component used;
                // they are pruned here.
                if (_initialized)
                {
                    C1ExpressServices.RemoveUnusedSchemaElements(oldCon);
                }
            }
        }

        /// <summary>
		/// Gets or sets the name of the table as it appears to data bound controls.
		/// </summary>
        [C1Description("C1ExpressTable.TableName", "Gets or sets the name of the table as it appears to data bound controls.")]
        [C1Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TableName
        {
            get
            {
                // The name is reported only when a table view exists or the name was set
                // explicitly; otherwise it is empty.
                if (this.TableView != null || _tableNameChanged)
                    return this.DiagramEntityName;
                else
                    return "";
            }
            set
            {
                // unique name?
                string uniqueName = Schema.GetUniqueName(Schema.DataSetDefs[0].TableViews,
                    value + "_", value, this.TableView);
                // The uniqueness check is skipped while initializing, so deserialized names are
                // accepted as they are.
                if (uniqueName != value && this._initialized)
                {
                    throw new Exception(ExpressResources.TableNameNotUniqueError);
                }

                // In design mode, an empty name for a table that has a database table name resets
                // the table to its automatic name. In every other case an empty name throws.
                if (value.Trim().Length == 0)
                {
                    if (DesignMode && this.DbTableName.Length != 0)
                    {
                        _tableNameChanged = false;
                        this.RefreshTableName();
                        return;
                    }
                    else
                    {
                        throw new Exception(ExpressResources.EmptyTableNameError);
                    }
                }

                // Once set, RefreshTableName no longer overrides the name with a generated one.
                _tableNameChanged = true;
                this.TableView.Name = value;
                this.DiagramEntityName = value;
            }
        }

        /// <summary>
        /// Gets or sets the object that owns the component.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.ComponentModel.IComponent Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }
        /// <summary>
        /// Gets or sets the full path of the component.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string FullComponentName
        {
            get
            {
                if (DesignMode && Site != null)
                {
                    string formName = "";
                    IDesignerHost host = this.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (host != null)
                    {
                        IContainer container = host.Container;
                        if (container != null)
                        {
                            for (int i = 0; i < container.Components.Count; i++)
                            {
                                IComponent comp = container.Components[i];
                                // The first Form component with a site provides the prefix, for
                                // example "Form1.c1ExpressTable1".
                                if (comp is Form && comp.Site != null)
                                {
                                    formName = comp.Site.Name; 
                                    break;
                                }
                            }
                        }
                    }

                    string compName = Site.Name;
                    if (formName.Length != 0) compName = formName + "." + compName;

                    return compName;
                }
                else
                {
                    return _ctxKey;
                }
            }
            set
            {
                _ctxKey = value;
                lock (typeof(C1ExpressTable))
                {
                    // Setting the full name registers the table in the static list; Dispose
                    // removes it again.
                    if (ActiveTables == null) ActiveTables = new ArrayList();
                    if (!ActiveTables.Contains(this)) ActiveTables.Add(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="C1.Data.SchemaObjects.DataAccessModeEnum"/> value specifying static (everything 
        /// fetch into memory) or virtual (fetch by segments, for a large data set) mode of operation.
        /// </summary>
        [C1Description("C1ExpressTable.DataAccessMode", "Gets or sets a DataAccessModeEnum value specifying static (everything fetch into memory) or virtual (fetch by segments, for a large data set) mode of operation.")]
        [DefaultValue(C1.Data.SchemaObjects.DataAccessModeEnum.Static)]
        [C1Category("Data")]
        public C1.Data.SchemaObjects.DataAccessModeEnum DataAccessMode
        {
            get { return _dataAccessMode; }
            set
            {
                _dataAccessMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether changes to the rows of this table are allowed.
        /// </summary>
        [C1Description("C1ExpressTable.ReadOnly", "Gets or sets a value indicating whether changes to the rows of this table are allowed.")]
        [C1Category("Data")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
                // In design mode only the cached flag changes. RefreshState applies it to the view
                // before a fill.
                if (!this.DesignMode)
                {
                    C1.Data.SchemaObjects.TableView view = this.TableView;
                    if (view != null)
                    {
                        view.ReadOnly = _readOnly;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether changes to the rows of this table using bound controls are allowed.
        /// </summary>
        [C1Description("C1ExpressTable.UserReadOnly", "Gets or sets a value indicating whether changes to the rows of this table using bound controls are allowed.")]
        [C1Category("Data")]
        [DefaultValue(false)]
        public bool UserReadOnly
        {
            get
            {
                return _userReadOnly;
            }
            set
            {
                _userReadOnly = value;
                if (!this.DesignMode)
                {
                    C1.Data.SchemaObjects.TableView view = this.TableView;
                    if(view != null)
                    {
                        view.UserReadOnly = _userReadOnly;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether adding new rows to this table is allowed.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1ExpressTable.AllowAddNew", "Gets or sets a value indicating whether adding new rows to this table is allowed.")]
        [DefaultValue(true)]
        public bool AllowAddNew
        {
            get
            {
                return _allowAddNew;
            }
            set
            {
                _allowAddNew = value;
                if (!this.DesignMode)
                {
                    C1.Data.SchemaObjects.TableView view = this.TableView;
                    if (view != null)
                    {
                        view.AllowAddNew = _allowAddNew;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether deleting rows from this table is allowed.
        /// </summary>
        [C1Description("C1ExpressTable.AllowDelete", "Gets or sets a value indicating whether deleting rows from this table is allowed.")]
        [C1Category("Data")]
        [DefaultValue(true)]
        public bool AllowDelete
        {
            get
            {
                return _allowDelete;
            }
            set
            {
                _allowDelete = value;
                if (!this.DesignMode)
                {
                    C1.Data.SchemaObjects.TableView view = this.TableView;
                    if (view != null)
                    {
                        view.AllowDelete = _allowDelete;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the filter criteria for filling the table with data.
        /// </summary>
        [DefaultValue("")]
        [C1Category("Fill")]
        [C1Description("C1ExpressTable.FillFilter", "Gets or sets the filter criteria for filling the table with data.")]
        public string FillFilter
        {
            get { return _filter; }
            set { _filter = value; }
        }
        
        /// <summary>
        /// Gets or sets the sort field or fields, and sort order for filling the table with data.
        /// </summary>
        [C1Description("C1ExpressTable.FillSort", "Gets or sets the sort field or fields, and sort order for filling the table with data.")]
        [C1Category("Fill")]
        [DefaultValue("")]
        public string FillSort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        /// <summary>
        /// Gets or sets the table name of the schema definition.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string SchemaTableName
        {
            get { return _schemaTableName; }
            set { _schemaTableName = value; }
        }
        
        /// <summary>
        /// Gets or sets the name of the database table.
        /// </summary>
        [C1Description("C1ExpressTable.DbTableName", "Gets or sets the name of the database table.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor("C1.Data.Express.Designers.C1ExpressTableTableNameEditor, C1.Data.Design.2", typeof(UITypeEditor))]
        [C1Category("Data")]
        public string DbTableName
        {
            get
            {
                if (this.IsSqlBased)
                {
                    return (DesignMode ? ExpressResources.NoneLabel : "");
                }
                else if (this.IsComposite)
                {
                    return (DesignMode ? ExpressResources.CompositeTableLabel : "");
                }
                else
                {
                    Table tbl = Schema.Tables[_schemaTableName];
                    if (tbl != null)
                    {
                        return tbl.Name;
                    }
                    else
                    {
                        return (DesignMode ? ExpressResources.NoneLabel : "");
                    }
                }
            }
            set
            {
                // The composite label is a display value shown in the designer, not a real table
                // name, so choosing it does nothing.
                if (DesignMode && value == ExpressResources.CompositeTableLabel) return;
                if (value == this.DbTableName) return;

                // An empty value detaches the table, clears the fields and resets the sort. No
                // database access happens in this case.
                if (value == "")
                {
                    // clear fields
                    while (this.Fields.Count > 0)
                    {
                        this.Fields.RemoveAtInternal(0);
                    }

                    // remove table
                    this.TableView.Table = null;
                    _schemaTableName = "";

                    // cleanup schema
                    C1ExpressServices.RemoveUnusedSchemaElements(this.ExpressConnection);

                    //since table has been changed, restore sorting to it's default value
                    base.SetSort("");

                    return;
                }

                ConnectionTypeEnum ctype = this.ConnectionType;

                SchemaImporter importer = new SchemaImporter(this.Schema, ctype);
                // Only the part after the first '.' is passed to the importer, for example
                // "dbo.Orders" becomes "Orders". RefreshSimpleTable still receives the full value.
                ArrayList tables = new ArrayList(); tables.Add(StripTableName(value));

                importer.Open(this.InternalConnectionString, false, tables);

                C1.Data.SchemaObjects.DbTable table = C1ExpressServices.RefreshSimpleTable(this.Schema, importer, value, this.TableView);
                // Unused elements that the failed import added are pruned before throwing.
                if (table == null)
                {
                    C1ExpressServices.RemoveUnusedSchemaElements(_connection);
                    throw new Exception(ExpressResources.InvalidDbTableNameError);
                }
                _schemaTableName = table.Name;
                C1ExpressServices.RefreshTableView(this, table);
                if(IsValidConnection && DesignMode)
                {
                    DialogResult result = DialogResult.Yes;
                    result = MessageBox.Show(ExpressResources.RetrieveFieldsPrompt, ExpressResources.ProductTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if(result == DialogResult.Yes)
                    {
                        C1ExpressServices.RefreshSimpleTable(this.Schema, importer, value);
                        C1ExpressServices.RetrieveFields(this);
                    }
                }
                else if(!DesignMode)
                {
                    // get the backend schema, but don't touch connection details since it is now set
                    // to a table outside of composite
                    C1ExpressServices.RefreshSimpleTable(this.Schema, importer, value);
                    C1ExpressServices.RetrieveFields(this);
                }

                RefreshTableName();
                RefreshFields();
                C1ExpressServices.RemoveUnusedSchemaElements(_connection);

                //since table has been changed, restore sorting to it's default value
                base.SetSort("");

                // The data set is refreshed and its sources are reattached so that bound
                // components see the new table.
                this.ExpressConnection.DataSet.RefreshDiagramSession();
                this.ExpressConnection.DataSet.AttachDataTableSources();
            }
        }

        /// <summary>
        /// Strips everything up to and including the first '.'. A name without a dot is returned
        /// unchanged.
        /// </summary>
        string StripTableName(string tableName)
        {
            int k = tableName.IndexOf('.');
            if (k < 0) return tableName;
            return tableName.Substring(k + 1);
        }

		/// <summary>
		/// Gets or sets the name of the corresponding C1.Data.SchemaObjects.TableView.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string TableViewName
        {
            get { return this.DiagramEntityName; }
            set { this.DiagramEntityName = value; }
        }

        /// <summary>
        /// Gets the collection of fields for the table.
        /// </summary>
        [C1Description("C1ExpressTable.Fields", "The collection of C1ExpressTable fields.")]
        [Editor("C1.Data.Express.Designers.C1ExpressFieldCollectionEditor, C1.Data.Design.2", typeof(UITypeEditor))]
        [C1Category("Data")]
        public C1ExpressFieldCollection Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// Gets or sets a value determining the software (middleware or native) used to connect to the database.
        /// </summary>
        [C1Description("C1ExpressTable.ConnectionType", "Gets or sets a value determining the software (middleware or native) used to connect to the database.")]
        [Editor("C1.Data.Express.Designers.C1ExpressConnectionTypeEditor, C1.Data.Design.2", typeof(UITypeEditor))]
        [C1Category("Data")]
        [DefaultValue(ConnectionTypeEnum.OleDb)]
        public ConnectionTypeEnum ConnectionType
        {
            get { return _connection.ConnectionType; }
            set
            {
                // Connection settings are writable only while the internal connection is used;
                // with a shared ConnectionComponent the set is ignored.
                if (_connection == _intConnection)
                {
                    _connection.ConnectionType = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the table will be automatically filled with data when a data bound control
        /// requests data from it.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Data")]
        [C1Description("C1ExpressTable.FillOnRequest", "Gets or sets a value indicating the table will be automatically filled with data when a data bound control requests data from it.")]
        public bool FillOnRequest
        {
            get { return _connection.FillOnRequest; }
            set
            {
                if (_connection == _intConnection)
                {
                    _connection.FillOnRequest = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the connection string used to connect to the database.
        /// </summary>
        [C1Description("C1ExpressTable.ConnectionString", "Gets or sets the connection string used to connect to the database.")]
        [Editor("C1.Data.Express.Designers.C1ExpressConnectionStringEditor, C1.Data.Design.2", typeof(UITypeEditor))]
        [C1Category("Data")]
        [SettingsBindable(true)]
        public string ConnectionString
        {
            get
            {
                if (_connection == _intConnection)
                {
                    return _connection.ConnectionString;
                }

                // With a shared connection component, the string belongs to that component and is
                // not exposed or serialized here.
                return "";
            }
            set
            {
                if (_connection == _intConnection)
                {
                    _connection.ConnectionString = value;
                }
            }
        }

        /// <summary>
        /// Gets the time to wait while trying to establish a connection before terminating the attempt and generating 
        /// an error.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ExpressTable.ConnectionTimeout", "Gets the time to wait while trying to establish a connection before terminating the attempt and generating an error.")]
        [C1Category("Misc")]
        public int ConnectionTimeout
        {
            get
            {
                return _connection.ConnectionTimeout;
            }
        }

        /// <summary>
		/// Gets the name of the current database or the database to be used once a connection is open.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1ExpressTable.Database", "Gets the name of the current database or the database to be used once a connection is open.")]
        [C1Category("Misc")]
        public string Database
        {
            get
            {
                return _connection.Database;
            }
        }

        /// <summary>
		/// Gets the location and file name of the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ExpressTable.DataSource", "Gets the location and file name of the data source.")]
        [C1Category("Misc")]
        public string DataSource
        {
            get
            {
                return _connection.DataSource;
            }
        }

        /// <summary>
		/// For an OLE DB connection, gets the name of the OLE DB provider.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1ExpressTable.Provider", "For an OLE DB connection, gets the name of the OLE DB provider.")]
        [C1Category("Misc")]
        public string Provider
        {
            get
            {
                return _connection.Provider;
            }
        }

        /// <summary>
        /// Unlike ConnectionString, this always reads the active connection, including a shared
        /// one.
        /// </summary>
        internal string InternalConnectionString => _connection.ConnectionString;

        /// <summary>
        /// Returns whether table is based on composite schema element
        /// </summary>
        internal bool IsComposite => Schema.Tables[_schemaTableName] is CompositeTable;

        internal string FullName => _ctxKey;

        /// <summary>
		/// Gets the internal data set object to which the table belongs.
		/// </summary>
		[C1Description("C1ExpressTable.DataSet", "Gets the internal data set object to which the table belongs.")]
        [C1Category("Misc")]
        internal C1DataSet DataSet
        {
            get { return base.DataSet; }
            set
            {
                // The handler is moved from the old data set to the new one, so that it never
                // stays attached to a data set that is no longer in use.
                if (this.DataSet != null)
                {
                    this.DataSet.CurrentRowChanged -= new CurrentRowChangedEventHandler(OnCurrentRowChanged);
                }
                base.DataSet = value;
                if (this.DataSet != null)
                {
                    this.DataSet.CurrentRowChanged += new CurrentRowChangedEventHandler(OnCurrentRowChanged);
                }
            }
        }

        /// <summary>
        /// Gets the corresponding C1.Data.SchemaObjects.TableView for this component.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1.Data.SchemaObjects.TableView TableView
        {
            get
            {
                Schema schema = Schema;
                // A schema without data set definitions has no view, so null is returned. The view
                // is looked up by DiagramEntityName, so renaming the entity changes which view is
                // found.
                if (schema.DataSetDefs.Count > 0)
                    return schema.DataSetDefs[0].TableViews[this.DiagramEntityName];
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets or sets the serialized C1.Data.SchemaObjects.DataSetDef for this table.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string SerializedSchemaXML
        {
            get { return _intConnection.SerializedSchemaXML; }
            set
            {
                _intConnection.SerializedSchemaXML = value;
            }
        }

        /// <summary>
        /// Gets or sets a dummy image, because the Image Editor does not allow picking our image
        /// bound to our service.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Bitmap DummyImage
        {
            get { return _imgDummy; }
            set {}
        }

        /// <summary>
        /// Gets or sets the serialized schema definition of this table.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Schema SerializedSchema
        {
            get
            {
                // With a shared connection, this table serializes an empty schema, because the
                // schema belongs to the connection component.
                if (_intConnection == _connection)
                {
                    return _intConnection.Schema;
                }
                else
                {
                    return new Schema();
                }
            }
            set
            {
                _intConnection.SerializedSchema = value;
            }
        }

        /// <summary>
		/// Gets the actual schema definition object for this table.
		/// </summary>
        internal Schema Schema
        {
            get { return _connection.Schema; }
        }

        /// <summary>
		/// Returns whether the component has been initialized or not.
		/// </summary>
        internal bool Initialized => _initialized;

        protected internal override bool TraceDataSetNavigation => true;

        /// <summary>
        /// Gets or sets a value indicating whether the table name has been changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool TableNameChanged
        {
            get { return _tableNameChanged; }
            set { _tableNameChanged = value; }
        }

        //Properties for select command
        /// <summary>
		/// Gets or sets the command text (SQL statement or stored procedure) for fetching data from the database.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue("")]
        [C1Category("Data")]
        [C1Description("C1ExpressTable.SelectCommandText", "Gets or sets the command text (SQL statement or stored procedure) for fetching data from the database.")]
        [Editor("C1.Data.Design.SelectSqlEditor, C1.Data.Design.2", typeof(UITypeEditor))]
        public string SelectCommandText
        {
            get
            {
                if (this.TableView == null)
                    return "";
                Table table = this.TableView.Table;

                if (table is DbTable)
                {
                    return (table as DbTable).SelectCommandText;
                }

                return "";
            }
            set
            {
                this.SetCommand(value);
            }
        }
        
        /// <summary>
        /// How to interpret SelectCommandText.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue(CommandTypeEnum.Text)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ExpressTable.SelectCommandType", "How to interpret SelectCommandText.")]
        public CommandTypeEnum SelectCommandType
        {
            get { return _selectCommandType; }
            set
            {
                // The command is rebuilt only on a real change, because SetCommand may prompt in
                // the designer and re-import the schema.
                bool changed = !(value == _selectCommandType);
                _selectCommandType = value;
                if (changed) this.SetCommand(this.SelectCommandText);
            }
        }

        internal bool IsSqlBased
        {
            get
            {
                C1.Data.SchemaObjects.TableView tableview = this.TableView;

                if (tableview == null)
                    return false;

                C1.Data.SchemaObjects.Table table = tableview.Table;
                if (table is C1.Data.SchemaObjects.DbTable)
                {
                    C1.Data.SchemaObjects.DbTable dbTable = (C1.Data.SchemaObjects.DbTable)table;
                    // SQL-based means a DbTable in SqlBased data mode; composite tables and plain
                    // database tables are not SQL-based.
                    return dbTable.DataMode == DataModeEnum.SqlBased;
                }

                return false;
            }
        }

        internal bool IsValidConnection
        {
            get
            {
                return !DbValueHelper.IsNullOrEmptyValue(InternalConnectionString);
            }
        }

		/// <summary>
        /// Returns or sets the IDBDataAdapter component used to fill and update the table with non-empty SelectCommandText.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue(null)]
        [C1Description("C1ExpressTable.DataAdapter", "Returns or sets the IDBDataAdapter component used to fill and update the table with non-empty SelectCommandText.")]
        public IDbDataAdapter DataAdapter
        {
            get { return _da; }
            set
            {
                // Null is always accepted and detaches the adapter. A non-null value must derive
                // from DbDataAdapter and, once initialized, requires a SQL-based table.
                if (value != null)
                {
                    // must be a data adapter
                    if (!typeof(DbDataAdapter).IsAssignableFrom(value.GetType()))
                        throw new C1DataException(ExpressResources.DataAdapterTypeError);

                    // cannot use data adapter when querying data from an Sql component
                    if (_initialized && !IsSqlBased)
                        throw new C1DataException(ExpressResources.DataAdapterRequiresSelectError);
                }

                // make the necessary changes
                _da = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the component is being used on a design surface.
        /// </summary>
        protected bool DesignMode
        {
            get 
            {
                if (this._owner != null)
                {
                    // With an owner, design mode is read by reflection from the owner's
                    // IsDesignMode property. The owner type must expose that bool property.
                    return (bool)this._owner.GetType().GetProperty("IsDesignMode").GetValue(this._owner, new object[0]);
                }
                else
                {
                    return base.DesignMode;
                }
            }
        }

        /// <summary>
        /// Gets or sets the site of the component.
        /// Enables "Autocreate Services" feature for Visual Studio 2005 designers.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ISite Site
        {
            get 
            {
                // The owner's site takes precedence, so the owner's designer services are used.
                if (_owner != null && _owner.Site != null) return _owner.Site;
                return base.Site;
            }
            set { base.Site = value; }
        }
        #endregion
    }
}
