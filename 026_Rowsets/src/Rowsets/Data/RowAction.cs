/*
 * Base for all actions in a change pass. When no ChangeContext exists, Run starts one with this
 * action at the root and runs its queue to completion. When one exists, Run places the action by
 * mode: run now in a nested queue, after the current action of the active queue, at the end of the
 * current queue, or the same two ways in the root queue. Evaluate prepares an action and lets its
 * rowset add related actions. It then runs the child queue between BeforeChildren and
 * AfterChildren, or calls Apply if there are no children. Children made by AddChild share the
 * context and the root action, where values and row changes are collected.
 */
using System.ComponentModel;

namespace C1.Data
{
    internal abstract class RowAction
    {
        #region Fields, Properties, Constructors
        protected C1.Data.InternalImpl.RowsetSession session;
        protected ChangeContext context;
        protected RowsetBase rowset;
        protected RowAction nextAction;
        protected RowAction ownerAction;
        protected ChangeQueue ownerQueue;
        protected ChangeQueue childQueue;
        /// <summary>
        /// The action that started the chain; children inherit it, and a new action is its own
        /// root.
        /// </summary>
        protected RowAction rootAction;
        protected bool isValid;
        /// <summary>
        /// Set after the rowset has visited this action, or preset by AddChild, so VisitChanges
        /// runs at most once.
        /// </summary>
        protected bool isQueued;
        /// <summary>
        /// Keeps Prepare from running twice.
        /// </summary>
        protected bool isPrepared;

        /// <summary>
        /// Factory used by ChainAction to build a follow-on action of the same kind; returning null
        /// adds nothing.
        /// </summary>
        internal abstract RowAction CreateAction(RowsetBase rowset, DataItem item, int column, ResizeMode phase);
        #endregion

        #region Stati
        protected ResizeMode phase = ResizeMode.Option4;
        #endregion

        #region Prototype Implementation
        internal RowAction(C1.Data.InternalImpl.RowsetSession session, RowsetBase rowset, ResizeMode phase)
        {
            this.session = session;
            this.rowset = rowset;
            this.phase = phase;
            rootAction = this;
            isValid = true;
        }
        #endregion

        #region Main Interface
        /// <summary>
        /// Places the action by the context's current mode; the CellState.State1 passed here is
        /// replaced by that mode whenever a context exists.
        /// </summary>
        internal void Begin()
        {
            Run(true, CellState.State1);
        }

        internal void Run(bool useCurrentMode, CellState mode)
        {
            // m is called before and c after, in finally, so they stay paired even when an action
            // throws.
            session.m();
            try
            {
                context = session.n();
                if (context == null)
                {
                    // With no active context, this action becomes the root of a new one and the
                    // whole queue runs. The context is then handed back to the session through a
                    // in finally.
                    context = new ChangeContext(this);
                    try
                    {
                        context.CurrentQueue().Run();
                    }
                    finally
                    {
                        session.a(context);
                    }
                    return;
                }
                if (useCurrentMode)
                {
                    mode = context.CurrentMode();
                }
                // State2 inserts after the active queue's current action, State3 appends to the
                // current queue, and State4 inserts after the current action of the root's active
                // queue. State5 appends to the root queue, and State1 runs at once through
                // Execute. Any other value queues nothing.
                switch (mode)
                {
                    case CellState.State2:
                        context.ActiveQueue().InsertAfter(context.ActiveQueue().CurrentAction(), this);
                        break;
                    case CellState.State3:
                        context.CurrentQueue().AddAction(this);
                        break;
                    case CellState.State4:
                        context.RootQueue().ActiveQueue().InsertAfter(context.RootQueue().ActiveQueue().CurrentAction(), this);
                        break;
                    case CellState.State5:
                        context.RootQueue().AddAction(this);
                        break;
                    case CellState.State1:
                        context.Execute(this);
                        break;
                }
            }
            finally
            {
                session.c();
            }
        }
        #endregion

        #region Ops
        /// <summary>
        /// Prepare runs at most once. The rowset's VisitChanges is called only while there are no
        /// children and the action is not marked queued, so actions added as already queued skip
        /// it. If Prepare or the visit added children, the child queue runs between BeforeChildren
        /// and AfterChildren and Apply is not called; otherwise Apply does the work.
        /// </summary>
        internal virtual void Evaluate()
        {
            if (childQueue == null)
            {
                if (!isPrepared)
                {
                    Prepare();
                }
                isPrepared = true;
                if (childQueue == null && rowset != null && !isQueued)
                {
                    rowset.VisitChanges(this);
                }
                isQueued = true;
            }
            if (childQueue != null)
            {
                BeforeChildren();
                childQueue.Run();
                AfterChildren();
            }
            else
            {
                Apply();
            }
        }

        internal virtual void Apply()
        {
        }

        internal virtual void BeforeChildren()
        {
        }

        internal virtual void AfterChildren()
        {
        }

        internal virtual void Prepare()
        {
        }
        #endregion

        #region Extenders
        internal virtual int ColumnCount()
        {
            return 0;
        }

        internal virtual RowsetField GetColumn(int index)
        {
            return null;
        }

        internal virtual bool MatchesRelation(RowLink relation)
        {
            return false;
        }

        /// <summary>
        /// Builds a follow-on action through the subclass's CreateAction and adds it as a child. A
        /// null or invalid result is discarded and null is returned.
        /// </summary>
        internal RowAction ChainAction(RowsetBase rowset, DataItem item, int column, ResizeMode phase, bool queued, bool prepared)
        {
            RowAction action = CreateAction(rowset, item, column, phase);
            if (action == null || !action.IsValid())
            {
                return null;
            }
            AddChild(action, queued, prepared);
            return action;
        }

        /// <summary>
        /// Children share this action's context and root. The child queue is created on first use
        /// with this action as owner, so its changes flow to the queue that holds this action.
        /// </summary>
        internal void AddChild(RowAction action, bool queued, bool prepared)
        {
            action.SetContext(context);
            action.SetRootAction(rootAction);
            action.SetQueued(queued);
            action.SetPrepared(prepared);
            if (childQueue == null)
            {
                childQueue = new ChangeQueue(context, this, null);
            }
            childQueue.AddAction(action);
        }

        /// <summary>
        /// Merges into the queue holding this action, so Attach must have set ownerQueue first.
        /// </summary>
        internal void QueueChange(RowsetBase rowset, DataItem item, SortOrder state, ListChangedType changeType, RowsetBase relatedRowset, DataItem relatedItem, RowsetField column, RowLink relation)
        {
            ownerQueue.TryAddChange(new PendingChange(rowset, item, state, changeType, relatedRowset, relatedItem, column, relation));
        }

        /// <summary>
        /// Records the queue and predecessor and takes over the predecessor's old successor, so
        /// InsertAfter can link the action in between.
        /// </summary>
        internal void Attach(RowAction previous, ChangeQueue queue)
        {
            ownerQueue = queue;
            ownerAction = previous;
            if (previous != null)
            {
                nextAction = previous.NextAction();
            }
        }

        internal void SetNextAction(RowAction action)
        {
            nextAction = action;
        }
        #endregion

        #region Accessors for Properties
        internal ChangeContext Context()
        {
            return context;
        }

        internal void SetContext(ChangeContext context)
        {
            this.context = context;
        }

        internal ChangeQueue OwnerQueue()
        {
            return ownerQueue;
        }

        internal ChangeQueue ChildQueue()
        {
            return childQueue;
        }

        internal C1.Data.InternalImpl.RowsetSession Session()
        {
            return session;
        }

        internal RowsetBase Rowset()
        {
            return rowset;
        }

        internal RowAction NextAction()
        {
            return nextAction;
        }

        internal RowAction RootAction()
        {
            return rootAction;
        }

        internal void SetRootAction(RowAction action)
        {
            rootAction = action;
        }

        internal bool IsQueued()
        {
            return isQueued;
        }

        internal void SetQueued(bool value)
        {
            isQueued = value;
        }

        internal bool IsPrepared()
        {
            return isPrepared;
        }

        internal void SetPrepared(bool value)
        {
            isPrepared = value;
        }

        internal bool IsValid()
        {
            return isValid;
        }
        #endregion
    }
}
