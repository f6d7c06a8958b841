/*
 * Provides a data source component bound to a schema table view, and reflection adapters that
 * expose any object with suitably named methods through the IC1DataSource, IC1ComplexBoundControl
 * and IC1DataView interfaces. It also holds the engine that runs data-change actions. A DataAction
 * dispatched while no UpdateSession is active becomes the root of a new session, and later
 * dispatches are nested or linked into an ActionScope according to that scope's mode. List-change
 * notifications queue in scopes, bubble up to the root, and are merged per rowset and raised when
 * the root finishes. Applied field edits collect in a ChangeMap that a BatchAction then commits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Xml.Serialization;
using C1.Util.Licensing;
using C1.Util.Localization;

namespace C1.Data
{
    /// <summary>
    /// Represents an in-memory cache of data being bound to a UI.
    /// </summary>
    [ToolboxBitmap(typeof(C1DataTableSource), "C1DataTableSource.png")]
    [LicenseProvider]
    public class C1DataTableSource : BaseDataTableSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DataTableSource"/> class.
        /// </summary>
        public C1DataTableSource()
        {
            // The license check runs on every construction, with this instance passed along with
            // the component type.
            LicenseDisplay.Validate(typeof(C1DataTableSource), this);
        }

        /// <summary>
        /// Gets the CurrentRowChangedEventArgs corresponding to the change.
        /// </summary>
        /// <param name="forPosChanged">Determines if this event message is used for CurrentRowChanged or CurrentRowPositionChanged event.</param>
        /// <param name="changeType">The ListChanged event that causes the CurrentRowChanged event.</param>
        /// <param name="changeRowNo">The number of the row with changed value.</param>
        /// <param name="dataMember">The currently active dataMember.</param>
        protected override CurrentRowChangedEventArgs GetCurrentRowChangedEventArgs(bool forPosChanged, ListChangedType changeType, int changeRowNo, string dataMember)
        {
            // Both names stay empty when DiagramEntity is null, so event args are still produced
            // when no table view is resolved.
            string entityId = "";
            string tableName = "";
            C1.Data.SchemaObjects.TableView view = this.DiagramEntity;
            if (view != null)
            {
                entityId = view.Name;
                tableName = view.TableName;
            }
            // The actual args are built by the shared static helper from the currency manager, the
            // resolved table name and entity name, and a fixed empty final argument.
            return BaseDataSourceComponent.GetCurrentRowChangedEventArgs(forPosChanged, changeType, changeRowNo,
                this.CurrencyManager, tableName, entityId, "");
        }

		/// <summary>
        /// Gets or sets the C1DataSet to which this component belongs.
        /// </summary>
        [LocalizedCategory("Schema")]
        [LocalizedDescription("C1DataTableSource.DataSet", "Gets or sets the C1DataSet to which this component belongs.")]
        public C1DataSet DataSet
        {
            // The property only forwards to the base class; it is redeclared so it can carry the
            // Schema category and the localized description in the property grid.
            get { return base.DataSet; }
            set { base.DataSet = value; }
        }

		/// <summary>
		/// Gets or sets the name of the table view represented by this component.
		/// </summary>
        [LocalizedCategory("Schema")]
        [LocalizedDescription("C1DataTableSource.TableView", "Gets or sets the name of the table view represented by this component.")]
        [Editor("C1.Data.Design.DiagramEntityNameEditor, C1.Data.Design.2", typeof(UITypeEditor))]
        public string TableView
        {
            // Storage lives in the base class. The Editor attribute names a designer-side
            // UITypeEditor by its type string, so the design assembly is resolved only when the
            // property is edited.
            get { return base.TableView; }
            set { base.TableView = value; }
        }
    }

    /// <summary>
    /// Wraps an arbitrary object as IC1DataSource by finding its methods by name through
    /// reflection, so the wrapped type needs no compile-time reference to the interface.
    /// EditorBrowsable(Never) hides the class from code completion.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LateBindingIC1DataSource : IC1DataSource
    {
        /// <summary>
        /// Target object on which every cached MethodInfo is invoked.
        /// </summary>
        private object backO;
        /// <summary>
        /// Each MethodInfo is resolved once in the constructor and stays null when the target has
        /// no matching public method.
        /// </summary>
        private MethodInfo setBoundControlMethod;
        private MethodInfo getVirtualSegmentSizeMethod;
        private MethodInfo setVisibleRowCountMethod;
        private MethodInfo boundControlScrolledMethod;


        /// <summary>
        /// Calls a public parameterless GetDataSource on obj and wraps what it returns. The result
        /// is null when obj lacks that method, when the call returns null, or when the returned
        /// object lacks any of the four required methods. A non-null result therefore has every
        /// method resolved.
        /// </summary>
        public static LateBindingIC1DataSource GetDataSource(object obj)
        {
            // Passing an empty Type array restricts the lookup to a public overload with no
            // parameters.
            MethodInfo mi = obj.GetType().GetMethod("GetDataSource", new Type[0]);
            if (mi == null)
                return null;
            object dataSource = mi.Invoke(obj, null);
            if (dataSource == null)
                return null;
            LateBindingIC1DataSource lbds = new LateBindingIC1DataSource(dataSource);
            // All four methods are required, so callers never receive a partly working wrapper.
            if (lbds.boundControlScrolledMethod == null
                || lbds.getVirtualSegmentSizeMethod == null
                || lbds.setBoundControlMethod == null
                || lbds.setVisibleRowCountMethod == null)
                return null;
            return lbds;
        }

        private LateBindingIC1DataSource(object backO)
        {
            this.backO = backO;

            // Looked up by name alone, so any parameter list is accepted here; the two arguments
            // passed later must still fit it at invoke time.
            setBoundControlMethod = backO.GetType().GetMethod("SetBoundControl");
            getVirtualSegmentSizeMethod = backO.GetType().GetMethod("GetVirtualSegmentSize", new Type[0]);
            // The signature must be exactly (int, string) for the lookup to succeed.
            setVisibleRowCountMethod = backO.GetType().GetMethod("SetVisibleRowCount", new Type[] { typeof(int), typeof(string) });
            boundControlScrolledMethod = backO.GetType().GetMethod("BoundControlScrolled", new Type[0]);
        }

        /// <summary>
        /// The call is forwarded through MethodInfo.Invoke, so any exception from the target
        /// arrives wrapped in a TargetInvocationException.
        /// </summary>
        void IC1DataSource.SetBoundControl(object boundControl, string name)
        {
            if (setBoundControlMethod == null)
                return;
            setBoundControlMethod.Invoke(backO, new object[] { boundControl, name });
        }

        int IC1DataSource.GetVirtualSegmentSize()
        {
            if (getVirtualSegmentSizeMethod == null)
                return 0;
            // The unboxing cast requires the target method to return a boxed int; any other return
            // type throws InvalidCastException.
            return (int)getVirtualSegmentSizeMethod.Invoke(backO, null);
        }

        void IC1DataSource.SetVisibleRowCount(int value, string name)
        {
            if (setVisibleRowCountMethod == null)
                return;
            // The int is boxed into the argument array alongside the name, matching the (int,
            // string) signature resolved earlier.
            setVisibleRowCountMethod.Invoke(backO, new object[] { value, name });
        }

        void IC1DataSource.BoundControlScrolled()
        {
            if (boundControlScrolledMethod == null)
                return;
            boundControlScrolledMethod.Invoke(backO, null);
        }
    }

    /// <summary>
    /// Adapts a control object, wrapped directly rather than obtained from a getter, to
    /// IC1ComplexBoundControl through reflection. Three methods are mandatory, while the Row
    /// property is optional and is reported through CanAccessRow.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LateBindingIC1ComplexBoundControl : IC1ComplexBoundControl
    {
        private object backO;
        private MethodInfo getFirstVisibleRowMethod;
        private MethodInfo getVisibleRowCountMethod;
        private MethodInfo scrollToRowMethod;
        private PropertyInfo rowPropertyInfo;

        /// <summary>
        /// Returns null unless GetFirstVisibleRow, GetVisibleRowCount and ScrollToRow(int, int) are
        /// all found. A missing Row property does not reject the wrapper.
        /// </summary>
        public static LateBindingIC1ComplexBoundControl NewLateBindingIC1ComplexBoundControl(object obj)
        {
            LateBindingIC1ComplexBoundControl lbCBC = new LateBindingIC1ComplexBoundControl(obj);
            if (lbCBC.getFirstVisibleRowMethod == null
                || lbCBC.getVisibleRowCountMethod == null
                || lbCBC.scrollToRowMethod == null)
                return null;
            return lbCBC;
        }

        private LateBindingIC1ComplexBoundControl(object backO)
        {
            this.backO = backO;

            getFirstVisibleRowMethod = backO.GetType().GetMethod("GetFirstVisibleRow", new Type[0]);
            getVisibleRowCountMethod = backO.GetType().GetMethod("GetVisibleRowCount", new Type[0]);
            scrollToRowMethod = backO.GetType().GetMethod("ScrollToRow", new Type[] { typeof(int), typeof(int) });

            // GetProperty by name picks any public property called Row. Reading and writing it
            // later assumes an int value.
            rowPropertyInfo = backO.GetType().GetProperty("Row");
        }

        
        /// <summary>
        /// Lets callers test for Row support before relying on the property; without it, the getter
        /// yields -1 and the setter does nothing.
        /// </summary>
        bool IC1ComplexBoundControl.CanAccessRow()
        {
            return rowPropertyInfo != null;
        }

        int IC1ComplexBoundControl.Row
        {
            get
            {
                // -1 is the "no row" answer when the control exposes no Row property.
                if (rowPropertyInfo == null)
                    return -1;
                return (int)rowPropertyInfo.GetValue(backO, null);
            }
            set
            {
                if (rowPropertyInfo == null)
                    return;
                // The int is boxed and written through reflection; the target property must accept
                // an int.
                rowPropertyInfo.SetValue(backO, value, null);
            }
        }

        int IC1ComplexBoundControl.GetFirstVisibleRow()
        {
            // Returns -1, like Row, when the method cannot be used, and 0 for the visible count
            // below.
            if (getFirstVisibleRowMethod == null)
                return -1;
            return (int)getFirstVisibleRowMethod.Invoke(backO, null);
        }

        int IC1ComplexBoundControl.GetVisibleRowCount()
        {
            if (getVisibleRowCountMethod == null)
                return 0;
            return (int)getVisibleRowCountMethod.Invoke(backO, null);
        }

        /// <summary>
        /// Forwards both arguments in order to the target's ScrollToRow(int, int).
        /// </summary>
        void IC1ComplexBoundControl.ScrollToRow(int firstVisibleRow, int rowCount)
        {
            if (scrollToRowMethod == null)
                return;
            scrollToRowMethod.Invoke(backO, new object[] { firstVisibleRow, rowCount });
        }
    }

    /// <summary>
    /// Adapts the object returned by a public parameterless GetDataView to IC1DataView through
    /// reflection, in the same way LateBindingIC1DataSource handles GetDataSource.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LateBindingIC1DataView : IC1DataView
    {
        private object backO;
        private MethodInfo setRowFilterMethod;
        private MethodInfo setSortMethod;
        private MethodInfo refreshMethod;

        /// <summary>
        /// Returns null when obj has no GetDataView, when it returns null, or when the view lacks
        /// SetRowFilter(string), SetSort(string) or Refresh().
        /// </summary>
        public static LateBindingIC1DataView GetDataView(object obj)
        {
            System.Reflection.MethodInfo mi = obj.GetType().GetMethod("GetDataView", new System.Type[0]);
            if (mi == null)
                return null;
            object dataView = mi.Invoke(obj, null);
            if (dataView == null)
                return null;
            LateBindingIC1DataView ldv = new LateBindingIC1DataView(dataView);
            if (ldv.setRowFilterMethod == null || ldv.setSortMethod == null || ldv.refreshMethod == null)
                return null;
            return ldv;
        }

        private LateBindingIC1DataView(object backO)
        {
            this.backO = backO;
            setRowFilterMethod = backO.GetType().GetMethod("SetRowFilter", new Type[] { typeof(string) });
            setSortMethod = backO.GetType().GetMethod("SetSort", new Type[] { typeof(string) });
            refreshMethod = backO.GetType().GetMethod("Refresh", new Type[0]);
        }

        /// <summary>
        /// The filter string is passed through unchanged; interpreting it is left to the wrapped
        /// view.
        /// </summary>
        void IC1DataView.SetRowFilter(string value)
        {
            if (setRowFilterMethod == null)
                return;
            setRowFilterMethod.Invoke(backO, new object[] { value });
        }

        void IC1DataView.SetSort(string value)
        {
            if (setSortMethod == null)
                return;
            setSortMethod.Invoke(backO, new object[] { value });
        }

        void IC1DataView.Refresh()
        {
            if (refreshMethod == null)
                return;
            refreshMethod.Invoke(backO, null);
        }
    }

    /// <summary>
    /// Per-dispatch state for a chain of data actions. It holds the root scope, a stack of nested
    /// scopes pushed by ExecuteAction, the field edits recorded outside a batch, and a stack of
    /// frames that track which rowsets were touched while a given rowset was being processed.
    /// </summary>
    internal class UpdateSession
    {
        /// <summary>
        /// One frame per PushFrame call. It keeps the rowset that opened it and the distinct other
        /// rowsets reported through TrackFrameItem while it was on top.
        /// </summary>
        internal class ScopeFrame
        {
            internal RowsetBase OwnerRowset;
            internal System.Collections.ArrayList PendingItems;

            public ScopeFrame()
            {
                PendingItems = new System.Collections.ArrayList();
            }
        }

        /// <summary>
        /// Thread that constructed the session; it is only stored and exposed through OwnerThread.
        /// </summary>
        private System.Threading.Thread ownerThread;
        private ActionScope rootScope;
        /// <summary>
        /// Created on the first nested ExecuteAction. While it is null or empty, CurrentScope falls
        /// back to rootScope.
        /// </summary>
        private System.Collections.Stack scopeStack;
        private C1.Data.InternalImpl.RowsetSession session;
        /// <summary>
        /// Field edits applied by actions whose root is not a BatchAction. The root scope turns
        /// them into one BatchAction after its actions finish.
        /// </summary>
        private ChangeMap pendingChanges;
        private System.Collections.Stack frameStack;

        /// <summary>
        /// Registration here pairs with UnregisterScope in DataAction.Dispatch. The root scope has
        /// neither an owner nor a parent, and its cursor is set to the first action so
        /// InnermostScope works before RunActions starts.
        /// </summary>
        internal UpdateSession(DataAction action)
        {
            this.session = action.RowsetSession;
            this.session.RegisterScope(this);
            this.rootScope = new ActionScope(this, null, null);
            this.rootScope.AppendAction(action);
            this.rootScope.Cursor = action;
            this.ownerThread = System.Threading.Thread.CurrentThread;
        }

        /// <summary>
        /// Runs an action immediately in a new scope whose parent is the current scope. Because
        /// that parent is set, RunActions forwards the nested scope's queued notifications upward
        /// instead of raising them.
        /// </summary>
        internal void ExecuteAction(DataAction action)
        {
            if (this.scopeStack == null)
            {
                this.scopeStack = new System.Collections.Stack();
            }
            ActionScope scope = new ActionScope(this, null, this.CurrentScope);
            scope.AppendAction(action);
            scope.Cursor = action;
            // Pushing before RunActions makes CurrentScope and CurrentMode refer to the nested
            // scope while it runs; the finally block pops it even when an action throws.
            this.scopeStack.Push(scope);
            try
            {
                scope.RunActions();
            }
            finally
            {
                this.scopeStack.Pop();
            }
        }

        /// <summary>
        /// Routes an applied field edit. Inside a tree whose root is a BatchAction, the edit goes
        /// to that batch, which may defer it to a follow-up batch. Otherwise it joins the session
        /// map, where repeats of the same item and field collapse into one entry.
        /// </summary>
        internal void RecordFieldChange(DataAction action, DataItem item, EntityItem descriptor)
        {
            BatchAction batch = action.RootAction as BatchAction;
            if (batch == null)
            {
                if (pendingChanges == null)
                {
                    pendingChanges = new ChangeMap();
                }
                pendingChanges.Add(item, descriptor);
            }
            else
            {
                batch.DeferChange(item, descriptor);
            }
        }

        /// <summary>
        /// Frames nest: each PushFrame must be matched by PopFrame or NotifyFrameItems, which pops
        /// the frame.
        /// </summary>
        internal void PushFrame(RowsetBase rowset)
        {
            if (this.frameStack == null)
            {
                this.frameStack = new System.Collections.Stack();
            }
            ScopeFrame frame = new ScopeFrame();
            frame.OwnerRowset = rowset;
            this.frameStack.Push(frame);
        }

        internal ScopeFrame PopFrame()
        {
            // Stack.Pop throws InvalidOperationException when no frame is open, and the call fails
            // outright if PushFrame was never called.
            ScopeFrame frame = (ScopeFrame)this.frameStack.Pop();
            return frame;
        }

        /// <summary>
        /// Does nothing when no frame is open. The owning rowset and rowsets already listed are
        /// ignored, so each rowset is recorded at most once per frame.
        /// </summary>
        internal void TrackFrameItem(RowsetBase rowset)
        {
            if (this.frameStack == null || this.frameStack.Count == 0)
            {
                return;
            }
            ScopeFrame frame = (ScopeFrame)this.frameStack.Peek();
            if (rowset != frame.OwnerRowset && frame.PendingItems.IndexOf(rowset) == -1)
            {
                frame.PendingItems.Add(rowset);
            }
        }

        /// <summary>
        /// False when no frame is open; otherwise true for any rowset other than the top frame's
        /// owner, compared by reference.
        /// </summary>
        internal bool IsOtherRowset(RowsetBase rowset)
        {
            if (this.frameStack == null || this.frameStack.Count == 0)
            {
                return false;
            }
            ScopeFrame frame = (ScopeFrame)this.frameStack.Peek();
            return !(rowset == frame.OwnerRowset);
        }

        /// <summary>
        /// Pops the top frame and, for each rowset recorded in it, performs a RowsetLinkRefresh
        /// against the given rowset, in the order the rowsets were tracked.
        /// </summary>
        internal void NotifyFrameItems(RowsetBase rowset)
        {
            ScopeFrame frame = PopFrame();
            for (int index = 0; index < frame.PendingItems.Count; index++)
            {
                RowsetBase pending = (RowsetBase)frame.PendingItems[index];
                RowsetLinkRefresh refresh = new RowsetLinkRefresh(pending, rowset, true);
                refresh.Perform();
            }
        }

        internal C1.Data.InternalImpl.RowsetSession Session
        {
            get { return this.session; }
        }

        /// <summary>
        /// The most recent nested scope wins; when nothing is nested, the root scope is current.
        /// </summary>
        internal ActionScope CurrentScope
        {
            get
            {
                if (this.scopeStack == null || this.scopeStack.Count == 0)
                {
                    return this.rootScope;
                }
                return (ActionScope)this.scopeStack.Peek();
            }
        }

        /// <summary>
        /// Starts from CurrentScope and follows the cursor's child scopes downward; see
        /// ActionScope.InnermostScope for its precondition.
        /// </summary>
        internal ActionScope InnermostScope
        {
            get { return this.CurrentScope.InnermostScope; }
        }

        internal System.Threading.Thread OwnerThread
        {
            get { return this.ownerThread; }
        }

        internal ActionScope RootScope
        {
            get { return this.rootScope; }
        }

        internal ChangeMap PendingChanges
        {
            get { return this.pendingChanges; }
            // RunActions sets this to null once the map has been handed to a BatchAction, so the
            // same edits are not batched twice.
            set { this.pendingChanges = value; }
        }

        /// <summary>
        /// The mode is stored per scope, so setting it affects only the current scope, and a newly
        /// created scope starts with the enum's default value.
        /// </summary>
        internal ExecutionModeKind CurrentMode
        {
            get { return this.CurrentScope.Mode; }
            set { this.CurrentScope.Mode = value; }
        }
    }

    /// <summary>
    /// A queued list-change notification for one rowset. A null Item means the change covers the
    /// whole rowset. The Old* fields and Listener describe where the change came from, and queued
    /// entries merge only when all of them match.
    /// </summary>
    internal class PendingChange
    {
        internal RowsetBase Rowset;
        internal DataItem Item;
        internal ChangeOrigin Kind;
        internal ListChangedType ChangeType;
        internal RowsetBase OldRowset;
        internal DataItem OldItem;
        internal EntityItem OldState;
        internal RowBinding Listener;

        internal PendingChange(RowsetBase rowset, DataItem item, ChangeOrigin kind, ListChangedType changeType, RowsetBase oldRowset, DataItem oldItem, EntityItem oldState, RowBinding listener)
        {
            this.Rowset = rowset;
            this.Item = item;
            this.Kind = kind;
            this.ChangeType = changeType;
            this.OldRowset = oldRowset;
            this.OldItem = oldItem;
            this.OldState = oldState;
            this.Listener = listener;
        }
    }

    /// <summary>
    /// Holds an ordered, singly linked list of actions from firstAction to lastAction, with a
    /// cursor at the action being run. It also keeps the notifications queued while they run and
    /// the derived views to refresh. A child scope has an owner action; a nested scope has a parent
    /// scope; the root scope has neither.
    /// </summary>
    internal class ActionScope
    {
        private UpdateSession updateSession;
        /// <summary>
        /// Lazily created list, with at most one entry per rowset and origin; MergeChange keeps it
        /// that way.
        /// </summary>
        private System.Collections.ArrayList pendingChanges;
        private System.Collections.ArrayList subscribers;
        private ExecutionModeKind mode;
        private DataAction ownerAction;
        private ActionScope parentScope;
        private DataAction firstAction;
        private DataAction lastAction;
        private DataAction cursor;

        internal ActionScope(UpdateSession updateSession, DataAction ownerAction, ActionScope parentScope)
        {
            this.updateSession = updateSession;
            this.ownerAction = ownerAction;
            this.parentScope = parentScope;
        }

        /// <summary>
        /// Appending links after lastAction, so the action runs after everything already queued in
        /// this scope.
        /// </summary>
        internal void AppendAction(DataAction action)
        {
            this.LinkAction(lastAction, action);
        }

        /// <summary>
        /// Splices action in right after previous, or makes it the head when previous is null.
        /// SetScope must run before previous.SetNext, because it copies previous's old successor
        /// into action. For example, in A→B, linking X after A gives A→X→B with lastAction still B,
        /// while linking Y after B makes Y the new lastAction.
        /// </summary>
        internal void LinkAction(DataAction previous, DataAction action)
        {
            action.SetScope(previous, this);
            if (previous != null)
            {
                previous.SetNext(action);
            }
            // In an empty scope the new action is also the cursor, so InnermostScope has something
            // to follow.
            if (firstAction == null)
            {
                cursor = action;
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
        /// Walks the list from firstAction by NextAction. Actions linked after the cursor during
        /// the walk therefore run in the same pass. A child or nested scope only forwards its
        /// notifications to the enclosing scope. The root scope also commits the session's recorded
        /// field edits as a batch, raises all notifications, and runs any actions appended while
        /// notifying.
        /// </summary>
        internal void RunActions()
        {
            DataAction last = null;
            cursor = firstAction;
            while (cursor != null)
            {
                last = cursor;
                cursor.Process();
                cursor = cursor.NextAction;
            }
            // A child scope reports to the scope holding its owner action, and a nested scope
            // reports to its parent. Only the root has no outer scope.
            ActionScope outer = (ownerAction != null) ? ownerAction.Scope : parentScope;
            if (outer != null)
            {
                if (this.pendingChanges != null)
                {
                    for (int index = 0; index < this.pendingChanges.Count; index++)
                    {
                        PendingChange change = (PendingChange)this.pendingChanges[index];
                        // QueueChange merges each forwarded entry into the outer scope, so
                        // notifications bubble up level by level and are raised only once the root
                        // flushes.
                        outer.QueueChange(change);
                    }
                    return;
                }
            }
            else
            {
                if (updateSession.PendingChanges != null)
                {
                    // While the rowset session reports a change in progress, the edits are handed
                    // to AddPendingAction instead of being committed here.
                    if (updateSession.Session.ChangeInProgress)
                    {
                        updateSession.Session.AddPendingAction(updateSession.PendingChanges);
                    }
                    else
                    {
                        BatchAction batch = new BatchAction(updateSession.Session, updateSession.PendingChanges, ChangeReason.Request);
                        // Clearing before the batch runs matters, because edits made by the
                        // batch's own actions have the batch as root and go to DeferChange rather
                        // than back into this map.
                        updateSession.PendingChanges = null;
                        this.AppendAction(batch);
                        // The batch was appended after the last processed action, so walking from
                        // it processes only the batch and whatever it links in.
                        cursor = batch;
                        while (cursor != null)
                        {
                            last = cursor;
                            cursor.Process();
                            cursor = cursor.NextAction;
                        }
                    }
                }
                // Flushing can make handlers dispatch further actions in a deferred mode; those
                // are appended to the root list after the last processed action, which the check
                // below detects.
                this.FlushNotifications();
                if (last.NextAction != null)
                {
                    // The queued entries were already raised by the flush above. Clearing them and
                    // the subscriber list keeps the second flush from repeating them.
                    if (this.pendingChanges != null)
                    {
                        this.pendingChanges.Clear();
                    }
                    if (this.subscribers != null)
                    {
                        this.subscribers.Clear();
                    }
                    cursor = last.NextAction;
                    while (cursor != null)
                    {
                        cursor.Process();
                        cursor = cursor.NextAction;
                    }
                    this.FlushNotifications();
                }
            }
        }

        /// <summary>
        /// Merges with full origin matching. The result tells whether the queue grew or an entry
        /// was widened.
        /// </summary>
        internal bool QueueChange(PendingChange change)
        {
            return this.MergeChange(change, false);
        }

        /// <summary>
        /// Keeps at most one entry per rowset with a matching origin, or per rowset alone when
        /// ignoreOrigin is set, by widening the existing entry. Two ItemChanged entries for
        /// different items become one rowset-wide ItemChanged. Other conflicting pairs become
        /// Reset. Returns false only when the existing entry already covers the new change.
        /// </summary>
        internal bool MergeChange(PendingChange change, bool ignoreOrigin)
        {
            if (this.pendingChanges == null)
            {
                this.pendingChanges = new System.Collections.ArrayList();
            }
            // Allows a single repeated ItemAdded per call to be kept as a separate entry when the
            // session asks for add-new notifications twice.
            int addedTwice = 0;
            for (int index = 0; index < this.pendingChanges.Count; index++)
            {
                PendingChange existing = (PendingChange)this.pendingChanges[index];
                if (existing.Rowset == change.Rowset)
                {
                    if (ignoreOrigin || (existing.OldRowset == change.OldRowset && existing.OldItem == change.OldItem && existing.OldState == change.OldState && existing.Listener == change.Listener))
                    {
                        bool changed = false;
                        if ((existing.ChangeType == change.ChangeType) && (change.ChangeType == ListChangedType.ItemChanged))
                        {
                            // A Direct origin wins over any other origin, and reports a change
                            // only when it actually upgrades the entry.
                            if (change.Kind == ChangeOrigin.Direct)
                            {
                                if (existing.Kind != ChangeOrigin.Direct)
                                {
                                    changed = true;
                                }
                                existing.Kind = ChangeOrigin.Direct;
                            }
                            // Example: ItemChanged for row 3 is queued and ItemChanged for row 8
                            // arrives. The entry becomes a rowset-wide ItemChanged (Item null,
                            // Direct, origin cleared), and changed is true. If the entry was
                            // already rowset-wide, no change is reported from this step.
                            if (existing.Item != change.Item)
                            {
                                if (existing.Item != null)
                                {
                                    changed = true;
                                }
                                existing.Item = null;
                                existing.Kind = ChangeOrigin.Direct;
                                existing.OldRowset = null;
                                existing.OldItem = null;
                                existing.OldState = null;
                                existing.Listener = null;
                            }
                        }
                        else
                        {
                            // With NotifyAddNewTwice set, the first repeat of the same ItemAdded
                            // skips past the matching entry. If no later entry matches, it is
                            // appended, so the add is announced twice.
                            if ((existing.ChangeType == change.ChangeType) && (change.ChangeType == ListChangedType.ItemAdded) && (existing.Item == change.Item) && (existing.Kind == change.Kind) && (addedTwice == 0) && ((updateSession.Session.NotificationMode & ListChangedFlags.NotifyAddNewTwice) != 0))
                            {
                                addedTwice++;
                                continue;
                            }
                            // A repeated ItemChanged or ItemDeleted for the same item and origin
                            // leaves the existing entry as it is. Any other combination is widened
                            // to a Reset for the whole rowset.
                            if ((change.ChangeType != ListChangedType.ItemChanged && change.ChangeType != ListChangedType.ItemDeleted) || existing.ChangeType != change.ChangeType || existing.Item != change.Item || existing.Kind != change.Kind)
                            {
                                // The result is false only when the entry was already a Direct
                                // Reset, since widening it again changes nothing.
                                changed = (existing.ChangeType != ListChangedType.Reset) || (existing.Kind != ChangeOrigin.Direct);
                                existing.ChangeType = ListChangedType.Reset;
                                existing.Item = null;
                                existing.Kind = ChangeOrigin.Direct;
                                existing.OldRowset = null;
                                existing.OldItem = null;
                                existing.OldState = null;
                                existing.Listener = null;
                            }
                        }
                        return changed;
                    }
                }
            }
            // No entry for this rowset and origin exists yet, so the change is queued as given and
            // counts as new.
            this.pendingChanges.Add(change);
            return true;
        }

        /// <summary>
        /// Each derived view is stored once, however often it subscribes, and is refreshed once per
        /// flush.
        /// </summary>
        internal void AddSubscriber(DerivedView view)
        {
            if (this.subscribers == null)
            {
                this.subscribers = new System.Collections.ArrayList();
            }
            if (this.subscribers.IndexOf(view) == -1)
            {
                this.subscribers.Add(view);
            }
        }

        /// <summary>
        /// Raises everything queued in this scope. First it spreads each change to referencing
        /// rowsets and linked bindings until a full pass adds nothing. It then collapses the queue
        /// to one entry per rowset and raises those. It does nothing while the session suppresses
        /// notifications, which leaves the queue in place.
        /// </summary>
        internal void FlushNotifications()
        {
            if (updateSession.Session.SuppressNotifications)
            {
                return;
            }
            if (this.pendingChanges != null)
            {
                bool added = true;
                while (added)
                {
                    added = false;
                    for (int index = 0; index < this.pendingChanges.Count; index++)
                    {
                        PendingChange change = (PendingChange)this.pendingChanges[index];
                        // Setting Kind to None marks the entry as propagated; a later merge that
                        // restores Direct makes it eligible again.
                        if (change.Kind != ChangeOrigin.None)
                        {
                            change.Kind = ChangeOrigin.None;
                            PendingChange derived;
                            foreach (RowsetBase referencing in change.Rowset.GetReferencingRowsets())
                            {
                                // Every rowset that references a changed rowset gets a
                                // rowset-wide, Direct ItemChanged.
                                PendingChange referencingChange = new PendingChange(referencing, null, ChangeOrigin.Direct, ListChangedType.ItemChanged, null, null, null, null);
                                if (this.QueueChange(referencingChange))
                                {
                                    added = true;
                                }
                            }
                            // Only changes other than adds and deletes are offered to the row
                            // bindings, each of which may derive a further change or return null.
                            if ((change.ChangeType != ListChangedType.ItemDeleted) && (change.ChangeType != ListChangedType.ItemAdded))
                            {
                                foreach (RowBinding link in change.Rowset.GetLinks())
                                {
                                    derived = link.CreateChangeArgs(change);
                                    if (derived != null && this.QueueChange(derived))
                                    {
                                        added = true;
                                    }
                                }
                            }
                            // The scan restarts from the start after any growth, because
                            // QueueChange may have widened entries earlier in the list.
                            if (added)
                            {
                                break;
                            }
                        }
                    }
                }
                // The queue is swapped for a fresh list so the MergeChange calls below fill it.
                // Ignoring origin folds every entry for one rowset together; for example,
                // ItemAdded and ItemChanged on the same rowset end up as a single Reset.
                System.Collections.ArrayList queued = this.pendingChanges;
                this.pendingChanges = new System.Collections.ArrayList();
                for (int index = 0; index < queued.Count; index++)
                {
                    PendingChange change = (PendingChange)queued[index];
                    this.MergeChange(change, true);
                }
                for (int index = 0; index < this.pendingChanges.Count; index++)
                {
                    PendingChange change = (PendingChange)this.pendingChanges[index];
                    // -1 is passed as the row number for rowset-wide entries such as Reset or
                    // widened ItemChanged.
                    int rowNo = (change.Item == null) ? -1 : change.Item.RowNo;
                    change.Rowset.NotifyChange(change.ChangeType, rowNo, ChangeOrigin.None, null, null, null, null, false);
                }
            }
            if (this.subscribers != null)
            {
                // Derived views are refreshed after all rowset notifications have been raised.
                foreach (DerivedView view in this.subscribers)
                {
                    view.Refresh(false);
                }
            }
        }

        internal ActionScope ParentScope
        {
            get { return this.parentScope; }
        }

        internal ExecutionModeKind Mode
        {
            get { return this.mode; }
            set { this.mode = value; }
        }

        internal DataAction Cursor
        {
            get { return this.cursor; }
            set { this.cursor = value; }
        }

        /// <summary>
        /// Follows the cursor into its child scope recursively. The cursor must be non-null: it is
        /// set while actions run and by UpdateSession's constructor, but RunActions leaves it null
        /// when its walk ends.
        /// </summary>
        internal ActionScope InnermostScope
        {
            get
            {
                if (this.cursor.ChildScope != null)
                {
                    return this.cursor.ChildScope.InnermostScope;
                }
                return this;
            }
        }
    }

    /// <summary>
    /// Base of the action tree. Dispatch places an action into the active session. Process then
    /// runs Prepare once, which may attach child actions, and afterwards either runs the child
    /// scope between PreChildren and PostChildren or calls Perform. CreateChild is the factory used
    /// by AddChildAction, and returns null when no child applies.
    /// </summary>
    internal abstract class DataAction
    {
        protected C1.Data.InternalImpl.RowsetSession Session;
        /// <summary>
        /// Assigned by Dispatch, or by AttachChild for child actions, before the action can record
        /// field changes.
        /// </summary>
        protected UpdateSession ActiveChangeSession;
        protected RowsetBase TargetRowset;
        /// <summary>
        /// The following action in the owning scope's list; RunActions walks these links.
        /// </summary>
        protected DataAction NextSibling;
        /// <summary>
        /// SetScope stores the preceding action in the list here, not an owning action.
        /// </summary>
        protected DataAction ParentAction;
        protected ActionScope OwnerScope;
        protected ActionScope Children;
        protected ChangeReason ActionKind = ChangeReason.Request;
        /// <summary>
        /// Points to this action for a dispatched action. AttachChild overwrites it with the
        /// parent's root, so a whole tree shares one root, as FieldChangeAction relies on for its
        /// value.
        /// </summary>
        protected DataAction Root;
        protected bool Active;
        /// <summary>
        /// Registered and Prepared let a parent that already set up a child skip that child's
        /// Prepare and AttachReferences steps.
        /// </summary>
        protected bool Registered;
        protected bool Prepared;

        internal abstract DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind);

        internal DataAction(C1.Data.InternalImpl.RowsetSession session, RowsetBase rowset, ChangeReason kind)
        {
            this.Session = session;
            this.TargetRowset = rowset;
            this.ActionKind = kind;
            this.Root = this;
            this.Active = true;
        }

        /// <summary>
        /// Because useCurrentMode is true, the Nested argument is replaced by the current scope's
        /// mode whenever a session is active.
        /// </summary>
        internal void Execute()
        {
            this.Dispatch(true, ExecutionModeKind.Nested);
        }
        
        /// <summary>
        /// The whole body runs under the session lock. With no active session, this action becomes
        /// the root of a new one and everything runs before the call returns. Otherwise only Nested
        /// runs at once. AfterCurrent links the action right after the innermost cursor, and
        /// Deferred appends it to the current scope. The Root variants do the same but start from
        /// the root scope, ignoring nested scopes. A mode outside these five does nothing.
        /// </summary>
        internal void Dispatch(bool useCurrentMode, ExecutionModeKind mode)
        {
            this.Session.LockSession();
            try
            {
                this.ActiveChangeSession = this.Session.GetCurrentScope();
                if (this.ActiveChangeSession == null)
                {
                    this.ActiveChangeSession = new UpdateSession(this);
                    try
                    {
                        this.ActiveChangeSession.CurrentScope.RunActions();
                    }
                    finally
                    {
                        // The session is unregistered even if an action throws, so the next
                        // dispatch starts a fresh root.
                        this.Session.UnregisterScope(this.ActiveChangeSession);
                    }
                }
                else
                {
                    if (useCurrentMode)
                    {
                        mode = this.ActiveChangeSession.CurrentMode;
                    }
                    switch (mode)
                    {
                        case ExecutionModeKind.Nested:
                            {
                                this.ActiveChangeSession.ExecuteAction(this);
                                break;
                            }
                        case ExecutionModeKind.AfterCurrent:
                            {
                                this.ActiveChangeSession.InnermostScope.LinkAction(this.ActiveChangeSession.InnermostScope.Cursor, this);
                                break;
                            }
                        case ExecutionModeKind.Deferred:
                            {
                                this.ActiveChangeSession.CurrentScope.AppendAction(this);
                                break;
                            }
                        case ExecutionModeKind.RootAfterCurrent:
                            {
                                this.ActiveChangeSession.RootScope.InnermostScope.LinkAction(this.ActiveChangeSession.RootScope.InnermostScope.Cursor, this);
                                break;
                            }
                        case ExecutionModeKind.RootDeferred:
                            {
                                this.ActiveChangeSession.RootScope.AppendAction(this);
                                break;
                            }
                    }
                }
            }
            finally
            {
                this.Session.UnlockSession();
            }
        }

        /// <summary>
        /// Preparation and reference attachment happen at most once per action. An action whose
        /// Prepare attached children becomes a composite: it never calls Perform and instead runs
        /// its child scope.
        /// </summary>
        internal virtual void Process()
        {
            if (this.Children == null)
            {
                if (!this.Prepared)
                {
                    this.Prepare();
                }
                this.Prepared = true;
                // Only leaf actions that target a rowset attach references. Registered is set
                // afterwards regardless, so the check is not repeated.
                if (this.Children == null && this.TargetRowset != null && !this.Registered)
                {
                    this.TargetRowset.AttachReferences(this);
                }
                this.Registered = true;
            }
            if (this.Children != null)
            {
                this.PreChildren();
                this.Children.RunActions();
                this.PostChildren();
            }
            else
            {
                this.Perform();
            }
        }

        /// <summary>
        /// Leaf work; the default does nothing.
        /// </summary>
        internal virtual void Perform()
        {
        }

        /// <summary>
        /// Called just before the child scope runs; the default does nothing.
        /// </summary>
        internal virtual void PreChildren()
        {
        }

        /// <summary>
        /// Called after the child scope has finished; BatchAction uses it to start a follow-up
        /// batch.
        /// </summary>
        internal virtual void PostChildren()
        {
        }

        /// <summary>
        /// Builds child actions; the default adds none, so the action stays a leaf.
        /// </summary>
        internal virtual void Prepare()
        {
        }

        internal virtual int ItemCount
        {
            get { return 0; }
        }

        internal virtual EntityItem GetDescriptor(int index)
        {
            return null;
        }

        internal virtual bool Accepts(RowBinding binding)
        {
            return false;
        }

        /// <summary>
        /// Returns null and attaches nothing when CreateChild declines or yields an inactive
        /// action.
        /// </summary>
        internal DataAction AddChildAction(RowsetBase rowset, DataItem item, int index, ChangeReason kind, bool registered, bool prepared)
        {
            DataAction child = this.CreateChild(rowset, item, index, kind);
            if (child == null || !child.IsActive)
            {
                return null;
            }
            this.AttachChild(child, registered, prepared);
            return child;
        }

        /// <summary>
        /// The child shares this action's session and root. Its scope has this action as owner, so
        /// the child scope's notifications are forwarded to the scope holding this action.
        /// </summary>
        internal void AttachChild(DataAction child, bool registered, bool prepared)
        {
            child.ChangeSession = this.ActiveChangeSession;
            child.RootAction = this.Root;
            child.IsRegistered = registered;
            child.IsPrepared = prepared;
            if (this.Children == null)
            {
                this.Children = new ActionScope(this.ActiveChangeSession, this, null);
            }
            this.Children.AppendAction(child);
        }

        /// <summary>
        /// Queues into the scope this action was linked into; calling it before the action is
        /// linked fails because OwnerScope is still null.
        /// </summary>
        internal void RecordChange(RowsetBase rowset, DataItem item, ChangeOrigin kind, ListChangedType changeType, RowsetBase oldRowset, DataItem oldItem, EntityItem oldState, RowBinding listener)
        {
            this.OwnerScope.QueueChange(new PendingChange(rowset, item, kind, changeType, oldRowset, oldItem, oldState, listener));
        }

        /// <summary>
        /// Must be called before previous.SetNext(this), because it copies previous's current
        /// successor.
        /// </summary>
        internal void SetScope(DataAction previous, ActionScope scope)
        {
            OwnerScope = scope;
            ParentAction = previous;
            if (previous != null)
            {
                NextSibling = previous.NextAction;
            }
        }

        internal void SetNext(DataAction next)
        {
            NextSibling = next;
        }

        internal UpdateSession ChangeSession
        {
            get { return ActiveChangeSession; }
            set { ActiveChangeSession = value; }
        }

        internal ActionScope Scope
        {
            get { return OwnerScope; }
        }

        internal ActionScope ChildScope
        {
            get { return Children; }
        }

        internal C1.Data.InternalImpl.RowsetSession RowsetSession
        {
            get { return Session; }
        }

        internal RowsetBase Rowset
        {
            get { return TargetRowset; }
        }

        internal DataAction NextAction
        {
            get { return NextSibling; }
        }

        internal DataAction RootAction
        {
            get { return Root; }
            set { Root = value; }
        }

        internal bool IsRegistered
        {
            get { return Registered; }
            set { Registered = value; }
        }

        internal bool IsPrepared
        {
            get { return Prepared; }
            set { Prepared = value; }
        }

        internal bool IsActive
        {
            get { return Active; }
        }
    }

    /// <summary>
    /// An action on a single DataItem, with its session and rowset taken from the item. The
    /// rowset-only constructor leaves Target null, so the detach check never skips such actions.
    /// </summary>
    internal abstract class DataItemAction : DataAction
    {
        protected DataItem Target;

        internal DataItemAction(DataItem item, ChangeReason kind) : base(item.Rowset.GetSession(), item.Rowset, kind)
        {
            this.Target = item;
        }

        internal DataItemAction(RowsetBase rowset, ChangeReason kind) : base(rowset.GetSession(), rowset, kind)
        {
        }

        internal override void Process()
        {
            // A target item that has been detached is skipped entirely while SkipWhenDetached is
            // true, which is the default.
            if (this.Target != null && this.Target.Detached && this.SkipWhenDetached)
            {
                return;
            }
            base.Process();
        }

        internal DataItem Item
        {
            get { return this.Target; }
        }

        internal virtual bool SkipWhenDetached
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Adds an integer index that is used as a position in the rowset's column list. -1 means no
    /// column, and then ItemCount is 0.
    /// </summary>
    internal abstract class IndexedItemAction : DataItemAction
    {
        protected int RowIndex;

        internal IndexedItemAction(DataItem item, int index, ChangeReason kind) : base(item, kind)
        {
            this.RowIndex = index;
        }

        internal IndexedItemAction(RowsetBase rowset, int index, ChangeReason kind) : base(rowset, kind)
        {
            this.RowIndex = index;
        }

        internal override int ItemCount
        {
            get
            {
                if (this.RowIndex != -1)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// The index argument is not consulted; the single descriptor is the column at RowIndex.
        /// </summary>
        internal override EntityItem GetDescriptor(int index)
        {
            return this.TargetRowset.GetColumnList().GetItem(this.RowIndex);
        }

        internal int Index
        {
            get { return this.RowIndex; }
        }
    }

    /// <summary>
    /// Changes one field of one item. The Request action captures the old value and builds its
    /// children: a modification request if needed, one CommitValueAction per field-level and
    /// rowset-level checker, then Validate, Apply and Commit children that run in that order. All
    /// children share the proposed value held by the root.
    /// </summary>
    internal class FieldChangeAction : IndexedItemAction
    {
        protected object Original;
        protected object Proposed;

        internal FieldChangeAction(DataItem item, int index, object newValue, ChangeReason kind) : base(item, index, kind)
        {
            this.Proposed = newValue;
            // Only the Request action reads the current value. Children are built with a null
            // value and use the root's NewValue and OriginalValue instead.
            if (kind == ChangeReason.Request)
            {
                this.Original = item.GetValueInternal(index, false, DataRowVersionEnum.Current, false);
            }
        }

        internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
        {
            if (item == null)
            {
                return null;
            }
            return new FieldChangeAction(item, index, null, kind);
        }

        /// <summary>
        /// Only the Request action builds children. The Validate, Apply and Commit children are
        /// attached as already prepared, so they stay leaves and run Perform.
        /// </summary>
        internal override void Prepare()
        {
            if (this.ActionKind != ChangeReason.Request)
            {
                return;
            }
            // The request operation is attached unprepared and unregistered, so it goes through
            // its own setup when it runs first.
            if (!this.Target.ModificationMode)
            {
                RequestModificationOperation request = new RequestModificationOperation(this.Target, ChangeReason.Request);
                this.AttachChild(request, false, false);
            }
            EntityItem descriptor = this.Descriptor;
            if (descriptor.GetFieldChecker() != null)
            {
                foreach (ConstraintChecker checker in descriptor.GetFieldChecker().GetItemList())
                {
                    CommitValueAction check = new CommitValueAction(this.Target, checker, ChangeReason.Validate);
                    this.AttachChild(check, true, true);
                }
            }
            if (this.Target.Rowset.GetFieldChecker() != null)
            {
                foreach (ConstraintChecker checker in this.Target.Rowset.GetFieldChecker().GetItemList())
                {
                    CommitValueAction check = new CommitValueAction(this.Target, checker, ChangeReason.Validate);
                    this.AttachChild(check, true, true);
                }
            }
            // The three children run in the order attached, so validation can rewrite the value
            // before Apply writes it and Commit reports it.
            this.AddChildAction(this.TargetRowset, this.Target, this.RowIndex, ChangeReason.Validate, true, true);
            this.AddChildAction(this.TargetRowset, this.Target, this.RowIndex, ChangeReason.Apply, true, true);
            this.AddChildAction(this.TargetRowset, this.Target, this.RowIndex, ChangeReason.Commit, true, true);
        }

        internal override void Perform()
        {
            // The root holds the shared value. For example, if the Validate handler rewrites 5 to
            // 10, Apply writes 10 and Commit reports 10 against the original value.
            FieldChangeAction root = (FieldChangeAction)this.RootAction;
            object value = root.NewValue;
            switch (this.ActionKind)
            {
                default:
                    {
                        return;
                    }
                case ChangeReason.Validate:
                    {
                        try
                        {
                            this.Target.OnPreFieldChanged(this.RowIndex, ref value);
                        }
                        catch (System.Exception ex)
                        {
                            // Any failure from the pre-change handler is rethrown as a
                            // DataActionCanceledException that names the table and field, and that
                            // exception stops the children that follow.
                            throw DataActionCanceledException.Create(this.TargetRowset.GetExtendedTable(), this.Descriptor.GetDataField(), ex);
                        }
                        root.NewValue = value;
                        return;
                    }
                case ChangeReason.Apply:
                    {
                        EntityItem descriptor = this.Descriptor;
                        descriptor.SetValue(this.Target.RowNo, value, this.Target.Rowset, this.Target, descriptor, true);
                        // Recording the edit lets it be committed afterwards, either by the
                        // session-level batch or through the owning batch's DeferChange.
                        this.ActiveChangeSession.RecordFieldChange(this, this.Target, descriptor);
                        return;
                    }
                case ChangeReason.Commit:
                    {
                        // The field is marked modified before the post-change handler sees the new
                        // and original values.
                        this.Target.TrackModifiedField(this.RowIndex);
                        this.Target.OnPostFieldChanged(this.RowIndex, value, root.OriginalValue);
                        return;
                    }
            }
        }

        internal object OriginalValue
        {
            get { return this.Original; }
        }

        internal object NewValue
        {
            get { return this.Proposed; }
            set { this.Proposed = value; }
        }

        internal EntityItem Descriptor
        {
            get { return this.Target.Rowset.GetColumnList().GetItem(this.RowIndex); }
        }
    }

    /// <summary>
    /// Validates the target row with a single ConstraintChecker during the Validate stage. It never
    /// has children, and rows of detached items are not checked.
    /// </summary>
    internal class CommitValueAction : DataItemAction
    {
        private ConstraintChecker checker;

        internal CommitValueAction(DataItem item, ConstraintChecker checker, ChangeReason kind) : base(item, kind)
        {
            this.checker = checker;
        }

        internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
        {
            return null;
        }

        internal override void Perform()
        {
            if (this.ActionKind != ChangeReason.Validate)
            {
                return;
            }
            if (!this.Target.Detached)
            {
                this.checker.ValidateRow(this.Target.RowNo);
            }
        }
    }

    /// <summary>
    /// One item together with the distinct field descriptors changed on it, kept in the order they
    /// were first added; duplicates are detected with ArrayList.IndexOf.
    /// </summary>
    internal class ItemChangeEntry
    {
        internal DataItem Item;
        private System.Collections.ArrayList descriptors = new System.Collections.ArrayList();

        internal ItemChangeEntry()
        {
        }

        internal ItemChangeEntry(DataItem item)
        {
            this.Item = item;
        }

        internal int Count
        {
            get { return this.descriptors.Count; }
        }

        internal EntityItem GetDescriptor(int index)
        {
            return (EntityItem)this.descriptors[index];
        }

        internal bool Contains(EntityItem descriptor)
        {
            return !(this.descriptors.IndexOf(descriptor) == -1);
        }

        internal void Add(EntityItem descriptor)
        {
            if (this.descriptors.IndexOf(descriptor) == -1)
            {
                this.descriptors.Add(descriptor);
            }
        }
    }

    /// <summary>
    /// An ordered set of per-item entries, with items compared by ==. Adding the same item again
    /// extends its existing entry rather than creating a second one.
    /// </summary>
    internal class ChangeMap
    {
        private System.Collections.ArrayList entries = new System.Collections.ArrayList();

        internal ChangeMap()
        {
        }

        /// <summary>
        /// Builds new entries, so later Adds on either map leave the other untouched.
        /// </summary>
        internal ChangeMap(ChangeMap source)
        {
            for (int index = 0; index < source.Count; index++)
            {
                ItemChangeEntry sourceEntry = source.GetEntry(index);
                ItemChangeEntry copy = new ItemChangeEntry(sourceEntry.Item);
                this.entries.Add(copy);
                for (int field = 0; field < sourceEntry.Count; field++)
                {
                    copy.Add(sourceEntry.GetDescriptor(field));
                }
            }
        }

        internal int Count
        {
            get { return this.entries.Count; }
        }

        internal ItemChangeEntry GetEntry(int index)
        {
            return (ItemChangeEntry)this.entries[index];
        }

        internal bool Contains(DataItem item, EntityItem descriptor)
        {
            foreach (ItemChangeEntry entry in this.entries)
            {
                if (entry.Item == item)
                {
                    // A null descriptor asks whether the item has any entry at all.
                    if (descriptor == null)
                    {
                        return true;
                    }
                    return entry.Contains(descriptor);
                }
            }
            return false;
        }

        internal void Add(DataItem item, EntityItem descriptor)
        {
            foreach (ItemChangeEntry entry in this.entries)
            {
                if (entry.Item == item)
                {
                    entry.Add(descriptor);
                    return;
                }
            }
            ItemChangeEntry added = new ItemChangeEntry(item);
            added.Add(descriptor);
            this.entries.Add(added);
        }

        /// <summary>
        /// Adds each item and field pair through Add, so entries already present are extended;
        /// source entries with no descriptors add nothing.
        /// </summary>
        internal void Merge(ChangeMap other)
        {
            for (int index = 0; index < other.Count; index++)
            {
                ItemChangeEntry entry = other.GetEntry(index);
                for (int field = 0; field < entry.Count; field++)
                {
                    this.Add(entry.Item, entry.GetDescriptor(field));
                }
            }
        }

        internal void Clear()
        {
            this.entries.Clear();
        }
    }

    /// <summary>
    /// Commits a set of edited items. Changes is a private copy of the recorded edits. Handled
    /// lists items for which a commit child was created. Deferred gathers edits made during the
    /// batch that it does not already cover, and PostChildren dispatches them as a follow-up batch.
    /// </summary>
    internal class BatchAction : DataAction
    {
        internal ChangeMap Changes;
        internal ChangeMap Deferred;
        internal System.Collections.ArrayList Handled;

        internal BatchAction(C1.Data.InternalImpl.RowsetSession session, ChangeMap changes, ChangeReason kind) : base(session, null, kind)
        {
            this.Changes = new ChangeMap(changes);
        }

        /// <summary>
        /// Adds a ForceEditOperation for each attached item, then a Commit child per attached item
        /// through CreateChild. Modified-field marks are cleared on every item, detached ones
        /// included, while preparing, which is before any child has run.
        /// </summary>
        internal override void Prepare()
        {
            for (int index = 0; index < this.Changes.Count; index++)
            {
                ItemChangeEntry entry = this.Changes.GetEntry(index);
                DataItem item = entry.Item;
                if (!item.Detached)
                {
                    ForceEditOperation forceEdit = new ForceEditOperation(entry, ChangeReason.Commit);
                    this.AttachChild(forceEdit, false, false);
                }
            }
            for (int index = 0; index < this.Changes.Count; index++)
            {
                DataItem item = this.Changes.GetEntry(index).Item;
                if (!item.Detached)
                {
                    // -1 is passed as the index, and the child built for it is an
                    // ItemChangesAction over the item's entry.
                    this.AddChildAction(item.Rowset, item, -1, ChangeReason.Commit, false, false);
                }
            }
            for (int index = 0; index < this.Changes.Count; index++)
            {
                DataItem item = this.Changes.GetEntry(index).Item;
                item.ResetModifiedFields();
            }
        }

        /// <summary>
        /// Returns an ItemChangesAction for the item's entry and records the item in Handled. Items
        /// not in the map get no child.
        /// </summary>
        internal override DataAction CreateChild(RowsetBase rowset, DataItem item, int index, ChangeReason kind)
        {
            for (int position = 0; position < this.Changes.Count; position++)
            {
                ItemChangeEntry entry = this.Changes.GetEntry(position);
                if (item == entry.Item)
                {
                    if (this.Handled == null)
                    {
                        this.Handled = new System.Collections.ArrayList();
                    }
                    this.Handled.Add(item);
                    return new ItemChangesAction(entry, kind);
                }
            }
            return null;
        }

        internal override void PostChildren()
        {
            if (this.Deferred != null)
            {
                // Dispatching with mode Deferred appends the follow-up batch to the current scope,
                // so it runs after the current actions rather than inside this call.
                BatchAction next = new BatchAction(this.ActiveChangeSession.Session, this.Deferred, ChangeReason.Request);
                next.Dispatch(false, ExecutionModeKind.Deferred);
            }
        }

        /// <summary>
        /// An edit already in Changes, or on an item whose commit child exists, needs nothing more.
        /// Any other edit waits in Deferred. For example, a field of item A changed by a handler
        /// while A's commit is pending is skipped, whereas a new field on an untouched item B is
        /// deferred.
        /// </summary>
        internal void DeferChange(DataItem item, EntityItem descriptor)
        {
            if (this.Changes.Contains(item, descriptor))
            {
                return;
            }
            if (this.Handled != null && this.Handled.IndexOf(item) != -1)
            {
                return;
            }
            if (this.Deferred == null)
            {
                this.Deferred = new ChangeMap();
            }
            this.Deferred.Add(item, descriptor);
        }
    }
}
