/*
 * Keeps a project's tasks in two orders at once: the visible list held by the base collection,
 * which bound controls see and which may be sorted, and _originalList, the order in which the
 * tasks were entered. Each task also stores NextID, the ID of the task after it in entry order.
 * InsertItem and RemoveItem splice that chain, and RelinkOriginalList rebuilds _originalList from
 * it after a batch load bracketed by BeginUpdate and EndUpdate. Inserting, replacing and removing
 * also maintain the outline tree through AdoptChild and RejectChild. Sorting installs a comparer
 * and, when the current order does not already match it, refills the visible list from
 * _originalList with _useDoActionIntercept set, so that refill leaves entry order, links and
 * outline alone. While Updating is true, the Raise helpers and OnListChanged raise nothing.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using C1.MisaVia;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// The TaskCollection class represents a collection of tasks.
    /// </summary>
	[ListBindable(true)]
    public partial class TaskCollection : BaseCollection<Task>, ITypedList, IBindingList, ICancelAddNew, IRaiseItemChangedEvents
    {
        /// <summary>
        /// Owning project; it supplies the View, the ProjectSummary root of the outline tree and
        /// the TaskModel reloaded by RemoveSort.
        /// </summary>
        private Project _project;
        /// <summary>
        /// Created on first use by ITypedList.GetItemProperties and reused after that.
        /// </summary>
        private TaskConverter converter;
        /// <summary>
        /// True only while ClearAndDispose runs Clear, so that ClearItems disposes each task it
        /// removes.
        /// </summary>
        private bool clearingAndDisposing;
        /// <summary>
        /// Tasks in entry order, independent of any sort. WriteTasks saves this order, and
        /// RemoveSort and RebuildSortedList refill the visible list from it.
        /// </summary>
        private List<Task> _originalList;
        /// <summary>
        /// When true, InsertItem, SetItem, RemoveItem and ClearItems change only the visible list
        /// and leave _originalList, outline links and NextID values untouched. It is set while the
        /// visible list is rebuilt from _originalList.
        /// </summary>
        private bool _useDoActionIntercept;
        /// <summary>
        /// Set by SuspendOutlineSupport. While it is set in sorted mode, InsertItem keeps the
        /// caller's index instead of moving the new task next to its entry-order predecessor.
        /// </summary>
        private bool _outlineSuspended;
        /// <summary>
        /// Active sort; null means the visible list is in entry order. IsSorted, SortDirection and
        /// SortProperty are derived from it.
        /// </summary>
        private IComparer<Task> _comparer;
        /// <summary>
        /// Task created by AddNew that is still pending; EndNew commits it and CancelNew removes
        /// it.
        /// </summary>
        private Task newTask;
        /// <summary>
        /// True between BeginUpdate and EndUpdate. During that span InsertItem keeps a loaded
        /// NextID and a positive OutlineParentID instead of recomputing them.
        /// </summary>
        private bool resetting;
        private bool allowNew;
        private bool allowRemove;
        /// <summary>
        /// While true, RaiseItemInserted, RaiseItemDeleted, RaiseItemChanged and OnListChanged
        /// raise nothing.
        /// </summary>
        private bool updating;
        /// <summary>
        /// When false, inserts, replacements and removals skip outline parent and child
        /// bookkeeping. ReadTasks turns it off during loading.
        /// </summary>
        private bool _outlineSupport = true;

        internal TaskCollection(Project project)
            : base(null)
        {
            _project = project;
            _originalList = new List<Task>();
        }

        #region irem changed event

        /// <summary>
        /// Occurs when a new task is added to the collection.
        /// </summary>
        internal event ItemEventHandler ItemInserted;

        /// <summary>
        /// Raises the <see cref="ItemInserted"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ItemEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnItemInserted(ItemEventArgs e)
        {
            if (ItemInserted != null)
                ItemInserted(this, e);
        }

        /// <summary>
        /// Raises ItemInserted and then a ListChanged ItemAdded at the same index. Nothing is
        /// raised while Updating is true, so batch refills produce no per-item notifications.
        /// </summary>
        private void RaiseItemInserted(int index, Task newItem)
        {
            if (Updating)
                return;
            ItemEventArgs ea = new ItemEventArgs(index, newItem);
            OnItemInserted(ea);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        /// <summary>
        /// Occurs when a task is deleted from the collection.
        /// </summary>
        internal event ItemEventHandler ItemDeleted;

        /// <summary>
        /// Raises the <see cref="ItemDeleted"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ItemEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnItemDeleted(ItemEventArgs e)
        {
            if (ItemDeleted != null)
                ItemDeleted(this, e);
        }

        /// <summary>
        /// Same pattern as RaiseItemInserted, but for ItemDeleted and a ListChanged ItemDeleted.
        /// </summary>
        private void RaiseItemDeleted(int index, Task oldItem)
        {
            if (Updating)
                return;
            ItemEventArgs ea = new ItemEventArgs(index, oldItem);
            OnItemDeleted(ea);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        /// <summary>
        /// Occurs when a task in the collection is replaced by another one.
        /// </summary>
        internal event ItemEventHandler ItemChanged;

        /// <summary>
        /// Raises the <see cref="ItemChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ItemEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnItemChanged(ItemEventArgs e)
        {
            if (ItemChanged != null)
                ItemChanged(this, e);
        }

        /// <summary>
        /// Raises only ItemChanged. No ListChanged is sent here, so SetItem produces no per-row
        /// list notification.
        /// </summary>
        private void RaiseItemChanged(int index, Task oldItem, Task newItem)
        {
            if (Updating)
                return;
            ItemEventArgs ea = new ItemEventArgs(index, oldItem, newItem);
            OnItemChanged(ea);
        }

        #endregion

        /// <summary>
        /// Gets a number of non-empty tasks (i.e placeholders are excluded).
        /// </summary>
        public int NonEmptyTaskCount
        {
            // Counts only tasks whose Initialized flag is set, walking the visible list.
            get
            {
                int count = 0;
                foreach (Task task in this.Items)
                {
                    if (task.Initialized)
                        count++;
                }
                return count;
            }
        }

        #region properties

        internal bool Resetting
        {
            get { return resetting; }
            set { resetting = value; }
        }

        internal bool Updating
        {
            get { return updating; }
            set { updating = value; }
        }

        internal bool OutlineSupport
        {
            set { _outlineSupport = value; }
        }

        internal List<Task> OriginalList
        {
            get { return _originalList; }
        }

        internal IComparer<Task> CurrentComparer
        {
            get { return _comparer; }
        }

        /// <summary>
        /// Writes tasks in entry order from _originalList, not in the sorted visible order. An
        /// empty collection writes no element at all, not even the wrapper tag.
        /// </summary>
        internal void WriteTasks(XmlWriter writer, string tagName)
        {
            if (Count > 0)
            {
                writer.WriteStartElement(tagName);
                foreach (Task task in _originalList)
                {
                    task.WriteElement(writer, "task");
                }
                writer.WriteEndElement();
            }
        }

        internal void ReadTasks(XmlNode parentNode)
        {
            // The comparer is cleared first so the loaded tasks fill the visible list in file
            // order, and existing tasks are disposed before anything is added.
            _comparer = null;
            ClearAndDispose();
            // Outline support is off during the loop so each Add does not try to choose a parent
            // from a partly loaded list. Parents are assigned once, after every task is present.
            _outlineSupport = false;
            bool resetStyles = _project.View.ThemeApplied;
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "task")
                {
                    Task task = new Task();
                    ((BaseObject)task).LoadObject(node);
                    // When the view has a theme applied, each loaded task's own bar styles are
                    // discarded.
                    if (resetStyles)
                    {
                        task.BarStyles.Clear();
                    }
                    this.Add(task);
                }
            }
            _outlineSupport = true;
            // One pass assigns each initialized task to its OutlineParent, or to the project
            // summary, after loading.
            RecalculateOutlineLevelsAndCalculateChildren();
        }

        #endregion

        #region ITypedList implementation
        /// <summary>
        /// listAccessors is ignored. The cached converter is pointed at the current project on
        /// every call and describes every bound task the same way.
        /// </summary>
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            if (converter == null)
                converter = new TaskConverter();
            converter.SetProject(_project);
            return converter.GetProperties(null, null, new Attribute[0]);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return Localization.Strings.Design.Task;
        }
        #endregion

        #region Search

        /// <summary>
        /// Finds a task with specified id.
        /// </summary>
        /// <param name="id">Matching id value.</param>
        /// <returns>Matching task.</returns>
        public Task Search(int id)
        {
            // Linear scan of the visible list. It returns the first task with that ID, or null
            // when none matches.
            IList<Task> tasks = this.Items;
            for (int i = 0; i < tasks.Count; i++)
            {
                if (tasks[i].ID == id)
                    return tasks[i];
            }
            return null;
        }

        /// <summary>
        /// Finds a task with specified name.
        /// </summary>
        /// <param name="name">Matching name value.</param>
        /// <returns>Matching task.</returns>
        public Task Search(string name)
        {
            IList<Task> tasks = this.Items;
            for (int i = 0; i < tasks.Count; i++)
            {
                // Plain string equality, so the match is case-sensitive and a null name matches a
                // task whose Name is null.
                if (tasks[i].Name == name)
                    return tasks[i];
            }
            return null;
        }

        /// <summary>
        /// Finds an index of the task with specified id.
        /// </summary>
        /// <param name="id">Matching id value.</param>
        /// <returns>Index of matching task or -1 if a task is not found.</returns>
        public int IndexOf(int id)
        {
            // The index returned is the position in the visible, possibly sorted, list.
            // IndexInOriginal gives the entry-order position instead.
            IList<Task> tasks = this.Items;
            for (int i = 0; i < tasks.Count; i++)
            {
                if (tasks[i].ID == id)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Finds an index of the task with specified name.
        /// </summary>
        /// <param name="name">Matching name value.</param>
        /// <returns>Index of matching task or -1 if a task is not found.</returns>
        public int IndexOf(string name)
        {
            IList<Task> tasks = this.Items;
            for (int i = 0; i < tasks.Count; i++)
            {
                if (tasks[i].Name == name)
                    return i;
            }
            return -1;
        }
        #endregion

        #region Clear
        /// <summary>
        /// Removes all tasks from collection.
        /// </summary>
        public void Clear()
        {
            // The Reset notification lets bound controls reread the list. Like every ListChanged,
            // it is dropped while Updating is true.
            base.Clear();
            this.ResetBindings();
        }

        /// <summary>
        /// Removes all tasks from collection, disposing all of them.
        /// </summary>
        public void ClearAndDispose()
        {
            // An empty collection returns at once, so no Reset is raised. The finally block clears
            // the flag even if Clear throws, which keeps later plain clears from disposing tasks.
            if (this.Count > 0)
            {
                clearingAndDisposing = true;
                try
                {
                    this.Clear();
                }
                finally
                {
                    clearingAndDisposing = false;
                }
            }
        }

        #endregion

        #region Sort/RemoveSort

        /// <summary>
        /// Sorts tasks by specified property.
        /// </summary>
        /// <param name="prop">Sort property descriptor.</param>
        /// <param name="direction">Sort direction.</param>
        public void Sort(PropertyDescriptor prop, ListSortDirection direction)
        {
            // A descriptor for some other component type, or a null one, is ignored. The selection
            // is restored in finally even if rebuilding throws.
            if (prop != null && prop.ComponentType == typeof(Task))
            {
                RenvaLin view = _project.View;
                try
                {
                    view.SaveSelectionState();
                    _comparer = new TaskComparer(prop, direction);
                    RebuildSortedList();
                }
                finally
                {
                    view.RestoreSelectionState();
                }
            }
        }

        /// <summary>
        /// Removes the sort order for the tasks, restoring the order in which
        /// they were entered by user.
        /// </summary>
        public void RemoveSort()
        {
            // Restores entry order: the visible list is emptied and refilled from _originalList.
            // Because _useDoActionIntercept is set, neither ClearItems nor InsertItem touches
            // _originalList while it is being enumerated. The project's undo and redo history is
            // also cleared, because ClearItems always does that.
            RenvaLin view = _project.View;
            try
            {
                _comparer = null;
                view.SaveSelectionState();
                Updating = true;
                this.SuspendDataChanging();
                _useDoActionIntercept = true;

                this.Clear();
                foreach (Task task in _originalList)
                    this.Add(task);
                _project.TaskModel.Reload();
            }
            finally
            {
                Updating = false;
                this.ResumeDataChanging();
                _useDoActionIntercept = false;
                // ResetBindings runs after Updating is back to false; earlier its Reset
                // notification would be suppressed.
                this.ResetBindings();
                view.RestoreSelectionState();
            }
        }
        #endregion

        #region Insert

        /// <summary>
        /// Inserts an item to the list at the specified index.
        /// </summary>
        /// <param name="index">Index at which to insert.</param>
        /// <param name="newItem">Item to be inserted.</param>
        protected override void InsertItem(int index, Task newItem)
        {
            // check newItem
            SetupTask(newItem);
            // Outside an intercepted refill, this branch places newItem in entry order, gives it
            // an outline parent and splices it into the NextID chain before the visible insert.
            _project.View.Inserting = true;
            if (!_useDoActionIntercept)
            {
                Updating = true;
                this.SuspendDataChanging();
                // refItem is the visible task that the new one goes before, or null when
                // appending. In sorted mode its entry-order position n is looked up, and newItem
                // is placed just before it there.
                bool preventBreakingOutlineStructure = _comparer != null;
                int n = index;
                Task refItem = index >= 0 && index < this.Count ? this[index] : null;
                Task prevItem = null;
                int refID = 0;
                if (refItem != null)
                {
                    if (preventBreakingOutlineStructure && _originalList[index] != refItem)
                    {
                        n = _originalList.IndexOf(refItem);
                    }
                    refID = refItem.ID;
                    if (n > 0) prevItem = _originalList[n - 1];
                }
                else if (index > this.Count - 1)
                {
                    if (_originalList.Count > 0)
                        prevItem = _originalList[_originalList.Count - 1];
                    refID = -1;
                }
                _originalList.Insert(n, newItem);
                // In sorted mode the visible index is moved to just after the entry-order
                // predecessor. Example: visible [C,A,B], entry [A,B,C], insert X at 0. refItem C
                // gives n=2 and prevItem B, entry becomes [A,B,X,C], and index becomes
                // IndexOf(B)+1=3, so the visible list is [C,A,B,X].
                if (preventBreakingOutlineStructure && n > 0 && !_outlineSuspended)
                {
                    index = IndexOf(_originalList[n - 1]) + 1;
                }
                if (_outlineSupport && newItem.Initialized)
                {
                    // During a batch load, a task that already carries a positive parent ID keeps
                    // it. A parent missing from this collection, other than the project summary,
                    // is replaced by one derived from the preceding tasks.
                    if (!Resetting || (newItem.OutlineParentID <= 0))
                    {
                        Task outlineParent = newItem.OutlineParent;
                        if ((outlineParent == null || (outlineParent != _project.ProjectSummary && !_originalList.Contains(outlineParent))))
                            outlineParent = GetInsertionParent(n);
                        outlineParent.AdoptChild(newItem);
                        int childStart = n + 1;
                        Task fd = childStart < _originalList.Count ? _originalList[childStart] : null;
                        // A summary task takes the next initialized task in entry order as a
                        // child, so a summary inserted above a task becomes its parent.
                        if (newItem.Summary && fd != null && fd.Initialized)
                            newItem.AdoptChild(fd);
                    }
                }
                Updating = false;
                this.ResumeDataChanging();
                // Links prevItem to newItem and newItem to the task it was inserted before. During
                // a batch load a nonzero loaded NextID is kept; RelinkOriginalList rebuilds the
                // order from those values afterwards.
                if (!Resetting || newItem.NextID == 0)
                {
                    if (prevItem != null)
                        prevItem.NextID = newItem.ID;

                    newItem.NextID = refID;
                }
            }
            // Updating is false again here, so ItemInserted and ItemAdded are raised unless the
            // caller set Updating itself.
            base.InsertItem(index, newItem);
            RaiseItemInserted(index, newItem);
            newItem.PropertyChanged += new PropertyChangedEventHandler(OnTaskPropertyChanged);
            _project.View.Inserting = false;
        }


        /// <summary>
        /// Rebuilds _originalList by following NextID links. The head is a task whose ID no other
        /// task's NextID names, and the walk stops at a NextID that matches no task. Hashtable.Add
        /// throws ArgumentException if two tasks share an ID or a NextID.
        /// </summary>
        internal void RelinkOriginalList()
        {
            if (_originalList.Count == 0)
                return;

            Hashtable nextIDTable = new Hashtable();
            Hashtable taskIDTable = new Hashtable();

            foreach (Task task in _originalList)
            {
                nextIDTable.Add(task.NextID, task);
                taskIDTable.Add(task.ID, task);
            }

            Task first = null;
            int projectSummaryID = _project.ProjectSummary.ID;

            // If several tasks qualify as the head, the last one found wins. Outline parent IDs
            // that point at no task here are moved to the project summary.
            foreach (Task task in _originalList)
            {
                if (nextIDTable[task.ID] == null)
                    first = task;

                if (task.OutlineParentID > 0 && taskIDTable[task.OutlineParentID] == null)
                    task.OutlineParentID = projectSummaryID;
            }

            // Example: A(ID 1, Next 3), B(ID 3, Next -1), C(ID 2, Next 1). Nobody points at 2, so
            // C is the head, and the walk gives C, A, B. Only tasks reachable from the head end up
            // in the rebuilt list.
            List<Task> resorted = new List<Task>(_originalList.Count);

            do
            {
                resorted.Add(first);
                first = (Task)taskIDTable[first.NextID];

            } while (first != null);

            _originalList = resorted;
            // RemoveSort then refills the visible list in the rebuilt order and drops any
            // comparer.
            RemoveSort();
        }
        #endregion

        #region SetItem
        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">Index at which to replace.</param>
        /// <param name="newItem">The new element.</param>
        protected override void SetItem(int index, Task newItem)
        {
            // Replacing a task with the same instance does nothing: no events, and the task keeps
            // its project.
            Task oldItem = this[index];
            if (oldItem == newItem)
                return;

            // check the new item
            SetupTask(newItem);

            // The new task takes the old one's entry-order slot. It is looked up by instance when
            // sorted, and n == -1 leaves _originalList unchanged.
            if (!_useDoActionIntercept)
            {
                bool preventBreakingOutlineStructure = _comparer != null;

                Updating = true;
                this.SuspendDataChanging();
                int n = index;
                if (preventBreakingOutlineStructure)
                    n = _originalList.IndexOf(oldItem);
                if (n != -1)
                    _originalList[n] = newItem;
                if (_outlineSupport)
                {
                    // The replacement takes the old task's place under the same parent, or under
                    // the project summary. A summary's children are handed to the replacement.
                    Task outlineParent = oldItem.OutlineParent;
                    if (outlineParent == null)
                        outlineParent = _project.ProjectSummary;
                    outlineParent.RejectChild(oldItem);
                    outlineParent.AdoptChild(newItem);

                    if (oldItem.Summary)
                    {
                        for (int i = 0; i < oldItem.OutlineChildren.Count; i++)
                        {
                            newItem.AdoptChild(oldItem.OutlineChildren[i]);
                        }
                    }
                }
                Updating = false;
                this.ResumeDataChanging();
            }

            // The old task is detached from the project only after the visible list and the events
            // have moved to the new one. NextID values are not changed here.
            base.SetItem(index, newItem);
            RaiseItemChanged(index, oldItem, newItem);
            FinishTask(oldItem);
        }
        #endregion

        #region RemoveItem

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">Index of item to be removed.</param>
        protected override void RemoveItem(int index)
        {
            Task task = this[index];

            // remove from project
            if (!_useDoActionIntercept)
            {
                Updating = true;
                int n = _originalList.IndexOf(task);
                _originalList.Remove(task);
                int taskCount = _originalList.Count;
                OnTaskRemoved(task);
                Updating = false;
                // Splices the NextID chain by giving the removed task's NextID to the task before
                // it in entry order. Nothing is updated when the first task in entry order or the
                // last remaining task is removed.
                if (taskCount > 0 && n > 0)
                {
                    _originalList[n - 1].NextID = task.NextID;
                }
            }
            // Detaching with a new delegate instance works because delegates with the same target
            // and method compare equal.
            task.PropertyChanged -= new PropertyChangedEventHandler(OnTaskPropertyChanged);
            base.RemoveItem(index);
            RaiseItemDeleted(index, task);
            FinishTask(task);
        }
        #endregion

        #region ClearItems

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // An intercepted refill keeps _originalList, because the caller is about to re-add its
            // tasks from it.
            if (!_useDoActionIntercept)
            {
                _originalList.Clear();
            }
            // A snapshot lets tasks be processed after the list is empty. The base removal
            // bypasses this class's RemoveItem, so entry order and NextID are not spliced and no
            // ItemDeleted is raised per task.
            Task[] tasks = new Task[this.Count];
            this.Items.CopyTo(tasks, 0);
            while (this.Items.Count > 0)
            {
                base.RemoveItem(0);
            }
            for (int i = 0; i < tasks.Length; i++)
            {
                if (!_useDoActionIntercept)
                {
                    // Outline detachment is skipped in design mode and during intercepted refills.
                    // Every task loses its project, and it is disposed only under ClearAndDispose.
                    if (_project != null && !_project.View.IsDesignMode)
                        OnTaskRemoved(tasks[i]);
                }
                FinishTask(tasks[i]);
                if (clearingAndDisposing)
                    tasks[i].Dispose();
            }

            // Every clear wipes undo and redo, including the internal clears done by sorting and
            // RemoveSort.
            if (_project != null)
                _project.View.ClearUndoRedo();
        }
        #endregion

        #region Suppress/ResumeDataChanging

        /// <summary>
        /// A single flag, not a counter, so one ResumeDataChanging undoes any number of
        /// SuspendDataChanging calls.
        /// </summary>
        internal void SuspendDataChanging()
        {
            this.SuppressedDataChanging = true;
        }

        internal void ResumeDataChanging()
        {
            this.SuppressedDataChanging = false;
        }
        #endregion

        #region BeginUpdate/EndUpdate

        /// <summary>
        /// Called immediately before the TaskCollection instance is batch loaded.
        /// </summary>
        protected override void BeginUpdate()
        {
            // Resetting makes each insert of the batch keep its loaded NextID and parent ID
            // instead of recomputing them.
            _project.View.BeginUpdate();
            Resetting = true;
        }

        /// <summary>
        /// Called when batch loading of the TaskCollection instance is complete.
        /// </summary>
        protected override void EndUpdate()
        {
            // Resetting is cleared before relinking, so the refill in RemoveSort no longer treats
            // inserts as batch loading. Each task is then re-adopted by its OutlineParent to
            // rebuild the children lists.
            Resetting = false;
            this.RelinkOriginalList();
            foreach (Task task in this)
            {
                if (task.OutlineParent != null)
                {
                    task.OutlineParent.AdoptChild(task);
                }
            }
            _project.View.EndUpdate();
        }
        #endregion

        #region Add
        /// <summary>
        /// Adds an item to the TaskCollection.
        /// </summary>
        /// <param name="item">Given item.</param>
        public new int Add(Task item)
        {
            // Hides the base Add. IList.Add and AddNew also route through here, and the returned
            // value is the base collection's index.
            int index = base.Add(item);
            return index;
        }

        private void OnTaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards a task's property change as a ListChanged ItemChanged for its visible row,
            // with the descriptor of that property. The descriptor is null if no property has that
            // name.
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, this.IndexOf(sender as Task), TypeDescriptor.GetProperties(sender)[e.PropertyName]));
        }
        #endregion

        #region IBindingList implementation

        #region AddNew Implementation

        object IBindingList.AddNew()
        {
            return this.AddNew();
        }

        /// <summary>
        /// Adds a new item to the collection.
        /// </summary>
        /// <returns>The added item.</returns>
        public Task AddNew()
        {
            // AddingNew handlers may swap in a different object; the result is cast with as. The
            // added task is remembered as pending until EndNew or CancelNew.
            newTask = this.RaiseAddingNew(new Task());
            this.Add(newTask);
            return newTask;
        }
        #endregion

        #region AllowNew
        /// <summary>
        /// Gets or sets a value indicating whether new item capability is enabled.
        /// If false, a new item cannot be added into the collection.
        /// </summary>
        public bool AllowNew
        {
            // The value is only stored and returned here.
            get { return allowNew; }
            set { allowNew = value; }
        }
        #endregion

        #region AllowEdit

        /// <summary>
        /// Gets a value indicating whether the associated items can be modified.
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                // Derived from the view's ReadOnly flag; the setter discards the value.
                return !_project.View.ReadOnly;
            }
            set { }
        }
        #endregion

        #region AllowRemove
        /// <summary>
        /// Gets or sets a value indicating whether remove capability is enabled.
        /// If false, an added task cannot be removed from the collection.
        /// </summary>
        public bool AllowRemove
        {
            get { return allowRemove; }
            set { allowRemove = value; }
        }
        #endregion

        #region Find

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            // Searching by descriptor is not offered, which matches SupportsSearching returning
            // false.
            throw new NotSupportedException();
        }

        #endregion

        #region IsSorted

        bool IBindingList.IsSorted
        {
            get { return _comparer != null; }
        }
        #endregion

        #region AddIndex
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        #endregion

        #region ApplySort

        /// <summary>
        /// Sorts the collection items by specified property.
        /// </summary>
        /// <param name="property">Sort property descriptor.</param>
        /// <param name="direction">Sort direction.</param>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            // Unlike Sort, this does not check the descriptor's component type before building the
            // TaskComparer.
            RenvaLin view = _project.View;
            try
            {
                view.SaveSelectionState();
                _comparer = new TaskComparer(property, direction);
                RebuildSortedList();
            }
            finally
            {
                view.RestoreSelectionState();
            }
        }
        #endregion

        #region RemoveIndex
        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        #endregion

        #region SortDirection

        ListSortDirection IBindingList.SortDirection
        {
            get
            {
                // Reports the first key of a TaskComparer. Comparers of other types, as set by
                // SortWith, report Ascending and a null SortProperty.
                if (this._comparer is TaskComparer && (this._comparer as TaskComparer).Properties.Count > 0)
                    return (this._comparer as TaskComparer).Properties[0].Direction;
                return ListSortDirection.Ascending;
            }
        }
        #endregion

        #region SortProperty
        PropertyDescriptor IBindingList.SortProperty
        {
            get
            {
                if (this._comparer is TaskComparer && (this._comparer as TaskComparer).Properties.Count > 0)
                    return (this._comparer as TaskComparer).Properties[0].PropertyDescriptor;
                return null;
            }
        }
        #endregion

        #region SupportsChangeNotification

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }
        #endregion

        #region SupportsSearching
        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }
        #endregion

        #region SupportsSorting
        /// <summary>
        /// Gets a value indicating whether the collection supports sorting.
        /// </summary>
        public bool SupportsSorting
        {
            get { return true; }
        }
        #endregion

        #region ResetBindings

        /// <summary>
        /// Causes a control bound to the TaskCollection to reread all the tasks in the list,
        /// discarding any cached data.
        /// </summary>
        public void ResetBindings()
        {
            // Index -1 is the usual Reset value, meaning the whole list changed.
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        #endregion

        #region ResetItem

        /// <summary>
        /// Causes a control bound to the TaskCollection to reread all the items in the list.
        /// </summary>
        /// <param name="position">The position of the changed item in the list.</param>
        public void ResetItem(int position)
        {
            // No property descriptor is given, so bound controls refresh the whole row.
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, position));
        }

        #endregion

        #region Events

        #region ListChanged

        /// <summary>
        /// Event that occurs when collection is changed.
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        #endregion

        #region AddingNew
        /// <summary>
        /// Event that occurs when a new item is added to the collection.
        /// </summary>
        public event AddingNewEventHandler AddingNew;

        #endregion

        #region OnListChanged

        /// <summary>
        /// Raises the ListChanged event.
        /// </summary>
        /// <param name="e">A ListChangedEventArgs that contains the event data.</param>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            // Every ListChanged passes through here, so Updating silences all list notifications
            // at one point.
            if (!Updating && ListChanged != null)
            {
                ListChanged(this, e);
            }
        }
        #endregion

        #region Event_AddingNew
        internal Task RaiseAddingNew(Task obj)
        {
            // With no handler, or a handler that leaves NewObject unchanged, the supplied task is
            // returned.
            AddingNewEventArgs args = new AddingNewEventArgs(obj);
            if (AddingNew != null)
                AddingNew(this, args);
            return args.NewObject as Task;
        }
        #endregion
        #endregion

        #region Cancel Add
        /// <summary>
        /// Discards a pending add operation.
        /// </summary>
        /// <param name="itemIndex">The index of the object being added.</param>
        public void CancelNew(int itemIndex)
        {
            // The pending task is removed only if it still sits at itemIndex in the visible list.
            // In any case it stops being pending.
            if (newTask != null && this.IndexOf(newTask) == itemIndex)
                this.Remove(newTask);
            newTask = null;
        }
        #endregion

        #region EndNew
        /// <summary>
        /// Commits a pending add operation.
        /// </summary>
        /// <param name="itemIndex">The index of the object being added.</param>
        public void EndNew(int itemIndex)
        {
            // Committing only forgets the pending task; it stays in the collection.
            newTask = null;
        }
        #endregion

        #endregion

        #region IRaiseItemChangedEvents

        bool IRaiseItemChangedEvents.RaisesItemChangedEvents
        {
            // True because each contained task's PropertyChanged is forwarded as ItemChanged.
            get { return true; }
        }

        #endregion

        /// <summary>
        /// With outline support off, the task keeps its parent link.
        /// </summary>
        void OnTaskRemoved(Task task)
        {
            if (_outlineSupport)
            {
                Task outlineParent = task.OutlineParent;
                if (outlineParent != null)
                    outlineParent.RejectChild(task);
            }
        }

        /// <summary>
        /// Gives the task an ID no task in the visible list already has, then attaches it to the
        /// project. An ID of -1 means unassigned and is replaced with a random positive number
        /// first.
        /// </summary>
        void SetupTask(Task newTask)
        {

            IList<Task> tasks = this.Items;
            if (newTask.ID == -1)
            {
                newTask.ID = GanttHelpers.NextRandomPositive();
            }
            bool good;
            // Redraws until no match is found: good is true when a duplicate was hit and another
            // pass is needed. SetItem calls this while the replaced task is still in the list, so
            // a replacement carrying the old task's ID gets a fresh one.
            do
            {
                good = false;
                int id = newTask.ID;
                for (int i = tasks.Count - 1; i >= 0; i--)
                {
                    if (tasks[i].ID == id)
                    {
                        newTask.ID = GanttHelpers.NextRandomPositive();
                        good = true;
                        break;
                    }
                }
            } while (good);
            newTask.SetProject(_project);
        }

        /// <summary>
        /// Reattaches every initialized task to its parent, or to the project summary, in visible
        /// order. The parent's IsCollapsed value is saved before AdoptChild and written back after
        /// it.
        /// </summary>
        void RecalculateOutlineLevelsAndCalculateChildren()
        {
            for (int i = 0; i < this.Count; i++)
            {
                Task task = this[i];
                if (task.Initialized)
                {
                    Task outlineParent = task.OutlineParent;
                    if (outlineParent == null)
                        outlineParent = _project.ProjectSummary;

                    bool isCollapsed = outlineParent.IsCollapsed;
                    outlineParent.AdoptChild(task);
                    outlineParent.IsCollapsed = isCollapsed;
                }
            }
        }

        /// <summary>
        /// Detaches a task that has left the collection from the project; SetupTask reattaches it
        /// if it is added again.
        /// </summary>
        void FinishTask(Task task)
        {
            task.SetProject(null);
        }

        /// <summary>
        /// Picks the parent for a task inserted at entry position refItemIndex. A preceding summary
        /// becomes the parent, a preceding plain task makes the new task its sibling, and no
        /// predecessor means the project summary. Example: entry [S(summary), A(child of S)] at
        /// index 2 gives A's parent S, and at index 1 gives S.
        /// </summary>
        internal Task GetInsertionParent(int refItemIndex)
        {
            Task outlineParent = CalculateConvinientOutlineParent(refItemIndex);
            Task summaryTask = null;
            if (outlineParent != null)
            {
                if (outlineParent.Summary)
                    summaryTask = outlineParent;
                else
                    summaryTask = outlineParent.OutlineParent;
            }
            else
                summaryTask = _project.ProjectSummary;
            return summaryTask;
        }

        /// <summary>
        /// Scans entry order backwards from just above itemIndex, skipping placeholders, and
        /// returns the nearest initialized task or null.
        /// </summary>
        Task CalculateConvinientOutlineParent(int itemIndex)
        {
            for (int i = itemIndex - 1; i >= 0; i--)
            {
                Task task = _originalList[i];
                if (task.Initialized)
                    return task;
            }
            return null;
        }

        /// <summary>
        /// Tasks are removed one at a time in the order given.
        /// </summary>
        internal void RemoveTasks(Task[] tasksToRemove)
        {
            List<Task> tasks = new List<Task>(tasksToRemove);
            while (tasks.Count > 0)
            {
                RemoveTask(tasks[0]);
                tasks.RemoveAt(0);
            }
        }

        internal void RemoveTask(Task task)
        {
            // A summary's children are removed first. The task is then detached from its parent
            // with notifications suppressed. Updating is cleared before Remove, so the removal
            // itself raises its events.
            Updating = true;
            // remove children
            if (task.Summary)
                task.RemoveChildren();

            // now remove the task itself
            Updating = true;
            Task op = task.OutlineParent;
            if (op != null)
                op.RejectChild(task);
            Updating = false;
            this.Remove(task);
        }

        /// <summary>
        /// Accepts any comparer. Only a TaskComparer exposes its first key through SortProperty and
        /// SortDirection.
        /// </summary>
        internal void SortWith(IComparer<Task> comparer)
        {
            RenvaLin view = _project.View;
            try
            {
                view.SaveSelectionState();
                _comparer = comparer;
                RebuildSortedList();
            }
            finally
            {
                view.RestoreSelectionState();
            }
        }

        internal void RebuildSortedList()
        {
            // If the outline blocks already follow the comparer, nothing is rebuilt and no Reset
            // is sent. Otherwise the visible list is refilled in entry order with intercept on,
            // the project summary's children are sorted by the comparer, and one Reset follows.
            if (!OutlineOrderBroken(_project.ProjectSummary))
                return;
            Updating = true;
            _useDoActionIntercept = true;

            this.Clear();
            for (int i = 0; i < _originalList.Count; i++)
            {
                this.Add(_originalList[i]);
            }

            _project.ProjectSummary.SortChildren(_comparer);
            Updating = false;
            _useDoActionIntercept = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Moves the runs of the tasks in fromList together, in fromList order, to the top of the
        /// span they occupy. A run is the task, any placeholders directly above it, and the rows
        /// down to its last descendant. Rows inside the span that belong to no run are removed and
        /// not put back, so the runs are expected to cover the span.
        /// </summary>
        internal void ReorderOutlineRuns(List<Task> fromList)
        {
            List<Task> tasks = new List<Task>();
            int yi2 = this.Count;
            int yi3 = -1;
            for (int i = 0; i < fromList.Count; i++)
            {
                Task at = fromList[i];
                int ind = this.IndexOf(at);
                int ind2 = ind;
                for (int j = ind2; j < this.Count - 1; j++)
                {
                    if (this[j + 1].Initialized)
                    {
                        if (!at.IsAncestorOf(this[j + 1]))
                            break;
                        ind2 = j + 1;
                    }
                }
                // Example: visible [P(placeholder), A, A1(child of A), B] and fromList [B, A]. The
                // runs are [B] and [P,A,A1], so rows 3 down to 0 are removed and reinserted as
                // [B,P,A,A1].
                while (ind > 0 && !this[ind - 1].Initialized)
                    ind--;
                yi2 = Math.Min(yi2, ind);
                yi3 = Math.Max(yi3, ind2);
                for (int j = ind; j <= ind2; j++)
                    tasks.Add(this[j]);
            }
            // Removing from the highest index down keeps lower indexes valid. Inserting in reverse
            // at the same index keeps the collected order.
            for (int i = yi3; i >= yi2; i--)
                RemoveAt(i);
            for (int i = tasks.Count - 1; i >= 0; i--)
                Insert(yi2, tasks[i]);
        }

        internal void RaiseItemChanged(Task taskToUpd)
        {
            // Forces Updating off so this notification is never suppressed. Any update in progress
            // therefore stops silencing later notifications as well.
            Updating = false;
            int row = this.IndexOf(taskToUpd);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, row));
        }

        /// <summary>
        /// Entry-order position, or -1 if the task is not in _originalList.
        /// </summary>
        internal int IndexInOriginal(Task task)
        {
            return _originalList.IndexOf(task);
        }

        /// <summary>
        /// Turns off outline bookkeeping and, while sorted, the predecessor-based index adjustment
        /// in InsertItem. ResumeOutlineSupport turns both back on.
        /// </summary>
        internal void SuspendOutlineSupport()
        {
            _outlineSuspended = true;
            _outlineSupport = false;
        }

        internal void ResumeOutlineSupport()
        {
            _outlineSuspended = false;
            _outlineSupport = true;
        }

        /// <summary>
        /// Reports whether the visible list fails to show task's children as comparer-ordered
        /// blocks, checking subtrees recursively. A pair of children is out of order when visible
        /// positions and Compare disagree in sign. Example: positions 2 and 5 with Compare = 1 give
        /// (2-5)*1 = -3 &lt; 0, so the order is broken.
        /// </summary>
        internal bool OutlineOrderBroken(Task task)
        {
            ChildCollection items = task.OutlineChildren;
            // The loop only runs when there are at least two children, and it needs a non-null
            // _comparer then. Children that are not Task instances are skipped.
            for (int i = 0; i < items.Count - 1; i++)
            {
                Task first = items[i] as Task;
                if (first != null)
                {
                    if (OutlineOrderBroken(first))
                        return true;
                    int iIndex = this.IndexOf(first);
                    for (int j = i + 1; j < items.Count; j++)
                    {
                        Task second = items[j] as Task;
                        if (second != null)
                        {
                            if (OutlineOrderBroken(second))
                                return true;
                            int jIndex = this.IndexOf(second);
                            if ((iIndex - jIndex) * _comparer.Compare(first, second) < 0)
                                return true;
                            int k1 = Math.Min(iIndex, jIndex);
                            int k2 = Math.Max(iIndex, jIndex);
                            // Every row strictly between two siblings must descend from their
                            // parent, otherwise that parent's block is split.
                            for (int k = k1 + 1; k < k2; k++)
                            {
                                Task between = this.Items[k] as Task;
                                if (!task.IsAncestorOf(between))
                                    return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        #region IList members

        int IList.Add(object value)
        {
            // The explicit cast throws InvalidCastException for a non-Task value.
            return this.Add((Task)value);
        }

        void IList.Clear()
        {
            // Routes to the public Clear, so bound controls also receive the Reset.
            Clear();
        }

        #endregion
    }
}
