/*
 * Keeps an undo/redo history for an editable HTML document hosted by a C1WebBrowserBase. After
 * each processed transaction it stores a snapshot of the body's innerHTML plus caret offsets. The
 * host's events drive recording: PreProcessTransaction picks a name, TransactionProcessed saves a
 * snapshot, and the HTML key and mouse events decide whether consecutive keystrokes merge into one
 * Typing entry. Undo and Redo write a stored snapshot back into the body and move the _current
 * index, and the _restoredState flag keeps that write from being recorded as a new step.
 * DocumentCompleted must run before anything is recorded, because it attaches the document and the
 * Ctrl+Z/Ctrl+Y handler and resets the list.
 */
using System;
using C1.Win.NormeRel.Internal.HTML;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.NormeRel.Localization;

namespace C1.Win.NormeRel.Internal
{
    public class History : IDisposable
    {
        /// <summary>
        /// One snapshot: Html is the whole body markup after the step, CaretBefore is the caret
        /// offset seen before the step and CaretAfter the offset after it, so undo and redo can put
        /// the caret back on either side.
        /// </summary>
        private class HistoryEntry
        {
            public string Name;
            public string Html;
            public int CaretBefore;
            public int CaretAfter;

            public static HistoryEntry Create(string name, string html, int caretBefore, int caretAfter)
            {
                return new HistoryEntry(name, html, caretBefore, caretAfter);
            }

            public HistoryEntry(string name, string html, int caretBefore, int caretAfter)
            {
                Name = name;
                Html = html;
                CaretBefore = caretBefore;
                CaretAfter = caretAfter;
            }

            // simple comparison of two items
            public bool SameAs(HistoryEntry other)
            {
                // Compares every field; SaveState uses it to skip a snapshot identical to the last
                // one, such as a transaction that left both markup and caret unchanged.
                return Name == other.Name && Html == other.Html && CaretBefore == other.CaretBefore && CaretAfter == other.CaretAfter;
            }
        }

        #region ** fields
        C1WebBrowserBase _host;
        IHTMLDocument2 _doc;
        /// <summary>
        /// Entry 0 is the baseline saved by Reset and is never listed as an undoable step; _current
        /// indexes the entry matching the document now shown.
        /// </summary>
        List<HistoryEntry> _items;
        int _current;
        /// <summary>
        /// True while a snapshot is being restored or between SuspendWithName and CommitSuspended;
        /// TransactionProcessed and the Ctrl+Z/Ctrl+Y handler do nothing while it is set.
        /// </summary>
        bool _restoredState;
        string _currentTransactionName;
        string _selectionTransactionName;
        /// <summary>
        /// Caret offset after the most recent HTML event or save; it becomes CaretBefore of the
        /// next new entry.
        /// </summary>
        int _lastSelStart;
        /// <summary>
        /// Set by a KeyPress and cleared after every save or restore, so it marks only the
        /// transaction that immediately follows a typed character.
        /// </summary>
        bool _typingNow;
        Timer _typingTimer;
        UndoKeyHandler _designer;
        #endregion

        #region ** ctor/Dispose
        internal History(C1WebBrowserBase host)
        {
            _items = new List<HistoryEntry>();
            _typingTimer = new Timer();
            _host = host;
            // A 10 s window: a Typing entry absorbs later keystrokes only while this timer is
            // enabled, and TimerTick turns it off after one interval.
            _typingTimer.Interval = 10000;
            // With a null host nothing is subscribed, and the operations that check _host return
            // early.
            if (_host != null)
            {
                _host.DocumentCompleted += DocumentCompleted;
                _host.PreProcessTransaction += PreProcessTransaction;
                _host.TransactionProcessed += TransactionProcessed;
                _host.BeforeProcessHtmlEvent += BeforeProcessHtmlEvent;
                _host.AfterProcessHtmlEvent += AfterProcessHtmlEvent;
                _typingTimer.Tick += TimerTick;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((_designer != null) && (_doc != null))
                {
                    ComHelper.ReleaseEventHook(_doc, _designer);
                    _doc = null;
                    _designer = null;
                }
                if (_typingTimer != null)
                {
                    _typingTimer.Dispose();
                    _typingTimer.Tick -= TimerTick;
                    _typingTimer = null;
                }
                if (_host != null)
                {
                    _host.DocumentCompleted -= DocumentCompleted;
                    _host.PreProcessTransaction -= PreProcessTransaction;
                    _host.TransactionProcessed -= TransactionProcessed;
                    _host.BeforeProcessHtmlEvent -= BeforeProcessHtmlEvent;
                    _host.AfterProcessHtmlEvent -= AfterProcessHtmlEvent;
                    _host = null;
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        public void Undo(int count)
        {
            if (_host == null)
                return;
            if (_current == 0)
                return;
            // Clamps to the baseline: with _current 3 and count 5 the target is entry 0, so every
            // step is undone.
            int index = _current >= count ? _current - count : 0;
            this.RestoreState(index, true);
        }

        public void Redo(int count)
        {
            if (_host == null)
                return;
            // From _current 1 with three entries, Redo(1) gives index 2 and restores it; when
            // _current + count equals _items.Count the check below returns without change.
            int index = _current + count <= _items.Count ? _current + count : 0;
            if (index >= _items.Count)
                        return;
            this.RestoreState(index, false);
        }

        public string[] UndoList { get { return this.GetUndoNames(true); } }
        public string[] RedoList { get { return this.GetRedoNames(true); } }

        public void Undo()
        {
            this.Undo(1);
        }

        public void Redo()
        {
            this.Redo(1);
        }

        public bool CanUndo { get { return _current > 0; } }
        /// <summary>
        /// The last entry is the newest state, so redo is possible only while _current points
        /// before it.
        /// </summary>
        public bool CanRedo { get { return _current < _items.Count - 1; } }

        internal void Reset()
        {
            if(_host == null)
                return;
            _items = new List<HistoryEntry>();
            _current = 0;
            // Saves the freshly loaded body as the baseline with caret 0; it is the target of an
            // undo that goes all the way back.
            this.SaveState(DesignStrings.Transactions.DefaultName, 0);
        }

        /// <summary>
        /// Sets _restoredState so transactions processed in between are not recorded;
        /// CommitSuspended must follow to clear it and save the result as one entry under this
        /// name.
        /// </summary>
        internal void SuspendWithName(string name)
        {
            _selectionTransactionName = name;
            _restoredState = true;
        }

        internal void CommitSuspended()
        {
            _restoredState = false;
            this.SaveState(_selectionTransactionName, CaretHelper.GetOffset(_doc));
        }

        internal string[] GetUndoNames(bool undo)
        {
            List<string> _result = new List<string>();
            // Walks from _current down to 1, so names come newest first and the baseline entry 0
            // is left out.
            for (int i = _current; i > 0; i--)
            {
                _result.Add(_items[i].Name);
            }
            return _result.ToArray();
        }

        internal string[] GetRedoNames(bool redo)
        {
            List<string> _result = new List<string>();
            // Names after _current, in the order Redo would reapply them.
            for (int i = _current + 1; i < _items.Count; i++)
            {
                _result.Add(_items[i].Name);
            }
            return _result.ToArray();
        }

        private void SaveState(string transaction, int selectionStart)
        {
            if(_host == null)
                return;
            // A new step after some undos drops the redo tail, so the history stays linear.
            if (CanRedo)
            {
                _items.RemoveRange(_current + 1, _items.Count - _current - 1);
            }
            try
            {
                IHTMLElement htmlBody = _doc.body;
                string html = htmlBody.innerHTML;
                // Merges into the last entry when a keypress preceded this transaction, the typing
                // window is still open and that entry is a Typing entry. Typing abc yields one
                // entry whose Html and CaretAfter are updated three times, so one Undo removes all
                // three characters.
                if (_typingNow && _typingTimer.Enabled && _items.Count > 0 && _items[_items.Count - 1].Name == DesignStrings.Transactions.Typing)
                {
                    _items[_items.Count - 1].Html = html;
                    _items[_items.Count - 1].CaretAfter = selectionStart;
                }
                else
                {
                    HistoryEntry lastItem = _items.Count > 0 ? _items[_items.Count - 1] : null;
                    HistoryEntry item = HistoryEntry.Create(transaction, html, _lastSelStart, selectionStart);
                    // Skips a duplicate of the last entry; the timer is still switched either way.
                    if (lastItem == null || !lastItem.SameAs(item))
                    {
                        _items.Add(item);
                    }
                    // Only a typing step opens the merge window; any other step closes it so the
                    // next keystroke starts a new Typing entry.
                    if (_typingNow)
                    {
                        _typingTimer.Enabled = true;
                    }
                    else
                    {
                        _typingTimer.Enabled = false;
                    }
                }
                _lastSelStart = selectionStart;
                ComHelper.ReleaseComObject(htmlBody);
            }
            catch { }
            finally
            {
                // Runs even when reading the body throws, so after a save _current ends on the
                // last entry.
                _current = _items.Count - 1;
                _typingNow = false;
            }
        }
        private void RestoreState(int index, bool back)
        {
            try
            {
                // Set before writing innerHTML so the host's TransactionProcessed, and any events
                // pumped by DoEvents, do not record the restore as a new step.
                _restoredState = true;
                _host.BeginUndoRedoAction(null);
                IHTMLElement body = _doc.body;
                body.innerHTML = _items[index].Html;
                ComHelper.ReleaseComObject(body);
                Application.DoEvents();
                _current = index;
            }
            catch(Exception) { }
            finally
            {
                _host.EndUndoRedoAction();
                _restoredState = false;
                // Undoing lands on the caret held before the step just removed (entry index + 1);
                // redoing uses the caret after the entry reapplied.
                CaretHelper.SetOffset(_doc, back ? _items[index + 1].CaretBefore : _items[index].CaretAfter);
                _typingNow = false;
                // Closes the typing window so typing after an undo or redo starts a fresh entry.
                _typingTimer.Enabled = false;
            }
        }

        private bool IsNotifyCode(int keyCode)
        {
            // Keys values below 45 (Keys.Insert), such as Back, Tab, Enter, Escape, PageUp and the
            // arrows; Space is excluded because it types a character.
            return (keyCode < 45) && (keyCode != (int)Keys.Space);
        }

        private void DocumentCompleted(object sender, EventArgs e)
        {
            // Unhooks the handler from the previous document before hooking a new one to the newly
            // loaded document; Reset then starts the history from that document.
            if ((_designer != null) && (_doc != null))
            {
                ComHelper.ReleaseEventHook(_doc, _designer);
            }

            _doc = _host.Document;
            _designer = new UndoKeyHandler(this);
            ComHelper.SetEventHook(_doc, _designer);
            this.Reset();
        }

		private void PreProcessTransaction(object sender, CommandEventArgs e)
        {
            // Cut, paste and drop get their own names. Otherwise a keypress seen just before makes
            // the step Typing, which SaveState needs in order to merge keystrokes.
            if (e.Mode == RangeOptions.Cut)
            {
                _currentTransactionName = DesignStrings.Transactions.Cut;
            }
			else if (e.Mode == RangeOptions.Paste)
			{
				_currentTransactionName = DesignStrings.Transactions.Paste;
			}
			else if (e.Mode == RangeOptions.Drop)
			{
				_currentTransactionName = DesignStrings.Transactions.Drop;
			}
			else if (_typingNow)
			{
				_currentTransactionName = DesignStrings.Transactions.Typing;
			}
			else
			{
				_currentTransactionName = DesignStrings.Transactions.DefaultName;
			}
        }

		private void TransactionProcessed(object sender, FlagEventArgs e)
        {
            if (_restoredState)
                return;
            this.SaveState(_currentTransactionName, CaretHelper.GetOffset(_doc));
        }

		private void BeforeProcessHtmlEvent(object sender, HtmlEventEventArgs e)
        {
            // && binds before ||, so this matches a navigation or control keydown, or any mouse
            // down; either closes the typing window so the next keystroke starts a new entry.
            if (e.Type == HtmlEventTypes.KeyDown && IsNotifyCode(e.HTMLEventObj.keyCode) ||
				e.Type == HtmlEventTypes.MouseDown)
            {
                _typingTimer.Enabled = false;
            }
            else if (e.Type == HtmlEventTypes.KeyPress)
            {
                _typingNow = true;
            }
        }

        private void AfterProcessHtmlEvent(object sender, HtmlEventEventArgs e)
        {
            if (_doc != null)
            {
                // Caches the caret after every event, giving SaveState the position from before
                // the next transaction.
                _lastSelStart = CaretHelper.GetOffset(_doc);
            }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            _typingTimer.Enabled = false;
        }

        private class UndoKeyHandler : IHTMLEditDesigner
        {
            private History _owner;

            public UndoKeyHandler(History owner)
            {
                _owner = owner;
            }

            public int PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj) { return (int)C1HtmlResult.S_FALSE; }
            public int PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj) { return (int)C1HtmlResult.S_FALSE; }
            /// <summary>
            /// Ctrl+Z and Ctrl+Y get S_OK for every event type so the editor does not handle them
            /// itself. Undo or redo runs only on keydown and not during a restore or suspension;
            /// other keys return S_FALSE and pass through.
            /// </summary>
            public int TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (pIEventObj.CtrlKey)
                {
                    if (pIEventObj.keyCode == (int)Keys.Z || pIEventObj.keyCode == (int)Keys.Y)
                    {
                        if (pIEventObj.EventType == "keydown" && !_owner._restoredState)
                        {
                            if (pIEventObj.keyCode == (int)Keys.Z)
                                _owner.Undo();
                            if (pIEventObj.keyCode == (int)Keys.Y)
                                _owner.Redo();
                        }
                        return (int)C1HtmlResult.S_OK;
                    }
                }
                return (int)C1HtmlResult.S_FALSE;
            }
            public int PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj) { return (int)C1HtmlResult.S_FALSE; }
        }
    }
}
