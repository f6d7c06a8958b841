using System;
using System.Data;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using C1.C1Preserver;

namespace C1.Data.InternalImpl
{
#if (true)

    /// <summary>
    /// <para>Purpose of this class is to provide atomic access to objects of class DiagramSession. When a client application gets a 
    /// DiagramSession instance to access its functionlity or properties, the instance is already dedicated to that application alone.
    /// Meanwhile other objects of the DiagramSession class are being used by other applications. After an application is done
    /// with accessing a DiagramSession instance, it should return that instance to the pool.</para>
    /// <para>You should not instantiate this class directly. The DiagramSessionPools class automatically instantites this class as and when required.</para>
    /// <para>End user developers may need to directly access instance of this classm for advanced customization.</para>
    /// </summary>
    public class DiagramSessionPool
    {
        private DiagramSessionPools						_owner;								// datacache which owns this cache.
        private C1.Data.SchemaObjects.DataSetDef		_dataSetDef;						// dataset def of this pool.
        private ArrayList								_availableObjs		= new ArrayList();	// sessions available for use.
        private ArrayList								_allObjs			= new ArrayList();	// all the sessions.
        private ArrayList								_allObjsAtRecentClearProc;				// session available or in use as on most recent call to clear proc.

        // ctor.
        public DiagramSessionPool(DiagramSessionPools pools, C1.Data.SchemaObjects.DataSetDef dataSetDef)
        {
            _owner			= pools;
            _dataSetDef		= dataSetDef;
        }

        // obtain a diagram session object. block if necessary. take care of threading. dont create a new object is limit has been reached.
        internal DiagramSession ObtainDiagramSessionObject(C1DataSet dataSet, C1SchemaDef schemaDef)
        {
            Monitor.Enter(_availableObjs);
            Monitor.Enter(_allObjs);
            bool holdsAllObjsLock = true;

            try
            {
                DiagramSession result = this.AuthenticateObtainAsDiagramSession(dataSet, schemaDef, true);

                if (result != null) 
                {
                    return result;
                }
                else
                {
                    // release the global lock.
                    Monitor.Exit(_allObjs);
                    holdsAllObjsLock = false;

                    // nothing available. we will have to either wait till some thread releases on object or until our pool timeout.

                    int initialTick = Environment.TickCount;

                    while (_dataSetDef.CacheProperties.PoolTimeout == 0 || ((Environment.TickCount - initialTick) <= (_dataSetDef.CacheProperties.PoolTimeout * 1000)))
                    {
                        System.Threading.Thread.Sleep(50);

                        Monitor.Enter(_allObjs);
                        try
                        {
                            result = this.AuthenticateObtainAsDiagramSession(dataSet, schemaDef, true);
                        }
                        finally
                        {
                            Monitor.Exit(_allObjs);
                        }

                        if (result != null) 
                        {
                            return result;
                        }
                    }

                    throw new OperationFailureException(Strings.DiagramSessionPool_Exception, OperationEnum.Fill);
                }
            }
            finally
            {
                if (holdsAllObjsLock)
                {
                    Monitor.Exit(_allObjs);
                }
                Monitor.Exit(_availableObjs);	
            }
        }

        // return a diagram session object to the pool to recycle.
        internal void Return(DiagramSession value)
        {
            Monitor.Enter(_allObjs);
            try
            {
                value.ClearTempData();

                // move from in-use state to available state.
                int delIndx = 0;
                delIndx = _allObjs.IndexOf(value);
				_allObjs.RemoveAt(delIndx);
                _availableObjs.Add(value);

                if (_allObjsAtRecentClearProc != null)
                {
                    delIndx = _allObjsAtRecentClearProc.IndexOf(value);
                    if (delIndx != -1)
                    {
                        value.ClearGlobalData(null, true);
                        _allObjsAtRecentClearProc.RemoveAt(delIndx);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_allObjs);	
            }
        }

        // the diag session object shouldnt be released to the pool. remove it from our lists.
        internal void Detach(DiagramSession value)
        {
            Monitor.Enter(_allObjs);
            try
            {
                int delIndx = 0;
                delIndx = _allObjs.IndexOf(value);
                if (delIndx != -1)
                {
                    _allObjs.RemoveAt(delIndx);
                }
				
				if (_allObjsAtRecentClearProc != null)
                {
                    delIndx = _allObjsAtRecentClearProc.IndexOf(value);
                    if (delIndx != -1)
                    {
						_allObjsAtRecentClearProc.RemoveAt(delIndx);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_allObjs);	
            }
        }

        // check if the supplied object is being pooled by this pool manager.
        internal bool IsPooledObject(DiagramSession value)
        {
            Monitor.Enter(_allObjs);
            try
            {
                return _allObjs.IndexOf(value) != -1;
            }
            finally
            {
                Monitor.Exit(_allObjs);	
            }
        }

        // clear the in-memory resident data. when next call to obtain a diagram session object is made we check if this function has been called. if so specific data is cleared and the diag session object is made to load back the session data.
        internal void ClearMemoryResident()
        {
            Monitor.Enter(_allObjs);
            try
            {
                _allObjsAtRecentClearProc = new ArrayList(_allObjs);

                foreach (DiagramSession diagSess in _availableObjs)
                {
                    diagSess.ClearGlobalData(null, true);
                }
            }
            finally
            {
                Monitor.Exit(_allObjs);	
            }
        }

        // internal function to get a diagram session

        // since we have a single lock for all session objects, it doesnt make sense to check status of the availableObjs ArrayList. 
		// when someone obtains a diagram session object it will be w/o any lock. however no locks are needed here 
		// since the common object per diagram holder is the metadata, which is absolutely static. hence no problem of thread safety.

        private DiagramSession AuthenticateObtainAsDiagramSession(C1DataSet dataSet, C1SchemaDef schemaDef, bool canCreateNew)
        {
            DiagramSession result = null;
        
            // check if we have an available element.
            if (_availableObjs.Count > 0)
            {
                // set the existing elements property. use an existing element.
                result = (DiagramSession) _availableObjs[_availableObjs.Count -1];
				
				result._schemaDef = schemaDef;
				result.DataSet = dataSet;
                _availableObjs.RemoveAt(_availableObjs.Count -1); 
            }
            else if (canCreateNew)
            {
                // create a new instance.
                if (_allObjs.Count < _dataSetDef.CacheProperties.PoolSize || _dataSetDef.CacheProperties.PoolSize == 0)
                {
                    result = new DiagramSession(dataSet, schemaDef, _dataSetDef);
                }
            }

            if (result != null)
            {
                _allObjs.Add(result);
            }
            return result;
        }
    }

    /// <summary>
    /// <para>Purpose of this class is to provide atomic client application access to DiagramSession instances. It contains Hashtable of
    /// DiagramSessionPool instances. Each DiagramSessionPool instance in-turn contains DiagramSession instances. DiagramSessionPool provides 
    /// the necessary thread safety for mutiple client applications.</para>
    /// <para>The DiagramSessionPools class contains methods to obtain/release/detach a DiagramSession instance. An application can just
    /// call DiagramSessionPools.GetDiagramSessionFromPool() to get a DiagramSession instance. Client applications can assume that requested
    /// DiagramSession is assigned to it alone. After the application is done with accessing a DiagramSession instance, it should release
    /// it to the pool, by using the ReturnDiagramSessionToPool method.</para>
    /// </summary>
    public class DiagramSessionPools
    {
        // vars.
        private Hashtable								_pools			= new Hashtable();		// collection of pools.

        public DiagramSessionPools()
        {
        }

        /// <summary>
        /// <para>Used by client applications to obtain a DiagramSession instance from the pool. Client applications must release the pool after use.</para>
        /// </summary>
        public DiagramSession GetDiagramSessionFromPool(C1DataSet dataSet, C1SchemaDef schemaDef, C1.Data.SchemaObjects.DataSetDef dataSetDef)
        {
			DiagramSessionPool pool;
			lock (this)
            {
                pool = _pools[dataSetDef] as DiagramSessionPool;
                if (pool == null)
                {
                    pool = new DiagramSessionPool(this, dataSetDef);
                    _pools.Add(dataSetDef, pool);
                }
            }
           
			DiagramSession elem = pool.ObtainDiagramSessionObject(dataSet, schemaDef);
			return elem;						
        }

        /// <summary>
        /// <para>Used by client applications to release a DiagramSession instance to the pool. The DiagramSessionPools class does not auto release
        /// a DiagramSession instance. This may cause memory leaks if release instances are not released.</para>
        /// </summary>		
        public void ReturnDiagramSessionToPool(DiagramSession diagSession)
        {
			if (diagSession == null)
				return;

            DiagramSessionPool pool;
			lock (this)
            {
                pool = _pools[diagSession.OwnerDiagram] as DiagramSessionPool;
            }

			if (pool != null)
			{
				pool.Return(diagSession);
			}
        }

        /// <summary>
        /// <para>Used by client applications to detach DiagramSession instance from the internal collection.</para>
        /// </summary>
        public void DetachDiagramSessionFromPool(DiagramSession diagSession)
        {
			if (diagSession == null)
				return;

            DiagramSessionPool pool;
			lock (this)
            {
                pool = _pools[diagSession.OwnerDiagram] as DiagramSessionPool;
            }

			if (pool != null)
				pool.Detach(diagSession);
        }

        /// <summary>
        /// <para>Used by client applications to determine whether particular diagram session instance is in the internal collection.</para>
        /// </summary>
        public bool IsActivePooledObject(DiagramSession diagSession)
        {
			if (diagSession == null)
				return false;
									
            DiagramSessionPool pool;
			lock (this)
            {
                pool = _pools[diagSession.OwnerDiagram] as DiagramSessionPool;
            }
				
			if (pool != null)
				return pool.IsPooledObject(diagSession);
			else
				return false;
        }

        /// <summary>
        /// <para>Used by client applications to clear the in-memory data objects. Subsequent calls to GetDiagramSessionFromPool() method will return diagram session
        /// object with all the data loaded back.</para>
        /// </summary>
        public void ClearMemoryResident()
        {
            lock (this)
            {
                IDictionaryEnumerator pE = _pools.GetEnumerator();

                while (pE.MoveNext())
                {
                    ((DiagramSessionPool) pE.Value).ClearMemoryResident();
                }
            }
        }
    }
#endif
}
