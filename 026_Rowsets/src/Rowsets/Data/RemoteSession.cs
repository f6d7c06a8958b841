/*
 * Serves one remote request on the server side. It loads a schema definition by class name through
 * a static cache guarded by a lock, then either fills or updates data for one data set definition.
 * For a fill, OpenSession takes a diagram session from the schema's object pool. FillDataSet
 * applies the client's properties, fills the data and returns copies of the internal and exposed
 * data sets in a SerializableDataSet. For an update, it builds a new DiagramSession, merges the
 * client's changes and hands the commit to the service's Update while connections are initialized.
 * Because OpenSession or LoadSchema set the fields the other methods read, they must run first.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;
using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;
using System.Data;
using System.Runtime.Remoting;

namespace C1.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RemoteSession
	{
		/// <summary>
		/// Keyed by schema class name and shared by every instance; nothing here removes entries,
		/// so a schema definition stays cached once loaded.
		/// </summary>
		private static ListDictionary remoteSchemaCache = new ListDictionary();
    /// <summary>
    /// The service whose virtual Update performs the commit and which is passed along to the fill.
    /// </summary>
    private RemoteDataService remoteDataService;
    private C1SchemaDef _schemaDef;
    private DiagramSession _diagramSession;

    internal RemoteSession(RemoteDataService remoteDataService)
    {
      this.remoteDataService = remoteDataService;
		}

    /// <summary>
    /// Requires OpenSession to have run, because it uses _diagramSession and _schemaDef; the pooled
    /// session is returned to the pool before the result is returned.
    /// </summary>
    internal SerializableDataSet FillDataSet(string dataSetDefName, FilterConditions filterConditions, VirtualFetchInfo auxData, string[] diagEntityNames, ConnectionCollection substituteConnections, PropertyCollection extendedProperties, PropertyCollection privateProperties)
    {
      C1DataSet dataSet = new C1DataSet(null, ResourceStrings.ProtectionToken);
      dataSet.DataSetDef = dataSetDefName;
      dataSet.SchemaDef = _schemaDef;
      // A null extendedProperties skips the copy; duplicate keys follow the target collection's
      // Add rules.
      if (extendedProperties != null)
      {
        IDictionaryEnumerator en = extendedProperties.GetEnumerator();
        while (en.MoveNext())
        {
          dataSet.ExtendedProperties.Add(en.Key, en.Value);
        }
      }
      this._diagramSession.DataSet = dataSet;

      IDictionaryEnumerator pe = privateProperties.GetEnumerator();
      while (pe.MoveNext())
      {
        string key = pe.Key as string;
        string val = pe.Value as string;

        if (key != null)
        {
          // Only the exact string "1" turns case sensitivity on; any other value turns it off for
          // both data sets.
          if (key == "CaseSensitive")
          {
            bool bset = val == "1";
            _diagramSession.InternalDataSet.CaseSensitive = bset;
            _diagramSession.ExposedDataSet.CaseSensitive = bset;
          }
          // The key minus its prefix names a table view, and the value is parsed as that view's
          // segment size; unknown view names are ignored, and a non-numeric value makes
          // Int32.Parse throw.
          if (key.StartsWith(ResourceStrings.EffectiveStateKey))
          {
            key = key.Substring(ResourceStrings.EffectiveStateKey.Length);
            int tableViewNo = _diagramSession.OwnerDiagram.TableViews.IndexOf(key);
            if (tableViewNo >= 0)
            {
              TableView tableView = _diagramSession.OwnerDiagram.TableViews[tableViewNo];
              tableView.EffectiveVirtualSegmentSize = Int32.Parse(val);
            }
          }
        }
      }

      // Constraints stay off for the fill.
      dataSet.EnforceConstraints = false;
      dataSet.DiagramSession.Fill(filterConditions, !(dataSet.FilledWithSchema), true, auxData, diagEntityNames, substituteConnections, remoteDataService);

      SerializableDataSet serializableDataSet = new SerializableDataSet();
      // DataSet.Copy gives the caller its own structure and data, so the pooled session can be
      // handed back and reused.
      serializableDataSet.InternalDataSet = _diagramSession.InternalDataSet.Copy();
      serializableDataSet.ExposedDataSet = _diagramSession.ExposedDataSet.Copy();

      this._schemaDef.ObjectPool.ReturnDiagramSessionToPool(this._diagramSession);

      return serializableDataSet;
    }

    /// <summary>
    /// Requires LoadSchema to have set _schemaDef; it works on a new DiagramSession rather than a
    /// pooled one and returns the exposed data set after the commit.
    /// </summary>
    internal DataSet UpdateDataSet(string dataSetDefName, 
      DataSet changesDataSet, 
      ref string errorMsg,
      ConnectionCollection substituteConnections, PropertyCollection extendedProperties)
    {
      C1DataSet c1DataSet = new C1DataSet(null, ResourceStrings.ProtectionToken);
      c1DataSet.DataSetDef = dataSetDefName;
      c1DataSet.SchemaDef = _schemaDef;
      if (extendedProperties != null)
      {
        IDictionaryEnumerator en = extendedProperties.GetEnumerator();
        while (en.MoveNext())
        {
          c1DataSet.ExtendedProperties.Add(en.Key, en.Value);
        }
      }
      Diagram localDataSetDef = _schemaDef.Schema.DataSetDefs[dataSetDefName];
      DiagramSession diagramSession = new DiagramSession(c1DataSet,_schemaDef,localDataSetDef);
      c1DataSet.DiagramSession = diagramSession;
      // The client's changes are merged before prepareUpdate, so the update preparation sees them.
      diagramSession.MergeData(changesDataSet);
      diagramSession.RowsetSession.prepareUpdate();
      // The nested finally blocks undo the setup in reverse order even when Update throws: clear
      // UpdateDiagramSession, reset connections, then release the update.
      try
      {
        _schemaDef.Schema.InitializeConnections();
        try
        {
          c1DataSet.UpdateDiagramSession = diagramSession;
          try
          {
            remoteDataService.Update(c1DataSet, substituteConnections, true);
          }
          finally
          {
            c1DataSet.UpdateDiagramSession = null;
          }
        }
        finally
        {
          _schemaDef.Schema.ResetConnections();
        }
      }
      finally
      {
        diagramSession.RowsetSession.releaseUpdate();
      }

      return diagramSession.ExposedDataSet;
    }

    /// <summary>
    /// Checks the instance's own definition, then the static cache, then resolves the type; returns
    /// null when Type.GetType finds nothing, because throwOnError is false.
    /// </summary>
    internal Schema LoadSchema(string schemaClassName)
    {
      if (this._schemaDef != null)
        return this._schemaDef.Schema;

      lock (remoteSchemaCache)
      {
      this._schemaDef = remoteSchemaCache[schemaClassName] as C1SchemaDef;
      if (this._schemaDef != null)
        return this._schemaDef.Schema;

      // Type.GetType resolves names outside the calling assembly and the core library only when
      // they are assembly-qualified.
      Type type = Type.GetType(schemaClassName, false);
      if (type == null)
        return null;
      this._schemaDef = C1DataSet.CreateSchemaDef(type, false, null);
      this._schemaDef.InternalRunsAt = RunsAtEnum.ThreeTierServer;
      if (this._schemaDef == null)
        return null;

      remoteSchemaCache.Add(schemaClassName, this._schemaDef);
      return this._schemaDef.Schema;
      }
    }

    /// <summary>
    /// Returns the session already held, if any; otherwise it throws RemotingException when the
    /// schema cannot be loaded, the data set definition is unknown or the pool yields no session.
    /// </summary>
    internal DiagramSession OpenSession(string schemaClassName, string dataSetDefName)
    {
      if (this._diagramSession != null)
        return this._diagramSession;
      this.LoadSchema(schemaClassName);
      if (this._schemaDef == null)
        throw new System.Runtime.Remoting.RemotingException(ResourceStrings.ObjectClosedMessage);
      if (this._schemaDef.Schema.DataSetDefs.IndexOf(dataSetDefName) == -1)
        throw new System.Runtime.Remoting.RemotingException(ResourceStrings.ObjectClosedMessage);
      DataSetDef dataSetDef = this._schemaDef.Schema.DataSetDefs[dataSetDefName];
      this._diagramSession = this._schemaDef.ObjectPool.GetDiagramSessionFromPool(null, this._schemaDef, dataSetDef);
      if (this._diagramSession == null)
        throw new System.Runtime.Remoting.RemotingException(ResourceStrings.ObjectClosedMessage);
      return this._diagramSession;
    }

    internal Schema Schema
    {
      get
      {
        // Null until LoadSchema has set a schema definition.
        return this._schemaDef == null ? null : this._schemaDef.Schema;
      }
    }

    internal DiagramSession DiagramSession
    {
      get
      {
        return this._diagramSession;
      }
    }
	}
}
