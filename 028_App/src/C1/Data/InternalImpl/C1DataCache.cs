/*
 * Declares two disposable cache contracts keyed by C1DataSet. IC1DataChangesCache keeps a data
 * set's DataSetChanges, and IC1DataCache keeps fetched CachedDataSet results, looked up by diagram
 * name, filter and entity.
 */
using System;
using System.Xml.Serialization;

using C1.Data;

namespace C1.Data.InternalImpl
{
	#region ** IC1DataChangesCache
    public interface IC1DataChangesCache : IDisposable
	{
		void CacheChanges( C1DataSet dataSet );
		DataSetChanges GetChanges( C1DataSet dataSet );
		void RemoveFromCache( C1DataSet dataSet );
	}
	#endregion

	#region ** IC1DataCache
    public interface IC1DataCache : IDisposable
	{
        bool IsCached(C1DataSet dataSet);
        int GetUniqueStamp();
        /// <summary>
        /// GetData asks for one entity name plus a stamp, which GetUniqueStamp can supply. Add
        /// instead records a whole array of fetched entity names at once.
        /// </summary>
        CachedDataSet GetData(string diagramName, FilterConditions filter, string diagEntityName, int stamp);
        void Add(string diagramName, FilterConditions filter, string[] fetchedDiagEntities, CachedDataSet cachedDataSet);
        void RemoveFromCache(C1DataSet dataSet);
        void LoadStateAndLock(int hashCode);
        void SaveState();
        void UnlockState();
    }
	#endregion

}
