/*
 * Manages review comments stored in the editor's XML document and mirrors them in the browser
 * view. Each top-level comment is an element inside a container prepended to the body. It shares a
 * numeric id suffix with a start marker and, when text was selected, an end marker inserted into
 * the body text. Replies are nested comment elements without markers. Commands edit the XML inside
 * editor transactions and then call Refresh, which rebuilds a stylesheet that places each comment
 * box beside its marker, below the box before it. Selection and hover come from the XML selection
 * and from mouse events received as an MSHTML edit designer; they are drawn through a second
 * stylesheet and highlight segments over the marked text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.Resources;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// One instance serves one editor and one browser. The constructor wires the refresh handlers.
    /// Designer registration and the body behavior are only installed once the browser reports a
    /// loaded document. Dispose unregisters the designer and the browser handlers and releases the
    /// COM references this class holds.
    /// </summary>
    internal class CommentSupport : IHTMLEditDesigner, IDisposable
    {
        private NormeRel _editor;
        private C1WebBrowserBase _browser;
        private bool _enabled;
        /// <summary>
        /// Numeric suffix shared by the next top-level comment's id and both of its marker ids.
        /// AddCore advances it once per top-level comment, so ids created by one instance do not
        /// repeat. Replies never use it.
        /// </summary>
        private int _id = 1;
        private XmlValidator _xmlVaildator;
        /// <summary>
        /// Rendering behavior attached to the body in OnDocumentLoaded. It is told which comments
        /// are selected and hovered and whether comment mode is active.
        /// </summary>
        private CommentBehavior _behavior = null;
        /// <summary>
        /// The top-level box the current state asks to highlight. _activeComment records which box
        /// the highlight was last drawn for, and UpdateActiveStyle redraws only when the two
        /// differ. _hoverComment and _activeHoverComment are paired the same way.
        /// </summary>
        private IHTMLElement _selectedComment;
        /// <summary>
        /// The comment or reply element that was last clicked or selected. It can hold the same COM
        /// object as _selectedComment, which is why it is only released when the two differ.
        /// </summary>
        private IHTMLElement _sourceComment;
        private IHTMLElement _hoverComment;
        private IHTMLElement _activeComment;
        private IHTMLElement _activeHoverComment;
        /// <summary>
        /// Highlight segments currently drawn over the marked body text for the selected and
        /// hovered comments; null when nothing is drawn.
        /// </summary>
        private IHighlightSegment _selectionSegment;
        private IHighlightSegment _activeHoverSegment;

        /// <summary>
        /// Placeholder body for comments made by Add() and Reply(); it is assigned as InnerXml, so
        /// it must be well-formed XML.
        /// </summary>
        private const string _newCommentHtml = "<p>Type text here.</p>";
        /// <summary>
        /// Appended to the author name in each comment's title. The fields are month, day, year,
        /// hour, minute and second, without zero padding.
        /// </summary>
        private const string TIMESTAMP_FORMAT = "|{0}-{1}-{2}:{3}.{4}.{5}";
        /// <summary>
        /// Marker queries match by id prefix and are evaluated from the root with the xhtml prefix
        /// bound to the document's own namespace. Results come back in document order, which GetCSS
        /// and GetCommentByMarkerElements rely on.
        /// </summary>
        private const string sXPathAllCommentStartMarkers = "//xhtml:a[starts-with(@id, 'c1-marker-')]";
        private const string sXPathAllCommentEndMarkers = "//xhtml:a[starts-with(@id, 'c1-end-marker-')]";
        /// <summary>
        /// In these format strings, {{ and }} produce literal braces, and {0} takes a class name or
        /// element id.
        /// </summary>
        private const string sCSSCommentMarker = ".{0} {{width:0.1pt;}}\n";
        private const string sCSSSelectedComment = "#{0} {{background-color:#F9F9F9;border:1px solid #B5082E;}}\n";
        private const string sCSSCommentPosition = "#{0} {{top:{1}px;}}\n";
        private const string sColorActive = "#FCABBD";
        private const string sColorActiveHover = "#FDD7DF";
        /// <summary>
        /// Starts as the current user name from Environment.UserName. Author can replace it, and
        /// the value is written into the title of each new comment or reply.
        /// </summary>
        private string _author = Environment.UserName;
        private string _selectedCommentID;
        private string _hoverCommentID;
        /// <summary>
        /// Offset height of the selected box when it was selected. DetectMarkerPositionChange
        /// compares it with the current height to notice that the box grew or shrank.
        /// </summary>
        private int _selectedCommentHeight;
        /// <summary>
        /// Mirrors the browser's cursor-override state, so IsCursorOverride sends the command only
        /// when the value changes.
        /// </summary>
        private bool _cursorOverride;
        /// <summary>
        /// Batches delayed refreshes. Refresh with withDelay stores detectHeightChange in Tag and
        /// enables the timer; the tick disables it and then refreshes once.
        /// </summary>
        private System.Windows.Forms.Timer _refreshTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Y position of the last start marker seen by DetectMarkerPositionChange, used as a cheap
        /// layout version; -1 means no markers were found.
        /// </summary>
        private int _markerPositionsVersion = 1;
        /// <summary>
        /// Defers hover updates. A mouse move over marked body text stores the found comment in Tag
        /// and starts the timer, and one second later the tick makes that comment the hover
        /// comment.
        /// </summary>
        private System.Windows.Forms.Timer _deleteTimer = new System.Windows.Forms.Timer();

        #region static

        /// <summary>
        /// True for an element whose lower-cased tag is the comment tag and whose class is either
        /// the top-level or the reply comment class. A null element yields empty strings and so
        /// false.
        /// </summary>
        internal static bool IsComment(IHTMLElement element)
        {
            string name = (element != null) ? element.tagName.ToLowerInvariant() : String.Empty;
            string className = (element != null) ? element.className : String.Empty;
            return (name == Const.CustomTags.Comment) && (className == Const.IDs.CommentStyle || className == Const.IDs.CommentReplyStyle);
        }

        /// <summary>
        /// Also accepts the container, and any element whose id carries a start or end marker
        /// prefix whatever its tag. The id is read before the null checks, so the element must not
        /// be null.
        /// </summary>
        internal static bool IsCommentOrMarkerElement(IHTMLElement element)
        {
            string id = element.id;
            if (id != null)
            {
                if (id.StartsWith(Const.IDs.CommentMarkerPrefix) || id.StartsWith(Const.IDs.CommentMarkerEndPrefix))
                {
                    return true;
                }
            }
            
            string name = (element != null) ? element.tagName.ToLowerInvariant() : String.Empty;
            string className = (element != null) ? element.className : String.Empty;
            
            return (name == Const.CustomTags.CommentContainer && className == Const.IDs.CommentContainerStyle)
                || (name == Const.CustomTags.Comment && (className == Const.IDs.CommentStyle || className == Const.IDs.CommentReplyStyle));
        }

        internal static bool IsMarkerElement(System.Xml.XmlNode node)
        {
            return IsMarkerElementID(XmlNodeHelper.GetXmlAttribute(node, "id"));
        }

        /// <summary>
        /// Markers are recognized purely by id prefix; a null id never matches.
        /// </summary>
        internal static bool IsMarkerElementID(string id)
        {
            return IsStartMarkerElementID(id) || IsEndMarkerElementID(id);
        }

        internal static bool IsStartMarkerElementID(string id)
        {
            return (id != null) && id.StartsWith(Const.IDs.CommentMarkerPrefix);
        }

        internal static bool IsEndMarkerElementID(string id)
        {
            return (id != null) && id.StartsWith(Const.IDs.CommentMarkerEndPrefix);
        }

        /// <summary>
        /// Swaps the marker prefix and keeps the numeric suffix. A start id made of the start
        /// prefix and 7 becomes the end prefix and 7, and the reverse. Any other id gives an empty
        /// string.
        /// </summary>
        internal static string GetOtherBoundMarkerID(string id)
        {
            if (IsStartMarkerElementID(id))
            {
                return Const.IDs.CommentMarkerEndPrefix + id.Substring(Const.IDs.CommentMarkerPrefix.Length);
            }
            if (IsEndMarkerElementID(id))
            {
                return Const.IDs.CommentMarkerPrefix + id.Substring(Const.IDs.CommentMarkerEndPrefix.Length);
            }
            return "";
        }

        /// <summary>
        /// Maps either marker id to its comment id by the same suffix, so both markers of comment 7
        /// resolve to the comment id prefix plus 7. Ids that are not marker ids give an empty
        /// string.
        /// </summary>
        internal static string GetCommentIDByMarkerID(string id)
        {
            if (IsStartMarkerElementID(id))
            {
                return Const.IDs.CommentID + id.Substring(Const.IDs.CommentMarkerPrefix.Length);
            }
            if (IsEndMarkerElementID(id))
            {
                return Const.IDs.CommentID + id.Substring(Const.IDs.CommentMarkerEndPrefix.Length);
            }
            return "";
        }
        #endregion

        /// <summary>
        /// Only handlers and timers are set up here. Designer registration and the body behavior
        /// wait for OnDocumentLoaded because they need the loaded HTML document.
        /// </summary>
        internal CommentSupport(NormeRel editor, C1WebBrowserBase browser, XmlValidator xmlValidator)
        {
            _editor = editor;
            _browser = browser;
            _xmlVaildator = xmlValidator;

            _behavior = new CommentBehavior(this, browser, editor.Font);

            _browser.OnDocumentLoaded += OnDocumentLoaded;
            _browser.SizeChanged += OnBrowserSizeChanged;

            _editor.DocumentChanged += OnEditorDocumentChanged;

            _refreshTimer.Interval = 200;
            _refreshTimer.Tick += OnRefreshTimerTick;

            _deleteTimer.Interval = 1000;
            _deleteTimer.Tick += OnDeleteTimerTick;
        }

        #region public members

        /// <summary>
        /// Creates a top-level comment anchored to the text range that begins at start and spans
        /// length, with xml as its body. Like the other commands, it does nothing unless comments
        /// are enabled and the editor is in design mode. Activate installs the comment layout
        /// before the insert, and Refresh repositions the boxes after it.
        /// </summary>
        public void Add(int start, int length, string xml)
        {
            if (!Enabled || _editor.Mode != C1DesignMode.Design)
            {
                return;
            }
            Activate();
            C1TextRange selection = _editor.CreateRange(start, length);
            AddCore(selection, xml, null);
            Refresh();
        }

        public void Add()
        {
            if (!Enabled || _editor.Mode != C1DesignMode.Design)
            {
                return;
            }
            Activate();
            // If the caret is inside a top-level box, that comment is passed as the reply target,
            // so the new entry is appended to it as a reply instead of being anchored to text.
            AddCore(_editor.Selection, _newCommentHtml, GetCommentElementBySelection(false, false));
            Refresh();
        }

        /// <summary>
        /// Replies to the comment or reply at the caret, or to the comment whose marked text
        /// contains the caret. A reply to a reply is nested inside that reply element.
        /// </summary>
        public void Reply()
        {
            if (!Enabled || _editor.Mode != C1DesignMode.Design)
            {
                return;
            }
            XmlElement replyElement = GetCommentElementBySelection(false, true);
            if (replyElement == null)
            {
                return;
            }
            Activate();
            AddCore(_editor.Selection, _newCommentHtml, replyElement);
            Refresh();
        }

        /// <summary>
        /// Moves the caret into the comment found the same way as in Reply and highlights it;
        /// nothing changes when no comment is found.
        /// </summary>
        public void Edit()
        {
            if (!Enabled || _editor.Mode != C1DesignMode.Design)
            {
                return;
            }
            XmlElement commentOrReplyElement = GetCommentElementBySelection(false, true);
            if (commentOrReplyElement == null)
            {
                return;
            }
            MoveToCommentElement(commentOrReplyElement);
        }
        
        /// <summary>
        /// Removes the comment or reply found at the caret, or by the caret's position in marked
        /// text. A top-level comment is removed together with its markers and the replies nested
        /// inside it, while a reply removes only itself. An empty container is removed as well, and
        /// comment mode is then deactivated.
        /// </summary>
        public void Delete()
        {
            if (!Enabled || _editor.Mode != C1DesignMode.Design)
            {
                return;
            }
            C1TextRange replaceSelection = null;
            bool needsActivation = true;
            XmlNode current = GetCommentElementBySelection(true, true);
            XmlElement container = GetCommentContainerElement(false);
            if (container == null)
            {
                return;
            }

            if (current == null)
            {
                return;
            }
            // The transaction is opened and committed here only when no caller already has one
            // open, so a Delete made inside a larger edit becomes part of that edit.
            bool hasOpenTransaction = _editor.HasOpenTransaction();
            try
            {
                if (!hasOpenTransaction)
                {
                    _editor.BeginTransaction(C1.Win.NormeRel.Strings.Transactions.AddComment);
                }
                if (!IsReplyComment(current))
                {
                    XmlNode parentStartMarker, parentEndMarker;
                    // For a top-level comment, the caret later goes to the start of the element
                    // that held its start marker, so that range is built now while the marker is
                    // still in place.
                    GetMarkerElementsByComment(current, out parentStartMarker, out parentEndMarker);
                    if (parentStartMarker != null)
                    {
                        replaceSelection = _editor.CreateRange(parentStartMarker.ParentNode);
                        replaceSelection.Normalize();
                    }
                    XmlNode startParent = parentStartMarker != null ? parentStartMarker.ParentNode : null;
                    // The end marker is handled separately only when it is a different node from
                    // the start marker, so one parent is never removed from or normalized twice.
                    XmlNode endParent = parentEndMarker != null && parentEndMarker != parentStartMarker ? parentEndMarker.ParentNode : null;

                    // The end marker is removed first, then the start marker. Both parents are
                    // then normalized to merge the adjacent text nodes that each marker had split.
                    if (parentEndMarker != null && parentEndMarker != parentStartMarker)
                    {
                        // remove end marker
                        XmlNodeHelper.RemoveNode(parentEndMarker, true);
                    }
                    if (parentStartMarker != null)
                    {
                        // remove start marker
                        XmlNodeHelper.RemoveNode(parentStartMarker, true);
                    }
                    if (endParent != null)
                    {
                        endParent.Normalize();
                    }
                    if (startParent != null)
                    {
                        startParent.Normalize();
                    }
                }
                else
                {
                    // A reply has no markers, so the caret goes to its parent, the comment or
                    // reply it answered.
                    replaceSelection = _editor.CreateRange(current.ParentNode);
                }
                XmlNodeHelper.RemoveNode(current, true, true);
                // remove comment container if last comment was removed
                if (!XmlNodeHelper.NodeHasContent(container))
                {
                    XmlNodeHelper.RemoveNode(container, true);
                    needsActivation = false;
                }
                if (!hasOpenTransaction)
                {
                    _editor.CommitTransaction();
                }
                if (!needsActivation)
                {
                    Deactivate();
                }
                if (replaceSelection != null)
                {
                    SelectRangeAndFocus(replaceSelection);
                }
            }
            catch
            {
                // Only a transaction opened here is rolled back; an outer one is left alone, and
                // the exception is rethrown in both cases.
                if (!hasOpenTransaction)
                {
                    _editor.RollbackTransaction();
                }
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the boxes are repositioned against whatever
                // the document now holds.
                Refresh();
            }
        }

        /// <summary>
        /// Removes every start and end marker and the whole container in one transaction,
        /// normalizes the body to merge the text the markers had split, and turns comment mode off.
        /// </summary>
        public void DeleteAll()
        {
            if (!Enabled || _editor.Mode != C1DesignMode.Design)
            {
                return;
            }
            bool hasOpenTransaction = _editor.HasOpenTransaction();
            // The parent of the selected comment's start marker is captured before anything is
            // removed. Afterwards the caret goes to the start of that parent's own parent, which
            // removing the markers leaves in place.
            XmlNode selectedComment = GetCommentElementBySelection(false, false);
            XmlNode selectedStartMarker = null;
            XmlNode selectedEndMarker = null;
            XmlNode selectedParentStartMarker = null;
            if (selectedComment != null)
            {
                GetMarkerElementsByComment(selectedComment, out selectedStartMarker, out selectedEndMarker);
                selectedParentStartMarker = selectedStartMarker != null ? selectedStartMarker.ParentNode : null;
            }

            try
            {
                if (!hasOpenTransaction)
                {
                    _editor.BeginTransaction(C1.Win.NormeRel.Strings.Transactions.AddComment);
                }
                // The query's node lists are read lazily, so the markers are copied before any
                // of them leaves the document.
                List<XmlNode> markers = new List<XmlNode>();
                foreach (XmlNode startMarker in GetAllCommentStartMarkers())
                {
                    markers.Add(startMarker);
                }
                foreach (XmlNode endMarker in GetAllCommentEndMarkers())
                {
                    markers.Add(endMarker);
                }
                foreach (XmlNode marker in markers)
                {
                    XmlNodeHelper.RemoveNode(marker);
                }
                XmlNode container = GetCommentContainerElement(false);
                if (container != null)
                {
                    XmlNodeHelper.RemoveNode(container);
                }
                // Removing markers leaves neighbouring text nodes side by side; normalizing the
                // body merges them.
                XmlNodeHelper.GetBodyElement(_editor.Document).Normalize();

                if (!hasOpenTransaction)
                {
                    _editor.CommitTransaction();
                }

                Deactivate();
                if (selectedParentStartMarker != null)
                {
                    SelectRangeAndFocus(_editor.CreateRange(selectedParentStartMarker.ParentNode));
                }
            }
            catch
            {
                if (!hasOpenTransaction)
                {
                    _editor.RollbackTransaction();
                }
                throw;
            }
            finally
            {
                Refresh();
            }
        }

        /// <summary>
        /// Both properties run the full search of GetCanMove and throw the target away, so each
        /// read walks the document.
        /// </summary>
        public bool CanMovePrevious
        {
            get
            {
                XmlNode nextCommentElement;
                return GetCanMove(false, out nextCommentElement);
            }
        }

        public bool CanMoveNext
        {
            get
            {
                XmlNode nextCommentElement;
                return GetCanMove(true, out nextCommentElement);
            }
        }

        /// <summary>
        /// MovePrevious and MoveNext repeat the search and move only when it finds a comment other
        /// than the current one.
        /// </summary>
        public void MovePrevious()
        {
            XmlNode nextCommentElement;
            if (GetCanMove(false, out nextCommentElement))
            {
                MoveToCommentElement(nextCommentElement);
            }
        }

        public void MoveNext()
        {
            XmlNode nextCommentElement;
            if (GetCanMove(true, out nextCommentElement))
            {
                MoveToCommentElement(nextCommentElement);
            }
        }

        /// <summary>
        /// Changing Enabled installs or removes the comment layout and refreshes it. It then makes
        /// the editor reload its selection and raise SelectionChanged. Setting the current value
        /// again does nothing.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (value == _enabled)
                {
                    return;
                }
                _enabled = value;
                if (_enabled)
                {
                    Activate();
                }
                else
                {
                    Deactivate();
                }
                Refresh();
                _editor.ReloadSelection();
                _editor.RaiseOnSelectionChanged(EventArgs.Empty);
            }
        }

        public string Author
        {
            get
            {
                return _author;
            }
            set
            {
                _author = value;
            }
        }

        #endregion

        #region internal members

        /// <summary>
        /// Reply target given as a browser element, used by the reply button in PreHandleEvent; its
        /// id is looked up in the XML document. Only design mode is checked here.
        /// </summary>
        public void Reply(IHTMLElement comment)
        {
            if (_editor.Mode != C1DesignMode.Design)
            {
                return;
            }
            Activate();
            AddCore(_editor.Selection, _newCommentHtml, Common.GetXmlElementById(_editor.Document, comment.id));
            Refresh();
        }

        /// <summary>
        /// Accepts a comment element or a marker element. A marker id is mapped to its comment id
        /// first, so passing either marker of comment 7 opens comment 7.
        /// </summary>
        internal void Edit(IHTMLElement commentOrMarker)
        {
            if (!Enabled || _editor.Mode != C1DesignMode.Design)
            {
                return;
            }

            string id = commentOrMarker.id;
            string commentID = IsMarkerElementID(id) ? CommentSupport.GetCommentIDByMarkerID(id) : id;
            XmlNode commentOrReplyElement = Common.GetXmlElementById(_editor.Document, commentID);
            if (commentOrReplyElement == null)
            {
                return;
            }
            MoveToCommentElement(commentOrReplyElement);
        }

        /// <summary>
        /// Activate and Deactivate both raise SelectionChanged after changing the layout;
        /// Deactivate also drops all selection and hover state through Reset.
        /// </summary>
        internal void Activate()
        {
            UpdateStyles();
            _editor.RaiseOnSelectionChanged(EventArgs.Empty);
        }

        internal void Deactivate()
        {
            Reset();
            _editor.RaiseOnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// True when the caret is inside a top-level box or one of its replies.
        /// </summary>
        internal bool IsSelectionInsideComment
        {
            get
            {
                return GetCommentElementBySelection(true, false) != null;
            }
        }

        /// <summary>
        /// True when the caret is outside every box but sits in body text covered by some comment's
        /// start and end markers.
        /// </summary>
        internal bool IsSelectionBetweenCommentMarkers
        {
            get
            {
                return !IsSelectionInsideComment && GetCommentElementBySelection(true, true) != null;
            }
        }

        internal bool HasComments
        {
            get
            {
                return GetCommentContainerElement(false) != null;
            }
        }

        /// <summary>
        /// Comment layout applies only while comments are enabled and the container exists in the
        /// XML.
        /// </summary>
        internal bool EnabledAndHasComments
        {
            get
            {
                return _enabled && GetCommentContainerElement(false) != null;
            }
        }

        /// <summary>
        /// Refresh, followed by a forced rewrite of the selected-comment stylesheet and highlight
        /// segments even when the selection has not changed.
        /// </summary>
        internal void RefreshAll()
        {
            Refresh();
            UpdateActiveStyle(true);
        }

        internal void Refresh()
        {
            Refresh(false);
        }

        internal void Refresh(bool detectHeightChange)
        {
            Refresh(detectHeightChange, false);
        }

        /// <summary>
        /// With withDelay set, only schedules the refresh on _refreshTimer. Otherwise, while
        /// enabled, the behavior is refreshed whenever comments exist. The layout stylesheet is
        /// then rebuilt, or Reset runs when the container is gone. Both are skipped when
        /// detectHeightChange is set and DetectMarkerPositionChange reports no movement.
        /// </summary>
        internal void Refresh(bool detectHeightChange, bool withDelay)
        {
            if (withDelay)
            {
                // A later delayed call made before the tick overwrites Tag, so the single refresh
                // uses the most recent detectHeightChange.
                _refreshTimer.Tag = detectHeightChange;
                _refreshTimer.Enabled = true;
                return;
            }

            if (Enabled)
            {
                bool hasComments = HasComments;
                if (hasComments)
                {
                    _behavior.Refresh();
                }
                if (!detectHeightChange || DetectMarkerPositionChange())
                {
                    if (hasComments)
                    {
                        UpdateStyles();
                    }
                    else
                    {
                        Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Starts from a cleared display and rebuilds the layout only if comments remain.
        /// </summary>
        internal void Reload()
        {
            Reset();
            if (EnabledAndHasComments)
            {
                UpdateStyles();
            }
        }

        /// <summary>
        /// If the caret is inside a box or reply, that comment is selected again so the highlight
        /// follows the caret; a caret in plain text is ignored here.
        /// </summary>
        internal void RefreshSelection()
        {
            if (!EnabledAndHasComments)
            {
                return;
            }
  
            XmlElement commentElement = GetCommentElementBySelection(true, false);
            if (commentElement != null)
            {
                MoveToCommentElement(commentElement);
            }
        }

        /// <summary>
        /// CSS follows the current state, while CSSNoComments is always the layout with the
        /// container hidden and no per-comment positions.
        /// </summary>
        internal string CSS
        {
            get
            {
                return GetCSS(EnabledAndHasComments);
            }
        }

        internal string CSSNoComments
        {
            get
            {
                return GetCSS(false);
            }
        }

        /// <summary>
        /// Browser-side twin of the XML overload below. It derives both marker ids from the numeric
        /// suffix of the comment id and looks them up in the HTML document. Ids without the comment
        /// prefix, or with nothing after it, leave both markers null; lookup errors are swallowed
        /// with the same result.
        /// </summary>
        internal void GetMarkerElementsByComment(IHTMLElement comment, out IHTMLElement startMarker, out IHTMLElement endMarker)
        {
            startMarker = null;
            endMarker = null;
            if (comment == null)
            {
                return;
            }

            try
            {
                string commentID = comment.id;
                if (commentID.StartsWith(Const.IDs.CommentID) && commentID.Length > Const.IDs.CommentID.Length)
                {
                    IHTMLDocument2 htmlDocument = _browser.Document;
                    string startMarkerID = Const.IDs.CommentMarkerPrefix + commentID.Substring(Const.IDs.CommentID.Length);
                    string endMarkerID = Const.IDs.CommentMarkerEndPrefix + commentID.Substring(Const.IDs.CommentID.Length);
                    startMarker = Common.GetHTMLElementByID(htmlDocument, startMarkerID);
                    endMarker = Common.GetHTMLElementByID(htmlDocument, endMarkerID);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Measures the rendered line that holds the element. A display pointer placed before it
        /// gives the line's baseline and descent relative to its flow container, and the
        /// container's location is added. With baseline 30, descent 4, offsetHeight 12 and a
        /// container at (5, 100), the lower Y is 134 and the upper Y is 118, and X is the line's x
        /// plus 5. Points stay at (0,0) when any step fails.
        /// </summary>
        internal void GetElementPosition(IHTMLElement element, out Point upperPoint, out Point lowerPoint)
        {
            upperPoint = new Point();
            lowerPoint = new Point();
            if (element == null)
            {
                return;
            }

            IMarkupPointer markupPointer = null;
            IMarkupServices markupServices = _browser.Document as IMarkupServices;
            markupServices.CreateMarkupPointer(out markupPointer);
            if (markupPointer != null)
            {
                markupPointer.MoveAdjacentToElement(element, 0);
                IDisplayServices displayServices = _browser.Document as IDisplayServices;
                IDisplayPointer displayPointer = null;
                displayServices.CreateDisplayPointer(out displayPointer);
                if (displayPointer != null)
                {
                    displayPointer.MoveToMarkupPointer(markupPointer, null);
                    IHTMLElement flowContainer = null;
                    displayPointer.GetFlowElement(out flowContainer);
                    if (flowContainer != null)
                    {
                        Point offset = Common.GetElementLocation(flowContainer);
                        ILineInfo lineInfo = null;
                        displayPointer.GetLineInfo(out lineInfo);
                        if (lineInfo != null)
                        {
                            lowerPoint.X = lineInfo.x + offset.X;
                            lowerPoint.Y = lineInfo.baseLine + lineInfo.textDescent + offset.Y;
                            upperPoint.X = lineInfo.x + offset.X;
                            upperPoint.Y = lineInfo.baseLine - element.offsetHeight + offset.Y;
                            // Each COM object created here is released before returning, innermost
                            // first.
                            Common.ReleaseComObject(lineInfo);
                        }
                        Common.ReleaseComObject(flowContainer);
                    }
                    Common.ReleaseComObject(displayPointer);
                }
                Common.ReleaseComObject(markupPointer);
            }
        }

        /// <summary>
        /// Like IsComment, except that replies match only when includeReply is true.
        /// </summary>
        internal bool IsCommentElement(IHTMLElement element, bool includeReply)
        {
            string name = (element != null) ? element.tagName.ToLowerInvariant() : String.Empty;
            string className = (element != null) ? element.className : String.Empty;
            return (name == Const.CustomTags.Comment) && (className == Const.IDs.CommentStyle || (includeReply && className == Const.IDs.CommentReplyStyle));
        }

        internal bool IsCommentReplyElement(IHTMLElement element)
        {
            string name = (element != null) ? element.tagName.ToLowerInvariant() : String.Empty;
            string className = (element != null) ? element.className : String.Empty;
            return (name == Const.CustomTags.Comment) && (className == Const.IDs.CommentReplyStyle);
        }

        internal Rectangle GetReplyRect(IHTMLElement element)
        {
            Point location = Common.GetElementLocation(element);
            return GetReplyRect(element, location);
        }

        /// <summary>
        /// The reply button is a 16 by 16 square set 2 pixels in from the top-right corner of the
        /// box. At location (10, 50) with offsetWidth 200, it is (192, 52, 16, 16).
        /// </summary>
        internal Rectangle GetReplyRect(IHTMLElement element, Point location)
        {
            int offsetWidth = element.offsetWidth;
            Rectangle rectReply = new Rectangle(location.X + offsetWidth - 16 - 2, location.Y + 2, 16, 16);
            return rectReply;
        }

        #endregion


        #region private methods

        /// <summary>
        /// Writes the layout stylesheet under the same stylesheet id each time and activates the
        /// behavior only while comments are shown.
        /// </summary>
        private void UpdateStyles()
        {
            bool hasComments = EnabledAndHasComments;
            _browser.AddStyle(Const.IDs.CommentStyleSheet, GetCSS(hasComments));
            _behavior.IsActive = hasComments;
        }

        /// <summary>
        /// Tears the comment display down: the container is hidden, the selected-comment stylesheet
        /// is cleared, the behavior is reset and the selection state dropped. The comment at the
        /// caret is found first. If it has a start marker, the caret moves to that marker in the
        /// body text, because the box that held the caret is now hidden.
        /// </summary>
        private void Reset()
        {
            XmlNode selectedCommentsElement = GetCommentElementBySelection(true, false);          
            _browser.AddStyle(Const.IDs.CommentStyleSheet, GetCSS(false));
            _browser.AddStyle(Const.IDs.SelectedCommentStyleSheet, "");
            _behavior.IsActive = false;
            _behavior.Reset();
            ResetSelectedComment();
            if (selectedCommentsElement != null)
            {
                XmlNode startMarker, endMarker;
                GetMarkerElementsByComment(selectedCommentsElement, out startMarker, out endMarker);
                if (startMarker != null)
                {
                    SelectRangeAndFocus(_editor.CreateRange(startMarker));
                }
            }
        }

        /// <summary>
        /// Clears every selected and hovered element reference and its id, and removes both
        /// highlight segments.
        /// </summary>
        internal void ResetSelectedComment()
        {
            _sourceComment = null;
            _hoverComment = null;
            _selectedComment = null;
            _activeComment = null;
            _activeHoverComment = null;
            _selectedCommentID = null;
            _hoverCommentID = null;
            UpdateHighlightSegment(null, ref _selectionSegment, sColorActive);
            UpdateHighlightSegment(null, ref _activeHoverSegment, sColorActiveHover);
        }

        private void UpdateActiveStyle()
        {
            UpdateActiveStyle(false);
        }

        /// <summary>
        /// Compares the requested selection and hover with what was last drawn. On any change, or
        /// when forced, it rewrites the selected-comment stylesheet. Segments are redrawn only for
        /// the part that changed, and the drawn state is recorded last.
        /// </summary>
        private void UpdateActiveStyle(bool forceUpdate)
        {
            bool hasNewActiveComment = _activeComment != _selectedComment;
            bool hasNewActiveHoverComment = _activeHoverComment != _hoverComment;

            if (forceUpdate || hasNewActiveComment || hasNewActiveHoverComment)
            {
                _browser.AddStyle(Const.IDs.SelectedCommentStyleSheet, GetSelectedCommentCSS());

                if (hasNewActiveComment)
                {
                    UpdateHighlightSegment(_selectedComment, ref _selectionSegment, sColorActive);
                    // A new selection also drops the hover segment; the hover branch below redraws
                    // it only if the hover changed too.
                    if (_activeHoverSegment != null)
                    {
                        UpdateHighlightSegment(null, ref _activeHoverSegment, sColorActiveHover);
                    }
                }
                if (hasNewActiveHoverComment)
                {
                    // No hover segment is drawn for the comment that is already selected, so the
                    // two colors never cover the same text.
                    UpdateHighlightSegment(_hoverComment != _selectedComment ? _hoverComment : null, ref _activeHoverSegment, sColorActiveHover);
                }
                if (hasNewActiveComment)
                {
                    _activeComment = _selectedComment;
                }
                if (hasNewActiveHoverComment)
                {
                    _activeHoverComment = _hoverComment;
                }
            }
        }

        /// <summary>
        /// Replaces a highlight segment. Any existing segment is removed and released. When the
        /// comment has a start marker, a new segment runs from just before the start marker to just
        /// after the end marker, or to just after the start marker when there is no end marker.
        /// </summary>
        private void UpdateHighlightSegment(IHTMLElement comment, ref IHighlightSegment segment, string backColor)
        {
            IHighlightRenderingServices _highlightRenderingServices = _browser.Document as IHighlightRenderingServices;
            if (segment != null)
            {
                _highlightRenderingServices.RemoveSegment(segment);
                Common.ReleaseComObject(segment);
                segment = null;
            }

            if (comment != null)
            {
                IHTMLElement startMarker = null;
                IHTMLElement endMarker = null;
                GetMarkerElementsByComment(comment, out startMarker, out endMarker);
                if (startMarker != null)
                {
                    IMarkupServices markupServices = _browser.Document as IMarkupServices;
                    IMarkupPointer startPointer;
                    markupServices.CreateMarkupPointer(out startPointer);
                    IMarkupPointer endPointer;
                    markupServices.CreateMarkupPointer(out endPointer);
                    if (startPointer != null && endPointer != null)
                    {
                        startPointer.MoveAdjacentToElement(startMarker, (int)_ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin);
                        endPointer.MoveAdjacentToElement(endMarker != null ? endMarker : startMarker, (int)_ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);
                        IDisplayServices displayServices = _browser.Document as IDisplayServices;
                        IDisplayPointer startDispPointer;
                        displayServices.CreateDisplayPointer(out startDispPointer);
                        IDisplayPointer endDispPointer;
                        displayServices.CreateDisplayPointer(out endDispPointer);
                        if (startDispPointer != null && endDispPointer != null)
                        {
                            startDispPointer.MoveToMarkupPointer(startPointer, null);
                            endDispPointer.MoveToMarkupPointer(endPointer, null);
                            IHTMLDocument4 htmlDocument4 = _browser.Document as IHTMLDocument4;
                            IHTMLRenderStyle renderStyle = htmlDocument4.createRenderStyle(IntPtr.Zero);
                            if (renderStyle != null)
                            {
                                renderStyle.defaultTextSelection = "false";
                                renderStyle.textBackgroundColor = backColor;
                                renderStyle.textColor = "transparent";
                                renderStyle.renderingPriority = 1;
                                try
                                {
                                    bool positioned1 = false;
                                    bool positioned2 = false;
                                    startDispPointer.IsPositioned(out positioned1);
                                    endDispPointer.IsPositioned(out positioned2);
                                    // AddSegment errors are swallowed and leave segment null, so
                                    // the next call has nothing to remove.
                                    _highlightRenderingServices.AddSegment(startDispPointer, endDispPointer, renderStyle, out segment);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// XML-side counterpart of the browser overload: a comment id with suffix 7 gives the start
        /// and end marker ids with suffix 7. endMarker stays null for comments added at a collapsed
        /// caret, which have no end marker.
        /// </summary>
        private void GetMarkerElementsByComment(XmlNode comment, out XmlNode startMarker, out XmlNode endMarker)
        {
            startMarker = null;
            endMarker = null;
            if (comment == null)
            {
                return;
            }
            string commentID = (comment is XmlElement) ? (comment as XmlElement).GetAttribute("id") : "";
            if (commentID.StartsWith(Const.IDs.CommentID) && commentID.Length > Const.IDs.CommentID.Length)
            {
                string startMarkerID = Const.IDs.CommentMarkerPrefix + commentID.Substring(Const.IDs.CommentID.Length);
                string endMarkerID = Const.IDs.CommentMarkerEndPrefix + commentID.Substring(Const.IDs.CommentID.Length);
                startMarker = Common.GetXmlElementById(_editor.Document, startMarkerID);
                endMarker = Common.GetXmlElementById(_editor.Document, endMarkerID);
            }
        }

        /// <summary>
        /// Builds the layout stylesheet. With comments, the body gets a right gutter and the
        /// container sits in it, 140pt wide and 10pt from the right edge. Without comments, the
        /// container is hidden and moved off the page. Box and reply styles follow, then one top
        /// rule per start marker.
        /// </summary>
        private string GetCSS(bool hasComments)
        {
            StringBuilder sb = new StringBuilder();

            if (hasComments)
            {
                sb.Append("body {margin-right: 160pt; border-right: dashed thin black;}\n");
                sb.Append(string.Format(".{0} {{position:absolute;top:0pt;right:10pt;float:right;width:140pt;height:100%;background-color:white;}}\n",
                    Const.IDs.CommentContainerStyle));
                sb.Append(string.Format(sCSSCommentMarker, Const.IDs.CommentMarkerStyle));                
            }
            else
            {
                sb.Append(string.Format(".{0} {{ position:absolute;display:none;top:-1000pt;right:10pt;float:right;width:140pt;height:100%;background-color:white;}}\n",
                    Const.IDs.CommentContainerStyle));             
            }

            // Top padding follows the editor font: a Font.Height of 13 gives padding-top:15pt.
            sb.Append(string.Format(".{0} {{position:absolute;width:140pt;background-color:white;border:1px solid white;margin:0pt;padding:2pt;padding-top:{1}pt}}\n",
                Const.IDs.CommentStyle, _editor.Font.Height + 2));
            sb.Append(string.Format(".{0} {{width:130pt;float:right;padding:2pt;margin:0pt;margin-top:5pt;padding-top:{1}pt}}\n",
                Const.IDs.CommentReplyStyle, _editor.Font.Height + 2));
            sb.Append(string.Format(".{0} p, .{1} p {{margin:0pt;margin-bottom:2pt;padding:0pt;}}\n", Const.IDs.CommentStyle, Const.IDs.CommentReplyStyle));
             
            if (hasComments)
            {
                // top carries the bottom of the previous box into the next rule, so boxes are
                // stacked in the document order of their start markers.
                int top = 0;
                foreach (XmlElement startMarker in GetAllCommentStartMarkers())
                {
                    sb.Append(GetCommentPositionCSSById(startMarker, ref top));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Border and background rules for the selected box and, if it is a different one, the
        /// hovered box; empty when neither is set.
        /// </summary>
        private string GetSelectedCommentCSS()
        {
            StringBuilder sb = new StringBuilder();
            if (!String.IsNullOrEmpty(_selectedCommentID))
            {
                sb.Append(string.Format(sCSSSelectedComment, _selectedCommentID));
            }
            if (!String.IsNullOrEmpty(_hoverCommentID) && _selectedCommentID != _hoverCommentID)
            {
                sb.Append(string.Format(sCSSSelectedComment, _hoverCommentID));
            }
            return sb.ToString();
        }

        #region comment operations

        /// <summary>
        /// Returns the container found by its fixed id, or null. With forceCreation, a missing
        /// container is created and prepended to the body, so it precedes all body content in
        /// document order.
        /// </summary>
        private XmlElement GetCommentContainerElement(bool forceCreation)
        {
            XmlElement commentContainer = Common.GetXmlElementById(_editor.Document, Const.IDs.CommentContainerID);
            if (commentContainer == null)
            {
                if (forceCreation)
                {
                    XmlElement body = XmlNodeHelper.GetBodyElement(_editor.Document);
                    // create comment container
                    commentContainer =  _editor.Document.CreateElement(Const.CustomTags.CommentContainer);
                    XmlNodeHelper.SetAttribute(commentContainer, "id", Const.IDs.CommentContainerID);
                    XmlNodeHelper.SetAttribute(commentContainer, "class", Const.IDs.CommentContainerStyle);

                    body.PrependChild(commentContainer);
                }
            }
            return commentContainer;
        }

        /// <summary>
        /// Shared insert path. A top-level comment is appended to the container and marks the last
        /// range of the selection; a reply is appended to replyElement. The new element is then
        /// selected and highlighted.
        /// </summary>
        private XmlElement AddCore(C1TextRange insertionPoint, string innerXml, XmlElement replyElement)
        {
            // Only the last range of a multi-range selection is marked, and the selection must
            // hold at least one range.
            Range lastInsertRange = insertionPoint[insertionPoint.Count - 1];
            bool isCollapsedInsertionPoint = insertionPoint.IsEmpty;
            // Same rule as Delete: the transaction is opened and committed here only when none is
            // already open.
            bool hasOpenTransaction = _editor.HasOpenTransaction();
            XmlElement comment = null;
            bool isReply = replyElement != null;
            try
            {
                if (!hasOpenTransaction)
                {
                    _editor.BeginTransaction(isReply ? C1.Win.NormeRel.Strings.Transactions.ReplyComment : C1.Win.NormeRel.Strings.Transactions.AddComment);
                }

                XmlElement commentContainer = isReply ? replyElement : GetCommentContainerElement(true);
                if (commentContainer == null)
                {
                    return null;
                }
                if (!isReply)
                {
                    comment = _editor.Document.CreateElement(Const.CustomTags.Comment);
                    // The ID is built from _id, which is advanced once the markers are
                    // inserted, so each new comment gets its own ID.
                    XmlNodeHelper.SetAttribute(comment, "id", Const.IDs.CommentID + _id.ToString());
                    XmlNodeHelper.SetAttribute(comment, "class", isReply ? Const.IDs.CommentReplyStyle : Const.IDs.CommentStyle);
                    // set title with author name and timestamp
                    XmlNodeHelper.SetAttribute(comment, "title", Author + CreateTimestamp());
                    commentContainer.AppendChild(comment);

                    // For a non-empty selection, the end marker goes in at the range end before
                    // the start marker goes in at the range start. Both use the current _id
                    // suffix, the same one as the comment id; an empty selection gets the start
                    // marker alone.
                    if (!isCollapsedInsertionPoint)
                    {
                        // insert end marker
                        InsertCommentMarker(lastInsertRange.EndPosition, Const.IDs.CommentMarkerEndPrefix + _id.ToString(), false);
                    }
                    InsertCommentMarker(lastInsertRange.StartPosition, Const.IDs.CommentMarkerPrefix + _id.ToString(), true);
                    _id++;
                }
                else
                {
                    comment = _editor.Document.CreateElement(Const.CustomTags.Comment);
                    XmlNodeHelper.SetAttribute(comment, "class", isReply ? Const.IDs.CommentReplyStyle : Const.IDs.CommentStyle);
                    // set title with author name and timestamp
                    XmlNodeHelper.SetAttribute(comment, "title", Author + CreateTimestamp());
                    commentContainer.AppendChild(comment);
                }
                // A null or empty innerXml leaves the new element without content.
                if (!string.IsNullOrEmpty(innerXml))
                {
                    comment.InnerXml = innerXml;
                }

                if (!hasOpenTransaction)
                {
                    _editor.CommitTransaction();
                }
                // Selecting the new element after the commit places the caret in its box.
                // UpdateSelectedComments then highlights the top-level comment, which for a reply
                // is its parent.
                _editor.CreateRange(comment).Select();
                UpdateSelectedComments(comment, isReply);
            }
            catch
            {
                if (!hasOpenTransaction)
                {
                    _editor.RollbackTransaction();
                }
                throw;
            }

            return comment;
        }

        /// <summary>
        /// Finds the move target starting from the comment at the caret, whether a box, a reply or
        /// marked text. Forward search walks onward from it until the next comment or reply.
        /// Backward search looks at the previous sibling: a top-level comment there leads to its
        /// last direct reply if it has one, and any other node is searched backward from its last
        /// child within the current element's parent. When nothing is found, an end of the
        /// container is used, so navigation wraps around. Returns false when the target is the
        /// starting comment.
        /// </summary>
        private bool GetCanMove(bool next, out XmlNode nextCommentElement)
        {
            nextCommentElement = null;
            if (_editor.Mode != C1DesignMode.Design || !EnabledAndHasComments)
            {
                return false;
            }
            XmlElement comment = GetCommentElementBySelection(true, true);
            if (comment == null)
            {
                return false;
            }
            if (next)
            {
                nextCommentElement = comment;
                do
                {
                    // scroll to next comment or reply comment
                    nextCommentElement = XmlNodeHelper.GetNextXmlNode(nextCommentElement, null, true);
                    if (nextCommentElement == null)
                    {
                        break;
                    }
                }
                while (!IsCommentOrReplyCommentElement(nextCommentElement, true));

            }
            else
            {
                XmlNode containingBlock = comment.ParentNode;
                nextCommentElement = comment.PreviousSibling;
                if (!IsCommentOrReplyCommentElement(nextCommentElement, true))
                {
                    if (nextCommentElement != null)
                    {
                        nextCommentElement = nextCommentElement.LastChild;
                    }
                    while (nextCommentElement != null && !IsCommentOrReplyCommentElement(nextCommentElement, true))
                    {
                        nextCommentElement = XmlNodeHelper.GetPreviousXmlNode(nextCommentElement, containingBlock, true);
                    }
                }
                else
                {
                    if (IsCommentOrReplyCommentElement(nextCommentElement, false))
                    {
                        XmlNode lastReply = GetReplyOrCommentContainerRecursive(nextCommentElement);
                        if (lastReply != null)
                        {
                            nextCommentElement = lastReply;
                        }
                    }
                }
            }
            if (nextCommentElement == null)
            {
                nextCommentElement = GetCommentElementsForReply(next);
            }
            return nextCommentElement != null && nextCommentElement != comment;
        }

        /// <summary>
        /// Puts the caret at the start of the comment element and highlights it; for a reply, its
        /// parent box is highlighted.
        /// </summary>
        private void MoveToCommentElement(XmlNode comment)
        {
            SelectRangeAndFocus(_editor.CreateRange(comment));
            UpdateSelectedComments(comment, IsReplyComment(comment));
        }

        /// <summary>
        /// XML-side class check by node name and class attribute; replies count only when orReply
        /// is true, and null is false.
        /// </summary>
        private bool IsCommentOrReplyCommentElement(XmlNode node, bool orReply)
        {
            if (node == null)
            {
                return false;
            }

            if (node.Name == Const.CustomTags.Comment)
            {
                string classString = XmlNodeHelper.GetXmlAttribute(node, "class");
                return (classString == Const.IDs.CommentStyle || (orReply && classString == Const.IDs.CommentReplyStyle));
            }
            return false;
        }

        private XmlNode GetFirstCommentInContainer()
        {
            XmlNode firstNode = null;
            XmlNode container = GetCommentContainerElement(false);
            if (container != null)
            {
                firstNode = container;
                do
                {
                    // scroll to next comment, can be reply comment
                    firstNode = XmlNodeHelper.GetNextXmlNode(firstNode, null, true);
                }
                while (firstNode != null && IsCommentOrReplyCommentElement(firstNode, true));
            }
            return firstNode;
        }

        /// <summary>
        /// Picks the wrap-around target: the container's first child when moving forward, its last
        /// child when moving back. It then descends through last children while the checked child
        /// is a comment or reply, so a backward wrap reaches the last reply of the last comment.
        /// The container must exist, which GetCanMove ensures through EnabledAndHasComments.
        /// </summary>
        private XmlNode GetCommentElementsForReply(bool next)
        {
            XmlNode container = GetCommentContainerElement(false);
            XmlNode first = next ? container.FirstChild : container.LastChild;
            while (first != null && IsCommentOrReplyCommentElement(next ? first.FirstChild : first.LastChild, true))
            {
                first = first.LastChild;
            }
            return first;
        }

        /// <summary>
        /// Returns the last direct child that is itself a comment or reply, or null when there is
        /// none.
        /// </summary>
        private XmlNode GetReplyOrCommentContainerRecursive(XmlNode parentReplyComment)
        {
            XmlNode replyComment = parentReplyComment.LastChild;
            while (replyComment != null && !IsCommentOrReplyCommentElement(replyComment, true))
            {
                replyComment = replyComment.PreviousSibling;
            }
            return replyComment;
        }

        #endregion

        /// <summary>
        /// Highlights the top-level comment of newSelection, which for a reply is its parent node.
        /// The browser element with that id becomes _selectedComment, the previous one is released,
        /// and its height is stored for change detection. newSelection's own browser element
        /// becomes _sourceComment. Elements missing from the browser leave the previous values in
        /// place.
        /// </summary>
        private void UpdateSelectedComments(XmlNode newSelection, bool byReplyComment)
        {
            IHTMLDocument2 htmlDocument = _browser.Document;
            XmlNode parentComment = byReplyComment ? newSelection.ParentNode : newSelection;
            string parentCommentId;
            string childCommentId;
            IHTMLElement selectedComment;
            IHTMLElement sourceComment;
            if (parentComment != null)
            {
                parentCommentId = XmlNodeHelper.GetXmlAttribute(parentComment, "id");
                selectedComment = Common.GetHTMLElementByID(htmlDocument, parentCommentId);
                // highlight comment
                if (selectedComment != null)
                {
                    if (_selectedComment != null)
                    {
                        Common.ReleaseComObject(_selectedComment);
                    }
                    _selectedComment = selectedComment;
                    _selectedCommentID = _selectedComment.id;
                    _selectedCommentHeight = GetCommentHeight(_selectedCommentID);
                    _behavior.SelectedComment = _selectedComment;
                }
            }
            childCommentId = XmlNodeHelper.GetXmlAttribute(newSelection, "id");
            sourceComment = Common.GetHTMLElementByID(htmlDocument, childCommentId);
            if (sourceComment != null)
            {
                if (_sourceComment != null && _sourceComment != _selectedComment)
                {
                    Common.ReleaseComObject(_sourceComment);
                }
                _sourceComment = sourceComment;
            }

            UpdateActiveStyle();
        }

        /// <summary>
        /// Collapsing the first range to its start before selecting leaves a caret at the beginning
        /// of the range rather than selecting it.
        /// </summary>
        private void SelectRangeAndFocus(C1TextRange textRange)
        {
            textRange[0].Collapse(true);
            textRange.Normalize();
            textRange.Select();
        }

        /// <summary>
        /// Inserts a marker element at position. Inside a hyperlink, the range first moves to the
        /// whole link and collapses to its start for a start marker or to its end for an end
        /// marker, so the marker lands outside the link.
        /// </summary>
        private void InsertCommentMarker(C1TextPointer position, string markerID, bool startMarker)
        {
            C1TextRange range = _editor.CreateRange(position, position);
            XmlNode hyperlink = XmlNodeHelper.GetParentWithName(range.Node, new List<string>(new string[]{"a"}));
            if (hyperlink != null)
            {
                // select the hyperlink to insert the comment before or after it
                range.MoveTo(hyperlink);
                if (startMarker)
                {
                    range[0].Collapse(true);
                }
                else
                {
                    range[0].Collapse(false);
                }
            }
            // Created in the root element's namespace, which the marker queries bind to the xhtml
            // prefix, so those queries find the new marker.
            XmlElement commentMarker = _editor.Document.CreateElement(Const.CustomTags.CommentMarker, _editor.Document.DocumentElement.NamespaceURI);
            commentMarker.SetAttribute("id", markerID);
            commentMarker.SetAttribute("class", Const.IDs.CommentMarkerStyle);
            range[0].InsertXmlElement(commentMarker);
        }

        private XmlNodeList GetAllCommentStartMarkers()
        {
            return GetAllMarkersByNameCore(sXPathAllCommentStartMarkers);
        }

        private XmlNodeList GetAllCommentEndMarkers()
        {
            return GetAllMarkersByNameCore(sXPathAllCommentEndMarkers);
        }

        private XmlNodeList GetAllMarkersByNameCore(string xpath)
        {
            XmlDocument xmlDoc = _editor.Document;
            XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
            ns.AddNamespace("xhtml", xmlDoc.DocumentElement.NamespaceURI);
            return xmlDoc.DocumentElement.SelectNodes(xpath, ns);
        }

        /// <summary>
        /// Takes a start marker, not a comment: the start prefix is swapped for the end prefix, and
        /// the end marker with the same suffix is returned, or null.
        /// </summary>
        private XmlNode GetCommentEndMarkerByComment(XmlNode comment)
        {
            return GetCommentMarkerByComment(comment, Const.IDs.CommentMarkerPrefix, Const.IDs.CommentMarkerEndPrefix);
        }

        /// <summary>
        /// Maps a start marker to the comment element with the same suffix.
        /// </summary>
        private XmlNode GetCommentByCommentMarker(XmlNode startMarker)
        {
            return GetCommentMarkerByComment(startMarker, Const.IDs.CommentMarkerPrefix, Const.IDs.CommentID);
        }

        /// <summary>
        /// Replaces oldPrefix with newPrefix in the node's id and looks the result up by id.
        /// Returns null when the id does not begin with oldPrefix or consists of the prefix alone.
        /// </summary>
        private XmlNode GetCommentMarkerByComment(XmlNode startMarkerOrComment, string oldPrefix, string newPrefix)
        {  
            string startMarkerOrCommentID = XmlNodeHelper.GetXmlAttribute(startMarkerOrComment, "id");
            if (startMarkerOrCommentID.StartsWith(oldPrefix) && startMarkerOrCommentID.Length > oldPrefix.Length)
            {
                string commentMarkerID = newPrefix + startMarkerOrCommentID.Substring(oldPrefix.Length);   
                return Common.GetXmlElementById(_editor.Document, commentMarkerID);
            }
            return null;
        }

        /// <summary>
        /// Builds the top rule for one start marker's comment and advances top. The box goes 5
        /// pixels below the marker's upper edge, but never above top, and top then moves to its
        /// bottom plus 2. With a marker at 100 and a 40-pixel box, y is 105 and top becomes 147; a
        /// next marker at 120 would give 125, which is raised to 147. Ids that are not start marker
        /// ids add nothing.
        /// </summary>
        private string GetCommentPositionCSSById(XmlElement commentMarker, ref int top)
        {
            string commentMarkerID = commentMarker.GetAttribute("id");
            if (commentMarkerID.StartsWith(Const.IDs.CommentMarkerPrefix) && commentMarkerID.Length > Const.IDs.CommentMarkerPrefix.Length)
            {
                commentMarkerID = Const.IDs.CommentID + commentMarkerID.Substring(Const.IDs.CommentMarkerPrefix.Length);
                int y = GetMarkerPosition(commentMarker) + 5;
                if (y < top)
                {
                    y = top;
                }
                // leave some space to the next comment
                top = y + GetCommentHeight(commentMarkerID) + 2;
                return string.Format(sCSSCommentPosition, commentMarkerID, y);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Upper Y of the marker's line as rendered in the browser, or 0 when the marker has no
        /// browser element.
        /// </summary>
        private int GetMarkerPosition(XmlNode marker)
        {
            Point upperLeft, lowerRight;
            GetCommentMarkerPosition(marker, out upperLeft, out lowerRight);
            return upperLeft.Y;
        }

        private void GetCommentMarkerPosition(XmlNode marker, out Point upperLeft, out Point lowerRight)
        {
            upperLeft = new Point();
            lowerRight = new Point();
            XmlElement commentMarkerElement = marker as XmlElement;
            if (commentMarkerElement != null)
            {
                IHTMLElement element = Common.GetHTMLElementByID(_browser.Document, commentMarkerElement.GetAttribute("id"));
                if (element != null)
                {
                    GetElementPosition(element, out upperLeft, out lowerRight);
                    Common.ReleaseComObject(element);
                }
            }
        }

        /// <summary>
        /// Rendered offsetHeight of the browser element with this id, or 0 when no such element
        /// exists.
        /// </summary>
        private int GetCommentHeight(string id)
        {
            int height = 0;
            IHTMLDocument2 htmlDocument = _browser.Document;
            IHTMLElement commentHeighligt = Common.GetHTMLElementByID(htmlDocument, id);
            if (commentHeighligt != null)
            {
                height = commentHeighligt.offsetHeight;
                Common.ReleaseComObject(commentHeighligt);
            }
            return height;
        }

        /// <summary>
        /// Looks only at the class attribute; the node's tag is not examined.
        /// </summary>
        private bool IsReplyComment(XmlNode node)
        {
            string cssClass = XmlNodeHelper.GetXmlAttribute(node, "class");
            return (cssClass == Const.IDs.CommentReplyStyle);
        }

        /// <summary>
        /// The browser's tagName is lower-cased before being compared with the custom tag constant.
        /// </summary>
        private bool IsCommentContainer(IHTMLElement htmlElement)
        {
            string name = (htmlElement != null) ? htmlElement.tagName.ToLowerInvariant() : String.Empty;
            string className = (htmlElement != null) ? htmlElement.className : String.Empty;
            return (name == Const.CustomTags.CommentContainer) && className == Const.IDs.CommentContainerStyle;
        }

        private bool IsCommentMarker(IHTMLElement htmlElement)
        {
            string name = (htmlElement != null) ? htmlElement.tagName.ToLowerInvariant() : String.Empty;
            string id = (htmlElement != null) ? htmlElement.id : String.Empty;
            return (name == Const.CustomTags.CommentMarker) && (id.StartsWith(Const.IDs.CommentMarkerPrefix) || id.StartsWith(Const.IDs.CommentMarkerEndPrefix));
        }

        /// <summary>
        /// Resolves the comment at the start of the selection. The start node's ancestors, in
        /// reversed GetParents order, are scanned for a comment element with the top-level class,
        /// or the reply class when orReplyComment is set. Failing that, searchMarkerElement falls
        /// back to the comment whose marked text contains the position. Returns null when there is
        /// no positioned selection.
        /// </summary>
        private XmlElement GetCommentElementBySelection(bool orReplyComment, bool searchMarkerElement)
        {
            C1TextRange selection = _editor.Selection;
            if (selection == null)
            {
                return null;
            }

            C1TextPointer insertionPoint = selection.Start;
            if (insertionPoint == null || !insertionPoint.IsPositioned)
            {
                return null;
            }

            XmlNode startNode = insertionPoint.Node;
            if (startNode == null)
            {
                return null;
            }

            List<XmlNode> parents = new List<XmlNode>(XmlNodeHelper.GetParents(startNode));
            parents.Reverse();
            foreach (XmlNode parentNode in parents)
            {
                if (parentNode.Name == Const.CustomTags.Comment)
                {
                    string classAttribute = XmlNodeHelper.GetXmlAttribute(parentNode, "class");
                    if (classAttribute == Const.IDs.CommentStyle || (orReplyComment && classAttribute == Const.IDs.CommentReplyStyle))
                    {
                        return parentNode as XmlElement;
                    }
                }
            }

            if (searchMarkerElement)
            {
                return GetCommentByMarkerElements(insertionPoint);
            }

            return null;
        }

        private XmlElement GetCurrentCommentElement()
        {
            C1TextRange selection = _editor.Selection;
            if (selection == null)
            {
                return null;
            }

            C1TextPointer insertionPoint = selection.Start;
            if (insertionPoint == null || !insertionPoint.IsPositioned)
            {
                return null;
            }
            return GetCommentByMarkerElements(insertionPoint);        	
        }

        /// <summary>
        /// Scans start markers in document order and stops at the first one that begins after the
        /// position. Each earlier marker whose end marker ends at or after the position replaces
        /// the result, so the last-starting enclosing comment wins. With comment 1 over offsets 10
        /// to 50 and comment 2 over 20 to 30, a position at 25 gives comment 2 and one at 40 gives
        /// comment 1. Comments without an end marker are never found here.
        /// </summary>
        private XmlElement GetCommentByMarkerElements(C1TextPointer insertionPoint)
        {
            // check if we are in a comment area
            // get all markers
            XmlNode foundComment = null;
            foreach (XmlNode startMarker in GetAllCommentStartMarkers())
            {
                C1TextRange rangeAfterStartMarker = _editor.CreateRange(startMarker);
                if (rangeAfterStartMarker.Start > insertionPoint)
                {
                    break;
                }
                XmlNode endMarker = GetCommentEndMarkerByComment(startMarker);
                if (endMarker != null)
                {
                    C1TextRange rangeBeforeEndMarker = _editor.CreateRange(endMarker);
                    if (rangeBeforeEndMarker.End >= insertionPoint)
                    {
                        foundComment = GetCommentByCommentMarker(startMarker);
                    }
                }
            }
            if (foundComment != null)
            {
                return (XmlElement)foundComment;
            }
            return null;
        }

        /// <summary>
        /// Walks up parentElement to the nearest top-level box, or reply when includeReply is set,
        /// and returns it, or null on reaching body. Intermediate wrappers are released but the
        /// caller's element is not. The element must not be null and must lie below body.
        /// </summary>
        internal IHTMLElement GetCommentElement(IHTMLElement element,bool includeReply)
        {
            IHTMLElement currentElement = element;
            while (!IsCommentElement(currentElement, includeReply) && currentElement.tagName.ToLowerInvariant() != "body")
            {
                IHTMLElement newElement = currentElement.parentElement;
                if (currentElement != element)
                {
                    Common.ReleaseComObject(currentElement);
                }
                currentElement = newElement;
            } 

            if (currentElement.tagName.ToLowerInvariant() == "body")
            {
                Common.ReleaseComObject(currentElement);
                return null;
            }
            return currentElement;
        }

        private IHTMLElement GetCommentChildElement(IHTMLElement searchParent)
        {
            IHTMLElementCollection all = searchParent.all as IHTMLElementCollection;
            foreach (IHTMLElement child in all)
            {
                if (IsCommentElement(child, false))
                {
                    return child;
                }
                else
                {
                    Common.ReleaseComObject(child);
                }
            }
            return null;
        }

        /// <summary>
        /// Hit-tests the event's client point into the document, turns the resulting display
        /// position into an editor text pointer, and returns the comment whose marked text contains
        /// it, or null. This is how a click or hover on body text finds a comment when no box is
        /// under the pointer.
        /// </summary>
        private XmlNode GetCommentByMouseEvent(IHTMLEventObj eventObj)
        {
            XmlNode comment = null;
            IDisplayServices displayServices = _browser.Document as IDisplayServices;
            IDisplayPointer displayPointer;
            displayServices.CreateDisplayPointer(out displayPointer);
            if (displayPointer != null)
            {
                tagPOINT point = new tagPOINT();
                point.X = eventObj.ClientX;
                point.Y = eventObj.ClientY;
                uint hitTest = 0;
                displayPointer.MoveToPoint(point, (int)_COORD_SYSTEM.COORD_SYSTEM_GLOBAL, eventObj.SrcElement, 0, out hitTest);

                IMarkupServices markupServices = _browser.Document as IMarkupServices;
                IMarkupPointer markupPointer;
                markupServices.CreateMarkupPointer(out markupPointer);
                if (markupPointer != null)
                {
                    displayPointer.PositionMarkupPointer(markupPointer);
                    C1TextPointer position = C1TextPointer.GetXmlMarkupPointer(_editor, markupPointer, _editor.Document);
                    if (position != null && position.IsPositioned)
                    {
                        comment = GetCommentByMarkerElements(position);
                    }
                    Common.ReleaseComObject(markupPointer);
                }
                Common.ReleaseComObject(displayPointer);
            }
            return comment;
        }

        /// <summary>
        /// Executes the cursor-override command only on an actual change of value.
        /// </summary>
        private bool IsCursorOverride
        {
            get
            {
                return _cursorOverride;
            }
            set
            {
                if (_cursorOverride != value)
                {
                    _cursorOverride = value;
                    IHTMLDocument2 htmlDocument = _browser.Document;
                    Common.ExecuteCommand(htmlDocument, MSHTML_COMMAND_IDS.IDM_OVERRIDE_CURSOR, _cursorOverride);
                }
            }
        }

        /// <summary>
        /// Treats the Y position of the last start marker as a layout version, so the layout is
        /// stale when that marker has moved since the previous call. Otherwise a change in the
        /// selected box's height counts too. The stored version is updated on every call, so each
        /// move is reported once.
        /// </summary>
        private bool DetectMarkerPositionChange()
        {
            bool hasChanged;
            int markerVersion = -1;
            XmlNodeList startMarkers = GetAllCommentStartMarkers();
            if (startMarkers.Count > 0)
            {
                markerVersion = GetMarkerPosition(startMarkers[startMarkers.Count - 1]);
            }
            else
            {
                markerVersion = -1;
            }
            hasChanged = markerVersion != _markerPositionsVersion;
            _markerPositionsVersion = markerVersion;

            if (!hasChanged && !String.IsNullOrEmpty(_selectedCommentID))
            {
                int selectedCommentHeight = GetCommentHeight(_selectedCommentID);
                hasChanged = selectedCommentHeight != _selectedCommentHeight;
            }

            return hasChanged;
        }

        /// <summary>
        /// Places the reply rectangle at the origin, compares it with the event's OffsetX and
        /// OffsetY, and excludes the bounds. For a box 200 wide, the hit area is X from 183 to 197
        /// and Y from 3 to 17 in whole pixels.
        /// </summary>
        private bool EventObjIntersectsReplyButton(IHTMLElement element, IHTMLEventObj eventObj)
        {
            Rectangle rect = GetReplyRect(element, new Point());

            return rect.X < eventObj.OffsetX && rect.Y < eventObj.OffsetY
                && rect.X + rect.Width > eventObj.OffsetX && rect.Y + rect.Height > eventObj.OffsetY;
        }

        private Point GetScreenPoint(IHTMLElement element, IHTMLEventObj eventObj)
        {
            tagPOINT point;
            point.X = eventObj.ScreenX;
            point.Y = eventObj.ScreenY;
            IDisplayServices displayServices = _browser.Document as IDisplayServices;
            displayServices.TransformPoint(out point, (int)_COORD_SYSTEM.COORD_SYSTEM_GLOBAL,
                (int)_COORD_SYSTEM.COORD_SYSTEM_CONTAINER, element);
            Point p = new Point();
            p.X = point.X;
            p.Y = point.Y;
            return p;
        }

        /// <summary>
        /// Uses UTC time without zero padding, so 9:05:03 is written as 9.5.3.
        /// </summary>
        private string CreateTimestamp()
        {
            DateTime date = DateTime.Now.ToUniversalTime();
            return String.Format(TIMESTAMP_FORMAT, date.Month, date.Day, date.Year, date.Hour, date.Minute, date.Second);
        }

        /// <summary>
        /// Makes the comment with hoverNode's id the hover comment, releasing the previous
        /// reference and redrawing. Ignored when the id is empty, equals the selected id, or has no
        /// browser element.
        /// </summary>
        private void UpdateHoverComment(XmlNode hoverNode)
        {
            string hoverId = XmlNodeHelper.GetXmlAttribute(hoverNode, "id");
            if (!String.IsNullOrEmpty(hoverId) && hoverId != _selectedCommentID)
            {
                IHTMLDocument2 htmlDocument = _browser.Document;
                IHTMLElement hoverComment = Common.GetHTMLElementByID(htmlDocument, hoverId);
                if (hoverComment != null)
                {
                    if (_hoverComment != null)
                    {
                        Common.ReleaseComObject(_hoverComment);
                    }
                    _hoverComment = hoverComment;
                    _hoverCommentID = hoverId;
                    _behavior.HoverComment = _hoverComment;
                    UpdateActiveStyle();
                }
            }
        }

        /// <summary>
        /// Runs for each loaded document. It attaches the comment behavior to the body and keeps
        /// the returned cookie in the behavior. It registers this object as an edit designer so
        /// PreHandleEvent receives mouse events, and turns off the browser's edit-focus decoration.
        /// </summary>
        private void OnDocumentLoaded(object sender, EventArgs e)
        {
            IHTMLElement2 bodyElement = _browser.Document.body as IHTMLElement2;
            if (bodyElement != null)
            {
                object o = _behavior;
                _behavior.Cookie = bodyElement.addBehavior("CommentHandler", ref o);
            }            
            IHTMLDocument2 doc = _browser.Document;
            Common.RegisterDesigner(doc, this);
            Common.ExecuteCommand(doc, MSHTML_COMMAND_IDS.IDM_DISABLE_EDITFOCUS_UI, true);
        }

        #endregion

        #region browser events

        /// <summary>
        /// A resize triggers a restyle only when the last marker moved or the selected box changed
        /// height.
        /// </summary>
        private void OnBrowserSizeChanged(object sender, EventArgs e)
        {
            Refresh(true);
        }

        /// <summary>
        /// While the caret is inside a box, the refresh runs at once, so the boxes follow the text
        /// being typed; edits elsewhere are batched through the 200 ms timer.
        /// </summary>
        private void OnEditorDocumentChanged(object sender, EventArgs e)
        {
            Refresh(false, !IsSelectionInsideComment);
        }

        /// <summary>
        /// Stops the timer first so each scheduling fires once, then refreshes immediately with the
        /// stored flag.
        /// </summary>
        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            _refreshTimer.Enabled = false;
            Refresh((bool)_refreshTimer.Tag, false);
        }

        /// <summary>
        /// Applies the hover comment recorded by the last mouse move over marked text, one second
        /// after that move.
        /// </summary>
        private void OnDeleteTimerTick(object sender, EventArgs e)
        {
            _deleteTimer.Stop();
            XmlNode comment = (XmlNode)_deleteTimer.Tag;
            if (comment != null)
            {
                UpdateHoverComment(comment);
            }
        }

        #endregion

        #region IHTMLEditDesigner Members

        /// <summary>
        /// MSHTML calls this before each event while the designer is registered. Returning 1 lets
        /// normal handling continue, and 0 marks the event as handled. A left mouse down on the
        /// container is the only case that returns 0, which keeps the container from being
        /// selected. Errors are swallowed and 1 is returned.
        /// </summary>
        int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            if (!EnabledAndHasComments)
            {
                return 1;
            }
            int result = 1;
            try
            {
                // Left button down: the top-level box under the pointer becomes the selection.
                // When the click lands outside every box, the selection is cleared and the comment
                // whose marked text was clicked becomes the hover comment instead.
                if (inEvtDispId == (int)_DISPID_EVENT.DISPID_EVMETH_ONMOUSEDOWN && pIEventObj.Button == 1)
                {
                    IHTMLElement srcElement = pIEventObj.SrcElement;
                    if (IsCommentContainer(srcElement))
                    {
                        // do not select container or other comments
                        result = 0;
                        return result;
                    }

                    IHTMLElement commentElement = GetCommentElement(srcElement, false);
                    if (commentElement != _selectedComment)
                    {
                        if (_selectedComment != null)
                        {
                            Common.ReleaseComObject(_selectedComment);
                        }
                        _selectedComment = commentElement;
                        if (_selectedComment != null)
                        {
                            _selectedCommentID = _selectedComment.id;
                            _selectedCommentHeight = GetCommentHeight(_selectedCommentID);
                            _behavior.SelectedComment = _selectedComment;
                        }
                        else
                        {
                            _selectedCommentID = null;
                            _selectedCommentHeight = 0;
                            _behavior.SelectedComment = null;
                            XmlNode commentByMouseEvent = GetCommentByMouseEvent(pIEventObj);
                            if (commentByMouseEvent != null)
                            {
                                UpdateHoverComment(commentByMouseEvent);
                            }
                        }
                        UpdateActiveStyle();
                    }
                    // Separately, the box or reply under the pointer becomes _sourceComment and
                    // receives focus.
                    IHTMLElement commentReplyElement = GetCommentElement(srcElement, true);
                    if (commentReplyElement != _sourceComment)
                    {
                        if (_sourceComment != null && _sourceComment != _selectedComment)
                        {
                            Common.ReleaseComObject(_sourceComment);
                        }
                        _sourceComment = commentReplyElement;
                        if (_sourceComment != null)
                        {
                            IHTMLDocument2 htmlDocument = _browser.Document;
                            Common.FocusHTMLElement(_sourceComment, htmlDocument);
                        }
                    }
                }
                else if (inEvtDispId == (int)_DISPID_EVENT.DISPID_EVMETH_ONMOUSEUP && pIEventObj.Button == 1)
                {
                    // Left button up inside a box's reply square adds a reply to the clicked
                    // element.
                    IHTMLElement commentElement = GetCommentElement(pIEventObj.SrcElement, false);
                    if (commentElement != null && EventObjIntersectsReplyButton(commentElement, pIEventObj))
                    {
                        Reply(pIEventObj.SrcElement);
                    }                   
                }
                else if (inEvtDispId == (int)_DISPID_EVENT.DISPID_EVMETH_ONMOUSEMOVE)
                {
                    // The tooltip flag is cleared first and set again only over the reply square.
                    // Over a box, the reply square shows the hand cursor, and elements without a
                    // snap rectangle get the text cursor from resources. The box becomes the hover
                    // comment immediately.
                    _behavior.ShowReplyButtonTooltip = false;
                    IHTMLElement srcElement = pIEventObj.SrcElement;
                    IHTMLElement hoverElement = GetCommentElement(srcElement, false);
                    if (hoverElement != null)
                    {
                        if (EventObjIntersectsReplyButton(hoverElement, pIEventObj))
                        {
                            IsCursorOverride = true;
                            _browser.Cursor = Cursors.Hand;
                            _behavior.ShowReplyButtonTooltip = true;
                        }
                        else if (!Common.IsHTMLElementCanHaveSnapRect(srcElement))
                        {
                            IsCursorOverride = true;
                            _browser.Cursor = new Cursor(Resources.Resources.Text.Handle);
                            IsCursorOverride = false;
                        }
                        else
                        {
                            IsCursorOverride = false;
                        }
                        _hoverComment = hoverElement;
                        _hoverCommentID = hoverElement.id;
                        _behavior.HoverComment = _hoverComment;
                    }
                    else
                    {
                        // Outside the boxes, hovering marked text hands its comment to
                        // _deleteTimer, so it becomes the hover comment a second later; any other
                        // text clears the hover at once. The container and the markers show an
                        // arrow cursor.
                        XmlNode commentByMouseEvent = GetCommentByMouseEvent(pIEventObj);
                        if (commentByMouseEvent != null)
                        {
                            _deleteTimer.Tag = commentByMouseEvent;
                            _deleteTimer.Start();
                        }
                        else
                        {
                            _hoverComment = null;
                            _hoverCommentID = null;
                            _behavior.HoverComment = null;
                        }
                        if (IsCommentContainer(pIEventObj.SrcElement) || IsCommentMarker(pIEventObj.SrcElement))
                        {
                            IsCursorOverride = true;
                            _browser.Cursor = Cursors.Arrow;
                        }
                        else
                        {
                            IsCursorOverride = false;
                        }
                    }
                    UpdateActiveStyle();
                }

                result = 1;
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// The remaining designer callbacks return 1, leaving those stages to MSHTML.
        /// </summary>
        int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            return 1;
        }

        int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            return 1;
        }

        int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            return 1;
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Disposes the behavior, releases the selected and source comment references, unregisters
        /// the designer, and detaches the two browser handlers added in the constructor.
        /// </summary>
        public void Dispose()
        {
            _behavior.Dispose();
            if (_selectedComment != null)
            {
                Common.ReleaseComObject(_selectedComment);
            }
            if (_sourceComment != null)
            {
                Common.ReleaseComObject(_sourceComment);
            }
            if (_browser != null)
            {
                IHTMLDocument2 htmlDocument = _browser.Document;
                Common.RemoveDesigner(htmlDocument, this);
                _browser.OnDocumentLoaded -= OnDocumentLoaded;
                _browser.SizeChanged -= OnBrowserSizeChanged;
            }
        }
        #endregion
    }
}
