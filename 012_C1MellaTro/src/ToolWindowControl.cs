/*
 * Runs a spell-check tool window that shows one task at a time (a word not in the dictionary, or a
 * repeated word), with its suggestions and buttons to step, ignore, add or replace. OnShow and the
 * navigation buttons fetch a task from Helper.TaskProvider. UpdateUI then resets the controls, and
 * AttachToTask fills them and records _currentTask, which every action handler reads. Change and
 * Change All open documents and edit them through UpdateTaskText. When typing checks are on, the
 * controls are disabled and the next task is chosen only after FileTask.TextChanged fires:
 * directly for Change, or through a debounce timer for Change All. _isDocOpened marks a document
 * opening in progress, so that a hide notification during it can keep _currentTask.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace C1.MellaTro
{
    partial class ToolWindowControl : UserControl, IVsWindowFrameNotify
    {
        /// <summary>
        /// Guards _lastFileTask, which is written by TextChanged notifications and by the timer
        /// callback, which runs on a thread-pool thread.
        /// </summary>
        static object _locker = new object();
        /// <summary>
        /// Quiet period in milliseconds: the timer fires 200 ms after the last TextChanged
        /// notification of a Change All, so notifications from several files lead to a single move
        /// to the next task.
        /// </summary>
        const int LAST_CHANGE_ALL = 200;

        /// <summary>
        /// Built with no due time, so it stays idle until TextChangedAllCallback arms it; the
        /// Infinite period makes each arming fire once.
        /// </summary>
        System.Threading.Timer _timer;
        /// <summary>
        /// The task the controls describe; null when there is none or after it is released on show
        /// or hide.
        /// </summary>
        Task _currentTask;
        CommandSource _source;
        Microsoft.VisualStudio.Shell.ToolWindowPane _pane;
        /// <summary>
        /// True only while a change handler is inside DocHelper.OpenDocument; the hide branch of
        /// OnShow reads it.
        /// </summary>
        bool _isDocOpened;
        /// <summary>
        /// Dock position, refreshed by UpdateFramePos when the window is shown or its dockable
        /// state changes.
        /// </summary>
        VSSETFRAMEPOS _framePos;
        /// <summary>
        /// The FileTask that notified most recently during a Change All; the timer callback
        /// detaches its handler.
        /// </summary>
        FileTask _lastFileTask;

        internal ToolWindowControl()
        {
            InitializeComponent();

            labNotInDictionary.Text = Properties.Resources.NotInDictionary;
            btnChange.Text = Properties.Resources.ChangeWord;

            _timer = new System.Threading.Timer(new System.Threading.TimerCallback(TimerCallback));
        }

        /// <summary>
        /// Chooses how OnShow finds its task: the selected Task List item for
        /// CommandSource.TaskList, otherwise the task at the document caret.
        /// </summary>
        internal CommandSource Source
        {
            get { return _source; }
            set { _source = value; }
        }

        // This is implemented to get keyboard mnemonics working in the tool window
        protected override bool ProcessDialogChar(char charCode)
        {
            // Characters such as N for the &Next button go to ProcessMnemonic; space is left to
            // the base handling.
            if (charCode != ' ' && ProcessMnemonic(charCode))
            {
                return true;
            }
            return base.ProcessDialogChar(charCode);
        }

        #region IVsWindowFrameNotify
        int IVsWindowFrameNotify.OnDockableChange(int fDockable)
        {
            // Keeps _framePos current so the hide branch of OnShow can test the dock position.
            UpdateFramePos();
            return VSConstants.S_OK;
        }

        int IVsWindowFrameNotify.OnMove()
        {
            return VSConstants.S_OK;
        }

        int IVsWindowFrameNotify.OnShow(int fShow)
        {
            // Other show states fall through with no action.
            switch ((__FRAMESHOW)fShow)
            {
                case __FRAMESHOW.FRAMESHOW_WinShown:
                    UpdateFramePos();
                    // OnShow always fetches the task again, so the old one is dropped first.
                    _currentTask = null;
                    OnShow();
                    break;
                case __FRAMESHOW.FRAMESHOW_WinHidden:
                    // When the frame is docked left or top and a change handler is opening a
                    // document, _currentTask is kept so the handler can still use it. In every
                    // other case it is released.
                    if ((_framePos == VSSETFRAMEPOS.SFP_fDockLeft || _framePos == VSSETFRAMEPOS.SFP_fDockTop) && _isDocOpened)
                    {
                        // Don't release a current task during doc opening
                    }
                    else
                    {
                        _currentTask = null;
                    }
                    OnClose();
                    break;
            }
            return VSConstants.S_OK;
        }

        int IVsWindowFrameNotify.OnSize()
        {
            return VSConstants.S_OK;
        }
        #endregion

        void OnClose()
        {
            tbWord.Text = string.Empty;
            lbSuggestions.Items.Clear();
        }

        internal void OnShow()
        {
            // The task may be null; UIChangesCallback then leaves all task controls disabled.
            Task task = (_source == CommandSource.TaskList)
                ? Helper.TaskProvider.GetSelectedTask()
                : Helper.TaskProvider.GetTaskByDocCaret();

            // Runs the UI update on the control's thread when OnShow is called from another
            // thread.
            if (InvokeRequired)
            {
                Invoke(new UIChangesDelegate(UIChangesCallback), new object[] { task });
            }
            else
            {
                UIChangesCallback(task);
            }
        }

        internal void SetToolWindowPane(Microsoft.VisualStudio.Shell.ToolWindowPane pane)
        {
            _pane = pane;
        }

        void UpdateFramePos()
        {
            // GetFramePos fills a one-element array; only the position flags are kept and the
            // coordinates are discarded.
            VSSETFRAMEPOS[] pos = new VSSETFRAMEPOS[1];
            Guid guidRelativeTo;
            int x, y, w, h;

            ((IVsWindowFrame)_pane.Frame).GetFramePos(pos, out guidRelativeTo, out x, out y, out w, out h);
            _framePos = pos[0];
        }

        void AttachToTask(Task task)
        {
            // A null task leaves the controls as UpdateUI set them and only clears _currentTask.
            if (task != null)
            {
                tbWord.Text = task.Word;

                // Repeated words get no suggestions; their list stays empty and disabled by
                // UpdateUI.
                if (!task.Duplicate)
                {
                    string[] suggestions = Helper.GetSuggestions(task);

                    for (int i = 0; i < suggestions.Length; i++)
                    {
                        lbSuggestions.Items.Add(suggestions[i]);
                    }

                    if (suggestions.Length == 0)
                    {
                        lbSuggestions.Enabled = false;
                    }
                    else
                    {
                        // Selecting the first suggestion raises SelectedIndexChanged, which copies
                        // it into tbChangeTo and enables Change and Change All.
                        lbSuggestions.SelectedIndex = 0;
                    }
                }

                // Syncs the Task List selection, so a later MoveTo.Selected starts from this task.
                Helper.TaskProvider.SelectTasks(new Task[] { task });
            }

            _currentTask = task;
        }

        enum MoveTo { Next, Prev, Selected }

        void MoveToTask(MoveTo moveTo)
        {
            Task task = null;

            switch (moveTo)
            {
                case MoveTo.Next:
                    task = Helper.TaskProvider.GetNextTask();
                    break;

                case MoveTo.Prev:
                    task = Helper.TaskProvider.GetPrevTask();
                    break;

                case MoveTo.Selected:
                    task = Helper.TaskProvider.GetSelectedTask();
                    break;
            }

            // A task whose NavigateTo fails is treated as no task at all.
            if (task != null && ((IVsTaskItem)task).NavigateTo() != VSConstants.S_OK)
            {
                task = null;
            }

            // With no reachable task, the package hides the tool window.
            if (task != null)
            {
                UpdateUI(task);
                AttachToTask(task);
            }
            else
            {
                ((MellaTro)_pane.Package).HideToolWindow();
            }
        }

        /// <summary>
        /// For a repeated word, the label shows RepeatedWord, Change becomes an enabled Delete
        /// button, and the suggestions, change-to box, Add and Ignore All are disabled. For other
        /// tasks, Change stays disabled until replacement text exists. Change All always starts
        /// disabled and is enabled only by selecting a suggestion or typing.
        /// </summary>
        void UpdateUI(Task task)
        {
            tbChangeTo.Text = string.Empty;
            tbWord.Text = string.Empty;
            lbSuggestions.Items.Clear();

            labNotInDictionary.Text = (task != null && task.Duplicate)
                ? Properties.Resources.RepeatedWord
                : Properties.Resources.NotInDictionary;

            lbSuggestions.Enabled = tbChangeTo.Enabled = task != null && !task.Duplicate;
            btnAdd.Enabled = task != null && !task.Duplicate;

            tbWord.Enabled = btnNext.Enabled = btnPrevious.Enabled = task != null;
            btnIgnoreAll.Enabled = task != null && !task.Duplicate;

            if (task != null && task.Duplicate)
            {
                btnChange.Enabled = true;
                btnChange.Text = Properties.Resources.DeleteWord;
            }
            else
            {
                btnChange.Enabled = false;
                btnChange.Text = Properties.Resources.ChangeWord;
            }
            btnChangeAll.Enabled = false;
        }

        delegate void UIChangesDelegate(Task task);
        /// <summary>
        /// UpdateUI must run first, because it clears the list that AttachToTask then fills.
        /// </summary>
        void UIChangesCallback(Task task)
        {
            UpdateUI(task);
            AttachToTask(task);
        }

        void btnPrevious_Click(object sender, EventArgs e)
        {
            MoveToTask(MoveTo.Prev);
        }

        void btnNext_Click(object sender, EventArgs e)
        {
            MoveToTask(MoveTo.Next);
        }

        /// <summary>
        /// Ignores every occurrence, refreshes the list, then navigates to whatever task is
        /// selected afterward.
        /// </summary>
        void btnIgnoreAll_Click(object sender, EventArgs e)
        {
            if (_currentTask != null)
            {
                Helper.TaskProvider.IgnoreAllTask(_currentTask);
                Helper.TaskProvider.Refresh();
            }

            MoveToTask(MoveTo.Selected);
        }

        void btnAdd_Click(object sender, EventArgs e)
        {
            if (_currentTask != null)
            {
                // The word goes into the user dictionary, and its existing occurrences are ignored
                // as well.
                Helper.SpellChecker.UserDictionary.AddWord(_currentTask.Word);
                Helper.TaskProvider.IgnoreAllTask(_currentTask);
                Helper.TaskProvider.Refresh();
            }

            MoveToTask(MoveTo.Selected);
        }

        void btnChange_Click(object sender, EventArgs e)
        {
            bool refresh = true;

            // A repeated word is replaced with an empty string, which deletes it; any other word
            // needs non-empty text in tbChangeTo.
            if (_currentTask != null && _currentTask.Parent != null
                && (_currentTask.Duplicate || tbChangeTo.Text.Length > 0))
            {
                TaskPersister p = new TaskPersister(_currentTask);
                // Kept in a local because _currentTask is reassigned by UpdateTaskText and may
                // become null, yet the handler must still be detached from this FileTask.
                FileTask parent = _currentTask.Parent;

                string filePath = _currentTask.Parent.FilePath;
                IVsTextLines textLines;

                _isDocOpened = true;
                int hr = DocHelper.OpenDocument(filePath, VSConstants.LOGVIEWID_TextView, out textLines);
                _isDocOpened = false;

                if (hr == VSConstants.S_OK && textLines != null)
                {
                    string text = (_currentTask.Duplicate)
                        ? string.Empty
                        : tbChangeTo.Text;

                    // With typing checks on, refresh is false, so the move to the next task waits
                    // for the document change notification. The handler is subscribed before the
                    // edit so that notification cannot be missed.
                    refresh = !Helper.GetOptions(false).CheckTyping || _currentTask.Parent == null;

                    if (!refresh)
                    {
                        // wait till the document changes,
                        DisableControls();
                        _currentTask.Parent.TextChanged += new FileTaskTextChangedHandler(TextChangedCallback);
                    }

                    _currentTask = Helper.TaskProvider.UpdateTaskText(filePath, p, textLines, text, refresh);

                    // A null result is reported with the TaskNotFound message.
                    if (_currentTask == null)
                    {
                        Helper.ShowMessage(Properties.Resources.TaskNotFound);
                        if (!refresh)
                        {
                            // No edit was made, so no change notification will come.
                            parent.TextChanged -= new FileTaskTextChangedHandler(TextChangedCallback);
                            refresh = true;
                        }
                    }
                    else if (refresh)
                    {
                        Helper.TaskProvider.Refresh();
                    }
                }
            }

            // Navigates now only when no change notification is awaited.
            if (refresh)
            {
                MoveToTask(MoveTo.Selected);
            }
        }

        void btnChangeAll_Click(object sender, EventArgs e)
        {
            bool changed = false;
            bool refresh = true;

            if (_currentTask != null &&
                _currentTask.Parent != null &&
                tbChangeTo.Text.Length > 0)
            {
                string oldText = _currentTask.Word;
                string newText = tbChangeTo.Text;
                // When old and new words differ only in case, matching is case-sensitive;
                // otherwise it ignores case. For example, "teh" to "the" also matches "Teh", while
                // "colour" to "Colour" matches only "colour", so words already in the new casing
                // are not counted.
                bool equal = (string.Compare(oldText, newText, true) == 0);

                refresh = !Helper.GetOptions(false).CheckTyping;

                if (!refresh)
                {
                    // wait till documents are changed,
                    DisableControls();
                }

                // for each file
                foreach (string filePath in Helper.TaskProvider.Tasks.GetAllKeys())
                {
                    FileTask ft = Helper.TaskProvider.Tasks[filePath];

                    if (ft != null)
                    {
                        // skip without opening if matched task isn't contained in the file
                        bool hasMatched = false;
                        // The scan stops at the first match; files with no match are never opened.
                        for (int i = ft.Tasks.Count, j = 0; j < i && !hasMatched; j++)
                        {
                            hasMatched = (string.Compare(ft.Tasks[j].Word, oldText, !equal) == 0);
                        }
                        if (!hasMatched)
                        {
                            continue;
                        }

                        // open it to change
                        IVsTextLines textLines;

                        _isDocOpened = true;
                        int hr = DocHelper.OpenDocument(filePath, VSConstants.LOGVIEWID_TextView, out textLines);
                        _isDocOpened = false;

                        if (hr == VSConstants.S_OK && textLines != null)
                        {
                            // Double check - file might be changed or closed
                            ft = Helper.TaskProvider.Tasks[filePath];

                            if (ft != null)
                            {
                                // Attached before the edits so their notifications reach
                                // TextChangedAllCallback.
                                ft.TextChanged += new FileTaskTextChangedHandler(TextChangedAllCallback);

                                // for each task
                                for (int i = 0; i < ft.Tasks.Count; i++)
                                {
                                    Task task = ft.Tasks[i];

                                    if (string.Compare(task.Word, oldText, !equal) == 0)
                                    {
                                        changed = true;

                                        Helper.TaskProvider.UpdateTaskText(task, textLines, newText, refresh);

                                        if (refresh)
                                        {
                                            // keep index to continue enumeration
                                            i--;
                                        }
                                    }
                                }

                                // When no replacement has been made so far, no notification will
                                // come, so the handler is detached again.
                                if (!changed)
                                {
                                    ft.TextChanged -= new FileTaskTextChangedHandler(TextChangedAllCallback);
                                }
                            }
                        }
                    }
                }

                if (refresh)
                {
                    Helper.TaskProvider.Refresh();
                }
            }

            // Moves now when refreshing, or when notifications were awaited but no edit was made,
            // since no callback would arrive.
            if (refresh || !changed)
            {
                MoveToTask(MoveTo.Selected);
            }
        }

        void lbSuggestions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // lbSuggestions.Text is the text of the selected item; with no selection, the box and
            // both change buttons are cleared and disabled.
            tbChangeTo.Text = (lbSuggestions.SelectedIndex >= 0) ? lbSuggestions.Text : string.Empty;
            btnChange.Enabled = btnChangeAll.Enabled = (lbSuggestions.SelectedIndex >= 0);
        }

        void lbSuggestions_DoubleClick(object sender, System.EventArgs e)
        {
            // Requires a selected item and an enabled Change button, so a double-click on an empty
            // or disabled list does nothing.
            if (lbSuggestions.SelectedIndex > -1 && btnChange.Enabled)
            {
                btnChange_Click(sender, e);
            }
        }

        void DisableControls()
        {
            // Labels stay enabled; everything else stays disabled until a callback moves to the
            // next task and UpdateUI enables it again.
            foreach (Control ctrl in Controls)
            {
                if (ctrl as Label == null)
                {
                    ctrl.Enabled = false;
                }
            }
        }

        void TextChangedCallback(FileTask ft)
        {
            // Detached first, so each Change triggers this handler only once.
            ft.TextChanged -= new FileTaskTextChangedHandler(TextChangedCallback);

            // Invoke runs the move on the control's UI thread.
            Invoke(new EmptyEventHandler(delegate
            {
                MoveToTask(MoveTo.Selected);
            }));
        }

        void TextChangedAllCallback(FileTask ft)
        {
            // Each notification re-arms the timer. For example, three files that notify within 200
            // ms of each other produce one TimerCallback, 200 ms after the last of them.
            lock (_locker)
            {
                // A file that notified earlier has no further need of the handler.
                if (_lastFileTask != null && _lastFileTask != ft)
                {
                    _lastFileTask.TextChanged -= new FileTaskTextChangedHandler(TextChangedAllCallback);
                }
                _lastFileTask = ft;
            }
            // Change restarts the countdown; the Infinite period keeps it to one shot.
            _timer.Change(LAST_CHANGE_ALL, System.Threading.Timeout.Infinite);
        }

        void TimerCallback(object sender)
        {
            lock (_locker)
            {
                // Detaches the last notifier; earlier files were detached as later ones notified.
                _lastFileTask.TextChanged -= new FileTaskTextChangedHandler(TextChangedAllCallback);
                _lastFileTask = null;
            }

            // The timer runs on a thread-pool thread, so the move is sent to the UI thread.
            Invoke(new EmptyEventHandler(delegate
            {
                MoveToTask(MoveTo.Selected);
            }));
        }

        private void tbChangeTo_TextChanged(object sender, EventArgs e)
        {
            // Typed text enables both change buttons, and an empty box disables them.
            btnChange.Enabled = btnChangeAll.Enabled = tbChangeTo.Text.Length > 0;
        }
    }
}
