/*
 * Runs find and replace for the editor, either by handing the work to the Source view when it
 * supports find itself, or by searching the current HTML document through one reused text range
 * and two markup pointers. Show binds a dialog and resets the start position. FindNext, Replace
 * and ReplaceAll then move the shared range forward or back. A search wraps once past the
 * document's end, and it is over when a match reaches or passes the pointer where it began. Editor
 * mode changes, document loads and selection changes release the COM objects or mark the position
 * as stale, so the next search sets them up again.
 */
using System;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal.HTML;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// Implements a customer support of find and replace functions.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    public class FindReplaceSupport : IFindReplaceOptions
    {
        #region Fields

        private NormeRel _editor;
        private bool _initialized;
        /// <summary>
        /// Set when the selection moves or the state is reset; the next FindNext then takes its
        /// start point and pattern from the current selection before searching.
        /// </summary>
        private bool _positionChanged;
        /// <summary>
        /// Becomes true after the search has wrapped once to the other end of the document. Only
        /// then does IsSearchComplete compare matches against the start pointer, and a second miss
        /// ends the search.
        /// </summary>
        private bool _crossDocumentBound;
        private IHTMLDocument2 _htmlDocument;
        private IMarkupServices _markupServices;
        /// <summary>
        /// A single text range reused for every search; it is collapsed and moved between searches
        /// and not created again.
        /// </summary>
        private IHTMLTxtRange _range;
        /// <summary>
        /// Where the current search cycle began; a wrapped search is complete once a match reaches
        /// this point.
        /// </summary>
        private IMarkupPointer _startPointer;
        private IMarkupPointer _currentPointer;
        private bool _searchUp;
        private bool _matchCase;
        private bool _matchWholeWord;
        private string _searchPattern;
        private string _replacePattern;
        private IFindReplaceDialog _findReplaceDialog;
        /// <summary>
        /// True while no dialog is bound, so the next Show resets the position and binds the dialog
        /// once.
        /// </summary>
        private bool _isClosed;
        #endregion

        #region Constructors

        internal FindReplaceSupport(NormeRel editor)
        {
            _findReplaceDialog = null;
            _editor = editor;
            // The range and pointers belong to one document, so a mode change or a document load
            // in any of the three views releases them and hides the dialog.
            _editor.ModeChanged += SetInitialState;
            _editor.SelectionChanged += OnEditorSelectionChanged;
            _editor.Design.OnDocumentLoaded += SetInitialState;
            _editor.Source.DocumentLoaded += SetInitialState;
            _editor.Preview.OnDocumentLoaded += SetInitialState;
            // Starts closed so the first Show call resets the position and binds the dialog.
            _isClosed = true;
            if (editor != null)
            {
                editor.VisibleChanged += OnEditorVisibleChanged;
            }
        }
        #endregion

        #region Public Properties

        public bool SearchUp
        {
            get
            {
                return _searchUp;
            }
            set
            {
                _searchUp = value;
            }
        }

        public bool MatchWholeWord
        {
            get
            {
                return _matchWholeWord;
            }
            set
            {
                _matchWholeWord = value;
            }
        }

        public bool MatchCase
        {
            get
            {
                return _matchCase;
            }
            set
            {
                _matchCase = value;
            }
        }

        public string SearchPattern
        {
            get
            {
                return _searchPattern;
            }
            set
            {
                _searchPattern = value;
            }
        }

        public string ReplacePattern
        {
            get
            {
                return _replacePattern;
            }
            set
            {
                _replacePattern = value;
            }
        }
        #endregion

        #region Public Methods

        public void FindNext()
        {
            // An empty or null pattern makes FindNext do nothing.
            if (!string.IsNullOrEmpty(SearchPattern))
            {
                if (_editor.Mode == EditorMode.Source && _editor.Source.SupportFind)
                {
                    // A false result from the Source view means no further match was found.
                    if (!_editor.Source.Find(this))
                    {
                        OnSearchComplete();
                    }
                }
                else
                {
                    if (_positionChanged)
                    {
                        // Restarts from the current selection; a non-empty selection also replaces
                        // the search pattern with its first trimmed line.
                        SetInitialRangePosition();
                        _crossDocumentBound = false;
                    }
                    FindNextExecute();
                    _positionChanged = false;
                }
            }
        }

        public void Replace()
        {
            if (_editor.Mode == EditorMode.Source && _editor.Source.SupportFind)
            {
                if (!_editor.Source.Replace(this))
                {
                    OnSearchComplete();
                }
                return;
            }
            if (!_initialized)
            {
                SetInitialRangePosition();
            }
            // After a find the range holds the last match, so only a non-empty match is
            // overwritten before moving on to the next one.
            if (_range != null && !string.IsNullOrEmpty(_range.text))
            {
                _range.text = ReplacePattern;
            }

            FindNextExecute();
            _positionChanged = false;
        }

        public void ReplaceAll()
        {
            Cursor prevDialogCursor = null;

            // The wait cursor is shown only when the dialog is a Form; DoEvents lets it repaint
            // before the loop blocks.
            var theForm = (_findReplaceDialog != null &&
                _findReplaceDialog is Form) ? _findReplaceDialog as Form : null;
            if (theForm != null)
            {
                prevDialogCursor = theForm.Cursor;
                theForm.Cursor = Cursors.WaitCursor;
            }

            Application.DoEvents();

            int count = 0;
            try
            {
                if (_editor.Mode == EditorMode.Source && _editor.Source.SupportFind)
                {
                    count = _editor.Source.ReplaceAll(this);
                }
                else
                {
                    if (!_initialized)
                    {
                        SetInitialRangePosition();
                    }
                    if (_range == null)
                    {
                        // Returning here still runs the finally block, which reports a count of
                        // zero.
                        return;
                    }
                    // Moves the range to the document start when searching down, or to the end
                    // when searching up, so every match is visited whatever the current position
                    // is.
                    _range.move("character", _searchUp ? int.MaxValue : -int.MaxValue);
                    // Matches inside a hidden comment are skipped and the loop goes on to later
                    // matches.
                    while (_range.findText(_searchPattern, int.MaxValue, GetFlags()))
                    {
                        if (IsValidRange(_range))
                        {
                            _range.text = _replacePattern;
                            count++;
                        }
                        // Collapsing to the end of the replaced text when searching down, or to
                        // its start when searching up, keeps the inserted text from being matched
                        // again.
                        _range.collapse(_searchUp);
                    }
                }
            }
            finally
            {
                // Runs even on an early return or a COM exception, so the cursor is always
                // restored and the count is always reported.
                _positionChanged = false;
                if (theForm != null)
                {
                    theForm.Cursor = prevDialogCursor;
                }

                OnSearchComplete(count);
            }
        }
        #endregion                 

        #region Internal Methods

        internal void OnCloseDialog()
        {
            _isClosed = true;
            _editor.Focus();
        }

        internal void Show(bool startWithFindDialog)
        {
            if (_isClosed)
            {
                SetInitialRangePosition();
                SetInitialState();
            }

            // A custom dialog takes priority over the standard one; if neither exists, nothing is
            // shown.
            _findReplaceDialog = _editor.CustomDialogs.FindReplaceDialog ?? _editor.StandardDialogs.FindReplaceDialog;
            if (_findReplaceDialog == null)
            {
                return;
            }

            if (_isClosed)
            {
                // Binding and the FormClosing hook happen once per open cycle, so repeated Show
                // calls do not add the handler again.
                _findReplaceDialog.BindData(this);
                if (_findReplaceDialog is Form)
                {
                    (_findReplaceDialog as Form).FormClosing += FindReplaceSupport_FormClosing;
                }
                _isClosed = false;
            }

            _findReplaceDialog.Show(_editor, startWithFindDialog);
        }

        internal virtual void Dispose()
        {
            FreeResources();
        }
        #endregion

        #region Private Methods

        private void OnEditorSelectionChanged(object sender,
            EventArgs e)
        {
            _positionChanged = true;
        }

        /// <summary>
        /// Event handler for mode changes and document loads: releases all COM state so the next
        /// search calls Init for the new document.
        /// </summary>
        private void SetInitialState(object sender, EventArgs e)
        {
            FreeResources();
            _positionChanged = true;
            if (_findReplaceDialog != null && _findReplaceDialog is Form)
            {
                (_findReplaceDialog as Form).Hide();
            }
        }

        private void OnEditorVisibleChanged(object sender, EventArgs e)
        {
            if (_findReplaceDialog != null && _findReplaceDialog is Form)
            {
                (_findReplaceDialog as Form).Hide();
            }
        }

        //don't allow search controls be freed in dialog
        private void FindReplaceSupport_FormClosing(object sender,
            FormClosingEventArgs args)
        {
            // Only user closes are intercepted; the form is hidden, not closed, so the same
            // instance can be shown again. Other close reasons let the form close.
            if (args.CloseReason == CloseReason.UserClosing)
            {
                if (sender is Form)
                {
                    args.Cancel = true;
                    (sender as Form).Hide();
                }
                Internal.Common.UnbindControl(_findReplaceDialog as Control, this);
                OnCloseDialog();
                // Removing the handler pairs with the subscription in Show, which adds it again on
                // the next open.
                if (_findReplaceDialog is Form)
                {
                    (_findReplaceDialog as Form).FormClosing -= FindReplaceSupport_FormClosing;
                }
            }
        }

        private void FindNextExecute()
        {
            if (_range != null)
            {
                // Collapsing past the last match (to its end going down, to its start going up)
                // makes the search continue beyond it.
                _range.collapse(SearchUp);
            }

            if (IsSearchComplete())
            {
                OnSearchComplete();
                return;
            }

            // A match inside a hidden comment is handled like no match and leads to the wrap
            // branch.
            if (_range.findText(SearchPattern,
                    int.MaxValue, GetFlags()) && IsValidRange(_range))
            {
                // After wrapping, a match at or beyond the start point means the whole document
                // has been covered.
                if (!IsSearchComplete())
                {
                    _range.select();
                    _editor.OnSearchExecuted();
                }
                else
                {
                    OnSearchComplete();
                }
            }
            else
            {
                // On the first miss the range jumps to the other end of the document and searches
                // once more. Example: searching down from the middle with no match below, the
                // range moves to the top. A match found above the start is selected; on a later
                // call, a match at or after the start ends the search.
                if (!_crossDocumentBound)
                {
                    _crossDocumentBound = true;
                    _range.move("character", SearchUp ?
                        int.MaxValue : -int.MaxValue);
                    if (_range.findText(SearchPattern,
                            int.MaxValue, GetFlags()) && IsValidRange(_range))
                    {
                        if (!IsSearchComplete())
                        {
                            _range.select();
                            _editor.OnSearchExecuted();
                        }
                        else
                        {
                            OnSearchComplete();
                        }
                    }
                    else
                    {
                        OnSearchComplete();
                    }
                }
                else
                {
                    OnSearchComplete();
                }
            }
        }

        /// <summary>
        /// Puts the range and the current pointer back at the start point and clears the wrap flag,
        /// so a finished search starts a new cycle from the same place; it does nothing before
        /// Init.
        /// </summary>
        private void SetInitialState()
        {
            if (_markupServices == null)
            {
                return;
            }

            _markupServices.MoveRangeToPointers(_startPointer,
                _startPointer, _range);
            _currentPointer.MoveToPointer(_startPointer);
            _crossDocumentBound = false;
        }

        private bool IsSearchComplete()
        {
            // Without markup services (for example a Source view with no document), every search
            // counts as already complete.
            if (_markupServices == null)
            {
                return true;
            }

            // Places the current pointer at the start of the range; the end pointer is not needed.
            _markupServices.MovePointersToRange(_range, _currentPointer, null);

            bool result = false;
            // Before wrapping, the result stays false, so a search cannot end early while still
            // moving toward the document end.
            if (_crossDocumentBound)
            {
                if (!SearchUp)
                {
                    _currentPointer.IsRightOfOrEqualTo(_startPointer, out result);
                }
                else
                {
                    _currentPointer.IsLeftOfOrEqualTo(_startPointer, out result);
                }
            }
            return result;
        }

        private void OnSearchComplete()
        {
            OnSearchComplete(-1);
        }

        private void OnSearchComplete(int count)
        {
            // Resets to the start point and selects the collapsed range, which returns the caret
            // to where the search began before the message is shown.
            SetInitialState();

            if (_range != null)
            {
                _range.select();
                _editor.OnSearchExecuted();
            }

            // A count of zero or more selects the replace-all message; the overload without a
            // count passes -1 to select the plain completion message.
            string message = count >= 0 ?
                string.Format(
                Internal.StringResources.sMessageReplaceAllComplete,
                count) :
                    Internal.StringResources.sMessageSearchComplete;

            _editor.ShowMessageBox(message, MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);
        }

        private void SetInitialRangePosition()
        {
            if (!_initialized)
            {
                Init();
            }

            if (_markupServices == null)
            {
                return;
            }

            try
            {
                // Uses only the first segment of the selection as the start point.
                IHTMLSelectionObject selection =
                    _htmlDocument.selection as IHTMLSelectionObject;
                object range = selection.CreateRange();
                if (range is ISegmentList)
                {
                    _markupServices.CreateMarkupPointer(out _startPointer);
                    IMarkupPointer endPointer;
                    _markupServices.CreateMarkupPointer(out endPointer);
                    ISegmentListIterator itor;
                    (range as ISegmentList).CreateIterator(out itor);
                    itor.First();
                    ISegment segment;
                    itor.Current(out segment);
                    segment.GetPointers(_startPointer, endPointer);
                    _markupServices.MoveRangeToPointers(_startPointer,
                        endPointer, _range);

                    if (!string.IsNullOrEmpty(_range.text))
                    {
                        // Example: a selection of "  foo\r\nbar" sets the pattern to "foo".
                        string rangeText = _range.text.Trim();
                        int end = rangeText.IndexOf("\r");
                        if (end >= 0)
                        {
                            rangeText = rangeText.Substring(0, end);
                        }
                        _searchPattern = rangeText;
                    }

                    Internal.Common.ReleaseComObject(endPointer);
                    Internal.Common.ReleaseComObject(itor);
                    Internal.Common.ReleaseComObject(segment);
                }
                Internal.Common.ReleaseComObject(range);
                Internal.Common.ReleaseComObject(selection);

                // Collapsing to the selection start lets the selected text itself be the first
                // match found.
                _range.collapse(true);
                _markupServices.MovePointersToRange(_range, _startPointer,
                    null);
                _positionChanged = false;
            }
            catch { }
        }

        private void Init()
        {
            FreeResources();
            // Picks the document of the current mode. In Source mode without a browser document,
            // the state is marked initialized with no markup services, so later calls return
            // early.
            if (_editor.Mode == EditorMode.Design)
            {
                _htmlDocument = _editor.Design.Document;
            }
            else
            {
                if (_editor.Mode == EditorMode.Source)
                {
                    Internal.C1WebBrowserBase sourceBrowser = _editor.Source.WebBrowser;
                    _htmlDocument = sourceBrowser != null ?
                        sourceBrowser.Document : null;
                    if (_htmlDocument == null)
                    {
                        _initialized = true;
                        return;
                    }
                }
                else
                {
                    _htmlDocument = _editor.Preview.Document;
                }
            }

            _markupServices = _htmlDocument as IMarkupServices;

            _markupServices.CreateMarkupPointer(out _startPointer);
            _markupServices.CreateMarkupPointer(out _currentPointer);

            // The text range covers the body, so searches run over the whole page text.
            IHTMLBodyElement body = _htmlDocument.body as IHTMLBodyElement;
            _range = body.createTextRange();
            Internal.Common.ReleaseComObject(body);

            _initialized = true;
        }

        private bool IsValidRange(IHTMLTxtRange range)
        {
            try
            {
                // Matches are filtered only when comments are disabled and the document has some.
                // The loop walks ancestors up to the body, and any comment or marker ancestor
                // makes the range invalid.
                if (!_editor.EnableComments && _editor.CommentSupport.HasComments)
                {
                    IHTMLElement rangeElement = range.parentElement();
                    IHTMLElement parent = null;
                    bool commentElement = false;
                    while (rangeElement != null &&
                        rangeElement.tagName.ToLower() != "body")
                    {
                        commentElement = Internal.CommentSupport.
                            IsCommentOrMarkerElement(rangeElement);
                        if (!commentElement)
                        {
                            parent = rangeElement.parentElement;
                        }
                        // Each visited element is released, including the comment element where
                        // the walk stops.
                        Internal.Common.ReleaseComObject(rangeElement);
                        if (commentElement)
                        {
                            break;
                        }
                        rangeElement = parent;
                    }
                    return !commentElement;
                }
                return true;
            }
            catch
            {
                // Any failure while walking the elements counts as an invalid match.
                return false;
            }
        }

        private int GetFlags()
        {
            // Builds the findText flags: 1 searches backward, 2 matches whole words and 4 matches
            // case. Example: searching up with case matching gives 5.
            int result = 0;
            if (_searchUp)
            {
                result++;
            }
            if (_matchWholeWord)
            {
                result += 2;
            }
            if (_matchCase)
            {
                result += 4;
            }
            return result;
        }

        /// <summary>
        /// Releases the range and both pointers and clears the initialized flag, so the next
        /// SetInitialRangePosition calls Init again.
        /// </summary>
        private void FreeResources()
        {
            _initialized = false;
            _htmlDocument = null;
            _markupServices = null;
            if (_range != null)
            {
                Internal.Common.ReleaseComObject(_range);
                _range = null;
            }
            if (_startPointer != null)
            {
                Internal.Common.ReleaseComObject(_startPointer);
                _startPointer = null;
            }
            if (_currentPointer != null)
            {
                Internal.Common.ReleaseComObject(_currentPointer);
                _currentPointer = null;
            }
        }
        #endregion
    }
}
