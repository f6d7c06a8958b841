/*
 * Edit designer that lets the user resize the remembered img or object element in the editor by
 * dragging the handles around it. A left mouse-up on an img or object element remembers it. A left
 * mouse-down then hit-tests the cursor against eight handle squares around it, and only a corner
 * hit starts a resize. Starting a resize primes MediaResizerBehavior, overrides the cursor and
 * returns S_OK so MSHTML skips its default handling. Mouse moves feed cursor positions to the
 * behavior, and the next left mouse-up writes its width and height to the element inside an undo
 * transaction before the state is reset. The behavior is attached to the body each time a document
 * loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// The class to support self resizing of media elements like: img, object, etc.
    /// </summary>
    internal class HTMLMediaBehaviours : IDisposable, IHTMLEditDesigner
    {
        /// <summary>
        /// Undefined means no handle was hit; only the four true corners start a resize, while
        /// center hits are recognised but do nothing.
        /// </summary>
        public enum RectangleCorner
        {
            Undefined = 0,
            LeftTop,
            RightTop,
            RightBottom,
            LeftBottom,
            LeftCenter,
            RightCenter,
            TopCenter,
            BottomCenter
        }

        /// <summary>
        /// Size of the resizing handle markers.
        /// </summary>
        private static int _markerSize = 8;
        private NormeRel _editor;
        private C1WebBrowserBase _browser;
        private MediaResizerBehavior _mediaResizerBehavior;
        /// <summary>
        /// Last img or object element clicked; the handle squares are laid out around it.
        /// </summary>
        private IHTMLElement _selectedMedia;
        bool _isCursorOverride;
        /// <summary>
        /// True between a left mouse-down on a corner handle and the next left mouse-up.
        /// </summary>
        private bool _resizeHandling;
        /// <summary>
        /// True when the last left mouse-down hit no handle, so the following left mouse-up
        /// replaces the remembered element.
        /// </summary>
        private bool _renewSelectedMedia;

        /// <summary>
        /// Initializes a new instance of the <see cref="HTMLMediaBehaviours"/> class.
        /// </summary>
        public HTMLMediaBehaviours(NormeRel editor)
        {
            _editor = editor;
            _browser = _editor.Design;
            _mediaResizerBehavior = new MediaResizerBehavior();
            _selectedMedia = null;
            _isCursorOverride = false;
            _resizeHandling = false;
            _renewSelectedMedia = false;
            _browser.OnDocumentLoaded += new EventHandler(_browser_OnDocumentLoaded);
        }

        /// <summary>
        /// Tags whose offsets are summed when converting an event position; other elements on the
        /// offsetParent chain are passed over.
        /// </summary>
        private bool UseOffset(string tagName)
        {
            return IsPicture(tagName) || IsFlashMovie(tagName)
                || string.Compare(tagName, "td", true) == 0
                || string.Compare(tagName, "th", true) == 0
                || string.Compare(tagName, "table", true) == 0;
        }

        /// <summary>
        /// Walks the offsetParent chain up to the body and adds the event's position inside the
        /// source element. Example: an img at offsetLeft 30 inside a td at offsetLeft 100, clicked
        /// at OffsetX 5, gives X = 135.
        /// </summary>
        private Point GetCurrentCursorPosition(IHTMLEventObj e)
        {
            int l = 0;
            int t = 0;
            IHTMLElement elemement = e.SrcElement;
            while (elemement != null && string.Compare(elemement.tagName, "body", true) != 0)
            {
                if (UseOffset(elemement.tagName))
                {
                    l += elemement.offsetLeft;
                    t += elemement.offsetTop;
                }

                IHTMLElement prevElement = elemement;
                elemement = elemement.offsetParent;
                // Intermediate elements are released, but not the event's source element.
                if (prevElement != e.SrcElement)
                {
                    Common.ReleaseComObject(prevElement);
                }
            }

            return new Point(l + e.OffsetX, t + e.OffsetY);
        }
        
        private bool IsCursorOverride
        {
            get
            {
                return _isCursorOverride;
            }
            // The override command is sent only when the value changes, so repeated sets cost
            // nothing.
            set
            {
                if (_isCursorOverride != value)
                {
                    _isCursorOverride = value;
                    Common.ExecuteCommand(
                        _browser.Document,
                        MSHTML_COMMAND_IDS.IDM_OVERRIDE_CURSOR,
                        _isCursorOverride);
                }
            }
        }

        /// <summary>
        /// Example: an element at (100,50) sized 40x20 gets a right-bottom square at (140,70,8,8),
        /// so a cursor at (143,73) returns RightBottom. Corners are tested before centers, so a
        /// corner wins where squares overlap.
        /// </summary>
        private RectangleCorner GetSelectedCorner(IHTMLEventObj pIEventObj)
        {
            RectangleCorner selectedCorner = RectangleCorner.Undefined;

            if (_selectedMedia != null)
            {
                Point posSelected = Common.GetElementLocation(_selectedMedia);
                Size sizeSelected = new Size(_selectedMedia.offsetWidth, _selectedMedia.offsetHeight);

                Point CursorPosition = GetCurrentCursorPosition(pIEventObj);
                Rectangle LeftTopMarker = new Rectangle(posSelected.X - _markerSize, posSelected.Y - _markerSize, _markerSize, _markerSize);
                Rectangle RightTopMarker = new Rectangle(posSelected.X + sizeSelected.Width, posSelected.Y - _markerSize, _markerSize, _markerSize);
                Rectangle LeftBottomMarker = new Rectangle(posSelected.X - _markerSize, posSelected.Y + sizeSelected.Height, _markerSize, _markerSize);
                Rectangle RightBottomMarker_ = new Rectangle(posSelected.X + sizeSelected.Width, posSelected.Y + sizeSelected.Height, _markerSize, _markerSize);

                Rectangle LeftCenterMarker = new Rectangle(posSelected.X - _markerSize, posSelected.Y + sizeSelected.Height / 2 - _markerSize / 2, _markerSize, _markerSize);
                Rectangle RightCenterMarker = new Rectangle(posSelected.X + sizeSelected.Width, posSelected.Y + sizeSelected.Height / 2 - _markerSize / 2, _markerSize, _markerSize);
                Rectangle TopCenterMarker = new Rectangle(posSelected.X + sizeSelected.Width / 2 - _markerSize / 2, posSelected.Y - _markerSize / 2, _markerSize, _markerSize);
                Rectangle BottomCenterMarker = new Rectangle(posSelected.X + sizeSelected.Width / 2, posSelected.Y + sizeSelected.Height - _markerSize / 2, _markerSize, _markerSize);

                if (LeftTopMarker.Contains(CursorPosition))
                {
                    selectedCorner = RectangleCorner.LeftTop;
                }
                else if (RightTopMarker.Contains(CursorPosition))
                {
                    selectedCorner = RectangleCorner.RightTop;
                }
                else if (LeftBottomMarker.Contains(CursorPosition))
                {
                    selectedCorner = RectangleCorner.LeftBottom;
                }
                else if (RightBottomMarker_.Contains(CursorPosition))
                {
                    selectedCorner = RectangleCorner.RightBottom;
                }
                else if (LeftCenterMarker.Contains(CursorPosition))
                {
                    selectedCorner = RectangleCorner.LeftCenter;
                }
                else if (RightCenterMarker.Contains(CursorPosition))
                {
                    selectedCorner = RectangleCorner.RightCenter;
                }
                else if (TopCenterMarker.Contains(CursorPosition))
                {
                    selectedCorner = RectangleCorner.TopCenter;
                }
                else if (BottomCenterMarker.Contains(CursorPosition))
                {
                    selectedCorner = RectangleCorner.BottomCenter;
                }
            }

            return selectedCorner;
        }

        private void SetElementSize()
        {
            // Nothing is written when the behavior reports an invalid size.
            if (!_mediaResizerBehavior.IsValidSize())
            {
                return;
            }

            string tagName = _selectedMedia.tagName.ToLowerInvariant();
            string transactionText = string.Empty;
            if (IsPicture(tagName))
            {
                transactionText = StringResources.sTransactionPictuteResize;
            }
            else if (IsFlashMovie(tagName))
            {
                transactionText = StringResources.sTransactionFlashMovieResize;
            }
            else
            {
                transactionText = StringResources.sTransactionChangeItem;
            }

            NormeRel editor = _browser.Editor;
            editor.HistoryDesign.StartTransaction(transactionText);

            // An editor transaction is opened and committed here only if none is already open, so
            // an outer transaction stays open.
            bool isNeedCommit = !editor.HasOpenTransaction();
            if (isNeedCommit)
            {
                editor.BeginTransaction(transactionText);
            }
            _selectedMedia.setAttribute("width", _mediaResizerBehavior.Width, 0);
            _selectedMedia.setAttribute("height", _mediaResizerBehavior.Height, 0);
            if (_selectedMedia.tagName.ToLowerInvariant() == "object" ||
                _selectedMedia.tagName.ToLowerInvariant() == "iframe")
            {
                // Inline style width and height would override the new attributes, so they are
                // removed. Reassigning outerHTML to itself then replaces the element with a
                // freshly parsed copy, which is why the selection must be restored.
                _selectedMedia.style.removeAttribute("width", 0);
                _selectedMedia.style.removeAttribute("height", 0);
                _selectedMedia.outerHTML = _selectedMedia.outerHTML;
                _browser.NeedToRestoreElementSelection = true;
            }

            if (isNeedCommit)
            {
                editor.CommitTransaction();
            }
            editor.HistoryDesign.EndTransaction();
        }

        private bool IsPicture(string tagName)
        {
            return string.Compare(tagName, HTMLTags.HTML_TAG_IMG, true) == 0;
        }

        private bool IsFlashMovie(string tagName)
        {
            return string.Compare(tagName, HTMLTags.HTML_TAG_OBJECT, true) == 0;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the behavior and unhooks the document-loaded handler before dropping
        /// references.
        /// </summary>
        public void Dispose()
        {
            _mediaResizerBehavior.Dispose();
            if (_browser != null)
            {
                _browser.OnDocumentLoaded -= new EventHandler(_browser_OnDocumentLoaded);
            }
            _browser = null;
            _editor = null;
        }

        #endregion

        #region IHTMLEditDesigner Members

        /// <summary>
        /// Button 1 is the left button. Every exception is swallowed, and the result stays S_FALSE
        /// unless a resize starts here.
        /// </summary>
        int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            int result = Result.S_FALSE;

            try
            {
                if (inEvtDispId == DispatchConstants.ONMOUSEDOWN && pIEventObj.Button == 1)
                {
                    RectangleCorner selectedCorner = RectangleCorner.Undefined;

                    try
                    {
                        if (_selectedMedia != null)
                        {
                            // Try to retrieve selection
                            selectedCorner = GetSelectedCorner(pIEventObj);
                        }
                    }
                    catch
                    {
                        // A failed hit test forgets the remembered element, so the next mouse-up
                        // can pick a new one.
                        _selectedMedia = null;
                    }

                    // A hit on a center handle sets neither flag, so the remembered element is
                    // kept but no resize starts.
                    _renewSelectedMedia = (selectedCorner == RectangleCorner.Undefined);
                    _resizeHandling = (selectedCorner == RectangleCorner.LeftTop ||
                                        selectedCorner == RectangleCorner.RightBottom ||
                                        selectedCorner == RectangleCorner.RightTop ||
                                        selectedCorner == RectangleCorner.LeftBottom) ? true : false;
                    if (_resizeHandling)
                    {
                        _mediaResizerBehavior.Initialize(_selectedMedia, selectedCorner);
                        _mediaResizerBehavior.IsActive = true;

                        Point pos = GetCurrentCursorPosition(pIEventObj);
                        _mediaResizerBehavior.SetCurrentCursor(pos);

                        IsCursorOverride = true;

                        _browser.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.Resize.Handle);

                        result = Result.S_OK;
                    }
                }
                else if (inEvtDispId == DispatchConstants.ONMOUSEMOVE)
                {
                    if (_resizeHandling)
                    {
                        Point pos = GetCurrentCursorPosition(pIEventObj);
                        _mediaResizerBehavior.SetCurrentCursor(pos);
                    }
                }
                else if (inEvtDispId == DispatchConstants.ONMOUSEUP && pIEventObj.Button == 1)
                {
                    if (_resizeHandling)
                    {
                        SetElementSize();
                    }
                    else if (_renewSelectedMedia)
                    {
                        string tagName = ((pIEventObj.SrcElement != null) ? pIEventObj.SrcElement.tagName.ToLowerInvariant() : string.Empty);
                        // Clicking anything other than an img or object clears the remembered
                        // element.
                        _selectedMedia = ((IsPicture(tagName) || IsFlashMovie(tagName)) ? pIEventObj.SrcElement : null);
                    }

                    // Resize state and cursor override are reset on every left mouse-up, whether
                    // or not a resize ran.
                    _resizeHandling = false;
                    _mediaResizerBehavior.IsActive = false;
                    IsCursorOverride = false;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// The remaining designer hooks return S_FALSE, leaving MSHTML's default handling
        /// untouched.
        /// </summary>
        int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            return Result.S_FALSE;
        }

        int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            return Result.S_FALSE;
        }

        int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
        {
            return Result.S_FALSE;
        }

        #endregion

        /// <summary>
        /// Each load produces a new body, so the behavior is attached again and the returned cookie
        /// is stored on it.
        /// </summary>
        private void _browser_OnDocumentLoaded(object sender, EventArgs e)
        {
            IHTMLElement2 bodyElement = (_browser.Document.body as IHTMLElement2);
            if (bodyElement != null)
            {
                object obj = _mediaResizerBehavior;
                _mediaResizerBehavior.Cookie = bodyElement.addBehavior(
                    "MediaResizer", ref obj);
            }
        }
    }
}
