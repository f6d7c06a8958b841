namespace C1.Data.InternalImpl
{
	using System.Collections;
	using System.ComponentModel;

	using C1.Data;

	/// <summary>
	/// Maps from a DataSetDef object to a pool of free Diagram Session objects
	/// available for reuse. The class also doubles as collection for the pool manager.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DiagramSessionPools
	{
		/// <summary>
		/// Keys are DataSetDef objects and values are DiagramSessionPool objects. Return, detach
		/// and lookup find the pool through the session's OwnerDiagram.
		/// </summary>
		Hashtable _diagramSessionPools = new Hashtable();

		/// <summary>
		/// Default constructor
		/// </summary>
		public DiagramSessionPools()
		{
		}

		/// <summary>
		/// Gets a pooled DiagramSession - creating one if an instance is not currently available in the pool.
		/// </summary>
		public DiagramSession GetDiagramSessionFromPool(C1DataSet dataSet, C1SchemaDef schemaDef, C1.Data.SchemaObjects.DataSetDef dataSetDef)
		{
			DiagramSessionPool pool;

			// lock Hashtable during the time we access it.
			lock (this)
			{
				pool = _diagramSessionPools[dataSetDef] as DiagramSessionPool;
				if (pool == null)
				{
					// we haven't seen a DiagramSession pool for the given DataSetDef before,
					// so basically create the empty container in which we'll store one.
					pool = new DiagramSessionPool(this, dataSetDef);
					_diagramSessionPools.Add(dataSetDef, pool);
				}
			}

			// This is called outside the Hashtable lock, so one pool waiting for a free session
			// does not block the other pools.
			DiagramSession diagSession = pool.TakeSession(dataSet, schemaDef);

			return diagSession;
		}

		/// <summary>
		/// Returns a session to its pool
		/// </summary>
		public void ReturnDiagramSessionToPool(DiagramSession diagSession)
		{
			if (diagSession == null) // wouldn't make much sense to throw an exception...
				return;

			DiagramSessionPool pool;

			// lock Hashtable during the time we access it.
			lock (this)
			{
				pool = _diagramSessionPools[diagSession.OwnerDiagram] as DiagramSessionPool;
			}

			// If no pool exists for the session's owner, the session is ignored.
			if (pool != null)
				pool.ReturnSession(diagSession);
		}

		/// <summary>
		/// Detch (but dont destroy) a session from its pool
		/// </summary>
		public void DetachDiagramSessionFromPool(DiagramSession diagSession)
		{
			if (diagSession == null) // wouldn't make much sense to throw an exception...
				return;

			DiagramSessionPool pool;

			// lock Hashtable during the time we access it.
			lock (this)
			{
				pool = _diagramSessionPools[diagSession.OwnerDiagram] as DiagramSessionPool;
			}

			if (pool != null)
				pool.DetachSession(diagSession);
		}

		/// <summary>
		/// Determines if a DiagramSession instance is an active pooled object.
		/// </summary>
		public bool IsActivePooledObject(DiagramSession diagSession)
		{
			if (diagSession == null) // wouldn't make much sense to throw an exception...
				return false;

			DiagramSessionPool pool;

			// lock Hashtable during the time we access it.
			lock (this)
			{
				pool = _diagramSessionPools[diagSession.OwnerDiagram] as DiagramSessionPool;
			}

			return (pool != null && pool.IsActiveSession(diagSession));
		}

		/// <summary>
		/// Resets and clears all objects for all DiagramSessionsPools contained in this pool.
		/// </summary>
		public void ClearMemoryResident()
		{
			// lock Hashtable during the time we access it.
			lock (this)
			{
				// This only snapshots and clears pooled entities. Sessions that are out are
				// cleared when they are returned.
				IDictionaryEnumerator diagEnum = _diagramSessionPools.GetEnumerator();
				while (diagEnum.MoveNext())
					((DiagramSessionPool)diagEnum.Value).SnapshotActiveSessions();
			}
		}
		
	}
}
