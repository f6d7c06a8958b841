/*
 * Shows one spelling issue at a time from the spell-check manager in a tool window. It turns
 * button clicks into navigation, ignore, dictionary additions or buffer edits through
 * PackageServices. Every display goes through ResetButtonStates and then ShowTask. ShowCurrentTask
 * also moves the editor to the issue and hides the tool window when no issue is returned. When the
 * CheckTyping option is on, Change and Change All edit the text without refreshing at once. Change
 * disables input and waits for the document's notification, while Change All routes notifications
 * into a debounce timer that refreshes on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace C1.MellaTro
{
	/// <summary>
	/// Represents the spelling checker tool window.
	/// </summary>
	internal class SpellResultsControl : UserControl, IVsWindowFrameNotify
	{
        #region Variables
        /// <summary>
        /// Delay in milliseconds for the one-shot timer; each PerformTimerUpdate call restarts it,
        /// so a burst of notifications yields one refresh 200 ms after the last one.
        /// </summary>
        private const int UPDATEDELAY = 200;
        /// <summary>
        /// Created with only a callback, so it stays idle until Change is called; the callback runs
        /// on a thread-pool thread, which is why OnTimerCallback marshals back through Invoke.
        /// </summary>
        private System.Threading.Timer timer;
        private Label labNotInDictionary;
        private Label labSuggestions;
        private Button btnAdd;
        private Button btnChangeAll;
        private Button btnChange;
        private Button btnIgnoreAll;
        private TextBox tbWord;
        private Button btnNext;
        private Button btnPrevious;
        private ListBox lbSuggestions;
        private TextBox tbChangeTo;
        private Label labChangeTo;
        private SpellIssue _currentTask;
        private SpellCheckResult _taskType;
        private ToolWindowPane _toolWindowPane;
        /// <summary>
        /// True only while DocumentTableHelper.a opens a document, so OnShow can tell a hide raised
        /// by that open from a user hide.
        /// </summary>
        private bool _updateTask;
        /// <summary>
        /// Position flags from the last UpdateFramePosition call, read when the window is hidden.
        /// </summary>
        private VSSETFRAMEPOS _framePos;
        /// <summary>
        /// Static, so it is shared by every instance; it guards _activeDocument and _timerDocuments
        /// between the UI thread and the timer thread.
        /// </summary>
        private static object _lock = new object();
        private DocumentChecker _activeDocument;
        /// <summary>
        /// Documents subscribed to PerformTimerUpdate; the Contains check keeps duplicates out, and
        /// the timer callback unsubscribes each one and empties the list.
        /// </summary>
        private List<DocumentChecker> _timerDocuments = new List<DocumentChecker>();
        private IContainer components;
        #endregion Variables 

        #region Ctor

        internal SpellResultsControl()
		{
			this.InitializeComponent();
			this.labNotInDictionary.Text = Properties.Resources.NotInDictionary;
			this.btnChange.Text = Properties.Resources.ChangeWord;
			timer = new System.Threading.Timer(OnTimerCallback);
		}
        #endregion Ctor

        /// <summary>
        /// The mode decides which manager call LoadCurrentWord uses to fetch the issue.
        /// </summary>
        internal SpellCheckResult GetMode()
        {
            return _taskType;
        }

        internal void SetMode(SpellCheckResult value)
        {
            _taskType = value;
        }

        #region Internal Methods

		internal void LoadCurrentWord()
		{
			// InDocument mode uses d(); any other mode uses j(), the same call ShowCurrentTask
			// makes for WordTarget.Current.
			SpellIssue task = (_taskType == SpellCheckResult.InDocument ? PackageServices.GetSpellCheckManager().d() : PackageServices.GetSpellCheckManager().j());
            // The controls may only be touched on the UI thread, so a call from another thread is
            // marshalled with a blocking Invoke.
            if (this.InvokeRequired)
            {
                this.Invoke(new ShowWordDelegate(this.DisplayTask), task);
            }
            else
            {
                DisplayTask(task);
            }

        }
        /// <summary>
        /// Sets tools window pane.
        /// </summary>
        /// <param name="toolWindowPane">Parent tool window pane.</param>
        internal void SetToolWindowPane(ToolWindowPane toolWindowPane)
        {
            _toolWindowPane = toolWindowPane;
        }

        #endregion Interanal Methods

        #region Private Methods

        private void UpdateFramePosition()
        {
            // GetFramePos fills a one-element array; only the position flags are kept, and the
            // guid and coordinates are discarded.
            VSSETFRAMEPOS[] pos = new VSSETFRAMEPOS[1];
            Guid guid;
            int x, y, w, h;
            ((IVsWindowFrame) _toolWindowPane.Frame).
                GetFramePos(pos, out guid, out x, out y, out w, out h);   
            _framePos = pos[0];    
        }

        /// <summary>
        /// Expects ResetButtonStates to have emptied the list first, since suggestions are
        /// appended. Selecting index 0 raises SelectedIndexChanged, which copies the first
        /// suggestion into the Change To box and enables both Change buttons. A null task skips all
        /// of this but still clears _currentTask.
        /// </summary>
        private void ShowTask(SpellIssue task)
        {
            if (task != null)
            {
                tbWord.Text = task.g();
                if (!task.a())
                {
                    string[] suggestions = PackageServices.GetSuggestions2(task);
                    foreach (string s in suggestions)
                    {
                        lbSuggestions.Items.Add(s);
                    }
                    if (suggestions.Length == 0)
                        lbSuggestions.Enabled = false;
                    else
                        lbSuggestions.SelectedIndex = 0;
                }
                PackageServices.GetSpellCheckManager().a(new SpellIssue[] { task });
            }
            _currentTask = task;
        }

        /// <summary>
        /// Fetches the issue for the target, asks it to navigate the editor, and shows it; if no
        /// issue comes back or navigation fails, the package hides the tool window instead.
        /// </summary>
        private void ShowCurrentTask(WordTarget target)
        {
            SpellIssue task = null;
            switch (target)
            {
                case WordTarget.Next:
                    task = PackageServices.GetSpellCheckManager().m();
                    break;
                case WordTarget.Previous:
                    task = PackageServices.GetSpellCheckManager().g();
                    break;
                case WordTarget.Current:
                    task = PackageServices.GetSpellCheckManager().j();
                    break;
            }
            if (task != null)
            {
                // Any result other than S_OK, including S_FALSE, counts as failure and leads to
                // hiding.
                if (((IVsTaskItem)task).NavigateTo() != VSConstants.S_OK)
                    task = null;
            }
            if (task != null)
            {
                ResetButtonStates(task);
                ShowTask(task);
            }
            else
            {
                ((MellaTro)_toolWindowPane.Package).HideToolWindow();
        }
        }

		/// <summary>
		/// With a null task every input is disabled. When a() is true, Change is relabelled Delete
		/// and enabled, while the suggestions, Change To, Ignore All and Add controls are disabled.
		/// Change All always starts disabled and is enabled only by selecting a suggestion or
		/// typing a replacement.
		/// </summary>
		private void ResetButtonStates(SpellIssue task)
		{
			labNotInDictionary.Text = task != null && task.a() ? 
				Properties.Resources.RepeatedWord : Properties.Resources.NotInDictionary;
			tbWord.Text = "";
			tbChangeTo.Text = "";
			lbSuggestions.Items.Clear();
			lbSuggestions.Enabled = task != null && !task.a();
			tbChangeTo.Enabled = task != null && !task.a();
			btnIgnoreAll.Enabled = task != null && !task.a();
			tbWord.Enabled = task != null;
			btnNext.Enabled = task != null;
			btnPrevious.Enabled = task != null;
			btnAdd.Enabled = task != null && !task.a(); 
			if (task != null && task.a())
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

		/// <summary>
		/// Order matters: the reset clears the suggestion list that ShowTask then fills.
		/// </summary>
		private void DisplayTask(SpellIssue task)
		{
			ResetButtonStates(task);
			ShowTask(task);
		}
        #endregion Private Methods

        #region Events

		private void OnPreviousClick(object sender, EventArgs e)
		{
			ShowCurrentTask(WordTarget.Previous);
		}

		private void OnNextClick(object sender, EventArgs e)
		{
			ShowCurrentTask(WordTarget.Next);
		}

		/// <summary>
		/// Re-reads the current issue even when none was shown, so the window hides if the manager
		/// has nothing left.
		/// </summary>
		private void OnIgnoreAllClick(object sender, EventArgs e)
		{
			if (_currentTask != null)
			{
				PackageServices.GetSpellCheckManager().a(_currentTask);
                PackageServices.GetSpellCheckManager().ja();
			}
			ShowCurrentTask(WordTarget.Current);
		}

		private void OnAddClick(object sender, EventArgs e)
		{
		    if (_currentTask != null)
		    {
		        // The word text g() goes into the user dictionary before the same two manager
		        // calls that Ignore All makes.
		        PackageServices.GetSpellChecker().UserDictionary.AddWord(_currentTask.g());
                PackageServices.GetSpellCheckManager().a(_currentTask);
                PackageServices.GetSpellCheckManager().ja();
		    }
			ShowCurrentTask(WordTarget.Current);
		}

		/// <summary>
		/// Acts only when the issue has a document and a replacement exists. That is an empty
		/// string when a() is true, or else the Change To text. Without either, it just refreshes.
		/// With CheckTyping on, the refresh is left to OnDocumentCollectionChanged.
		/// </summary>
		private void OnChangeClick(object sender, EventArgs e)
        {
            bool showTask = true;
            if (_currentTask != null && _currentTask.h() != null)
            {
                if (_currentTask.a() || tbChangeTo.Text.Length > 0)
                {
                    // Captured before the document is opened, because _currentTask is replaced by
                    // the manager's result below.
                    SourceToken ts = new SourceToken(_currentTask);
                    // Kept locally so the handler can still be removed from this document when the
                    // manager returns null.
                    DocumentChecker doc = _currentTask.h();
                    string path = _currentTask.h().g();
                    _updateTask = true;
                    IVsTextLines lines;
                    int ret = DocumentTableHelper.a(path, VSConstants.LOGVIEWID_TextView, out lines);
                    _updateTask = false;
                    if (ret == VSConstants.S_OK && lines != null)
                    {
				        string word = _currentTask.a() ? "" : tbChangeTo.Text;
				        showTask = !PackageServices.GetOptions(false).CheckTyping || _currentTask.h() == null;
                        if (!showTask)
                        {
					        // Input is disabled and the handler attached before the edit, so the
					        // notification raised by the edit is not missed.
					        EnterCriticalSection();
					        _currentTask.h().a(new TaskChangedHandler(OnDocumentCollectionChanged));
                        }
                        // The manager returns the issue to show next, or null when it could not
                        // apply the change.
                        _currentTask = PackageServices.GetSpellCheckManager().a(path, ts, lines, word, showTask);
                        if (_currentTask == null)
                        {
                            PackageServices.ShowMessage(Properties.Resources.TaskNotFound);
                            if (!showTask)
                            {
                                // No edit was made, so no change notification will come.
                                doc.b(new TaskChangedHandler(OnDocumentCollectionChanged));
                                showTask = true;
                            }
                        }
				        else if(showTask)
                            PackageServices.GetSpellCheckManager().ja();
                    }
                }
            }
            if(showTask)
			    ShowCurrentTask(WordTarget.Current);
        }

        /// <summary>
        /// Replaces every issue in every checked document whose word matches the current one,
        /// opening a document only if it has a match.
        /// </summary>
        private void OnChangeAllClick(object sender, EventArgs e)
        {
            bool taskChanged = false;
            bool showTask = true;
            if (_currentTask != null && _currentTask.h() != null && tbChangeTo.Text.Length > 0)
            {
                string fromWord = _currentTask.g();
                string toWord = tbChangeTo.Text;
                // Example: "teh" to "Teh" differ only in case, so matching becomes case-sensitive
                // and only exact "teh" issues change; "teh" to "the" matches "Teh" and "TEH" as
                // well.
                bool sameCase = (string.Compare(fromWord, toWord, true) == 0);
                showTask = !PackageServices.GetOptions(false).CheckTyping;

                if (!showTask)
                    EnterCriticalSection();
                foreach (string path in PackageServices.GetSpellCheckManager().i().a())
                {
                    DocumentChecker doc = PackageServices.GetSpellCheckManager().i().a(path);
                    if (doc != null)
                    {
                        bool foundMatch = false;
                        // Stops at the first match; the loop only decides whether the document
                        // must be opened.
                        for (int i = 0, c = doc.h().Count; i < c && !foundMatch; i++)
                        {
                            foundMatch = (string.Compare(doc.h().a(i).g(), fromWord, !sameCase) == 0);
                        }
                        if (foundMatch)
                        {
                            IVsTextLines lines;
                            _updateTask = true;
                            int ret = DocumentTableHelper.a(path, VSConstants.LOGVIEWID_TextView, out lines);
                            _updateTask = false;
                            if (ret == VSConstants.S_OK && lines != null)
                            {
                                doc = PackageServices.GetSpellCheckManager().i().a(path);
                                if (doc != null)
                                {
                                    // Subscribed before editing, so each change notification from
                                    // these edits restarts the timer.
                                    doc.a(new TaskChangedHandler(PerformTimerUpdate));
                                    for (int j = 0; j < doc.h().Count; j++)
                                    {
                                        SpellIssue task = doc.h().a(j);
                                        if (string.Compare(task.g(), fromWord, !sameCase) == 0)
                                        {
                                            taskChanged = true;
                                            PackageServices.GetSpellCheckManager().a(task, lines, toWord, showTask);
                                            // Stepping j back makes the loop read index j again,
                                            // which keeps the scan correct when a change removes
                                            // the issue from the list and later issues move down
                                            // one.
                                            if (showTask)
                                                j--;
                                        }
                                    }
                                    if (!taskChanged)
                                    {
                                        doc.b(new TaskChangedHandler(PerformTimerUpdate));
                                    }
                                }
                            }
                        }
                    }
                }
                if(showTask)
                    PackageServices.GetSpellCheckManager().ja();
            }
            // If CheckTyping is on and something changed, the timer performs the refresh;
            // otherwise no notification will arrive, so refresh now, which also re-enables the
            // controls.
            if(showTask || !taskChanged)
                ShowCurrentTask(WordTarget.Current);
        }

        private void OnSuggestionsSelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting tbChangeTo.Text also raises OnTextBoxTextChanged, which sets the same two
            // buttons.
            tbChangeTo.Text = lbSuggestions.SelectedIndex >= 0 ? lbSuggestions.Text : "";
            btnChange.Enabled = btnChangeAll.Enabled = lbSuggestions.SelectedIndex >= 0;
        }

        private void OnSuggestionsDoubleClick(object sender, EventArgs e)
        {
            // Checking btnChange.Enabled keeps a double-click from changing anything while Change
            // is disabled.
            if (lbSuggestions.SelectedIndex > -1 && btnChange.Enabled)
                OnChangeClick(sender, e);
        }

        /// <summary>
        /// Labels stay enabled; the other controls come back only when ResetButtonStates runs on
        /// the next displayed issue.
        /// </summary>
        private void EnterCriticalSection()
        {
            foreach (Control c in Controls)
            {
                if (!(c is Label))
                    c.Enabled = false;
            }
        }

        /// <summary>
        /// Removes itself so it fires once per Change, then refreshes on the UI thread through
        /// Invoke.
        /// </summary>
        private void OnDocumentCollectionChanged(DocumentChecker document)
        {
            document.b(new TaskChangedHandler(OnDocumentCollectionChanged));
            Invoke(new TextChangedHandler(ExitCriticalSection));
        }

        /// <summary>
        /// Records the document and restarts the timer as a one-shot (period -1), so repeated calls
        /// keep pushing the refresh back.
        /// </summary>
        private void PerformTimerUpdate(DocumentChecker document)
        {
            lock (_lock)
            {
                _activeDocument = document;
                if (!_timerDocuments.Contains(document))
                    _timerDocuments.Add(document);
            }
            timer.Change(UPDATEDELAY, -1);
        }

        /// <summary>
        /// Unsubscribes the last document and every recorded one under the lock, so later edits no
        /// longer restart the timer, then refreshes on the UI thread.
        /// </summary>
        private void OnTimerCallback(Object status)
        {
            lock (_lock)
            {
                _activeDocument.b(new TaskChangedHandler(PerformTimerUpdate));
                foreach (DocumentChecker d in _timerDocuments)
                    d.b(new TaskChangedHandler(PerformTimerUpdate));
                _timerDocuments.Clear();
            }
            Invoke(new TextChangedHandler(RefreshAfterTimer));
        }

        private void RefreshAfterTimer()
        {
            ShowCurrentTask(WordTarget.Current);
        }

        void ExitCriticalSection()
        {
            ShowCurrentTask(WordTarget.Current);
        }

        private void OnTextBoxTextChanged(object sender, EventArgs e)
        {
            btnChange.Enabled = btnChangeAll.Enabled = tbChangeTo.Text.Length > 0;
        }

		protected override bool ProcessDialogChar(char charCode)
		{
			// A space is never tried as a mnemonic and goes straight to the base handling.
			if(charCode != ' ' &&  ProcessMnemonic(charCode))
				return true;
			return base.ProcessDialogChar(charCode);
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Events

        #region Interface Implementation

        /// <summary>
        /// Docking changes can alter the frame position, so the flags are read again.
        /// </summary>
        int IVsWindowFrameNotify.OnDockableChange(int fDockable)
        {
            UpdateFramePosition();
            return VSConstants.S_OK;
        }

        int IVsWindowFrameNotify.OnMove()
        {
            return VSConstants.S_OK;
        }

        int IVsWindowFrameNotify.OnShow(int fShow)
        {
            __FRAMESHOW show = (__FRAMESHOW)fShow;
			switch (show)
			{
				// On show, the position is recorded and the issue reloaded from scratch.
				case __FRAMESHOW.FRAMESHOW_WinShown:
					UpdateFramePosition();
					_currentTask = null;
					LoadCurrentWord();
					break;
				case __FRAMESHOW.FRAMESHOW_WinHidden:
					// The issue is kept only when the frame is an MDI child or tab and the hide
					// happened while a document was being opened for a change; every other hide
					// forgets it.
					if (!(_framePos == VSSETFRAMEPOS.SFP_fMdiChild ||
						  _framePos == VSSETFRAMEPOS.SFP_fTab) || !_updateTask)
						_currentTask = null;
					Cleanup();
					break;
            }
            return VSConstants.S_OK;
        }

        int IVsWindowFrameNotify.OnSize()
        {
            return VSConstants.S_OK;
        }

		/// <summary>
		/// Clears only the word and the suggestions; button states stay until the next
		/// ResetButtonStates.
		/// </summary>
		private void Cleanup()
		{
			tbWord.Text = "";
			lbSuggestions.Items.Clear();
		}

		#endregion Interface Implementation

        #region Windows Form Designer generated code

        private void InitializeComponent()
		{
            this.labNotInDictionary = new System.Windows.Forms.Label();
            this.labSuggestions = new System.Windows.Forms.Label();
            this.btnChangeAll = new System.Windows.Forms.Button();
            this.btnChange = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnIgnoreAll = new System.Windows.Forms.Button();
            this.tbWord = new System.Windows.Forms.TextBox();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.lbSuggestions = new System.Windows.Forms.ListBox();
            this.tbChangeTo = new System.Windows.Forms.TextBox();
            this.labChangeTo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labNotInDictionary
            // 
            this.labNotInDictionary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labNotInDictionary.AutoSize = true;
            this.labNotInDictionary.Location = new System.Drawing.Point(3, 4);
            this.labNotInDictionary.Name = "labNotInDictionary";
            this.labNotInDictionary.Size = new System.Drawing.Size(88, 13);
            this.labNotInDictionary.TabIndex = 0;
            this.labNotInDictionary.Text = "N&ot in Dictionary:";
            // 
            // labSuggestions
            // 
            this.labSuggestions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labSuggestions.AutoSize = true;
            this.labSuggestions.Location = new System.Drawing.Point(3, 105);
            this.labSuggestions.Name = "labSuggestions";
            this.labSuggestions.Size = new System.Drawing.Size(68, 13);
            this.labSuggestions.TabIndex = 4;
            this.labSuggestions.Text = "&Suggestions:";
            // 
            // btnChangeAll
            // 
            this.btnChangeAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnChangeAll.Location = new System.Drawing.Point(167, 188);
            this.btnChangeAll.Name = "btnChangeAll";
            this.btnChangeAll.Size = new System.Drawing.Size(85, 25);
            this.btnChangeAll.TabIndex = 11;
            this.btnChangeAll.Text = "Change A&ll";
            this.btnChangeAll.UseVisualStyleBackColor = true;
            this.btnChangeAll.Click += new System.EventHandler(this.OnChangeAllClick);
            // 
            // btnChange
            // 
            this.btnChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChange.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnChange.Location = new System.Drawing.Point(167, 157);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(85, 25);
            this.btnChange.TabIndex = 10;
            this.btnChange.Text = "&Change";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.OnChangeClick);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAdd.Location = new System.Drawing.Point(167, 114);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(85, 25);
            this.btnAdd.TabIndex = 9;
            this.btnAdd.Text = "&Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.OnAddClick);
            // 
            // btnIgnoreAll
            // 
            this.btnIgnoreAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnIgnoreAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnIgnoreAll.Location = new System.Drawing.Point(167, 70);
            this.btnIgnoreAll.Name = "btnIgnoreAll";
            this.btnIgnoreAll.Size = new System.Drawing.Size(85, 25);
            this.btnIgnoreAll.TabIndex = 8;
            this.btnIgnoreAll.Text = "&Ignore All";
            this.btnIgnoreAll.UseVisualStyleBackColor = true;
            this.btnIgnoreAll.Click += new System.EventHandler(this.OnIgnoreAllClick);
            // 
            // tbWord
            // 
            this.tbWord.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbWord.Location = new System.Drawing.Point(6, 24);
            this.tbWord.Name = "tbWord";
            this.tbWord.ReadOnly = true;
            this.tbWord.Size = new System.Drawing.Size(148, 20);
            this.tbWord.TabIndex = 1;
            this.tbWord.TabStop = false;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnNext.Location = new System.Drawing.Point(167, 39);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(85, 25);
            this.btnNext.TabIndex = 7;
            this.btnNext.Text = "&Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.OnNextClick);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrevious.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPrevious.Location = new System.Drawing.Point(167, 8);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(85, 25);
            this.btnPrevious.TabIndex = 6;
            this.btnPrevious.Text = "&Previous";
            this.btnPrevious.UseVisualStyleBackColor = true;
            this.btnPrevious.Click += new System.EventHandler(this.OnPreviousClick);
            // 
            // lbSuggestions
            // 
            this.lbSuggestions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbSuggestions.FormattingEnabled = true;
            this.lbSuggestions.IntegralHeight = false;
            this.lbSuggestions.Location = new System.Drawing.Point(5, 126);
            this.lbSuggestions.Name = "lbSuggestions";
            this.lbSuggestions.Size = new System.Drawing.Size(148, 181);
            this.lbSuggestions.TabIndex = 5;
            this.lbSuggestions.SelectedIndexChanged += new System.EventHandler(this.OnSuggestionsSelectedIndexChanged);
            this.lbSuggestions.DoubleClick += new System.EventHandler(this.OnSuggestionsDoubleClick);
            // 
            // tbChangeTo
            // 
            this.tbChangeTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbChangeTo.Location = new System.Drawing.Point(6, 74);
            this.tbChangeTo.Name = "tbChangeTo";
            this.tbChangeTo.Size = new System.Drawing.Size(148, 20);
            this.tbChangeTo.TabIndex = 3;
            this.tbChangeTo.TextChanged += new System.EventHandler(this.OnTextBoxTextChanged);
            // 
            // labChangeTo
            // 
            this.labChangeTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labChangeTo.AutoSize = true;
            this.labChangeTo.Location = new System.Drawing.Point(3, 55);
            this.labChangeTo.Name = "labChangeTo";
            this.labChangeTo.Size = new System.Drawing.Size(63, 13);
            this.labChangeTo.TabIndex = 2;
            this.labChangeTo.Text = "Change &To:";
            // 
            // SpellResultsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labChangeTo);
            this.Controls.Add(this.tbChangeTo);
            this.Controls.Add(this.lbSuggestions);
            this.Controls.Add(this.labSuggestions);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.tbWord);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.labNotInDictionary);
            this.Controls.Add(this.btnChangeAll);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnIgnoreAll);
            this.MinimumSize = new System.Drawing.Size(248, 224);
            this.Name = "ToolWindowControl";
            this.Size = new System.Drawing.Size(258, 314);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code

        #region Private types

        /// <summary>
        /// Which issue ShowCurrentTask asks the spell-check manager for.
        /// </summary>
        private enum WordTarget
        {
            Next,
            Previous,
            Current
        }

        /// <summary>
        /// Signature used to marshal DisplayTask onto the UI thread in LoadCurrentWord.
        /// </summary>
        private delegate void ShowWordDelegate(SpellIssue task);
        #endregion Private types
    }
}
