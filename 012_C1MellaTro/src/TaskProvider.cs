/*
 * Publishes spelling findings, grouped by file, to the Visual Studio task list and keeps that list
 * and the text buffers in step with them. The constructor registers the provider and keeps the
 * returned cookie, which Refresh, Unadvise and OnTaskListFinalRelease all use. The task list pulls
 * items through EnumTaskItems, filtered by the current Filter, and asks GetColumn for column
 * layouts. Navigation and selection helpers walk the per-file task lists in key order. Edits and
 * ignore operations lock MarkerProvider._lock and then change both the buffer text and the stored
 * task positions.
 */
using C1.Win.LandeRoChecker;
using EnvDTE;
using Microsoft;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace C1.MellaTro
{
    class TaskProvider : IVsTaskProvider, IVsTaskProvider3
    {
        #region ctor
        /// <summary>
        /// Registration must succeed before anything else works, because Refresh and Unadvise
        /// identify this provider to the task list only by _taskCookie.
        /// </summary>
        public TaskProvider(IServiceProvider provider)
        {
            _serviceProvider = provider;
            IVsTaskList taskList = provider.GetService(typeof(SVsTaskList)) as IVsTaskList;

            // register our task provider with the service
            taskList.RegisterTaskProvider(this, out _taskCookie);

            // The timer is created with no due time, so it stays idle until RefreshTimeout starts
            // it.
            _refreshTimer = new System.Threading.Timer(RefreshTimerCallback);
        }
        #endregion ctor

        #region object model

        #region filter members
        /// <summary>
        /// Gets all task providers that has reified task that are not filtered.
        /// </summary>
        public List<string> AvailableFilters
        {
            get
            {
                // Reads the shared Helper.TaskProvider instance rather than this one, so the
                // result reflects whichever provider Helper exposes.
                List<string> list = new List<string>(Helper.TaskProvider.Tasks.Count);
                IEnumerator enumerator = Helper.TaskProvider.Tasks.Keys.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    string filePath = (string)enumerator.Current;
                    FileTask fileTask = Helper.TaskProvider.Tasks[filePath];
                    // Only files that still hold at least one task are offered as filters; a file
                    // whose tasks were all removed or ignored drops out.
                    if (fileTask.Tasks.Count > 0)
                    {
                        list.Add(filePath);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Gets/Sets the current filter for this task provider.
        /// </summary>
        public string Filter
        {
            get
            {
                return _currentFilter;
            }
            set
            {
                // The comparison ignores case, so changing only the case of the filter neither
                // stores the new value nor triggers a refresh.
                if (!string.Equals(_currentFilter, value, StringComparison.InvariantCultureIgnoreCase))
                {
                    _currentFilter = value;
                    // Refresh makes the task list enumerate again, and EnumTaskItems passes the
                    // new filter to the enumerator.
                    Refresh();
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets the tasks associated with this <see cref="TaskProvider"/>.
        /// </summary>
        public FileTaskCollection Tasks
        {
            get
            {
                // Created lazily on first access, so callers never see null even before any file
                // has been checked.
                if (_tasks == null)
                {
                    _tasks = new FileTaskCollection();
                }
                return _tasks;
            }
        }
        #endregion object model

        #region provider functionality
        /// <summary>
        /// Makes sure our task provider is the current active one and shows the tasklist if necessary.
        /// </summary>
        public void Show()
        {
            SetAsActiveProvider();
            ShowTaskList();
        }


        /// <summary>
        /// Selects a task or tasks. If more than one item is passed, only the
        /// first item will be visible and the rest will be selected.
        /// </summary>
        /// <param name="tasks"></param>
        public void SelectTasks(params Task[] tasks)
        {
            IVsTaskList2 taskList = SetAsActiveProvider();

            // The conditional operator binds last, so this reads as (SelectItems failed and tasks
            // is not empty) ? tasks[0] : null. On success _selected is cleared and navigation
            // falls back to the list's real selection; on failure the first task is remembered as
            // the navigation anchor.
            _selected = taskList.SelectItems(tasks.Length, tasks, 0u, 4u) != VSConstants.S_OK
                && tasks.Length > 0 ?
                tasks[0] : null;
        }

        /// <summary>
        /// Returns currently selected task items.
        /// </summary>
        /// <returns></returns>
        public Task[] GetSelectedTaskItems()
        {
            // Returns null, not an empty array, when nothing is selected or either query fails;
            // callers must check for null.
            Task[] _return = null;
            IVsTaskList2 taskList = SetAsActiveProvider();

            int selectionCount;
            IVsEnumTaskItems taskEnum;

            if ((taskList.GetSelectionCount(out selectionCount) == VSConstants.S_OK)
                && (selectionCount > 0)
                && (taskList.EnumSelectedItems(out taskEnum) == VSConstants.S_OK))
            {
                // The array is sized from the reported selection count; the number of items
                // actually fetched is written into fetchCount but not checked.
                _return = new Task[selectionCount];
                uint[] fetchCount = new uint[1];
                taskEnum.Next((uint)selectionCount, _return, fetchCount);
            }

            return _return;
        }

        /// <summary>
        /// Gets the first selected task from the current task selection.
        /// </summary>
        /// <returns></returns>
        public Task GetSelectedTask()
        {
            // Returns null both when nothing is selected and when the selection query fails.
            Task[] _ret = GetSelectedTaskItems();
            if (_ret != null && _ret.Length > 0)
            {
                return _ret[0];
            }
            return null;
        }

        #region previous highlighting change

        /// <summary>
        /// Calculates previous task of selected task in task list.
        /// </summary>
        public Task GetPrevTask()
        {
            // The task remembered by SelectTasks takes priority over the list's current selection.
            Task task = _selected ?? GetSelectedTask();
            if (task == null)
            {
                return null;
            }
            string icompFilePath = null;
            string compFilePath = null;
            bool flag = false;
            int index = -1;
            // Keys are walked in collection order. Each non-empty file before the task's file
            // overwrites icompFilePath, leaving the nearest preceding file. Each non-empty file
            // after it overwrites compFilePath, leaving the last file in the collection.
            foreach (string current in Tasks.Keys)
            {
                FileTask current2 = Tasks[current];
                if (string.Equals(current, task.Parent.FilePath, StringComparison.InvariantCultureIgnoreCase))
                {
                    flag = true;
                    index = current2.Tasks.IndexOf(task);
                    if (index == -1)
                    {
                        // A task that is no longer in its file's list has no defined neighbour.
                        return null;
                    }
                    if (index > 0)
                    {
                        // Example: with tasks at indexes 0..4 and the current task at index 3, the
                        // result is the task at index 2.
                        return current2.Tasks[--index];
                    }
                }
                else
                {
                    if (!flag)
                    {
                        if (current2.Tasks.Count > 0)
                        {
                            icompFilePath = current;
                        }
                    }
                    else
                    {
                        if (current2.Tasks.Count > 0)
                        {
                            compFilePath = current;
                        }
                    }
                }
            }
            // The current task is first in its file, so the last task of the nearest earlier
            // non-empty file is returned. For files A (2 tasks), B and C (3 tasks), going back
            // from B's first task yields A's task at index 1.
            if (icompFilePath != null)
            {
                int lastIndex = Helper.TaskProvider.Tasks[icompFilePath].Tasks.Count - 1;
                Task taskByindex = Helper.TaskProvider.Tasks[icompFilePath].Tasks[lastIndex];
                return taskByindex;
            }
            // No earlier file has tasks, so the search wraps to the last task of the last
            // non-empty file. In the example, going back from A's first task yields C's task at
            // index 2.
            if (compFilePath != null)
            {
                int lastIndex = Helper.TaskProvider.Tasks[compFilePath].Tasks.Count - 1;
                Task taskByindex = Helper.TaskProvider.Tasks[compFilePath].Tasks[lastIndex];
                return taskByindex;
            }
            // Only the current file has tasks, so the search wraps to that file's last task.
            Task lastTask = task.Parent.Tasks[task.Parent.Tasks.Count - 1];
            return lastTask;
        }

        #endregion

        #region next highlighting change

        /// <summary>
        /// Calculates next task for currently selected task in task list.
        /// </summary>
        /// <returns></returns>
        public Task GetNextTask()
        {
            // Mirrors GetPrevTask; the remembered task from SelectTasks wins over the list's
            // selection.
            Task task = _selected ?? GetSelectedTask();
            if (task == null)
            {
                return null;
            }
            string icompFilePath = null;
            string compFilePath = null;
            bool flag = false;
            int index = -1;
            foreach (string current in Tasks.Keys)
            {
                FileTask current2 = Tasks[current];
                if (string.Equals(current, task.Parent.FilePath, StringComparison.InvariantCultureIgnoreCase))
                {
                    flag = true;
                    index = current2.Tasks.IndexOf(task);
                    if (index == -1)
                    {
                        return null;
                    }
                    if (index < current2.Tasks.Count - 1)
                    {
                        return current2.Tasks[++index];
                    }
                }
                else
                {
                    if (!flag)
                    {
                        // Only the first non-empty file before the task's file is kept, because it
                        // is the wrap-around target.
                        if (icompFilePath == null && current2.Tasks.Count > 0)
                        {
                            icompFilePath = current;
                        }
                    }
                    else
                    {
                        if (compFilePath == null && current2.Tasks.Count > 0)
                        {
                            // The nearest following non-empty file is all that is needed, so the
                            // loop stops here.
                            compFilePath = current;
                            break;
                        }
                    }
                }
            }
            // Example: for files A (2 tasks), B and C (3 tasks), moving forward from A's task at
            // index 1 yields C's first task.
            if (compFilePath != null)
            {
                Task compTask = Helper.TaskProvider.Tasks[compFilePath].Tasks[0];
                return compTask;
            }
            // Nothing after the current file has tasks, so the search wraps to the earliest
            // non-empty file.
            if (icompFilePath != null)
            {
                Task compTask = Helper.TaskProvider.Tasks[icompFilePath].Tasks[0];
                return compTask;
            }
            // Wraps to the first task of the current file when no other file has tasks.
            Task firstTask = task.Parent.Tasks[0];
            return firstTask;
        }

        #endregion next highlighting change


        /// <summary>
        /// Refreshes the task provider.
        /// </summary>
        public void Refresh()
        {
            // The task list service is fetched again on every call, and RefreshTasks makes the
            // list enumerate this provider anew.
            IVsTaskList _taskList = _serviceProvider.GetService(typeof(SVsTaskList)) as IVsTaskList;
            _taskList.RefreshTasks(_taskCookie);
        }


        /// <summary>
        /// Calls Refresh after Task.REFRESH_TIMEOUT milliseconds period.
        /// </summary>
        public void RefreshTimeout()
        {
            // This is a one-shot timer with a period of -1. Each call restarts the 700 ms
            // countdown, so a burst of calls produces one refresh 700 ms after the last call. The
            // callback runs on a timer thread, not the UI thread.
            _refreshTimer.Change(REFRESH_TIMEOUT, -1);
        }

        /// <summary>
        /// Calculates the Task item that document caret lies inside.
        /// </summary>
        /// <returns>Returns the task at document caret</returns>
        public Task GetTaskByDocCaret()
        {
            IVsHierarchy fwHierarchy = null;
            uint num;
            // fwHierarchy stays null when there is no active document, and the result is then
            // null.
            DocHelper.GetActiveDoc(out fwHierarchy, out num);
            Task currTask = null;
            if (fwHierarchy != null)
            {
                string fileName;
                // The canonical name of the document is used as the key into the per-file task
                // collection.
                fwHierarchy.GetCanonicalName(num, out fileName);
                FileTask task = Helper.TaskProvider.Tasks[fileName];
                if (task != null)
                {
                    LineCol caretPos = DocHelper.GetCaretPos();

                    if (caretPos.IsValid)
                    {
                        // BinarySearchBelong returns the index of the task whose range contains
                        // the caret, or a negative value when the caret lies outside every task.
                        int index = task.Tasks.BinarySearchBelong(caretPos);

                        if (index >= 0) currTask = task.Tasks[index];
                    }
                }
            }
            return currTask;
        }

        public int GetTasksCount()
        {
            int num = 0;
            // Enumerating the collection yields its file-path keys, which are then used to read
            // each file's task count.
            IEnumerator enumerator = Tasks.GetEnumerator();
            while (enumerator.MoveNext())
            {
                string filePath = (string)enumerator.Current;
                num += Tasks[filePath].Tasks.Count;
            }
            return num;
        }

        /// <summary>
        /// The whole pass runs under MarkerProvider._lock, so stored tasks do not change while
        /// words are being removed.
        /// </summary>
        public void IgnoreAllTask(Task task)
        {
            lock (MarkerProvider._lock)
            {
                if (task != null)
                {
                    // The word goes on the spell checker's ignore list, so it is skipped in later
                    // checks. The loop below clears the tasks that already exist for it.
                    Helper.SpellChecker.IgnoreList.Add(task.Word);
                    string b = task.Word.ToLower();
                    using (IEnumerator<string> enumerator = System.Linq.Enumerable.Cast<string>(Helper.TaskProvider.Tasks.Keys).GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            FileTask current = Helper.TaskProvider.Tasks[enumerator.Current];
                            for (int i = 0; i < current.Tasks.Count; i++)
                            {
                                Task task2 = current.Tasks[i];
                                // Matching lowercases both sides, so "Teh" and "teh" are treated
                                // as one word. Tasks flagged Duplicate are kept.
                                if (!task2.Duplicate && string.Equals(task2.Word.ToLower(), b))
                                {
                                    current.Tasks.Remove(task2);
                                    // Removing shifts later items down by one, so the index steps
                                    // back and the item now at position i is tested next.
                                    i--;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unregisters task provider from the VS Tasklist.
        /// </summary>
        public void Unadvise()
        {
            try
            {
                // A zero cookie means the provider was never registered or was already released by
                // OnTaskListFinalRelease, so nothing is cleared or unregistered.
                if (_taskCookie != 0)
                {
                    // clear task list
                    Tasks.Clear();

                    IVsTaskList _taskList = _serviceProvider.GetService(typeof(SVsTaskList)) as IVsTaskList;
                    if (_taskList != null)
                    {
                        _taskList.UnregisterTaskProvider(_taskCookie);
                    }
                }
                if (_refreshTimer != null)
                {
                    // The timer is stopped before it is disposed, so a refresh that is pending is
                    // not run.
                    _refreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _refreshTimer.Dispose();
                }
            }
            finally
            {
                // Runs even if unregistering throws. Clearing the fields makes a second Unadvise
                // call do nothing.
                _refreshTimer = null;
                _serviceProvider = null;
                _taskCookie = 0;
            }
        }

        /// <summary>
        /// Called when a particular task gets modified.
        /// </summary>
        public Task UpdateTaskText(string moniker, TaskPersister tp, IVsTextLines buffer, string changeTo, bool remove)
        {
            lock (MarkerProvider._lock)
            {
                FileTask ftask = Helper.TaskProvider.Tasks[moniker];
                if (ftask != null)
                {
                    // BinarySearchDirect finds the task at the position stored in tp. The word
                    // check below makes sure that task still holds the word tp refers to; a stale
                    // position returns null.
                    int pos = ftask.Tasks.BinarySearchDirect(tp);
                    Task taskItem;
                    if (pos >= 0 && (taskItem = ftask.Tasks[pos]).Word == tp.Word)
                    {
                        // TraceChanges is turned off on the marker before the buffer is edited
                        // below.
                        if (taskItem.AssociatedMarker != null)
                            taskItem.AssociatedMarker.TraceChanges = false;
                        // Delegates to the shared provider's overload, which performs the edit and
                        // optionally removes the task.
                        Helper.TaskProvider.UpdateTaskText(taskItem, buffer, changeTo, remove);
                        return taskItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Used to update a particular task 
        /// </summary>
        /// <param name="task"></param>
        /// <param name="buffer"></param>
        /// <param name="changeTo"></param>
        /// <param name="remove"></param>
        public void UpdateTaskText(Task task, IVsTextLines buffer, string changeTo, bool remove)
        {
            lock (MarkerProvider._lock)
            {
                // An empty or null replacement means removal; this flag chooses both the handling
                // of duplicates and the edit path below.
                bool flag = string.IsNullOrEmpty(changeTo);

                if (buffer != null)
                {
                    FileTask byTask = task.Parent;

                    if (byTask != null)
                    {
                        // Looks at the task right after this one in the same file. When that next
                        // task has the same word, ignoring case, and this call replaces rather
                        // than removes, the next task loses its Duplicate flag.
                        int taskItem = byTask.Tasks.IndexOf(task) + 1;
                        if (taskItem < byTask.Tasks.Count)
                        {
                            Task task2 = byTask.Tasks[taskItem];
                            if (!flag && string.Compare(task2.Word, task.Word, true) == 0)
                            {
                                task2.Duplicate = false;
                            }
                        }
                    }


                    TextSpan span = new TextSpan();

                    // With a marker, the editor has tracked the word's current location, so the
                    // marker's live span is used and positions stored on the task are ignored.
                    if (task.AssociatedMarker != null)
                    {
                        task.AssociatedMarker.TraceChanges = false;
                        TextSpan[] spans = new TextSpan[1];
                        task.AssociatedMarker.TextMarker.GetCurrentSpan(spans);
                        span = spans[0];
                    }
                    else
                    {
                        // Without a marker, the span is rebuilt from the stored line and column
                        // and covers exactly the word's length on one line.
                        span.iStartLine = task.Line;
                        span.iStartIndex = task.Column;
                        span.iEndLine = task.Line;
                        span.iEndIndex = task.Column + task.Word.Length;
                        // Shifts later tasks that have no marker by the change in length. Example:
                        // replacing "colour" (6) with "color" (5) gives -1; removal passes
                        // -Word.Length because changeTo becomes empty.
                        UpdateManually(task, (changeTo ?? string.Empty).Length - task.Word.Length);
                    }


                    // removal also takes the surrounding whitespace
                    if (flag)
                    {

                        int docLength;
                        // Removal reads the whole line, so the range can be widened over the
                        // whitespace around the word before deleting.
                        buffer.GetLengthOfLine(span.iStartLine, out docLength);
                        string documentText;
                        buffer.GetLineText(span.iStartLine, 0, span.iStartLine, docLength, out documentText);
                        CharRange range = CharRange.ExpandOverWhitespace(documentText, new CharRange(task.Word, span.iStartIndex, false));

                        object o;
                        // The edit starts at the widened range's start column on the span's start
                        // line, not at the word's own column.
                        buffer.CreateEditPoint(span.iStartLine, range.Start, out o);
                        var ep = (EditPoint)o;
                        // CSS files keep markers during the replace; every other extension gets
                        // autoformat instead.
                        if (Path.GetExtension(task.Parent.FileName).ToLower() == ".css")
                            ep.ReplaceText((int)range.Length, changeTo, (int)vsEPReplaceTextOptions.vsEPReplaceTextKeepMarkers);
                        else
                            ep.ReplaceText((int)range.Length, changeTo, (int)vsEPReplaceTextOptions.vsEPReplaceTextAutoformat);
                    }
                    else
                    {
                        object o;
                        // A replacement overwrites exactly the old word's length from the span
                        // start; the surrounding whitespace is left alone.
                        buffer.CreateEditPoint(span.iStartLine, span.iStartIndex, out o);
                        var ep = (EditPoint)o;
                        if (Path.GetExtension(task.Parent.FileName).ToLower() == ".css")
                            ep.ReplaceText((int)task.Word.Length, changeTo, (int)vsEPReplaceTextOptions.vsEPReplaceTextKeepMarkers);
                        else
                            ep.ReplaceText((int)task.Word.Length, changeTo, (int)vsEPReplaceTextOptions.vsEPReplaceTextAutoformat);
                    }


                    // remove current
                    if (byTask != null && remove)
                    {
                        // The task is dropped from its file only when the caller asks for it.
                        // Otherwise it stays, with its stored text unchanged.
                        byTask.Tasks.Remove(task);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the active provider implements IVsTaskProvider3 and reports the
        /// given GUID. The HRESULT of GetActiveProvider comes back through error; a failure there
        /// yields false.
        /// </summary>
        internal bool IsTaskProviderActive(IVsTaskList2 taskList, Guid providerGuid, out int error)
        {
            bool result = false;
            IVsTaskProvider vsTaskProvider;
            int num = taskList.GetActiveProvider(out vsTaskProvider);
            error = num;
            if (num == 0)
            {
                IVsTaskProvider3 vsTaskProvider2 = vsTaskProvider as IVsTaskProvider3;
                if (vsTaskProvider2 != null)
                {
                    Guid g;
                    num = vsTaskProvider2.GetProviderGuid(out g);
                    result = g.Equals(providerGuid);
                }
            }
            return result;
        }

        #endregion provider functionality

        #region helper functions

        /// <summary>
        /// Calls Refresh method of this instance.
        /// </summary>
        /// <param name="value"></param>
        void RefreshTimerCallback(object value)
        {
            Refresh();
        }

        /// <summary>
        /// Sets this task provider to be the primary provider.
        /// </summary>
        internal IVsTaskList2 SetAsActiveProvider()
        {
            // A copy is needed because SetActiveProvider takes the GUID by reference.
            Guid iid = Guids.TaskProvider;
            IVsTaskList2 _taskList = _serviceProvider.GetService(typeof(SVsTaskList)) as IVsTaskList2;
            int hr;

            // The provider is switched only when it is not already active, so repeated calls leave
            // the current view alone.
            if (!IsTaskProviderActive(_taskList, Guids.TaskProvider, out hr))
            {
                _taskList.SetActiveProvider(ref iid);
            }
            return _taskList;
        }

        /// <summary>
        /// Opens Task List tool window.
        /// </summary>
        void ShowTaskList()
        {
            Guid standardCmdSet = VSConstants.GUID_VSStandardCommandSet97;
            IVsUIShell _shell = _serviceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
            object pvaIn = null;
            // PostExecCommand queues the command for later, so the window may not be showing yet
            // when this method returns.
            _shell.PostExecCommand(ref standardCmdSet, 236u, 0, ref pvaIn);
        }

        void UpdateManually(Task byTask, int deltaLength)
        {
            if (byTask.Parent != null)
            {
                // Looks up this provider's own collection by the edited task's file path, which
                // may be a different object from task.Parent.
                FileTask filetask = Tasks[byTask.Parent.FilePath];
                for (int taskIndex = 0; taskIndex < filetask.Tasks.Count; taskIndex++)
                {
                    Task currTask = filetask.Tasks[taskIndex];
                    // Tasks with markers are moved by the editor; only marker-less tasks placed
                    // after the edited one are shifted. Column changes only for tasks on the same
                    // line, while CharIndex changes for every such task.
                    if (currTask.AssociatedMarker == null && (object)currTask != (object)byTask
                        && currTask.CharIndex > byTask.CharIndex)
                    {
                        if (currTask.Line == byTask.Line)
                            currTask.Column += deltaLength;
                        currTask.CharIndex += deltaLength;
                    }
                }
            }
        }

        #endregion helper functions

        #region IVsTaskProvider

        int IVsTaskProvider.EnumTaskItems(out IVsEnumTaskItems ppenum)
        {
            // A new enumerator is built on each request from the current tasks and filter, so a
            // refresh always reflects the latest Filter value.
            ppenum = new Task.TaskEnumerator(Tasks, _currentFilter);
            return VSConstants.S_OK;
        }

        int IVsTaskProvider.ImageList(out IntPtr phImageList)
        {
            phImageList = IntPtr.Zero;
            return VSConstants.E_NOTIMPL;
        }

        int IVsTaskProvider.OnTaskListFinalRelease(IVsTaskList pTaskList)
        {
            int _ret = VSConstants.S_OK;
            if (_taskCookie != 0 && pTaskList != null)
            {
                // The cookie is zeroed after unregistering, so a later Unadvise does not
                // unregister a second time.
                _ret = pTaskList.UnregisterTaskProvider(_taskCookie);
                _taskCookie = 0;
            }
            return _ret;
        }

        int IVsTaskProvider.ReRegistrationKey(out string pbstrKey)
        {
            pbstrKey = string.Empty;
            return VSConstants.E_NOTIMPL;
        }

        int IVsTaskProvider.SubcategoryList(uint cbstr, string[] rgbstr, out uint pcActual)
        {
            pcActual = 0;
            return VSConstants.E_NOTIMPL;
        }

        #endregion IVsTaskProvider

        #region IVsTaskProvider3

        int IVsTaskProvider3.GetColumn(int iColumn, VSTASKCOLUMN[] pColumn)
        {
            // The column index is cast straight to TaskListColumns. Its name serves as canonical
            // name, heading and localized name unless a case below overrides it.
            Task.TaskListColumns _col = (Task.TaskListColumns)iColumn;
            string _colString = _col.ToString();

            pColumn[0].iField = iColumn;
            pColumn[0].bstrCanonicalName = _colString;
            pColumn[0].bstrHeading = _colString;
            pColumn[0].bstrLocalizedName = _colString;
            pColumn[0].bstrTip = string.Empty;
            pColumn[0].cxMinWidth = 0;
            pColumn[0].fAllowHide = 1;
            pColumn[0].fAllowUserSort = 1;
            pColumn[0].fDescendingSort = 0;
            pColumn[0].fDynamicSize = 0;
            pColumn[0].fFitContent = 0;
            pColumn[0].fMoveable = 1;
            pColumn[0].fShowSortArrow = 1;
            pColumn[0].fSizeable = 1;
            pColumn[0].fVisibleByDefault = 1;
            pColumn[0].iDefaultSortPriority = -1;
            pColumn[0].iImage = -1;
            // Common defaults are filled in first, and each case adjusts only what differs. An
            // index that no case names returns E_NOTIMPL after the defaults have already been
            // written into pColumn[0].
            switch ((Task.TaskListColumns)iColumn)
            {
                case Task.TaskListColumns.Order:
                    // The Order column has no heading and cannot be moved. Its sort priority of 0
                    // makes it the default sort; every other column has -1.
                    pColumn[0].bstrHeading = string.Empty;
                    pColumn[0].bstrTip = "Default Order";
                    pColumn[0].fFitContent = 1;
                    pColumn[0].fMoveable = 0;
                    pColumn[0].cxDefaultWidth = 25;
                    pColumn[0].iDefaultSortPriority = 0;
                    pColumn[0].cxMinWidth = 18;
                    break;

                case Task.TaskListColumns.Word:
                    pColumn[0].cxDefaultWidth = 100;
                    break;

                case Task.TaskListColumns.Error:
                    pColumn[0].cxDefaultWidth = 80;
                    break;

                case Task.TaskListColumns.File:
                    pColumn[0].cxDefaultWidth = 120;
                    break;

                case Task.TaskListColumns.Line:
                    pColumn[0].cxDefaultWidth = 55;
                    break;

                case Task.TaskListColumns.Column:
                    pColumn[0].cxDefaultWidth = 55;
                    break;

                case Task.TaskListColumns.Project:
                    pColumn[0].cxDefaultWidth = 200;
                    pColumn[0].fDynamicSize = 1;
                    break;

                case Task.TaskListColumns.Locale:
                    pColumn[0].cxDefaultWidth = 55;
                    break;

                default:
                    return VSConstants.E_NOTIMPL;
            }
            return VSConstants.S_OK;
        }

        int IVsTaskProvider3.GetColumnCount(out int pnColumns)
        {
            // The count equals the number of declared TaskListColumns values, and GetColumn is
            // queried with indexes up to that count.
            pnColumns = Enum.GetValues(typeof(Task.TaskListColumns)).Length;
            return VSConstants.S_OK;
        }

        int IVsTaskProvider3.GetProviderFlags(out uint tpfFlags)
        {
            tpfFlags = 3u;
            return VSConstants.S_OK;
        }

        int IVsTaskProvider3.GetProviderGuid(out Guid pguidProvider)
        {
            // IsTaskProviderActive compares against this same GUID, so the two must stay equal for
            // SetAsActiveProvider to detect that the provider is already active.
            pguidProvider = Guids.TaskProvider;
            return VSConstants.S_OK;
        }

        int IVsTaskProvider3.GetProviderName(out string pbstrName)
        {
            pbstrName = "VelteNor IntelliSpell";
            return VSConstants.S_OK;
        }

        int IVsTaskProvider3.GetProviderToolbar(out Guid pguidGroup, out uint pdwID)
        {
            pguidGroup = Guids.PackageCmdSet;
            pdwID = 8192u;
            return VSConstants.S_OK;
        }

        int IVsTaskProvider3.GetSurrogateProviderGuid(out Guid pguidProvider)
        {
            pguidProvider = Guid.Empty;
            return VSConstants.E_NOTIMPL;
        }

        int IVsTaskProvider3.OnBeginTaskEdit(IVsTaskItem pItem)
        {
            pItem = null;
            return VSConstants.E_NOTIMPL;
        }

        int IVsTaskProvider3.OnEndTaskEdit(IVsTaskItem pItem, int fCommitChanges, out int pfAllowChanges)
        {
            pfAllowChanges = 0;
            return VSConstants.E_NOTIMPL;
        }
        #endregion IVsTaskProvider3

        #region fields

        /// <summary>
        /// Used for provider refreshing
        /// </summary>
        public const int REFRESH_TIMEOUT = 700;

        #region tasklist provider

        System.Threading.Timer _refreshTimer;
        IServiceProvider _serviceProvider;
        /// <summary>
        /// Zero means not registered; Unadvise and OnTaskListFinalRelease both check it and reset
        /// it to zero.
        /// </summary>
        uint _taskCookie;

        #endregion tasklist provider

        FileTaskCollection _tasks;
        /// <summary>
        /// Starts empty; EnumTaskItems passes it to the enumerator, and the Filter setter changes
        /// it.
        /// </summary>
        string _currentFilter = string.Empty;
        /// <summary>
        /// Set only by SelectTasks. When not null it overrides the list's real selection in
        /// GetPrevTask and GetNextTask.
        /// </summary>
        Task _selected = null;


        #endregion fields
    }
}
