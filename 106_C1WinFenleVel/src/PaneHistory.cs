// Written from their callers: the preview pane's view history and visited documents, which stand in no part under
// C1.Win.FenleVel (107's C1.Win.C1PrintPreview holds the same design, C1ViewHistoryItem, C1ViewState, C1VisitedDocument,
// HistoryOptions, over 016's engine and its own pane). Callers: the pane's history (FenleVelPane.cs, .2.cs: items
// added, trimmed to MaxHistoryLength, Back/Forward through CurrentHistoryEntryIndex, a visited document reopened from
// its storage; .3.cs: made with the pane), 109's FenleVelPane.cs (the zoom factor kept in the current item on
// resize), its document handlers (DocumentHandlerBase.cs: a storage made and filled per HistoryOptions; EmptyDoc.cs
// and DocumentHandlerBindingList.cs: VisitedDocumentStorageC1Doc/Images read a document back), 109's event args and
// 378's tool bars (captions of the Back/Forward menus).
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// How the pane's history is kept: which user actions make history items, how many items and visited documents are
    /// kept, and where a visited document is stored while another one is shown.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class HistoryOptions : INotifyPropertyChanged
    {
        /// <summary>Every action is saved by default.</summary>
        public const HistorySavedActionsEnum DefaultSavedActions = (HistorySavedActionsEnum)0x3FFFF;
        /// <summary>The default storage of visited documents.</summary>
        public const VisitedDocumentStorageEnum DefaultVisitedDocumentStorage = VisitedDocumentStorageEnum.Memory;
        /// <summary>The default number of history items kept.</summary>
        public const int DefaultMaxHistoryLength = 64;
        /// <summary>The default number of visited documents kept.</summary>
        public const int DefaultMaxVisitedDocuments = 10;

        private readonly FenleVelPane _pane;
        private HistorySavedActionsEnum _savedActions = DefaultSavedActions;
        private VisitedDocumentStorageEnum _visitedDocumentStorage = DefaultVisitedDocumentStorage;
        private int _maxHistoryLength = DefaultMaxHistoryLength;
        private int _maxVisitedDocuments = DefaultMaxVisitedDocuments;

        /// <summary>Makes the options of a pane.</summary>
        public HistoryOptions(FenleVelPane pane)
        {
            _pane = pane;
        }

        /// <summary>Raised when an option changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The user actions whose view states are saved. An action that was refused before and is now saved is recorded
        /// at once by the pane (a document opened while DocumentOpen was off becomes a visited document).
        /// </summary>
        [DefaultValue(DefaultSavedActions)]
        [NotifyParentProperty(true)]
        public HistorySavedActionsEnum SavedActions
        {
            get { return _savedActions; }
            set
            {
                if (_savedActions == value)
                    return;
                HistorySavedActionsEnum oldValue = _savedActions;
                _savedActions = value;
                if (_pane != null)
                    _pane.HistoryOptionsSavedActionsChanged(oldValue, value);
                OnPropertyChanged("SavedActions");
            }
        }

        /// <summary>Where visited documents are stored.</summary>
        [DefaultValue(DefaultVisitedDocumentStorage)]
        [NotifyParentProperty(true)]
        public VisitedDocumentStorageEnum VisitedDocumentStorage
        {
            get { return _visitedDocumentStorage; }
            set { Set(ref _visitedDocumentStorage, value, "VisitedDocumentStorage"); }
        }

        /// <summary>The number of history items kept (at least 2); adding one more drops the oldest.</summary>
        [DefaultValue(DefaultMaxHistoryLength)]
        [NotifyParentProperty(true)]
        public int MaxHistoryLength
        {
            get { return _maxHistoryLength; }
            set { Set(ref _maxHistoryLength, CheckAtLeastTwo(value), "MaxHistoryLength"); }
        }

        /// <summary>The number of visited documents kept (at least 2); adding one more drops the oldest.</summary>
        [DefaultValue(DefaultMaxVisitedDocuments)]
        [NotifyParentProperty(true)]
        public int MaxVisitedDocuments
        {
            get { return _maxVisitedDocuments; }
            set { Set(ref _maxVisitedDocuments, CheckAtLeastTwo(value), "MaxVisitedDocuments"); }
        }

        private static int CheckAtLeastTwo(int value)
        {
            if (value < 2)
                throw new ArgumentOutOfRangeException("value");
            return value;
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>No text in the property grid.</summary>
        public override string ToString()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// What the pane shows of its document: zoom, page layout, margins, rulers, printing layout and the scroll position.
    /// Two view states are equal when all of these are.
    /// </summary>
    public class ViewState
    {
        private ZoomModeEnum _zoomMode;
        private double _zoomFactor;
        private PageLayoutEnum _pageLayout;
        private bool _continuous;
        private int _rows;
        private int _cols;
        private HideMarginsFlags _hideMarginsState;
        private ShowRulersFlags _showRulers;
        private bool _showPrintableArea;
        private bool _printingLayout;
        private PointF _previewScrollPosition;

        private ViewState()
        {
        }

        /// <summary>The view state a pane shows now.</summary>
        public static ViewState CreateFromPreviewPane(FenleVelPane pane)
        {
            if (pane == null)
                throw new ArgumentNullException("pane");
            ViewState vs = new ViewState();
            vs._zoomMode = pane.ZoomMode;
            vs._zoomFactor = pane.ZoomFactor;
            vs._pageLayout = pane.PageLayout;
            vs._continuous = pane.Continuous;
            vs._rows = pane.Rows;
            vs._cols = pane.Cols;
            vs._hideMarginsState = pane.HideMarginsState;
            vs._showRulers = pane.ShowRulers;
            vs._showPrintableArea = pane.ShowPrintableArea;
            vs._printingLayout = pane.PrintingLayout;
            vs._previewScrollPosition = pane.PreviewScrollPosition;
            return vs;
        }

        /// <summary>
        /// Sets the pane's view to this state, all but the scroll position, which the pane sets once the layout is
        /// made (CurrentHistoryEntry). Only what differs is set; margins that the document cannot hide now stay shown.
        /// </summary>
        public void CopyToPreviewPane(FenleVelPane pane)
        {
            if (pane == null)
                throw new ArgumentNullException("pane");
            if (pane.PageLayout != _pageLayout)
                pane.PageLayout = _pageLayout;
            if (pane.Continuous != _continuous)
                pane.Continuous = _continuous;
            if (pane.Rows != _rows)
                pane.Rows = _rows;
            if (pane.Cols != _cols)
                pane.Cols = _cols;
            if (pane.HideMarginsState != _hideMarginsState &&
                (_hideMarginsState == HideMarginsFlags.None || (_hideMarginsState & pane.HideMarginsAvail) != 0))
                pane.HideMarginsState = _hideMarginsState;
            if (pane.ShowRulers != _showRulers)
                pane.ShowRulers = _showRulers;
            if (pane.ShowPrintableArea != _showPrintableArea)
                pane.ShowPrintableArea = _showPrintableArea;
            if (pane.PrintingLayout != _printingLayout)
                pane.PrintingLayout = _printingLayout;
            if (pane.ZoomMode != _zoomMode)
                pane.ZoomMode = _zoomMode;
            if (pane.ZoomFactor != _zoomFactor)
                pane.ZoomFactor = _zoomFactor;
        }

        /// <summary>The zoom mode.</summary>
        public ZoomModeEnum ZoomMode
        {
            get { return _zoomMode; }
        }

        /// <summary>The zoom factor.</summary>
        public double ZoomFactor
        {
            get { return _zoomFactor; }
            internal set { _zoomFactor = value; }
        }

        /// <summary>The page layout.</summary>
        public PageLayoutEnum PageLayout
        {
            get { return _pageLayout; }
        }

        /// <summary>Whether pages are shown continuously.</summary>
        public bool Continuous
        {
            get { return _continuous; }
        }

        /// <summary>The number of page rows.</summary>
        public int Rows
        {
            get { return _rows; }
        }

        /// <summary>The number of page columns.</summary>
        public int Cols
        {
            get { return _cols; }
        }

        /// <summary>The hidden margins.</summary>
        public HideMarginsFlags HideMarginsState
        {
            get { return _hideMarginsState; }
        }

        /// <summary>The shown rulers.</summary>
        public ShowRulersFlags ShowRulers
        {
            get { return _showRulers; }
        }

        /// <summary>Whether the printable area is shown.</summary>
        public bool ShowPrintableArea
        {
            get { return _showPrintableArea; }
        }

        /// <summary>Whether the printing layout is shown.</summary>
        public bool PrintingLayout
        {
            get { return _printingLayout; }
        }

        /// <summary>The scroll position.</summary>
        public PointF PreviewScrollPosition
        {
            get { return _previewScrollPosition; }
        }

        /// <summary>Whether two states show the same view.</summary>
        public override bool Equals(object obj)
        {
            ViewState vs = obj as ViewState;
            if (ReferenceEquals(vs, null))
                return false;
            return _zoomMode == vs._zoomMode && _zoomFactor == vs._zoomFactor && _pageLayout == vs._pageLayout &&
                _continuous == vs._continuous && _rows == vs._rows && _cols == vs._cols &&
                _hideMarginsState == vs._hideMarginsState && _showRulers == vs._showRulers &&
                _showPrintableArea == vs._showPrintableArea && _printingLayout == vs._printingLayout &&
                _previewScrollPosition == vs._previewScrollPosition;
        }

        /// <summary>A hash of the zoom, the layout and the scroll position.</summary>
        public override int GetHashCode()
        {
            return _zoomFactor.GetHashCode() ^ ((int)_pageLayout << 8) ^ (_rows << 12) ^ (_cols << 16) ^
                _previewScrollPosition.GetHashCode();
        }

        /// <summary>Whether two states show the same view.</summary>
        public static bool operator ==(ViewState a, ViewState b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.Equals(b);
        }

        /// <summary>Whether two states show different views.</summary>
        public static bool operator !=(ViewState a, ViewState b)
        {
            return !(a == b);
        }
    }

    /// <summary>An item of the pane's view history: a view state, the document it showed and the action that made it.</summary>
    public class ViewHistoryItem : IOwnedCollectionItem
    {
        private object _owner;
        private ViewState _viewState;
        private VisitedDocument _visitedDocument;
        private string _caption;
        private HistorySavedActionsEnum _userAction;

        /// <summary>The view state.</summary>
        public ViewState ViewState
        {
            get { return _viewState; }
            set { _viewState = value; }
        }

        /// <summary>The visited document the view showed (null when the document was not kept).</summary>
        public VisitedDocument VisitedDocument
        {
            get { return _visitedDocument; }
            set { _visitedDocument = value; }
        }

        /// <summary>The caption shown in the Back/Forward menus.</summary>
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        /// <summary>The action that made the item.</summary>
        public HistorySavedActionsEnum UserAction
        {
            get { return _userAction; }
            set { _userAction = value; }
        }

        /// <summary>The pane whose history holds the item (null once it left the history).</summary>
        public FenleVelPane Pane
        {
            get
            {
                ViewHistoryItemCollection items = _owner as ViewHistoryItemCollection;
                return items != null ? items.Owner : null;
            }
        }

        /// <summary>The item's index in the pane's history (-1 once it left it).</summary>
        public int Index
        {
            get
            {
                ViewHistoryItemCollection items = _owner as ViewHistoryItemCollection;
                return items != null ? items.IndexOf(this) : -1;
            }
        }

        /// <summary>Keeps the zoom factor a fitting zoom mode gave on a resize, so the view is not saved again for it.</summary>
        public void UpdateCurrentZoomFactor(double zoomFactor)
        {
            if (_viewState != null)
                _viewState.ZoomFactor = zoomFactor;
        }

        object IOwnedCollectionItem.Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>The caption.</summary>
        public override string ToString()
        {
            return _caption ?? string.Empty;
        }
    }

    /// <summary>The pane's view history. Items are added by the pane; Back/Forward move through them.</summary>
    public class ViewHistoryItemCollection : OwnedCollection
    {
        /// <summary>The history of a pane.</summary>
        public ViewHistoryItemCollection(FenleVelPane owner)
            : base(owner)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override Type GetItemType()
        {
            return typeof(ViewHistoryItem);
        }

        internal int Add(ViewHistoryItem item)
        {
            return AddInt(item);
        }

        /// <summary>The pane.</summary>
        public new FenleVelPane Owner
        {
            get { return (FenleVelPane)base.Owner; }
        }

        /// <summary>The item of an index.</summary>
        public ViewHistoryItem this[int index]
        {
            get { return (ViewHistoryItem)GetByIndex(index); }
        }
    }

    /// <summary>
    /// A document the pane showed: its caption, the action that made it and, once another document is shown, its
    /// storage, from which the pane opens it again.
    /// </summary>
    public class VisitedDocument : IOwnedCollectionItem
    {
        private object _owner;
        private FenleVelPane _pane;
        private VisitedDocumentStorage _storage;
        private string _documentCaption;
        private bool _hasAutoDocumentCaption;
        private HistorySavedActionsEnum _userAction;

        /// <summary>Where the document is kept (null while it is the shown one and was not stored yet).</summary>
        public VisitedDocumentStorage Storage
        {
            get { return _storage; }
            internal set { _storage = value; }
        }

        /// <summary>The document's caption (its title, or "Document N").</summary>
        public string DocumentCaption
        {
            get { return _documentCaption; }
            set { _documentCaption = value; }
        }

        /// <summary>Whether the caption was made by the pane (the document has no title).</summary>
        public bool HasAutoDocumentCaption
        {
            get { return _hasAutoDocumentCaption; }
            set { _hasAutoDocumentCaption = value; }
        }

        /// <summary>The action that made the document (an open, a change of page settings or margins, a reflow).</summary>
        public HistorySavedActionsEnum UserAction
        {
            get { return _userAction; }
            set { _userAction = value; }
        }

        /// <summary>
        /// The pane whose VisitedDocuments took the document. It stays after the document leaves them (the oldest is
        /// dropped past MaxVisitedDocuments), so that a history item still showing it opens it again.
        /// </summary>
        public FenleVelPane Pane
        {
            get { return _pane; }
        }

        /// <summary>The index in the pane's VisitedDocuments (-1 once it left them).</summary>
        public int Index
        {
            get
            {
                VisitedDocumentCollection documents = _owner as VisitedDocumentCollection;
                return documents != null ? documents.IndexOf(this) : -1;
            }
        }

        /// <summary>
        /// The caption that tells the document from the others: a document made again under the caption of an earlier
        /// one (a change of page settings, margins, a reflow) is numbered, "Document 1 (2)".
        /// </summary>
        public string GetFullDocumentCaption()
        {
            VisitedDocumentCollection documents = _owner as VisitedDocumentCollection;
            if (documents == null)
                return _documentCaption;
            int same = 0;
            for (int i = 0, index = documents.IndexOf(this); i < index; i++)
            {
                if (documents[i].DocumentCaption == _documentCaption)
                    same++;
            }
            return same == 0 ? _documentCaption : string.Format("{0} ({1})", _documentCaption, same + 1);
        }

        object IOwnedCollectionItem.Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                VisitedDocumentCollection documents = value as VisitedDocumentCollection;
                if (documents != null)
                    _pane = documents.Owner;
            }
        }

        /// <summary>The full caption.</summary>
        public override string ToString()
        {
            return GetFullDocumentCaption() ?? string.Empty;
        }
    }

    /// <summary>
    /// Where a visited document is kept: its bytes in memory (Data), a temporary file (FileName), or the user's data
    /// (UserData, given back to the pane's LoadVisitedDocument event). A derived class reads the document back from
    /// the stream its document handler wrote.
    /// </summary>
    public abstract class VisitedDocumentStorage
    {
        private string _fileName;
        private byte[] _data;
        private object _userData;
        private FenleVelPane _pane;

        /// <summary>The temporary file the document was written to.</summary>
        public string FileName
        {
            get { return _fileName; }
            internal set { _fileName = value; }
        }

        /// <summary>The document's bytes.</summary>
        public byte[] Data
        {
            get { return _data; }
            internal set { _data = value; }
        }

        /// <summary>The user's data the pane's SaveVisitedDocument event gave.</summary>
        public object UserData
        {
            get { return _userData; }
            internal set { _userData = value; }
        }

        /// <summary>The pane whose LoadVisitedDocument event gives the document back (user storage only).</summary>
        public FenleVelPane Pane
        {
            get { return _pane; }
            internal set { _pane = value; }
        }

        /// <summary>Reads the document back from the stream its handler wrote.</summary>
        protected abstract object CreateDocument(Stream stream);

        /// <summary>The stored document, read back from memory or from its file, or asked of the pane's user.</summary>
        public object CreateDocument()
        {
            if (_pane != null)
            {
                object document = null;
                _pane.OnLoadVisitedDocument(_userData, ref document);
                return document;
            }
            if (_data != null)
            {
                using (MemoryStream stream = new MemoryStream(_data, false))
                    return CreateDocument(stream);
            }
            if (_fileName != null)
            {
                using (FileStream stream = new FileStream(_fileName, FileMode.Open, FileAccess.Read))
                    return CreateDocument(stream);
            }
            return null;
        }

        /// <summary>The temporary file goes with the last document or history item that kept the storage.</summary>
        ~VisitedDocumentStorage()
        {
            if (_fileName == null)
                return;
            try
            {
                File.Delete(_fileName);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
