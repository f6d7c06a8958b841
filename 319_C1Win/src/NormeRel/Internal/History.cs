using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// History.
    /// </summary>
    public class History : IDisposable
    {
        #region Private fields

        C1WebBrowserBase _browser = null;
        List<Snapshot> _snapshotList = new List<Snapshot>();

        /// <summary>
        /// After each AddSnapshot this equals Count - 1. Entry 0 is the base state from Clear and
        /// can never be undone.
        /// </summary>
        int _snapshotIndex = 0;

        bool _inTransaction = false;
        string _currentTransactionName = null;

        string _nextName = null;

        /// <summary>
        /// Caret offset before the next change. It is updated on selection change and after each
        /// snapshot, and becomes the new snapshot's OffsetBefore.
        /// </summary>
        int _prevOffset = 0;
        bool _isKeyPress = false;
        /// <summary>
        /// While enabled, successive typing changes merge into the last Typing snapshot instead of
        /// adding new ones.
        /// </summary>
        Timer _timer = new Timer();

        SnapshotEditDesigner _designer;
        HTML.IHTMLDocument2 _doc = null;

        #endregion

        #region Public, internal, protected methods

        /// <summary>
        /// Initializes a new instance of the <see cref="History"/> class.
        /// </summary>
        /// <param name="browser">The browser.</param>
        internal History(C1WebBrowserBase browser)
        {
            _browser = browser;
            // 10 s. The timer is not restarted while merging, so one typing group spans at most
            // about 10 s from its first change.
            _timer.Interval = 10 * 1000;

            // With no browser, nothing is hooked, and Undo, Redo, Clear and AddSnapshot return
            // early.
            if (_browser != null)
            {
                _browser.OnDocumentLoaded += new EventHandler(_browser_OnDocumentLoaded);
                _browser.OnNotifyChange += new NotifyChangeEventHandler(_browser_OnNotifyChange);
                _browser.OnChangedInt += _browser_OnChangedInt;
                _browser.OnGenericHTMLEvent += _browser_OnGenericHTMLEvent;
                _browser.OnSelectionChanged += _browser_OnSelectionChanged;
                _timer.Tick += _timer_Tick;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="History"/>
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">Is disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_designer != null && _doc != null)
                {
                    // The designer must be removed from the same document it was registered on.
                    Common.RemoveDesigner(_doc, _designer);
                    _doc = null;
                    _designer = null;
                }

                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer.Tick -= new EventHandler(_timer_Tick);
                    _timer = null;
                }

                if (_browser != null)
                {
                    _browser.OnDocumentLoaded -= new EventHandler(_browser_OnDocumentLoaded);
                    _browser.OnNotifyChange -= new NotifyChangeEventHandler(_browser_OnNotifyChange);
                    _browser.OnChangedInt -= _browser_OnChangedInt;
                    _browser.OnGenericHTMLEvent -= _browser_OnGenericHTMLEvent;
                    _browser.OnSelectionChanged -= _browser_OnSelectionChanged;
                    _browser = null;
                }
            }
        }

        /// <summary>
        /// Releases all resources used by the <see cref="History"/>.
        /// </summary>
        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources
            Dispose(true);

            // Tell the garbage collector that the object doesn't require any
            // cleanup when collected since Dispose was called explicitly.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Indicates that the content of the document will be undone.
        /// </summary>
        public void Undo(int count)
        {
            if (_browser == null)
            {
                return;
            }
            if (_snapshotIndex == 0) // nothing to undo
                return;

            // A count past the start clamps to the base snapshot. For example, index 3 with count
            // 5 gives 0.
            int i = _snapshotIndex >= count ? _snapshotIndex - count : 0;
            Set(i, true);
        }

        /// <summary>
        /// Restores the last command that was cancelled.
        /// </summary>
        public void Redo(int count)
        {
            if (_browser == null)
            {
                return;
            }

            // Clamped to the last entry. For example, index 1, count 3 and Count 3 give 2. If the
            // index is already last, i equals the index and nothing happens.
            int i = _snapshotIndex + count < _snapshotList.Count ? _snapshotIndex + count : _snapshotList.Count - 1;

            // nothing to redo
            if (i >= _snapshotList.Count || i <= _snapshotIndex)
                return;

            Set(i, false);
        }

        /// <summary>
        /// List of names of actions of undo operation in the order of their invoking.
        /// </summary>
        public string[] UndoList
        {
            get { return GetUndoList(true); }
        }

        /// <summary>
        /// List of names of actions of redo operation in the order of their invoking.
        /// </summary>
        public string[] RedoList
        {
            get { return GetRedoList(true); }
        }

        /// <summary>
        /// Indicates that the content of the document will be undone.
        /// </summary>
        public void Undo()
        {
            Undo(1);
        }

        /// <summary>
        /// Restores the last command that was cancelled.
        /// </summary>
        public void Redo()
        {
            Redo(1);
        }

        /// <summary>
        /// Gets a value indicating whether the last editing action can be undone.
        /// </summary>
        /// <value><c>true</c> if undoing; otherwise <c>false</c>.</value>
        public bool CanUndo
        {
            get
            {
                return _snapshotIndex > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the last undone action can be redone.
        /// </summary>
        /// <value><c>true</c> if redoing; otherwise <c>false</c>.</value>
        public bool CanRedo
        {
            get
            {
                return _snapshotIndex < _snapshotList.Count - 1;
            }
        }

        /// <summary>
        /// Clears the list of actions.
        /// </summary>
        internal void Clear()
        {
            if (_browser == null)
            {
                return;
            }
            // The base snapshot is recorded with caret offset 0 and becomes index 0.
            _snapshotList = new List<Snapshot>();
            _snapshotIndex = 0;

            AddSnapshot(Strings.Transactions.DefaultName, 0);
        }

        /// <summary>
        /// Starts the transaction with specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        internal void StartTransaction(string name)
        {
            // Until EndTransaction, change events are ignored. All changes are then recorded as
            // one snapshot under this name. A second call only overwrites the name.
            _currentTransactionName = name;
            _inTransaction = true;
        }

        /// <summary>
        /// Ends the transaction.
        /// </summary>
        internal void EndTransaction()
        {
            _inTransaction = false;
            AddSnapshot(_currentTransactionName, CaretInfo.GetPosition(_doc));
        }

        /// <summary>
        /// Gets the undo list.
        /// </summary>
        internal string[] GetUndoList(bool getReadableDescriptions)
        {
            List<string> list = new List<string>();
            // Newest first. Index 0 is excluded because the base state is not undoable. Each name
            // is the action that produced that state.
            for (int i = _snapshotIndex; i > 0; i--)
            {
                Snapshot currentSnapshot = _snapshotList[i];
                list.Add(currentSnapshot.Name);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gets the redo list.
        /// </summary>
        internal string[] GetRedoList(bool getReadableDescriptions)
        {
            List<string> list = new List<string>();
            // Nearest redo first.
            for (int i = _snapshotIndex + 1; i < _snapshotList.Count; i++)
            {
                Snapshot currentSnapshot = _snapshotList[i];
                list.Add(currentSnapshot.Name);
            }
            return list.ToArray();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Adds the specified action.
        /// </summary>
        /// <param name="name">The name.</param>
        private void AddSnapshot(string name, int offset)
        {
            if (_browser == null)
            {
                return;
            }

            // Clear redo actions.
            if (CanRedo)
            {
                // A new change discards every redo state past the current one.
                _snapshotList.RemoveRange(_snapshotIndex + 1,
                        (_snapshotList.Count - _snapshotIndex - 1));
            }

            try
            {
                HTML.IHTMLElement body = _doc.body;

                string bodyHtml = body.innerHTML;

                // Merging is decided by the last entry's name, not by the name argument, and only
                // while the merge window is open.
                if (_isKeyPress && _timer.Enabled
                    && _snapshotList.Count > 0
                    && _snapshotList[_snapshotList.Count - 1].Name == Strings.Transactions.Typing)
                {
                    _snapshotList[_snapshotList.Count - 1].Content = bodyHtml;
                    _snapshotList[_snapshotList.Count - 1].OffsetAfter = offset;
                }
                else
                {
                    _snapshotList.Add(Snapshot.Create(name, bodyHtml, _prevOffset, offset));

                    if (_isKeyPress)
                    {
                        // A new typing entry opens the merge window. Any other action closes it,
                        // so the next typing starts a fresh entry.
                        _timer.Enabled = true;
                    }
                    else
                    {
                        _timer.Enabled = false;
                    }
                }

                _prevOffset = offset;

                Common.ReleaseComObject(body);
            }
            catch
            {
                // invalid html may be ignored
            }
            finally
            {
                // current action now is last action
                _snapshotIndex = _snapshotList.Count - 1;
                // Each keypress counts for one change only.
                _isKeyPress = false;
            }
        }

        /// <summary>
        /// Sets to the specified action.
        /// </summary>
        /// <param name="actionIndex">Index of the action.</param>
        /// <param name="isUndoDirection">Indicates whether this is undo operation.</param>
        private void Set(int actionIndex, bool isUndoDirection)
        {
            try
            {
                // Set first so the change events caused by replacing innerHTML, including those
                // pumped by DoEvents, add no snapshot, and Ctrl+Z/Y is ignored meanwhile.
                _inTransaction = true;
                _browser.BeginUndoRedoAction(null);


                HTML.IHTMLElement body = _doc.body;
                body.innerHTML = _snapshotList[actionIndex].Content;
                Common.ReleaseComObject(body);

                // Need to enable triggering of "Declare" event
                Application.DoEvents();

                // The index moves only if the restore succeeded.
                _snapshotIndex = actionIndex;
            }
            catch (Exception)
            {
                // invalid html may be ignored
            }
            finally
            {
                _browser.EndUndoRedoAction();
                _inTransaction = false;
                // Undo puts the caret where it was before the undone action (the next entry's
                // OffsetBefore). Redo puts it where it was after the redone action.
                CaretInfo.SetPosition(_doc, isUndoDirection ? _snapshotList[actionIndex + 1].OffsetBefore : _snapshotList[actionIndex].OffsetAfter);
                _isKeyPress = false;
                // After undo or redo, typing always starts a new entry.
                _timer.Enabled = false;
            }
        }

        private bool IsTypingKey(int keyCode)
        {
            // Codes below Keys.Insert other than Space, such as Back, Enter, arrows and modifiers,
            // return true.
            return (keyCode < (int)Keys.Insert && keyCode != (int)Keys.Space);
        }

        #endregion

        #region Events

        private void _browser_OnDocumentLoaded(object sender, EventArgs e)
        {
            if (_designer != null && _doc != null)
            {
                Common.RemoveDesigner(_doc, _designer);
            }

            // Each loaded document gets its own designer, and Clear restarts the history at the
            // loaded content.
            _doc = _browser.Document;

            _designer = new SnapshotEditDesigner(this);
            Common.RegisterDesigner(_doc, _designer);
            Clear();
        }

        /// <summary>
        /// Names the snapshot that the next change event will record. Cut, Paste and Drop take
        /// priority over Typing.
        /// </summary>
        private void _browser_OnNotifyChange(object sender, NotifyChangeEventArgs e)
        {
            if (e.Type == ChangeNotifyType.Cut)
            {
                _nextName = Strings.Transactions.Cut;
                return;
            }

            if (e.Type == ChangeNotifyType.Paste)
            {
                _nextName = Strings.Transactions.Paste;
                return;
            }

            if (e.Type == ChangeNotifyType.Drop)
            {
                _nextName = Strings.Transactions.Drop;
                return;
            }

            if (_isKeyPress)
            {
                _nextName = Strings.Transactions.Typing;
                return;
            }

            _nextName = Strings.Transactions.DefaultName;
        }

        private void _browser_OnChangedInt(object sender, DocumentChangedEventArgs e)
        {
            // skip events while history operation is in progress
            if (_inTransaction)
            {
                return;
            }
            AddSnapshot(_nextName, CaretInfo.GetPosition(_doc));
        }

        private void _browser_OnGenericHTMLEvent(object sender, HtmlEventEventArgs e)
        {
            // Such a key or a mouse click ends the current typing group.
            if ((e.Type == HtmlEventTypes.KeyDown && IsTypingKey(e.HTMLEventObj.keyCode)) ||
                e.Type == HtmlEventTypes.MouseDown)
            {
                _timer.Enabled = false;
                return;
            }

            if (e.Type == HtmlEventTypes.KeyPress)
            {
                _isKeyPress = true;
            }
        }

        private void _browser_OnSelectionChanged(object sender, HtmlEventEventArgs e)
        {
            if (_doc != null)
            {
                // Remembered as the caret position before the next change.
                _prevOffset = CaretInfo.GetPosition(_doc);
            }
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // One tick closes the merge window, ending the typing group.
            _timer.Enabled = false;
        }
        #endregion

        /// <summary>
        /// Snapshot is the document state in the exact moment of time.
        /// </summary>
        private class Snapshot
        {
            /// <summary>
            /// Content holds the whole body HTML. OffsetBefore and OffsetAfter are the caret
            /// offsets before and after the change.
            /// </summary>
            public string Name;
            public string Content;
            public int OffsetBefore;
            public int OffsetAfter;
            public static Snapshot Create(string name, string content, int offsetBefore, int offsetAfter)
            {
                return new Snapshot(name, content, offsetBefore, offsetAfter);
            }

            public Snapshot(string name, string content, int offsetBefore, int offsetAfter)
            {
                Name = name;
                Content = content;
                OffsetBefore = offsetBefore;
                OffsetAfter = offsetAfter;
            }
        }

        private class SnapshotEditDesigner : HTML.IHTMLEditDesigner
        {
            private History _owner;

            public SnapshotEditDesigner(History parent)
            {
                _owner = parent;
            }

            /// <summary>
            /// Lets the object handle the event before the editor does.
            /// </summary>
            public int PreHandleEvent(int inEvtDispId, HTML.IHTMLEventObj pIEventObj)
            {
                // 1 (S_FALSE) lets MSHTML run its default handling.
                return 1; // default handler
            }

            /// <summary>
            /// Lets the object handle the event after the editor does.
            /// </summary>
            public int PostHandleEvent(int inEvtDispId, HTML.IHTMLEventObj pIEventObj)
            {
                return 1; // default handler
            }

            /// <summary>
            /// Lets you intercept keyboard events that are mapped to Microsoft Windows
            /// commands and have them trigger host commands instead.
            /// </summary>
            public int TranslateAccelerator(int inEvtDispId, HTML.IHTMLEventObj pIEventObj)
            {
                if (pIEventObj.CtrlKey)
                {
                    if (pIEventObj.keyCode == (int)Keys.Z ||
                        pIEventObj.keyCode == (int)Keys.Y)
                    {
                        // Process KeyDown events only while not in transaction.
                        if (pIEventObj.EventType == "keydown" && !_owner._inTransaction)
                        {
                            if (pIEventObj.keyCode == (int)Keys.Z)
                            {
                                _owner.Undo();
                            }
                            if (pIEventObj.keyCode == (int)Keys.Y)
                            {
                                _owner.Redo();
                            }
                        }

                        // 0 (S_OK) marks every Ctrl+Z/Y event as handled, so the browser's own
                        // undo never runs. Only keydown triggers History, once per press.
                        return 0;
                    }
                }
                return 1; // default handler
            }

            /// <summary>
            /// Lets postprocessing tasks be performed (such as post-editing behavior or
            /// interception of mouse messages not handled by MSHTML).
            /// </summary>
            public int PostEditorEventNotify(int inEvtDispId, HTML.IHTMLEventObj pIEventObj)
            {
                return 1; // default handler
            }
        }
    }
}
