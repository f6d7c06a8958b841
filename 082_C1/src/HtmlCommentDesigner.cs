/*
 * Manages review comments in the editor's XHTML document. Each top-level comment is a div inside a
 * single frame span that is prepended to the body, and it is tied to the text by a start and an
 * end anchor marker whose ids share the comment's numeric suffix. Replies are divs nested inside
 * their comment. Public commands edit the XmlDocument inside editor transactions, then call
 * Refresh, which rebuilds a style sheet that lines each comment up with its marker's line. As an
 * edit designer, the class also reads mouse events to track the focused and hovered comments, set
 * the cursor and paint highlight segments over the marked text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel;
using AttributeNames = AttributeKeys.AttributeNames;
using ElementNames = AttributeKeys.ElementNames;

#region Comment handler class

/// <summary>
/// Shared state: _tBegin is the focused (primary) comment element, _tEnd the hovered (secondary)
/// one, and _tDelimiter the comment or reply last activated by a click. _lastTBegin and _lastTEnd
/// hold the values used at the last highlight pass, so UpdateHighlight can skip work when nothing
/// changed. COM references held in these fields are released when they are replaced or on Dispose.
/// </summary>
internal sealed class HtmlCommentDesigner : IHTMLEditDesigner, IDisposable {

    private const string defaultComment = "<p>Type text here.</p>";
    /// <summary>
    /// The "xhtml" prefix in both XPath expressions is bound by SelectCommentNodes to the document
    /// element's namespace, so these queries only match anchors created in that namespace, as
    /// InsertMarker does.
    /// </summary>
    private const string startMarkersPath = "//xhtml:a[starts-with(@id, 'c1-marker-')]";
    private const string endMarkersPath = "//xhtml:a[starts-with(@id, 'c1-end-marker-')]";
    private const string _selectionColor1 = "#FCABBD";
    private const string _selectionColor2 = "#FDD7DF";
    /// <summary>
    /// Used by GetUtcTimestamp: a vertical bar, then month, day and year separated by hyphens, a
    /// colon, then hour, minute and second separated by dots. Fields are not zero-padded.
    /// </summary>
    private const string idFormat = @"|{0}-{1}-{2}:{3}.{4}.{5}";

    private const int S_OK = 0;
    private const int S_FALSE = 1;
    /// <summary>
    /// Compared against the dispId passed to PreHandleEvent to tell mouse down, move and up events
    /// apart.
    /// </summary>
    private const int DispIdMouseDown = -605;
    private const int DispIdMouseMove = -606;
    private const int DispIdMouseUp = -607;
    private const int LeftButton = 1;
    /// <summary>
    /// Adjacency codes passed to MoveAdjacentToElement: a pointer is placed just before a start
    /// marker and just after an end marker, so a highlight spans the whole marked text including
    /// both anchors.
    /// </summary>
    private const int AdjacencyBeforeBegin = 0;
    private const int AdjacencyAfterEnd = 3;

    private NormeRel _editor;
    private C1WebBrowserBase _webBrowser;
    private bool _enabled;
    /// <summary>
    /// Suffix for the next top-level comment's id and for its two marker ids. It starts at 1 for
    /// each instance and only advances when a non-reply comment is created.
    /// </summary>
    private int _commentCounter = 1;
    private XhtmlProcessor _xhtmlProcessor;
    private CommentOverlayRenderer _commInterfaceHandler;
    private IHTMLElement _tBegin;
    private IHTMLElement _tDelimiter;
    private IHTMLElement _tEnd;
    private IHTMLElement _lastTBegin;
    private IHTMLElement _lastTEnd;
    private string _focusedId;
    private string _tBeginId;
    /// <summary>
    /// Height of the focused comment at the moment it was focused. HasLayoutChanged compares
    /// against it to detect growth while the user types.
    /// </summary>
    private int _tBeginHeight;
    private string _defaultAuthor = Environment.UserName;
    private bool _showCommentMark;
    /// <summary>
    /// Top of the last start marker as seen by the previous HasLayoutChanged call. It starts at 1,
    /// so the first call with no markers (top -1) reports a change.
    /// </summary>
    private int _currentTop = 1;
    private IHighlightSegment _selectSegment1;
    private IHighlightSegment _selectSegment2;
    private Timer _hideTBeginTimer;
    private Timer _mouseClickTimer;

    // constructor
    internal HtmlCommentDesigner(NormeRel editor, C1WebBrowserBase webBrowser, XhtmlProcessor xhtmlProcessor) {
        // The refresh timer waits 200 ms before running a delayed refresh, and the hover timer
        // waits 1000 ms before a comment under the mouse is highlighted as hovered. The overlay
        // renderer is built with the editor's font at construction time.
        _hideTBeginTimer = new Timer();
        _mouseClickTimer = new Timer();

        _editor = editor;
        _webBrowser = webBrowser;
        _xhtmlProcessor = xhtmlProcessor;
        _commInterfaceHandler = new CommentOverlayRenderer(this, webBrowser, editor.Font);

        _webBrowser.DocumentReadyStateChanged += new EventHandler(OnDocumentReadyChanged);
        _webBrowser.SizeChanged += new EventHandler(OnWebBrowserSizeChanged);
        _editor.DocumentChanged += new EventHandler(OnEditorDocumentChanged);

        _hideTBeginTimer.Interval = 200;
        _hideTBeginTimer.Tick += new EventHandler(OnHideTBeginTimerTick);

        _mouseClickTimer.Interval = 1000;
        _mouseClickTimer.Tick += new EventHandler(OnMouseClickTimerTick);
    }

    #region static methods

    /// <summary>
    /// Recognises a top-level comment div or a reply div by tag and class. A null element gives
    /// empty strings and so returns false.
    /// </summary>
    internal static bool IsCommentElement(IHTMLElement element) {
        string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
        string className = element != null ? element.className : string.Empty;

        return tagName == ElementNames.Div && (className == AttributeNames.CommentClass || className == AttributeNames.ReplyClass);
    }
    /// <summary>
    /// Marker anchors are recognised by id prefix alone, whatever their tag. Otherwise the element
    /// must be the comment frame span or a comment or reply div.
    /// </summary>
    internal static bool IsMarkerOrComment(IHTMLElement element) {
        string idValue = element.id;

        if (idValue != null) {
            if (idValue.StartsWith(AttributeNames.StartMarkerPrefix) ||
                idValue.StartsWith(AttributeNames.EndMarkerPrefix))
                return true;
        }

        string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
        string className = element != null ? element.className : string.Empty;

        return (tagName == ElementNames.Span && className == AttributeNames.CommentFrameClass) ||
                        (tagName == ElementNames.Div && (className == AttributeNames.CommentClass || className == AttributeNames.ReplyClass));
    }
    internal static bool HasMarkerId(XmlNode node) {
        return DocumentElements.IsMarkerId(DomHelper.GetAttributeOrEmpty(node, "id"));
    }

    /// <summary>
    /// Converts an id into an end-marker or start-marker id.
    /// </summary>
    internal static string SwapMarkerPrefix(string id) {
        // Keeps the numeric suffix and swaps only the prefix: a start-marker id becomes the
        // end-marker id with the same suffix, and the reverse. Any other id yields an empty
        // string.
        if (DocumentElements.IsStartMarkerId(id)) {
            return AttributeNames.EndMarkerPrefix + id.Substring(AttributeNames.StartMarkerPrefix.Length);
        }
        if (DocumentElements.IsEndMarkerId(id)) {
            return AttributeNames.StartMarkerPrefix + id.Substring(AttributeNames.EndMarkerPrefix.Length);
        }
        return "";
    }

    #endregion

    public void InsertComment(int startCharPosition, int endCharPosition, string text) {
        // Every public editing command is a no-op unless comments are enabled and the editor is in
        // design mode.
        if (!CommentsEnabled || _editor.Mode != EditorMode.Design) return;

        EnterEditMode();

        // The character positions are turned into a range, and the comment is created as a new
        // top-level comment (no parent element), so markers are inserted around that range.
        C1TextRange range = _editor.CreateRange(startCharPosition, endCharPosition);
        CreateComment(range, text, null);

        Refresh();
    }

    public void AddCommentAtSelection() {
        if (!CommentsEnabled || _editor.Mode != EditorMode.Design) return;

        EnterEditMode();

        // The third argument is the top-level comment enclosing the caret, if any. When the caret
        // sits inside a comment, CreateComment treats the call as a reply and appends the new div
        // to that comment. Otherwise it creates a new top-level comment at the selection.
        CreateComment(_editor.Selection, defaultComment, FindCommentNode(false, false));

        Refresh();
    }
    public void AddReply() {
        if (!CommentsEnabled || _editor.Mode != EditorMode.Design) return;

        // Here the search also falls back to marker ranges, so a reply can be added while the
        // caret is in the commented text rather than inside the comment body. If neither is found
        // nothing happens, before edit mode is entered.
        XmlElement xmlCommentElement = FindCommentNode(false, true);
        if (xmlCommentElement == null) return;

        EnterEditMode();

        CreateComment(_editor.Selection, defaultComment, xmlCommentElement);

        Refresh();
    }

    public void FocusCommentAtSelection() {
        if (!CommentsEnabled || _editor.Mode != EditorMode.Design) return;

        // Finds the comment either around the caret or whose marked text contains the caret, then
        // selects and highlights it. Nothing happens when there is none.
        XmlElement xmlCommentElement = FindCommentNode(false, true);
        if (xmlCommentElement == null) return;

        NavigateTo(xmlCommentElement);
    }
    public void DeleteComment() {
        if (!CommentsEnabled || _editor.Mode != EditorMode.Design) return;

        C1TextRange range = null;
        bool keepFrame = true;

        // Replies are accepted, so the caret inside a reply deletes only that reply. The frame
        // lookup comes first, and both null checks return before any transaction is opened.
        XmlNode xmlCommentNode = FindCommentNode(true, true);
        XmlElement xmlCommentFrame = GetCommentFrame(false);
        if (xmlCommentFrame == null) return;
        if (xmlCommentNode == null) return;

        // When a caller already holds a transaction, the deletion joins it and neither commits nor
        // rolls back. Only a transaction opened here is committed or undone.
        bool hasTransaction = _editor.HasOpenTransaction();

        try {
            if (!hasTransaction) {
                _editor.BeginTransaction(DesignStrings.Transactions.AddComment);
            }

            // remove the markers
            if (!IsReplyNode(xmlCommentNode)) {
                // Only top-level comments own markers. The caret range is taken from the start
                // marker's parent before removal, so there is still a place to put the caret
                // afterwards.
                XmlNode xmlMarkerNode, xmlEMarkerNode;
                GetMarkers(xmlCommentNode, out xmlMarkerNode, out xmlEMarkerNode);
                if (xmlMarkerNode != null) {
                    range = _editor.CreateRange(xmlMarkerNode.ParentNode);
                    range.Normalize();
                }

                XmlNode markerParentNode = xmlMarkerNode != null ? xmlMarkerNode.ParentNode : null;
                // The end marker's parent is kept only when it is a separate node, so the same
                // parent is not normalized twice.
                XmlNode lastMarkerParentNode = (xmlEMarkerNode != null && xmlEMarkerNode != xmlMarkerNode) ? xmlEMarkerNode.ParentNode : null;

                if (xmlEMarkerNode != null && xmlEMarkerNode != xmlMarkerNode) {
                    DomHelper.RemoveElement(xmlEMarkerNode, true);
                }

                if (xmlMarkerNode != null) {
                    DomHelper.RemoveElement(xmlMarkerNode, true);
                }

                // clean up markers' parents
                if (lastMarkerParentNode != null) {
                    // Normalizing merges the text nodes that the removed anchors had split apart.
                    lastMarkerParentNode.Normalize();
                }

                if (markerParentNode != null) {
                    markerParentNode.Normalize();
                }
            }
            else {
                // A reply has no markers, so the caret goes to its parent comment instead.
                range = _editor.CreateRange(xmlCommentNode.ParentNode);
            }

            DomHelper.RemoveNodeWithContent(xmlCommentNode, true, true);

            // If the frame has no content left after this removal, the frame itself is removed and
            // edit mode is left, which hides the comment column styles.
            if (!DomHelper.HasChildContent(xmlCommentFrame)) {
                DomHelper.RemoveElement(xmlCommentFrame, true);
                keepFrame = false;
            }

            if (!hasTransaction) {
                _editor.CommitTransaction();
            }

            if (!keepFrame) {
                ExitEditMode();
            }

            if (range != null) {
                SelectRange(range);
            }
        }
        catch {
            // The rollback undoes only a transaction opened here. The exception is rethrown, and
            // the finally block still refreshes the view.
            if (!hasTransaction) {
                _editor.RollbackTransaction();
            }

            throw;
        }
        finally {
            Refresh();
        }
    }
    public void DeleteAllComments() {
        if (!CommentsEnabled || _editor.Mode != EditorMode.Design) return;

        bool hasTransaction = _editor.HasOpenTransaction();
        // The comment at the caret is looked up before anything is removed, and its start marker's
        // parent is remembered. After the markers are gone, the caret is placed in that parent's
        // parent.
        XmlNode xmlCommentNode = FindCommentNode(false, false);
        XmlNode xmlMarkerNode = null;
        XmlNode xmlEMarkerNode = null;
        XmlNode markerParentNode = null;
        if (xmlCommentNode != null) {
            GetMarkers(xmlCommentNode, out xmlMarkerNode, out xmlEMarkerNode);
            markerParentNode = xmlMarkerNode != null ? xmlMarkerNode.ParentNode : null;
        }

        try {
            if (!hasTransaction) {
                _editor.BeginTransaction(DesignStrings.Transactions.AddComment);
            }

            // remove all the markers (the query's lists are read lazily, so they are copied
            // before any marker leaves the document)
            List<XmlNode> markers = new List<XmlNode>();
            // SelectNodes returns nodes in document order. Start and end markers are gathered into
            // one list and detached only after both queries have been read.
            foreach (XmlNode startMarker in GetAllStartMarkers()) {
                markers.Add(startMarker);
            }

            // and the end markers
            foreach (XmlNode endMarker in GetAllEndMarkers()) {
                markers.Add(endMarker);
            }
            foreach (XmlNode marker in markers) {
                DomHelper.DetachNode(marker);
            }

            // remove all comments
            XmlNode xmlCommentFrame = GetCommentFrame(false);
            // Detaching the frame removes every comment and reply at once, because replies live
            // inside their comments and comments inside the frame.
            if (xmlCommentFrame != null) {
                DomHelper.DetachNode(xmlCommentFrame);
            }

            // Normalizing the whole body merges the text nodes that all the removed anchors had
            // split.
            DomHelper.GetBody(_editor.Document).Normalize();

            if (!hasTransaction) {
                _editor.CommitTransaction();
            }

            ExitEditMode();

            if (markerParentNode != null) {
                SelectRange(_editor.CreateRange(markerParentNode.ParentNode));
            }
        }
        catch {
            if (!hasTransaction) {
                _editor.RollbackTransaction();
            }
            throw;
        }
        finally {
            Refresh();
        }
    }

    /// <summary>
    /// True when FindAdjacentComment finds a different comment in that direction. Because it wraps
    /// to an edge comment of the frame, this is true whenever another comment exists and the caret
    /// is in or on one.
    /// </summary>
    public bool HasPreviousComment {
        get {
            XmlNode nearestNode;
            return FindAdjacentComment(false, out nearestNode);
        }
    }
    public bool HasNextComment {
        get {
            XmlNode nearestNode;
            return FindAdjacentComment(true, out nearestNode);
        }
    }
    /// <summary>
    /// Navigation selects the comment's range and focuses it, so the highlight and overlay follow.
    /// </summary>
    public void GoToPreviousComment() {
        XmlNode xmlCommentNode;
        if (FindAdjacentComment(false, out xmlCommentNode)) {
            NavigateTo(xmlCommentNode);
        }
    }
    public void GoToNextComment() {
        XmlNode xmlCommentNode;
        if (FindAdjacentComment(true, out xmlCommentNode)) {
            NavigateTo(xmlCommentNode);
        }
    }

    /// <summary>
    /// Setting the same value does nothing. Otherwise it applies or removes the comment styles,
    /// refreshes both the comment layout and the editor view, and raises the comment-state
    /// notification.
    /// </summary>
    public bool CommentsEnabled {
        get { return _enabled; }
        set {
            if (value == _enabled) {
                return;
            }

            _enabled = value;

            if (_enabled) {
                EnterEditMode();
            }
            else {
                ExitEditMode();
            }

            Refresh();
            _editor.RefreshView();
            _editor.OnCommentStateChanged(EventArgs.Empty);
        }
    }

    /// <summary>
    /// Prefixed to the timestamp in each new comment's title attribute. It defaults to the current
    /// Windows user name.
    /// </summary>
    public string Author {
        get { return _defaultAuthor; }
        set { _defaultAuthor = value; }
    }

    public void InsertCommentFor(IHTMLElement element) {
        // Unlike the other commands, this one does not check CommentsEnabled. The element's id is
        // looked up in the XmlDocument, and a match becomes the parent of a new reply.
        // PreHandleEvent calls it on a left-button release over a comment's close-button area.
        if (_editor.Mode != EditorMode.Design) return;

        EnterEditMode();

        CreateComment(_editor.Selection, defaultComment, DocumentElements.GetElementById(_editor.Document, element.id));

        Refresh();
    }

    internal void SelectCommentFor(IHTMLElement markerElement) {
        if (!CommentsEnabled || _editor.Mode != EditorMode.Design) {
            return;
        }

        string idValue = markerElement.id;
        // A marker id is mapped to its comment's id. Any other id is used as is, so a comment
        // element can also be passed.
        string commentId = DocumentElements.IsMarkerId(idValue) ? DocumentElements.ToCommentId(idValue) : idValue;
        XmlNode commentNode = DocumentElements.GetElementById(_editor.Document, commentId);
        if (commentNode == null) {
            return;
        }

        NavigateTo(commentNode);
    }

    /// <summary>
    /// Both transitions raise the comment-state event after the style sheet change, so listeners
    /// see the new state.
    /// </summary>
    internal void EnterEditMode() {
        ApplyCommentStyles();
        _editor.OnCommentStateChanged(EventArgs.Empty);
    }

    internal void ExitEditMode() {
        RemoveCommentStyles();
        _editor.OnCommentStateChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Determines if the current position is inside a comment or a reply.
    /// </summary>
    internal bool HasCommentAtCaret {
        // Only the ancestors of the caret are checked, and replies count as part of their
        // enclosing comment, because a reply div is nested inside its comment div.
        get { return FindCommentNode(true, false) != null; }
    }
    internal bool CanAddCommentAtCaret {
        // True when the caret is not inside a comment body but lies within some comment's marked
        // text.
        get { return !HasCommentAtCaret && FindCommentNode(true, true) != null; }
    }
    internal bool HasCommentContainer {
        get { return GetCommentFrame(false) != null; }
    }
    internal bool IsCommentActive {
        // Comments are shown only when enabled and when the frame exists. Enabling them in a
        // document without comments leaves the hidden-frame styles in place.
        get { return _enabled && GetCommentFrame(false) != null; }
    }

    internal void RefreshHighlights() {
        // Refresh alone does not repaint the highlight segments when the focused and hovered
        // elements are unchanged. The forced pass rebuilds them.
        Refresh();
        UpdateHighlight(true);
    }

    internal void Refresh() {
        RefreshDocument(false);
    }

    /// <summary>
    /// Updates the comments' styles. If 'onlyIfChanged' is true then the styles are
    /// updated only when the comments' layout changed.
    /// </summary>
    internal void RefreshDocument(bool onlyIfChanged) {
        // Runs synchronously. The delayed variant is used by the document-changed handler.
        RefreshDocumentOrDelay(onlyIfChanged, false);
    }

    internal void RefreshDocumentOrDelay(bool onlyIfChanged, bool async) {
        // The flag is stored in the timer's Tag, and the tick handler reads it back. A call while
        // the timer is already enabled just replaces the stored flag, so the tick uses whichever
        // flag was stored last.
        if (async) {
            _hideTBeginTimer.Tag = onlyIfChanged;
            _hideTBeginTimer.Enabled = true;
            return;
        }

        // The overlay is refreshed whenever a frame exists. Styles are rebuilt only when a full
        // refresh was asked for or HasLayoutChanged reports movement. Note that HasLayoutChanged
        // is only evaluated when onlyIfChanged is true.
        if (CommentsEnabled) {
            bool hasComments = HasCommentContainer;
            if (hasComments) {
                _commInterfaceHandler.Refresh();
            }
            if (!onlyIfChanged || HasLayoutChanged()) {
                if (hasComments) {
                    ApplyCommentStyles();
                    return;
                }
                RemoveCommentStyles();
            }
        }
    }

    internal void ResetCommentState() {
        // Styles are first reset to the hidden state (which also clears highlights and moves the
        // caret), then reapplied if comments are still active.
        RemoveCommentStyles();

        if (IsCommentActive) {
            ApplyCommentStyles();
        }
    }

    internal void SelectCurrentComment() {
        if (!IsCommentActive) {
            return;
        }

        // Only the caret's enclosing top-level comment is considered. Marker ranges are not
        // searched.
        XmlElement xmlCommentElement = FindCommentNode(true, false);
        if (xmlCommentElement != null) {
            NavigateTo(xmlCommentElement);
        }
    }

    internal bool IsIE8Engine {
        get { return _editor != null && _editor.RenderEngine == IERenderEngine.IE8; }
    }

    internal string EditorStyleSheet {
        // The editor view gets the visible layout only while comments are active. ViewStyleSheet
        // always uses the hidden layout.
        get { return GetCommentStyleSheet(IsCommentActive); }
    }

    internal string ViewStyleSheet {
        get { return GetCommentStyleSheet(false); }
    }

    /// <summary>
    /// Finds the start and end marker elements of a comment element.
    /// </summary>
    internal void FindMarkerPair(IHTMLElement commentElement, out IHTMLElement startMarker, out IHTMLElement endMarker) {
        // Marker ids are built from the comment id by swapping the comment prefix for each marker
        // prefix. For example, the comment prefix followed by 4 gives the start prefix followed by
        // 4 and the end prefix followed by 4. A reply or any id without the comment prefix leaves
        // both outputs null. Lookup exceptions are swallowed.
        startMarker = null;
        endMarker = null;

        if (commentElement == null) return;

        try {
            string id = commentElement.id;
            if (id.StartsWith(AttributeNames.CommentIdPrefix) &&
                id.Length > AttributeNames.CommentIdPrefix.Length) {
                IHTMLDocument2 document = _webBrowser.Document;
                string startId = AttributeNames.StartMarkerPrefix + id.Substring(AttributeNames.CommentIdPrefix.Length);
                string endId = AttributeNames.EndMarkerPrefix + id.Substring(AttributeNames.CommentIdPrefix.Length);
                startMarker = ComHelper.GetElementById(document, startId);
                endMarker = ComHelper.GetElementById(document, endId);
            }
        }
        catch {
        }
    }

    /// <summary>
    /// Returns the top and bottom points of the line holding the marker element.
    /// </summary>
    internal void GetMarkerPosition(IHTMLElement markerElement, out Point top, out Point bottom) {
        // Both points stay at the origin when the element, a pointer or the line info is
        // unavailable.
        top = default(Point);
        bottom = default(Point);

        if (markerElement == null) return;

        IMarkupPointer markupPointer = null;
        (_webBrowser.Document as IMarkupServices).CreateMarkupPointer(out markupPointer);
        if (markupPointer != null) {
            // The markup pointer is placed just before the marker and converted to a display
            // pointer, so line metrics come from the rendered line that holds the marker.
            markupPointer.MoveAdjacentToElement(markerElement, AdjacencyBeforeBegin);

            IDisplayServices displayServices = _webBrowser.Document as IDisplayServices;
            IDisplayPointer displayPointer = null;
            displayServices.CreateDisplayPointer(out displayPointer);
            if (displayPointer != null) {
                displayPointer.MoveToMarkupPointer(markupPointer, null);

                IHTMLElement flowElement = null;
                displayPointer.GetFlowElement(out flowElement);
                if (flowElement != null) {
                    Point offset = ComHelper.GetElementOffset(flowElement);

                    ILineInfo lineInfo = null;
                    displayPointer.GetLineInfo(out lineInfo);
                    if (lineInfo != null) {
                        // Coordinates are the line's x and baseline plus the offset returned for
                        // the flow element. The bottom adds the text descent. The top subtracts
                        // the marker's own height. For example, baseline 40, marker height 15 and
                        // offset Y 100 give top Y 125.
                        bottom.X = lineInfo.x + offset.X;
                        bottom.Y = lineInfo.baseLine + lineInfo.textDescent + offset.Y;
                        top.X = lineInfo.x + offset.X;
                        top.Y = lineInfo.baseLine - markerElement.offsetHeight + offset.Y;
                        ComHelper.Release(lineInfo);
                    }
                    ComHelper.Release(flowElement);
                }
                ComHelper.Release(displayPointer);
            }
            ComHelper.Release(markupPointer);
        }
    }

    /// <summary>
    /// Returns true if the passed element is a comment element (or a reply when 'includeReplies' is true).
    /// </summary>
    internal bool IsCommentBody(IHTMLElement element, bool includeReplies) {
        // Replies match only when includeReplies is true, so a reply can be skipped while walking
        // up to its enclosing comment.
        string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
        string className = element != null ? element.className : string.Empty;

        return tagName == ElementNames.Div &&
            (className == AttributeNames.CommentClass || (includeReplies && className == AttributeNames.ReplyClass));
    }

    internal bool IsReplyElement(IHTMLElement element) {
        string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
        string className = element != null ? element.className : string.Empty;

        return tagName == ElementNames.Div && className == AttributeNames.ReplyClass;
    }

    internal Rectangle GetCloseButtonBounds(IHTMLElement element) {
        Point origin = ComHelper.GetElementOffset(element);
        return GetCloseButtonBoundsAt(element, origin);
    }

    internal Rectangle GetCloseButtonBoundsAt(IHTMLElement element, Point origin) {
        int width = element.offsetWidth;
        // A 16-by-16 box, 2 px below the top and 2 px in from the right edge. For example, origin
        // (10, 20) and width 200 give the rectangle (192, 22, 16, 16).
        return new Rectangle(origin.X + width - 18, origin.Y + 2, 16, 16);
    }

    private void ApplyCommentStyles() {
        // The style sheet always replaces the one registered under the same id, so repeated calls
        // do not stack rules. The overlay is shown only when comments are active.
        bool active = IsCommentActive;
        _webBrowser.AddStyleSheet(AttributeNames.CommentStyleSheetId, GetCommentStyleSheet(active));
        _commInterfaceHandler.Visible = active;
    }

    /// <summary>
    /// Before styles are reset, the comment around the caret is found. Afterwards the caret is
    /// moved to that comment's start marker, because the caret would otherwise stay inside the now
    /// hidden comment column.
    /// </summary>
    private void RemoveCommentStyles() {
        // get the comment close to the current pos
        XmlNode xmlCommentNode = FindCommentNode(true, false);

        // The comment sheet switches to the hidden layout, and the highlight sheet is emptied so
        // no comment keeps a focus border.
        _webBrowser.AddStyleSheet(AttributeNames.CommentStyleSheetId, GetCommentStyleSheet(false));
        _webBrowser.AddStyleSheet(AttributeNames.HighlightStyleSheetId, "");
        _commInterfaceHandler.Visible = false;
        _commInterfaceHandler.RequestRepaint();
        ClearHighlights();

        // restore the caret to its current position
        if (xmlCommentNode != null) {
            XmlNode startNode, endNode;
            GetMarkers(xmlCommentNode, out startNode, out endNode);
            if (startNode != null) {
                SelectRange(_editor.CreateRange(startNode));
            }
        }
    }

    internal void ClearHighlights() {
        // All tracked elements and ids are dropped, and both highlight segments are removed by
        // passing null to SetHighlight.
        _tDelimiter = null;
        _tEnd = null;
        _tBegin = null;
        _lastTBegin = null;
        _lastTEnd = null;
        _focusedId = null;
        _tBeginId = null;
        SetHighlight(null, ref _selectSegment1, _selectionColor1);
        SetHighlight(null, ref _selectSegment2, _selectionColor2);
    }

    #region Selection highlight management

    private void UpdateHighlight() {
        UpdateHighlight(false);
    }

    /// <summary>
    /// Highlights the text of the focused comment and of the comment under the mouse.
    /// </summary>
    private void UpdateHighlight(bool force) {
        // The comparisons are by reference against the values seen at the last pass. With force
        // false and nothing changed, neither the style sheet nor the segments are touched.
        bool hasTBeginChanged = _lastTBegin != _tBegin;
        bool hasTEndChanged = _lastTEnd != _tEnd;

        if (force || hasTBeginChanged || hasTEndChanged) {
            // update styles
            _webBrowser.AddStyleSheet(AttributeNames.HighlightStyleSheetId, GetHighlightStyleSheet());

            // When the focused comment changes, the secondary segment is always cleared. If _tEnd
            // is unchanged, it stays cleared until the hovered element changes again.
            if (hasTBeginChanged) {
                SetHighlight(_tBegin, ref _selectSegment1, _selectionColor1);
                if (_selectSegment2 != null) {
                    SetHighlight(null, ref _selectSegment2, _selectionColor2);
                }
            }
            if (hasTEndChanged) {
                // The hovered comment gets the second color only when it differs from the focused
                // one, so the same text is not painted twice.
                SetHighlight((_tEnd != _tBegin) ? _tEnd : null, ref _selectSegment2, _selectionColor2);
            }

            if (hasTBeginChanged) {
                _lastTBegin = _tBegin;
            }
            if (hasTEndChanged) {
                _lastTEnd = _tEnd;
            }
        }
    }

    private void SetHighlight(IHTMLElement commentElement, ref IHighlightSegment segment, string color) {
        IHighlightRenderingServices highlighter = _webBrowser.Document as IHighlightRenderingServices;
        // Any existing segment is removed and released first, so the call either replaces the
        // highlight or, with a null element, just clears it.
        if (segment != null) {
            highlighter.RemoveSegment(segment);
            ComHelper.Release(segment);
            segment = null;
        }

        if (commentElement != null) {
            IHTMLElement startMarker = null;
            IHTMLElement endMarker = null;
            FindMarkerPair(commentElement, out startMarker, out endMarker);
            if (startMarker != null) {
                IMarkupServices markupServices = _webBrowser.Document as IMarkupServices;
                IMarkupPointer markupPointerBegin;
                markupServices.CreateMarkupPointer(out markupPointerBegin);
                IMarkupPointer markupPointerEnd;
                markupServices.CreateMarkupPointer(out markupPointerEnd);

                if (markupPointerBegin != null && markupPointerEnd != null) {
                    markupPointerBegin.MoveAdjacentToElement(startMarker, AdjacencyBeforeBegin);
                    // When a comment has no end marker (it was created on an empty selection), the
                    // range ends just after the start marker.
                    markupPointerEnd.MoveAdjacentToElement(endMarker != null ? endMarker : startMarker, AdjacencyAfterEnd);

                    IDisplayServices displayServices = _webBrowser.Document as IDisplayServices;
                    IDisplayPointer displayPointerBegin;
                    displayServices.CreateDisplayPointer(out displayPointerBegin);
                    IDisplayPointer displayPointerEnd;
                    displayServices.CreateDisplayPointer(out displayPointerEnd);

                    if (displayPointerBegin != null && displayPointerEnd != null) {
                        displayPointerBegin.MoveToMarkupPointer(markupPointerBegin, null);
                        displayPointerEnd.MoveToMarkupPointer(markupPointerEnd, null);

                        IHTMLRenderStyle renderingStyles = (_webBrowser.Document as IHTMLDocument4).createRenderStyle(IntPtr.Zero);
                        if (renderingStyles != null) {
                            // The segment paints only a background in the given color, with
                            // transparent text, and it does not act as the default text selection.
                            renderingStyles.defaultTextSelection = "false";
                            renderingStyles.textBackgroundColor = color;
                            renderingStyles.textColor = "transparent";
                            renderingStyles.renderingPriority = 1;

                            try {
                                bool isPositioned1 = false;
                                bool isPositioned2 = false;
                                displayPointerBegin.IsPositioned(out isPositioned1);
                                displayPointerEnd.IsPositioned(out isPositioned2);

                                // If adding the segment throws, the exception is swallowed and the
                                // segment stays null, so the next call has nothing to remove.
                                highlighter.AddSegment(displayPointerBegin, displayPointerEnd, renderingStyles, out segment);
                            }
                            catch {
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    private void GetMarkers(XmlNode commentNode, out XmlNode startNode, out XmlNode endNode) {
        startNode = null;
        endNode = null;

        if (commentNode == null) return;

        // Non-element nodes give an empty id, which fails the prefix test and leaves both outputs
        // null. The markers are looked up in the XmlDocument, unlike FindMarkerPair, which
        // searches the browser DOM.
        string id = (commentNode is XmlElement) ? ((XmlElement)commentNode).GetAttribute("id") : "";

        if (id.StartsWith(AttributeNames.CommentIdPrefix) &&
            id.Length > AttributeNames.CommentIdPrefix.Length) {
            string startId = AttributeNames.StartMarkerPrefix + id.Substring(AttributeNames.CommentIdPrefix.Length);
            string endId = AttributeNames.EndMarkerPrefix + id.Substring(AttributeNames.CommentIdPrefix.Length);
            startNode = DocumentElements.GetElementById(_editor.Document, startId);
            endNode = DocumentElements.GetElementById(_editor.Document, endId);
        }
    }

    /// <summary>
    /// Calculates the comments' styles.
    /// </summary>
    private string GetCommentStyleSheet(bool showComments) {
        StringBuilder sb = new StringBuilder();

        if (showComments) {
            // The visible layout reserves a 160pt right margin on the body, marked by a dashed
            // border, and pins the 140pt frame inside it. The frame's top is 18px under the IE8
            // engine and 0px otherwise.
            sb.Append(string.Format("body {{margin-right: 160pt; border-right: dashed thin black;}}\n"));
            sb.Append(
                string.Format(
                    ".{0} {{position:absolute;top:{1};right:10pt;float:right;width:140pt;height:100%;background-color:white;}}\n",
                    AttributeNames.CommentFrameClass,
                    (IsIE8Engine ? "18px" : "0px")
                )
            );
            sb.Append(string.Format(".{0} {{width:0.1pt;}}\n", AttributeNames.MarkerClass));
        }
        else {
            // The hidden layout keeps the same frame box but with display none and moved far above
            // the page.
            sb.Append(
                string.Format(
                    ".{0} {{ position:absolute;display:none;top:-1000pt;right:10pt;float:right;width:140pt;height:100%;background-color:white;}}\n",
                    AttributeNames.CommentFrameClass
                )
            );
        }
        // Comments are absolutely positioned, and their top values are added below. Their top
        // padding is the editor font height plus 2; for example, font height 15 gives 17pt.
        sb.Append(
            string.Format(
                ".{0} {{position:absolute;width:140pt;background-color:white;border:1px solid white;margin:0pt;padding:2pt;padding-top:{1}pt}}\n",
                AttributeNames.CommentClass,
                _editor.Font.Height + 2
            )
        );
        sb.Append(
            string.Format(
                ".{0} {{width:130pt;float:right;padding:2pt;margin:0pt;margin-top:5pt;padding-top:{1}pt}}\n",
                AttributeNames.ReplyClass,
                _editor.Font.Height + 2
            )
        );
        sb.Append(
            string.Format(
                ".{0} p, .{1} p {{margin:0pt;margin-bottom:2pt;padding:0pt;}}\n",
                AttributeNames.CommentClass,
                AttributeNames.ReplyClass
            )
        );

        if (showComments) {
            // move comments so they are lined up with their markers
            int lastTop = 0;
            // Start markers come in document order, and lastTop carries the bottom of the previous
            // comment from one marker to the next, so comments never overlap.
            foreach (XmlElement markerNode in GetAllStartMarkers()) {
                sb.Append(GetCommentTopStyle(markerNode, ref lastTop));
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Styles of the focused comment and of the comment under the mouse.
    /// </summary>
    private string GetHighlightStyleSheet() {
        StringBuilder sb = new StringBuilder();

        // The focused and hovered comments get the same border. The hovered rule is skipped when
        // it names the focused comment, so no rule is duplicated.
        if (!string.IsNullOrEmpty(_focusedId)) {
            sb.Append(
                string.Format(
                    "#{0} {{background-color:#F9F9F9;border:1px solid #B5082E;}}\n",
                    _focusedId
                )
            );
        }
        if (!string.IsNullOrEmpty(_tBeginId) && _focusedId != _tBeginId) {
            sb.Append(
                string.Format(
                    "#{0} {{background-color:#F9F9F9;border:1px solid #B5082E;}}\n",
                    _tBeginId
                )
            );
        }
        return sb.ToString();
    }

    private XmlElement GetCommentFrame(bool create) {
        // The frame is looked up by its fixed id. With create true and no frame present, a new
        // span with that id and the frame class is inserted as the body's first child.
        XmlElement element = DocumentElements.GetElementById(_editor.Document, AttributeNames.CommentFrameId);
        if (element == null && create) {
            XmlElement rootElement = DomHelper.GetBody(_editor.Document);
            element = _editor.Document.CreateElement(ElementNames.Span);
            DomHelper.SetAttribute(element, "id", AttributeNames.CommentFrameId);
            DomHelper.SetAttribute(element, "class", AttributeNames.CommentFrameClass);

            rootElement.PrependChild(element);
        }
        return element;
    }

    /// <summary>
    /// Adds a new comment (or a reply to an existing comment) and returns the new element.
    /// </summary>
    /// <param name="range">TextRange object indicating where to insert.</param>
    private XmlElement CreateComment(C1TextRange range, string text, XmlElement xmlExistingCommentElement) {
        // Markers use only the last segment of the range, so in a multi-segment selection the
        // comment is attached to the last segment only.
        EditorSelectionRange lastSegment = range[range.SegmentCount - 1];
        bool isEmpty = range.IsEverySegmentFlagged;
        bool hasTransaction = _editor.HasOpenTransaction();
        XmlElement xmlCommentElement = null;
        bool isReply = xmlExistingCommentElement != null;

        try {
            if (!hasTransaction) {
                _editor.BeginTransaction(isReply ? DesignStrings.Transactions.ReplyComment : DesignStrings.Transactions.AddComment);
            }

            // For a reply the new div is appended to the existing comment element. Otherwise it is
            // appended to the frame, which is created if missing.
            XmlElement xmlCommentFrame = isReply
                ? xmlExistingCommentElement
                : GetCommentFrame(true);

            if (xmlCommentFrame == null) {
                return null;
            }

            xmlCommentElement = _editor.Document.CreateElement(ElementNames.Div);
            if (!isReply) {
                // Only top-level comments get an id. Replies are found through their parent
                // comment.
                DomHelper.SetAttribute(xmlCommentElement, "id", AttributeNames.CommentIdPrefix + _commentCounter.ToString());
            }
            DomHelper.SetAttribute(xmlCommentElement, "class", isReply ? AttributeNames.ReplyClass : AttributeNames.CommentClass);
            DomHelper.SetAttribute(xmlCommentElement, "title", Author + GetUtcTimestamp());
            xmlCommentFrame.AppendChild(xmlCommentElement);

            if (!isReply) {
                if (!isEmpty) {
                    // When the selection is empty, only the start marker is inserted. The end
                    // marker goes in first, then the start marker, both with the same counter
                    // suffix.
                    InsertMarker(lastSegment.End, AttributeNames.EndMarkerPrefix + _commentCounter.ToString(), false);
                }
                InsertMarker(lastSegment.Start, AttributeNames.StartMarkerPrefix + _commentCounter.ToString(), true);
                _commentCounter++;
            }

            if (!string.IsNullOrEmpty(text)) {
                // The text is assigned as inner XML, so it must be well-formed markup, such as the
                // default paragraph.
                xmlCommentElement.InnerXml = text;
            }

            if (!hasTransaction) {
                _editor.CommitTransaction();
            }

            // set caret inside comment
            try {
                // Placing the caret inside the new comment can throw. That failure is ignored so
                // the comment is still focused.
                _editor.CreateRange(xmlCommentElement).Select();
            }
            catch {
            }

            FocusComment(xmlCommentElement, isReply);
        }
        catch {
            // Any exception rolls back a transaction opened here and is not rethrown. The method
            // then returns whatever element was created, which may already be detached by the
            // rollback.
            if (!hasTransaction) {
                _editor.RollbackTransaction();
            }
        }
        return xmlCommentElement;
    }

    #region Comment navigation methods

    private bool FindAdjacentComment(bool isNext, out XmlNode nearestNode) {
        nearestNode = null;
        // Navigation is possible only in design mode with comments active, and only when the caret
        // is inside a comment or within marked text.
        if (_editor.Mode != EditorMode.Design || !IsCommentActive) {
            return false;
        }

        XmlNode xmlCommentNode = FindCommentNode(true, true);
        if (xmlCommentNode == null) {
            return false;
        }

        if (isNext) {
            nearestNode = xmlCommentNode;
            // Forward search walks the following nodes in document order until it reaches a
            // comment or reply div, so the first reply of the current comment comes before the
            // next comment.
            do {
                nearestNode = DomHelper.GetNextNode(nearestNode, null, true);
                if (nearestNode == null) {
                    break;
                }
            }
            while (!IsCommentNode(nearestNode, true));
        }
        else {
            XmlNode parentNode = xmlCommentNode.ParentNode;
            // Backward search starts at the previous sibling. If that is not a comment, it
            // descends to that sibling's last child and walks backwards, without leaving the
            // current node's parent.
            nearestNode = xmlCommentNode.PreviousSibling;

            if (!IsCommentNode(nearestNode, true)) {
                if (nearestNode != null) {
                    nearestNode = nearestNode.LastChild;
                }

                while (nearestNode != null && !IsCommentNode(nearestNode, true)) {
                    nearestNode = DomHelper.GetPreviousNode(nearestNode, parentNode, true);
                }
            }
            else if (IsCommentNode(nearestNode, false)) {
                // When the previous sibling is a top-level comment that has replies, navigation
                // lands on its last reply, the node that comes just before in reading order.
                XmlNode lastChild = GetLastCommentChild(nearestNode);

                // go to the last reply of the previous comment
                if (lastChild != null) {
                    nearestNode = lastChild;
                }
            }
        }
        if (nearestNode == null) {
            // When nothing is found, the search falls back to an edge of the frame, which makes
            // navigation wrap around. The result counts only if it differs from the starting
            // comment.
            nearestNode = GetEdgeComment(isNext);
        }

        return nearestNode != null && nearestNode != xmlCommentNode;
    }

    private void NavigateTo(XmlNode xmlCommentNode) {
        // The caret is collapsed to the start of the comment's range before the comment is
        // focused, so the highlight follows the caret.
        SelectRange(_editor.CreateRange(xmlCommentNode));
        FocusComment(xmlCommentNode, IsReplyNode(xmlCommentNode));
    }

    private bool IsCommentNode(XmlNode xmlNode, bool includeReplies) {
        if (xmlNode == null) {
            return false;
        }

        // Checks the node name, not a namespace, so it matches a div element written without a
        // prefix.
        if (xmlNode.Name == ElementNames.Div) {
            string className = DomHelper.GetAttributeOrEmpty(xmlNode, "class");
            return className == AttributeNames.CommentClass || (includeReplies && className == AttributeNames.ReplyClass);
        }
        return false;
    }

    private XmlNode GetEdgeComment(bool getFirst) {
        // Relies on the frame existing. FindAdjacentComment calls it only when IsCommentActive has
        // confirmed that.
        XmlNode frameNode = GetCommentFrame(false);
        XmlNode edgeNode = getFirst ? frameNode.FirstChild : frameNode.LastChild;

        while (edgeNode != null && IsCommentNode(getFirst ? edgeNode.FirstChild : edgeNode.LastChild, true)) {
            edgeNode = edgeNode.LastChild;
        }
        return edgeNode;
    }

    private XmlNode GetLastCommentChild(XmlNode xmlCommentNode) {
        // Walks backwards from the last child and skips text and other nodes, so it returns the
        // last nested comment or reply, or null when there is none.
        XmlNode current = xmlCommentNode.LastChild;
        while (current != null && !IsCommentNode(current, true)) {
            current = current.PreviousSibling;
        }
        return current;
    }

    /// <summary>
    /// Puts the focus (highlight) in the comment.
    /// </summary>
    private void FocusComment(XmlNode commentNode, bool isReply) {
        IHTMLDocument2 htmlDocument = _webBrowser.Document;
        // A reply is focused through its parent comment, so the primary highlight and overlay
        // always point at a top-level comment. _tDelimiter, set below, keeps the node that was
        // passed in.
        XmlNode focusNode = isReply ? commentNode.ParentNode : commentNode;

        if (focusNode != null) {
            // get the comment's id
            string id = DomHelper.GetAttributeOrEmpty(focusNode, "id");

            IHTMLElement commentElement = ComHelper.GetElementById(htmlDocument, id);
            if (commentElement != null) {
                // The previous focused element is released before it is replaced, because this
                // field owns its COM reference.
                if (_tBegin != null) {
                    ComHelper.Release(_tBegin);
                }

                _tBegin = commentElement;
                _focusedId = _tBegin.id;
                _tBeginHeight = GetElementHeight(_focusedId);
                _commInterfaceHandler.PrimaryElement = _tBegin;
            }
        }

        string markerId = DomHelper.GetAttributeOrEmpty(commentNode, "id");
        IHTMLElement commentMarkerElement = ComHelper.GetElementById(htmlDocument, markerId);
        if (commentMarkerElement != null) {
            // The delimiter is released only when it is not the same element as _tBegin, so a
            // shared reference is not released twice.
            if (_tDelimiter != null && _tDelimiter != _tBegin) {
                ComHelper.Release(_tDelimiter);
            }

            _tDelimiter = commentMarkerElement;
        }
        UpdateHighlight();
    }

    /// <summary>
    /// Selects the given range.
    /// </summary>
    private void SelectRange(C1TextRange range) {
        // Collapsing the first segment to its start turns the range into a caret position before
        // it is selected.
        range[0].Collapse(true);
        range.Normalize();
        range.Select();
    }

    private void InsertMarker(C1TextPointer position, string idValue, bool atStart) {
        C1TextRange paddingRange = _editor.CreateRange(position, position);
        // If the insertion point is inside an a element, the range is moved onto that anchor and
        // collapsed before it (for a start marker) or after it (for an end marker), so a marker
        // never ends up nested inside a link.
        XmlNode referenceNode = DomHelper.FindAncestor(paddingRange.Node, new List<string>(new string[] { "a" }));
        if (referenceNode != null) {
            paddingRange.MoveTo(referenceNode);
            if (atStart) {
                paddingRange[0].Collapse(true);
            }
            else {
                paddingRange[0].Collapse(false);
            }
        }

        // The anchor is created in the document element's namespace, so the xhtml-prefixed XPath
        // queries in this class can find it.
        XmlElement anchor = _editor.Document.CreateElement(ElementNames.A, _editor.Document.DocumentElement.NamespaceURI);

        anchor.SetAttribute("id", idValue);
        anchor.SetAttribute("class", AttributeNames.MarkerClass);
        paddingRange[0].InsertElement(anchor);
    }

    #endregion

    #region XmlDocument helper methods

    private XmlNodeList GetAllStartMarkers() {
        return SelectCommentNodes(startMarkersPath);
    }

    private XmlNodeList GetAllEndMarkers() {
        return SelectCommentNodes(endMarkersPath);
    }

    private XmlNodeList SelectCommentNodes(string xpath) {
        XmlDocument xmlDocument = _editor.Document;

        XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDocument.NameTable);
        // The prefix is bound at query time to whatever namespace the document element uses.
        nsmgr.AddNamespace("xhtml", xmlDocument.DocumentElement.NamespaceURI);

        return xmlDocument.DocumentElement.SelectNodes(xpath, nsmgr);
    }

    private XmlNode GetEndMarker(XmlNode startMarkerNode) {
        return GetRelatedNode(startMarkerNode, AttributeNames.StartMarkerPrefix, AttributeNames.EndMarkerPrefix);
    }

    private XmlNode GetCommentForMarker(XmlNode startMarkerNode) {
        return GetRelatedNode(startMarkerNode, AttributeNames.StartMarkerPrefix, AttributeNames.CommentIdPrefix);
    }

    /// <summary>
    /// Maps one kind of id to another by replacing the prefix and keeping the suffix. For example,
    /// the start prefix followed by 3 becomes the end or comment prefix followed by 3. Ids without
    /// the source prefix, or consisting of the prefix alone, give null.
    /// </summary>
    private XmlNode GetRelatedNode(XmlNode node, string fromPrefix, string toPrefix) {
        string id = DomHelper.GetAttributeOrEmpty(node, "id");
        if (id.StartsWith(fromPrefix) && id.Length > fromPrefix.Length) {
            string relatedId = toPrefix + id.Substring(fromPrefix.Length);
            return DocumentElements.GetElementById(_editor.Document, relatedId);
        }
        return null;
    }

    /// <summary>
    /// Returns the style placing the comment at the height of its marker
    /// without overlapping the previous comment.
    /// </summary>
    private string GetCommentTopStyle(XmlElement markerNode, ref int lastTop) {
        // The comment's top is the marker's top plus 5 px, pushed down to lastTop if the previous
        // comment would overlap. Example: marker top 100 gives 105; with lastTop 0 it stays at
        // 105; a 60 px comment sets lastTop to 167. A next marker at 120 gives 125, which is
        // raised to 167.
        string id = markerNode.GetAttribute("id");
        if (id.StartsWith(AttributeNames.StartMarkerPrefix) &&
            id.Length > AttributeNames.StartMarkerPrefix.Length) {
            id = AttributeNames.CommentIdPrefix + id.Substring(AttributeNames.StartMarkerPrefix.Length);
            int top = GetTop(markerNode) + 5;
            if (top < lastTop) {
                top = lastTop;
            }

            lastTop = top + GetElementHeight(id) + 2;
            return string.Format("#{0} {{top:{1}px;}}\n", id, top);
        }
        return "";
    }

    private int GetTop(XmlNode markerNode) {
        Point top, bottom;
        // Only the top point is used. It is 0 when the marker has no rendered counterpart.
        GetMarkerPosition(markerNode, out top, out bottom);
        return top.Y;
    }

    private void GetMarkerPosition(XmlNode markerNode, out Point top, out Point bottom) {
        top = default(Point);
        bottom = default(Point);

        XmlElement element = markerNode as XmlElement;
        if (element != null) {
            // The XML marker is matched to its browser element by id, and the browser element is
            // released after measuring.
            IHTMLElement htmlElement = ComHelper.GetElementById(_webBrowser.Document, element.GetAttribute("id"));
            if (htmlElement != null) {
                GetMarkerPosition(htmlElement, out top, out bottom);
                ComHelper.Release(htmlElement);
            }
        }
    }

    // return the height of the element with the given id.
    private int GetElementHeight(string elementId) {
        // Returns 0 when no browser element has that id, for example before the document is
        // rendered.
        int height = 0;

        IHTMLElement element = ComHelper.GetElementById(_webBrowser.Document, elementId);
        if (element != null) {
            height = element.offsetHeight;
            ComHelper.Release(element);
        }

        return height;
    }

    private bool IsReplyNode(XmlNode xmlCommentNode) {
        return DomHelper.GetAttributeOrEmpty(xmlCommentNode, "class") == AttributeNames.ReplyClass;
    }

    #endregion

    private bool IsCommentFrame(IHTMLElement element) {
        string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
        string className = element != null ? element.className : string.Empty;

        return tagName == ElementNames.Span && className == AttributeNames.CommentFrameClass;
    }

    private bool IsMarkerAnchor(IHTMLElement element) {
        string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
        string idValue = element != null ? element.id : string.Empty;

        // Unlike IsMarkerOrComment, this test also requires the a tag.
        return tagName == ElementNames.A &&
            (idValue.StartsWith(AttributeNames.StartMarkerPrefix) ||
            idValue.StartsWith(AttributeNames.EndMarkerPrefix));
    }

    private XmlElement FindCommentNode(bool includeReplies, bool searchMarkers) {
        // Returns null when there is no selection, the start pointer is missing or invalid, or it
        // has no node.
        C1TextRange currentSelection = _editor.Selection;
        if (currentSelection == null) {
            return null;
        }

        C1TextPointer current = currentSelection.Start;

        if (current == null || !current.IsValid) {
            return null;
        }

        XmlNode node = current.Node;
        if (node == null) {
            return null;
        }

        // Use a list so that we don't modify the original storage
        List<XmlNode> reversedNodesUp = new List<XmlNode>(DomHelper.GetAncestors(node));
        // The ancestor list is copied before reversing so the source sequence is untouched. The
        // first div in the reversed order whose class matches is returned.
        reversedNodesUp.Reverse();

        foreach (XmlNode currentNode in reversedNodesUp) {
            if (currentNode.Name == ElementNames.Div) {
                string className = DomHelper.GetAttributeOrEmpty(currentNode, "class");
                if (className == AttributeNames.CommentClass || (includeReplies && className == AttributeNames.ReplyClass)) {
                    return currentNode as XmlElement;
                }
            }
        }

        // The marker search runs only when no comment body encloses the caret.
        if (searchMarkers) {
            return FindCommentAtPointer(current);
        }

        return null;
    }

    /// <summary>
    /// Finds the comment whose marked text contains the given text pointer.
    /// </summary>
    private XmlElement FindCommentAtPointer(C1TextPointer current) {
        // Start markers come in document order, and the loop stops at the first one that begins
        // after the pointer. Every earlier comment whose end marker is at or after the pointer
        // overwrites the result, so the last enclosing comment to start wins. A comment without an
        // end marker never matches.
        XmlNode closestComment = null;

        foreach (XmlNode commentStart in GetAllStartMarkers()) {
            if (_editor.CreateRange(commentStart).Start > current) {
                break;
            }

            XmlNode commentEnd = GetEndMarker(commentStart);
            if (commentEnd != null && _editor.CreateRange(commentEnd).End >= current) {
                closestComment = GetCommentForMarker(commentStart);
            }
        }
        return closestComment as XmlElement;
    }

    /// <summary>
    /// Locates the comment element containing the given element.
    /// </summary>
    /// <param name="element">The reference item.</param>
    /// <param name="includeReplies">True if replies are accepted too.</param>
    internal IHTMLElement FindCommentAncestor(IHTMLElement element, bool includeReplies) {
        // Walks up the parent chain, releasing each intermediate element but never the one passed
        // in. Reaching body gives null, and the element itself is returned when it is already a
        // comment (or a reply when allowed).
        IHTMLElement current = element;

        while (current != null && !IsCommentBody(current, includeReplies) && current.tagName.ToLowerInvariant() != "body") {
            IHTMLElement parentElement = current.parentElement;
            if (current != element) {
                ComHelper.Release(current);
            }

            current = parentElement;
        }
        if (current != null && current.tagName.ToLowerInvariant() == "body") {
            ComHelper.Release(current);
            return null;
        }
        return current;
    }

    /// <summary>
    /// Finds the comment whose marked text lies under the mouse position of the event.
    /// </summary>
    private XmlNode GetCommentFromEvent(IHTMLEventObj eventObj) {
        // The mouse's client coordinates are hit-tested into a display pointer, converted to a
        // markup pointer and then to an editor text pointer, which is matched against the marked
        // ranges. Both pointers are released. The result is null when any step yields nothing.
        XmlNode currentComment = null;
        IDisplayPointer clickDispPointer;
        (_webBrowser.Document as IDisplayServices).CreateDisplayPointer(out clickDispPointer);
        if (clickDispPointer != null) {
            tagPOINT point = default(tagPOINT);
            point.X = eventObj.ClientX;
            point.Y = eventObj.ClientY;
            uint hitInfo;
            clickDispPointer.MoveToPoint(point, 0, eventObj.SrcElement, 0u, out hitInfo);

            IMarkupPointer clickMarkupPointer;
            (_webBrowser.Document as IMarkupServices).CreateMarkupPointer(out clickMarkupPointer);
            if (clickMarkupPointer != null) {
                clickDispPointer.PositionMarkupPointer(clickMarkupPointer);
                C1TextPointer current = C1TextPointer.FromMarkupPointer(_editor, clickMarkupPointer, _editor.Document);

                if (current != null && current.IsValid) {
                    currentComment = FindCommentAtPointer(current);
                }
                ComHelper.Release(clickMarkupPointer);
            }
            ComHelper.Release(clickDispPointer);
        }
        return currentComment;
    }

    private bool CommentCursorActive {
        get { return _showCommentMark; }
        set {
            // The document command is sent only when the flag actually changes.
            if (_showCommentMark != value) {
                _showCommentMark = value;
                ComHelper.ExecCommand(_webBrowser.Document, StatusCode.Value2420, _showCommentMark);
            }
        }
    }

    /// <summary>
    /// Returns true if the position of the last comment or the height of the focused comment changed.
    /// </summary>
    private bool HasLayoutChanged() {
        // The last start marker's top stands for the whole layout, since comments are stacked in
        // marker order; -1 means there are no markers. The stored top is updated on every call. If
        // the top is unchanged, the focused comment's current height is compared with the height
        // saved when it was focused.
        int lastTop = -1;
        XmlNodeList xmlMarkerNodes = GetAllStartMarkers();
        if (xmlMarkerNodes.Count > 0) {
            lastTop = GetTop(xmlMarkerNodes[xmlMarkerNodes.Count - 1]);
        }
        bool hasCommentModified = lastTop != _currentTop;

        // update current
        _currentTop = lastTop;

        // check if focused comment changed
        if (!hasCommentModified && !string.IsNullOrEmpty(_focusedId)) {
            hasCommentModified = GetElementHeight(_focusedId) != _tBeginHeight;
        }

        return hasCommentModified;
    }

    private bool IsOverCloseButton(IHTMLElement commentElement, IHTMLEventObj eventObj) {
        // Uses the origin (0, 0) so the box is in the same coordinates as the event's offsets. The
        // comparisons are strict, so the box's edge pixels do not count.
        Rectangle bounds = GetCloseButtonBoundsAt(commentElement, default(Point));
        return bounds.X < eventObj.OffsetX && bounds.Y < eventObj.OffsetY &&
            bounds.X + bounds.Width > eventObj.OffsetX && bounds.Y + bounds.Height > eventObj.OffsetY;
    }

    private string GetUtcTimestamp() {
        // Produces the title suffix in UTC, using the field layout of idFormat.
        DateTime now = DateTime.Now.ToUniversalTime();
        return string.Format(idFormat, now.Month, now.Day, now.Year, now.Hour, now.Minute, now.Second);
    }

    private void HoverComment(XmlNode commentNode) {
        string id = DomHelper.GetAttributeOrEmpty(commentNode, "id");
        // Nothing changes for a comment without an id or for the already focused comment.
        // Otherwise the previous hovered element is released, the new one is tracked and the
        // highlight is refreshed.
        if (!string.IsNullOrEmpty(id) && id != _focusedId) {
            IHTMLElement commentElement = ComHelper.GetElementById(_webBrowser.Document, id);
            if (commentElement != null) {
                if (_tEnd != null) {
                    ComHelper.Release(_tEnd);
                }

                _tEnd = commentElement;
                _tBeginId = id;
                _commInterfaceHandler.SecondaryElement = _tEnd;
                UpdateHighlight();
            }
        }
    }

    #region Document events

    private void OnDocumentReadyChanged(object sender, EventArgs e) {
        // The overlay renderer is attached to the body as a behavior, and the cookie is kept in
        // its Level. The designer is then registered on the new document. This runs on each
        // ready-state change.
        IHTMLElement2 documentBody = _webBrowser.Document.body as IHTMLElement2;
        if (documentBody != null) {
            object handlerObject = _commInterfaceHandler;
            _commInterfaceHandler.Level = documentBody.addBehavior("CommentHandler", ref handlerObject);
        }

        IHTMLDocument2 doc = _webBrowser.Document;
        ComHelper.AddEditDesigner(doc, this);
        ComHelper.ExecCommand(doc, StatusCode.Value2404, true);
    }

    private void OnWebBrowserSizeChanged(object sender, EventArgs e) {
        // A resize rebuilds the styles only when marker positions or the focused comment's height
        // moved.
        RefreshDocument(true);
    }

    private void OnEditorDocumentChanged(object sender, EventArgs e) {
        // While the caret is inside a comment, the refresh runs at once so the column follows
        // typing. Other edits are deferred to the 200 ms timer.
        RefreshDocumentOrDelay(false, !HasCommentAtCaret);
    }

    #endregion

    #region Timer events

    private void OnHideTBeginTimerTick(object sender, EventArgs e) {
        // The timer is disabled first so the refresh runs only once per delay.
        _hideTBeginTimer.Enabled = false;
        RefreshDocumentOrDelay((bool)_hideTBeginTimer.Tag, false);
    }

    private void OnMouseClickTimerTick(object sender, EventArgs e) {
        _mouseClickTimer.Stop();
        // The comment node stored by the last mouse move is hovered after the 1000 ms delay.
        XmlNode currentCommentNode = (XmlNode)_mouseClickTimer.Tag;

        if (currentCommentNode != null) {
            HoverComment(currentCommentNode);
        }
    }

    #endregion

    #region IHTMLEditDesigner implementation

    int IHTMLEditDesigner.PreHandleEvent(int dispId, IHTMLEventObj pEventObj) {
        // Returning S_FALSE lets the browser handle the event normally. S_OK is returned only for
        // a left mouse-down on the comment frame, which stops default handling there. Any
        // exception inside is swallowed.
        if (!IsCommentActive) return S_FALSE;

        int response = S_FALSE;
        try {
            if (dispId == DispIdMouseDown && pEventObj.Button == LeftButton) {
                IHTMLElement element = pEventObj.SrcElement;

                if (IsCommentFrame(element)) {
                    response = S_OK;
                }
                else {
                    // get the comment up the tree
                    IHTMLElement commentElement = FindCommentAncestor(element, false);

                    // A click inside a comment focuses it. A click elsewhere clears the focus and,
                    // if the click lands in some comment's marked text, marks that comment as
                    // hovered.
                    if (commentElement != _tBegin) {
                        if (_tBegin != null) {
                            ComHelper.Release(_tBegin);
                        }

                        _tBegin = commentElement;
                        if (_tBegin != null) {
                            _focusedId = _tBegin.id;
                            _tBeginHeight = GetElementHeight(_focusedId);
                            _commInterfaceHandler.PrimaryElement = _tBegin;
                        }
                        else {
                            _focusedId = null;
                            _tBeginHeight = 0;
                            _commInterfaceHandler.PrimaryElement = null;
                            XmlNode xmlCommentNode = GetCommentFromEvent(pEventObj);
                            if (xmlCommentNode != null) {
                                HoverComment(xmlCommentNode);
                            }
                        }
                        UpdateHighlight();
                    }

                    // get the comment or reply up the tree
                    IHTMLElement commentOrReply = FindCommentAncestor(element, true);
                    // The comment or reply under the click is activated so it can be edited. The
                    // previous delimiter is released only if it is not the focused element.
                    if (commentOrReply != _tDelimiter) {
                        if (_tDelimiter != null && _tDelimiter != _tBegin) {
                            ComHelper.Release(_tDelimiter);
                        }

                        _tDelimiter = commentOrReply;
                        if (_tDelimiter != null) {
                            IHTMLDocument2 document = _webBrowser.Document;
                            ComHelper.ActivateElement(_tDelimiter, document);
                        }
                    }
                }
            }
            else if (dispId == DispIdMouseUp && pEventObj.Button == LeftButton) {
                // Releasing the left button over a comment's close-button box adds a reply to that
                // comment through InsertCommentFor.
                IHTMLElement commentElement = FindCommentAncestor(pEventObj.SrcElement, false);
                if (commentElement != null && IsOverCloseButton(commentElement, pEventObj)) {
                    InsertCommentFor(pEventObj.SrcElement);
                }
            }
            else if (dispId == DispIdMouseMove) {
                // The reply tooltip is reset on every move and shown again only while the pointer
                // is over the close-button box.
                _commInterfaceHandler.ReplyTooltipShown = false;

                IHTMLElement element = pEventObj.SrcElement;
                IHTMLElement commentElement = FindCommentAncestor(element, false);

                if (commentElement != null) {
                    if (IsOverCloseButton(commentElement, pEventObj)) {
                        CommentCursorActive = true;
                        _webBrowser.Cursor = Cursors.Hand;
                        _commInterfaceHandler.ReplyTooltipShown = true;
                    }
                    else if (!ComHelper.IsTextElement(element)) {
                        CommentCursorActive = true;
                        _webBrowser.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.Text.Handle);
                        CommentCursorActive = false;
                    }
                    else {
                        CommentCursorActive = false;
                    }

                    // Moving over a comment body marks it as hovered right away. Over marked text,
                    // hovering waits for the timer instead.
                    _tEnd = commentElement;
                    _tBeginId = commentElement.id;
                    _commInterfaceHandler.SecondaryElement = _tEnd;
                }
                else {
                    // Over commented text the hover is deferred, with the node stored in the
                    // timer's Tag. Anywhere else the hovered comment is cleared immediately.
                    XmlNode currentComment = GetCommentFromEvent(pEventObj);
                    if (currentComment != null) {
                        _mouseClickTimer.Tag = currentComment;
                        _mouseClickTimer.Start();
                    }
                    else {
                        _tEnd = null;
                        _tBeginId = null;
                        _commInterfaceHandler.SecondaryElement = null;
                    }

                    // show the arrow cursor over the comment column and the markers
                    if (IsCommentFrame(pEventObj.SrcElement) || IsMarkerAnchor(pEventObj.SrcElement)) {
                        // The comment column and the marker anchors show an arrow instead of the
                        // text cursor.
                        CommentCursorActive = true;
                        _webBrowser.Cursor = Cursors.Arrow;
                    }
                    else {
                        CommentCursorActive = false;
                    }
                }

                // Every move ends with a highlight pass, which does nothing unless the focused or
                // hovered element changed.
                UpdateHighlight();
            }
        }
        catch {
        }

        return response;
    }

    int IHTMLEditDesigner.PostHandleEvent(int dispId, IHTMLEventObj pEventObj) {
        // The remaining designer callbacks do nothing and always return S_FALSE, leaving the
        // default behavior in place.
        return S_FALSE;
    }

    int IHTMLEditDesigner.TranslateAccelerator(int dispId, IHTMLEventObj pEventObj) {
        return S_FALSE;
    }

    int IHTMLEditDesigner.PostEditorEventNotify(int dispId, IHTMLEventObj pEventObj) {
        return S_FALSE;
    }

    #endregion

    public void Dispose() {
        // Removing a newly created delegate works because delegates with the same target and
        // method compare equal.
        _editor.DocumentChanged -= new EventHandler(OnEditorDocumentChanged);

        _editor = null;
        // Timers are disposed before the COM references are released, so no pending tick runs
        // against cleared state.
        _hideTBeginTimer.Dispose();
        _hideTBeginTimer = null;

        _mouseClickTimer.Dispose();
        _mouseClickTimer.Tag = null;
        _mouseClickTimer = null;
        _commInterfaceHandler.Dispose();
        _commInterfaceHandler = null;

        // Only _tBegin and _tDelimiter are released here, each at most once. Both fields are then
        // cleared.
        if (_tBegin != null) {
            ComHelper.Release(_tBegin);
        }

        _tBegin = null;

        if (_tDelimiter != null) {
            ComHelper.Release(_tDelimiter);
        }

        _tDelimiter = null;

        // The designer is removed from the current document before the browser events are unhooked
        // and the browser reference is dropped.
        if (_webBrowser != null) {
            IHTMLDocument2 document = _webBrowser.Document;
            if (document != null) {
                ComHelper.RemoveEditDesigner(document, this);
            }

            _webBrowser.DocumentReadyStateChanged -= new EventHandler(OnDocumentReadyChanged);
            _webBrowser.SizeChanged -= new EventHandler(OnWebBrowserSizeChanged);
            _webBrowser = null;
        }
    }
}

#endregion
