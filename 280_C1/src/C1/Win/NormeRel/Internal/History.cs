using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;
using System.Windows.Forms;


namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Manages undo and redo stacks.
    /// </summary>
    /// <remarks>It creates its own snapshots of html document to allow unlimited number of undo/redo.</remarks>
    public class History
    {
        private List<Snapshot> _stateStorage = new List<Snapshot>();
        private IHTMLDocument2 _document;
        private bool _isNotifyChange;
        private C1WebBrowserBase _parent;
        private int _lastSelectionHashCode;
        /// <summary>
        /// Stays in the range 0 to _stateStorage.Count - 1. SaveState resets it to the last index.
        /// </summary>
        private int _currentState;
        private string _currentTransactionName;
        private string _undoTransactionName;
        private bool _isTyping;

        /// <summary>
        /// A 10-second window. While it runs, consecutive typing transactions merge into one
        /// snapshot.
        /// </summary>
        System.Windows.Forms.Timer _updateTimer = new Timer();

        /// <summary>
        /// Initializes new instance of the History class.
        /// </summary>
        /// <param name="owner"></param>
        internal History(C1WebBrowserBase owner)
        {
            _parent = owner;
            _updateTimer.Interval = 10000;

            if (_parent != null)
            {
                _parent.OnDocumentLoaded += new EventHandler(_parent_OnDocumentLoaded);
                _parent.OnNotifyChange += new NotifyChangeHandler(_parent_OnNotifyChange);
                _parent.OnChangedInt += new C1.Win.NormeRel.ChangedEventHandler(_parent_OnCommandChange);
                _parent.OnGenericHTMLEvent += new HtmlEventEventHandler(_parent_OnGenericHtmlEvent);
                _parent.OnSelectionChanged += new HtmlEventEventHandler(_parent_OnSelectionChange);
                _updateTimer.Tick += new EventHandler(_updateTimer_Tick);
            }
        }

        /// <summary>
        /// Undo a specified number of transactions.
        /// </summary>
        /// <param name="count">The number of transactions to undo.</param>
        public void Undo(int count)
        {
            if (_parent == null)
            {
                return;
            }
            if (_currentState == 0)
            {
                return;
            }

            // Clamped at the first snapshot. For example, with state 3 and count 5, the history
            // goes back to 0.
            int u = _currentState >= count ? _currentState - count : 0;

            RestoreSnapshot(u, true);
        }
        /// <summary>
        /// Redo a specified number of transactions.
        /// </summary>
        /// <param name="count">The number of transactions to redo.</param>
        public void Redo(int count)
        {
            if (_parent == null)
            {
                return;
            }
            // If current + count would pass the end, the target becomes the last index. For
            // example, with Count 5, state 4 and count 1, the target is 4, the current state,
            // so the check below returns without doing anything.
            int u = _currentState + count < _stateStorage.Count ? _currentState + count : _stateStorage.Count - 1;

            if (u == _currentState)
            {
                return;
            }

            RestoreSnapshot(u, false);
        }

        /// <summary>
        /// Gets a list of undo transaction names.
        /// </summary>
        /// <remarks>Array is sorted with the most recently undone transaction first.</remarks>
        public string[] UndoList
        {
            get
            {
                return GetUndoNames(true);
            }
        }

        /// <summary>
        /// Gets a list of redo transaction names.
        /// </summary>
        /// <remarks>Array is sorted with the most recently undone transaction first.</remarks>
        public string[] RedoList
        {
            get
            {
                return GetRedoNames(true);
            }
        }

        /// <summary>
        /// Undo the last transaction.
        /// </summary>
        public void Undo()
        {
            Undo(1);
        }

        /// <summary>
        /// Redo the last transaction.
        /// </summary>
        public void Redo()
        {
            Redo(1);
        }

        /// <summary>
        /// Gets a value indicating whether editor can currently undo its last transaction.
        /// </summary>
        public bool CanUndo
        {
            get { return _currentState > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether editor can currently perform redo.
        /// </summary>
        public bool CanRedo
        {
            // True only when snapshots exist after the current index.
            get { return _currentState < _stateStorage.Count - 1; }
        }

        internal void ResetHistory()
        {
            if (_parent == null)
            {
                return;
            }

            _stateStorage = new List<Snapshot>();
            _currentState = 0;
            // Stores the loaded document as the base snapshot. Its caret offset is 0.
            SaveState(Strings.Transactions.DefaultName, 0);
        }

        /// <summary>
        /// Sets a state of stack that next snapshot of document will ignore the transaction.
        /// </summary>
        internal void BeginTransaction(string name)
        {
            // Suppresses the automatic snapshots made by change notifications until EndTransaction
            // saves a single snapshot under this name.
            _undoTransactionName = name;
            _isNotifyChange = true;
        }

        /// <summary>
        /// Forces to update undo transaction name.
        /// </summary>
        internal void EndTransaction()
        {
            _isNotifyChange = false;
            SaveState(_undoTransactionName, CaretTracker.GetCharacterOffset(_document));
        }
        internal string[] GetUndoNames(bool undo)
        {
            List<string> list = new List<string>();

            // Index 0 is the base state, not a transaction, so it is left out. The list runs from
            // newest to oldest.
            for (int i = _currentState; i > 0; i--)
            {
                list.Add(_stateStorage[i].Name);
            }

            return list.ToArray();
        }

        internal string[] GetRedoNames(bool undo)
        {
            List<string> list = new List<string>();

            for (int i = _currentState + 1; i < _stateStorage.Count; i++)
            {
                list.Add(_stateStorage[i].Name);
            }

            return list.ToArray();
        }
        // saves to storage a current document snapshot.
        private void SaveState(string transactionName, int curPos)
        {
            if (_parent == null)
            {
                return;
            }
            // A new edit made after some undos discards every snapshot that could have been
            // redone.
            if (CanRedo)
            {
                // clear all redo steps
                _stateStorage.RemoveRange(_currentState + 1, _stateStorage.Count - _currentState - 1);
            }

            try
            {
                IHTMLElement body = _document.body;
                string snapshot = body.innerHTML;

                // Merges into the previous snapshot only when all of these hold: this is typing,
                // the timer window is open, and the last entry is also named Typing. The merge
                // keeps that entry's CaretBefore and updates its HTML and CaretAfter.
                if (_isTyping && _updateTimer.Enabled && _stateStorage.Count > 0 && _stateStorage[_stateStorage.Count - 1].Name == Strings.Transactions.Typing)
                {
                    _stateStorage[_stateStorage.Count - 1].Html = snapshot;
                    _stateStorage[_stateStorage.Count - 1].CaretAfter = curPos;
                }
                else
                {
                    _stateStorage.Add(Snapshot.Create(transactionName, snapshot, _lastSelectionHashCode, curPos));
                    if (_isTyping)
                    {
                        // Note: undo of typing will be combined if undo was called not during 10 sec after typing was finished
                        _updateTimer.Enabled = true;
                    }
                    else
                    {
                        _updateTimer.Enabled = false;
                    }
                }
                // The caret after this change becomes the CaretBefore of the next snapshot.
                _lastSelectionHashCode = curPos;
                ComHelper.ReleaseComObject(body);
            }
            catch
            {
            }
            finally
            {
                // Runs even when reading the document fails, so the index always ends on the last
                // snapshot and the typing flag is cleared.
                _currentState = _stateStorage.Count - 1;
                _isTyping = false;
            }
        }

        // restores document state from snapshot.
        private void RestoreSnapshot(int id, bool isUndo)
        {
            try
            {
                // Setting innerHTML raises change notifications, and this flag stops them from
                // being saved as new snapshots.
                _isNotifyChange = true;

                _parent.BeginUndoRedoAction(null);
                IHTMLElement body = _document.body;
                body.innerHTML = _stateStorage[id].Html;

                ComHelper.ReleaseComObject(body);
                // Pumps messages so the new body is rendered before the caret is placed in the
                // finally block.
                Application.DoEvents();
                _currentState = id;
            }
            catch (Exception)
            {
            }
            finally
            {
                _parent.EndUndoRedoAction();
                _isNotifyChange = false;
                // An undo places the caret where it was before the step that was undone, which is
                // entry id + 1. A redo places it where it was after the step at id.
                CaretTracker.SetCharacterOffset(_document, (isUndo ? _stateStorage[id + 1].CaretBefore : _stateStorage[id].CaretAfter));
                _isTyping = false;
                _updateTimer.Enabled = false;
            }
        }

        // any of these keys require restoring selection during typing (do not combine this typing transaction with others) ?
        private bool IsSpecialKey(int key)
        {
            // Key codes below 45 except space (32) end a typing run, so the next typed text starts
            // a new snapshot.
            return key < 45 && key != 32;
        }

        private void _parent_OnDocumentLoaded(object sender, EventArgs e)
        {
            _document = _parent.Document;

            // The designer intercepts Ctrl+Z and Ctrl+Y so that the browser's own undo is replaced
            // by this history.
            SnapshotEditDesigner filter = new SnapshotEditDesigner(this);
            ComHelper.AddEditDesigner(_document, filter);

            ResetHistory();
        }

        private void _parent_OnCommandChange(object sender, MarkupEditArgs e)
        {
            if (e.EditKind == EditOperation.Cut)
            {
                _currentTransactionName = Strings.Transactions.Cut;
            }
            else if (e.EditKind == EditOperation.Paste)
            {
                _currentTransactionName = Strings.Transactions.Paste;
            }
            else if (e.EditKind == EditOperation.Drop)
            {
                _currentTransactionName = Strings.Transactions.Drop;
            }
            else
            {
                _currentTransactionName = _isTyping ? Strings.Transactions.Typing : Strings.Transactions.DefaultName;
            }
        }

        private void _parent_OnNotifyChange(object sender, C1.Win.NormeRel.FlagEventArgs e)
        {
            if (_isNotifyChange)
            {
                return;
            }
            SaveState(_currentTransactionName, CaretTracker.GetCharacterOffset(_document));
        }

        private void _parent_OnGenericHtmlEvent(object sender, HtmlEventEventArgs e)
        {
            // A special key or a mouse click closes the typing window, so the next typing starts a
            // separate undo step.
            if (e.Type == HtmlEventTypes.KeyDown && IsSpecialKey(e.HTMLEventObj.keyCode) || e.Type == HtmlEventTypes.MouseDown)
            {
                _updateTimer.Enabled = false;
                return;
            }

            if (e.Type == HtmlEventTypes.KeyPress)
            {
                _isTyping = true;
            }
        }

        private void _parent_OnSelectionChange(object sender, HtmlEventEventArgs e)
        {
            if (_document != null)
            {
                _lastSelectionHashCode = CaretTracker.GetCharacterOffset(_document);
            }
        }

        private void _updateTimer_Tick(object sender, System.EventArgs e)
        {
            // When the window expires, the next typing creates a new snapshot instead of merging
            // into the previous one.
            _updateTimer.Enabled = false;
        }
        /// <summary>
        /// Represents document snapshot - current state with certain transaction name.
        /// </summary>
        private class Snapshot
        {
            public string Name;
            public string Html;
            public int CaretBefore;
            public int CaretAfter;
            /// <summary>
            /// Factory method for snaphost object.
            /// </summary>
            /// <param name="text"></param>
            /// <param name="body"></param>
            /// <param name="prev"></param>
            /// <param name="curr"></param>
            /// <returns></returns>
            public static Snapshot Create(string text, string body, int prev, int curr)
            {
                return new Snapshot(text, body, prev, curr);
            }

            /// <summary>
            /// Initializes new instance of Snapshot class.
            /// </summary>
            /// <param name="text"></param>
            /// <param name="body"></param>
            /// <param name="prev"></param>
            /// <param name="curr"></param>
            public Snapshot(string text, string body, int prev, int curr)
            {
                Name = text;
                Html = body;
                CaretBefore = prev;
                CaretAfter = curr;
            }
        }

        // HTMLDocument filter class.
        private class SnapshotEditDesigner : IHTMLEditDesigner
        {
            private History _parent;

            public SnapshotEditDesigner(History parent)
            {
                _parent = parent;
            }

            public int PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                return 1; //S_FALSE
            }

            public int PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                return 1;   //S_FALSE
            }

            public int TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (pIEventObj.CtrlKey && (pIEventObj.keyCode == 90 || pIEventObj.keyCode == 89))//Ctrl + Z || (ctrl + Y)
                {
                    // Acts only on keydown, and not while a transaction or restore is in progress.
                    // The key is cancelled in every case, so the browser never runs its own undo.
                    if (pIEventObj.EventType == "keydown" && _parent._isNotifyChange == false)
                    {
                        if (pIEventObj.keyCode == 90)
                        {
                            _parent.Undo();
                        }
                        if (pIEventObj.keyCode == 89)
                        {
                            _parent.Redo();
                        }
                    }
                    // cancel this command
                    return 0;// S_OK
                }
                return 1;
            }

            public int PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                return 1;   //S_FALSE
            }

        }

    }

}
