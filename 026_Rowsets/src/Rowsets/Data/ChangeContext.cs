/*
 * Tracks the state of one change pass on a rowset session. It holds a root ChangeQueue seeded with
 * the first action, a stack of nested queues pushed by Execute, and the row and field changes
 * recorded outside any RowChangeAction. It also keeps a stack of notification frames.
 * RowAction.Run gets or creates the context, and queues use CurrentQueue, ActiveQueue and
 * RootQueue to decide where new actions go. Nested queues are popped in a finally block, so
 * CurrentQueue falls back to the root queue once each Execute returns. PushFrame must come before
 * TrackRowset, IsForeignRowset and NotifyFrame, which read or pop the top frame.
 */
using System;
using System.Collections;
using System.Threading;

namespace C1.Data
{
    internal class ChangeContext
    {
        #region Fields and Properties
        private Thread ownerThread;
        private ChangeQueue rootQueue;
        private Stack queueStack;
        private C1.Data.InternalImpl.RowsetSession session;
        private RowChangeSet pendingRows;
        private Stack frameStack;

        /// <summary>
        /// Registers the new context with the session through b. The starting action becomes both
        /// the only and the current action of the root queue, and the creating thread is kept as
        /// owner.
        /// </summary>
        internal ChangeContext(RowAction action)
        {
            session = action.Session();
            session.b(this);
            rootQueue = new ChangeQueue(this, null, null);
            rootQueue.AddAction(action);
            rootQueue.SetCurrentAction(action);
            ownerThread = Thread.CurrentThread;
        }

        internal C1.Data.InternalImpl.RowsetSession Session()
        {
            return session;
        }

        /// <summary>
        /// Runs an action at once in a fresh queue whose parent is the queue that is current at
        /// call time, so pending changes from the nested run flow back to that parent when
        /// ChangeQueue.Run finishes. The pop in finally keeps the stack balanced even when an
        /// action throws.
        /// </summary>
        internal void Execute(RowAction action)
        {
            if (queueStack == null)
            {
                queueStack = new Stack();
            }
            ChangeQueue queue = new ChangeQueue(this, null, CurrentQueue());
            queue.AddAction(action);
            queue.SetCurrentAction(action);
            queueStack.Push(queue);
            try
            {
                queue.Run();
            }
            finally
            {
                queueStack.Pop();
            }
        }

        /// <summary>
        /// Top of the nested queue stack, or the root queue when no Execute call is in progress.
        /// </summary>
        internal ChangeQueue CurrentQueue()
        {
            if (queueStack == null || queueStack.Count == 0)
            {
                return rootQueue;
            }
            return (ChangeQueue)queueStack.Peek();
        }

        /// <summary>
        /// Follows the current queue down through the child queues of running actions to the
        /// innermost one.
        /// </summary>
        internal ChangeQueue ActiveQueue()
        {
            return CurrentQueue().ActiveQueue();
        }

        internal Thread OwnerThread()
        {
            return ownerThread;
        }

        internal ChangeQueue RootQueue()
        {
            return rootQueue;
        }

        /// <summary>
        /// Changes made under a RowChangeAction root are handed to that action. All others gather
        /// in pendingRows, which the root queue turns into a RowChangeAction when it finishes
        /// running. Example: a FieldChangeAction started on its own is its own root, so its cell
        /// change lands in pendingRows.
        /// </summary>
        internal void RecordRowChange(RowAction action, DataItem item, RowsetField field)
        {
            RowChangeAction rowAction = action.RootAction() as RowChangeAction;
            if (rowAction != null)
            {
                rowAction.RecordChange(item, field);
                return;
            }
            if (pendingRows == null)
            {
                pendingRows = new RowChangeSet();
            }
            pendingRows.AddChange(item, field);
        }

        internal RowChangeSet PendingRows()
        {
            return pendingRows;
        }

        internal void SetPendingRows(RowChangeSet rows)
        {
            pendingRows = rows;
        }

        internal CellState CurrentMode()
        {
            return CurrentQueue().Mode();
        }

        internal void SetCurrentMode(CellState mode)
        {
            CurrentQueue().SetMode(mode);
        }

        /// <summary>
        /// Frames nest. Each records the rowset being notified and collects the other rowsets
        /// touched while it is on top.
        /// </summary>
        internal void PushFrame(RowsetBase rowset)
        {
            if (frameStack == null)
            {
                frameStack = new Stack();
            }
            NotificationFrame frame = new NotificationFrame();
            frame.currentRowset = rowset;
            frameStack.Push(frame);
        }

        internal class NotificationFrame
        {
            internal RowsetBase currentRowset;
            internal ArrayList pendingRowsets = new ArrayList();
        }

        internal NotificationFrame PopFrame()
        {
            NotificationFrame frame = (NotificationFrame)frameStack.Pop();
            return frame;
        }

        /// <summary>
        /// Does nothing without a frame, and never adds the frame's own rowset or a rowset already
        /// listed.
        /// </summary>
        internal void TrackRowset(RowsetBase rowset)
        {
            if (frameStack == null || frameStack.Count == 0)
            {
                return;
            }
            NotificationFrame frame = (NotificationFrame)frameStack.Peek();
            if (rowset != frame.currentRowset && frame.pendingRowsets.IndexOf(rowset) == -1)
            {
                frame.pendingRowsets.Add(rowset);
            }
        }

        /// <summary>
        /// With no frame pushed, no rowset counts as foreign.
        /// </summary>
        internal bool IsForeignRowset(RowsetBase rowset)
        {
            if (frameStack == null || frameStack.Count == 0)
            {
                return false;
            }
            NotificationFrame frame = (NotificationFrame)frameStack.Peek();
            return !(rowset == frame.currentRowset);
        }

        /// <summary>
        /// Pops the top frame and purges each collected rowset against the given rowset with a
        /// RowPurger. The Pop throws if no frame was pushed.
        /// </summary>
        internal void NotifyFrame(RowsetBase rowset)
        {
            NotificationFrame frame = PopFrame();
            for (int l = 0; l < frame.pendingRowsets.Count; l++)
            {
                RowsetBase pending = (RowsetBase)frame.pendingRowsets[l];
                RowPurger purger = new RowPurger(pending, rowset, true);
                purger.Purge();
            }
        }
        #endregion
    }
}
