/*
 * Runs edits to rows and rowsets as trees of action items that execute in linked queues.
 * ActionItem.Run either starts a new ActionContext, when Session.N3 returns none, or places the
 * item into the running context's queues according to the current ExecutionMode. On first Execute
 * an item builds its children into its own ChildQueue and runs them; an item without children does
 * its work in ExecutePhase, switching on its XN, XO or XP phase. While the chain runs, changed
 * fields collect in PendingFieldUpdates and list notifications collect as PendingChange entries.
 * When the root queue finishes, it replays the collected field changes as a RowUpdateAction, then
 * merges and propagates the notifications and fires them in FlushPendingChanges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Threading;
using C1.Data.InternalImpl;

namespace C1.Data
{
	#region ActionContext

	/// <summary>
	/// Shared state for one outermost run. RunInContext creates it when the session reports no
	/// active context, and the constructor registers it with the session through N1. It holds the
	/// root queue, a stack of nested queues pushed by RunActionItem, the field updates recorded so
	/// far, and a stack of rowset frames. RunInContext hands it back through Session.N2 in a
	/// finally block.
	/// </summary>
	internal class ActionContext
	{
		// Thread on which this chain was created
		Thread ownerThread;

		// Root queue
		ActionQueue rootQueue;

		// The Queue stack
		Stack queueStack = null;

		// our rowset session
		RowsetSession session;

		// cascaded data
		PendingFieldUpdates pendingUpdates = null;

		// frames of rowsets touched by cascaded events
		Stack frameStack = null;

		/// <summary>
		/// The initial action becomes both the first and the current item of the root queue.
		/// OwnerThread records the thread that builds the context, not the thread of any later
		/// item.
		/// </summary>
		internal ActionContext(ActionItem actionItem)
		{
			session = actionItem.ActiveSession;
			session.N1(this);
			rootQueue = new ActionQueue(this, null, null);
			rootQueue.AppendToRoot(actionItem);
			rootQueue.CurrentAction = actionItem;
			ownerThread = Thread.CurrentThread;
		}

		// push a child queue
		// NOTE: this code must be exception proof!!!
		internal void RunActionItem(ActionItem action)
		{
			if (queueStack == null)
			{
				queueStack = new Stack();
			}
			// CurrentQueue must be read before the Push, because after the Push it would return
			// this new queue.
			ActionQueue queue = new ActionQueue(this, null, CurrentQueue);
			queue.AppendToRoot(action);
			queue.CurrentAction = action;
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

		//
		//	add cascaded data
		//
		internal void RecordFieldChange(ActionItem action, DataItem row, RowsetField field)
		{
			RowUpdateAction update = action.Root as RowUpdateAction;
			if (update != null)
			{
				update.RecordDeferredChange(row, field);
				return;
			}
			// Created lazily. Add keeps one entry per row, so a field changed twice on the same
			// row is recorded once.
			if (pendingUpdates == null)
			{
				pendingUpdates = new PendingFieldUpdates();
			}
			pendingUpdates.Add(row, field);
		}

		/// <summary>
		/// Opens a frame for a rowset. TrackRowset then collects into the frame the other rowsets
		/// touched while it is on top. Each PushFrame must be matched by a PopFrame or an
		/// ExpandFrameRowsets call.
		/// </summary>
		internal void PushFrame(InternalRowset rowset)
		{
			if (frameStack == null)
			{
				frameStack = new Stack();
			}
			RowsetFrame frame = new RowsetFrame();
			frame.Rowset = rowset;
			frameStack.Push(frame);
		}

		/// <summary>
		/// Requires an earlier PushFrame. With a null or empty stack, Pop throws.
		/// </summary>
		internal RowsetFrame PopFrame()
		{
			RowsetFrame frame = (RowsetFrame)frameStack.Pop();
			return frame;
		}

		/// <summary>
		/// Does nothing when no frame is open. The frame's own rowset is left out, and a rowset
		/// already listed is not added again. Example: in a frame for A, tracking B, then B, then A
		/// leaves Rowsets as [B].
		/// </summary>
		internal void TrackRowset(InternalRowset rowset)
		{
			if (frameStack == null || frameStack.Count == 0) return;
			RowsetFrame frame = (RowsetFrame)frameStack.Peek();
			if ((object)rowset != (object)frame.Rowset && frame.Rowsets.IndexOf(rowset) == -1)
			{
				frame.Rowsets.Add(rowset);
			}
		}

		/// <summary>
		/// True only while a frame is open and the rowset is not the top frame's rowset. Without a
		/// frame, no rowset counts as foreign.
		/// </summary>
		internal bool IsForeignRowset(InternalRowset rowset)
		{
			if (frameStack == null || frameStack.Count == 0)
				return false;
			RowsetFrame frame = (RowsetFrame)frameStack.Peek();
			return ((object)rowset != (object)frame.Rowset);
		}

		/// <summary>
		/// Pops the top frame, so it also closes that frame. Each rowset tracked in it is then run
		/// through a RowsetPropagation toward the given rowset by KJ, in the order the rowsets were
		/// first tracked.
		/// </summary>
		internal void ExpandFrameRowsets(InternalRowset rowset)
		{
			RowsetFrame frame = PopFrame();
			for (int i = 0; i < frame.Rowsets.Count; i++)
			{
				InternalRowset tracked = (InternalRowset)frame.Rowsets[i];
				RowsetPropagation propagation = new RowsetPropagation(tracked, rowset, true);
				propagation.KJ();
			}
		}

		/// <summary>
		/// This is internalrowset's session object a chain belongs to
		/// </summary>
		internal RowsetSession Session
		{
			get { return session; }
		}

		/// <summary>
		/// the current queue (tip of stack if stack not empty, else the root queue)
		/// </summary>
		internal ActionQueue CurrentQueue
		{
			get
			{
				if (queueStack == null || queueStack.Count == 0)
				{
					return rootQueue;
				}
				return (ActionQueue)queueStack.Peek();
			}
		}

		/// <summary>
		/// the deepest queue below the current queue
		/// </summary>
		internal ActionQueue CurrentLeafQueue
		{
			get { return CurrentQueue.DeepestQueue; }
		}

		/// <summary>
		/// thread on which the current chain was created from
		/// </summary>
		internal Thread OwnerThread
		{
			get { return ownerThread; }
		}

		/// <summary>
		/// the initial queue (with the initial action item)
		/// </summary>
		internal ActionQueue RootQueue
		{
			get { return rootQueue; }
		}

		/// <summary>
		/// field updates from cascaded events
		/// </summary>
		internal PendingFieldUpdates PendingUpdates
		{
			get { return pendingUpdates; }
			// The root queue's Run sets this to null after copying the updates into a
			// RowUpdateAction, so later recordings start a new list.
			set { pendingUpdates = value; }
		}

		/// <summary>
		/// the mode of the current queue
		/// </summary>
		internal ExecutionMode CurrentMode
		{
			// The mode belongs to the current queue. A queue pushed by RunActionItem starts at the
			// default XI until someone sets it.
			get { return CurrentQueue.Mode; }
			set { CurrentQueue.Mode = value; }
		}

		#region RowsetFrame

		/// <summary>
		/// Rowset is the rowset that opened the frame. Rowsets lists the other rowsets touched
		/// while the frame was on top, with no duplicates.
		/// </summary>
		internal class RowsetFrame
		{
			internal InternalRowset Rowset;
			internal ArrayList Rowsets = new ArrayList();
		}

		#endregion
	}

	#endregion

	#region PendingChange

	/// <summary>
	/// One queued list-change notification. MergePendingChange may widen it in place: Row becomes
	/// null (the whole rowset), Dependents becomes XY, and the four Source fields are cleared once
	/// it no longer describes a single source.
	/// </summary>
	internal class PendingChange
	{
		// rowset to notify
		internal InternalRowset Rowset;
		// row affected, or null for the whole rowset
		internal DataItem Row;
		// dependents update state
		internal RowChangeKind Dependents;
		// list change action
		internal ListChangedType ChangeType;
		// rowset that caused the change
		internal InternalRowset SourceRowset;
		// row that caused the change
		internal DataItem SourceRow;
		// field that caused the change
		internal RowsetField SourceField;
		// reference through which the change arrived
		internal RowsetReference SourceRef;

		internal PendingChange(InternalRowset rowset, DataItem row, RowChangeKind dependents, ListChangedType changeType, InternalRowset sourceRowset, DataItem sourceRow, RowsetField sourceField, RowsetReference sourceRef)
		{
			Rowset = rowset;
			Row = row;
			Dependents = dependents;
			ChangeType = changeType;
			SourceRowset = sourceRowset;
			SourceRow = sourceRow;
			SourceField = sourceField;
			SourceRef = sourceRef;
		}
	}

	#endregion

	#region ActionQueue

	/// <summary>
	/// Chain of action items linked through their NextAction and PreviousAction fields, with the
	/// pending notifications and refresh targets gathered while it runs. A queue is either a child
	/// queue owned by parentAction, or a context-level queue (the root queue, or one pushed by
	/// RunActionItem) that has previousQueue as its lower level.
	/// </summary>
	internal class ActionQueue
	{
		#region Fields

		// owner
		ActionContext context;

		// our phase (initial, so it will default correctly if we're not a queue
		// starter)
		ExecutionMode mode = ExecutionMode.XI;

		// parent action item
		ActionItem parentAction;

		/// <summary>
		/// Set only for queues pushed by RunActionItem. The root queue has both this and
		/// parentAction null, and Run treats exactly that case as the root.
		/// </summary>
		ActionQueue previousQueue;

		// first child action item
		ActionItem firstAction = null;

		// last child action item
		ActionItem lastAction;

		// current child action item
		ActionItem currentAction = null;

		/// <summary>
		/// Created lazily. FlushPendingChanges swaps in a new list holding the merged entries it
		/// fires.
		/// </summary>
		ArrayList pendingChanges;
		/// <summary>
		/// Filled by AddRefreshTarget with no duplicates. Each target is refreshed at the end of
		/// every FlushPendingChanges that is not skipped.
		/// </summary>
		ArrayList refreshTargets;
		#endregion

		internal ActionQueue(ActionContext ctxt, ActionItem parent, ActionQueue prevLevelQueue)
		{
			context = ctxt;
			parentAction = parent;
			previousQueue = prevLevelQueue;
		}

		/// <summary>
		/// Appends at the tail of this queue by inserting after lastAction. Example: on A→B,
		/// appending Y gives B.Next = Y and lastAction = Y.
		/// </summary>
		internal void AppendToRoot(ActionItem action)
		{
			InsertAfter(lastAction, action);
		}

		/// <summary>
		/// The new item takes previous's old successor as its Next, and previous then points to the
		/// new item. Example: on A→B, InsertAfter(A, X) gives A→X→B, and lastAction stays B.
		/// lastAction moves only when previous was the tail, and firstAction is replaced only when
		/// previous is null.
		/// </summary>
		internal void InsertAfter(ActionItem previous, ActionItem action)
		{
			action.AttachTo(previous, this);
			if (previous != null)
			{
				previous.SetNextAction(action);
			}
			if (firstAction == null)
			{
				// Only the first item of an empty queue becomes current here. Run resets
				// currentAction to firstAction anyway.
				currentAction = action;
			}
			if ((object)previous == (object)lastAction)
			{
				lastAction = action;
			}
			if (previous == null)
			{
				firstAction = action;
			}
		}

		/// <summary>
		/// Next is read after each Execute, so an item inserted behind the running one (mode XJ) or
		/// appended to this queue during the loop still runs in this pass. A nested queue only
		/// forwards its pending changes to the level below. Only the root queue replays field
		/// updates and fires notifications.
		/// </summary>
		internal void Run()
		{
			ActionItem lastRun = null;
			currentAction = firstAction;
			while (currentAction != null)
			{
				lastRun = currentAction;
				currentAction.Execute();
				currentAction = currentAction.Next;
			}
			// A child queue reports to the queue holding its parent action, and a pushed queue
			// reports to the queue beneath it. The result is null only for the root queue.
			ActionQueue parentQueue = (parentAction != null) ? parentAction.ActionQueue : (previousQueue);
			if ((parentQueue) != null)
			{
				if (pendingChanges != null)
				{
					for (int i = 0; i < pendingChanges.Count; i++)
					{
						PendingChange change = (PendingChange)pendingChanges[i];
						parentQueue.AddPendingChange(change);
					}
					// Nested queues never flush. Notifications reach listeners only when the root
					// queue finishes, merged with everything else gathered in the run.
					return;
				}
			}
			else
			{
				if (context.PendingUpdates != null)
				{
					// With the session's caf set, the collected updates go to Session.N6 instead
					// of being replayed as actions here.
					if (context.Session.caf)
					{
						context.Session.N6(context.PendingUpdates);
					}
					else
					{
						// The action copies the update list, so clearing the context's reference
						// right after does not empty it. Changes recorded during the replay have a
						// RowUpdateAction as root and go to that action, not to the context list.
						RowUpdateAction update = new RowUpdateAction(context.Session, context.PendingUpdates, ExecutionPhase.XQ);
						context.PendingUpdates = null;
                        AppendToRoot(update);
                        // The loop starts at the new update action and carries on into anything
                        // appended behind it while it runs.
                        currentAction = update;
                        while (currentAction != null)
                        {
							lastRun = currentAction;
							currentAction.Execute();
							currentAction = currentAction.Next;
						}
					}
				}
				FlushPendingChanges();
				// Items appended to the root queue during the flush, for example by a handler
				// running an action in mode XK or XM, run here. The root queue always holds the
				// initial action, so lastRun is not null. Both lists are cleared first so the
				// second flush does not fire or refresh the first flush's entries again.
				if (lastRun.Next != null)
				{
					if (pendingChanges != null)
					{
						pendingChanges.Clear();
					}
					if (refreshTargets != null)
					{
						refreshTargets.Clear();
					}
					currentAction = lastRun.Next;
					while (currentAction != null)
					{
						currentAction.Execute();
						currentAction = currentAction.Next;
					}
					FlushPendingChanges();
				}
			}
		}

		/// <summary>
		/// Merges with an entry only when its Rowset and all four Source references match. See
		/// MergePendingChange.
		/// </summary>
		internal bool AddPendingChange(PendingChange change)
		{
			return MergePendingChange(change, false);
		}

        /// <summary>
        /// Returns true when the list gained an entry or an existing entry was widened.
        /// FlushPendingChanges uses this to keep propagating. The first entry for the same Rowset
        /// (and the same sources, unless ignoreSource is set) absorbs the change; with no such
        /// entry the change is appended. Example: existing ItemChanged for row r1 plus new
        /// ItemChanged for r2 becomes one ItemChanged with Row null and Dependents XY, and returns
        /// true.
        /// </summary>
        internal bool MergePendingChange(PendingChange change, bool ignoreSource)
        {
			if (pendingChanges == null)
			{
				pendingChanges = new ArrayList();
			}
			int skipped = 0;
			for (int index = 0; index < pendingChanges.Count; index++)
			{
				PendingChange existing = (PendingChange)pendingChanges[index];
				if ((object)existing.Rowset == (object)change.Rowset)
				{
					if (ignoreSource || ((object)existing.SourceRowset == (object)change.SourceRowset && (object)existing.SourceRow == (object)change.SourceRow && (object)existing.SourceField == (object)change.SourceField && (object)existing.SourceRef == (object)change.SourceRef))
					{
						bool changed = false;
						if (existing.ChangeType == change.ChangeType && change.ChangeType == ListChangedType.ItemChanged)
						{
							// A change that asks for dependents (XY) upgrades the stored entry. It
							// counts as a change only if the entry did not already ask.
							if (change.Dependents == RowChangeKind.XY)
							{
								if (existing.Dependents != RowChangeKind.XY)
								{
									changed = true;
								}
								existing.Dependents = RowChangeKind.XY;
							}
							// Changes on two different rows of one rowset widen to a whole-rowset
							// ItemChanged. If the entry was already whole-rowset, nothing new is
							// reported.
							if ((object)existing.Row != (object)change.Row)
							{
								if (existing.Row != null)
								{
									changed = true;
								}
								existing.Row = null;
								existing.Dependents = RowChangeKind.XY;
								existing.SourceRowset = null;
								existing.SourceRow = null;
								existing.SourceField = null;
								existing.SourceRef = null;
							}
						}
						else
						{
							// With NotifyAddNewTwice, the first identical ItemAdded entry is
							// passed over once, so the change is appended as a second entry unless
							// a later entry matches. Without the flag, the same pair falls to the
							// reset below.
							if (existing.ChangeType == change.ChangeType && change.ChangeType == ListChangedType.ItemAdded && (object)existing.Row == (object)change.Row && existing.Dependents == change.Dependents && skipped == 0 && (context.Session.NotificationMode & ListChangedFlags.NotifyAddNewTwice) != 0)
							{
								skipped++;
								continue;
							}
							// Only an identical ItemChanged or ItemDeleted (same type, row and
							// Dependents) leaves the entry as it is, returning false. Any other
							// mix collapses the entry into a Reset of the whole rowset.
							if ((change.ChangeType != ListChangedType.ItemChanged && change.ChangeType != ListChangedType.ItemDeleted) || existing.ChangeType != change.ChangeType || ((object)existing.Row != (object)change.Row || existing.Dependents != change.Dependents))
							{
								changed = (existing.ChangeType != ListChangedType.Reset) || (existing.Dependents != RowChangeKind.XY);
								existing.ChangeType = ListChangedType.Reset;
								existing.Row = null;
								existing.Dependents = RowChangeKind.XY;
								existing.SourceRowset = null;
								existing.SourceRow = null;
								existing.SourceField = null;
								existing.SourceRef = null;
							}
						}
						return changed;
					}
				}
			}
			pendingChanges.Add(change);
			return true;
		}

        /// <summary>
        /// IndexOf compares with Equals, so a target already listed is kept once and refreshed once
        /// per flush.
        /// </summary>
        internal void AddRefreshTarget(RefreshTarget target)
        {
			if (refreshTargets == null)
			{
				refreshTargets = new ArrayList();
			}
			if (refreshTargets.IndexOf(target) == -1)
			{
				refreshTargets.Add(target);
			}
		}

		/// <summary>
		/// With the session's cag set, it returns at once: notifications and refresh targets stay
		/// queued. First it propagates every entry until a full pass adds nothing. Then it merges
		/// entries per rowset, ignoring sources. Last it fires each merged entry and refreshes the
		/// targets.
		/// </summary>
		internal void FlushPendingChanges()
		{
			if (context.Session.cag)
			{
				return;
			}
			if (pendingChanges != null)
			{
				bool again = true;
				while (again)
				{
					again = false;
					for (int index = 0; index < pendingChanges.Count; index++)
					{
						PendingChange change = (PendingChange)pendingChanges[index];
						// XX marks an entry whose dependents are already handled. A later merge
						// can set it back to XY, and then the entry is propagated again.
						if (change.Dependents != RowChangeKind.XX)
						{
							change.Dependents = RowChangeKind.XX;
							// Every dependent rowset receives a whole-rowset ItemChanged that
							// itself asks for dependents, so changes spread transitively.
							foreach (InternalRowset dependent in change.Rowset.DependentRowsets)
							{
								PendingChange dependentChange = (new PendingChange(dependent, null, RowChangeKind.XY, ListChangedType.ItemChanged, null, null, null, null));
								if (AddPendingChange(dependentChange))
								{
									again = true;
								}
							}
							// Adds and deletes are not mapped through referencing rowsets. Other
							// kinds go to each RowsetReference, which may return null to send
							// nothing.
							if (change.ChangeType != ListChangedType.ItemDeleted && change.ChangeType != ListChangedType.ItemAdded)
							{
								foreach (RowsetReference reference in change.Rowset.ReferencingRowsets)
								{
									PendingChange mapped = reference.MapChangeEvent(change);
									if (mapped != null && AddPendingChange(mapped))
									{
										again = true;
									}
								}
							}
							// The list may have grown or changed at earlier indexes, so the scan
							// restarts from the first entry.
							if (again)
							{
								break;
							}
						}
					}
				}
				// Re-merging with ignoreSource collapses entries that differ only by source.
				// Example: ItemChanged on R for r1 from A and for r2 from B become one ItemChanged
				// on R with Row null.
				ArrayList changes = pendingChanges;
				pendingChanges = new ArrayList();
				for (int i = 0; i < changes.Count; i++)
				{
					PendingChange queued = (PendingChange)changes[i];
					MergePendingChange(queued, true);
				}
				for (int i = 0; i < pendingChanges.Count; i++)
				{
					PendingChange merged = (PendingChange)pendingChanges[i];
					// The row's bwd is passed as the index, and -1 when the entry covers the whole
					// rowset.
					int rowIndex = (merged.Row == null) ? (-1) : merged.Row.bwd;
					merged.Rowset.FireChangeNotification(merged.ChangeType, rowIndex, RowChangeKind.XX, null, null, null, null, false);
				}
			}
			if (refreshTargets != null)
			{
				foreach (RefreshTarget target in refreshTargets)
				{
					target.Refresh(false);
				}
			}
		}

		/// <summary>
		/// previous level queue (applicable only if this queue was pushed onto the context's stack)
		/// </summary>
		internal ActionQueue PreviousQueue
		{
			get { return previousQueue; }
		}

		/// <summary>
		/// phase active for this queue
		/// </summary>
		internal ExecutionMode Mode
		{
			get { return mode; }
			set { mode = value; }
		}

		/// <summary>
		/// current child action item
		/// </summary>
		internal ActionItem CurrentAction
		{
			get { return currentAction; }
			set { currentAction = value; }
		}

		/// <summary>
		/// deepest queue owned by the current action item chain
		/// </summary>
		internal ActionQueue DeepestQueue
		{
			// Follows the current item's owned queue downward as far as it goes. It dereferences
			// currentAction, so each queue on the way needs a current item.
			get
			{
				if (currentAction.OwnedQueue != null)
				{
					return currentAction.OwnedQueue.DeepestQueue;
				}
				return this;
			}
		}
	}

	#endregion

	#region ActionItem

	/// <summary>
	/// Base of every edit step. It is built with a session, a target rowset (possibly null) and a
	/// phase, and is its own Root until AttachChild gives it its parent's root. Run places it into
	/// the session's context. Execute builds its children once, then either runs them or does its
	/// own ExecutePhase.
	/// </summary>
	internal abstract class ActionItem
	{
		#region Fields

		protected RowsetSession Session;

		protected ActionContext Context;

		// target rowset on which this action occurs
		protected InternalRowset Rowset;

		/// <summary>
		/// Forward link used by ActionQueue.Run. AttachTo and SetNextAction maintain it.
		/// </summary>
		protected ActionItem NextAction;

		// previous action item in the queue
		protected ActionItem PreviousAction;

		/// <summary>
		/// Queue this item sits in, set by AttachTo. QueuePendingChange needs it.
		/// </summary>
		protected ActionQueue Queue;

		// Queue created by this Action
		protected ActionQueue ChildQueue;

		// action from which this one was spawned
		protected ActionItem RootAction;

		/// <summary>
		/// TryAddChild discards a child whose flag is false. Several subclasses clear it when their
		/// phase is not XP.
		/// </summary>
		protected bool EnabledFlag;

		// if false, must expand into a sublist, to ensure finish-order
		protected bool ExpandedFlag;

		// if true, child actions have already been built
		protected bool PreparedFlag;

		// phase in which this action executes
		protected ExecutionPhase Phase = ExecutionPhase.XQ;
		#endregion

		/// <summary>
		/// Factory that TryAddChild uses to make a child of the same kind for another rowset, row
		/// or field. Returning null declines the child.
		/// </summary>
		internal abstract ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase);

		internal ActionItem(RowsetSession session, InternalRowset rowset, ExecutionPhase phase)
		{
			Session = session;
			Rowset = rowset;
			Phase = phase;
			RootAction = this;
			EnabledFlag = true;
		}

		/// <summary>
		/// Passes useCurrentMode as true, so inside an existing context the item follows the
		/// current queue's mode. The XI argument is then overwritten.
		/// </summary>
		internal void Run()
		{
			RunInContext(true, ExecutionMode.XI);
		}

		/// <summary>
		/// MU runs before and MV after, even when something throws. Without an active context, a
		/// new one is built and its root queue runs to completion here. Otherwise only XI runs the
		/// item now. The other modes link it into a queue, and it runs when that queue's loop
		/// reaches it.
		/// </summary>
		internal void RunInContext(bool useCurrentMode, ExecutionMode mode)
		{
			Session.MU();
			try
			{
				Context = Session.N3();
				if (Context == null)
				{
					Context = new ActionContext(this);
					try
					{
						Context.CurrentQueue.Run();
					}
					finally
					{
						Session.N2(Context);
					}
				}
				else
				{
					if (useCurrentMode)
					{
						mode = Context.CurrentMode;
					}
					// XJ places the item right after the leaf queue's current item (if A is
					// running before B, it runs before B). XK appends it to the current queue. XL
					// puts it after the current item of the root's deepest queue. XM appends it to
					// the root queue, so it runs after the rest of the root chain.
					switch (mode)
					{
						case ExecutionMode.XJ:
							Context.CurrentLeafQueue.InsertAfter(Context.CurrentLeafQueue.CurrentAction, this);
							break;

						case ExecutionMode.XK:
							Context.CurrentQueue.AppendToRoot(this);
							break;

						case ExecutionMode.XL:
							Context.RootQueue.DeepestQueue.InsertAfter(Context.RootQueue.DeepestQueue.CurrentAction, this);
							break;

						case ExecutionMode.XM:
							Context.RootQueue.AppendToRoot(this);
							break;

						case ExecutionMode.XI:
							Context.RunActionItem(this);
							break;
					}
				}
			}
			finally
			{
				Session.MV();
			}
		}

		// expand if necessary and do your thing at current phase
		internal virtual void Execute()
		{
			if (ChildQueue == null)
			{
				if (!PreparedFlag)
				{
					BuildChildren();
				}
				PreparedFlag = true;
				if (ChildQueue == null && Rowset != null && !ExpandedFlag)
				{
					Rowset.ExpandActionItem(this);
				}
				ExpandedFlag = true;
			}
			if (ChildQueue != null)
			{
				ExecuteBeforeChildren();
				ChildQueue.Run();
				ExecuteAfterChildren();
			}
			else
			{
				ExecutePhase();
			}
		}

		// really do work
		internal virtual void ExecutePhase()
		{
		}

		// do something immediately before running the children
		internal virtual void ExecuteBeforeChildren()
		{
		}

		// do something immediately after running the children
		internal virtual void ExecuteAfterChildren()
		{
		}

		// build sublist (on first execute only!)
		internal virtual void BuildChildren()
		{
		}

		// number of extra fields required
		internal virtual int FieldCount
		{
			get { return 0; }
		}

		// get extra field descriptors
		internal virtual RowsetField GetField(int index)
		{
			return null;
		}

		/// <summary>
		/// False by default, so a plain item applies to no reference. Each subclass decides for
		/// itself, some by testing the reference's properties.
		/// </summary>
		internal virtual bool AppliesTo(RowsetReference reference)
		{
			return false;
		}

		//
		//	add a child action (to current level)
		//
		//	rowset	destination rowset
		//	row	affected row or null
		//	fieldNo	field affected or -1
		//	phase	phase of the new action
		//
		internal ActionItem TryAddChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase, bool expanded, bool prepared)
		{
			ActionItem child = CreateChild(rowset, row, fieldNo, phase);
			if (child == null || !child.IsEnabled)
			{
				return null;
			}
			AttachChild(child, expanded, prepared);
			return child;
		}

		/// <summary>
		/// The child shares this item's context and root, so every node of a tree reads and writes
		/// state on the same root item. SetFieldValueAction relies on this for ProposedValue. The
		/// child queue is created on first use with this item as its parent.
		/// </summary>
		internal void AttachChild(ActionItem child, bool expanded, bool prepared)
		{
			child.ActionContext = Context;
			child.Root = RootAction;
			child.IsExpanded = expanded;
			child.IsPrepared = prepared;
			if (ChildQueue == null)
			{
				ChildQueue = new ActionQueue(Context, this, null);
			}
			ChildQueue.AppendToRoot(child);
		}

		//
		//	keep track of queued updates to DependentRowsets, ReferencingRowsets
		//
		internal void QueuePendingChange(InternalRowset rowset, DataItem row, RowChangeKind dependents, ListChangedType changeType, InternalRowset sourceRowset, DataItem sourceRow, RowsetField sourceField, RowsetReference sourceRef)
		{
			Queue.AddPendingChange(new PendingChange(rowset, row, dependents, changeType, sourceRowset, sourceRow, sourceField, sourceRef));
		}

		/// <summary>
		/// With a previous item, this item takes over previous's current successor as its Next.
		/// With null, Next is left as it was.
		/// </summary>
		internal void AttachTo(ActionItem previous, ActionQueue queue)
		{
			Queue = queue;
			PreviousAction = previous;
			if (previous != null)
			{
				NextAction = previous.Next;
			}
		}

		internal void SetNextAction(ActionItem next)
		{
			NextAction = next;
		}

		/// <summary>
		/// the owner
		/// </summary>
		internal ActionContext ActionContext
		{
			get { return Context; }
			set { Context = value; }
		}

		/// <summary>
		/// the owner queue
		/// </summary>
		internal ActionQueue ActionQueue
		{
			get { return Queue; }
		}

		/// <summary>
		/// subordinate queue
		/// </summary>
		internal ActionQueue OwnedQueue
		{
			get { return ChildQueue; }
		}

		internal RowsetSession ActiveSession
		{
			get { return Session; }
		}

		// rowset on which actions take place
		internal InternalRowset TargetRowset
		{
			get { return Rowset; }
		}

		/// <summary>
		/// successor action item
		/// </summary>
		internal ActionItem Next
		{
			get
			{
				return NextAction;
			}
		}

		/// <summary>
		/// originating action item
		/// </summary>
		internal ActionItem Root
		{
			get { return RootAction; }
			set { RootAction = value; }
		}

		/// <summary>
		/// FALSE causes next pass to always expand into a queue - needed for finish-order
		/// </summary>
		internal bool IsExpanded
		{
			get { return ExpandedFlag; }
			set { ExpandedFlag = value; }
		}

		/// <summary>
		/// TRUE if the child actions are not built on execution
		/// </summary>
		internal bool IsPrepared
		{
			get { return PreparedFlag; }
			set { PreparedFlag = value; }
		}

		// FALSE if the action is not added as a child
		internal bool IsEnabled
		{
			get { return EnabledFlag; }
		}
	}

	#endregion

	#region RowActionItem

	/// <summary>
	/// Action bound to one row, or to a whole rowset when RowItem is null. The row constructor
	/// takes the session and rowset from row.bwc.
	/// </summary>
	internal abstract class RowActionItem : ActionItem
	{
		protected DataItem RowItem;

		internal RowActionItem(DataItem row, ExecutionPhase phase)
			: base(row.bwc.Session, row.bwc, phase)
		{
			RowItem = row;
		}

		internal RowActionItem(InternalRowset rowset, ExecutionPhase phase)
			: base(rowset.Session, rowset, phase)
		{
		}

		/// <summary>
		/// When the row's bwe is set and IgnoreDetachedRow is true (the default), nothing runs: no
		/// children are built and ExecutePhase is not called.
		/// </summary>
		internal override void Execute()
		{
			if (RowItem != null && RowItem.bwe && IgnoreDetachedRow)
				return;
			base.Execute();
		}

		internal DataItem Row
		{
			get
			{
				return RowItem;
			}
		}

        internal virtual bool IgnoreDetachedRow
        {
            get { return true; }
        }
	}

    #endregion

	#region FieldActionItem

	/// <summary>
	/// Action on one field, where FieldNo -1 means no particular field. FieldCount reports one
	/// field or none.
	/// </summary>
	internal abstract class FieldActionItem : RowActionItem
	{
		protected int FieldNo;

		internal FieldActionItem(DataItem row, int fieldNo, ExecutionPhase phase)
			: base(row, phase)
		{
			FieldNo = fieldNo;
		}

		internal FieldActionItem(InternalRowset rowset, int fieldNo, ExecutionPhase phase)
			: base(rowset, phase)
		{
			FieldNo = fieldNo;
		}

		internal override int FieldCount
		{
			get
			{
				if (FieldNo != -1)
				{
					return 1;
				}
				return 0;
			}
		}

		/// <summary>
		/// Ignores index and always returns the field at FieldNo.
		/// </summary>
		internal override RowsetField GetField(int index)
		{
			return Rowset.Fields[FieldNo];
		}

		/// <summary>
		/// index of the field affected or -1
		/// </summary>
		internal int FieldIndex
		{
			get { return FieldNo; }
		}
	}

	#endregion

	#region SetFieldValueAction

	/// <summary>
	/// Sets one field value in three phases. Every node reads and writes the value through the
	/// tree's root.
	/// </summary>
	internal class SetFieldValueAction : FieldActionItem
	{
		protected object StoredValue;

		protected object NewValue;

		/// <summary>
		/// Only an item built with phase XQ stores the current value read by H9. OriginalValue on
		/// other items stays null, so XP reads it from the root.
		/// </summary>
		internal SetFieldValueAction(DataItem row, int fieldNo, object newVal, ExecutionPhase phase)
			: base(row, fieldNo, phase)
		{
			NewValue = newVal;
			if (phase == ExecutionPhase.XQ)
			{
				StoredValue = row.H9(fieldNo, false, DataRowVersionEnum.Current, false);
			}
		}

		/// <summary>
		/// Declines rowset-level children, because a field value needs a row. Children carry no
		/// value of their own and read ProposedValue from the root.
		/// </summary>
		internal override ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase)
		{
			if (row == null)
			{
				return null;
			}
			return new SetFieldValueAction(row, fieldNo, null, phase);
		}

		/// <summary>
		/// Builds children only in phase XN. In order: a FirstChangeAction when the row's bwm is
		/// not set, one check per rule in the column's bzd, one per rule in the rowset's
		/// FieldLevelConstraints, then an XN copy of this action for the same field. The checks and
		/// the copy are marked built and expanded, so they do not build again.
		/// </summary>
		internal override void BuildChildren()
		{
			if (Phase != ExecutionPhase.XN)
			{
				return;
			}
			if (!RowItem.bwm)
			{
				FirstChangeAction firstChange = (new FirstChangeAction(RowItem, ExecutionPhase.XQ));
				AttachChild(firstChange, false, false);
			}
			RowsetField column = Column;
			if (column.bzd != null)
			{
				foreach (ConstraintRule rule in column.bzd.btc)
				{
					ConstraintCheckAction check = new ConstraintCheckAction(RowItem, rule, ExecutionPhase.XN);
					AttachChild(check, true, true);
				}
			}
			if (RowItem.bwc.FieldLevelConstraints != null)
			{
				foreach (ConstraintRule rule in RowItem.bwc.FieldLevelConstraints.btc)
				{
					ConstraintCheckAction check = new ConstraintCheckAction(RowItem, rule, ExecutionPhase.XN);
					AttachChild(check, true, true);
				}
			}
			TryAddChild(Rowset, RowItem, FieldNo, ExecutionPhase.XN, true, true);
		}

        /// <summary>
        /// The root must be a SetFieldValueAction, or the cast throws. XN lets the row adjust the
        /// value by ref and stores the result on the root, so XO writes and XP reports the adjusted
        /// value. Any exception in XN is wrapped in DataActionCanceledException together with the
        /// column's bza.
        /// </summary>
        internal override void ExecutePhase()
        {
			SetFieldValueAction root = (SetFieldValueAction)Root;
			object value = root.ProposedValue;
			switch (Phase)
			{
				case ExecutionPhase.XN:
					try
					{
						RowItem.OnPreFieldChanged(FieldNo, ref value);
					}
					catch (Exception ex)
					{
						throw DataActionCanceledException.Create(Rowset.UserRowsetObj, Column.bza, ex);
					}
					root.ProposedValue = value;
					return;

				case ExecutionPhase.XO:
					RowsetField column = Column;
					column.LB(RowItem.bwd, value, RowItem.bwc, RowItem, column, true);
					// Recording the change after LB lets the row's later notifications and
					// after-change events run as a RowUpdateAction once the chain is done.
					Context.RecordFieldChange(this, RowItem, column);
					return;

				case ExecutionPhase.XP:
					RowItem.HS(FieldNo);
					RowItem.OnPostFieldChanged(FieldNo, value, root.OriginalValue);
					return;
			}
		}

		/// <summary>
		/// current value of field affected or NULL
		/// </summary>
		internal object OriginalValue
		{
			get { return StoredValue; }
		}

		/// <summary>
		/// new value
		/// </summary>
		internal object ProposedValue
		{
			get { return NewValue; }
			set { NewValue = value; }
		}

		internal RowsetField Column
		{
			get { return RowItem.bwc.Fields[FieldNo]; }
		}
	}

	#endregion

	#region ConstraintCheckAction

	/// <summary>
	/// Checks one constraint rule against a row. It never has children.
	/// </summary>
	internal class ConstraintCheckAction : RowActionItem
	{
		private ConstraintRule constraintRule;

		internal ConstraintCheckAction(DataItem row, ConstraintRule constraint, ExecutionPhase phase)
			: base(row, phase)
		{
			constraintRule = constraint;
		}

		internal override ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase)
		{
			return null;
		}

		internal override void ExecutePhase()
		{
			ExecutionPhase phase = Phase;
			if (phase != ExecutionPhase.XN)
			{
				return;
			}
			// Runs only in XN, and only when the row's bwe is not set. aax receives the row's bwd.
			if (!RowItem.bwe)
			{
				constraintRule.aax(RowItem.bwd);
				return;
			}
		}
	}

	#endregion

	#region RowFieldSet

	/// <summary>
	/// One row together with a list of its fields. AddField skips a field already present, using
	/// Equals, so each field appears once.
	/// </summary>
	internal class RowFieldSet
	{
		internal DataItem Row;

		private ArrayList fields = new ArrayList();

		internal RowFieldSet()
		{
		}

		internal RowFieldSet(DataItem row)
		{
			Row = row;
		}

		internal int FieldCount
		{
			get { return fields.Count; }
		}

		internal RowsetField GetFieldAt(int index)
		{
			return (RowsetField)fields[index];
		}

		internal bool ContainsField(RowsetField field)
		{
			return (fields.IndexOf(field) != -1);
		}

		internal void AddField(RowsetField field)
		{
			if (fields.IndexOf(field) < 0)
			{
				fields.Add(field);
			}
		}
	}

	#endregion

	#region PendingFieldUpdates

	/// <summary>
	/// Field changes grouped by row: one RowFieldSet per row, found by reference. Example:
	/// Add(r1,f1), Add(r2,f1), Add(r1,f2) gives [r1:{f1,f2}, r2:{f1}], in first-seen order.
	/// </summary>
	internal class PendingFieldUpdates
	{
		private ArrayList rowFields = new ArrayList();

		internal PendingFieldUpdates()
		{
		}

		/// <summary>
		/// Copies each RowFieldSet into a new one with the same row and field references. Adding to
		/// the copy does not change the source.
		/// </summary>
		internal PendingFieldUpdates(PendingFieldUpdates other)
		{
			rowFields = new ArrayList();
			for (int i = 0; i < other.RowCount; i++)
			{
				RowFieldSet source = other[i];
				RowFieldSet copy = new RowFieldSet(source.Row);
				rowFields.Add(copy);
				for (int j = 0; j < source.FieldCount; j++)
				{
					copy.AddField(source.GetFieldAt(j));
				}
			}
		}

		internal int RowCount
		{
			get { return rowFields.Count; }
		}

		internal RowFieldSet this[int index]
		{
			get { return (RowFieldSet)rowFields[index]; }
		}

		/// <summary>
		/// A null field asks only whether the row is present at all.
		/// </summary>
		internal bool HasField(DataItem row, RowsetField field)
		{
			foreach (RowFieldSet set in rowFields)
			{
				if ((object)set.Row == (object)row)
				{
					if (field == null)
					{
						return true;
					}
					return set.ContainsField(field);
				}
			}
			return false;
		}

		internal void Add(DataItem row, RowsetField field)
		{
			foreach (RowFieldSet set in rowFields)
			{
				if ((object)set.Row == (object)row)
				{
					set.AddField(field);
					return;
				}
			}
			RowFieldSet added = new RowFieldSet(row);
			added.AddField(field);
			rowFields.Add(added);
		}

		/// <summary>
		/// Adds every row and field of the other set, leaving out duplicates. The other set is not
		/// changed.
		/// </summary>
		internal void Merge(PendingFieldUpdates other)
		{
			for (int i = 0; i < other.RowCount; i++)
			{
				RowFieldSet set = other[i];
				for (int j = 0; j < set.FieldCount; j++)
				{
					Add(set.Row, set.GetFieldAt(j));
				}
			}
		}

        internal void Clear()
        {
			rowFields.Clear();
		}
	}

	#endregion

	#region RowUpdateAction

	/// <summary>
	/// Replays recorded field changes as child actions. Changes made during the replay are split:
	/// those on rows of this update are dropped, and the rest are deferred to a later update.
	/// </summary>
	internal class RowUpdateAction : ActionItem
	{
		internal PendingFieldUpdates UpdateRows;

		internal PendingFieldUpdates DeferredRows;

		internal ArrayList ProcessedRows;

		internal RowUpdateAction(RowsetSession session, PendingFieldUpdates updateRows, ExecutionPhase phase)
			: base(session, null, phase)
		{
			// Copies the list, so the caller can clear or reuse its own.
			UpdateRows = new PendingFieldUpdates(updateRows);
		}

		/// <summary>
		/// Each row whose bwe is not set gets a RowNotifyAction first, then an
		/// AfterRowChangesAction through TryAddChild. The two groups are appended in that order, so
		/// all notifications run before any after-change event. I0 is then called on every row,
		/// including those skipped. All of this happens when Execute first runs, before any child
		/// runs.
		/// </summary>
		internal override void BuildChildren()
		{
			for (int i = 0; i < UpdateRows.RowCount; i++)
			{
				RowFieldSet set = UpdateRows[i];
				DataItem row = set.Row;
				if (!row.bwe)
				{
					RowNotifyAction notify = (new RowNotifyAction(set, ExecutionPhase.XP));
					AttachChild(notify, false, false);
				}
			}
			for (int i = 0; i < UpdateRows.RowCount; i++)
			{
				DataItem row = UpdateRows[i].Row;
				if (!row.bwe)
				{
					TryAddChild(row.bwc, row, -1, ExecutionPhase.XP, false, false);
				}
			}
			for (int i = 0; i < UpdateRows.RowCount; i++)
			{
				DataItem row = UpdateRows[i].Row;
				row.I0();
			}
		}

		/// <summary>
		/// Makes an AfterRowChangesAction only for a row in this update, and records the row in
		/// ProcessedRows. Rows outside the update are declined.
		/// </summary>
		internal override ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase)
		{
			for (int i = 0; i < UpdateRows.RowCount; i++)
			{
				RowFieldSet set = UpdateRows[i];
				if ((object)row == (object)set.Row)
				{
					if (ProcessedRows == null)
					{
						ProcessedRows = new ArrayList();
					}
					ProcessedRows.Add(row);
					return new AfterRowChangesAction(set, phase);
				}
			}
			return null;
		}

		/// <summary>
		/// Deferred changes become a new update appended with mode XK to the context's current
		/// queue, so they run after the items already there. Repeated rounds go on until a round
		/// defers nothing.
		/// </summary>
		internal override void ExecuteAfterChildren()
		{
			if (DeferredRows != null)
			{
				RowUpdateAction deferred = (new RowUpdateAction(Context.Session, DeferredRows, ExecutionPhase.XQ));
				deferred.RunInContext(false, ExecutionMode.XK);
			}
		}

		/// <summary>
		/// Example: while an update for r1.f1 runs, a change to r1.f2 is dropped, because r1 is in
		/// ProcessedRows by then. A change to r2.f3 is kept for the next round.
		/// </summary>
		internal void RecordDeferredChange(DataItem row, RowsetField field)
		{
			if (UpdateRows.HasField(row, field))
			{
				return;
			}
			if (ProcessedRows != null && ProcessedRows.IndexOf(row) != -1)
			{
				return;
			}
			if (DeferredRows == null)
			{
				DeferredRows = new PendingFieldUpdates();
			}
			DeferredRows.Add(row, field);
		}
	}

	#endregion

	#region AfterRowChangesAction

	/// <summary>
	/// Runs the row's after-changes event. In any phase but XP the item disables itself, so
	/// TryAddChild discards it.
	/// </summary>
	internal class AfterRowChangesAction : RowActionItem
	{
		protected RowFieldSet RowFields;

		internal AfterRowChangesAction(RowFieldSet rowAndFields, ExecutionPhase phase)
			: base(rowAndFields.Row, phase)
		{
			if (Phase != ExecutionPhase.XP)
			{
				EnabledFlag = false;
			}
			RowFields = rowAndFields;
		}

		internal AfterRowChangesAction(DataItem row, ExecutionPhase phase)
			: base(row, phase)
		{
			if (Phase != ExecutionPhase.XP)
			{
				EnabledFlag = false;
			}
			RowFields = new RowFieldSet(row);
		}

		internal override ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase)
		{
			if (row == null)
			{
				return null;
			}
			return new AfterRowChangesAction(row, phase);
		}

		internal override int FieldCount
		{
			get { return RowFields.FieldCount; }
		}

		internal override RowsetField GetField(int index)
		{
			return RowFields.GetFieldAt(index);
		}

		internal override void ExecutePhase()
		{
			ExecutionPhase phase = Phase;
			if (phase != ExecutionPhase.XP)
			{
				return;
			}
			// Does nothing when the row's bwe is set.
			if (!RowItem.bwe)
			{
				RowItem.OnAfterChanges();
				return;
			}
		}
	}

	#endregion

	#region RowNotifyAction

	/// <summary>
	/// Recomputes and notifies after cascaded changes, for one row or for a whole rowset. Outside
	/// phase XP the item disables itself.
	/// </summary>
	internal class RowNotifyAction : RowActionItem
	{
		/// <summary>
		/// the rows and fields being cascade
		/// </summary>
		protected RowFieldSet RowFields;

		internal RowNotifyAction(RowFieldSet rowAndFields, ExecutionPhase phase)
			: base(rowAndFields.Row, phase)
		{
			if (Phase != ExecutionPhase.XP)
			{
				EnabledFlag = false;
			}
			RowFields = rowAndFields;
		}

		internal RowNotifyAction(DataItem row, ExecutionPhase phase)
			: base(row, phase)
		{
			if (Phase != ExecutionPhase.XP)
			{
				EnabledFlag = false;
			}
			RowFields = new RowFieldSet(row);
		}

		/// <summary>
		/// Rowset form: RowItem and RowFields stay null, and ExecutePhase then covers every row.
		/// </summary>
		internal RowNotifyAction(InternalRowset rowset, ExecutionPhase phase)
			: base(rowset, phase)
		{
			if (Phase != ExecutionPhase.XP)
			{
				EnabledFlag = false;
			}
		}

		/// <summary>
		/// A null row gives the rowset form, so unlike the other row actions this one never
		/// declines a child.
		/// </summary>
		internal override ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase)
		{
			if (row == null)
			{
				return new RowNotifyAction(rowset, phase);
			}

			return new RowNotifyAction(row, phase);
		}

		internal override int FieldCount
		{
			get
			{
				if (RowFields != null)
				{
					return RowFields.FieldCount;
				}
				return 0;
			}
		}

		internal override RowsetField GetField(int index)
		{
			return RowFields.GetFieldAt(index);
		}

		internal override void ExecutePhase()
		{
			ExecutionPhase phase = Phase;
			if (phase != ExecutionPhase.XP)
			{
				return;
			}
			// Row form: runs GN for the row, then queues an ItemChanged that asks for dependents,
			// with the row itself as source. The notification is left out only when the row's bwf
			// has a Proposed version and the session has SuppressInEditMode set.
			if (RowItem != null)
			{
				if (!RowItem.bwe)
				{
					RowItem.bwc.Fields.GN(RowItem.bwd);
					if (!RowItem.bwf.HasVersion(DataRowVersion.Proposed) || (RowItem.bwc.Session.NotificationMode & ListChangedFlags.SuppressInEditMode) == 0)
					{
						QueuePendingChange(RowItem.bwc, RowItem, RowChangeKind.XY, ListChangedType.ItemChanged, RowItem.bwc, RowItem, null, null);
					}
				}
			}
			else
			{
				// Rowset form: runs GN for every row, then queues one Reset for the whole rowset.
				foreach (DataItem row in Rowset.Rows)
				{
					Rowset.Fields.GN(row.bwd);
				}
				QueuePendingChange(Rowset, null, RowChangeKind.XY, ListChangedType.Reset, null, null, null, null);
				return;
			}
		}
	}
	#endregion

	#region BeginEditAction

	/// <summary>
	/// Begins an edit in three phases. AppliesTo accepts any reference.
	/// </summary>
	internal class BeginEditAction : RowActionItem
	{
		internal BeginEditAction(DataItem row, ExecutionPhase phase)
			: base(row, phase)
		{

		}

		internal override ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase)
		{
			if (row == null)
			{
				return null;
			}

			return new BeginEditAction(row, phase);
		}

		internal override bool AppliesTo(RowsetReference reference)
		{
			return true;
		}

		/// <summary>
		/// A failure in OnPreBeginEdit is wrapped in DataActionCanceledException. XO calls H1, and
		/// XP raises OnPostBeginEdit.
		/// </summary>
		internal override void ExecutePhase()
		{
			ExecutionPhase phase = Phase;
			switch (phase)
			{
				case ExecutionPhase.XN:
					try
					{
						RowItem.OnPreBeginEdit();
					}
					catch (Exception ex)
					{
						throw DataActionCanceledException.Create(Rowset.UserRowsetObj, null, ex);
					}
					return;

				case ExecutionPhase.XO:
					RowItem.H1();
					return;

				case ExecutionPhase.XP:
					RowItem.OnPostBeginEdit();
					return;
			}
		}
	}

	#endregion

	#region EndEditAction

	/// <summary>
	/// Ends an edit in three phases, checking record-level rules first.
	/// </summary>
	internal class EndEditAction : RowActionItem
	{
		internal EndEditAction(DataItem row, ExecutionPhase phase)
			: base(row, phase)
		{

		}

		internal override ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase)
		{
			if (row == null)
			{
				return null;
			}

			return new EndEditAction(row, phase);
		}

		/// <summary>
		/// In XN only: one check per record-level rule, then an XN copy of this action for the
		/// row's rowset. All are marked built and expanded.
		/// </summary>
		internal override void BuildChildren()
		{
			if (Phase != ExecutionPhase.XN)
			{
				return;
			}
			if (Rowset.RecordLevelConstraints != null)
			{
				foreach (ConstraintRule rule in Rowset.RecordLevelConstraints.btc)
				{
					ConstraintCheckAction check = new ConstraintCheckAction(RowItem, rule, ExecutionPhase.XN);
					AttachChild(check, true, true);
				}
			}
			TryAddChild(RowItem.bwc, RowItem, -1, ExecutionPhase.XN, true, true);
		}

		internal override bool AppliesTo(RowsetReference reference)
		{
			return true;
		}

        internal override void ExecutePhase()
        {
            // Recomputed in every phase from the row's bwl, so XP sees bwl as it is after H3 ran
            // in XO.
            bool hasUpdates = (RowItem.bwl != null && RowItem.bwl.Count != 0);

			switch (Phase)
			{
				case ExecutionPhase.XN:
					try
					{
                        RowItem.OnPreEndEdit(hasUpdates);
					}
					catch (Exception ex)
					{
						throw DataActionCanceledException.Create(Rowset.UserRowsetObj, null, ex);
					}
					return;

				case ExecutionPhase.XO:
					RowItem.H3(RowItem.bwc, RowItem, null);
					return;

				case ExecutionPhase.XP:
                    RowItem.OnPostEndEdit(hasUpdates);
					return;
			}
		}
	}

	#endregion

	#region CancelEditAction

	/// <summary>
	/// Cancels an edit: XN raises OnPreCancelEdit and wraps any failure in
	/// DataActionCanceledException, XO calls H5, and XP raises OnPostCancelEdit.
	/// </summary>
	internal class CancelEditAction : RowActionItem
	{
		internal CancelEditAction(DataItem row, ExecutionPhase phase)
			: base(row, phase)
		{

		}

		internal override ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase)
		{
			if (row == null)
			{
				return null;
			}

			return new CancelEditAction(row, phase);
		}

		internal override bool AppliesTo(RowsetReference reference)
		{
			return true;
		}

		internal override void ExecutePhase()
		{
			ExecutionPhase phase = Phase;
			switch (phase)
			{
				case ExecutionPhase.XN:
					try
					{
						RowItem.OnPreCancelEdit();
					}
					catch (Exception ex)
					{
						throw DataActionCanceledException.Create(Rowset.UserRowsetObj, null, ex);
					}
					return;

				case ExecutionPhase.XO:
					RowItem.H5(RowItem.bwc, RowItem, null);
					return;

				case ExecutionPhase.XP:
                    RowItem.OnPostCancelEdit();
					return;
			}
		}
	}

	#endregion

	#region FirstChangeAction

	/// <summary>
	/// Wraps the row's first change in three phases. SetFieldValueAction adds it when the row's bwm
	/// is not set. AppliesTo accepts only read-only references.
	/// </summary>
	internal class FirstChangeAction : RowActionItem
	{
		internal FirstChangeAction(DataItem row, ExecutionPhase phase)
			: base(row, phase)
		{

		}

		internal override ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase)
		{
			if (row == null)
			{
				return null;
			}
			return new FirstChangeAction(row, phase);
		}

		internal override bool AppliesTo(RowsetReference reference)
		{
			return reference.IsReadOnly;
		}

		internal override void ExecutePhase()
		{
			// On a read-only rowset all three phases do nothing.
			if (Rowset.ReadOnly)
			{
				return;
			}
			switch (Phase)
			{
				case ExecutionPhase.XN:
					try
					{
						RowItem.OnPreFirstChange();
					}
					catch (Exception ex)
					{
						throw DataActionCanceledException.Create(Rowset.UserRowsetObj, null, ex);
					}
					return;

				case ExecutionPhase.XO:
					RowItem.H8();
					return;

				case ExecutionPhase.XP:
					RowItem.OnPostFirstChange();
					return;
			}
		}
	}

	#endregion

	#region AddNewRowAction

	/// <summary>
	/// Adds a new row in three phases. XO stores the new row on the root, so XP on every node of
	/// the tree can find it. CreateChild ignores row and fieldNo.
	/// </summary>
	internal class AddNewRowAction : RowActionItem
	{
		internal AddNewRowAction(InternalRowset rowset, ExecutionPhase phase)
			: base(rowset, phase)
		{

		}

		/// <summary>
		/// Null here. AddNewViewRowAction sets it, and XP passes it to OnPostAddNew.
		/// </summary>
		protected DataItem ParentRow;

		internal override ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase)
		{
			return new AddNewRowAction(rowset, phase);
		}

		/// <summary>
		/// Applies only to a reference that reports CanAddNew and also accepts this action through
		/// IsRemovable.
		/// </summary>
		internal override bool AppliesTo(RowsetReference reference)
		{
			return (reference.CanAddNew && reference.IsRemovable(this));
		}

		internal override void ExecutePhase()
		{
			AddNewRowAction root = (AddNewRowAction)Root;
			switch (Phase)
			{
				case ExecutionPhase.XN:
					try
					{
						Rowset.OnPreAddNew();
					}
					catch (Exception ex)
					{
						throw DataActionCanceledException.Create(Rowset.UserRowsetObj, null, ex);
					}
					return;

				case ExecutionPhase.XO:
					root.RowItem = Rowset.DoAddNewRow();
					return;

				// Maps the root's new row into this item's rowset through GetReferencedRow. When
				// it returns -1 no post-add event is raised for this rowset.
				case ExecutionPhase.XP:
					int index = root.TargetRowset.GetReferencedRow(Rowset, root.Row.bwd);
					if (index != -1)
					{
						DataItem row = (DataItem)Rowset.Rows[index];
						row.OnPostAddNew(ParentRow);
						return;
					}
					return;
			}
		}
	};

	#endregion

	#region AddNewViewRowAction

	/// <summary>
	/// Add-new for a view. Every child carries the same view and parent row.
	/// </summary>
	internal class AddNewViewRowAction : AddNewRowAction
	{
		private InternalView view;

		internal AddNewViewRowAction(InternalView view, DataItem parentRow, InternalRowset rowset, ExecutionPhase phase)
			: base(rowset, phase)
		{
			this.view = view;
			ParentRow = parentRow;
		}

		internal override ActionItem CreateChild(InternalRowset rowset, DataItem row, int fieldNo, ExecutionPhase phase)
		{
			return new AddNewViewRowAction(view, ParentRow, rowset, phase);
		}

		internal override void ExecutePhase()
		{
			// Once the base has added the row in XO, the root's new row is passed to view.S9. The
			// other phases go to the base unchanged.
			if (Phase == ExecutionPhase.XO)
			{
				AddNewRowAction root = (AddNewRowAction)Root;
				base.ExecutePhase();
				view.S9(root.Row);
			}
			else
			{
				base.ExecutePhase();
			}
		}
	}

	#endregion

}
