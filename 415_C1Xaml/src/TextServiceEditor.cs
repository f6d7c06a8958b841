/*
 * Connects a text control reached through ITextView to the Text Services Framework so an IME can
 * compose text in it. The constructor creates a TSF thread manager, document manager and context
 * around a TextStore built on the view. It then subscribes to the view's text, selection, focus,
 * key-down and CoreWindow character events, and to the TextStore's composition events. Changes
 * made in the view are diffed against the _originalText snapshot and reported to the store as
 * start, old-end and new-end positions. Composition events from the store become TextInputStart,
 * TextInputUpdate and TextInput, and the reading string typed along the way is raised through
 * ReadingStringOutput when input commits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.System;
using Windows.UI.Core;

namespace C1.Xaml
{
    /// <summary>
    /// Class used to connect your type to TSF methodology (Text Service Framework)
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextServiceEditor : IDisposable
    {
        #region Private declarations

        /// <summary>
        /// Upper bound for the first read in GetTextFromRange; a read that fills exactly this many
        /// characters triggers a second read at the full store length.
        /// </summary>
        const int TEXTBUFFERLEN = 1024;

        /// <summary>
        /// Kept so the same delegate instance given to AddHandler can later be given to
        /// RemoveHandler in Dispose.
        /// </summary>
        private KeyEventHandler _keyEventHandler;
        /// <summary>
        /// The control being served; its Text and ACP selection positions are what the change
        /// handlers diff against.
        /// </summary>
        private ITextView _textView;
        /// <summary>
        /// Built in InitializeTestService and registered with the TSF context; it raises the
        /// composition and edit events this class handles.
        /// </summary>
        private TextStore _textStore;
        private Canvas _adornerLayer;

        /// <summary>
        /// Created lazily through KeyEventListener and advised on the thread manager as a key trace
        /// sink.
        /// </summary>
        private KeyEventTracer _keyEventTracer;

        // TSF objects:
        private UnsafeNativeMethods.ITfThreadMgr2 _threadMgr;
        /// <summary>
        /// Receives TSF focus in OnTextViewGotFocus; the single context created at setup is pushed
        /// onto it.
        /// </summary>
        private UnsafeNativeMethods.ITfDocumentMgr _docMgr;
        /// <summary>
        /// Released with FinalReleaseComObject in Dispose.
        /// </summary>
        private UnsafeNativeMethods.ITfContext _itfContext;

        /// <summary>
        /// Client id returned by Activate, needed to create the context.
        /// </summary>
        private int _clientID;
        /// <summary>
        /// Edit cookie from CreateContext; passed to ITfRange.GetText and CompareStart, and handed
        /// to the TextStore so both sides use the same cookie.
        /// </summary>
        private int _editCookie;

        // Misc data:
        private string _originalText;
        /// <summary>
        /// Cached selection start, refreshed only by SyncSelectionFromTextView; read through
        /// SelectionStart and by the composition range checks.
        /// </summary>
        private int _selectionStart;
        /// <summary>
        /// Selection end minus start at the last sync; zero means a bare caret.
        /// </summary>
        private int _selectionLength;
        /// <summary>
        /// Last composition text read from TSF. It is the fallback commit text when the final range
        /// reads empty, and its length bounds the span checked when the caret moves.
        /// </summary>
        private string _compositionText;
        /// <summary>
        /// Set at composition start on Win8 when the range already holds text and nothing is
        /// selected. While it is set, updates are ignored, and the next composition end is
        /// swallowed, which also clears it.
        /// </summary>
        private bool _ignoreNextInputNotify;

        /// <summary>
        /// True between a text input start and the following TextInput; a reading string is raised
        /// only while it is set.
        /// </summary>
        private bool _isTypingWithIme;

        // The start position of Composition in current edit stream, we should process it with great care because 
        // in win8.1 env, the start position is changed when less pinyin are typed. e.g. s-->sh
        private int _compositionStartPos;

        /// <summary>
        /// Signature of an action queued through PendingCompositionAction.
        /// </summary>
        internal delegate void CompositionActionDelegate(TextCompositionEventArgs e);

        /// <summary>
        /// Pairs an action with its event data so the call can run later; DoAction does nothing
        /// unless both are set.
        /// </summary>
        private class PendingCompositionAction
        {
            public CompositionActionDelegate PendingAction
            {
                get;
                set;
            }

            public TextCompositionEventArgs PendingActionData
            {
                get;
                set;
            }

            public void DoAction()
            {
                if (PendingAction == null)
                {
                    return;
                }
                if (PendingActionData == null)
                {
                    return;
                }
                PendingAction(PendingActionData);
            }
        }

        /// <summary>
        /// Pieces of composition text committed while the composition continues. Cleared at
        /// composition start and prefixed, in order, to the final text at composition end.
        /// </summary>
        private List<string> _intermediateSumit = new List<string>();
        #endregion

        #region Keystroke trace
        /// <summary>
        /// TSF key trace sink that only records the virtual key of the most recent key down, for
        /// use by PressedCancelKeys.
        /// </summary>
        private class KeyEventTracer : UnsafeNativeMethods.ITfKeyTraceEventSink
        {
            private VirtualKey _lastKeyStroke;

            public void OnKeyTraceDown(System.IntPtr wParam, System.IntPtr lParam)
            {
                // wParam carries the key code; it is narrowed to int before the cast to
                // VirtualKey.
                _lastKeyStroke = (VirtualKey)(int)wParam;
            }

            public void OnKeyTraceUp(System.IntPtr wParam, System.IntPtr lParam)
            {
                
            }

            public VirtualKey LastKeyStroke
            {
                get
                {
                    return _lastKeyStroke;
                }
            }
        }

        /// <summary>
        /// Creates the tracer on first use, so the instance advised in InitializeTestService is the
        /// same one PressedCancelKeys reads later.
        /// </summary>
        private KeyEventTracer KeyEventListener
        {
            get
            {
                if (_keyEventTracer == null)
                {
                    _keyEventTracer = new KeyEventTracer();
                }
                return _keyEventTracer;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Create a TextServiceEditor to handle ime input.
        /// </summary>
        /// <param name="textView">A class which implement ITextView.</param>
        public TextServiceEditor(ITextView textView)
        {
            // The view must be set first. InitializeTestService builds the TextStore from it and
            // Initialize then subscribes to that store, so the two calls cannot be swapped.
            _textView = textView;
            InitializeTestService();
            Initialize();
        }

        private void Initialize()
        {
            // View events keep the store in step with edits and selection changes made in the
            // control.
            _textView.SelectionChanged += OnTextViewSelectionChanged;
            _textView.TextChanged += OnTextViewTextChanged;
            _textView.SyncTextFromTextStore += OnTextViewSyncTextFromTextStore;

            // Focus and key events come from the UIElement the view returns from Query; if that is
            // null, only the view and store events are wired.
            UIElement uiElement = ((IChaos)_textView).Query<UIElement>();
            if (uiElement != null)
            {
                uiElement.GotFocus += OnTextViewGotFocus;
                uiElement.LostFocus += OnTextViewLostFocus;
                if (_keyEventHandler == null)
                {
                    _keyEventHandler = new KeyEventHandler(OnTextViewKeyDown);
                }
                // handledEventsToo is true, so Delete still reaches OnTextViewKeyDown after the
                // control has marked the key as handled.
                uiElement.AddHandler(UIElement.KeyDownEvent, _keyEventHandler, true);
            }
            // Store events drive the composition path and the adorner rendering.
            _textStore.EndEdit += OnTextStoreEndEdit;
            _textStore.StartComposition += OnTextStoreStartComposition;
            _textStore.UpdateComposition += OnTextStoreUpdateComposition;
            _textStore.EndComposition += OnTextStoreEndComposition;
            _textStore.DocumentUnLocked += OnTextStoreDocumentUnLocked;
            // Baseline text. Each handler that reports a change compares against it and then moves
            // it to the current text.
            _originalText = _textView.Text;
        }

        private void InitializeTestService()
        {
            UnsafeNativeMethods.ITfThreadMgr2 itfThreadMgr = null;
            // Creates the TSF thread manager in process. On a non-zero result nothing below runs
            // and every TSF field keeps its default.
            int result = UnsafeNativeMethods.CoCreateInstanceForWindowsStoreApp(NativeMethods.CLSID_TF_ThreadMgr, null, NativeMethods.CLSCTX.CLSCTX_INPROC_SERVER, NativeMethods.IID_ITfThreadMgr2, out IntPtr thread);
            if (result == 0)
            {
                itfThreadMgr = Marshal.GetObjectForIUnknown(thread) as UnsafeNativeMethods.ITfThreadMgr2;
                if (itfThreadMgr != null)
                {
                    // Activation yields the client id used to create the context.
                    itfThreadMgr.Activate(out int clientID);

                    // Create a document context 
                    UnsafeNativeMethods.ITfDocumentMgr itfDocumentMgr = null;
                    itfThreadMgr.CreateDocumentMgr(out itfDocumentMgr);
                    if (itfDocumentMgr != null)
                    {
                        var textStore = new TextStore(_textView);
                        UnsafeNativeMethods.ITfContext itfContext;
                        int cookie;

                        // The TextStore becomes the context's text store; the returned cookie is
                        // the edit cookie used for later range reads.
                        itfDocumentMgr.CreateContext(clientID, 0, textStore, out itfContext, out cookie);

                        // Push this context onto the document's context stack.
                        itfDocumentMgr.Push(itfContext);

                        _docMgr = itfDocumentMgr;
                        _threadMgr = itfThreadMgr;
                        _clientID = clientID;
                        _editCookie = cookie;

                        textStore.SetEditCookie(cookie);
                        _textStore = textStore;

                        // ITfKeyTraceEventSink
                        UnsafeNativeMethods.ITfSource source1 = itfThreadMgr as UnsafeNativeMethods.ITfSource;
                        if (source1 != null)
                        {
                            Guid guid1 = new Guid("1CD4C13B-1C36-4191-A70A-7F3E611F367D");
                            // Registers the key tracer with the thread manager, so LastKeyStroke
                            // follows the keys TSF sees.
                            source1.AdviseSink(ref guid1, KeyEventListener, out int cookieKeyTraceEventSink);
                        }

                        // Advise KEYSTROKE
                        UnsafeNativeMethods.ITfSource source = itfContext as UnsafeNativeMethods.ITfSource;
                        if (source != null)
                        {
                            Guid guid = new Guid("8127d409-ccd3-4683-967a-b43d5b482bf7");
                            int cookie2;

                            // The TextStore itself is advised as a second sink, on the context
                            // rather than on the thread manager.
                            source.AdviseSink(ref guid, textStore, out cookie2);
                        }

                        // Assigned only when a document manager was created; Dispose releases this
                        // reference.
                        _itfContext = itfContext;
                    }
                }
            }
        }

        /// <summary>
        /// Use to show the pinyin color
        /// </summary>
        /// <param name="adornerCanvas">The canvas that hosts the composition adorner.</param>
        public void IntializeAdornerLayer(Canvas adornerCanvas)
        {
            // Only stores the canvas; OnRender passes composition ranges to the text view instead.
            _adornerLayer = adornerCanvas;
        }

        private void OnTextStoreEndEdit(object sender, EventArgs e)
        {
            OnRender();
        }

        private void OnTextViewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            string text = _textView.Text;
            VirtualKey virtualKey = e.Key;

            // Reacts only when the text no longer matches the snapshot, so a Delete that changed
            // nothing is not reported.
            if (virtualKey == VirtualKey.Delete && _originalText != text)
            {
                int textIndex = _textView.SelectionStartACP;
                // The removed span is measured as one text element at the caret in the new text,
                // so a surrogate pair counts as one unit. Example: "abcd" with the caret at 1
                // becomes "acd"; the next element is "c", so the store gets start 1, old end 2,
                // new end 1.
                string textElement2 = StringInfo.GetNextTextElement(text, textIndex);
                int oldEnd = textIndex + textElement2.Length;
                int newEnd = textIndex;
                var textChange = new NativeMethods.TS_TEXTCHANGE();
                textChange.start = textIndex;
                textChange.oldEnd = oldEnd;
                textChange.newEnd = newEnd;
                _originalText = text;
                _textStore.NotifyTextChanged(textIndex, oldEnd, newEnd);
            }

        }

        private void OnTextViewLostFocus(object sender, RoutedEventArgs e)
        {
            // Unhooking the CoreWindow first means characters typed after focus leaves are no
            // longer diffed against this view.
            UnsubscribeFromCoreWindow();
            ProcessEndCompositionWhenLostFocus();
        }

        /// <summary>
        /// The CoreWindow whose CharacterReceived event is hooked, kept so exactly that
        /// subscription can be removed.
        /// </summary>
        Windows.UI.Core.CoreWindow _lastCoreWindow = null;
        private void UnsubscribeFromCoreWindow()
        {
            if (_lastCoreWindow != null)
            {
                _lastCoreWindow.CharacterReceived -= OnTextViewCharacterReceieved;
                _lastCoreWindow = null;
            }
        }

        private void ProcessEndCompositionWhenLostFocus()
        {
            // Skipped on Win8, and when no composition is open (start position -1 after a
            // composition end).
            if (WinRTVersionInfo.IsWin8)
            {
                return;
            }
            if( _compositionStartPos < 0 )
            {
                return;
            }
            ((IChaos)_textView).Query<UIElement>().Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, delegate()
            {
                // Sends only when TSF has advised a text store sink.
                if (_textStore.HasSink)
                {
                    // Runs later on the UI dispatcher, so the composition start is read when the
                    // delegate runs. The change is reported as a correction from that start to the
                    // current end of the store: a start of 4 in a store of 10 characters gives
                    // start 4, old end 4, new end 10.
                    int startIndex = _compositionStartPos;
                    var textChanged = new NativeMethods.TS_TEXTCHANGE();
                    textChanged.oldEnd = startIndex;
                    textChanged.start = startIndex;
                    textChanged.newEnd = _textStore.TextLength;

                    _textStore.SINK.TextStoreACPSink.OnTextChange(NativeMethods.OnTextChangeFlags.TS_TC_CORRECTION, ref textChanged);
                }
            });
        }
        private void OnTextViewGotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removes any earlier subscription, so a second GotFocus cannot add the handler
                // twice.
                UnsubscribeFromCoreWindow();

                // Gives TSF focus to this document so the IME targets its context.
                _threadMgr.SetFocus(_docMgr);

                // The window is taken from the current thread and remembered for
                // UnsubscribeFromCoreWindow.
                _lastCoreWindow = Windows.UI.Core.CoreWindow.GetForCurrentThread();
                _lastCoreWindow.CharacterReceived += OnTextViewCharacterReceieved;
            }
            catch (Exception)
            {
                // If focusing throws, the TSF objects and all subscriptions are torn down and
                // rebuilt. _disposed is then cleared so that a later Dispose releases the new
                // objects.
                this.Dispose();
                InitializeTestService();
                Initialize();
                _disposed = false;
            }
        }
        private void OnTextViewCharacterReceieved(Windows.UI.Core.CoreWindow sender, Windows.UI.Core.CharacterReceivedEventArgs args)
        {
            // We should process it for win8 and win8.1, because win8 doesn't call OnTextViewTextChanged() when typing some characters, especially in pin-yin mode.
            // e.g. "he'ng" in Text box, OnTextViewTextChanged() is not called, so we here to process it.
            string text = _textView.Text;
            // Unchanged text means the character did not edit the view; only Enter on non-empty
            // text is reported.
            if (text == _originalText)
            {
                if (args.KeyCode == (uint)VirtualKey.Enter && text != String.Empty)
                {
                    // The second line in the text box will be lost after clean the content because the input cursor is at the begin of the second line 
                    int textIndex = _textView.SelectionStartACP;
                    // Reports one character inserted just before the caret: with the caret at 5
                    // the store gets start 4, old end 4, new end 5; with the caret at 0 all three
                    // values are 0.
                    int oldEnd = (textIndex > 0) ? (textIndex - 1) : 0;
                    int newEnd = textIndex;
                    _textStore.NotifyTextChanged(oldEnd, oldEnd, newEnd);
                }
                return;
            }

            // Among control characters, only backspace (8) and Ctrl+V (22) are handled; any other
            // control character falls through without updating the snapshot.
            if (Char.IsControl((char)args.KeyCode))
            {
                /** process some special characters**/
                if (args.KeyCode == (char)8) //remove one character with backspace
                {
                    _originalText = text;
                    int textIndex = _textView.SelectionStartACP;
                    // The snapshot is updated before measuring, so the element length is taken at
                    // the caret in the text after the deletion.
                    string textElement2 = StringInfo.GetNextTextElement(_originalText, textIndex);
                    int oldEnd = textIndex + textElement2.Length;
                    int newEnd = textIndex;
                    _textStore.NotifyTextChanged(textIndex, oldEnd, newEnd);

                    return;
                }
                else if(args.KeyCode == (char)22) //'Ctrl + v', paste text in the buffer
                {
                    // 1. calculate start index
                    int textIndex = _textView.SelectionStartACP;
                    // Stays 0 when no difference is found before the caret.
                    int lastChangedIndex = 0;

                    // Scans up to the caret for the first position where the old and new text
                    // differ; that position is the start of the pasted span.
                    for(int i = 0; i < textIndex && i < _originalText.Length; i++)
                    {
                        char c1 = _originalText[i];
                        char c2 = text[i];
                        if(c1 != c2)
                        {
                            lastChangedIndex = i;
                            break;
                        }
                    }
                    
                    // 2. calculate old end
                    int oldEnd = textIndex + _originalText.Length - text.Length; //update a range for this
                    int newEnd = textIndex;
                    textIndex = lastChangedIndex ;
                    _originalText = text;

                    _textStore.NotifyTextChanged(textIndex, oldEnd, newEnd);
                    return;                
                }
            }
            else if(_originalText != text )
            {
                // only process one character
                int textIndex = _textView.SelectionStartACP;
                // Reported as one character inserted just before the caret, whatever the size of
                // the actual diff.
                int startIndex = textIndex - 1;
                int endIndex = textIndex;

                // The empty composition is still non-null, so OnTextInputStart marks IME typing
                // and clears both reading strings. With no update in between, OnTextInput then
                // finds an empty reading and raises nothing. The order is start event, snapshot,
                // store notice, selection cache, then TextInput.
                TextComposition textComposition = new TextComposition(String.Empty);
                TextCompositionEventArgs textCompositionEvent = new TextCompositionEventArgs(new string((char)args.KeyCode, 1), textComposition);
                OnTextInputStart(textCompositionEvent);

                _originalText = _textView.Text;
                _textStore.NotifyTextChanged(startIndex, startIndex, endIndex);

                // The selection cache is refreshed before TextInput, so handlers reading
                // SelectionStart see the caret after the character.
                SyncSelectionFromTextView();

                OnTextInput(textCompositionEvent);
            }
        }

        private void OnTextViewTextChanged(object sender, EventArgs e)
        {
            var text = _textView.Text;
            if (_originalText != text)
            {
                // With a non-empty selection no range is computed, and the parameterless
                // NotifyTextChanged is used instead.
                if (_textView.SelectionEndACP != _textView.SelectionStartACP)
                {
                    _textStore.NotifyTextChanged();
                }
                else
                {
                    int textIndex = _textView.SelectionStartACP;

                    // Uses the same diff as the Ctrl+V path. Example: "abc" becoming "abXc" with
                    // the caret at 3 first differs at 2; old end is 3 + 3 - 4 = 2 and new end is
                    // 3, giving start 2, old end 2, new end 3.
                    int lastChangedIndex = 0;
                    for (int i = 0; i < textIndex && i < _originalText.Length; i++)
                    {
                        var c1 = _originalText[i];
                        var c2 = text[i];
                        if (c1 != c2)
                        {
                            lastChangedIndex = i;
                            break;
                        }
                    }

                    int oldEnd = textIndex + _originalText.Length - text.Length;
                    int newEnd = textIndex;
                    textIndex = lastChangedIndex;
                    _originalText = text;

                    _textStore.NotifyTextChanged(textIndex, oldEnd, newEnd);
                }
                _originalText = text;
            }
        }
        private void OnTextViewSelectionChanged(object sender, EventArgs e)
        {
            // The store is told first, then the cached selection is refreshed, so the composition
            // check below uses the new caret.
            _textStore.NotifySelectionChanged();
            SyncSelectionFromTextView();
            ProcessEndCompositionWhenSelectionChanged();
        }

        private void ProcessEndCompositionWhenSelectionChanged()
        {
            if (WinRTVersionInfo.IsWin8)
            {
                return;
            }
            if (_compositionStartPos < 0 || _compositionText == null )
            {
                return;
            }
            // The composition is ended only when the caret leaves the span from its start to start
            // plus its length, both ends inclusive. With start 3 and text "abc", carets 3 to 6 are
            // allowed, so a caret at 2 or 7 triggers the end.
            if (_selectionStart < _compositionStartPos || _selectionStart > _compositionStartPos + _compositionText.Length)
            {
                ((IChaos)_textView).Query<UIElement>().Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, delegate ()
                {
                    if (_textStore.HasSink)
                    {
                        int startIndex = _compositionStartPos;
                        var textChanged = new NativeMethods.TS_TEXTCHANGE();
                        textChanged.oldEnd = startIndex;
                        textChanged.start = startIndex;
                        textChanged.newEnd = _textStore.TextLength;

                        // Reported as a correction from the composition start to the store end,
                        // followed by a selection change notice.
                        _textStore.SINK.TextStoreACPSink.OnTextChange(NativeMethods.OnTextChangeFlags.TS_TC_CORRECTION, ref textChanged);
                        _textStore.SINK.TextStoreACPSink.OnSelectionChange();
                    }
                });
            }
        }

        private void SyncSelectionFromTextView()
        {
            _selectionStart = _textView.SelectionStartACP;
            // Length is the view's end minus its start, both read at the same moment.
            _selectionLength = _textView.SelectionEndACP - _textView.SelectionStartACP;
        }
        private void OnTextViewSyncTextFromTextStore(object sender, EventArgs e)
        {
            // Raised after the store has written text into the view; resetting the snapshot means
            // the change handlers see no difference for that text.
            _originalText = _textView.Text;
        }

        /// <summary>
        /// Called after every store edit; passes the store's current ranges to the view so it can
        /// place the composition adorner.
        /// </summary>
        private void OnRender()
        {
            // Update position of the CompositionAdorner.
            _textView.OnRenderCompositionAdorner(_textStore.Ranges);
        }

        private string GetTextFromRange(UnsafeNativeMethods.ITfRange range)
        {
            int textUsed;
            int textStoreTextLength = _textStore.Text.Length;
            // Example: a store of 300 characters gives a 300-character buffer and one read; a
            // store of 5000 starts with a 1024-character buffer.
            int textBufferSize = Math.Min(textStoreTextLength, TEXTBUFFERLEN);

            char[] buffer = new char[textBufferSize];

            // The document is locked for reading around both GetText calls and unlocked before the
            // string is built.
            _textStore.InternalLockDocument(NativeMethods.LockFlags.TS_LF_READ);
            range.GetText(_editCookie, 0, buffer, textBufferSize, out textUsed);
            // The first read is capped at TEXTBUFFERLEN characters; a full buffer means the range
            // may be longer, so it is read again with the whole store length. The buffer is
            // reallocated at that length for the second read.
            if (textUsed == TEXTBUFFERLEN)
            {
                textBufferSize = textStoreTextLength;
                buffer = new char[textBufferSize];
                range.GetText(_editCookie, 0, buffer, textBufferSize, out textUsed);
            }
            _textStore.InternalUnlockDocument();

            // Only the characters GetText reports as used are kept.
            return new string(buffer, 0, textUsed);
        }
        #endregion

        #region TSF::handle composition

        private void OnTextStoreEndComposition(object sender, TextStore.CompositionEventArgs e)
        {
            // Consumes the flag set at a Win8 composition start, so exactly one end is skipped.
            if (_ignoreNextInputNotify)
            {
                _ignoreNextInputNotify = false;
                return;
            }
            UnsafeNativeMethods.ITfRange range;
            e.CompositionView.GetRange(out range);
            string textString = GetTextFromRange(range);
            if (string.IsNullOrEmpty(textString))
            {
                // from test, in normal(non-cap lock) mode, after using touch key pad, the text is empty.
                // we have used text input for this case. but this mechanism is not reliable
                textString = _compositionText;
            }

            // The range is released once its text has been read.
            Marshal.ReleaseComObject(range);

            _compositionText = string.Empty;

            // -1 marks that no composition is open, for the focus and selection handlers.
            _compositionStartPos = -1;

            string submittedString = textString;

            // High level event to commit typing.
            StringBuilder stringBuilder = new StringBuilder();
            foreach(string s in _intermediateSumit)
            {
                stringBuilder.Append(s);
            }
            stringBuilder.Append(submittedString);
            // Goes through NotifyTextInput, so it is dropped after a cancel key on a CJK layout
            // when the text is non-empty.
            NotifyTextInput(new TextCompositionEventArgs(stringBuilder.ToString(), new TextComposition(string.Empty)));
        }


        private void OnTextStoreUpdateComposition(object sender, TextStore.CompositionEventArgs e)
        {
            // No new range means there is nothing to report.
            if (e.RangeNew == null)
            {
                return;
            }
            if (_ignoreNextInputNotify)
            {
                return;
            }

            UnsafeNativeMethods.ITfRange range;
            e.CompositionView.GetRange(out range);
            string compositionText = GetTextFromRange(range);
            int result = 0;

            // Compares the start of the changed range with the start of the composition range; a
            // result of zero means the change began at the composition start.
            e.RangeNew.CompareStart(_editCookie, range, NativeMethods.TfAnchor.TF_ANCHOR_START, out result);
            Marshal.ReleaseComObject(range);

            SyncSelectionFromTextView();

            // An update is raised only when the text differs from the last one seen or the change
            // did not begin at the composition start.
            if (_compositionText != compositionText || result != 0)
            {
                // notify textbox the text input
                if (_textStore._inputWithTouchKeypad)
                {
                    _compositionText = compositionText;
                    NotifyTextInputUpdate(new TextCompositionEventArgs(String.Empty, new TextComposition(compositionText)));
                }
                else
                {
                    if (result != 0)
                    {
                        // A non-zero result is used as the length of the tail still composing:
                        // text "abcd" with result 2 adds "ab" to the intermediate pieces and sends
                        // "cd" as the update. The reading string moves to the cache first, so the
                        // next reading starts empty.
                        _intermediateSumit.Add(compositionText.Substring(0, compositionText.Length - result));
                        ProcessCacheUpdateForReadingString();
                        NotifyTextInputUpdate(new TextCompositionEventArgs(String.Empty, new TextComposition(compositionText.Substring(compositionText.Length - result))));

                        _compositionText = compositionText;
                    }
                    else
                    {
                        _compositionText = compositionText;
                        NotifyTextInputUpdate(new TextCompositionEventArgs(String.Empty, new TextComposition(compositionText)));
                    }
                }
            }
        }

        private void OnTextStoreStartComposition(object sender, TextStore.CompositionEventArgs e)
        {
            // Pieces left from an earlier composition are dropped.
            _intermediateSumit.Clear();
            UnsafeNativeMethods.ITfRange range;
            e.CompositionView.GetRange(out range);
            string text = GetTextFromRange(range);
            Marshal.ReleaseComObject(range);

            _ignoreNextInputNotify = false;
            // On Win8, a composition that starts with text already in its range and no selection
            // is ignored until its end.
            if (text.Length > 0 && SelectionLength == 0)
            {
                _ignoreNextInputNotify = WinRTVersionInfo.IsWin8;
            }

            if (_ignoreNextInputNotify)
            {
                return;
            }
            _compositionText = text;

            // Record the string position where the composition text is inserted.
            _compositionStartPos = SelectionStart;
            // High level event to begin potential typing.
            NotifyTextInputStart(new TextCompositionEventArgs(string.Empty, new TextComposition(_compositionText)));
        }

#endregion

        #region TextStoreForm::Prop::OnTextViewNotifyXXX

        /// <summary>
        /// Selection start position
        /// </summary>
        public int SelectionStart
        {
            get
            {
                return _selectionStart;
            }
        }

        /// <summary>
        /// Selection length
        /// </summary>
        public int SelectionLength
        {
            get
            {
                return _selectionLength;
            }
        }

        /// <summary>
        /// Bubbling event, notify the start of the text composition.
        /// </summary>
        public event EventHandler<TextCompositionEventArgs> TextInputStart;

        /// <summary>
        /// Bubbling event, notify the intermediate result of the text composition.
        /// </summary>
        public event EventHandler<TextCompositionEventArgs> TextInputUpdate;

        /// <summary>
        /// Bubbling event, notify the final result of the text composition.
        /// </summary>
        public event EventHandler<TextCompositionEventArgs> TextInput;

        /// <summary>
        /// Raised before TextInputStart event is raised.
        /// </summary>
        protected virtual void OnTextInputStart(TextCompositionEventArgs e)
        {
            // Reading-string state is reset before subscribers run.
            ProcessTextInputStartForReadingString(e);

            if (TextInputStart != null)
            {
                TextInputStart(this, e);
            }
        }

        /// <summary>
        /// Raised before TextInputUpdate event is raised.
        /// </summary>
        protected virtual void OnTextInputUpdate(TextCompositionEventArgs e)
        {
            // The reading string is captured before subscribers see the update.
            ProcessTextInputUpdateForReadingString(e);

            if (TextInputUpdate != null)
            {
                TextInputUpdate(this, e);
            }
        }

        /// <summary>
        /// Raised before TextInput event is raised.
        /// </summary>
        protected virtual void OnTextInput(TextCompositionEventArgs e)
        {
            // The reading string is raised through ReadingStringOutput before TextInput
            // subscribers run.
            ProcessTextInputForReadingString(e);

            if (TextInput != null)
            {
                TextInput(this, e);
            }
        }

        /// <summary>
        /// Determine whether the acceptable keys to stop typing entered, in windows8.0 or windows 1.0 enviroment.
        /// </summary>
        /// <returns>true, whether the acceptable keys to stop typing entered, otherwise false.</returns>
        private bool PressedCancelKeys()
        {
            // Cancel keys count only on a CJK input language: Escape, Delete or Backspace as the
            // last key traced by TSF.
            if (IsCJKKeyboardLayout())
            {
                if (KeyEventListener.LastKeyStroke == VirtualKey.Escape)
                {
                    return true;
                }
                if (KeyEventListener.LastKeyStroke == VirtualKey.Delete)
                {
                    return true;
                }
                if (KeyEventListener.LastKeyStroke == VirtualKey.Back)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsCJKKeyboardLayout()
        {
            // The tag is lower-cased. Any zh or ja tag matches by prefix, but Korean matches only
            // as exactly ko or ko-kr.
            string languageFlag = Windows.Globalization.Language.CurrentInputMethodLanguageTag.ToLower();
            if (languageFlag.StartsWith("zh") || languageFlag.StartsWith("ja") || languageFlag == "ko" || languageFlag == "ko-kr")
            {
                return true;
            }
            return false;
        }

        private void NotifyTextInputStart(TextCompositionEventArgs e)
        {
            // After a cancel key, a start that carries composition text is dropped; an empty one
            // still goes through.
            if (PressedCancelKeys())
            {
                if (!string.IsNullOrEmpty(e.TextComposition.CompositionText))
                {
                    return;
                }
            }
            OnTextInputStart(e);
        }

        private void NotifyTextInputUpdate(TextCompositionEventArgs e)
        {
            // Updates are never filtered.
            OnTextInputUpdate(e);
        }

        private void NotifyTextInput(TextCompositionEventArgs e)
        {
            // After a cancel key, a commit with text is dropped; an empty commit still raises
            // TextInput.
            if (PressedCancelKeys())
            {
                if (!string.IsNullOrEmpty(e.Text))
                {
                    return;
                }
            }
            OnTextInput(e);
        }
#endregion

        #region TSF::DocumentUnLocked

        private void OnTextStoreDocumentUnLocked(object sender, System.EventArgs e)
        {
        }

        #endregion

        #region TextStoreForm::BugFix::Target coding special composition type
        /// <summary>
        /// A reading string is kept only when it is non-empty and every character passes
        /// IsValidCharacter.
        /// </summary>
        private static bool IsValidReadingString(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            foreach (char c in s)
            {
                if (!IsValidCharacter(c))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsValidCharacter(char c)
        {
            // Spaces are accepted before the type lookup.
            if (CharHelper.IsSpace(c))
            {
                return true;
            }

            CharType charType = CharHelper.GetCharType(c);

            // Clears the CharType.Mixed bits, so the comparisons below see only the remaining type
            // bits.
            const CharType highMask = (CharType)(~(int)CharType.Mixed);
            CharType letterType = charType & highMask;

            // Accepted kinds are hiragana, katakana, upper case, lower case, numeric, symbol, math
            // symbol and punctuation, plus any character listed in CharHelper._jpnMixed.
            if (letterType == CharType.Hiragana ||
                Array.IndexOf(CharHelper._jpnMixed, c) != -1 ||
                letterType == CharType.Katakana ||
                letterType == CharType.UpperCase ||
                letterType == CharType.LowerCase ||
                letterType == CharType.Numeric ||
                letterType == CharType.Symbol ||
                letterType == CharType.MathSymbol ||
                letterType == CharType.Punctuation)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Data for the ReadingStringOutput event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class ReadingStringOutputEventArgs : System.EventArgs
        {
            string _readingString;

            /// <summary>
            /// Create the event data for a reading string.
            /// </summary>
            /// <param name="readingString">The reading string of the committed input.</param>
            public ReadingStringOutputEventArgs(string readingString)
            {
                _readingString = readingString;
            }

            /// <summary>
            /// The reading string of the committed input.
            /// </summary>
            public string ReadingString
            {
                get { return _readingString; }
            }
        }

        /// <summary>
        /// Notify the reading string of the committed input.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler<ReadingStringOutputEventArgs> ReadingStringOutput;

        /// <summary>
        /// Raises the ReadingStringOutput event.
        /// </summary>
        /// <param name="e">Data for the event.</param>
        protected virtual void OnReadingStringOutput(ReadingStringOutputEventArgs e)
        {
            if (ReadingStringOutput != null)
            {
                ReadingStringOutput(this, e);
            }
        }

        private void NotifyReadingStringOutput(string readingString)
        {
            var e = new ReadingStringOutputEventArgs(readingString);
            OnReadingStringOutput(e);
        }

        /// <summary>
        /// Any non-null composition starts IME typing and clears both the current and the cached
        /// reading strings.
        /// </summary>
        private void ProcessTextInputStartForReadingString(TextCompositionEventArgs e)
        {
            var textComposition = e.TextComposition;
            if (textComposition == null) return;

            _isTypingWithIme = true;
            _readingString = string.Empty;
            _cachedReadingString = string.Empty;
        }

        private string _readingString = string.Empty;
        private void ProcessTextInputUpdateForReadingString(TextCompositionEventArgs e)
        {
            var textComposition = e.TextComposition;
            if (textComposition == null) return;

            var readingString = textComposition.CompositionText;
            // An empty composition clears the current reading string.
            if (string.IsNullOrEmpty(readingString))
            {
                _readingString = string.Empty;
                return;
            }

            // Identical text is skipped, and text containing any invalid character leaves the
            // previous reading string in place.
            if (string.CompareOrdinal(_readingString, readingString) == 0)
            {
                return;
            }

            // Validate reading string
            if (!IsValidReadingString(readingString))
            {
                return;
            }

            _readingString = readingString;
        }

        private string _cachedReadingString = string.Empty;
        private void ProcessTextInputForReadingString(TextCompositionEventArgs e)
        {
            // A commit that did not follow a start only clears the current reading string and
            // raises nothing.
            if (!_isTypingWithIme)
            {
                _readingString = string.Empty;
                return;
            }

            _isTypingWithIme = false;
            // The reading raised is the cache from partial commits followed by the current
            // reading: cache "ni" and current "hao" give "nihao". Both are cleared before the
            // event, so handlers start from an empty state.
            var finalReadingStr = _cachedReadingString + _readingString;
            _readingString = string.Empty;
            _cachedReadingString = string.Empty;

            if (string.IsNullOrEmpty(finalReadingStr))
            {
                return;
            }

            NotifyReadingStringOutput(finalReadingStr);
        }

        private void ProcessCacheUpdateForReadingString()
        {
            // At each partial commit, the current reading is appended to the cache and cleared for
            // the next segment.
            _cachedReadingString = _cachedReadingString + _readingString;
            _readingString = string.Empty;
        }

        #endregion

        #region Define a internal wrapper for test
        /// <summary>
        /// Decides once, in the static constructor, whether the runtime lacks the type named by
        /// WinRT81NewTypeName.
        /// </summary>
        internal class WinRTVersionInfo
        {
            private const string WinRT81NewTypeName = "Windows.UI.Xaml.Input.FocusNavigationDirection";

            private readonly static bool _isWin8;
            static WinRTVersionInfo()
            {
                // Looks the type up by name in the assembly that defines KeyRoutedEventArgs;
                // IsWin8 is true when the type is not found.
                var typeInfo = IntrospectionExtensions.GetTypeInfo(typeof(Windows.UI.Xaml.Input.KeyRoutedEventArgs)).Assembly.GetType(WinRT81NewTypeName);
                if (typeInfo != null)
                {
                    _isWin8 = false;
                }
                else
                {
                    _isWin8 = true;
                }
            }

            public static bool IsWin8
            {
                get
                {
                    return _isWin8;
                }
            }
        }
        #endregion


        #region IDisposable
        /// <summary>
        /// Release the resources used by the editor.
        /// </summary>
        public void Dispose()
        {
            // GC.SuppressFinalize follows the standard dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed = false;

        /// <summary>
        /// Release the resources used by the editor.
        /// </summary>
        /// <param name="disposing">true when called from Dispose.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls do nothing.
            if (!_disposed)
            {
                this.UnsubscribeFromCoreWindow();

                // Unhooks the CoreWindow, the element events and key handler, the store events and
                // then the view events.
                UIElement uiElement = ((IChaos)_textView).Query<UIElement>();
                if (uiElement != null)
                {
                    uiElement.GotFocus -= OnTextViewGotFocus;
                    uiElement.LostFocus -= OnTextViewLostFocus;
                    // RemoveHandler needs the same delegate instance that was added, which is why
                    // _keyEventHandler is cleared only afterwards.
                    uiElement.RemoveHandler(UIElement.KeyDownEvent, _keyEventHandler);


                    if (_keyEventHandler != null)
                    {
                        _keyEventHandler = null;
                    }
                }

                _textStore.DocumentUnLocked -= OnTextStoreDocumentUnLocked;
                _textStore.EndComposition -= OnTextStoreEndComposition;
                _textStore.UpdateComposition -= OnTextStoreUpdateComposition;
                _textStore.StartComposition -= OnTextStoreStartComposition;
                _textStore.EndEdit -= OnTextStoreEndEdit;
                // The store is disposed only after its events have been removed.
                _textStore.Dispose();

                _textView.SelectionChanged -= OnTextViewSelectionChanged;
                _textView.TextChanged -= OnTextViewTextChanged;
                _textView.SyncTextFromTextStore -= OnTextViewSyncTextFromTextStore;

                // The context's runtime wrapper is fully released and the field cleared before the
                // object is marked disposed.
                Marshal.FinalReleaseComObject(_itfContext);

                _itfContext = null;
                _disposed = true;
            }
        }
        #endregion
    }
}
