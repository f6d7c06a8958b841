using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Drawing.Design;

using C1.Data;
using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;
using C1.Data.Express.InternalImpl;
using C1.Util.Xml.Serialization;

using C1DescriptionAttribute = C1.Util.Localization.LocalizedDescriptionAttribute;
using C1CategoryAttribute = C1.Util.Localization.LocalizedCategoryAttribute;
namespace C1.Data.Express
{
	/// <summary>
	/// Represents a database connection with the ability to work with arbitrary table sets using Entity Relation Diagram (ERD).
	/// </summary>
	[LicenseProvider(),
		Designer("C1.Data.Express.Designers.C1ExpressConnectionComponentDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b"),
	  DesignerSerializer("C1.Data.Design.SchemaDefCodeDomSerializer, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b", typeof(CodeDomSerializer)),
	  ToolboxBitmap(typeof(C1ExpressConnection),"C1ExpressConnection.png")]
	public class C1ExpressConnection: BaseFormAwareComponent, ISupportInitialize, IListSource
	{
		//---------------------------------------------------------------------
		#region ** Fields

		private C1DataSet _ds;
		private IComponent _component = null;
		private string _schemaString = "";
		private SchemaObjects.Schema _schema = null;
		private ConnectionTypeEnum _connectionType = ConnectionTypeEnum.OleDb;
		private IDbConnection _dbConnection = null;
		private string _connectionStringForDesignTime = "";
		private bool _alwaysEscapeNames = true;
		private ArrayList _expressTables = new ArrayList();
		private bool _isInitializing = false;
		private bool _relationsLoaded = false;
		private bool _schemaLoaded = false;
		private bool _useOwnerSite = false;
		private C1ExpressRelationCollection _relations = null;
		private IComponentChangeService _changeService = null;
		private SerializedExpressRelationCollection _serializedRelations = new SerializedExpressRelationCollection();

		private FieldDefaults _fieldDefaults = new FieldDefaults();

		private System.Drawing.Bitmap _dummyImage = new System.Drawing.Bitmap(1, 1);

		#endregion
		//---------------------------------------------------------------------
		#region ** Initializing

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ExpressConnection"/> class.
		/// </summary>
		public C1ExpressConnection()
		{
			// License validation message
			C1.Util.Licensing.LicenseDisplay.Validate(typeof(C1ExpressConnection), this);
			this.Init();
		}

		/// <summary>
		/// Internal constructor used to attach this component to a specified owner component.
		/// </summary>
		/// <param name="owner">The owning component.</param>
		/// <param name="inf">Product info.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1ExpressConnection(IComponent owner, string inf)
		{
			// The owner must be stored before Init runs, because Init chooses the data set owner
			// and schema definition owner from it.
			_component = owner;

			// License validation message
			LicenseResult state = C1.Util.Licensing.LicenseDisplay.Validate(
				typeof(C1ExpressConnection), this, Assembly.GetCallingAssembly(), inf);

			// An invalid licence result stops construction before Init, so no data set or database
			// connection is created.
			if (!state.IsValid())
				throw new LicenseException(typeof(C1ExpressConnection));

			this.Init();
		}

		private void Init()
		{
			// The schema is built before the data set because the data set's schema definition
			// needs it, and InitSchema always leaves at least one connection and one DataSetDef,
			// which later code reaches by index zero.
			this._schema = InitSchema(null);

			this._relations = new C1ExpressRelationCollection(this);
			
			// create _ds of the same type as this component
			this._ds = this.CreateOwnDataSet(_component == null? this: _component);
			// The schema definition is owned by a C1ExpressTable owner when there is one; for any
			// other owner, or none, this connection owns it.
			this._ds.SchemaDef = new ExpressSchemaDef(
				(_component is C1ExpressTable)? _component: this, 
				ExpressResources.EncodedTextOne);

			// hooking C1DataSet events
			_ds.BeforeFill += new FillEventHandler(this.OnBeforeFill); // _ds event
			_ds.AfterFill += new FillEventHandler(this.OnAfterFill); // _ds event

			// hooking schema def/pool events
			_ds.UpdateError += new DataSetEventHandler(this.DataSetEvent_UpdateError); // _ds event
			_ds.Error += new DataSetEventHandler(this.DataSetEvent_Error); // _ds event

			// create generic IDbConnection object for use by the connection
			this._dbConnection = new OleDbConnection();
		}

		/// <summary>
		/// Shows the About box of the component.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ShowAboutBox()
		{
			C1.Util.Licensing.LicenseDisplay.ShowAboutBox(this);
		}

		/// <summary>
		/// Releases the resources used by the component.
		/// </summary>
		/// <param name="disposing">True to release managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The schema definition is disposed before the data set that holds it.
				_ds.SchemaDef.Dispose();
				_ds.Dispose();
				_dbConnection.Dispose();
				if (_changeService != null)
					_changeService.ComponentRemoved -= new ComponentEventHandler(this.OnComponentRemoved);
				_changeService = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the internal data set object used by the connection.
		/// </summary>
		/// <param name="owner">The owning component.</param>
		/// <returns>A new data set object.</returns>
		protected virtual C1DataSet CreateOwnDataSet(IComponent owner)
		{
			return new ExpressDataSet(owner, ExpressResources.EncodedTextOne);
		}

		/// <summary>
		/// Assigns the current schema to the internal data set.
		/// </summary>
		protected internal virtual void RefreshDataSet()
		{
			// The schema is given to the data set first; then the first DataSetDef, when there is
			// one, becomes the active definition and shares this connection's field defaults.
			_ds.SchemaDef.SetSchema(Schema);
			Schema.IsExpress = true;
			if (Schema.DataSetDefs.Count != 0)
			{
				_ds.DataSetDef = Schema.DataSetDefs[0].Name;
				Schema.DataSetDefs[0].FieldDefaults = _fieldDefaults;
			}
		}

		/// <summary>
		/// Passes the binding context on to the internal data set.
		/// </summary>
		protected override void OnBindingContextChanged(object sender, EventArgs e)
		{
			_ds.BindingContext = base.BindingContext;
		}

		/// <summary>
		/// Reloads schema from XML serialized string.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetSchemaFromResources(ResourceManager resources, string schemaDefName, object container)
		{
			return (string)resources.GetObject(schemaDefName +
				".SerializedSchemaXML");
		}
		
		/// <summary>
		/// Reloads schema from unserialized SchemaDef object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual SchemaObjects.Schema GetSchemaFromResources2(ResourceManager resources, string schemaDefName, object container)
		{
			return (SchemaObjects.Schema)resources.GetObject(schemaDefName +
				".SerializedSchema");
		}

		#endregion
		//---------------------------------------------------------------------
		#region ** ISupportInitialize

		/// <summary>
		/// ISupportInitialize interface implementation. May be called only once. Prepare the component for initialization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginInit()
		{
			_isInitializing = true;
			_ds.SchemaDef.BeginInit();
			_ds.BeginInit();
		}
		
		/// <summary>
		/// ISupportInitialize interface implementation. May be called only once.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndInit()
		{
			// create or check schema definition - first make sure that we have valid schema definition
			this.InitializeConnections();
			// The connection must be set up first so that RefreshDataSet hands a schema with a
			// valid connection string to the data set.
			this.RefreshDataSet();

			// we work with the occams schema, storing extra information in the occams connection object
			_isInitializing = false;
			this._ds.SchemaDef.EndInit();
			this._ds.EndInit();

			// Saved relations are applied only once, and only when every table view in the first
			// DataSetDef has a registered table, because a relation needs both its parent and
			// child views to exist.
			if ((this._expressTables.Count == this.Schema.DataSetDefs[0].TableViews.Count) &&
				!this._relationsLoaded)
			{
				this.ApplyRelations();
			}
			// reset isModified flag to false
			this.Schema.IsModified = false;
		}
		
		#endregion 

		//---------------------------------------------------------------------
		#region ** Methods

		/// <summary>
		/// Gets a value indicating whether the underlying list fills itself with data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ContainsListCollection
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns a C1DataTableCollection consisting of DataTables in DbTables collection, 
		/// so that data-bound controls such as DataGrid can obtain the corresponding list.
		/// </summary>
		/// <returns>A C1DataTableCollection containing DataTable objects.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList GetList()
		{
			return _ds.GetList();
		}
		
		/// <summary>
		/// Fills the tables attached to the connection with data fetching it from the database.
		/// </summary>
		[C1Description("C1ExpressConnection.Fill", "Fills the tables attached to the connection with data fetching it from the database.")]
		public void Fill()
		{
			// A modified schema forces a full refill so tables pick up changed views and fields;
			// the flag is cleared afterwards so later calls fill normally.
			if( this.Schema.IsModified )
			{
				_ds.Fill( true );
			}
			else
			{
				_ds.Fill();
			}
			// reset isModified flag to false
			this.Schema.IsModified = false;
		}

		/// <summary>
		/// Updates (commits) all changed data rows to the database.
		/// </summary>
		[C1Description("C1ExpressConnection.Update", "Updates (commits) all changed data rows to the database.")]
		public void Update()
		{
			_ds.Update();
		}
		
		/// <summary>
		/// Commits all the changes made within the connection since it was filled with data 
		/// or the last time AcceptChanges or RejectChanges was called.
		/// </summary>
		[C1Description("C1ExpressConnection.AcceptChanges", "Commits all the changes made within the connection since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void AcceptChanges()
		{
			_ds.AcceptChanges();
		}

		/// <summary>
		/// Rolls back all changes made withing the connection since it was filled with data 
		/// or the last time AcceptChanges or RejectChanges was called.
		/// </summary>
		[C1Description("C1ExpressConnection.RejectChanges", "Rolls back all changes made withing the connection since it was filled with data or the last time AcceptChanges or RejectChanges was called.")]
		public void RejectChanges()
		{
			_ds.RejectChanges();
		}

		/// <summary>
		/// Gets a value indicating whether the connection data tables have changes, including new, deleted, or modified rows, 
		/// optionally filtered by DataRowStateEnum.
		/// </summary>
		/// <returns>A value indicating whether the connection data tables have changes, optionally filtered by DataRowState.</returns>
		[C1Description("C1ExpressConnection.HasChanges", "Gets a value indicating whether the connection data tables have changes, including new, deleted, or modified rows, optionally filtered by DataRowStateEnum.")]
		public bool HasChanges()
		{
			return _ds.HasChanges();
		}

		/// <summary>
		/// Gets a value indicating whether the connection data tables have changes, including new, deleted, or modified rows, 
		/// optionally filtered by DataRowStateEnum.
		/// </summary>
		/// <param name="rowState">One of the DataRowStateEnum values.</param>
		/// <returns>A value indicating whether the connection data tables have changes, optionally filtered by DataRowState.</returns>
		[C1Description("C1ExpressConnection.HasChanges", "Gets a value indicating whether the connection data tables have changes, including new, deleted, or modified rows, optionally filtered by DataRowStateEnum.")]
		public bool HasChanges(DataRowStateEnum rowState)
		{
			return _ds.HasChanges(rowState);
		}

		/// <summary>
		/// Sets the execution mode affecting actions invoked while handling another action.
		/// </summary>
		/// <param name="mode">One of the ExecutionModeEnum constants.</param>
		[C1Description("C1ExpressConnection.PushExecutionMode", "Sets the execution mode affecting actions invoked while handling another action.")]
		public void PushExecutionMode(ExecutionModeEnum mode)
		{
			_ds.PushExecutionMode(mode);
		}

		/// <summary>
		/// Restore the execution mode affecting actions invoked while handling another action.
		/// </summary>
		[C1Description("C1ExpressConnection.PopExecutionMode", "Restore the execution mode affecting actions invoked while handling another action.")]
		public void PopExecutionMode()
		{
			_ds.PopExecutionMode();
		}

		/// <summary>
		/// Writes XML data from the C1ExpressConnection.
		/// </summary>
		/// <param name="fileName">Path to the file used to write these data.</param>
		[C1Description("C1ExpressConnection.WriteXml", "Writes XML data from the C1ExpressConnection.")]
		public void WriteXml(string fileName)
		{
			_ds.WriteXml(fileName);
		}

		/// <summary>
		/// Writes XML data from the C1ExpressConnection.
		/// </summary>
		/// <param name="stream">Stream used to write these data.</param>
		[C1Description("C1ExpressConnection.WriteXml", "Writes XML data from the C1ExpressConnection.")]
		public void WriteXml(Stream stream)
		{
			_ds.WriteXml(stream);
		}

		/// <summary>
		/// Writes XML data from the C1ExpressConnection.
		/// </summary>
		/// <param name="writer">Writer used to write these data.</param>
		[C1Description("C1ExpressConnection.WriteXml", "Writes XML data from the C1ExpressConnection.")]
		public void WriteXml(XmlTextWriter writer)
		{
			_ds.WriteXml(writer);
		}

		/// <summary>
		/// Reads XML data into the C1ExpressConnection.
		/// </summary>
		/// <param name="fileName">Path to the file used to read these data.</param>
		[C1Description("C1ExpressConnection.ReadXml", "Reads XML data into the C1ExpressConnection.")]
		public void ReadXml(string fileName)
		{
			_ds.ReadXml(fileName);
		}

		/// <summary>
		/// Reads XML data into the C1ExpressConnection.
		/// </summary>
		/// <param name="stream">Stream used to read these data.</param>
		[C1Description("C1ExpressConnection.ReadXml", "Reads XML data into the C1ExpressConnection.")]
		public void ReadXml(Stream stream)
		{
			_ds.ReadXml(stream);
		}

		/// <summary>
		/// Reads XML data into the C1ExpressConnection.
		/// </summary>
		/// <param name="reader">Reader used to read these data.</param>
		[C1Description("C1ExpressConnection.ReadXml", "Reads XML data into the C1ExpressConnection.")]
		public void ReadXml(XmlReader reader)
		{
			_ds.ReadXml(reader);
		}

		/// <summary>
		/// Creates and fills with data an ADO.NET data set containing data for all tables in this C1ExpressConnection.
		/// Note that any returned results are imported. 
		/// In addition, the returned data set contains all calculated columns as well as lookups explicitly defined in the schema as output fields.
		/// </summary>
		/// <returns>An ADO.NET data set.</returns>
		[C1Description("C1ExpressConnection.GetExportDataSet", "Creates and fills with data an ADO.NET data set containing data for all tables in this C1ExpressConnection.")]
		public DataSet GetExportDataSet()
		{
			return _ds.GetExportDataSet();
		}

		/// <summary>
		/// Creates an ADO.NET data set containing data for all tables in this C1ExpressConnection.
		/// Note that any returned results are imported. In addition, the returned data set contains all calculated columns as well as lookups 
		/// explicitly defined in the schema as output fields.
		/// </summary>
		/// <param name="schemaOnly">Determines whether only schema should be filled into the resulting data set.</param>
		/// <returns>An ADO.NET data set.</returns>
		[C1Description("C1ExpressConnection.GetExportDataSet", "Creates and fills with data an ADO.NET data set containing data for all tables in this C1ExpressConnection.")]
		public DataSet GetExportDataSet(bool schemaOnly)
		{
			return _ds.GetExportDataSet(schemaOnly);
		}
		#region ** internal methods
		
		internal void RegisterTable(C1ExpressTable table)
		{
			// A table already registered is ignored, so each table appears at most once in the
			// list.
			if (!_expressTables.Contains(table))
			{
				_expressTables.Add(table);
				// A view is added to the diagram only outside initialization with an initialized
				// table, or when the table itself owns this connection; during designer load the
				// view already comes from the saved schema.
				if ((!_isInitializing && table.Initialized) || 
					(table.InternalConnection == this))
				{
					SchemaObjects.Schema schema = this.Schema;
					SchemaObjects.TableView tableView = new SchemaObjects.TableView((SchemaObjects.Diagram)schema.DataSetDefs[0], schema.Tables[table.SchemaTableName]);
					// The view name is made unique among existing views, so a second table over
					// the same view name gets a different name, and the table is told the name
					// actually used.
					tableView.Name = SchemaObjects.Schema.GetUniqueName(schema.DataSetDefs[0].TableViews, table.TableViewName + "_", table.TableViewName);
					table.SetDiagramEntityName(tableView.Name);
				}

				RefreshDataSet();
			}
		}
		
		internal void UnregisterTable(C1ExpressTable table)
		{
			if (_expressTables.Contains(table))
			{
				_expressTables.Remove(table);
				// Only the first view with this name is removed; if the name is not found, only
				// the table list changes.
				int idx = this.Schema.DataSetDefs[0].TableViews.IndexOf(table.TableViewName);
				if (idx > -1)
				{
					this.Schema.DataSetDefs[0].TableViews.RemoveAt(idx);
				}
			}
		}

		/// <summary>
		/// The schema is written to one stream and read back from a copy of its bytes, giving the
		/// serialized text as a string.
		/// </summary>
		internal static string SerializeSchema(SchemaObjects.Schema s)
		{
			MemoryStream stream = new MemoryStream();
			s.Save(stream);
			MemoryStream tempStream = new MemoryStream(stream.ToArray());
			stream.Close();
			StreamReader reader = new StreamReader(tempStream);
			string result = reader.ReadToEnd();
			reader.Close();
			tempStream.Close();
			return result;
		}
		
		/// <summary>
		/// Loads the schema from the stored XML serialized string.
		/// </summary>
		protected virtual SchemaObjects.Schema LoadSchemaFromString()
		{
			return ParseSchema(this._schemaString);
		}

		internal SchemaObjects.Schema ParseSchema(string geneSchemaxml)
		{
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(geneSchemaxml);
			writer.Close();
			// GetBuffer returns the whole internal buffer, which can be longer than the written
			// data, so the stream handed to Load may end with zero bytes past the XML.
			MemoryStream stream1 = new MemoryStream(stream.GetBuffer());
			stream.Close();
			SchemaObjects.Schema occams = SchemaObjects.Schema.Load(stream1);
			stream1.Close();
			occams.IsExpress = true;
			// InitSchema adds a default connection and DataSetDef if the loaded text has none, so
			// Connections[0] below is always present.
			InitSchema(occams);
			SchemaObjects.Connection conOccams = occams.Connections[0];
			// The loaded schema takes the live connection string and escaping setting, not the
			// ones saved in the text.
			conOccams.ConnectionString = this.ConnectionString;
			conOccams.SqlInfo.AlwaysEscapeNames = this._alwaysEscapeNames;
			return occams;
		}

		/// <summary>
		/// Prepares the current schema for use by the connection.
		/// </summary>
		protected virtual SchemaObjects.Schema GetInitializedSchema()
		{
			if (this._schema != null)
			{
				this._schema.IsExpress = true;
				InitSchema(this._schema);
				SchemaObjects.Connection conOccams = this._schema.Connections[0];
				conOccams.ConnectionString = this.ConnectionString;
				conOccams.SqlInfo.AlwaysEscapeNames = this._alwaysEscapeNames;
				this._schemaLoaded = true;
			}
			
			return this._schema;
		}
		
		internal SchemaObjects.Schema GetSchema()
		{
			// Once GetInitializedSchema has run, the cached schema is returned as is, without
			// setting its connection string again.
			if (this._schema != null && this._schemaLoaded)
				return this._schema;

			if (this._schema != null)
			{
				// An existing schema is used directly when it is already marked express or there
				// is no stored text to load from; otherwise it is replaced by the stored text.
				if (this._schema.IsExpress || this._schemaString.Length == 0)
					return GetInitializedSchema();
			}

			//	No schema exists, or schema is not express schema
			if (this._schemaString.Length == 0)
				this._schema = InitSchema(this._schema);
			else
				this._schema = LoadSchemaFromString();
			return this._schema;
		}
		
		internal void ReplaceSchema(SchemaObjects.Schema newSchema)
		{
			// Old relations are cleared before the schema is swapped because they refer to views
			// in the old schema.
			Relations.Clear();
			this._schema = newSchema;
			// The stored text is cleared so GetSchema never reloads the old text over the new
			// schema.
			this._schemaString = "";
			RefreshDataSet();
			foreach (C1ExpressTable t in ExpressTables)
			{
				t.RefreshFields();
			}
			// Relations are rebuilt only for view relations that have both a parent and a child;
			// incomplete ones are skipped.
			for (int i=0; i<this._schema.DataSetDefs[0].ViewRelations.Count;i++)
			{
				SchemaObjects.ViewRelation vr = this._schema.DataSetDefs[0].ViewRelations[i];
				if (vr.Parent != null && vr.Child != null)
					new C1ExpressRelation(this, vr.Relation.Name, vr.Parent.Name, vr.Child.Name);
			}
		}
		#endregion
		#endregion
		//---------------------------------------------------------------------
			#region ** Events

		/// <summary>
		/// Fired before the table attached to the connection are filled with data.
		/// </summary>
		[C1Description("C1ExpressConnection.BeforeFill", "Fired before the table attached to the connection are filled with data."),
			C1Category("Fill")]
		public event FillEventHandler BeforeFill;
	
		/// <summary>
		/// Fired after the table attached to the connection have been filled with data.
		/// </summary>
		[C1Description("C1ExpressConnection.AfterFill", "Fired after the table attached to the connection have been filled with data."),
			C1Category("Fill")]
		public event FillEventHandler AfterFill;
	
		/// <summary>
		/// Fired when an error occurs commiting changes to the database.
		/// </summary>
		[C1Description("C1ExpressConnection.UpdateError", "Fired when an error occurs commiting changes to the database."),
			C1Category("ErrorHandling")]
		public event DataSetEventHandler UpdateError;
	
		/// <summary>
		/// Fired when an error occurs.
		/// </summary>
		[C1Description("C1ExpressConnection.Error", "Fired when an error occurs."),
			C1Category("ErrorHandling")]
		public event DataSetEventHandler Error;
	
		/// <summary>
		/// Fired before all changes are updated to the database.
		/// </summary>
		[C1Description("C1ExpressConnection.BeforeUpdate", "Fired before all changes are updated to the database."),
			C1Category("Update")]
		public event DataSetEventHandler BeforeUpdate;
	
		/// <summary>
		/// Fired after all changes are updated to the database.
		/// </summary>
		[C1Description("C1ExpressConnection.AfterUpdate", "Fired after all changes are updated to the database."),
			C1Category("Update")]
		public event DataSetEventHandler AfterUpdate;
		
		/// <summary>
		/// Fired before modifications made to a row are commited to the database.
		/// </summary>
		[C1Description("C1ExpressConnection.BeforeUpdateRow", "Fired before modifications made to a row are commited to the database."),
			C1Category("Update")]
		public event RowUpdateEventHandler BeforeUpdateRow;
	
		/// <summary>
		/// Fired after modifications made to a row are commited to the database.
		/// </summary>
		[C1Description("C1ExpressConnection.AfterUpdateRow", "Fired after modifications made to a row are commited to the database."),
			C1Category("Update")]
		public event RowUpdateEventHandler AfterUpdateRow;

		/// <summary>
		/// Used to programmatically specify the list of child rows for a relation.
		/// </summary>
		[C1Description("C1ExpressConnection.GetChildRows", "Used to programmatically specify the list of child rows for a relation."),
			C1Category("Misc")]
		public event GetListEventHandler GetChildRows;
	
		/// <summary>
		/// Fires <see cref="BeforeFill"/> event.
		/// </summary>
		protected virtual void OnBeforeFill(object sender, FillEventArgs e)
		{
			// find DbTable associated with this event
			foreach (C1ExpressTable table in _expressTables)
			{
				// A null list of view names means the fill covers every table, so each registered
				// table gets the event; otherwise only tables whose view name is in the list.
				if (e.TableViewNames != null)
				{
					bool shouldFire = false;
					foreach (string viewName in e.TableViewNames)
					{
						if (table.TableViewName == viewName)
						{
							shouldFire = true;
							break;
						}
					}
					if (!shouldFire)
						continue;
				}

				// Table events fire before the connection event, so per-table handlers run first.
				table.OnBeforeFill(e);
			}

			// fire connection event
			if (BeforeFill != null)
			{
				BeforeFill(this, e);
			}
		}
		
		private void OnAfterFill(object sender, FillEventArgs e)
		{
			// find DbTable associated with this event
			foreach (C1ExpressTable table in _expressTables)
			{
				if (e.TableViewNames != null)
				{
					bool shouldFire = false;
					foreach (string viewName in e.TableViewNames)
					{
						if (table.TableViewName == viewName)
						{
							shouldFire = true;
							break;
						}
					}
					if (!shouldFire)
						continue;
				}

				// Same filtering as OnBeforeFill: with a null list every table is notified.
				table.RaiseAfterFill(e);
			}

			// fire connection event
			if (AfterFill != null)
			{
				AfterFill(this, e);
			}
		}

		private void DataSetEvent_UpdateError(object sender, DataSetEventArgs e)
		{
			if (UpdateError != null)
				UpdateError(this, e);
		}
		
		private void DataSetEvent_Error(object sender, DataSetEventArgs e)
		{
			if (Error != null)
				Error(this, e);
		}

		/// <summary>
		/// The error a handler leaves in the arguments is passed back through args; without
		/// handlers the status is Continue and args is left unchanged.
		/// </summary>
		internal DataSetEventStatusEnum RaiseBeforeUpdate(ref System.Exception args)
		{
			if (BeforeUpdate != null)
			{
				DataSetEventArgs e = new DataSetEventArgs(_ds, DataSetEventStatusEnum.Continue, null);
				this.BeforeUpdate(_ds, e);
				args = e.Error;
				return e.Status;
			}
			return DataSetEventStatusEnum.Continue;
		}
		
		internal DataSetEventStatusEnum RaiseAfterUpdate(DataSetEventStatusEnum status, System.Exception error)
		{
			if (AfterUpdate != null)
			{
				DataSetEventArgs e = new DataSetEventArgs(_ds, status, error);
				this.AfterUpdate(_ds, e);
				return e.Status;
			}
			return status;
		}

		internal RowEventStatusEnum RaiseBeforeUpdateRow(DiagramSession dispatcher, C1DataRow targetRow, RowEventStatusEnum status, 
			ref System.Exception error, ref SqlResultStatusEnum sqlStatus, 	
			ref object insertCommand, ref object deleteCommand, ref object updateCommand, ref object selectCommand)
		{
			// The connection handler runs first, then the matching table's handler on the same
			// arguments, so a table handler sees and can override changes made at connection
			// level.
			RowUpdateEventArgs args = new RowUpdateEventArgs(dispatcher, targetRow, status, error, sqlStatus, insertCommand, deleteCommand, updateCommand, selectCommand);

			if (BeforeUpdateRow != null)
				this.BeforeUpdateRow(targetRow.DataTable, args);

			SchemaObjects.BaseTable sTable = targetRow.DataTable.SchemaTable;
			for (int i=0; i<this._expressTables.Count; i++)
			{
				C1ExpressTable expTable = (C1ExpressTable)this._expressTables[i];
				// Only the first table whose schema table name matches is notified.
				if (expTable.SchemaTableName.Equals(sTable.Name))
				{
					expTable.RaiseBeforeUpdateRow(args);
					break;
				}
			}
			// A single composite table is notified as well, even when its schema table name did
			// not match the row's table; if it did match, it is notified twice.
			if (this._expressTables.Count == 1)
			{
				C1ExpressTable expTable = (C1ExpressTable)this._expressTables[0];
				if (expTable.IsComposite)
				{
					expTable.RaiseBeforeUpdateRow(args);
				}				
			}

			// Commands, error and SQL status chosen by handlers are copied back to the caller
			// through the ref parameters.
			insertCommand = args.InsertCommand;
			deleteCommand = args.DeleteCommand;
			updateCommand = args.UpdateCommand;
			selectCommand = args.SelectCommand;
			error = args.Error;
			sqlStatus = args.SqlStatus;

			return args.Status;
		}
		
		internal RowEventStatusEnum RaiseAfterUpdateRow(DiagramSession dispatcher, C1DataRow targetRow, RowEventStatusEnum status, 
			ref System.Exception error, ref SqlResultStatusEnum sqlStatus, 	
			object insertCommand, object deleteCommand, object updateCommand, object selectCommand)
		{
			RowUpdateEventArgs args = new RowUpdateEventArgs(dispatcher, targetRow, status, error, sqlStatus, insertCommand, deleteCommand, updateCommand, selectCommand);

			if (AfterUpdateRow != null)
				this.AfterUpdateRow(targetRow.DataTable, args);

			SchemaObjects.BaseTable sTable = targetRow.DataTable.SchemaTable;
			for (int i=0; i<this._expressTables.Count; i++)
			{
				C1ExpressTable expTable = (C1ExpressTable)this._expressTables[i];
				if (expTable.SchemaTableName.Equals(sTable.Name))
				{
					expTable.RaiseAfterUpdateRow(args);
					break;
				}
			}
			if (this._expressTables.Count == 1)
			{
				C1ExpressTable expTable = (C1ExpressTable)this._expressTables[0];
				if (expTable.IsComposite)
				{
					expTable.RaiseAfterUpdateRow(args);
				}				
			}

			// Only error and SQL status flow back here; commands are passed in by value and
			// changes to them are not returned.
			error = args.Error;
			sqlStatus = args.SqlStatus;
			
			return args.Status;
		}
		
		internal void RaiseGetChildRows(C1DataRow parentRow, ref ArrayList childRows, string relationName)
		{
			// Without a handler the caller's child row list is left as it was.
			if (GetChildRows != null)
			{
				GetListEventArgs e = new GetListEventArgs(childRows, parentRow, relationName);
				GetChildRows(this, e);
				childRows = e.List;
			}
		}
		
		internal C1DataRow FindChildRow(C1DataRow childRow, string relationName)
		{
			return null;
		}
		
		internal DataSetEventStatusEnum RaiseBeforeGenerateSql(SchemaObjects.TableView tableView, FilterConditions filterConditions, DataSetEventStatusEnum status, ref object command, ref string sql)
		{
			C1ExpressTable table = C1ExpressServices.GetExpressTableByTableView(this, tableView);
			// Tables not attached to this connection get no event, and the incoming status is
			// returned unchanged.
			if (table != null)
			{
				ExpressGenerateSqlEventArgs args = new ExpressGenerateSqlEventArgs(tableView, filterConditions, status, command, sql);
				table.RaiseBeforeGenerateSql(args);
				command = args.Command;
				sql = args.Sql;
				return args.Status;
			}
			return status;
		}
		
		internal DataSetEventStatusEnum RaiseGenerateSql(SchemaObjects.TableView tableView, FilterConditions filterConditions, DataSetEventStatusEnum status, ref object command, ref string sql, string lookupATable, string lookupTable, string lookupDescField, string lookupKeyField)
		{
			C1ExpressTable table = C1ExpressServices.GetExpressTableByTableView(this, tableView);
			if (table != null)
			{
				ExpressGenerateSqlEventArgs args = new ExpressGenerateSqlEventArgs(tableView, filterConditions, status, command, sql, lookupATable, lookupTable, lookupDescField, lookupKeyField);
				table.RaiseAfterGenerateSql(args);
				command = args.Command;
				sql = args.Sql;
			}
			// The incoming status is returned even when a table handler ran; only the command and
			// SQL are taken from the handler.
			return status;
		}

		private void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
			if (e.Component is C1ExpressConnection)
			{
				C1ExpressConnection expConn = e.Component as C1ExpressConnection;
				// The tables are copied first because clearing ConnectionComponent can unregister
				// a table and change the live list during the loop.
				ArrayList expressTables = new ArrayList();
				for (int i=0;i<expConn.ExpressTablesArray.Count;i++)
				{
					expressTables.Add( expConn.ExpressTablesArray[i]);
				}
				for (int i=0;i<expressTables.Count;i++)
				{
					C1ExpressTable exptable = expressTables[i] as C1ExpressTable;
					exptable.ConnectionComponent = null;
				}
			}
			else if (e.Component is C1ExpressTable)
			{
				C1ExpressTable exptable = (C1ExpressTable)e.Component;
				// A removed table is detached only if it points to this connection.
				if (exptable.ConnectionComponent == this)
				{
					exptable.ConnectionComponent = null;
				}
			}
		}
		#endregion
	//---------------------------------------------------------------------
		#region ** Private methods

		//	Initializes a an occams connection object to connection
		//	with the current database.

		private void InitializeConnections()
		{
			string str = this.ConnectionString;
			SchemaObjects.Schema tempSchema = GetSchema();
			SchemaObjects.Connection conOccams = tempSchema.Connections[0];

			// check for right connection type, if they don't match, recreate all connections
			if (conOccams.ConnectionType != this._connectionType)
			{
				tempSchema.Connections.RemoveAt(0);
				conOccams = SchemaObjects.Connection.CreateConnection(tempSchema, this._connectionType);
			}

			switch (this._connectionType)
			{
				case ConnectionTypeEnum.SqlServer:
					// A SQL client connection is reused if one already exists; otherwise the old
					// connection is disposed before it is replaced.
					if (! (this._dbConnection is System.Data.SqlClient.SqlConnection))
					{
						if (this._dbConnection != null)
							this._dbConnection.Dispose();
						this._dbConnection = new System.Data.SqlClient.SqlConnection();
					}
					break;
				case ConnectionTypeEnum.SqlServerCe:
					{
						if (_dbConnection == null)
						{
							this._dbConnection = conOccams.CreateDBConnection();
						}
						else if (_dbConnection.GetType().FullName != "System.Data.SqlServerCe.SqlCeConnection")
						{
							_dbConnection.Dispose();
							_dbConnection = conOccams.CreateDBConnection();
						}
					}
					break;
				case ConnectionTypeEnum.Custom:
				case ConnectionTypeEnum.BorlandDataProvider:
					{
						// Custom and Borland provider connections are always recreated, even when the type
						// already matches.
						if (this._dbConnection != null)
							this._dbConnection.Dispose();
						this._dbConnection = conOccams.CreateDBConnection();
					}
					break;
				default:
					if (! (this._dbConnection is System.Data.OleDb.OleDbConnection))
					{
						if (this._dbConnection != null)
							this._dbConnection.Dispose();
						this._dbConnection = new System.Data.OleDb.OleDbConnection();
					}
					break;
			}

			//	before change occams connection's connection string,
			//	make sure the current connection string is valid by 
			//	assigning the design-time connection string to the
			//	connection component (may fall back to an empty string,
			//	if the design-time string is invalid)
			
			try
			{
				this._dbConnection.ConnectionString = str;
			}
			catch
			{
				this._dbConnection.ConnectionString = "";
			}
			
			// The schema connection takes the string the live connection accepted, so both hold
			// the same value, possibly empty.
			conOccams.ConnectionString = this._dbConnection.ConnectionString;
			conOccams.SqlInfo.AlwaysEscapeNames = this._alwaysEscapeNames;

			for (int i=0;i<this.Schema.Tables.Count;i++)
			{
				if (this.Schema.Tables[i] is DbTable)
				{
					DbTable dtable = this.Schema.Tables[i] as DbTable;
					// Only tables in Bound data mode are pointed at the connection; other modes
					// keep their own connection.
					if (dtable.DataMode == DataModeEnum.Bound)
					{
						dtable.Connection = conOccams;
					}
				}
			}
		}

		private static SchemaObjects.Schema InitSchema(SchemaObjects.Schema occamsSchema)
		{
			if (occamsSchema == null)
				occamsSchema = new SchemaObjects.Schema();
			// A default OLE DB connection and a first DataSetDef are added when missing;
			// constructing them with the schema registers them in its collections.
			if (occamsSchema.Connections.Count == 0)
			{
				SchemaObjects.C1OleDbConnection newConn = new SchemaObjects.C1OleDbConnection(occamsSchema);
				newConn.Name = "Connection_1";
			}

			if (occamsSchema.DataSetDefs.Count == 0)
			{
				SchemaObjects.DataSetDef tview = new SchemaObjects.DataSetDef(occamsSchema);
				tview.Name = "DataSetDef_1";
			}
			return occamsSchema;
		}
		
		internal void ApplyRelations()
		{
			C1ExpressRelation newRelation;
			
			// Each saved relation is rebuilt against this connection and linked to its view
			// relation, and the loaded flag stops EndInit from applying them again.
			foreach(SerializedExpressRelation sRelation in this._serializedRelations)
			{
				newRelation = new C1ExpressRelation(this, sRelation.RelationName,sRelation.ParentName,sRelation.ChildName);
				newRelation.RefreshViewRelation();
			}
			this._relationsLoaded = true;
		}
		/// <summary>
		/// Aggregated internal pool of C1DataSet objects.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual DiagramSessionPools ObjectPool
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// Gets or sets a XML serialized string representing schema (internal properties).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SerializedSchemaXML
		{
			get
			{
				// Unused schema elements are removed before the text is produced, so the saved
				// schema holds only what is in use.
				C1ExpressServices.RemoveUnusedSchemaElements(this);
				return SerializeSchema(Schema);
			}
			set
			{
				this._schemaString = value;
				// Setting the text replaces the schema at once, so any previous schema and its
				// initialized state are dropped.
				this._schema = LoadSchemaFromString();
			}
		}
		
		/// <summary>
		/// Reserved.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
			Browsable(false)]
		public Bitmap DummyImage
		{
			get
			{
				return _dummyImage;
			}

			set
			{
			}
		}
		/// <summary>
		/// Gets or sets a schema object representing internal properties.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SchemaObjects.Schema SerializedSchema
		{
			get
			{
				return this.Schema;
			}
			set
			{
				// Null is ignored and the current schema and text are kept.
				if (value != null)
					this._schema = value;
				else
					return;
				
				// The stored text is kept in step with the assigned schema so a later reload
				// yields the same schema.
				MemoryStream stream = new MemoryStream();
				this._schema.Save(stream);
				MemoryStream stream1 = new MemoryStream(stream.ToArray());
				stream.Close();
				StreamReader reader = new StreamReader(stream1);
				this._schemaString = reader.ReadToEnd();
				reader.Close();
				stream1.Close();
				if (this._schema != null)
					this._schema.IsExpress = true;
			}
		}
		
		/// <summary>
		/// Gets a schema object representing internal properties.
		/// </summary>
		protected internal SchemaObjects.Schema Schema
		{
			get
			{
				return GetSchema();
			}
		}

#endregion
	//---------------------------------------------------------------------
		#region ** Public data exposed

		/// <summary>
		/// Gets the internal data set object.
		/// </summary>
		[C1Description("C1ExpressConnection.DataSet", "Gets the internal data set object."),
			Browsable(false),
			C1Category("Misc")]
		public C1DataSet DataSet
		{
			get
			{
				return this._ds;
			}
		}

		/// <summary>
		/// Gets the collection of C1DataTable objects representing data in C1ExpressTable components attached to this C1ExpressConnection.
		/// </summary>
		[C1Description("C1ExpressConnection.DbTables", "Gets the collection of C1DataTable objects representing data in C1ExpressTable components attached to this C1ExpressConnection."),
			Browsable(false),
			C1Category("Misc")]
		public C1DataTableCollection DbTables
		{
			get
			{
				return this._ds.Tables;
			}
		}

		/// <summary>
		/// Gets the collection of C1DataTable objects attached to this C1ExpressConnection.
		/// </summary>
		[C1Description("C1ExpressConnection.ExpressTables", "Gets the collection of C1DataTable objects attached to this C1ExpressConnection."),
			Browsable(false),
			C1Category("Misc")]
		public ComponentCollection ExpressTables
		{
			get
			{
				// A new collection is built on each call, so changes to it do not touch the
				// registered tables.
				return new ComponentCollection((IComponent[])this._expressTables.ToArray(typeof(C1ExpressTable)));
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether all tables attached to the connection will be automatically filled
		/// with data when a data bound control requests data from it.
		/// </summary>
		[C1Description("C1ExpressConnection.FillOnRequest", "Gets or sets a value indicating whether all tables attached to the connection will be automatically filled with data when a data bound control requests data from it."),
			C1Category("Data"),
			DefaultValue(true)]
		public bool FillOnRequest
		{
			get
			{
				return _ds.FillOnRequest;
			}
			set
			{
				_ds.FillOnRequest = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether string comparisons are case-sensitive.
		/// </summary>
		[C1Description("C1ExpressConnection.CaseSensitive", "Determines whether string comparisons are case-sensitive."),
			C1Category("Misc"),
			DefaultValue(true)]
		public bool CaseSensitive
		{
			get
			{
				return this._ds.CaseSensitive;
			}
			set
			{
				this._ds.CaseSensitive = value;
			}
		}

		/// <summary>
		/// Gets or sets a value determining the type of string comparison.
		/// </summary>
		[C1Description("C1ExpressConnection.SortComparisonMode", "Determines the type of string comparison."),
			C1Category("Misc"),
			DefaultValue(SortComparisonMode.C1Data)]
		public SortComparisonMode SortComparisonMode
		{
			get
			{
				return this._ds.SortComparisonMode;
			}
			set
			{
				this._ds.SortComparisonMode = value;
			}
		}

		/// <summary>
		/// Gets or sets a value determining the locale information used in string comparisons.
		/// </summary>
		[C1Description("C1ExpressConnection.Locale", "Determines the locale information used in string comparisons."),
			C1Category("Misc")]
		public CultureInfo Locale
		{
			get
			{
				return this._ds.Locale;
			}
			set
			{
				this._ds.Locale = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether actions in handling a business logic event are deferred or performed immediately.
		/// </summary>
		[C1Description("C1ExpressConnection.ExecutionMode", "Gets or sets a value indicating whether actions in handling a business logic event are deferred or performed immediately."),
			C1Category("Misc"),
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExecutionModeEnum ExecutionMode
		{
			get
			{
				return this._ds.ExecutionMode;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether firing AfterChanges event is deferred.
		/// </summary>
		[C1Description("C1ExpressConnection.ChangeInProgress", "Gets or sets a value indicating whether firing AfterChanges event is deferred."),
			C1Category("Misc"),
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ChangeInProgress
		{
			get
			{
				return this._ds.ChangeInProgress;
			}
			set
			{
				this._ds.ChangeInProgress = value;
			}
		}

		/// <summary>
		/// Gets or sets a value determining the software (middleware or native) used to connect to the database.
		/// </summary>
		[DefaultValue(ConnectionTypeEnum.OleDb),
			Editor("C1.Data.Express.Designers.C1ExpressConnectionTypeEditor, C1.Data.Design.2", typeof(UITypeEditor)),
			C1Description("C1ExpressConnection.ConnectionType", "Gets or sets a value determining the software (middleware or native) used to connect to the database."),
			C1Category("Data")]
		public ConnectionTypeEnum ConnectionType
		{
			get
			{
				return this._connectionType;
				
			}
			set
			{
				ConnectionTypeEnum old = this._connectionType;
				
				this._connectionType = value;

				// The connection is rebuilt only outside initialization and only when the type
				// really changes; during load EndInit does it once.
				if (!this._isInitializing && (this._connectionType != old))
					InitializeConnections();
			}
		}
		/// <summary>
		/// Gets or sets the connection string used to connect to the database.
		/// </summary>
		[Editor("C1.Data.Express.Designers.C1ExpressConnectionStringEditor, C1.Data.Design.2", typeof(UITypeEditor)),
			SettingsBindable(true), 
			C1Description("C1ExpressConnection.ConnectionString", "Gets or sets the connection string used to connect to the database."),
			C1Category("Data")]
		public string ConnectionString
		{
			get
			{
				// During initialization the designer's value is kept apart from the live
				// connection, which may not yet be of the right type; InitializeConnections
				// applies it later.
				if (_isInitializing)
					return this._connectionStringForDesignTime;
				return this._dbConnection.ConnectionString;
			}
			set
			{
				if (this._isInitializing)
				{
					this._connectionStringForDesignTime = value;
				}
				else
				{
					// Outside initialization the live connection and the schema connection get the
					// same string, so both stay in step.
					this._dbConnection.ConnectionString = value;
					SchemaObjects.Schema expSchema = this.GetSchema();
					expSchema.Connections[0].ConnectionString = value;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether every name in generated SQL statements must be quoted to 
		/// avoid collision with database reserved keywords.
		/// </summary>
		[DefaultValue(true), 
			C1Description("C1ExpressConnection.AlwaysEscapeNames", "Gets or sets a value indicating whether every name in generated SQL statements must be quoted to avoid collision with database reserved keywords."),
			C1Category("Misc")]
		public bool AlwaysEscapeNames
		{
			get
			{
				return this._alwaysEscapeNames;
			}
			set
			{
				this._alwaysEscapeNames = value;
				// During initialization only the field is set; InitializeConnections copies it to
				// the schema connection at EndInit.
				if (!this._isInitializing)
				{
					SchemaObjects.Schema expschema = this.GetSchema();
					expschema.Connections[0].SqlInfo.AlwaysEscapeNames = value;
				}
			}
		}
		
		/// <summary>
		/// Gets the time to wait while trying to establish a connection before terminating the attempt and generating an error.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("C1ExpressConnection.ConnectionTimeout", "Gets the time to wait while trying to establish a connection before terminating the attempt and generating an error."),
			C1Category("Misc")]
		public int ConnectionTimeout
		{
			get
			{
				// Without a connection object, 15 seconds is reported as the timeout.
				if (this._dbConnection == null)
					return 15;
				return this._dbConnection.ConnectionTimeout;
			}
		}
		
		/// <summary>
		/// Gets the name of the current database or the database to be used once a connection is open.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("C1ExpressConnection.Database", "Gets the name of the current database or the database to be used once a connection is open."),
			C1Category("Misc")]
		public string Database
		{
			get
			{
				if (this._dbConnection == null)
					return "";
				return this._dbConnection.Database;
			}
		}
		
		/// <summary>
		/// Gets the location and file name of the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("C1ExpressConnection.DataSource", "Gets the location and file name of the data source."),
			C1Category("Misc")]
		public string DataSource
		{
			get
			{
				// Data source and provider are known only for OLE DB connections; other types
				// return an empty string.
				if (this._dbConnection is System.Data.OleDb.OleDbConnection)
					return ((System.Data.OleDb.OleDbConnection)(this._dbConnection)).DataSource;
				return "";
			}
		}
		
		/// <summary>
		/// For an OLE DB connection, gets the name of the OLE DB provider.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("C1ExpressConnection.Provider", "For an OLE DB connection, gets the name of the OLE DB provider."),
			C1Category("Misc")]
		public string Provider
		{
			get
			{
				if (this._dbConnection is System.Data.OleDb.OleDbConnection)
					return ((System.Data.OleDb.OleDbConnection)(this._dbConnection)).Provider;
				return "";
			}
		}
		
		
		/// <summary>
		/// Returns database connection object at run time.
		/// </summary>
		[Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("C1ExpressConnection.Connection", "Returns database connection object at run time."),
			C1Category("Data")]
		public SchemaObjects.Connection Connection
		{
			get
			{
				SchemaObjects.Schema expSchema = GetSchema();
				// Null is returned when the schema has no connection.
				if (expSchema == null || expSchema.Connections.Count == 0)
					return null;
				return expSchema.Connections[0];
			}
		}
		
		internal IComponent OwnDBConnection
		{
			get
			{
				return this._dbConnection as IComponent;
			}
		}
		
		/// <summary>
		/// Gets the list of tables attached to this connection.
		/// </summary>
		protected internal ArrayList ExpressTablesArray
		{
			get
			{
				return _expressTables;
			}
		}

		/// <summary>
		/// Member
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never)]
		public bool UseOwnerSite
		{
			get
			{
				return this._useOwnerSite;
			}
			set
			{
				this._useOwnerSite = value;
			}
		}

		/// <summary>
		/// Member
		/// </summary>
		[Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never)]
		public override ISite Site
		{
			get
			{
				// With UseOwnerSite set, the owner's site is used when the owner is sited, so this
				// component shares the owner's design-time services.
				if (_useOwnerSite && this._component != null && this._component.Site != null)
					return this._component.Site;
				return base.Site;
			}
			set
			{
				//	Unhook old event handler
				this._changeService =
						(IComponentChangeService)GetService(typeof(IComponentChangeService));
				if (this._changeService != null)
					this._changeService.ComponentRemoved -= new ComponentEventHandler(this.OnComponentRemoved);
	
				base.Site = value;
	
				//	Hook event handler for ComponentRemoved event
				this._changeService =
						(IComponentChangeService)GetService(typeof(IComponentChangeService));
				if (this._changeService != null)
					this._changeService.ComponentRemoved += new ComponentEventHandler(this.OnComponentRemoved);
			}
		}

		/// <summary>
		/// Gets the collection of C1ExpressConnection relations.
		/// </summary>
		[C1Description("C1ExpressConnection.Relations", "Gets the collection of C1ExpressConnection relations."),
			Editor("C1.Data.Express.Designers.C1ExpressRelationsEditor, C1.Data.Design.2", typeof(UITypeEditor)),
			C1Category("Data")]
		public C1ExpressRelationCollection Relations
		{
			get
			{
				return this._relations;
			}
		}

		/// <summary>
		/// Relations serialized into a stream
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public string SerializedRelations
		{
			get
			{
				SerializedExpressRelationCollection sRelations = new SerializedExpressRelationCollection();
				C1ExpressRelation eRelation;
				SerializedExpressRelation sRelation;
				
				for (int i=0;i<this._relations.Count; i++)
				{
					eRelation = this.Relations[i];
					sRelation = new SerializedExpressRelation();
					sRelation.RelationName = eRelation.SchemaRelationName;
					sRelation.ParentName = eRelation.ParentTableName;
					sRelation.ChildName = eRelation.ChildTableName;
					sRelations.Add(sRelation);
				}

				// serialize
				MemoryStream stream = new MemoryStream();
				
				// Create a serializer to serialize C1ExpressRelations
				Serializer serializer = new Serializer();
				serializer.Formatting = System.Xml.Formatting.Indented;
				serializer.Indentation = 2;

				// Serialize the object
				serializer.Serialize(stream,
					new SerializedExpressRelations(sRelations),
					null);
				MemoryStream stream1 = new MemoryStream(stream.ToArray());
				stream.Close();
				StreamReader reader = new StreamReader(stream1);
				String s = reader.ReadToEnd();
				reader.Close();
				stream1.Close();
				return s;
			}
			set
			{
				// A null or empty string leaves the saved relations as they were; they are only
				// applied later by ApplyRelations.
				if (value == null || value.Length == 0) return;

				MemoryStream stream = new MemoryStream();
				StreamWriter writer = new StreamWriter(stream);
				writer.Write(value);
				writer.Close();
				// As in ParseSchema, GetBuffer can hand the deserializer trailing zero bytes past
				// the written text.
				MemoryStream stream1 = new MemoryStream(stream.GetBuffer());
				stream.Close();
				Serializer xmlSerializer = new Serializer();
				SerializedExpressRelations sRelations =
					(SerializedExpressRelations)xmlSerializer.Deserialize(stream1,
						typeof(SerializedExpressRelations));
				// A result with no relation list leaves the earlier saved relations in place.
				if(sRelations != null && sRelations.Relations != null)
				{
					this._serializedRelations = sRelations.Relations;
				}
				stream1.Close();
			}
		}

		internal bool RelationsLoaded
		{
			get
			{
				return this._relationsLoaded;
			}
		}

		/// <summary>
		/// Whether the containing component is in design mode.
		/// </summary>
		protected bool InDesignMode
		{
			get
			{
				// The component counts as in design mode when it is itself, or when its owner is
				// sited in design mode.
				if (this.DesignMode)
					return true;

				if (this._component == null || this._component.Site == null)
					return false;

				return this._component.Site.DesignMode;
			}
		}

		/// <summary>
		/// Gets the FieldDefaults object containing default field settings.
		/// </summary>
		[C1Description("C1ExpressConnection.FieldDefaults", "Gets the FieldDefaults object containing default field settings."),
			C1Category("Misc"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public SchemaObjects.FieldDefaults FieldDefaults
		{
			get
			{
				return this._fieldDefaults;
			}
			set
			{
				this._fieldDefaults = value;
			}
		}

		#endregion
	//---------------------------------------------------------------------
		#region ** binary attributes
		protected new bool DesignMode
		{
			get
			{
				// With an owner, design mode is read through reflection from the owner's
				// IsDesignMode property, so every owner type must have that property or this
				// getter throws.
				return ( _component == null ? base.DesignMode : (bool )_component.GetType().GetProperty( "IsDesignMode" ).GetValue( _component, new object[]{} ) );
			}
		}

		protected internal IComponent Owner
		{
			get
			{
				return _component;
			}
		}
		#endregion
	}
}
