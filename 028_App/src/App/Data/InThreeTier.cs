/*
 * Serves composite data sets over .NET Remoting: each client call on RemoteDataService creates a
 * RemoteSession that loads the schema, fills or updates a data set on the server and returns the
 * result. GetDataRemote rebuilds filters and substitute connections from XML, fills through a
 * pooled DiagramSession, and returns copies of the internal and exposed DataSets together with
 * paging flags. UpdateDataRemote merges the client's changes into a fresh session, applies them in
 * a transaction through the overridable Update, and reports any message Update left in a
 * per-thread field. Loaded schema definitions are cached in a static dictionary keyed by schema
 * class name and shared by all sessions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Collections.Specialized;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;

namespace C1.Data {
	#region public classes
	/// <summary>
	/// SerializableDataSet is used to store DataSet objects and serialize them.
	/// The DataSet object is serializable, so
	/// all we need to do is to keep a public reference to the containing object.
	/// </summary>
	[Serializable(),EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class SerializableDataSet {
		DataSet exposedDataSet;
		DataSet internalDataset;

		/// <summary>
		/// Set only when GetDataRemote receives a virtual fetch info; otherwise they stay false.
		/// </summary>
		bool bof;
		bool eof;

		/// <summary>
		/// The constructor gets the DataSet objects as parameters.
		/// </summary>	
		public SerializableDataSet(DataSet exposedDataSet,DataSet internalDataSet) {
			this.exposedDataSet=exposedDataSet;
			this.internalDataset=internalDataSet;
		}

		/// <summary>
		/// Used by FillDataSet, which then assigns both DataSets through the properties.
		/// </summary>
		public SerializableDataSet() {
		}

		public DataSet ExposedDataSet {
			get {
				return exposedDataSet;
			}
			set {
				exposedDataSet=value;
			}
		}
		public DataSet InternalDataSet {
			get {
				return internalDataset;
			}
			set {
				internalDataset=value;
			}
		}
		public bool Bof {
			get {
				return bof;
			}
			set {
				bof=value;
			}
		}
		public bool Eof {
			get {
				return eof;
			}
			set {
				eof=value;
			}
		}
	}
	/// <summary>
	/// RemoteDataService is a MarshalByRefObject object the purpose of which is
	/// to expose a C1DataSet object via MS Remoting.
	/// You may override the ConfigureClient method to set up the client side,
	/// for instance, to specify which channel to use, select user credentials etc.
	/// </summary>
	public class RemoteDataService:MarshalByRefObject {
		#region ** private
		/// <summary>
		/// Once set, ConfigureChannels skips ConfigureClient and channel registration for every
		/// later instance in the same static scope.
		/// </summary>
		static bool configured;
		/// <summary>
		/// Per thread, so the message Update writes is read by the UpdateDataRemote call on the
		/// same thread, and concurrent updates on other threads do not overwrite it.
		/// </summary>
		[ThreadStatic]
		static string updateMsg;

		#endregion

		#region ** public interface

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public RemoteDataService() {
		}

		/// <summary>
		/// Sets up the client side, for instance, 
		/// to specify which channel to use, select user credentials etc.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void ConfigureClient() {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void ConfigureProxyObject(RemoteDataService proxyObj) {
		}

		/// <summary>
		/// ConfigureClient runs first, so any channel it registers is kept. The default HTTP
		/// channel with default credentials is registered only when no channel exists at all.
		/// </summary>
		internal void ConfigureChannels() {
			if(!configured) {
				ConfigureClient();
				configured=true;

				IChannel[] ch = ChannelServices.RegisteredChannels;
				if (ch == null || ch.Length == 0) {
					ListDictionary p = new ListDictionary();
					p.Add("useDefaultCredentials",true);
					ChannelServices.RegisterChannel(new HttpChannel(p,null,null),false);
				}
			}
		}

		internal void ConfigureProxy(RemoteDataService proxyObj) {
			ConfigureProxyObject(proxyObj);
		}

		/// <summary>
		/// Returns the SerializableDataSet object to client.
		/// </summary>
		/// <returns>A SerializableDataSet object containing the internal and exposed DataSet objects.</returns>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public SerializableDataSet GetDataRemote(
			string schemaClassName, 
			string dataSetDefName,
			string filters, 
			VirtualFetchInfo virtInfo,
			string[] diagEntityNames,
			string substituteConnections,
			PropertyCollection extendedProperties,
			PropertyCollection privateProperties
			) {
			// A new session serves each call; only the static schema cache carries over between
			// calls.
			RemoteSession rSession=new RemoteSession(this);
			rSession.GetDiagramSession(schemaClassName,dataSetDefName);

			FilterConditions filterConditions=SerializableFilterConditions.FromXml(filters, rSession.DiagramSession.OwnerDiagram);

			C1.Data.SchemaObjects.ConnectionCollection dynamicConnections;
			dynamicConnections=SerializableConnections.FromXml (substituteConnections,rSession.Schema);
			// A null result from FromXml becomes an empty collection, and Dynamic is set in both
			// cases.
			if (dynamicConnections == null) {
				dynamicConnections=new C1.Data.SchemaObjects.ConnectionCollection (null);
			}
			dynamicConnections.Dynamic=true;

			SerializableDataSet dataSet =
				rSession.FillDataSet(dataSetDefName,filterConditions,virtInfo,diagEntityNames,dynamicConnections,extendedProperties,privateProperties);
			if (virtInfo != null) {
				dataSet.Bof = virtInfo.Bof;
				dataSet.Eof = virtInfo.Eof;
			}
			return dataSet;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public System.Data.DataSet UpdateDataRemote(string schemaClassName,string dataSetDefName,
			System.Data.DataSet changesDataSet,ref string errorMsg,
			string substituteConnections,
			PropertyCollection extendedProperties)  {
			RemoteSession rSession=new RemoteSession(this);
			rSession.LoadSchema(schemaClassName);
			if (rSession.Schema==null) {
				throw new RemotingException(Messages.ClosedObjectOperationError);
			}
			if (rSession.Schema.DataSetDefs.IndexOf (dataSetDefName)==-1) {
				throw new RemotingException(Messages.ClosedObjectOperationError);
			}
			
			C1.Data.SchemaObjects.ConnectionCollection dynamicConnections;
			dynamicConnections=SerializableConnections.FromXml (substituteConnections,rSession.Schema);
			if (dynamicConnections == null) {
				dynamicConnections=new C1.Data.SchemaObjects.ConnectionCollection (null);
			}
			dynamicConnections.Dynamic=true;

			// Cleared so that a message left by an earlier update on this thread is not reported;
			// a non-empty new message replaces the one UpdateDataSet set.
			updateMsg=null;
			DataSet ret=rSession.UpdateDataSet(dataSetDefName,changesDataSet,ref errorMsg,dynamicConnections,extendedProperties);
			if (updateMsg != null && updateMsg.Length > 0) {
				errorMsg=updateMsg;
			}
			return ret;
		}
		public virtual void Fill(C1DataSet dataSet,FilterConditions filterConditions,
			string[] tableViewNames,
			C1.Data.SchemaObjects.ConnectionCollection dynamicConnections,bool beginTransaction) {
			DiagramLoader impl=dataSet.FillRowsetFactory;
			impl.FetchRowsets (filterConditions, null ,tableViewNames,dynamicConnections,beginTransaction);
		}
		public virtual void Update(C1DataSet dataSet,
			C1.Data.SchemaObjects.ConnectionCollection dynamicConnections,bool beginTransaction) {
			// ResetUpdaters runs even when ApplyUpdates throws. The message is stored only on
			// success.
			TableUpdateSet impl=new TableUpdateSet (dataSet.UpdateDiagramSession);
			try {
				string msg="";
				impl.ApplyUpdates (dynamicConnections,ref msg, beginTransaction);
				updateMsg=msg;
			}
			finally {
				impl.ResetUpdaters();
			}
		}
	#endregion
	}
	
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class RemoteSession {
		RemoteDataService service;
		C1SchemaDef rSchema;
		DiagramSession diagramSession;

		/// <summary>
		/// Static cache of loaded schema definitions keyed by schema class name, guarded by locking
		/// on itself in LoadSchema.
		/// </summary>
		static ListDictionary Schemas=new ListDictionary();
		internal RemoteSession(RemoteDataService service) {
			this.service=service;
		}
		#region ** internal 

		#region ** DataSet Processing
		internal SerializableDataSet FillDataSet(
			string dataSetDefName,
			FilterConditions filterConditions,
			VirtualFetchInfo virtInfo,
			string[] diagEntityNames,
			C1.Data.SchemaObjects.ConnectionCollection dynamicConnections,
			PropertyCollection extendedProperties,PropertyCollection privateProperties)
		{
			C1DataSet dataSet=new C1DataSet (null,Messages.ValidationToken);
			dataSet.DataSetDef=dataSetDefName;
			dataSet.SchemaDef=this.rSchema;

			if (extendedProperties != null) {
				IDictionaryEnumerator dice=extendedProperties.GetEnumerator ();
				while (dice.MoveNext()) {
					dataSet.ExtendedProperties.Add (dice.Key,dice.Value);
				}
			}

			// The session is attached to the new data set before the private properties change its
			// DataSets.
			this.diagramSession.DataSet=dataSet;

			// CaseSensitive is true only for the value "1" and applies to both DataSets. A key
			// made of the session prefix followed by a table view name sets that view's segment
			// size from the parsed value, and names of unknown views are ignored.
			IDictionaryEnumerator ide=privateProperties.GetEnumerator ();
			while (ide.MoveNext()) {
				string key=ide.Key as string;
				string value=ide.Value as string;
				if (key != null) {
					if (key == "CaseSensitive") {
						bool caseSensitive=(value == "1")?true:false;
						this.diagramSession.InternalDataSet.CaseSensitive=caseSensitive;
						this.diagramSession.ExposedDataSet.CaseSensitive=caseSensitive;
					}
					if (key.StartsWith (Messages.VssSessionPrefix)) {
						key=key.Substring (Messages.VssSessionPrefix.Length);
						int index=diagramSession.OwnerDiagram.TableViews.IndexOf (key);
						if (index >= 0) {
							TableView tableView=diagramSession.OwnerDiagram.TableViews[index];
							tableView.EffectiveVirtualSegmentSize=int.Parse (value);
						}
					}
				}
			}

			dataSet.EnforceConstraints=false;
			dataSet.DiagramSession.Fill (filterConditions,!dataSet.FilledWithSchema,true,virtInfo,diagEntityNames,dynamicConnections,this.service);

			SerializableDataSet ret=new SerializableDataSet();
			// Copies are taken before the session goes back to the pool, so the returned data does
			// not depend on a session that a later call may reuse.
			ret.InternalDataSet=this.diagramSession.InternalDataSet.Copy();
			ret.ExposedDataSet=this.diagramSession.ExposedDataSet.Copy();
			rSchema.ObjectPool.ReturnDiagramSessionToPool(this.diagramSession);
			
			return ret;
		}

		internal DataSet UpdateDataSet(string dataSetDefName,DataSet changesDataSet,
			ref string errorMsg,
			C1.Data.SchemaObjects.ConnectionCollection dynamicConnections,
			PropertyCollection extendedProperties) {
			// Unlike a fill, the update uses a new DiagramSession that is not taken from the pool,
			// with the client's changes merged in and a transaction begun.
			C1DataSet dataSet=new C1DataSet (null,Messages.ValidationToken);
            
			dataSet.DataSetDef=dataSetDefName;
			dataSet.SchemaDef=this.rSchema;
			if (extendedProperties != null) {
				IDictionaryEnumerator dice=extendedProperties.GetEnumerator ();
				while (dice.MoveNext()) {
					dataSet.ExtendedProperties.Add (dice.Key,dice.Value);
				}
			}
			DataSetDef dataSetDef=rSchema.Schema.DataSetDefs[dataSetDefName];
			DiagramSession diagramSession=new DiagramSession (dataSet,rSchema,dataSetDef);
			dataSet.DiagramSession=diagramSession;
			diagramSession.MergeData (changesDataSet);
			diagramSession.RowsetSession.BeginTransaction();
			// The nested finally blocks run in a fixed order even if Update throws: first the
			// update session is detached, then connections are reset, and last the transaction is
			// committed or rolled back.
			try {
				rSchema.Schema.InitializeConnections();
				try {
					dataSet.UpdateDiagramSession=diagramSession;
					try {
						service.Update (dataSet,dynamicConnections,true);
					}
					finally {
						dataSet.UpdateDiagramSession=null;
					}
				}
				finally {
					rSchema.Schema.ResetConnections();
				}
			}
			finally {
				diagramSession.RowsetSession.CommitOrRollback();
			}
			return diagramSession.ExposedDataSet;
		}
		#endregion

		#region Init RemoteSession
		/// <summary>
		/// Returns this session's schema when it is already set; otherwise it looks in the shared
		/// cache under the lock. It returns null when the type cannot be resolved or no definition
		/// loads, and a new definition is marked as running on the three-tier server before
		/// caching. The lock keeps two threads from adding the same key to the ListDictionary.
		/// </summary>
		internal C1.Data.SchemaObjects.Schema LoadSchema (string schemaClassName) {
			if (this.rSchema != null) {
				return this.rSchema.Schema;
			}
			lock (RemoteSession.Schemas) {
			this.rSchema=RemoteSession.Schemas[schemaClassName] as C1SchemaDef;
			if (this.rSchema != null) {
				return this.rSchema.Schema;
			}
			Type t=Type.GetType (schemaClassName,false);
			if (t == null) {
				return null;
			}
			rSchema=C1DataSet.LoadSchemaDef(t,false,null);
			if (rSchema == null) {
				return null;
			}
			rSchema.InternalRunsAt=RunsAtEnum.ThreeTierServer;

			RemoteSession.Schemas.Add (schemaClassName,rSchema);
			return rSchema.Schema;
			}
		}
		/// <summary>
		/// Reuses the session once obtained. It throws RemotingException when the schema is
		/// missing, the data set definition is unknown, or the pool returns no session.
		/// </summary>
		internal DiagramSession GetDiagramSession (string schemaClassName, string dataSetDefName) {
			if (diagramSession != null) {
				return diagramSession;
			}
			LoadSchema(schemaClassName);
			if (rSchema == null) {
				throw new RemotingException(Messages.ClosedObjectOperationError);
			}

			if (rSchema.Schema.DataSetDefs.IndexOf (dataSetDefName) == -1) {
				throw new RemotingException(Messages.ClosedObjectOperationError);
			}
			DataSetDef dataSetDef=rSchema.Schema.DataSetDefs[dataSetDefName];

			diagramSession=rSchema.ObjectPool.GetDiagramSessionFromPool (null,rSchema,dataSetDef);

			if (diagramSession == null) {
				throw new RemotingException(Messages.ClosedObjectOperationError);
			}

			return diagramSession;
		}
		#endregion

		#region internal properties
		internal C1.Data.SchemaObjects.Schema Schema {
			get {
				if (rSchema != null) {
					return rSchema.Schema;
				}
				return null;
			}
		}
		internal DiagramSession DiagramSession {
			get {
				return diagramSession;
			}
		}
		#endregion
		#endregion
	}

	#endregion
}
