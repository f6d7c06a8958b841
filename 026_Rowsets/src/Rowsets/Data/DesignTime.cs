/*
 * Provides two components for a design surface that share a data schema. C1SchemaDef owns the
 * Schema, and C1SchemaRef points at one by the site name of a C1SchemaDef found in any open
 * designer, reading its Schema through it. C1SchemaDef keeps the schema both as an object and as
 * XML text and rebuilds one from the other on demand. On a Web Forms page it shares the loaded
 * schema and a session pool in application state, under keys built from the page type and schema
 * name. It also routes update, SQL-generation, fetch and change notifications to registered
 * table-logic and dataset-logic components, found by table or diagram name.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Data.Common;
using System.Web;
using System.Globalization;
using System.Resources;
using System.ComponentModel.Design.Serialization;

using C1.Util.Licensing;
using C1.Data.SchemaObjects;
using C1.Data.Design;
using C1.Data.InternalImpl;
using C1.Util.Localization;
using C1.Util.Design;

namespace C1.Data
{
	#region C1SchemaRef
	//-------------------------------
	[DesignerAttribute("C1.Data.Design.SchemaComponentDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b"), ToolboxBitmap(typeof(C1SchemaRef), "C1SchemaRef.png")]
	public class C1SchemaRef : SchemaBase
	{
		#region ** fields
		//-------------------------------

		private string _schemaDef = "";
		/// <summary>
		/// Cached result of the last FindSchemaDef search; null until a match is found, and cleared
		/// at the start of every search.
		/// </summary>
		private C1SchemaDef _schemaDefComp;

		//-------------------------------
		#endregion ** fields


		#region ** ctor
		//-------------------------------

		public C1SchemaRef() : base()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1SchemaRef(System.ComponentModel.IComponent owner) : base(owner)
		{
		}

		//-------------------------------
		#endregion ** ctor


		#region ** private functions
		//-------------------------------

		internal C1SchemaDef FindSchemaDef(bool generateErrorEvent)
		{
			// The cache is cleared first, so a failed search leaves null rather than a component
			// found earlier.
			_schemaDefComp = null;
			// An empty name, a component without a site, or a host without a designer event
			// service all end the search with null and no message.
			if (_schemaDef.Length == 0)
				return null;
			if (this.Site == null)
				return null;
			System.ComponentModel.Design.IDesignerEventService des = this.Site.GetService(typeof(System.ComponentModel.Design.IDesignerEventService)) as System.ComponentModel.Design.IDesignerEventService;
			if (des == null)
				return null;
			//
			foreach (System.ComponentModel.Design.IDesignerHost host in des.Designers)
			{
				IContainer c = (IContainer)(host.Container);
				if (c != null)
				{
					// The null check in the loop condition ends the scan at the first match, and
					// it also keeps later hosts from being scanned. For example, with hosts A and
					// B both holding a definition named "s1", the one in A is kept.
					for (int i = 0; _schemaDefComp == null && i < c.Components.Count; i++)
					{
						C1SchemaDef l = c.Components[i] as C1SchemaDef;
						if (l != null && l.Site != null && l.Site.Name == _schemaDef)
							_schemaDefComp = l;
					}
				}
			}

			if (_schemaDefComp == null)
			{
				// The message box appears only when the caller asks for it and the component is in
				// design mode; the setter and SchemaDefComp pass false.
				if (generateErrorEvent && this.InDesignMode)
					ShowNotFoundMessage();
			}

			return _schemaDefComp;
		}

		internal void ShowNotFoundMessage()
		{
			System.Windows.Forms.MessageBox.Show(Site.Name + ": " + ResourceStrings.SchemaDefClassName + " component " + _schemaDef + " not found in the open documents", ResourceStrings.ProductName);
		}

		//-------------------------------
		#endregion ** private functions


		#region ** user current functions
		//-------------------------------

		[Editor("C1.Data.Design.SchemaNameEditor, C1.Data.Design.2", typeof(UITypeEditor))]
		[LocalizedCategory("Schema")]
		[LocalizedDescription("C1SchemaRef.SchemaDef", "Returns or sets the name of the C1SchemaDef component referred to by this component.")]
		public string SchemaDef
		{
			get { return _schemaDef; }
			set
			{
				// Each assignment re-resolves the name at once without a message, so the cached
				// component follows the new name or becomes null.
				_schemaDef = value;
				FindSchemaDef(false);
			}
		}

		internal C1SchemaDef SchemaDefComp
		{
			get
			{
				// If no component was found, the search runs again on each access, so a definition
				// added to an open document later is picked up.
				if (_schemaDefComp == null)
					FindSchemaDef(false);
				return _schemaDefComp;
			}
		}
		#endregion ** user current functions


		[LocalizedDescription("C1SchemaRef.Schema", "Returns the Schema object of the C1SchemaDef component referred to by this component.")]
		public override C1.Data.SchemaObjects.Schema Schema
		{
			get
			{
				// Returns null when the referenced definition can't be resolved. The setter below
				// discards any assigned value, because the schema belongs to the C1SchemaDef.
				C1SchemaDef sd = this.SchemaDefComp;
				if (sd == null)
					return null;
				return sd.Schema;
			}
			set
			{
			}
		}
	}
	#endregion C1SchemaRef


	#region C1SchemaDef
	[System.ComponentModel.LicenseProviderAttribute(), DesignerSerializer("C1.Data.Design.SchemaDefCodeDomSerializer, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b", typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
	[DesignerAttribute("C1.Data.Design.SchemaDefDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b"), ToolboxBitmap(typeof(C1SchemaDef), "C1SchemaDef.png")]
	public class C1SchemaDef : SchemaBase, ISupportInitialize, IComparerProvider
	{
		#region ** fields
		//-------------------------------

		private bool dirtySchemaXML = false;

		/// <summary>
		/// In-memory schema; kept in step with schemaXml through dirtySchemaXML (object changed,
		/// XML stale) and schemaObtained (LoadSchema has already produced it).
		/// </summary>
		private C1.Data.SchemaObjects.Schema schema;
		private Bitmap dummyImage = new Bitmap(1, 1);
		/// <summary>
		/// Captured by the GetSchemaFromResources methods. It must be set before either cache key
		/// is built, because both keys use the page's type name.
		/// </summary>
		private Page webPage;
		/// <summary>
		/// True once application state is known to hold this page's schema, so LoadSchema reads the
		/// shared copy instead of parsing XML.
		/// </summary>
		private bool needToGetFromCache = false;
		private bool schemaObtained = false;
		/// <summary>
		/// Used when there is no web application state; pageObjectPool instead caches the pool
		/// shared through application state.
		/// </summary>
		private DiagramSessionPools localObjectPool = null;
		private DiagramSessionPools pageObjectPool = null;
		private IC1DataCache cache = null;
		private IC1DataChangesCache changesCache = null;
		private object localSessionCache = null;
		private string schemaResourceName = "";
		private string schemaXml = "";
		private SessionCacheProperties defaultSessionCacheProperties = new SessionCacheProperties();
		/// <summary>
		/// While true, OnCreateSchema does not raise CreateSchema.
		/// </summary>
		private bool designTimeLibraryInvocation = false;
		private DataObjectsAssemblyFlags dataObjectsAssemblyFlags = DataObjectsAssemblyFlags.None;
		private DataLibraryOptions dataLibraryOptions = new DataLibraryOptions();

		private IValueComparer dataObjectsAssemblyFlagsValidator;
		private RunsAtEnum internalRunsAt;

		//-------------------------------
		#endregion ** fields


		#region ** ctor
		//-------------------------------

		public C1SchemaDef() : base()
		{
			// Licensing is checked before Init, so the flags validator is created only after
			// validation has run.
			C1.Util.Licensing.LicenseManager.Validate(typeof(C1SchemaDef), this);

			this.Init();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1SchemaDef(System.ComponentModel.IComponent owner, string inf) : base(owner)
		{
			// Validates against the calling assembly with the supplied string, and throws
			// LicenseException when validation fails, before Init runs.
			bool states = C1.Util.Licensing.LicenseManager.Validate(typeof(C1SchemaDef), this, System.Reflection.Assembly.GetCallingAssembly(), inf).ValidationSucceeded;
			if (!states)
				throw new System.ComponentModel.LicenseException(typeof(C1SchemaDef));

			this.Init();
		}

		private void Init()
		{
			// The same validator guards the DataObjectsAssemblyFlags setter and is handed out by
			// IComparerProvider.GetComparer.
			dataObjectsAssemblyFlagsValidator = FlagsConverter.NewUpdateValidator(this, "DataObjectsAssemblyFlags");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (cache != null)
				{
					// Each cache is disposed and its field nulled, so a second Dispose call skips
					// it. The session cache is typed as object and is disposed only if it
					// implements IDisposable.
					cache.Dispose();
					cache = null;
				}
				if (changesCache != null)
				{
					changesCache.Dispose();
					changesCache = null;
				}
				if (localSessionCache != null)
				{
					if (localSessionCache is IDisposable)
						((IDisposable)localSessionCache).Dispose();
					localSessionCache = null;
				}
				dataObjectsAssemblyFlagsValidator = null;
			}
			base.Dispose(disposing);
		}
		//-------------------------------
		#endregion ** ctor


		#region ** C2+ functions
		//-------------------------------

		#region //==== [BEGIN] Support for design-time library
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginInit()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndInit()
		{
			// Reads DataClassAttribute from the calling assembly, creates each named data class
			// through its parameterless constructor, and registers every public field of type
			// C1SchemaRef through Add. A class without that constructor makes the Invoke call
			// fail, because GetConstructor returns null.
			Assembly assembly = Assembly.GetCallingAssembly();
			//
			object[] attribs = assembly.GetCustomAttributes(typeof(DataClassAttribute), false);
			//
			foreach (DataClassAttribute attrib in attribs)
			{
				System.Reflection.ConstructorInfo ci = attrib.DataClass.GetConstructor(Type.EmptyTypes);
				object obj = ci.Invoke(null);
				//
				System.Reflection.FieldInfo[] fields = attrib.DataClass.GetFields();
				foreach (System.Reflection.FieldInfo field in fields)
				{
					if (field.FieldType == typeof(C1SchemaRef))
					{
						this.Add((C1SchemaRef)field.GetValue(obj));
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetSchemaFromResources(ResourceManager resources, string schemaDefName, object container)
		{
			// Records the page and schema name used by the cache keys. At run time, when
			// application state already holds a schema under this key, an empty string is returned
			// and needToGetFromCache is set, so LoadSchema later takes the shared copy instead of
			// parsing resource XML.
			webPage = container as Page;
			schemaResourceName = schemaDefName;
			if (webPage != null && webPage.Application != null && !InDesignMode)
			{
				C1.Data.SchemaObjects.Schema schema = webPage.Application[GetSchemaCacheKey()] as C1.Data.SchemaObjects.Schema;
				if (schema != null)
				{
					needToGetFromCache = true;
					return "";
				}
			}
			// Otherwise the XML is read from the resource entry named by the schema def name plus
			// ".SerializedSchemaXML".
			return (string)resources.GetObject(schemaDefName + ".SerializedSchemaXML");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Schema GetSchemaFromResources2(ResourceManager resources, string schemaDefName, object container)
		{
			// Same flow as GetSchemaFromResources, but it returns a schema object from the
			// ".SerializedSchema" resource entry, or null when the cached copy will be used.
			webPage = container as Page;
			schemaResourceName = schemaDefName;
			if (webPage != null && webPage.Application != null && !InDesignMode)
			{
				C1.Data.SchemaObjects.Schema schema = webPage.Application[GetSchemaCacheKey()] as C1.Data.SchemaObjects.Schema;
				if (schema != null)
				{
					needToGetFromCache = true;
					return null;
				}
			}
			return (Schema)resources.GetObject(schemaDefName + ".SerializedSchema");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetDesignTimeOptionsFromResources(ResourceManager resources, string schemaDefName, object container)
		{
			// The design-time options are read from resources only in design mode; at run time an
			// empty string is returned.
			if (DesignMode)
			{
				return (string)resources.GetObject(schemaDefName + ".SerializedDesignTimeOptionsXML");
			}
			return "";
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetSchemaFromResources3(
				object container,
				string schemaDefName,
				string schemaXml)
		{
			// Same flow as the resource-based variants, but the XML is passed in directly. It
			// returns null when the cached schema will be used.
			webPage = container as Page;
			schemaResourceName = schemaDefName;
			if (webPage != null && webPage.Application != null && !InDesignMode)
			{
				C1.Data.SchemaObjects.Schema schema = webPage.Application[GetSchemaCacheKey()] as C1.Data.SchemaObjects.Schema;
				if (schema != null)
				{
					needToGetFromCache = true;
					return null;
				}
			}
			return schemaXml;
		}

		private string GetSchemaCacheKey()
		{
			// The key combines the page type's full name with the schema name. Every instance of
			// that page type in the application therefore shares one cached schema.
			return String.Format(
					CultureInfo.InvariantCulture,
					ResourceStrings.SchemaSessionKeyFormat,
					this.webPage.GetType().FullName,
					schemaResourceName);
		}

		private string GetObjectPoolCacheKey()
		{
			// Built from the same parts as the schema key, so each page type and schema name pair
			// gets one shared session pool.
			return String.Format(
					CultureInfo.InvariantCulture,
					ResourceStrings.PoolSessionKeyFormat,
					this.webPage.GetType().FullName,
					schemaResourceName);
		}
		#endregion //==== [END] Support for design-time library

		[LocalizedDescription("C1SchemaDef.Add", "Adds an element to the list of C1SchemaRef components associated with the C1SchemaDef component.")]
		public void Add(C1SchemaRef schemaRef)
		{
			// Duplicates are detected by table name or dataset definition name and raise
			// InvalidDataOperationException. Components of the same reference that were processed
			// before the duplicate stay registered.
			foreach (Component comp in schemaRef.DefComponents)
			{
				C1TableLogic tableLogic = comp as C1TableLogic;
				if(tableLogic != null && this.FindTableLogic(tableLogic.Table) != null)
				{
					throw new InvalidDataOperationException(ResourceStrings.TableLogicExistsMessage + tableLogic.Table);
				}
				C1DataSetLogic dataSetLogic = comp as C1DataSetLogic;
				if(dataSetLogic != null && this.FindDataSetLogic(dataSetLogic.DataSetDef) != null)
				{
					throw new InvalidDataOperationException(ResourceStrings.DataSetLogicExistsMessage + dataSetLogic.DataSetDef);
				}
				this.RegisterComponent(comp);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSchema(C1.Data.SchemaObjects.Schema schema)
		{
			this.schema = schema;
		}

		internal void ResetSchema()
		{
			// Clearing the field makes the Schema getter pass LoadSchema's early return, so the
			// schema is rebuilt from schemaXml, or created empty if there is no XML.
			schema = null;
			C1.Data.SchemaObjects.Schema schm = Schema;
			dirtySchemaXML = false;
		}

		internal void RefreshTableAdapters()
		{
			ApplyTableAdapterMappings();
		}

		internal void ApplyTableAdapterMappings()
		{
			// Goes through the Schema property, so the schema is loaded first if needed.
			Schema schema = Schema;
			foreach (Component component in DefComponents)
			{
				C1TableLogic tableLogic = component as C1TableLogic;
				// Only table logic whose table name exists in the schema is considered.
				if (tableLogic != null && schema.Tables.IndexOf(tableLogic.Table) != -1)
				{
					C1.Data.SchemaObjects.Table table =
						schema.Tables[tableLogic.Table];

					if (tableLogic.DataAdapter != null)
					{
						DbTable dbTable = table as DbTable;
						// A data adapter needs a SQL-based DbTable. At run time any other table
						// raises SchemaException, while in design mode the mismatch is skipped.
						if (dbTable == null ||
							dbTable.DataMode != DataModeEnum.SqlBased)
						{
							if (!InDesignMode)
								throw new SchemaException(
									ResourceStrings.DataAdapterRequiresSqlBasedMessage,
									table.Name,
									table.GetType());
						}
						else
						{
							// Table mappings are updated in both modes, but the adapter is
							// attached to the table only at run time.
							if (tableLogic.DataAdapter is DbDataAdapter)
							{
								C1.Data.Design.DesignTimeHelper.UpdateAdapterTableMappings(
									tableLogic.DataAdapter, dbTable);
								if (!InDesignMode)
									dbTable.DataAdapter = tableLogic.DataAdapter;
							}
						}
					}
				}
			}
		}

		internal void BindRowsets(DiagramSession diagramSession)
		{
			// Every rowset is detached from its old logic first, so rowsets with no matching
			// component end up with a null RowsetDef.
			foreach (RowsetBase rowset in diagramSession.RowsetSession.Rowsets)
				rowset.GetClientTable().RowsetDef = null;

			foreach (Component component in DefComponents)
			{
				C1TableLogic tableLogic = component as C1TableLogic;
				// Reads the schema field directly rather than the Schema property, so it relies on
				// the schema having been loaded before this call.
				if (tableLogic != null && schema.Tables.IndexOf(tableLogic.Table) != -1)
				{
					C1.Data.SchemaObjects.SimpleTable simpleTable =
						schema.Tables[tableLogic.Table] as C1.Data.SchemaObjects.SimpleTable;
					RowsetBase rowset =
							diagramSession.FindRowset(simpleTable);
					if (rowset != null)
						rowset.GetClientTable().RowsetDef = tableLogic;
				}
				else
				{
					C1DataSetLogic dataSetLogic = component as C1DataSetLogic;
					// For dataset logic, every table view in the matching diagram that has a
					// rowset in this session is bound to the same logic component.
					if (dataSetLogic != null && schema.DataSetDefs.IndexOf(dataSetLogic.DataSetDef) != -1)
					{
						C1.Data.SchemaObjects.Diagram diagram = schema.DataSetDefs[dataSetLogic.DataSetDef];
						foreach (C1.Data.SchemaObjects.TableView entity in diagram.TableViews)
						{
							RowsetBase rowset = diagramSession.FindViewRowset(entity);
							if (rowset != null)
								rowset.GetClientTable().RowsetDef = dataSetLogic;
						}
					}
				}
			}
		}

		internal C1.Data.SchemaObjects.Schema LoadSchema()
		{
			// Returns early only after a completed load. Assigning SerializedSchema clears
			// schemaObtained to force the next call through the full path.
			if (schema != null && schemaObtained)
				return schema;

			HttpApplicationState appState =
				webPage == null ? null : webPage.Application;
			// Application state is locked for the whole load, so concurrent requests for the same
			// page type do not each parse and publish a schema.
			if (appState != null)
				appState.Lock();

			try
			{
				if (needToGetFromCache && appState != null)
				{
					schema = appState[GetSchemaCacheKey()] as C1.Data.SchemaObjects.Schema;
					if (schema != null)
						return schema;
				}
				// Non-empty XML is parsed even if a schema object is already set; an object is
				// kept only when no XML exists.
				if (!DbValueHelper.IsNullOrEmptyValue(schemaXml))
				{
					MemoryStream ms = new MemoryStream();
					StreamWriter sw = new StreamWriter(ms);
					sw.Write(schemaXml);
					// Closing the writer flushes the text and also closes ms. ToArray still works
					// on a closed MemoryStream, so its bytes are copied into a fresh stream for
					// Schema.Load.
					sw.Close();
					MemoryStream ms1 = new MemoryStream(ms.ToArray());
					ms.Close();
					schema = C1.Data.SchemaObjects.Schema.Load(ms1);
					ms1.Close();
				}
				else
				{
					if (schema == null)
						schema = new C1.Data.SchemaObjects.Schema();
				}
				schemaObtained = true;
				OnCreateSchema();

				// Only the first run-time load on a page publishes the schema to application
				// state. Later loads with needToGetFromCache set read it back under the lock.
				if (!needToGetFromCache && appState != null && !InDesignMode)
				{
					appState[GetSchemaCacheKey()] = schema;
					needToGetFromCache = true;
				}
			}
			finally
			{
				if (appState != null)
					appState.UnLock();
			}

			return schema;
		}

		protected internal virtual DataSetEventStatusEnum OnBeforeUpdate(string diagramName, DiagramSession diagramSession, ref Exception error)
		{
			C1DataSetLogic dataSetLogic = FindDataSetLogic(diagramName);
			if (dataSetLogic != null)
				return dataSetLogic.RaiseBeforeUpdate(diagramSession, ref error);
			return DataSetEventStatusEnum.Continue;
		}

		protected internal virtual DataSetEventStatusEnum OnAfterUpdate(string diagramName, DiagramSession diagramSession, DataSetEventStatusEnum status, Exception errors)
		{
			C1DataSetLogic dataSetLogic = FindDataSetLogic(diagramName);
			if (dataSetLogic != null)
				return dataSetLogic.RaiseAfterUpdate(diagramSession, status, errors);
			return status;
		}

		protected internal virtual DataSetEventStatusEnum OnBeforeGenerateSql(
			C1.Data.SchemaObjects.TableView diagEntity,
			FilterConditions filter,
			DataSetEventStatusEnum status,
			ref object command,
			ref string sql)
		{
			// The diagram name comes from the table view itself. With no dataset logic, the
			// incoming status is returned.
			C1DataSetLogic dataSetLogic = FindDataSetLogic(diagEntity.Diagram.Name);
			if (dataSetLogic != null)
				return dataSetLogic.RaiseBeforeGenerateSql(diagEntity, filter, status, ref command, ref sql);
			return status;
		}

		protected internal virtual DataSetEventStatusEnum OnAfterGenerateSql(
			C1.Data.SchemaObjects.TableView diagEntity,
			FilterConditions filter,
			DataSetEventStatusEnum status,
			ref object command,
			ref string sql,
			string clauseFields,
			string clauseFrom,
			string clauseWhere,
			string clauseOrderBy)
		{
			C1DataSetLogic dataSetLogic = FindDataSetLogic(diagEntity.Diagram.Name);
			if (dataSetLogic != null)
				return dataSetLogic.RaiseAfterGenerateSql(
						diagEntity,
						filter,
						status,
						ref command,
						ref sql,
						clauseFields,
						clauseFrom,
						clauseWhere,
						clauseOrderBy);
			// Unlike OnBeforeGenerateSql, Continue is returned when no dataset logic matches,
			// whatever status came in.
			return DataSetEventStatusEnum.Continue;
		}

		protected internal virtual RowEventStatusEnum OnBeforeUpdateRow(
			DiagramSession diagramSession,
			string diagramName,
			C1DataRow row,
			RowEventStatusEnum status,
			ref Exception errors,
			ref SqlResultStatusEnum sqlStatus,
			ref object insertCommand,
			ref object deleteCommand,
			ref object updateCommand,
			ref object selectCommand)
		{
			// Dataset logic runs first, then table logic for the row's schema table. The status
			// returned by the first handler is passed into the second, and the last result wins.
			C1DataSetLogic dataSetLogic = FindDataSetLogic(diagramName);
			if (dataSetLogic != null)
				status = dataSetLogic.RaiseBeforeUpdateRow(
						diagramSession,
						row,
						status,
						ref errors,
						ref sqlStatus,
						ref insertCommand,
						ref deleteCommand,
						ref updateCommand,
						ref selectCommand);
			C1TableLogic tableLogic = FindTableLogic(row.DataTable.SchemaTable.Name);
			if (tableLogic != null)
				status = tableLogic.RaiseBeforeUpdateRow(
						diagramSession,
						row,
						status,
						ref errors,
						ref sqlStatus,
						ref insertCommand,
						ref deleteCommand,
						ref updateCommand,
						ref selectCommand);
			return status;
		}

		protected internal virtual RowEventStatusEnum OnAfterUpdateRow(
			DiagramSession diagramSession,
			string diagramName,
			C1DataRow row,
			RowEventStatusEnum status,
			ref Exception errors,
			ref SqlResultStatusEnum sqlStatus,
			object insertCommand,
			object deleteCommand,
			object updateCommand,
			object selectCommand)
		{
			// Same chaining as OnBeforeUpdateRow: dataset logic first, then table logic, each fed
			// the previous status.
			C1DataSetLogic dataSetLogic = FindDataSetLogic(diagramName);
			if (dataSetLogic != null)
				status = dataSetLogic.RaiseAfterUpdateRow(
						diagramSession,
						row,
						status,
						ref errors,
						ref sqlStatus,
						insertCommand,
						deleteCommand,
						updateCommand,
						selectCommand);
			C1TableLogic tableLogic = FindTableLogic(row.DataTable.SchemaTable.Name);
			if (tableLogic != null)
				status = tableLogic.RaiseAfterUpdateRow(
						diagramSession,
						row,
						status,
						ref errors,
						ref sqlStatus,
						insertCommand,
						deleteCommand,
						updateCommand,
						selectCommand);
			return status;
		}

		internal DataSetEventStatusEnum DispatchReaderEventByRef(
					DiagramSession diagramSession,
					string diagramName,
					C1.Data.SchemaObjects.TableView diagEntity,
					FilterConditions filter,
					DataSetEventStatusEnum status,
					object command,
					string sql,
					ref IDataReader reader)
		{
			// Lets dataset logic replace the reader before rows are fetched; without that logic,
			// Continue is returned and the reader is left as it was.
			C1DataSetLogic dataSetLogic = FindDataSetLogic(diagramName);
			if (dataSetLogic != null)
				return dataSetLogic.RaiseBeforeFetch(
					diagramSession, diagEntity, filter, status, command, sql, ref reader);
			return DataSetEventStatusEnum.Continue;
		}

		internal DataSetEventStatusEnum DispatchReaderEvent(
					DiagramSession diagramSession,
					string diagramName,
					C1.Data.SchemaObjects.TableView diagEntity,
					FilterConditions filter,
					DataSetEventStatusEnum status,
					object command,
					string sql,
					IDataReader reader)
		{
			// Called after fetching with the reader as it is; returns Continue when no dataset
			// logic matches the diagram.
			C1DataSetLogic dataSetLogic = FindDataSetLogic(diagramName);
			if (dataSetLogic != null)
				return dataSetLogic.RaiseAfterFetch(
					diagramSession, diagEntity, filter, status, command, sql, reader);
			return DataSetEventStatusEnum.Continue;
		}

		internal void NotifyTableChanging(DiagramSession diagramSession, string diagramName, C1DataTable table, C1DataRow editRow, C1DataRow row)
		{
			if (table != null)
			{
				C1DataTable parentTable = null;
				C1DataRow parentRow = null;
				// For a simple entity rowset, the table itself and its edit row go to the table
				// logic. For a diagram-entity rowset, the underlying entity's client table and the
				// plain row are used instead. Any other rowset kind notifies no table logic.
				if (table.InternalRowset is SimpleEntityRowset)
				{
					parentTable = table;
					parentRow = editRow;
				}
				else
				{
					parentRow = row;
					SimpleDiagramEntityRowset rowset = table.InternalRowset as SimpleDiagramEntityRowset;
					if (rowset != null)
					{
						parentTable = rowset.SimpleEntityRef.GetAnyRowset().GetClientTable();
					}
				}
				if (parentTable != null)
				{
					C1TableLogic tableLogic = FindTableLogic(parentTable.SchemaTable.Name);
					if (tableLogic != null)
					{
						tableLogic.RaiseChangesAccepted(diagramSession, parentTable, parentRow);
					}
				}
			}
			// Dataset logic is notified even when table is null, and it receives the original
			// table and edit row rather than the resolved parent.
			C1DataSetLogic dataSetLogic = FindDataSetLogic(diagramName);
			if (dataSetLogic != null)
			{
				dataSetLogic.RaiseChangesAccepted(diagramSession, table, editRow);
			}
		}

		internal void NotifyTableChanged(DiagramSession diagramSession, string diagramName, C1DataTable table, C1DataRow editRow, C1DataRow row)
		{
			if (table != null)
			{
				C1DataTable parentTable = null;
				C1DataRow parentRow = null;
				// Resolves the parent table and row the same way as NotifyTableChanging, but
				// raises the rejected notifications.
				if (table.InternalRowset is SimpleEntityRowset)
				{
					parentTable = table;
					parentRow = editRow;
				}
				else
				{
					parentRow = row;
					SimpleDiagramEntityRowset rowset = table.InternalRowset as SimpleDiagramEntityRowset;
					if (rowset != null)
					{
						parentTable = rowset.SimpleEntityRef.GetAnyRowset().GetClientTable();
					}
				}
				if (parentTable != null)
				{
					C1TableLogic tableLogic = FindTableLogic(parentTable.SchemaTable.Name);
					if (tableLogic != null)
					{
						tableLogic.RaiseChangesRejected(diagramSession, parentTable, parentRow);
					}
				}
			}
			C1DataSetLogic dataSetLogic = FindDataSetLogic(diagramName);
			if (dataSetLogic != null)
			{
				dataSetLogic.RaiseChangesRejected(diagramSession, table, editRow);
			}
		}


		#region ** Schema model created event
		//-------------------------------

		private EventHandler CreateSchemaHandler;

		[LocalizedDescription("C1SchemaDef.CreateSchema", "Fired after the Schema object has been created at startup.")]
		[LocalizedCategory("Schema")]
		public event EventHandler CreateSchema
		{
			add { CreateSchemaHandler += value; }
			remove { CreateSchemaHandler -= value; }
		}

		private void OnCreateSchema()
		{
			if (CreateSchemaHandler != null)
			{
				// The event is suppressed while the design-time library flag is set, even when
				// handlers are attached.
				if (!this.designTimeLibraryInvocation)
					CreateSchemaHandler(this, new EventArgs());
			}
		}
		//-------------------------------
		#endregion ** Schema model created event


		#region ** Public Properties
		//----------------------------------------

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SchemaXml
		{
			get
			{
				// Reads through SerializedSchemaXML, so any pending schema change is written to
				// XML before it is returned.
				return this.SerializedSchemaXML;
			}
			set
			{
				schemaXml = value;
				dummyImage = new Bitmap(1, 1);
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SerializedSchemaXML
		{
			get
			{
				// When the object was replaced through SerializedSchema, assigning it to Schema
				// re-serializes it into schemaXml before the text is returned.
				if (dirtySchemaXML && schema != null)
				{
					this.Schema = schema;
				}
				dirtySchemaXML = false;
				return schemaXml;
			}
			set
			{
				schemaXml = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public C1.Data.SchemaObjects.Schema SerializedSchema
		{
			get
			{
				return schema;
			}
			set
			{
				// Clearing schemaObtained makes the next LoadSchema rebuild from XML when XML
				// exists, and setting the dirty flag makes the next XML read re-serialize this
				// object.
				schema = value;
				schemaObtained = false;
				dirtySchemaXML = true;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Bitmap DummyImage
		{
			get
			{
				return dummyImage;
			}
			set
			{
			}
		}

		[LocalizedCategory("Schema")]
		[LocalizedDescription("C1SchemaDef.Schema", "Returns or sets the Schema object.")]
		public override C1.Data.SchemaObjects.Schema Schema
		{
			get
			{
				// Every read runs LoadSchema, which returns the cached object after the first
				// load.
				return LoadSchema();
			}
			set
			{
				schema = value;
				MemoryStream ms = new MemoryStream();
				// The assigned schema is saved into a stream and read back as text, keeping
				// schemaXml equal to the object. A null value fails at Save.
				schema.Save(ms);
				MemoryStream ms1 = new MemoryStream(ms.ToArray());
				ms.Close();
				StreamReader sr = new StreamReader(ms1);
				schemaXml = sr.ReadToEnd();
				sr.Close();
				ms1.Close();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public DataLibraryOptions DataLibraryOptions
		{
			get { return dataLibraryOptions; }
			set { dataLibraryOptions = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual DiagramSessionPools ObjectPool
		{
			get
			{
				// A pool already taken from application state is reused without locking again.
				if (pageObjectPool != null)
					return pageObjectPool;
				HttpApplicationState appState =
						webPage == null ? null : webPage.Application;
				// Without a web application, a pool is created once per component and kept
				// locally. The setter only affects this local pool.
				if (appState == null)
				{
					if (localObjectPool == null)
						localObjectPool = new DiagramSessionPools();
					return localObjectPool;
				}
				else
					appState.Lock();

				try
				{
					// Under the application lock, the existing shared pool for this key is reused,
					// or a new one is stored, so every page instance of the same type and schema
					// name shares one pool.
					pageObjectPool = appState[GetObjectPoolCacheKey()] as DiagramSessionPools;
					if (pageObjectPool != null)
						return pageObjectPool;
					pageObjectPool = new DiagramSessionPools();
					appState[GetObjectPoolCacheKey()] = pageObjectPool;
				}
				finally
				{
					appState.UnLock();
				}

				return pageObjectPool;
			}
			set { localObjectPool = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public IC1DataCache Cache
		{
			get
			{
				return cache;
			}
			set
			{
				cache = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IC1DataChangesCache ChangesCache
		{
			get
			{
				return changesCache;
			}
			set
			{
				changesCache = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public object SessionCache
		{
			get
			{
				return localSessionCache;
			}
			set
			{
				localSessionCache = value;
			}
		}

		[LocalizedCategory("Misc")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("C1SchemaDef.SessionCacheProperties", "Gets the SessionCacheProperties object containing default session cache settings.")]
		public SessionCacheProperties SessionCacheProperties
		{
			get { return defaultSessionCacheProperties; }
			set { defaultSessionCacheProperties = value; }
		}

		internal bool DesignTimeLibraryInvocation
		{
			get { return designTimeLibraryInvocation; }
			set { designTimeLibraryInvocation = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool DirtySchemaXml { get { return dirtySchemaXML; } set { dirtySchemaXML = value; } }

		[DefaultValue(DataObjectsAssemblyFlags.None)]
		[LocalizedDescription("C1SchemaDef.DataObjectsAssemblyFlags", "Flags affecting generated classes in the data objects assembly (*.DataObjects.dll).")]
		[LocalizedCategory("Misc")]
		public DataObjectsAssemblyFlags DataObjectsAssemblyFlags
		{
			get { return dataObjectsAssemblyFlags; }
			set
			{
				// The new value is stored only when the shared validator's AreEqual returns true
				// for the current and new flags.
				if (dataObjectsAssemblyFlagsValidator.AreEqual(dataObjectsAssemblyFlags, value))
				{
					dataObjectsAssemblyFlags = value;
				}
			}
		}

		internal RunsAtEnum InternalRunsAt
		{
			get { return internalRunsAt; }
			set { internalRunsAt = value; }
		}

		[Browsable(false)]
		[LocalizedDescription("C1SchemaDef.RunsAt", "Returns a value indicating where the instance of the data library is running.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedCategory("Misc")]
		public RunsAtEnum RunsAt
		{
			get
			{
				// Any captured page makes this report WebForms; otherwise the internally set value
				// is returned.
				if (webPage != null)
					return RunsAtEnum.WebForms;

				return internalRunsAt;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string SerializedDesignTimeOptionsXML
		{
			// Options round-trip through their string form, so reading and then assigning the XML
			// restores the same settings.
			get { return dataLibraryOptions.SaveToString(false); }
			set { dataLibraryOptions.LoadFromString(value, false); }
		}
		//-------------------------------
		#endregion ** Public Properties



		#region IComparerProvider Members

		IValueComparer IComparerProvider.GetComparer(string propertyName)
		{
			// The same validator is returned whatever property name is asked for.
			return dataObjectsAssemblyFlagsValidator;
		}

		#endregion

		#endregion ** C2+ functions
	}
	#endregion
}
