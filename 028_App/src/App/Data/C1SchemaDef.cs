/*
 * Holds one schema for a set of table and data set logic components, loads it from serialized XML
 * or from a copy shared through web application state, and routes data events from sessions to the
 * matching logic components. At startup, one of the GetSchemaFromResources methods records the
 * hosting page and schema name. It then either returns the serialized schema or marks that a
 * shared copy already exists. The first Schema read runs LoadSchema, which parses or fetches the
 * schema, raises CreateSchema and, at runtime on a page, publishes it under a key built from the
 * page type and name. _schemaXml and _schema are kept in step through the Schema setter and the
 * _loaded flag, which SerializedSchemaXML uses to regenerate the text lazily. Logic components
 * arrive through Add and EndInit, are linked to adapters and rowsets by BindTableLogic and
 * BindRowsets, and are looked up by table or diagram name in the event-forwarding methods.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Web;
using System.Web.UI;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;
using C1.Util;
using C1.Util.Design;
using C1.Util.Licensing;
using Schema = C1.Data.SchemaObjects.Schema;
using C1.Util.Localization;

namespace C1.Data
{
	/// <summary>
	/// The C1SchemaDef component contains definitions of C1TableLogic components
	/// and C1DataSetLogic components, and the other components referenced by the
	/// logic components. 
	/// 
	/// <P>The C1SchemaDef
	/// component can maintain a Schema object independently of its associated
	/// logic components, to allow maximum flexibility in the design and runtime
	/// operation of the data objects. Instances of the C1SchemaRef component
	/// referred to by the controls and logic components reference the Schema
	/// object in the C1SchemaDef component.</P>
	/// </summary>
	[Designer("C1.Data.Design.SchemaDefDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b")]
	[DesignerSerializer("C1.Data.Design.SchemaDefCodeDomSerializer, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b", typeof(CodeDomSerializer))]
	[LicenseProvider()]
	[ToolboxBitmap(typeof(C1SchemaDef), "C1SchemaDef.png")]
	public class C1SchemaDef : SchemaBase, ISupportInitialize, IComparerLocator
	{
		/// <summary>
		/// Dirty flag for the text form: set when SerializedSchema is assigned and cleared when
		/// SerializedSchemaXML is read; that read rewrites _schemaXml from _schema when the flag
		/// was set. Also exposed as DirtySchemaXml.
		/// </summary>
		private bool _loaded;
		/// <summary>
		/// Serialized schema text; when non-empty, LoadSchema parses it into _schema, and the
		/// Schema setter rewrites it from the object.
		/// </summary>
		private string _schemaXml = "";
		/// <summary>
		/// Current schema object; SetSchema and SerializedSchema can assign it without changing
		/// _schemaXml.
		/// </summary>
		private C1.Data.SchemaObjects.Schema _schema;
		/// <summary>
		/// Returned by DummyImage; each SchemaXml assignment replaces it with a fresh 1x1 bitmap.
		/// </summary>
		private Bitmap _dummyImage = new Bitmap(1, 1);
		/// <summary>
		/// Page passed as the container to a GetSchemaFromResources method; when set, its
		/// Application state holds the shared schema and session pools, and RunsAt reports
		/// WebForms.
		/// </summary>
		private Page _runningPage;
		/// <summary>
		/// Schema name given by the GetSchemaFromResources methods; it is combined with the page
		/// type name in the application-state keys.
		/// </summary>
		private string _schemaDefName = "";
		/// <summary>
		/// True once LoadSchema has built or parsed _schema, so later reads return it without
		/// locking or parsing again; SerializedSchema clears it.
		/// </summary>
		private bool _schemaLoaded;
		/// <summary>
		/// True when application state is known to hold the schema for this page type and name, so
		/// LoadSchema reads it from there instead of parsing.
		/// </summary>
		private bool _schemaReal;
		/// <summary>
		/// _runningPool serves when no page application exists; _applicationPool caches the pool
		/// stored in application state.
		/// </summary>
		private DiagramSessionPools _runningPool, _applicationPool;
		private IC1DataCache _cache;
		private IC1DataChangesCache _changesCache;
		/// <summary>
		/// Typed as object; Dispose and ClearIUpdatableRowsetCaches dispose it only if it
		/// implements IDisposable.
		/// </summary>
		private object _sessionCache;
		private SessionCacheProperties _sessionCacheProperties = new SessionCacheProperties();
		private DataObjectsAssemblyFlags _dataObjectsAssemblyFlags;
		private C1.Data.Design.DataLibraryOptions _designTimeOptions = new C1.Data.Design.DataLibraryOptions();
		/// <summary>
		/// While true, OnCreateSchema does not raise CreateSchema.
		/// </summary>
		private bool _designTimeLibraryInvocation;
		/// <summary>
		/// Created in Init; it checks new DataObjectsAssemblyFlags values and is what GetComparer
		/// returns.
		/// </summary>
		private C1.Util.Design.IValueComparer _dataObjectsAssemblyValidator;
		/// <summary>
		/// Fallback value for RunsAt when no page is recorded.
		/// </summary>
		private RunsAtEnum _runsAt;

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="C1SchemaDef"/> class.
		/// </summary>
		public C1SchemaDef()
		{
			// Both constructors run Init, so the flags validator exists before any property is
			// set.
			LicenseDisplay.CheckRuntimeLicense(typeof(C1SchemaDef), this);
			Init();
		}

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="C1SchemaDef"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="inf">Inf.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1SchemaDef(IComponent owner, string inf) : base(owner)
		{
			// The check uses the assembly that called this constructor together with inf; a
			// failing result throws LicenseException, so construction fails before Init runs.
			LicenseResult rt =
				LicenseDisplay.CheckRuntimeLicense(
				typeof(C1SchemaDef), this, 
				Assembly.GetCallingAssembly(), inf);
			if (!rt.IsRuntimeOk()) throw new LicenseException(typeof(C1SchemaDef));
			Init();
		}

		//-------------------------------------------------------------------------------

		private void Init()
		{
			// The validator is bound to this instance and the DataObjectsAssemblyFlags property
			// name; the property setter and GetComparer rely on it being non-null.
			_dataObjectsAssemblyValidator = 
				C1.Util.Design.FlagsConverter.NewUpdateValidator
				(this, "DataObjectsAssemblyFlags");
		}

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if this was called from the 
		/// component's Dispose() method.</param>
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			// The caches are released only on an explicit Dispose, not during finalization.
			if ( disposing )
			{
				// Each reference is set to null after disposal, so a repeated Dispose does not
				// dispose the same object twice.
				if (_cache != null) { _cache.Dispose(); _cache = null; }
				if (_changesCache != null) { _changesCache.Dispose(); _changesCache = null; }
				// The session cache is disposed only when it implements IDisposable, but it is
				// cleared in either case.
				if (_sessionCache != null) { 
					if (_sessionCache is IDisposable)
						((IDisposable) _sessionCache).Dispose(); 
					_sessionCache = null; }
				_dataObjectsAssemblyValidator = null;
			}
			// The base disposal runs on both paths, after the caches are released.
			base.Dispose (disposing);
		}
		#endregion

		//-------------------------------------------------------------------------------

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/BeginInit/*' />
		#region BeginInit
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginInit()
		{
		}
		#endregion

		//-------------------------------------------------------------------------------

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/EndInit/*' />
		#region EndInit
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndInit()
		{
			// Scans the assembly whose code called EndInit for DataClassAttribute instances.
			Assembly asm = Assembly.GetCallingAssembly();
			object[] attrs = asm.GetCustomAttributes(typeof(DataClassAttribute), false);
			foreach (DataClassAttribute attr in attrs)
			{
				// Each data class needs a public parameterless constructor; an instance is created
				// only so that its field values can be read.
				ConstructorInfo ci = attr.DataClass.GetConstructor(Type.EmptyTypes);
				object dataClass = ci.Invoke(null);
				// GetFields() returns public fields, both instance and static; non-public fields
				// are not examined.
				FieldInfo[] fi = attr.DataClass.GetFields();
				foreach (FieldInfo info in fi)
				{
					// Only fields declared exactly as C1SchemaRef match. Each match goes through
					// Add, so a table or data set logic that is already registered makes Add
					// throw.
					if (info.FieldType == typeof(C1SchemaRef))
						Add((C1SchemaRef) info.GetValue(dataClass));
				}
			}
		}
		#endregion

		//-------------------------------------------------------------------------------

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/GetSchemaFromResources/*' />
		#region GetSchemaFromResources
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetSchemaFromResources(ResourceManager resources, string schemaDefName,
			object container)
		{
			// Recording the page and name here is what later lets GetSchemaKey, LoadSchema,
			// ObjectPool and RunsAt work; a container that is not a Page leaves _runningPage null
			// and keeps everything local to this instance.
			_runningPage = container as Page;
			_schemaDefName = schemaDefName;
			// An earlier request can have published the schema only at runtime on a page with
			// application state.
			if (_runningPage != null && _runningPage.Application != null &&
				!InDesignMode)
			{
				// The key depends only on the page type and schema name, so every instance of the
				// same page class shares one entry.
				Schema schemaDefCopy = _runningPage.Application[GetSchemaKey()] as Schema;
				if (schemaDefCopy != null)	// use schema yet already loaded by compiled application
				{
					// Marks the shared copy as the source, so LoadSchema fetches it instead of
					// parsing; the empty return carries no schema text.
					_schemaReal = true;
					return "";
				}
			}
			// Otherwise returns the text stored under the schema name plus .SerializedSchemaXML;
			// ResourceManager.GetObject yields null when no such resource exists.
			return (string) resources.GetObject(
				schemaDefName + ".SerializedSchemaXML");
		}
		#endregion

		//-------------------------------------------------------------------------------

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/GetSchemaFromResources2/*' />
		#region GetSchemaFromResources2
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Schema GetSchemaFromResources2(ResourceManager resources, string schemaDefName,
			object container)
		{
			// Same lookup as GetSchemaFromResources, but the resource holds a Schema object rather
			// than text, and a shared copy yields null.
			_runningPage = container as Page;
			_schemaDefName = schemaDefName;
			if (_runningPage != null && _runningPage.Application != null &&
				!InDesignMode)
			{
				Schema schemaDefCopy = _runningPage.Application[GetSchemaKey()] as Schema;
				if (schemaDefCopy != null)	// use schema yet already loaded by compiled application
				{
					_schemaReal = true;
					return null;
				}
			}
			// The resource is cast to Schema, so a resource of another type throws
			// InvalidCastException.
			return (Schema)resources.GetObject(
				schemaDefName + ".SerializedSchema");
		}
		#endregion

		//-------------------------------------------------------------------------------

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/GetDesignTimeOptionsFromResources/*' />
		#region GetDesignTimeOptionsFromResources
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetDesignTimeOptionsFromResources(ResourceManager resources, string schemaDefName,
			object container)
		{
			// Uses DesignMode rather than InDesignMode; outside design mode the options resource
			// is never read.
			if (DesignMode)
			{
				return (string)resources.GetObject(
					schemaDefName + ".SerializedDesignTimeOptionsXML");
			}
			else
			{
				return "";
			}
		}
		#endregion

		//-------------------------------------------------------------------------------

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetSchemaFromResources3(object container, string schemaDefName, string schemaXml)
		{
			// Takes the XML text directly from the caller instead of a resource manager; the page
			// and shared-copy handling match the other two variants.
			_runningPage = container as Page;
			_schemaDefName = schemaDefName;
			if (_runningPage != null && _runningPage.Application != null &&
				!InDesignMode)
			{
				Schema schemaDefCopy = _runningPage.Application[GetSchemaKey()] as Schema;
				if (schemaDefCopy != null)	// use schema yet already loaded by compiled application
				{
					_schemaReal = true;
					return null;
				}
			}
			// Returned unchanged when no shared copy exists, including when no page was given.
			return schemaXml;
		}

		//-------------------------------------------------------------------------------

		private string GetSchemaKey()
		{
			// Requires _runningPage to be non-null; every caller reaches this only after checking
			// for a page or its application state. Two requests for the same page type and schema
			// name always produce the same key.
			return String.Format(CultureInfo.InvariantCulture, 
				Messages.SchemaSessionKeyFormat, _runningPage.GetType().FullName, _schemaDefName);
		}

		//-------------------------------------------------------------------------------

		private string GetSessionCacheKey()
		{
			// Same inputs as GetSchemaKey with a different format, so the session pools sit under
			// an application-state entry separate from the schema.
			return String.Format(CultureInfo.InvariantCulture, 
				Messages.PoolSessionKeyFormat, _runningPage.GetType().FullName, _schemaDefName);
		}


		//-------------------------------------------------------------------------------

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/Add/*' />
		#region Add
		[LocalizedDescription("C1SchemaDef.Add", "Adds an element to the list of C1SchemaRef components associated with the C1SchemaDef component.")]
		public void Add(C1.Data.C1SchemaRef schemaRef)
		{
			// Registers every component defined by the given reference; a reference with no
			// components adds nothing.
			foreach (System.ComponentModel.Component comp in schemaRef.DefComponents)
			{
				C1.Data.C1TableLogic table = comp as C1.Data.C1TableLogic;
				// A second table logic for a table name that is already covered is rejected;
				// components added earlier in this loop stay added when the exception is thrown.
				if (table != null && FindTableLogic(table.Table) != null)
				{
					throw new InvalidDataOperationException(Messages.DuplicateTableLogicError 
						+ table.Table);
				}
				C1.Data.C1DataSetLogic ds = comp as C1.Data.C1DataSetLogic;
				// Same rule for data set logic, keyed by the DataSetDef name.
				if (ds != null && FindDataSetLogic(ds.DataSetDef) != null)
				{
					throw new InvalidDataOperationException(Messages.DuplicateDataSetLogicError
						+ ds.DataSetDef);
				}
				// Reached only when neither duplicate check failed for this component.
				AddComponent(comp);
			}
		}
		#endregion

		//-------------------------------------------------------------------------------

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/SetSchema/*' />
		#region SetSchema
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSchema(C1.Data.SchemaObjects.Schema schema)
		{
			// Replaces the object only; _schemaXml and the load flags are left as they are.
			_schema = schema;
		}
		#endregion

		//-------------------------------------------------------------------------------

		internal void ResetSchema()
		{
			// Dropping the object and then reading Schema forces LoadSchema past its early return.
			// The schema is rebuilt from application state when a shared copy is marked, otherwise
			// from _schemaXml, or else as a new empty Schema.
			_schema = null;
			Schema schema = Schema;
			// Cleared after the reload so that SerializedSchemaXML does not rewrite the text from
			// the freshly loaded object.
			_loaded = false;
		}

		//-------------------------------------------------------------------------------

		internal void RebindTables()
		{
			BindTableLogic();
		}

		//-------------------------------------------------------------------------------

		internal void BindTableLogic()
		{
			// The local variable hides the field; reading Schema runs LoadSchema, so the schema
			// exists before binding starts.
			Schema _schema = Schema;
			foreach (System.ComponentModel.Component component in DefComponents)
			{
				C1.Data.C1TableLogic tableComp = component as C1.Data.C1TableLogic;
				// Table logic whose table name is not in the schema is skipped without error.
				if (tableComp != null && _schema.Tables.IndexOf(tableComp.Table) != -1)
				{
					C1.Data.SchemaObjects.Table table = _schema.Tables[tableComp.Table];
					if (tableComp.DataAdapter != null)
					{
						C1.Data.SchemaObjects.DbTable dbTable  = table as C1.Data.SchemaObjects.DbTable;
						// An adapter is accepted only on a DbTable in SqlBased mode; at runtime
						// any other table throws SchemaException, while in design mode the
						// mismatch is ignored.
						if (dbTable == null || dbTable.DataMode != DataModeEnum.SqlBased)
						{
							if (!InDesignMode)	// generate only in design mode
								throw new SchemaException(Messages.DataAdapterModeError, table.Name, table.GetType());
						}
						else
						{
							// Adapters that are not DbDataAdapter instances are left unbound.
							DbDataAdapter dataAdapter = tableComp.DataAdapter as DbDataAdapter;
							if (dataAdapter != null)
							{
								// Table mappings are updated in both modes, but the adapter is
								// attached to the schema table only at runtime.
								C1.Data.Design.DesignTimeHelper.UpdateAdapterTableMappings(tableComp.DataAdapter, dbTable);
								if (!InDesignMode)
									dbTable.DataAdapter = tableComp.DataAdapter;
							}
						}
					}
				}
			} // foreach
		}

		//-------------------------------------------------------------------------------

		internal void BindRowsets(C1.Data.InternalImpl.DiagramSession diagramSession)
		{
			// Every rowset's link is cleared first, so a rowset whose logic component was removed
			// or renamed does not keep pointing at it.
			foreach (RowsetBase rowset in diagramSession.RowsetSession.Rowsets)
			{
				rowset.GetExtendedTable().RowsetDef = null;
			}

			foreach (System.ComponentModel.Component component in DefComponents)
			{
				C1.Data.C1TableLogic tableComp = component as C1.Data.C1TableLogic;
				// Reads the _schema field directly, so the schema must already be loaded when this
				// runs.
				if (tableComp != null && _schema.Tables.IndexOf(tableComp.Table) != -1)
				{
					C1.Data.SchemaObjects.SimpleTable table = _schema.Tables[tableComp.Table] as C1.Data.SchemaObjects.SimpleTable;
					// Table logic is attached to the rowset found for its schema table; if this
					// session has no such rowset, nothing is linked.
					RowsetBase rowset = diagramSession.FindRowset(table);
					if (rowset != null)
					{
						rowset.GetExtendedTable().RowsetDef = tableComp;
					}
				}
				else
				{
					C1.Data.C1DataSetLogic ds = component as C1.Data.C1DataSetLogic;
					// Reached for components that are not table logic bound to a known table; data
					// set logic is matched by diagram name.
					if (ds != null && _schema.DataSetDefs.IndexOf(ds.DataSetDef) != -1)
					{
						C1.Data.SchemaObjects.Diagram diagram = _schema.DataSetDefs[ds.DataSetDef];
						// The same data set logic becomes the definition for the rowset of every
						// table view in its diagram.
						foreach (C1.Data.SchemaObjects.TableView tableView in diagram.TableViews)
						{
							RowsetBase rowset = diagramSession.FindViewRowset(tableView);
							if (rowset != null)
							{
								rowset.GetExtendedTable().RowsetDef = ds;
							}
						}
					}
				}
			} // foreach
		}

		//-------------------------------------------------------------------------------

		internal Schema LoadSchema()
		{
			// Once the schema is loaded, repeated Schema reads return the cached object without
			// touching application state.
			if (_schema != null && _schemaLoaded)
				return _schema;
			// Without a page, loading is local to this instance and no lock is taken.
			HttpApplicationState app = 
				_runningPage == null ? null : _runningPage.Application;
			// The application lock keeps concurrent requests from loading and publishing the same
			// key at once; the finally block releases it even if parsing or a CreateSchema handler
			// throws.
			if (app != null) app.Lock();
			try
			{
				// When a shared copy was marked, it is used directly; _schemaLoaded stays false on
				// this path, so later reads fetch it again, and CreateSchema is not raised. If the
				// entry is gone, control falls through to parsing.
				if (_schemaReal && app != null)
				{
					_schema = app[GetSchemaKey()] as Schema;
					if (_schema != null)	// use schema yet already loaded by compiled application
					{
						return _schema;
					}
				}
				// Text takes priority over an object assigned through SetSchema or
				// SerializedSchema: a non-empty _schemaXml replaces _schema here.
				if (!string.IsNullOrEmpty(_schemaXml))
				{
					// skip BOM headers of the XML input stream
					MemoryStream input = new MemoryStream();
					// A StreamWriter over a stream writes UTF-8 without a byte order mark, and
					// closing it also closes input; ToArray still works on a closed MemoryStream,
					// so the bytes are copied into a fresh readable stream for Schema.Load.
					StreamWriter sw = new StreamWriter(input);
					sw.Write(_schemaXml);
					sw.Close();
					MemoryStream clean = new MemoryStream(input.ToArray());
					input.Close();
					_schema = Schema.Load(clean);
					clean.Close();
				}
				else
				{
					// With no text, an object assigned earlier is kept; an empty Schema is created
					// only when none exists.
					if (_schema == null)
						_schema = new Schema();
				}
				// Set before raising CreateSchema, so a handler that reads Schema gets this object
				// instead of starting another load.
				_schemaLoaded = true;
				OnCreateSchema();
				// Published only at runtime, and only once. After that, GetSchemaFromResources on
				// other instances of the same page type finds the copy and skips the resource
				// text.
				if (!_schemaReal && app != null && !InDesignMode)
				{
					app[GetSchemaKey()] = _schema; 
					_schemaReal = true;
				}
			}
			finally
			{
				if (app != null) app.UnLock();
			}
			return _schema;
		}

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Raises the OnBeforeUpdate event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual C1.Data.DataSetEventStatusEnum OnBeforeUpdate(string diagramName, C1.Data.InternalImpl.DiagramSession diagramSession, ref Exception error)
		{
			// Without data set logic for the diagram, the update proceeds with Continue.
			C1DataSetLogic ds = FindDataSetLogic(diagramName);
			if (ds != null)
			{
				return ds.RaiseBeforeUpdate(diagramSession, ref error);
			}
			else
			{
				return DataSetEventStatusEnum.Continue;
			}
		}

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Raises the OnAfterUpdate event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual C1.Data.DataSetEventStatusEnum OnAfterUpdate(string diagramName, C1.Data.InternalImpl.DiagramSession diagramSession, DataSetEventStatusEnum status, Exception errors)
		{
			// Here the incoming status is passed through unchanged when no logic handles the
			// diagram.
			C1DataSetLogic ds = FindDataSetLogic(diagramName);
			if (ds != null)
			{
				return ds.RaiseAfterUpdate(diagramSession, status, errors);
			}
			else
			{
				return status;
			}
		}

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Raises the OnBeforeGenerateSql event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual C1.Data.DataSetEventStatusEnum OnBeforeGenerateSql(C1.Data.SchemaObjects.TableView diagEntity, FilterConditions filter, C1.Data.DataSetEventStatusEnum status, ref object command, ref string sql)
		{
			// The data set logic is found through the name of the diagram that owns the table
			// view.
			C1DataSetLogic ds = FindDataSetLogic(diagEntity.Diagram.Name);
			if (ds != null)
			{
				return ds.RaiseBeforeGenerateSql(diagEntity, filter, status, ref command, ref sql);
			}
			else
			{
				return status;
			}
		}

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Raises the OnAfterGenerateSql event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual C1.Data.DataSetEventStatusEnum OnAfterGenerateSql( 
			C1.Data.SchemaObjects.TableView diagEntity, FilterConditions filter, 
			C1.Data.DataSetEventStatusEnum status, ref object command, ref string sql,
			string clauseFields, string clauseFrom, string clauseWhere, string clauseOrderBy )
		{
			// Unlike OnBeforeGenerateSql, the path with no logic returns Continue rather than the
			// incoming status.
			C1DataSetLogic ds = FindDataSetLogic(diagEntity.Diagram.Name);
			if (ds != null)
			{
				return ds.RaiseAfterGenerateSql(diagEntity, filter, status, ref command, ref sql,
					clauseFields, clauseFrom, clauseWhere, clauseOrderBy);
			}
			else
			{
				return DataSetEventStatusEnum.Continue;
			}
		}

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Raises the OnBeforeUpdateRow event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual RowEventStatusEnum OnBeforeUpdateRow( 
			C1.Data.InternalImpl.DiagramSession diagramSession, string diagramName,
			C1DataRow row, RowEventStatusEnum status, ref Exception errors,
			ref SqlResultStatusEnum sqlStatus, ref object insertCommand, 
			ref object deleteCommand, ref object updateCommand, ref object selectCommand)
		{
			// Data set logic runs first and table logic second; status and the ref arguments flow
			// through both, so the table logic sees, and may override, the result of the data set
			// logic.
			C1DataSetLogic ds = FindDataSetLogic(diagramName);
			if (ds != null)
			{
				status = ds.RaiseBeforeUpdateRow(diagramSession, row, status, 
					ref errors, ref sqlStatus, ref insertCommand, ref deleteCommand, 
					ref updateCommand, ref selectCommand);
			}

			// The table logic is found by the schema table name of the row's table, independently
			// of the diagram.
			C1TableLogic table = FindTableLogic(row.DataTable.SchemaTable.Name);
			if (table != null)
			{
				status = table.RaiseBeforeUpdateRow(diagramSession, row, status, 
					ref errors, ref sqlStatus, ref insertCommand, ref deleteCommand, 
					ref updateCommand, ref selectCommand);
			}
			// With neither logic present, the incoming status is returned unchanged.
			return status;
		}

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Raises the OnAfterUpdateRow event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual RowEventStatusEnum OnAfterUpdateRow( 
			C1.Data.InternalImpl.DiagramSession diagramSession, string diagramName,
			C1DataRow row, RowEventStatusEnum status, ref Exception errors,
			ref SqlResultStatusEnum sqlStatus, object insertCommand, 
			object deleteCommand, object updateCommand, object selectCommand)
		{
			// Same order as OnBeforeUpdateRow, but the commands are passed by value, so handlers
			// cannot replace the caller's references.
			C1DataSetLogic ds = FindDataSetLogic(diagramName);
			if (ds != null)
			{
				status = ds.RaiseAfterUpdateRow(diagramSession, row, status,
					ref errors, ref sqlStatus, insertCommand, 
					deleteCommand, updateCommand, selectCommand);
			}

			C1TableLogic table = FindTableLogic(row.DataTable.SchemaTable.Name);
			if (table != null)
			{
				status = table.RaiseAfterUpdateRow(diagramSession, row, status,
					ref errors, ref sqlStatus, insertCommand, 
					deleteCommand, updateCommand, selectCommand);
			}
			return status;
		}

		//-------------------------------------------------------------------------------

		internal C1.Data.DataSetEventStatusEnum HandleBeforeReaderCreate(C1.Data.InternalImpl.DiagramSession diagramSession, 
			string diagramName, C1.Data.SchemaObjects.TableView diagEntity, 
			FilterConditions filter, C1.Data.DataSetEventStatusEnum status, 
			object command, string sql, ref IDataReader reader)
		{
			// Lets the data set logic supply or replace the reader through the ref argument before
			// the fetch; without that logic the fetch continues.
			C1DataSetLogic ds = FindDataSetLogic(diagramName);
			if (ds != null)
			{
				return ds.RaiseBeforeFetch(diagramSession, diagEntity, filter, status, 
					command, sql, ref reader);
			}
			else
			{
				return DataSetEventStatusEnum.Continue;
			}
		}

		//-------------------------------------------------------------------------------

		internal C1.Data.DataSetEventStatusEnum HandleReaderCreated(C1.Data.InternalImpl.DiagramSession diagramSession, 
			string diagramName, C1.Data.SchemaObjects.TableView diagEntity, 
			FilterConditions filter, C1.Data.DataSetEventStatusEnum status, 
			object command, string sql, IDataReader reader)
		{
			// Gives the data set logic the created reader after the fetch.
			C1DataSetLogic ds = FindDataSetLogic(diagramName);
			if (ds != null)
			{
				return ds.RaiseAfterFetch(diagramSession, diagEntity, filter, status, 
					command, sql, reader);
			}
			else
			{
				return DataSetEventStatusEnum.Continue;
			}
		}

		//-------------------------------------------------------------------------------

		internal void NotifyBeforeRowChange(C1.Data.InternalImpl.DiagramSession diagramSession, string diagramName,
			C1.Data.C1DataTable dataTable, C1.Data.C1DataRow row,
			C1.Data.C1DataRow inputRow)
		{
			// Table-level notification needs a table, but the data set logic is notified even when
			// dataTable is null.
			if (dataTable != null)
			{
				C1.Data.C1DataTable table = null;
				C1.Data.C1DataRow inputTableRow = null;
				// A table over a simple entity is its own target, with row as the affected row.
				if (dataTable.InternalRowset is SimpleEntityRowset)
				{
					table = dataTable;
					inputTableRow = row;
				}
				else
				{
					// For a table over a diagram entity, the table logic of the underlying
					// entity's extended table is notified with inputRow instead of row. Other
					// rowset types leave table null, and the table logic is skipped.
					inputTableRow = inputRow;
					SimpleDiagramEntityRowset drowset 
						= dataTable.InternalRowset as SimpleDiagramEntityRowset;
					if (drowset != null)
					{
						table = drowset.SimpleEntityRef.Target().GetExtendedTable();
					}
				}

				if (table != null)
				{
					// Table logic is notified before the data set logic.
					C1TableLogic tl = FindTableLogic(table.SchemaTable.Name);
					if (tl != null) 
						tl.RaiseChangesAccepted(diagramSession, table, inputTableRow);
				}
			}

			// The data set logic receives the original dataTable and row, not the resolved entity
			// table.
			C1DataSetLogic ds = FindDataSetLogic(diagramName);
			if (ds != null)
			{
				ds.RaiseChangesAccepted(diagramSession, dataTable, row);
			}
		}

		//-------------------------------------------------------------------------------

		internal void NotifyRowChange(C1.Data.InternalImpl.DiagramSession diagramSession, string diagramName,
			C1.Data.C1DataTable dataTable, C1.Data.C1DataRow row,
			C1.Data.C1DataRow inputRow)
		{
			// Resolves the table the same way as NotifyBeforeRowChange, but raises the rejected
			// events on both logic components.
			C1.Data.C1DataTable table = null;
			C1.Data.C1DataRow inputTableRow = null;
			if (dataTable != null)
			{
				if (dataTable.InternalRowset is SimpleEntityRowset)
				{
					table = dataTable;
					inputTableRow = row;
				}
				else
				{
					inputTableRow = inputRow;
					SimpleDiagramEntityRowset drowset 
						= dataTable.InternalRowset as SimpleDiagramEntityRowset;
					if (drowset != null)
					{
						table = drowset.SimpleEntityRef.Target().GetExtendedTable();
					}
				}

				if (table != null)
				{
					C1TableLogic tl = FindTableLogic(table.SchemaTable.Name);
					if (tl != null) 
						tl.RaiseChangesRejected(diagramSession, table, inputTableRow);
				}
			}

			C1DataSetLogic ds = FindDataSetLogic(diagramName);
			if (ds != null)
			{
				ds.RaiseChangesRejected(diagramSession, dataTable, row);
			}
		}

		#region ** events

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/CreateSchema/*' />
		#region CreateSchema
		[LocalizedCategory("Schema")]
		[LocalizedDescription("C1SchemaDef.CreateSchema", "Fired after the Schema object has been created at startup.")]
		public event System.EventHandler CreateSchema;

		private void OnCreateSchema()
		{
			// Not raised while DesignTimeLibraryInvocation is set; when a page is present,
			// handlers run while LoadSchema holds the application lock.
			if (CreateSchema != null && !_designTimeLibraryInvocation) CreateSchema(this, System.EventArgs.Empty);
		}
		#endregion

		#endregion events

		#region ** object model

		//============================================================


		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/SchemaXml/*' />
		#region SchemaXml
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SchemaXml
		{
			// Reading goes through SerializedSchemaXML, so a pending object change is written back
			// to text first.
			get { return SerializedSchemaXML; }
			// Sets the text only; _schema and _schemaLoaded are unchanged, so an already loaded
			// schema is not parsed again until it is reset.
			set { _schemaXml = value; _dummyImage = new Bitmap(1, 1); }
		}
		#endregion

		#region Serialized Properties

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/SerializedSchemaXML/*' />
		#region SerializedSchemaXML
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SerializedSchemaXML
		{
			get 
			{
				// When the object was assigned after the last read, the Schema setter serializes
				// it back into _schemaXml before the text is returned.
				if (_loaded && _schema != null)
					Schema = _schema;
				// Cleared on every read, so the text is rewritten at most once per assignment.
				_loaded = false;
				return _schemaXml; 
			}
			set { _schemaXml = value; }
		}
		#endregion

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/SerializedSchema/*' />
		#region SerializedSchema
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Schema SerializedSchema
		{
			get { return _schema; }
			set 
			{ 
				// Assigning the object marks the text dirty and the load as pending; the next
				// LoadSchema replaces this object if _schemaXml is non-empty at that time.
				_schema = value; 
				_schemaLoaded = false;
				_loaded = true;
			}
		}
		#endregion 

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/DummyImage/*' />
		#region DummyImage
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public System.Drawing.Bitmap DummyImage
		{
			// The setter ignores any value assigned.
			get { return _dummyImage; }
			set { }
		}           
		#endregion

		#endregion

		//============================================================

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/Schema/*' />
		#region Schema
		[LocalizedCategory("Schema"), LocalizedDescription("C1SchemaDef.Schema", "Returns or sets the Schema object.")]
		public override Schema Schema
		{
			get
			{
				// Reading may parse XML, read application state and raise CreateSchema, as
				// LoadSchema does.
				return LoadSchema();
			}
			set
			{
				// The value must not be null, since Save is called on it; _schemaLoaded is left
				// unchanged.
				_schema = value;
				MemoryStream stream = new MemoryStream();
				_schema.Save(stream);
				// The saved bytes are read back from a new stream positioned at the start;
				// StreamReader detects and drops any byte order mark, so _schemaXml begins with
				// the XML itself.
				MemoryStream input = new MemoryStream(stream.ToArray()); // skip BOM headers
				stream.Close();
				StreamReader sr = new StreamReader(input);
				_schemaXml = sr.ReadToEnd();
				sr.Close();
				input.Close();
			}
		}	
		#endregion

		//============================================================

		#region ** DataLibraryOptions property
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public C1.Data.Design.DataLibraryOptions DataLibraryOptions
		{
			get { return _designTimeOptions; }
			set { _designTimeOptions = value; }
		}
		#endregion

		//============================================================

		#region ** ObjectPool property

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/ObjectPool/*' />
		#region ObjectPool
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual DiagramSessionPools ObjectPool
		{
			get
			{
				// Once the application-wide pool is cached, it is returned even if a pool was
				// assigned through the setter.
				if (_applicationPool != null)
					return _applicationPool;
				HttpApplicationState app = 
					_runningPage == null ? null : _runningPage.Application;
				// Without a page application, a pool local to this instance is created on first
				// use.
				if (app == null)
				{
					if (_runningPool == null) 
						_runningPool = new DiagramSessionPools();
					return _runningPool;
				}

				// else (that is, when run in webform) get the Application object's pointer
				app.Lock();
				// Under the application lock, an existing pool for this page type and schema name
				// is reused; otherwise a new one is stored, so all instances of that page share
				// one pool.
				try
				{
					_applicationPool = app[GetSessionCacheKey()] as DiagramSessionPools;
					if (_applicationPool != null)
						return _applicationPool;

					_applicationPool = new DiagramSessionPools();
					app[GetSessionCacheKey()] = _applicationPool;
				}
				finally
				{
					app.UnLock();
				}
				return _applicationPool;
			}
			set 
			{					
				// Only the local pool is replaced, and it is returned only while no page
				// application is in use.
				_runningPool = value;
			}
		} 
		#endregion

		#endregion

		//============================================================

		#region ** Cache property

		#region Cache
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IC1DataCache Cache
		{
			get { return _cache; }
			set { _cache = value; }
		} 
		#endregion

		#endregion

		//============================================================

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/ChangesCache/*' />
		#region ChangesCache
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IC1DataChangesCache ChangesCache
		{
			get { return _changesCache; }
			set { _changesCache = value; }
		} 
		#endregion

		//============================================================

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/SessionCache/*' />
		#region SessionCache
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object SessionCache
		{
			get { return _sessionCache; }
			set { _sessionCache = value; }
		}
		#endregion

		//============================================================

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/SessionCacheProperties/*' />
		#region SessionCacheProperties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("Misc")]
		[LocalizedDescription("C1SchemaDef.SessionCacheProperties", "Gets the SessionCacheProperties object containing default session cache settings.")]
		public SessionCacheProperties SessionCacheProperties
		{
			get { return _sessionCacheProperties; }
			set { _sessionCacheProperties = value; }
		}
		#endregion

		//============================================================

		#region ** DesignTimeLibraryInvocation property
		internal bool DesignTimeLibraryInvocation
		{
			get { return _designTimeLibraryInvocation; }
			set { _designTimeLibraryInvocation = value; }
		}
		#endregion

		//============================================================

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/DirtySchemaXml/*' />
		#region DirtySchemaXml
		[EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool DirtySchemaXml
		{
			// Same flag that SerializedSchemaXML uses to decide whether to rewrite the text from
			// the object.
			get
			{ return _loaded; }
			set { _loaded = value; }
		}
		#endregion

		//============================================================

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/DataObjectsAssemblyFlags/*' />
		#region DataObjectsAssemblyFlags 
		[DefaultValue(DataObjectsAssemblyFlags.None)]
		[LocalizedCategory("Misc")]
		[LocalizedDescription("C1SchemaDef.DataObjectsAssemblyFlags", "Flags affecting generated classes in the data objects assembly (*.DataObjects.dll).")]
		public DataObjectsAssemblyFlags DataObjectsAssemblyFlags
		{
			get { return _dataObjectsAssemblyFlags; }
			set
			{
				if (_dataObjectsAssemblyValidator.AreEqual(
					_dataObjectsAssemblyFlags, value))

					_dataObjectsAssemblyFlags = value;
			}
		}
		#endregion

		//============================================================

		#region InternalRunsAt
		internal RunsAtEnum InternalRunsAt
		{
			// Consulted by RunsAt only when no page has been recorded.
			get { return _runsAt; }
			set { _runsAt = value; }
		}
		#endregion

		//============================================================

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/RunsAt/*' />
		#region RunsAt
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedCategory("Misc"), LocalizedDescription("C1SchemaDef.RunsAt", "Returns a value indicating where the instance of the data library is running.")]
		public RunsAtEnum RunsAt
		{
			get
			{ 
				// A recorded page always takes precedence over InternalRunsAt.
				if (_runningPage != null) return RunsAtEnum.WebForms;
				return _runsAt;
			}
		}
		#endregion

		//============================================================

		/// <include file='CodeComments/C1SchemaDef.xml' path='C1SchemaDef/SerializedDesignTimeOptionsXML/*' />
		#region SerializedDesignTimeOptionsXML
		// the serialized XML for the design time options
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string SerializedDesignTimeOptionsXML
		{
			// Reads and writes go through the options object, so the text is rebuilt on every get.
			get { return _designTimeOptions.SaveToString(false); }
			set { _designTimeOptions.LoadFromString(value, false); }
		}
		#endregion

		#endregion object model

		//============================================================

		IValueComparer IComparerLocator.GetComparer(
			string propertyName)
		{
			// The same validator is returned whatever property name is asked for.
			return _dataObjectsAssemblyValidator;
		}

		/// <summary>
		/// The session cache of the rowsets that take updates is dropped; it is built again on
		/// the next fill.
		/// </summary>
		internal void ClearIUpdatableRowsetCaches()
		{
			// The reference is cleared whether or not the cache is disposable, as in Dispose.
			if (_sessionCache is IDisposable)
				((IDisposable) _sessionCache).Dispose();
			_sessionCache = null;
		}

		/// <summary>
		/// Tells the logic components of the schema that the changes of a data set were accepted.
		/// </summary>
		internal void AcceptChanges(C1.Data.InternalImpl.DiagramSession diagramSession, object xmlSchema,
			C1DataTable table, C1DataRow row, object state)
		{
			// Every component in DefComponents that derives from BaseLogic is notified with the
			// same table and row, whatever table or data set it is bound to.
			foreach (System.ComponentModel.Component component in DefComponents)
			{
				BaseLogic logic = component as BaseLogic;
				if (logic != null)
					logic.RaiseChangesAccepted(diagramSession, table, row);
			}
		}

		/// <summary>
		/// Tells the logic components of the schema that the changes of a data set were rejected.
		/// </summary>
		internal void RejectChanges(C1.Data.InternalImpl.DiagramSession diagramSession, object xmlSchema,
			C1DataTable table, C1DataRow row, object state)
		{
			// Mirrors AcceptChanges, raising the rejected event instead.
			foreach (System.ComponentModel.Component component in DefComponents)
			{
				BaseLogic logic = component as BaseLogic;
				if (logic != null)
					logic.RaiseChangesRejected(diagramSession, table, row);
			}
		}
	}
}
