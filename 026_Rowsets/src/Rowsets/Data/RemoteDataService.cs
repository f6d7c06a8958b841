using System;
using System.Collections.Specialized;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Data;

using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;

namespace C1.Data
{
	public class RemoteDataService : MarshalByRefObject
	{
    private static bool isClientConfigSet = false;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public RemoteDataService()
		{
		}

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual void ConfigureClient()
    {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual void ConfigureProxyObject(RemoteDataService proxyObj)
    {
    }
    
    internal void EnsureChannel()
    {
      if (!isClientConfigSet)
      {
        ConfigureClient();
        isClientConfigSet = true;
        IChannel[] channels = ChannelServices.RegisteredChannels;
        if (channels == null || channels.Length == 0) //the application has not registed any channel
        {
          ListDictionary ld = new ListDictionary();
          ld.Add("useDefaultCredentials", true);
          ChannelServices.RegisterChannel(new HttpChannel(ld, null, null), false);		  
        }
      }
    }

    internal void ApplyProxyConfig(RemoteDataService proxyObj)
    {
      ConfigureProxyObject(proxyObj);
    }

    //This method, sent from the client, is used to perform a data retrieval from the database program that 
    // maintains the database connections specified in the schema.  The parameters given include the following:
    // *  the name of the class implementing the schema
    // *  the name of the DataSet definition (from that schema) to use for the data retrieval
    // *  filters - that selects a subset of the data available in the data source
    // *  virtualfetchinfo - parameters to select a portion of the dataset (i.e. batch + filters)
    // *  diagentitynames - an array specifying the tableview names for which to retrieve the data.
    //  substituteConnections = to xml representing the collection of connections to SubstituteConnections
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public SerializableDataSet GetDataRemote(string schemaClassName, string dataSetDefName, string filters, 
      VirtualFetchInfo virtInfo,  string[] diagEntityNames, string substituteConnections, PropertyCollection extendedProperties, PropertyCollection privateProperties)
    {

      RemoteSession remoteSession = new RemoteSession(this);
      remoteSession.OpenSession(schemaClassName, dataSetDefName);
      FilterConditions fc = SerializableFilterConditions.FromXml(filters, remoteSession.DiagramSession.OwnerDiagram);
      ConnectionCollection connColl = SerializableConnections.FromXml(substituteConnections, remoteSession.Schema);
      if (connColl == null)
        connColl = new ConnectionCollection(null);
      connColl.Dynamic = true;

      SerializableDataSet sds = remoteSession.FillDataSet(dataSetDefName, fc, virtInfo, diagEntityNames, connColl, extendedProperties, privateProperties);
      if (virtInfo != null)
      {
        sds.Bof = virtInfo.Bof;
        sds.Eof = virtInfo.Eof;
      }
      return sds;
    }

    //Put the modifications in the database.
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public DataSet UpdateDataRemote(string schemaClassName, string dataSetDefName, DataSet changesDataSet , ref string errorMsg, string substituteConnections, PropertyCollection extendedProperties)
    {
      RemoteSession remoteSession = new RemoteSession(this);
      remoteSession.LoadSchema(schemaClassName);
      if (remoteSession.Schema == null)
        throw new System.Runtime.Remoting.RemotingException(ResourceStrings.ObjectClosedMessage);
      if (remoteSession.Schema.DataSetDefs.IndexOf(dataSetDefName) == -1)
        throw new System.Runtime.Remoting.RemotingException(ResourceStrings.ObjectClosedMessage);
      ConnectionCollection connColl = SerializableConnections.FromXml(substituteConnections, remoteSession.Schema);
      if (connColl == null)
        connColl = new ConnectionCollection(null);
      connColl.Dynamic = true;

      return remoteSession.UpdateDataSet(dataSetDefName, changesDataSet, ref errorMsg, connColl, extendedProperties);
    }

    public virtual void Fill(C1DataSet dataSet, FilterConditions filterConditions, string[] tableViewNames, ConnectionCollection dynamicConnections, bool beginTransaction)
		{
      DiagramLoader rowsetFactory = dataSet.FillRowsetFactory;
      rowsetFactory.FetchRowsets(filterConditions, null, tableViewNames, dynamicConnections, beginTransaction);
    }

    public virtual void Update(C1DataSet dataSet, ConnectionCollection dynamicConnections, bool beginTransaction)
    {
      UpdateCommitter committer = new UpdateCommitter(dataSet.UpdateDiagramSession);
      try
      {
        string errorMsg = "";
        committer.Update(dynamicConnections, ref errorMsg, beginTransaction);
      }
      finally
      {
        committer.Dispose();
      }
    }
	}
}
