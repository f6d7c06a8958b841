/*
 * Holds the rowsets registered for one C1DataSet and applies session-wide operations to each of
 * them in turn: marking storage as added or deleted, rebuilding row objects, swapping the two data
 * sets, clearing data and advancing state stamps. Per-thread RowsetLockManager objects are tracked
 * in a shared list, and a stack saves earlier execution types so they can be restored. The session
 * lock is a Monitor on the instance. MarkRowsetsAsDeleted, MarkRowsetsAsAdded and the
 * TransactionActive setter take that lock. When a transaction ends with errors recorded, those
 * errors are replayed through a CursorEventRelay.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using C1.C1Preserver;

namespace C1.Data.InternalImpl
{
    /// <summary>
	///  A class that is used internally by C1.Data.C1DataSet class. This class has been
	///  documented because of its consistency to other entities in C1.Data.InternalImpl
	///  namespace.
	/// </summary>
    public class RowsetSession
    {
        /// <summary>
        /// Registered rowsets without duplicates, kept in registration order; almost every session
        /// operation walks this list.
        /// </summary>
        ArrayList                           _rowsets                    = new ArrayList();
        C1DataSet                           _owner;
        DataSet									_dataSet;				// data set. this is passed upon instantiation. may get replaced each time a diag session is obtained from cache.
        DataSet									_internalDataSet;		// private data set. this is passed upon instantiation. may get replaced each time a diag session is obtained from cache.
        bool                                    _transactionActive;
        bool                                    _transactionIsRollback;
        /// <summary>
        /// Set to the calling thread by each TrackLockedRowsetAgainstThread call, so it holds the
        /// most recent caller.
        /// </summary>
        Thread                                  _enforcingThread;
        /// <summary>
        /// Session state stamp; IncrementStateStamp wraps it back to 0 when it reaches
        /// Int64.MaxValue.
        /// </summary>
        long                                    _stamp;
        /// <summary>
        /// Created lazily on the first push; holds the execution types that were active before each
        /// push.
        /// </summary>
        Stack                                   _releaseModeStack;
        RelationTable							_relationTable;
		ListChangedFlags                        _listChangedFlags           = ListChangedFlags.AdoNet;
		/// <summary>
		/// Lock managers currently registered; GetLockManagerActiveOnCurrentThread searches this
		/// list by thread.
		/// </summary>
		ArrayList								_activeInternalExecutions	= new ArrayList();
        /// <summary>
        /// Errors gathered during a transaction; they are replayed when TransactionActive goes from
        /// true to false.
        /// </summary>
        InternalErrorRegistry					_internalErrors             = new InternalErrorRegistry();
        /// <summary>
        /// Cleared whenever the relation table is assigned or cleared, so each rowset gets at most
        /// one notification per relation table.
        /// </summary>
        ArrayList                               _processedRows              = new ArrayList();   // rowsets that have been notified in the current user operation.

		//ctor
        internal RowsetSession(C1DataSet dataSet, DataSet sessionDataSet, DataSet internalDataSet)
        {
            this._owner          = dataSet;
            this._dataSet        = sessionDataSet;
            this._internalDataSet= internalDataSet;
        }

        /// <summary>
        /// A rowset that is already registered is ignored, so a duplicate call adds nothing.
        /// </summary>
        internal void RegisterInRowsetSessionRowsetCollection(InternalRowset rowset)
        {
            if (_rowsets.IndexOf(rowset) == -1)
            {
                _rowsets.Add(rowset);
            }
        }

		/// <summary>
		/// The mode is pushed to every rowset first; _listChangedFlags is refreshed only while an
		/// owner is attached.
		/// </summary>
		internal void SetNewDefaultListChangedMode(bool active)
        {
            foreach(InternalRowset innerRowset in _rowsets)
            {
                innerRowset.SetUseListChanged(active);
            }

            if (_owner != null)
            {
                _listChangedFlags = _owner.defaultListChangedMode;
            }
        }

		/// <summary>
		/// After this runs, Owner is null, so later SetNewDefaultListChangedMode calls leave
		/// _listChangedFlags unchanged.
		/// </summary>
		internal void ClearRowsets()
        {
            foreach (InternalRowset innerRowset in _rowsets)
            {
                innerRowset.ClearAllRows();
            }

            _owner = null;
        }

		/// <summary>
		/// The session lock is held for the whole loop, so no locked session operation can
		/// interleave with the marking.
		/// </summary>
		internal void MarkRowsetsAsDeleted()
        {
            LockSessionData();

            try
            {
                foreach (InternalRowset innerRowset in _rowsets)
                {
                    innerRowset.MarkStorageAsDeleted(false);
                }
            }
            finally
            {
                UnlockSessionData();
            }
        }

		/// <summary>
		/// Constraints are turned off and the rollback flag is forced on while storage is marked
		/// and objects are rebuilt. Both are restored in the finally block even if a rowset throws.
		/// Reset notifications are sent only after that, while the session lock is still held.
		/// </summary>
		internal void MarkRowsetsAsAdded()
        {
            // The original setting is captured before anything is changed. For example, true here
            // becomes false during the loop and true again afterwards.
            bool cachedEC = EnforceConstraints;

            LockSessionData();

            try
            {
                bool cachedLocalSK = _transactionIsRollback;
                EnforceConstraints = false;
                _transactionIsRollback = true;

                try
                {
                    foreach (InternalRowset innerRowset in _rowsets)
                    {
                        innerRowset.MarkStorageAsAdded(false);
                    }

					RestoreObjectsFromStorage(false);
                }
                finally
                {
                    _transactionIsRollback = cachedLocalSK;
                    EnforceConstraints = cachedEC;
                }

				foreach (InternalRowset innerRowset in _rowsets)
				{
					innerRowset.NotifyVMODataChanged(ListChangedType.Reset, -1, RowChangeReason.None, null, null, null, null);
				}
            }
            finally
            {
                UnlockSessionData();
            }
        }

		/// <summary>
		/// Every rowset is dirtied in a first pass before any rowset restores, so all of them are
		/// already dirty when the first restore runs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void RestoreObjectsFromStorage(bool includeDeletedRows)
        {
            //restore objects from tables
            foreach (InternalRowset innerRowset in _rowsets)
            {
                innerRowset.DirtyAllObjects();
            }

            foreach (InternalRowset innerRowset in _rowsets)
            {
                innerRowset.RestoreObjectsFromStorage(includeDeletedRows);
            }
        }

		/// <summary>
		/// Each rowset's table is looked up in the current _dataSet first, then in
		/// _internalDataSet. A rowset whose table is in neither keeps its table.
		/// </summary>
		internal void ReplaceDataSets(DataSet newDataSet, DataSet newInternalDataSet)
        {
            foreach (InternalRowset innerRowset in _rowsets)
            {
                //determine which dataset this rowset belongs to and update the reference
                if (_dataSet.Tables.IndexOf(innerRowset.Storage)!=-1)
                {
                    innerRowset.ReplaceTable(newDataSet);
                }
                else if (_internalDataSet.Tables.IndexOf(innerRowset.Storage)!=-1)
                {
                    innerRowset.ReplaceTable(newInternalDataSet);
                }
            }
            
            // The fields are replaced only after the loop, because the lookups above must search
            // the old data sets.
            _dataSet          = newDataSet;
            _internalDataSet  = newInternalDataSet;

            RestoreObjectsFromStorage(false);
        }

		internal void ReloadColumnObjects()
        {
            // Stamps are advanced before the Reset notifications are sent out.
            ResetStateStampOnAllRowsIfNeeded();

            foreach (InternalRowset innerRowset in _rowsets)
            {
                innerRowset.NotifyVMODataChanged(ListChangedType.Reset, -1, RowChangeReason.None, null, null, null, null);
            }

            //remove row objects whose parent row is no longer valid
            bool removed;
            // After each removal the scan starts again from the first row object instead of
            // continuing the same enumeration. For example, three row objects with invalid parents
            // take four passes: three passes that each remove one, then one pass that removes
            // nothing.
            foreach (InternalRowset rowset in _rowsets)
            {
                removed = true;
                while (removed)
                {
                    removed = false;
                    if (rowset.RowObjects != null)
                    {
                        foreach (RowObject rowObject in rowset.RowObjects)
                        {
                            if (rowObject.ParentRow != null && rowObject.ParentRow.IsInvalid)
                            {
                                rowset.RemoveRowObject(rowObject);
                                removed = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Constraints are off while every rowset is cleared, and the setting is restored in the
		/// finally block. Each existing row cursor is released.
		/// </summary>
		internal void ClearAllData()
        {
            bool cachedConstraintMode = EnforceConstraints;
            EnforceConstraints = false;

            try
            {
                foreach (InternalRowset innerRowset in _rowsets)
                {
                    innerRowset.Clear();

                    if (innerRowset.RowCursor != null)
                    {
                        innerRowset.RowCursor.ReleaseCursor();
                    }
                }
            }
            finally
            {
                EnforceConstraints = cachedConstraintMode;
            }
        }

		/// <summary>
		/// Only cursors are released here; no row data is touched.
		/// </summary>
		internal void ManageStaleRowTrackStatus()
        {
            foreach (InternalRowset innerRowset in _rowsets)
            {
                if (innerRowset.RowCursor != null)
                {
                    innerRowset.RowCursor.ReleaseCursor();
                }
            }
        }

		/// <summary>
		/// Monitor is reentrant for the same thread. Each lock must be matched by an
		/// UnlockSessionData call on that same thread.
		/// </summary>
		internal void LockSessionData()
        {
            Monitor.Enter(this);
        }

        internal void UnlockSessionData()
        {
            Monitor.Exit(this);
        }

		/// <summary>
		/// Normally the stamp just increments. At Int64.MaxValue it becomes 0, and each rowset is
		/// set to 0 and then incremented. For example, MaxValue leads to session stamp 0 and every
		/// rowset's own increment run from 0.
		/// </summary>
		internal void IncrementStateStamp()
        {
            if (_stamp >= Int64.MaxValue)
            {
                _stamp = 0;

                foreach (InternalRowset innerRowset in _rowsets)
                {
                    innerRowset.StateStamp = _stamp;
                    innerRowset.IncrementStateStamp();
                }
            }
            else
            {
                _stamp ++;
            }
        }

		/// <summary>
		/// Every rowset is incremented even after one has already reported a rollover. The result
		/// is true if any of them rolled over.
		/// </summary>
		internal bool ResetStateStampOnAllRowsIfNeeded()
        {
            bool rollover = false;

            foreach(InternalRowset innerRowset in _rowsets)
            {
                if (innerRowset.IncrementStateStamp())
                {
                    rollover = true;
                }
            }
            
            return rollover;
        }

		/// <summary>
		/// A new relation table restarts the once-per-rowset notification tracking.
		/// </summary>
		internal void AssignRelationTable(RelationTable value)
        {
            _relationTable = value;

            _processedRows.Clear();
        }

		internal void ClearRelationTable()
        {
            _relationTable = null;

            _processedRows.Clear();
        }

		/// <summary>
		/// Only the first notification for a rowset gets through until _processedRows is cleared.
		/// Later calls for that rowset are dropped, whatever their change type.
		/// </summary>
		internal void RemoveRowNotificationObject(InternalRowset rowset, ListChangedType changeType, int index, RowChangeReason reason, InternalRowset relatedRowset, ListSourceRowCursor cursor, CursorChange change, ListItem listItem)
        {
            if (!_processedRows.Contains(rowset))
            {
                rowset.NotifyVMODataChanged(changeType, index, reason, relatedRowset, cursor, change, listItem);
                
                _processedRows.Add(rowset);
            }
        }

		/// <summary>
		/// The same manager can be added more than once, because no duplicate check is made.
		/// </summary>
		internal void TrackLockedRowsetAgainstThread(RowsetLockManager rm)
        {
            _activeInternalExecutions.Add(rm);

            _enforcingThread = Thread.CurrentThread;
        }

		internal void StopTrackingLockedRowset(RowsetLockManager rm)
        {
            _activeInternalExecutions.Remove(rm);
        }

		/// <summary>
		/// This is a linear search that returns the first manager owned by the calling thread, or
		/// null if none is.
		/// </summary>
		internal RowsetLockManager GetLockManagerActiveOnCurrentThread()
        {
            Thread currentThread = Thread.CurrentThread;

            foreach (RowsetLockManager rm in _activeInternalExecutions)
            {
                if (rm.ManagerThread == currentThread)
                {
                    return rm;
                }
            }

            return null;
        }

		/// <summary>
		/// With no manager on the current thread, the getter returns None and the setter does
		/// nothing.
		/// </summary>
		internal InternalExecutionType ActiveInternalExecutionType
        {
            get
            {
                RowsetLockManager rm = GetLockManagerActiveOnCurrentThread();

                if (rm == null)
                {
                    return InternalExecutionType.None;
                }

                return rm.ExecutionType;
            }
            set
            {
                RowsetLockManager rm = GetLockManagerActiveOnCurrentThread();

                if (rm == null)
                {
                    return;
                }

                rm.ExecutionType = value;
            }
        }

		/// <summary>
		/// The current type is pushed even when no manager exists, in which case None is pushed and
		/// the new value is not applied. A single stack is shared by all threads.
		/// </summary>
		internal void ActiveInternalExecutionPush(InternalExecutionType value)
        {
            if (_releaseModeStack == null)
            {
                _releaseModeStack = new Stack();
            }

            _releaseModeStack.Push(ActiveInternalExecutionType);

            ActiveInternalExecutionType = value;
        }

		/// <summary>
		/// A missing or empty stack makes this a no-op; otherwise the saved type is reapplied
		/// through the setter.
		/// </summary>
		internal void ActiveInternalExecutionPop()
        {
            if (_releaseModeStack== null || _releaseModeStack.Count == 0)
            {
                return;
            }

            ActiveInternalExecutionType = (InternalExecutionType) _releaseModeStack.Pop();
        }

		internal void RegisterInternalError(ListSourceRowCursor cursor, CursorChange change)
        {
            _internalErrors.Register(cursor, change);
        }

        internal void MergeInternalErrors(InternalErrorRegistry incomingErrorStorage)
        {
            _internalErrors.Merge(incomingErrorStorage);
        }

        /// <summary>
		///  Gets a list of all the rowsets with a rowset session (that is, a list of all the rowsets attached
		///  to a datasource).
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public IList GetIRowsets()
        {
            // A new list is returned, so callers can change it without affecting the session's
            // registrations.
            ArrayList newList = new ArrayList();
            
            foreach (InternalRowset innerRowset in _rowsets)
            {
                newList.Add(innerRowset);
            }

            return newList;
        }
        
		internal C1DataSet Owner
        {
            get {return _owner;}
            set {_owner = value;}
        }

        /// <summary>
        /// Unlike GetIRowsets, this returns the live internal list.
        /// </summary>
        internal ArrayList RowsetInstances
        {get{return _rowsets;}}
        
		/// <summary>
		/// The setter runs under the session lock. Errors are replayed only on a change from active
		/// to inactive while errors are registered.
		/// </summary>
		internal bool TransactionActive
        {
            get {return _transactionActive;}
            set
            {
                LockSessionData();

                try
                {
                    // A change from true to false sends the notice; false to false and false to
                    // true do not.
                    bool sendRollbackNotice = _transactionActive && !value;

                    _transactionActive = value;

                    if (sendRollbackNotice && _internalErrors.ErrorCount != 0)
                    {
                        RowsetLockManager rm = GetLockManagerActiveOnCurrentThread();

                        if (rm != null)
                        {
                            // The thread's rollback registry is merged and then nulled, so it is
                            // not merged again on a later transaction end.
                            if (rm.RollbackMergeRegistry != null)
                            {
                                MergeInternalErrors(rm.RollbackMergeRegistry);

                                rm.RollbackMergeRegistry = null;                                
                            }
                        }

                        // The relay is built before the events are marked done, and processing
                        // happens only after that marking.
                        CursorEventRelay rollbackOperation = new CursorEventRelay(this, _internalErrors, NoticeProcessingMode.FvPostNotificationOnly);

                        _internalErrors.MarkInternalEventsAsDone();

                        rollbackOperation.ProcessCursorEventManager();
                    }
                }
                finally
                {
                    UnlockSessionData();
                }
            }
        }

		internal bool TransactionIsRollback
        {
            get {return _transactionIsRollback;}
            set {_transactionIsRollback = value;}
        }

		/// <summary>
		///  Gets-sets the current notification mode of the rowset holder, determined by ListChangedFlags.
		/// </summary>
		public ListChangedFlags NotificationMode
        {
            get {return _listChangedFlags;}
            set {_listChangedFlags = value;}
        }

		/// <summary>
		/// The getter reads only _dataSet, while the setter writes both data sets.
		/// </summary>
		internal bool EnforceConstraints
        {
            get
            {
                return _dataSet.EnforceConstraints;
            }
            set
            {
                _dataSet.EnforceConstraints = value;
                _internalDataSet.EnforceConstraints = value;
            }
        }

		/// <summary>
		/// A direct set skips the wrap-to-zero handling done in IncrementStateStamp.
		/// </summary>
		internal long CurrentStateStamp
        {
            get {return _stamp;}
            set {_stamp = value;}
        }

		internal RelationTable CurrentRelationTable
        {
            get {return _relationTable;}
        }
    }
}
