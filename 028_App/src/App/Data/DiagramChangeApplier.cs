using System;
using System.Collections;
using System.Data;
using C1.Data.SchemaObjects;

namespace C1.Data.InternalImpl
{
	/// <summary>
	/// Moves rows between a diagram session and its caches: the changes of the session, the rows a
	/// cache holds for its table views, and changes kept in the changes cache. Written from its
	/// callers (DiagramSession.GetChanges and SetDataSets, the fetcher of C1.Data_2) in the terms
	/// of this engine, where the session's exposed data set is the storage of its rowsets.
	/// </summary>
	internal class DiagramChangeApplier
	{
		private DiagramSession session;

		internal DiagramChangeApplier(DiagramSession session)
		{
			this.session = session;
		}

		/// <summary>
		/// The added and modified rows of the session, and its deleted rows.
		/// </summary>
		internal DataSetChanges CollectChanges()
		{
			DataSet exposed = session.ExposedDataSet;
			DataSet addsAndUpdates = exposed.GetChanges(DataRowState.Added | DataRowState.Modified);
			DataSet deletes = exposed.GetChanges(DataRowState.Deleted);
			if (addsAndUpdates == null && deletes == null)
				return null;
			return new DataSetChanges(addsAndUpdates, deletes);
		}

		/// <summary>
		/// The cached rows of each table view (a CachedDataSet by TableView) go into the session,
		/// then the cached changes on top of them.
		/// </summary>
		internal void SyncCachedRows(IDictionary cachedData, DataSetChanges changes)
		{
			foreach (DictionaryEntry entry in cachedData)
			{
				CachedDataSet cached = entry.Value as CachedDataSet;
				if (cached == null || cached.Data == null)
					continue;
				if (cached.Data.ExposedDataSet != null && cached.Data.ExposedDataSet != session.ExposedDataSet)
					session.ExposedDataSet.Merge(cached.Data.ExposedDataSet, true);
				if (cached.Data.InternalDataSet != null && cached.Data.InternalDataSet != session.InternalDataSet)
					session.InternalDataSet.Merge(cached.Data.InternalDataSet, true);
			}
			if (changes != null)
				ApplyChanges(changes);
			else
				session.RowsetSession.RestoreObjectsFromStorage(false);
		}

		/// <summary>
		/// Changes kept in the changes cache are made again on the session's rows.
		/// </summary>
		internal void ApplyChanges(DataSetChanges changes)
		{
			if (changes.EntityAddsAndUpdates != null)
				session.ExposedDataSet.Merge(changes.EntityAddsAndUpdates, false);
			if (changes.EntityDeletes != null)
			{
				foreach (DataTable deleted in changes.EntityDeletes.Tables)
				{
					DataTable target = session.ExposedDataSet.Tables[deleted.TableName];
					if (target == null || target.PrimaryKey.Length == 0)
						continue;
					foreach (DataRow row in deleted.Rows)
					{
						object[] key = new object[target.PrimaryKey.Length];
						for (int i = 0; i < key.Length; i++)
							key[i] = row[target.PrimaryKey[i].ColumnName, DataRowVersion.Original];
						DataRow found = target.Rows.Find(key);
						if (found != null)
							found.Delete();
					}
				}
			}
			session.RowsetSession.RestoreObjectsFromStorage(false);
		}
	}
}
