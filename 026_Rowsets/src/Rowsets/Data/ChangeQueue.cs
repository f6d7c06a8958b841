/*
 * Holds a linked list of RowActions and runs them in order, collecting the PendingChange records
 * they queue and later raising them as ListChanged notifications. A queue is a child queue of an
 * action (ownerAction set), a nested queue from ChangeContext.Execute (parent set), or the root
 * queue (neither set). Child and nested queues hand their merged changes upward when they finish.
 * Only the root queue turns the context's pending row changes into a RowChangeAction and raises
 * notifications. Changes are merged per rowset, so repeated or conflicting edits collapse into
 * fewer events, down to a single Reset.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Data
{
    internal class ChangeQueue
    {
        #region Fields, Properties, Constructors
        private ChangeContext context;
        private CellState mode;
        /// <summary>
        /// Action whose child queue this is; null for root and nested queues.
        /// </summary>
        private RowAction ownerAction;
        /// <summary>
        /// Queue that was current when this nested queue was created; it receives the changes when
        /// ownerAction is null.
        /// </summary>
        private ChangeQueue parent;
        private RowAction firstAction;
        private RowAction lastAction;
        /// <summary>
        /// Action being evaluated; ActiveQueue descends through its child queue.
        /// </summary>
        private RowAction currentAction;
        /// <summary>
        /// PendingChange records merged by MergeChange, kept in arrival order.
        /// </summary>
        private ArrayList changes;
        /// <summary>
        /// Collections resumed with SetSuspended(false) at the end of NotifyChanges.
        /// </summary>
        private ArrayList listeners;

        internal ChangeQueue(ChangeContext context, RowAction ownerAction, ChangeQueue parent)
        {
            this.context = context;
            this.ownerAction = ownerAction;
            this.parent = parent;
        }
        #endregion

        #region Notifications
        #region Implementation
        /// <summary>
        /// Evaluates actions from firstAction along NextAction. NextAction is read after Evaluate,
        /// so actions that an evaluated action inserts after itself are picked up by the same loop.
        /// </summary>
        internal void Run()
        {
            RowAction last = null;
            currentAction = firstAction;
            while (currentAction != null)
            {
                last = currentAction;
                currentAction.Evaluate();
                currentAction = currentAction.NextAction();
            }
            // Child queues forward their changes to the queue that holds their owner action, and
            // nested queues to their parent. TryAddChange merges each one, so duplicates collapse
            // on the way up.
            ChangeQueue target = ownerAction != null ? ownerAction.OwnerQueue() : parent;
            if (target != null)
            {
                if (changes != null)
                {
                    for (int o = 0; o < changes.Count; o++)
                    {
                        PendingChange change = (PendingChange)changes[o];
                        target.TryAddChange(change);
                    }
                }
            }
            else
            {
                // Root queue only. If the session already has a change in progress, the pending
                // rows go to it through a. Otherwise they become a RowChangeAction that is
                // appended and run here. pendingRows is cleared first, so changes recorded while
                // it runs start a new set.
                if (context.PendingRows() != null)
                {
                    if (context.Session().ChangeInProgress)
                    {
                        context.Session().a(context.PendingRows());
                    }
                    else
                    {
                        RowChangeAction rowAction = new RowChangeAction(context.Session(), context.PendingRows(), ResizeMode.Option4);
                        context.SetPendingRows(null);
                        AddAction(rowAction);
                        currentAction = rowAction;
                        while (currentAction != null)
                        {
                            last = currentAction;
                            currentAction.Evaluate();
                            currentAction = currentAction.NextAction();
                        }
                    }
                }
                // Raising notifications can append actions after the last one evaluated. Those run
                // in a second round with changes and listeners cleared, followed by one more
                // NotifyChanges.
                NotifyChanges();
                if (last.NextAction() != null)
                {
                    if (changes != null)
                    {
                        changes.Clear();
                    }
                    if (listeners != null)
                    {
                        listeners.Clear();
                    }
                    currentAction = last.NextAction();
                    while (currentAction != null)
                    {
                        currentAction.Evaluate();
                        currentAction = currentAction.NextAction();
                    }
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Merges without force, so only changes whose relation details match are combined.
        /// </summary>
        internal bool TryAddChange(PendingChange change)
        {
            return MergeChange(change, false);
        }

        /// <summary>
        /// Combines an incoming change with the first existing change for the same rowset that
        /// matches on related rowset, related item, column and relation; with force, any change for
        /// that rowset matches. Unmatched changes are appended. Returns true when the list grew or
        /// an entry changed in a way that needs another propagation pass. Example: ItemChanged for
        /// two different items of one rowset becomes one ItemChanged with a null item and state
        /// SortOrder.Option2, which is later raised with row -1.
        /// </summary>
        internal bool MergeChange(PendingChange change, bool force)
        {
            if (changes == null)
            {
                changes = new ArrayList();
            }
            int skipped = 0;
            for (int n = 0; n < changes.Count; n++)
            {
                PendingChange existing = (PendingChange)changes[n];
                if (existing.rowset == change.rowset)
                {
                    if (force || existing.relatedRowset == change.relatedRowset && existing.relatedItem == change.relatedItem && existing.column == change.column && existing.relation == change.relation)
                    {
                        bool changed = false;
                        // Two ItemChanged changes keep the one entry, widened to the whole rowset
                        // when the items differ.
                        if (existing.changeType == change.changeType && change.changeType == ListChangedType.ItemChanged)
                        {
                            if (change.state == SortOrder.Option2)
                            {
                                if (existing.state != SortOrder.Option2)
                                {
                                    changed = true;
                                }
                                existing.state = SortOrder.Option2;
                            }
                            if (existing.item != change.item)
                            {
                                if (existing.item != null)
                                {
                                    changed = true;
                                }
                                existing.item = null;
                                existing.state = SortOrder.Option2;
                                existing.relatedRowset = null;
                                existing.relatedItem = null;
                                existing.column = null;
                                existing.relation = null;
                            }
                        }
                        else
                        {
                            // With ListChangedFlags.NotifyAddNewTwice set, the first identical
                            // ItemAdded entry is passed over once, so the incoming add can be
                            // appended as a second entry for the same item.
                            if (existing.changeType == change.changeType && change.changeType == ListChangedType.ItemAdded && existing.item == change.item && existing.state == change.state && skipped == 0 && (context.Session().NotificationMode & ListChangedFlags.NotifyAddNewTwice) != 0)
                            {
                                skipped++;
                                continue;
                            }
                            // Apart from an identical ItemDeleted, which is kept as it is, every
                            // other combination collapses the entry into a Reset for the whole
                            // rowset. changed is false only if the entry was already a Reset in
                            // state SortOrder.Option2.
                            if (change.changeType != ListChangedType.ItemChanged && change.changeType != ListChangedType.ItemDeleted || existing.changeType != change.changeType || existing.item != change.item || existing.state != change.state)
                            {
                                changed = existing.changeType != ListChangedType.Reset || existing.state != SortOrder.Option2;
                                existing.changeType = ListChangedType.Reset;
                                existing.item = null;
                                existing.state = SortOrder.Option2;
                                existing.relatedRowset = null;
                                existing.relatedItem = null;
                                existing.column = null;
                                existing.relation = null;
                            }
                        }
                        return changed;
                    }
                }
            }
            changes.Add(change);
            return true;
        }

        /// <summary>
        /// Each listener is stored once.
        /// </summary>
        internal void AddListener(IRowCollection listener)
        {
            if (listeners == null)
            {
                listeners = new ArrayList();
            }
            if (listeners.IndexOf(listener) == -1)
            {
                listeners.Add(listener);
            }
        }

        /// <summary>
        /// Returns at once while the session suppresses notifications, leaving changes and
        /// listeners in place. Otherwise it propagates each change whose state is not yet
        /// SortOrder.Option1: it marks the change, adds an ItemChanged for every parent rowset, and
        /// for changes other than adds and deletes asks each RowLink listener to remap it. The scan
        /// restarts after any merge that adds something and ends once a pass adds nothing.
        /// </summary>
        internal void NotifyChanges()
        {
            if (context.Session().SuppressNotifications)
            {
                return;
            }
            if (changes != null)
            {
                bool added = true;
                while (added)
                {
                    added = false;
                    for (int n = 0; n < changes.Count; n++)
                    {
                        PendingChange change = (PendingChange)changes[n];
                        if (change.state != SortOrder.Option1)
                        {
                            change.state = SortOrder.Option1;
                            foreach (RowsetBase parentRowset in change.rowset.GetParentRowsets())
                            {
                                PendingChange parentChange = new PendingChange(parentRowset, null, SortOrder.Option2, ListChangedType.ItemChanged, null, null, null, null);
                                if (TryAddChange(parentChange))
                                {
                                    added = true;
                                }
                            }
                            if (change.changeType != ListChangedType.ItemDeleted && change.changeType != ListChangedType.ItemAdded)
                            {
                                foreach (RowLink link in change.rowset.GetRowListeners())
                                {
                                    PendingChange linkedChange = link.RemapChange(change);
                                    if (linkedChange != null && TryAddChange(linkedChange))
                                    {
                                        added = true;
                                    }
                                }
                            }
                            if (added)
                            {
                                break;
                            }
                        }
                    }
                }
                // Re-merges with force so that all changes for one rowset collapse into one entry
                // before raising. Example: an ItemChanged and an ItemDeleted on one rowset end as
                // a single Reset.
                ArrayList collected = changes;
                changes = new ArrayList();
                for (int v = 0; v < collected.Count; v++)
                {
                    PendingChange change = (PendingChange)collected[v];
                    MergeChange(change, true);
                }
                for (int ab = 0; ab < changes.Count; ab++)
                {
                    PendingChange change = (PendingChange)changes[ab];
                    // A change without an item, such as one widened by merging, is raised with row
                    // -1.
                    int rowNo = change.item == null ? -1 : change.item.RowNo;
                    change.rowset.RaiseListChanged(change.changeType, rowNo, SortOrder.Option1, null, null, null, null, false);
                }
            }
            // Listeners are resumed even when there were no changes to raise.
            if (listeners != null)
            {
                foreach (IRowCollection listener in listeners)
                {
                    listener.SetSuspended(false);
                }
            }
        }
        #endregion
        #endregion

        #region Accessors for Properties
        internal ChangeQueue Parent()
        {
            return parent;
        }

        internal CellState Mode()
        {
            return mode;
        }

        internal void SetMode(CellState mode)
        {
            this.mode = mode;
        }

        internal RowAction CurrentAction()
        {
            return currentAction;
        }

        internal void SetCurrentAction(RowAction action)
        {
            currentAction = action;
        }

        /// <summary>
        /// Links action after previous, where null means at the head, and keeps firstAction,
        /// lastAction and, for an empty queue, currentAction in step. Attach takes over previous's
        /// old successor before previous is pointed at the new action, so the action is spliced in
        /// rather than cutting off the rest of the list.
        /// </summary>
        internal void InsertAfter(RowAction previous, RowAction action)
        {
            action.Attach(previous, this);
            if (previous != null)
            {
                previous.SetNextAction(action);
            }
            if (firstAction == null)
            {
                currentAction = action;
            }
            if (previous == lastAction)
            {
                lastAction = action;
            }
            if (previous == null)
            {
                firstAction = action;
            }
        }

        /// <summary>
        /// Descends through the child queues of current actions; it expects currentAction to be
        /// set.
        /// </summary>
        internal ChangeQueue ActiveQueue()
        {
            if (currentAction.ChildQueue() != null)
            {
                return currentAction.ChildQueue().ActiveQueue();
            }
            return this;
        }

        /// <summary>
        /// Appends at the tail.
        /// </summary>
        internal void AddAction(RowAction action)
        {
            InsertAfter(lastAction, action);
        }
        #endregion
    }
}
