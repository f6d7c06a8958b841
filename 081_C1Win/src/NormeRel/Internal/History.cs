/*
 * Keeps an undo/redo history for a browser-based HTML editor by storing whole copies of the
 * document body's inner HTML together with caret offsets. The constructor subscribes to the
 * browser's events. A document load installs an edit designer that routes the two undo hotkeys
 * here and resets the list. Change notifications pick a name for the next entry, and each document
 * change appends a snapshot at the end of the list. Undo and Redo move the cursor index and write
 * the chosen snapshot's HTML back into the body, while _isLocked keeps that write from being
 * recorded; typing inside the timer window is merged into one entry, and
 * StartTransaction/EndTransaction group edits into one named entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    public class History : IDisposable
    {
        internal History(C1WebBrowserBase browser)
        {
            _browser = browser;

            // The interval is in milliseconds, so typing changes merge into one entry for up to 10
            // seconds after that entry is created, unless a mouse press or a breaking key switches
            // the timer off first.
            _typeTextTimer.Interval = 10000;

            // With a null browser no handlers are attached and Undo, Redo and Clear return early,
            // so the history stays empty.
            if (_browser != null)
            {
                _browser.OnDocumentLoaded += new EventHandler(_webBrowser_OnDocumentLoaded);
                _browser.OnNotifyChange += new NotifyChangeEventHandler(_browser_OnNotifyChange);
                _browser.OnChangedInt += new DocumentChangedEventHandler(_browser_OnChanged);
                _browser.OnGenericHTMLEvent += new HtmlEventEventHandler(_browser_OnGenericHTMLEvent);
          	    _browser.OnSelectionChanged += new HtmlEventEventHandler(_browser_OnSelectionChanged);
                _typeTextTimer.Tick += new EventHandler(_typeTextTimer_Tick);
            }
        }

	    

        // Class for encapsulating snapshot of page content
        private class Snapshot
        {
            public string Name;
            public string Content;
            /// <summary>
            /// Caret position before the change, taken from the last known caret; it is restored
            /// when this entry is undone.
            /// </summary>
            public int OffsetBefore;
            /// <summary>
            /// Caret position after the change; it is restored when this entry is redone.
            /// </summary>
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


        // instance of this class blocks the browser's own undo and redo on hotkeys
        private class SnapshotEditDesigner : IHTMLEditDesigner
        {
            private History _parent;
            public SnapshotEditDesigner(History parent)
            {
                _parent = parent;
            }

            #region IHTMLEditDesigner Members

            /// <summary>
            /// PreHandleEvent, PostHandleEvent and PostEditorEventNotify return 1 so the browser
            /// handles those events as usual; only TranslateAccelerator can return 0.
            /// </summary>
            public int PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                return 1;
            }
            public int PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                return 1;
            }

            // Handle undo/redo hotkeys (Ctrl+Z, Ctrl+Y) through the history
            public int TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                if (pIEventObj.CtrlKey)
                {
                    int keyCode = pIEventObj.keyCode;
                    if (keyCode == 90 || keyCode == 89)
                    {
                        // Only keydown triggers the action, so one press does one step. While
                        // locked, during a transaction or a restore, the keys are consumed with no
                        // effect.
                        if (pIEventObj.EventType == "keydown" && !_parent._isLocked)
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
                        // 0 marks the key as handled for every Ctrl plus 90 or 89 event, including
                        // non-keydown ones, which keeps the browser's own undo and redo from
                        // running.
                        return 0;
                    }
                }

                return 1;
            }

            public int PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
            {
                return 1;
            }

            #endregion
        }


        // Attach to the newly loaded document
        private void _webBrowser_OnDocumentLoaded(object sender, EventArgs e)
        {
            // The designer was registered on the previous document, so it is removed there before
            // a new one is registered on the new document.
            if (_snapshotEditDesigner != null && _document != null)
                Common.RemoveDesigner(_document, _snapshotEditDesigner);
            
             _document = _browser.Document;
            _snapshotEditDesigner = new SnapshotEditDesigner(this);
            Common.RegisterDesigner(_document, _snapshotEditDesigner);
            // A new document starts a fresh history whose only entry is the loaded content.
            Clear();

        }

        private void _browser_OnNotifyChange(object sender, NotifyChangeEventArgs args)
        {

            // The name chosen here is used by the next snapshot made in _browser_OnChanged. Typing
            // is chosen only when a KeyPress was seen since the last snapshot.
            if (args.Type == ChangeNotifyType.Cut) _lastActionName = Strings.Transactions.Cut;
            else if (args.Type == ChangeNotifyType.Paste) _lastActionName = Strings.Transactions.Paste;
            else if (args.Type == ChangeNotifyType.Drop) _lastActionName = Strings.Transactions.Drop;
            else if (_typedText) _lastActionName = Strings.Transactions.Typing;
            else _lastActionName = Strings.Transactions.DefaultName;
        }

        private void _browser_OnChanged(object sender, DocumentChangedEventArgs e)
        {

            // Changes made during a transaction or by UndoRedoTo are not recorded.
            if (_isLocked) return;
            MakeSnapshot(_lastActionName, CaretInfo.GetPosition(_document));
        }

        // For canceling type event action
        private void _browser_OnGenericHTMLEvent(object sender, HtmlEventEventArgs e)
        {
            // A key for which CanBreakTypeTextAction is true, or any mouse press, closes the merge
            // window, so the next typing change starts a new Typing entry.
            if ((e.Type == HtmlEventTypes.KeyDown && CanBreakTypeTextAction(e.HTMLEventObj.keyCode)) || e.Type == HtmlEventTypes.MouseDown)
            {
                _typeTextTimer.Enabled = false;
            }
            else if (e.Type == HtmlEventTypes.KeyPress)
            {
                // Marks the next change as typed; MakeSnapshot and UndoRedoTo clear the flag.
                _typedText = true;
            }
        }

	    private void _browser_OnSelectionChanged(object sender, HtmlEventEventArgs e)
        {
		    if(_document != null)
            {
                // Becomes OffsetBefore of the next new snapshot.
                _lastCursorPosition = C1.Win.NormeRel.Internal.CaretInfo.GetPosition(_document);
            }
	    }
        private void _typeTextTimer_Tick(object sender, EventArgs e)
        {
            // Once the window expires, the next typing change is added as a new entry instead of
            // being merged.
            _typeTextTimer.Enabled = false;
        }

        /// <summary>
        /// Removes the designer from the document, disposes the timer and detaches every browser
        /// handler. The fields are nulled, so later Undo, Redo and Clear calls return early.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_snapshotEditDesigner != null  && _document != null)
                {
                    Common.RemoveDesigner(_document, _snapshotEditDesigner);
                    _document = null;
                    _snapshotEditDesigner = null;
                }
                if (_typeTextTimer != null)
                {
                    _typeTextTimer.Dispose();
                    _typeTextTimer.Tick -= new EventHandler(_typeTextTimer_Tick);
                    _typeTextTimer = null;
                }
                if (_browser != null)
                {
                    _browser.OnDocumentLoaded -= new EventHandler(_webBrowser_OnDocumentLoaded);
                    _browser.OnNotifyChange -= new NotifyChangeEventHandler(_browser_OnNotifyChange);
                    _browser.OnChangedInt -= new DocumentChangedEventHandler(_browser_OnChanged);
                    _browser.OnGenericHTMLEvent -= new HtmlEventEventHandler(_browser_OnGenericHTMLEvent);
                    _browser.OnSelectionChanged -= new HtmlEventEventHandler(_browser_OnSelectionChanged);
                    _browser = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // User methods
        public void Undo(int count)
        {
            if (_browser == null)
                return;
            if (cursor == 0) return;

            // Moves back count steps but never below entry 0. With cursor 3, count 5 gives index 0
            // and count 1 gives index 2.
            int index = cursor >= count ? cursor - count : 0;
            UndoRedoTo(index, true);
        }

        public void Redo(int count)
        {
            if (_browser == null)
                return;
            // Clamps to the last entry. With 4 entries and cursor 1, count 5 gives index 3; if
            // cursor is already 3, the index equals cursor and nothing happens.
            int index = ((cursor + count) < (_snapshots.Count)) ? cursor + count : _snapshots.Count - 1;
            if (index >= _snapshots.Count || index == cursor) return;
            UndoRedoTo(index, false);
        }

        public string[] UndoList
        {
            get
            {
                return GetUndoList(true);
            }
        }

        public string[] RedoList
        {
            get
            {
                return GetRedoList(true);
            }
        }

        public void Undo()
        {
            Undo(1);
        }
        public void Redo()
        {
            Redo(1);
        }

        public bool CanUndo
        {
            get
            {
                // Entry 0 is the state recorded by Clear, so undo can't go before it.
                return (cursor > 0);
            }
        }
        public bool CanRedo
        {
            get
            {
                return (cursor < (_snapshots.Count - 1));
            }
        }

        // Implementation methods
        internal void Clear()
        {
            if (_browser == null)
                return;

            // Entry 0 holds the current body with caret offset 0.
            _snapshots = new List<Snapshot>();
            cursor = 0;
            MakeSnapshot(Strings.Transactions.DefaultName, 0);
        }

        internal void StartTransaction(string name)
        {
            _transactionName = name;
            // While locked, _browser_OnChanged records nothing, so all edits until EndTransaction
            // become the single entry it adds.
            _isLocked = true;
        }

        internal void EndTransaction()
        {
            _isLocked = false;
            // The entry's OffsetBefore is the last caret position recorded before or during the
            // transaction.
            MakeSnapshot(_transactionName, CaretInfo.GetPosition(_document));
        }

        internal string[] GetUndoList(bool getReadableDescriptions)
        {
            List<string> list = new List<string>();
            // Lists from the current entry down to entry 1, newest first; entry 0 is never listed.
            // With cursor 2 the result holds the names of entries 2 and 1.
            for (int i = cursor; i > 0; i--)
            {
                list.Add(_snapshots[i].Name);
            }
            return list.ToArray();
        }

        internal string[] GetRedoList(bool getReadableDescriptions)
        {
            List<string> list = new List<string>();
            // Lists the entries after the cursor in the order Redo applies them.
            for (int i = cursor + 1; i < _snapshots.Count; i++)
            {
                list.Add(_snapshots[i].Name);
            }
            return list.ToArray();
        }

        // Add current state of the page to snapshot list
        private void MakeSnapshot(string name, int cursorPosition)
        {
            if (_browser == null)
                return;
            // Remove all snapshots forward of current one 
            if (CanRedo)
            {
                // A new change discards the redo branch. With 5 entries and cursor 2, this removes
                // entries 3 and 4.
                _snapshots.RemoveRange(cursor + 1, _snapshots.Count - cursor - 1);
            }
            try
            {
                IHTMLElement obj = _document.body;
                string hmtlContent = obj.innerHTML as string;
                // Merges only when this change was typed, the timer window is still open and the
                // newest entry is a typing entry. That entry then takes the new HTML and caret but
                // keeps its OffsetBefore.
                if (_typedText && _typeTextTimer.Enabled && _snapshots.Count > 0 && _snapshots[_snapshots.Count - 1].Name == Strings.Transactions.Typing)
                {
                    _snapshots[_snapshots.Count - 1].Content = hmtlContent;
                    _snapshots[_snapshots.Count - 1].OffsetAfter = cursorPosition;
                }
                else
                {
                    _snapshots.Add(Snapshot.Create(name, hmtlContent, _lastCursorPosition, cursorPosition));
                    // A new typing entry opens the merge window; any other new entry closes it.
                    if (_typedText)
                        _typeTextTimer.Enabled = true;
                    else
                        _typeTextTimer.Enabled = false;
                }
                _lastCursorPosition = cursorPosition;
                Common.ReleaseComObject(obj);
            }
            catch
            {
            }
            finally
            {
                // Runs even if reading the body threw, so the cursor ends on the newest entry and
                // the typed flag is reset.
                cursor = _snapshots.Count - 1;
                _typedText = false;
            }
        }

        // Retrieves page content from snapshot list
        private void UndoRedoTo(int index, bool undo)
        {
            try
            {
                // Locks the history so the change events raised by rewriting the body don't add
                // snapshots.
                _isLocked = true;
                _browser.BeginUndoRedoAction(null);
                IHTMLElement obj = _document.body;
                obj.innerHTML = _snapshots[index].Content;
                Common.ReleaseComObject(obj);
                // Pending window messages are processed here, while _isLocked is still set; it is
                // cleared only in the finally block.
                Application.DoEvents();
                cursor = index;
            }
            catch (Exception)
            {
            }
            finally
            {
                _browser.EndUndoRedoAction();
                _isLocked = false;
                // An undo to index restores the caret from before the undone entry index + 1. A
                // redo restores the caret after entry index.
                CaretInfo.SetPosition(_document, undo ? _snapshots[index + 1].OffsetBefore : _snapshots[index].OffsetAfter);
                _typedText = false;
                _typeTextTimer.Enabled = false;
            }
        }
	//return true for all actions that can break typetext event concatenating
        private bool CanBreakTypeTextAction(int keycode)
        {
            // Key codes below 45, other than 32, end a run of typing.
            return (keycode < 45 && keycode != 32);
        }

        // Internal members
        private List<Snapshot> _snapshots = new List<Snapshot>();
        private C1WebBrowserBase _browser;
        private IHTMLDocument2 _document;
        /// <summary>
        /// Index in _snapshots of the entry shown in the document; it stays between 0 and Count - 1
        /// while the list has entries.
        /// </summary>
        private int cursor;
        private bool _isLocked;
        private string _lastActionName;
        private string _transactionName;
        private int _lastCursorPosition;
        private bool _typedText;
        private Timer _typeTextTimer = new Timer();
        private SnapshotEditDesigner _snapshotEditDesigner;
    }
}
