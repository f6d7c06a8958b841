namespace C1.Data.InternalImpl
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;

	using C1.Data;

	/// <summary>
	/// Keeps one pool of diagram sessions per DataSetDef. _nonPool holds sessions handed out,
	/// _inPoolNonCln holds returned sessions ready for reuse, and _savedInPool holds sessions that
	/// were out when a snapshot was taken.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DiagramSessionPool
	{
		DiagramSessionPools _owner;
		C1.Data.SchemaObjects.DataSetDef _dataSetDef;
		ArrayList _savedInPool;
		ArrayList _inPoolNonCln = new ArrayList();
		ArrayList _nonPool = new ArrayList();

		internal DiagramSessionPool(DiagramSessionPools owner, C1.Data.SchemaObjects.DataSetDef dataSetDef)
		{
			_owner = owner;
			_dataSetDef = dataSetDef;
		}

		internal DiagramSession TakeSession(C1DataSet dataSet, C1SchemaDef schemaDef)
		{
			// The outer lock lets only one taker wait at a time. Return and detach take only the
			// _nonPool lock, so they can still run while a taker sleeps.
			lock (_inPoolNonCln)
			{
				// to get a session, first see if one is available in the pool 
				// we must lock this block since some another thread could be
				// returning a session to the pool. 
				lock (_nonPool)
				{
					DiagramSession result = GetDiagramSessionInternal(dataSet, schemaDef, true);
					if (result != null)
						return result;
				}

				// if none is available in this pool, block on GetDiagramSessionInternal() until one becomes free.
				// note we must unlock while waiting otherwise ReturnSession() will never be able to be called.
				int timeStarted = Environment.TickCount;

				// A PoolTimeout of 0 means wait forever. Otherwise the limit is in seconds, so 5
				// allows about 5000 ms of retries at 50 ms each.
				while (_dataSetDef.CacheProperties.PoolTimeout == 0 || 
					(Environment.TickCount - timeStarted) <= (_dataSetDef.CacheProperties.PoolTimeout * 1000))
				{
					System.Threading.Thread.Sleep(50);

					// we must again lock this block since some another thread could be
					// returning a session to the pool. 
					DiagramSession result = null;
					lock (_nonPool)
					{
						// Passing true lets the retry create a session when a slot has been freed.
						// GetDiagramSessionInternal still enforces the PoolSize limit while waiting.
						result = GetDiagramSessionInternal(dataSet, schemaDef, true);
					}
					if (result != null)
						return result;
				}

				// if we end up here, the time has expired and we were still unable to obtain a session from the pool.				
				throw new OperationFailureException(ResourceStrings.PoolTimeoutMessage, OperationEnum.Fill);
			}
		}	

		/// <summary>
		/// The session is reset first. It only goes back to the free list if it was handed out from
		/// this pool and pooling is on. With a PoolSize of 0 the session is just dropped from
		/// tracking.
		/// </summary>
		internal void ReturnSession(DiagramSession diagSession)
		{
			lock (_nonPool)
			{
				diagSession.Reset();

				int idx = _nonPool.IndexOf(diagSession);
				if (idx != -1)
				{
					_nonPool.RemoveAt(idx);
					if (_dataSetDef.CacheProperties.PoolSize != 0)
						_inPoolNonCln.Add(diagSession);
				}

				if (_savedInPool != null)
				{
					idx = _savedInPool.IndexOf(diagSession);
					if (idx != -1)
					{
						// The session was out when the snapshot was taken, so its entities are
						// cleared now that it is back.
						diagSession.ClearEntities(null, true);
						_savedInPool.RemoveAt(idx);
					}
				}
			}
		}

		/// <summary>
		/// Removes the session from tracking without resetting it or putting it back into the free
		/// list.
		/// </summary>
		internal void DetachSession(DiagramSession diagSession)
		{
			lock (_nonPool)
			{
				int idx = _nonPool.IndexOf(diagSession);
				if (idx != -1)
					_nonPool.RemoveAt(idx);

				if (_savedInPool != null)
				{
					idx = _savedInPool.IndexOf(diagSession);
					if (idx != -1)
						_savedInPool.RemoveAt(idx);
				}
			}
		}

		internal bool IsActiveSession(DiagramSession diagSession)
		{
			lock (_nonPool)
			{
				return _nonPool.IndexOf(diagSession) != -1;
			}
		}

		/// <summary>
		/// Remembers which sessions are out right now so each one is cleared when it comes back.
		/// Free sessions are cleared right away.
		/// </summary>
		internal void SnapshotActiveSessions()
		{
			lock(_nonPool)
			{
				_savedInPool = new ArrayList(_nonPool);
				foreach (DiagramSession diagSession in this._inPoolNonCln)
					diagSession.ClearEntities(null, true);
			}
		}

		#region Private routines

		// note: this method must only be called while the lock on _nonPool is active
		DiagramSession GetDiagramSessionInternal(C1DataSet dataSet, C1SchemaDef schemaDef, bool addIfNotAvailable)
		{
			DiagramSession result = null;

			// A reused session gets fresh empty DataSets and the caller's schema and dataset. This
			// way nothing from its last use carries over.
			if (_inPoolNonCln.Count > 0)
			{
				result = (DiagramSession)_inPoolNonCln[_inPoolNonCln.Count-1];
				result.SetDataSets(new DataSet(), new DataSet());
				result.SchemaDef = schemaDef;
				result.DataSet = dataSet;
				_inPoolNonCln.RemoveAt(_inPoolNonCln.Count-1);
			}
			else if (addIfNotAvailable)
			{
				// A new session is only created while fewer than PoolSize sessions are out. A
				// PoolSize of 0 means no limit.
				if (_nonPool.Count < _dataSetDef.CacheProperties.PoolSize ||
					_dataSetDef.CacheProperties.PoolSize == 0)
					result = new DiagramSession(dataSet, schemaDef, _dataSetDef);
			}

			if (result != null)
				_nonPool.Add(result);

			return result;
		}

		#endregion
	}
}
