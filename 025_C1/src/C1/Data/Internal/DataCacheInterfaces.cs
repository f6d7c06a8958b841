/*
 * Declares two disposable cache contracts: one stores fetched data sets keyed by diagram name and
 * filter, with unique stamps and a lockable saved state; the other stores pending changes per data
 * set.
 */
using System;
using C1.C1Preserver;

namespace C1.Data.InternalImpl
{
	public interface IC1DataCache : IDisposable
	{
		bool IsCached(C1DataSet dataSet);

		int GetUniqueStamp();

        CachedDataSet GetData(string diagramName, FilterConditions filter, string diagEntityName, int stamp);
		
		void Add(string diagramName, FilterConditions filter, string[] fetchedDiagEntities, CachedDataSet cachedDataSet);

		void RemoveFromCache(C1DataSet dataSet);

		void LoadStateAndLock(int hashCode);
	
		void SaveState();

		void UnLockState();
	}

	public interface IC1DataChangesCache : IDisposable
	{
		void CacheChanges(C1DataSet dataSet);

		DataSetChanges GetChanges(C1DataSet dataSet);

		void RemoveFromCache(C1DataSet dataSet);
	}
}
