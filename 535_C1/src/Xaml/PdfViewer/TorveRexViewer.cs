/*
 * Core of a templated control that shows a PDF document in a C1ListViewer page list. It owns the
 * current TorveRexDocument, loads it from a stream or from the Source URI, saves it back, and
 * moves between pages, links and bookmarks. Loading builds a PdfParser for the current RenderMode,
 * wraps it in a TorveRexDocument, hooks the document's events, sets it as the page list's
 * ItemsSource and jumps to page 1. PageNumber is recomputed lazily: scroll and zoom handlers only
 * mark it stale, and the next read asks the page list which page is at its center, unless a
 * running navigation has pinned the target page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using C1.Silverlight.PdfViewer.Resources;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Represents a control that displays PDF documents.
    /// </summary>
    [TemplatePart(Name = SearchIndicatorElementName, Type = typeof(StackPanel))]
    [TemplatePart(Name = SelectionStartThumbElementName, Type = typeof(Ellipse))]
    [TemplatePart(Name = SelectionEndThumbElementName, Type = typeof(Ellipse))]
    [TemplatePart(Name = PageListElementName, Type = typeof(C1ListViewer))]
    public partial class TorveRexViewer : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Ascending zoom steps used by the zoom commands; FixedZooms trims and extends them with
        /// MinZoom and MaxZoom.
        /// </summary>
        internal static readonly List<double> DefaultFixedZooms = new List<double>() { 0.25, 0.5, 0.75, 1, 1.25, 1.5, 2, 4, 8 };

        /// <summary>
        /// Identifies the <see cref="RenderMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RenderModeProperty = DependencyProperty.Register("RenderMode", typeof(RenderMode), typeof(TorveRexViewer), new PropertyMetadata(RenderMode.Default,
            (d, e) =>
            {
                // Hands the previous mode to OnRenderModeChanged, which either reuses a cached
                // document for the new mode or reparses the stream.
                var pdfviewer = d as TorveRexViewer;
                RenderMode old = (RenderMode)e.OldValue;
                pdfviewer.OnRenderModeChanged(old);
            }));

        /// <summary>
        /// Identifies the <see cref="Source"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(Uri), typeof(TorveRexViewer), new PropertyMetadata(null, OnDocumentPropertyChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="TorveRexViewer"/> class.
        /// </summary>
        public TorveRexViewer()
        {
            // Pairs the control with its default style; OnApplyTemplate later takes the named
            // parts from that style's template.
            DefaultStyleKey = typeof(TorveRexViewer);
            // The commands are created here, before any template exists. CreateCommand also
            // records each one in _commands, so UpdateCommands can refresh CanExecute for all of
            // them.
            SetCustomDefaultValues();
        }

        #region TemplatePart
        /// <summary>
        /// Each name must match an x:Name in the control template. OnApplyTemplate looks the parts
        /// up by these names and stores them in the matching fields, which stay null until then.
        /// </summary>
        internal const string PageListElementName = "PageList";
        internal C1ListViewer _elementPageList;

        internal const string SelectionStartThumbElementName = "SelectionStartThumb";
        internal Ellipse _elementSelectionStartThumb;

        internal const string SelectionEndThumbElementName = "SelectionEndThumb";
        internal Ellipse _elementSelectionEndThumb;

        internal const string SearchIndicatorElementName = "SearchIndicator";
        internal StackPanel _elementSearchIndicator;

        /// <summary>
        /// Bound to the page list's IsScrolling in InitializePageListPart; each change suspends or
        /// resumes document layout.
        /// </summary>
        internal static readonly DependencyProperty IsScrollingProperty = DependencyProperty.Register(
            "IsScrolling",
            typeof(bool),
            typeof(TorveRexViewer),
            new PropertyMetadata(false, (d, e) => (d as TorveRexViewer).IsScrollingChanged((bool)e.NewValue))
            );

        /// <summary>
        /// Mirrors the page list's IsZooming the same way, with the same effect on document layout.
        /// </summary>
        internal static readonly DependencyProperty IsZoomingProperty = DependencyProperty.Register(
            "IsZooming",
            typeof(bool),
            typeof(TorveRexViewer),
            new PropertyMetadata(false, (d, e) => (d as TorveRexViewer).IsZoomingChanged((bool)e.NewValue))
            );

        /// <summary>
        /// Builds the zoom steps from DefaultFixedZooms bounded by MinZoom and MaxZoom. As a side
        /// effect it pushes the resulting range onto the page list, so reading it also refreshes
        /// the list's limits.
        /// </summary>
        internal double[] FixedZooms
        {
            get
            {
                var zooms = DefaultFixedZooms;
                // A positive MinZoom below the smallest step becomes a new first step. One above
                // the smallest step drops every step at or below it and becomes the first. Example
                // with MinZoom 0.6: 0.25 and 0.5 are dropped, giving 0.6, 0.75, 1, 1.25, 1.5, 2,
                // 4, 8. A MinZoom equal to the smallest step changes nothing.
                if (MinZoom > 0 && (MinZoom < zooms.Max() || MinZoom < MaxZoom))
                {
                    if (MinZoom < zooms.Min())
                    {
                        zooms.Insert(0, MinZoom);
                    }
                    else if (MinZoom > zooms.Min())
                    {
                        zooms = zooms.Where(x => x > MinZoom).ToList();
                        zooms.Insert(0, MinZoom);
                    }
                }

                // MaxZoom is applied the same way from the top, but only when it exceeds MinZoom
                // and the current smallest step. Example with MaxZoom 3: steps 4 and 8 are dropped
                // and 3 is appended, so the last step is 3.
                if (MinZoom < MaxZoom && MaxZoom > 0 && MaxZoom > zooms.Min())
                {
                    if (MaxZoom > zooms.Max())
                    {
                        zooms.Add(MaxZoom);
                    }
                    else if (MaxZoom < zooms.Max())
                    {
                        zooms = zooms.Where(x => x < MaxZoom).ToList();
                        zooms.Add(MaxZoom);
                    }
                }

                // The page list's own zoom limits are kept equal to the first and last step.
                if (_elementPageList != null)
                {
                    _elementPageList.MinZoom = zooms.Min();
                    _elementPageList.MaxZoom = zooms.Max();
                }

                return zooms.ToArray();
            }
        }

        /// <summary>
        /// The selection handles are exposed as FrameworkElement for the show and hide helpers;
        /// both are null before the template is applied.
        /// </summary>
        internal FrameworkElement StartThumb
        {
            get { return _elementSelectionStartThumb; }
        }

        internal FrameworkElement EndThumb
        {
            get { return _elementSelectionEndThumb; }
        }

        /// <summary>
        /// Gets or sets a value that indicates the render mode.
        /// </summary>
        /// <value>
        /// One of the <see cref="Xaml.PdfViewer.RenderMode"/> values.
        /// The default value is <see cref="Xaml.PdfViewer.RenderMode.Default"/>.
        /// </value>
        public RenderMode RenderMode
        {
            get { return (RenderMode)GetValue(RenderModeProperty); }
            set { SetValue(RenderModeProperty, value); }
        }

        /// <summary>
        /// PageCount is 0 without a document and PageNumber is then 0, so all four navigation
        /// predicates are false. Previous and first need a page before the current one; next and
        /// last need one after it.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            FirstPageCommand = CreateCommand(p => PageNumber > 1, p => GoToPage(1));
            PreviousPageCommand = CreateCommand(p => PageNumber > 1, p => GoToPage(PageNumber - 1));
            NextPageCommand = CreateCommand(p => PageNumber < PageCount, p => GoToPage(PageNumber + 1));
            LastPageCommand = CreateCommand(p => PageNumber < PageCount, p => GoToPage(PageCount));
            // Zooming is enabled only while Zoom lies strictly inside the first and last step of
            // FixedZooms. Reading FixedZooms here also refreshes the page list's limits on each
            // CanExecute query.
            DecreaseZoomCommand = CreateCommand(p => Zoom > FixedZooms.First(), p => DecreaseZoom());
            IncreaseZoomCommand = CreateCommand(p => Zoom < FixedZooms.Last(), p => IncreaseZoom());
            // Both find commands need at least one match counted by the search.
            FindNextCommand = CreateCommand(p => FindCount > 0, p => FindNext());
            FindPreviousCommand = CreateCommand(p => FindCount > 0, p => FindPrevious());
            SaveCommand = CreateCommand(p => Document != null, p => SaveDocumentAsync());
        }

        /// <summary>
        /// Wires the page list found in the template to the viewer. It applies the view mode's
        /// zoom, mirrors the list's scrolling and zooming flags, subscribes to its offset, zoom,
        /// load and container-unload events, pushes the zoom limits and the current Zoom, and
        /// finally shows the document.
        /// </summary>
        private void InitializePageListPart()
        {
            // UpdateZoom sets the list zoom from ViewMode first. Afterwards a fixed zoom unit is
            // replaced by the Zoom property value when the two differ.
            UpdateZoom();

            SetBinding(IsScrollingProperty, new Binding() { Path = new PropertyPath("IsScrolling"), Source = _elementPageList });
            SetBinding(IsZoomingProperty, new Binding() { Path = new PropertyPath("IsZooming"), Source = _elementPageList });
            _elementPageList.VerticalOffsetChanged += OnVerticalOffsetChanged;
            _elementPageList.HorizontalOffsetChanged += OnHorizontalOffsetChanged;
            _elementPageList.ZoomChanged += OnZoomChanged;
            _elementPageList.Loaded += OnPageListLoaded;
            _elementPageList.ItemContainerUnloading += OnPageListItemContainerUnloaded;
            _elementPageList.MinZoom = FixedZooms.Min();
            _elementPageList.MaxZoom = FixedZooms.Max();
            // Only a fixed unit carries a numeric value to compare. Fill and one-item units chosen
            // by the view mode are left as UpdateZoom set them.
            if (_elementPageList.Zoom.Type == C1ZoomUnitType.Fixed)
            {
                if (_elementPageList.Zoom.Value != Zoom)
                {
                    _elementPageList.Zoom = new C1ZoomUnit(Zoom);
                }
            }

            var copyText = C1_Silverlight_PdfViewer.Copy;
            // Binds the current Document as ItemsSource; it may still be null.
            UpdateDocument();
        }
        #endregion

        #region Event
        /// <summary>
        /// Occurs when a hyperlink in the PDF document is clicked.
        /// </summary>
        public event EventHandler<RequestNavigateEventArgs> RequestNavigate;

        /// <summary>
        /// Occurs when a text block added in a PDF page.
        /// </summary>
        public event EventHandler<TextBlockAddedEventArgs> TextBlockAdded;

        /// <summary>
        /// Occurs when an exception happened on parsing.
        /// </summary>
        public event EventHandler<ParsingErrorEventArgs> ParsingError;

        /// <summary>
        /// Occurs when page preparing.
        /// </summary>
        public event EventHandler<PreparingPageEventArgs> PreparingPage;

        /// <summary>
        /// Occurs when page prepared.
        /// </summary>
        public event EventHandler<PreparedPageEventArgs> PreparedPage;
        #endregion Event

        #region Property
        /// <summary>
        /// _cacheDocument keeps documents by render mode, so OnRenderModeChanged can switch back to
        /// a mode without reparsing. It is cleared on each load, on close and on every Zoom change.
        /// </summary>
        private Dictionary<RenderMode, TorveRexDocument> _cacheDocument;
        /// <summary>
        /// UpdatePages compares this with ViewMode and reapplies the view mode's zoom only when
        /// they differ.
        /// </summary>
        private ViewMode _previousViewMode;
        /// <summary>
        /// The paper size is passed to the system parser when RenderMode is System; GetPage(int,
        /// Size) sets it.
        /// </summary>
        internal double PaperWidth;
        internal double PaperHeight;

        /// <summary>
        /// The current document is null before loading and after CloseDocument. It is also the page
        /// list's ItemsSource.
        /// </summary>
        internal TorveRexDocument Document
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the count of pages in the current document.
        /// </summary>
        public int PageCount
        {
            get
            {
                if (Document == null)
                    return 0;

                return Document.Count;
            }
        }

        /// <summary>
        /// Occurs when the value of the PageNumber property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> PageNumberChanged;

        /// <summary>
        /// Offset and zoom handlers set _offsetOrZoomChanged to mark PageNumber as stale.
        /// _actualPageNumber pins the target page while a BringIndexIntoView scroll is running, and
        /// is null otherwise.
        /// </summary>
        private bool _offsetOrZoomChanged = false;
        private int _currentPageNumber = 0;
        private int? _actualPageNumber = null;

        /// <summary>
        /// Gets the current page displayed in the viewer.
        /// </summary>
        public int PageNumber
        {
            get
            {
                // Reading the property does the work. When the view has moved, the page comes from
                // the pending navigation target or, if there is none, from the item at the page
                // list's center. A different value raises PageNumberChanged and refreshes command
                // states. The flag is cleared first, so later reads return the stored value until
                // the view moves again.
                var pageNumber = _currentPageNumber;
                if (_offsetOrZoomChanged)
                {
                    _offsetOrZoomChanged = false;
                    if (_actualPageNumber != null)
                    {
                        pageNumber = _actualPageNumber.Value;
                    }
                    else
                    {
                        pageNumber = GetPageNumber();
                    }

                    if (pageNumber != _currentPageNumber)
                    {
                        var old = _currentPageNumber;
                        _currentPageNumber = pageNumber;
                        if (PageNumberChanged != null)
                        {
                            PageNumberChanged(this, new PropertyChangedEventArgs<int>() { OldValue = old, NewValue = _currentPageNumber });
                        }

                        UpdateCommands();
                    }
                }

                return _currentPageNumber;
            }
        }

        /// <summary>
        /// Gets selected text in <see cref="TorveRexViewer"/>.
        /// </summary>
        public string SelectedText
        {
            get
            {
                // Returns an empty string, not null, when no document is loaded.
                if (Document == null)
                    return "";

                return Document.GetSelectedText();
            }
        }

        private bool _fastMode = true;
        /// <summary>
        /// Gets or sets a value that determines whether the speed of parsing is prior to the performance of rendering or not.
        /// </summary>
        public bool FastMode
        {
            get
            {
                return _fastMode;
            }
            set
            {
                // The value is stored for the next parse and also pushed to the open document at
                // once.
                _fastMode = value;
                if (Document != null)
                {
                    Document.FastMode = value;
                }
            }
        }

        /// <summary>
        /// Gets the form fields in current PDF document.
        /// </summary>
        public IEnumerable<FormField> FormFields
        {
            get
            {
                // Lazily collects the form fields from each page's control map. Radio buttons that
                // share a full field name are merged into one FormFieldGroup; every other control
                // becomes its own FormField. Nothing is yielded without a document.
                var pdfDocument = Document;
                if (pdfDocument != null)
                {
                    List<FormField> fields = new List<FormField>();

                    foreach (var page in pdfDocument)
                    {
                        foreach (KeyValuePair<Dictionary<string, object>, Control> keyValue in page._pageElement._dicFormFieldControl)
                        {
                            // The first radio button with a given name creates the group and
                            // supplies its Annotation; later ones only add their control and
                            // annotation to it.
                            if (keyValue.Value is RadioButton)
                            {
                                string fieldName = AnnotationHelper.GetFieldFullName(keyValue.Key);
                                FormFieldGroup fieldGroup = fields.FirstOrDefault(x => x.FieldName == fieldName) as FormFieldGroup;
                                if (fieldGroup == null)
                                {
                                    fieldGroup = new FormFieldGroup();
                                    fields.Add(fieldGroup);
                                    fieldGroup.Annotation = keyValue.Key;
                                }
                                fieldGroup.FieldControls.Add(keyValue.Value);
                                fieldGroup.Annotations.Add(keyValue.Key);
                            }
                            else
                            {
                                FormField @field = new FormField();
                                @field.Annotation = keyValue.Key;
                                @field.FieldControl = keyValue.Value;
                                fields.Add(@field);
                            }
                        }
                    }
                    // The whole list is built before the first item is yielded, so grouping is
                    // complete when enumeration starts.
                    foreach (var @field in fields)
                    {
                       yield return @field;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the URL from which a PDF file is loaded.
        /// </summary>
        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Returns the 1-based page at the page list's center, or 0 when there is no page list or
        /// no item at that point. Example: GetIndexAt returning 4 gives page 5.
        /// </summary>
        private int GetPageNumber()
        {
            if (_elementPageList == null)
            {
                return 0;
            }

            Point midPoint = new Point(_elementPageList.ActualWidth / 2, _elementPageList.ActualHeight / 2);
            int index = _elementPageList.GetIndexAt(midPoint);
            if (index < 0)
                return 0;

            return index + 1;
        }

        /// <summary>
        /// Gets the <see cref="DocumentInfo"/> for current PDF document.
        /// </summary>
        public DocumentInfo DocumentInfo { get; private set; }
        #endregion Property

        #region Method
        /// <summary>
        /// Loads a PDF document from the specified stream.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> from which the document is loaded.</param>
        /// <param name="password">The password for the PDF document.</param>
        public IAsyncAction LoadDocumentAsync(Stream stream, string password = null)
        {
            // Parsing runs on a worker thread; every property and UI change is marshalled back to
            // the dispatcher.
            return Task.Run(async () =>
            {
                try
                {
                    // A new load resets the cache and the settle timers' last-seen offsets and
                    // zoom, so nothing from the previous document carries over.
                    if (_cacheDocument == null)
                    {
                        _cacheDocument = new Dictionary<RenderMode, TorveRexDocument>();
                    }
                    else
                    {
                        _cacheDocument.Clear();
                        // -1 differs from any offset or zoom the scroll viewer reports, so the
                        // first timer tick after loading counts as a change.
                        _previousVerticalOffset = _previousHorizontalOffset = _previousZoom = -1;
                        _previousViewMode = ViewMode.Normal;
                    }

                    await GenerateDocumentAsync(stream, password);
                    // Event hooks, ItemsSource and the scroll reset touch UI objects, so they run
                    // on the dispatcher after parsing has finished.
                    await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                    {
                        Document.RequestNavigate += OnDocumentRequestNavigate;
                        Document.PreparingPage += OnPreparingPage;
                        Document.PreparedPage += OnPreparedPage;
                        Document.SelectionBackground = SelectionBackground;
                        UpdateDocument();
                        DocumentInfo = new DocumentInfo(Document._pdfParser.Info);
                        // Only a document with pages is scrolled back to its origin and shown at
                        // page 1.
                        if (PageCount > 0)
                        {
                            HorizontalOffset = 0;
                            VerticalOffset = 0;
                            ScrollToHorizontalOffset(HorizontalOffset);
                            ScrollToVerticalOffset(VerticalOffset);
                            GoToPage(1);
                            RaisePropertyChanged("PageNumber");
                        }
                    });
                }
                catch (PdfParserException ex)
                {
                    // The error is reported through ParsingError first and then rethrown, so the
                    // caller's task faults as well.
                    OnParsingError(this, new ParsingErrorEventArgs(ex));
                    throw;
                }
            }).AsAsyncAction();
        }

        /// <summary>
        /// Loads a PDF document from the specified stream.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> from which the document is loaded.</param>
        /// <param name="password">The password for the PDF document.</param>
        public void LoadDocument(Stream stream, string password = null)
        {
            try
            {
                if (_cacheDocument == null)
                {
                    _cacheDocument = new Dictionary<RenderMode, TorveRexDocument>();
                }
                else
                {
                    _cacheDocument.Clear();
                    _previousVerticalOffset = _previousHorizontalOffset = _previousZoom = -1;
                    _previousViewMode = ViewMode.Normal;
                }

                // Clearing FindText while the old document is still current lets OnFindTextChanged
                // reset the search state against it.
                if (Document != null)
                    FindText = "";

                GenerateDocument(stream, password);

                // Input handlers and the context menu need the page list. When the template is not
                // applied yet, OnPageListLoaded attaches them later.
                if (_elementPageList != null)
                {
                    AddEvents();
                }
                Document.SelectionBackground = SelectionBackground;
                Document.RequestNavigate += OnDocumentRequestNavigate;
                Document.PreparingPage += OnPreparingPage;
                Document.PreparedPage += OnPreparedPage;
                Document.ParsingError += OnParsingError;
                Document._pdfParser.TextBlockAdded += OnTextBlockAdded;
                Document.DocumentClearHighlights += OnDocumentClearHighlights;
                UpdateDocument();

                DocumentInfo = new DocumentInfo(Document._pdfParser.Info);
                if (PageCount > 0)
                {
                    HorizontalOffset = 0;
                    VerticalOffset = 0;
                    ScrollToHorizontalOffset(HorizontalOffset);
                    ScrollToVerticalOffset(VerticalOffset);
                    GoToPage(1);
                    RaisePropertyChanged("PageNumber");
                }

                // Stores the newly parsed document under the render mode it was built for, where
                // OnRenderModeChanged can find it.
                _cacheDocument.Add(RenderMode, Document);
            }
            catch (PdfParserException ex)
            {
                OnParsingError(this, new ParsingErrorEventArgs(ex));
                throw;
            }
        }

        /// <summary>
        /// Parses the stream with the current render mode and replaces Document with a new
        /// TorveRexDocument. The new document gets IsPageInViewport and GoToDestination as
        /// callbacks into the viewer.
        /// </summary>
        private void GenerateDocument(Stream stream, string password)
        {
            var pdfParser = new PdfParser(password, RenderMode, new Action<object, ParsingErrorEventArgs>(OnParsingError));
            if (RenderMode != RenderMode.System)
            {
                pdfParser.FastMode = _fastMode;
                pdfParser.Parse(stream);
            }
            else
            {
                // System parsing is asynchronous. The calling thread blocks on the event until
                // that task completes, so Document is only built from a finished parse.
                var manualReset = new ManualResetEvent(false);
                Task.Run(() => pdfParser.ParseBySystemAPI(stream, new Size(PaperWidth, PaperHeight))).ContinueWith(x => manualReset.Set());
                manualReset.WaitOne();
                manualReset.Dispose();
            }

            // FindText is cleared before Document is replaced, so the search reset runs against
            // the old document.
            if (Document != null && _elementPageList != null)
            {
                FindText = "";
            }

            Document = new TorveRexDocument(stream, password, RenderMode, pdfParser, IsPageInViewport, GoToDestination);
        }

        private async Task GenerateDocumentAsync(Stream stream, string password)
        {
            // RenderMode and FindText are dependency properties, so they are read and cleared on
            // the dispatcher. Parsing itself continues on the calling worker thread with the
            // captured mode.
            RenderMode mode = RenderMode.System;
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                if (Document != null)
                {
                    FindText = "";
                }
                mode = RenderMode;
            });

            var pdfParser = new PdfParser(password, mode, new Action<object, ParsingErrorEventArgs>(OnParsingError));
            if (mode == RenderMode.System)
            {
                await pdfParser.ParseBySystemAPI(stream, new Size(PaperWidth, PaperHeight));
            }
            else
            {
                pdfParser.FastMode = _fastMode;
                pdfParser.Parse(stream);
            }

            // The document object is created on the dispatcher thread.
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                Document = new TorveRexDocument(stream, password, RenderMode, pdfParser, IsPageInViewport, GoToDestination);
            });
        }

        /// <summary>
        /// Opens the Source URI as an application file and loads it synchronously on the UI thread.
        /// In design mode, or when Source becomes null, nothing is loaded and the current document
        /// stays.
        /// </summary>
        private static async void OnDocumentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TorveRexViewer pdfViwer = d as TorveRexViewer;
            if (e.NewValue != null)
            {
                var uri = e.NewValue as Uri;
                if (!DesignMode.DesignModeEnabled)
                {
                    var sourceFile = await StorageFile.GetFileFromApplicationUriAsync(uri);
                    var sourceStream = await sourceFile.OpenReadAsync();
                    pdfViwer.LoadDocument(sourceStream.AsStream());
                }
            }
        }

        /// <summary>
        /// Save the current document asynchronously.
        /// </summary>
        public async Task SaveDocumentAsync()
        {
            // Asks the user for a .pdf target in the documents library. Cancelling the picker
            // yields a null file, and nothing is saved.
            if (Document != null)
            {
                var picker = new FileSavePicker();
                picker.FileTypeChoices.Add("PDF", new List<string>() { ".pdf" });
                picker.DefaultFileExtension = ".pdf";
                picker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
                StorageFile file = await picker.PickSaveFileAsync();

                if (file != null)
                {
                    await this.SaveDocumentAsync(file);
                }
            }
        }

        /// <summary>
        /// Save the current document to <see cref="StorageFile"/>.
        /// </summary>
        /// <param name="file">The file to be saved for current document.</param>
        public async Task SaveDocumentAsync(StorageFile file)
        {
            // Opens the file read-write and writes through a Stream wrapper, which is disposed
            // once the save has finished.
            IRandomAccessStream randomafileStream = await file.OpenAsync(FileAccessMode.ReadWrite);
            Stream stream = randomafileStream.AsStream();
            await this.SaveDocumentAsync(stream);
            stream.Dispose();
            stream = null;
        }

        /// <summary>
        /// Save the current document to <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/>.</param>
        public Task SaveDocumentAsync(Stream stream)
        {
            // Writes the parser's source document from its first byte, whatever its current
            // position is. Without a document the returned task is already completed.
            if (Document != null)
            {
                var ms = Document._pdfParser.DocumentStream;
                ms.Position = 0;
                Util.CopyTo(ms, stream);
                return stream.FlushAsync();
            }

            return Task.FromResult(0);
        }

        /// <summary>
        /// Displays a page in a document.
        /// </summary>
        /// <param name="pageNumber">A page number of a document. First page is 1.</param>
        public void GoToPage(int pageNumber)
        {
            // Numbers outside 1 to PageCount are ignored; without a document PageCount is 0, so
            // every call is ignored.
            if (pageNumber < 1 || pageNumber > PageCount)
                return;

            if (_elementPageList != null && _elementPageList.Items.Count > 0)
            {
                Rect area = Rect.Empty;
                // When the target is already the current page, or the list reports a zoom of 0,
                // only a PageNumber notification is raised. The zero check also keeps the
                // divisions below from dividing by zero.
                if (pageNumber == _currentPageNumber || _elementPageList.ActualZoom == 0)
                {
                    RaisePropertyChanged("PageNumber");
                    return;
                }

                // siteSize is the viewport length divided by the zoom. When the page is shorter
                // than that, a zero-size target rect is placed past the page end when moving
                // forward and before its start when moving back; otherwise Rect.Empty is passed.
                // Example: viewport 1000 at zoom 1 and page height 800 gives top 900 going forward
                // and -100 going back.
                double siteSize, itemSize;
                if (Orientation == Orientation.Vertical)
                {
                    siteSize = _elementPageList.ActualHeight / _elementPageList.ActualZoom;
                    itemSize = (_elementPageList.Items[pageNumber - 1] as TorveRexPageContext).Height;
                    if (itemSize < siteSize)
                    {
                        if (pageNumber > _currentPageNumber)
                        {
                            area = new Rect(0, (siteSize + itemSize) / 2, 0, 0);
                        }
                        else
                        {
                            area = new Rect(0, (itemSize - siteSize) / 2, 0, 0);
                        }
                    }
                    GotoPageInternal(pageNumber, area);
                }
                else
                {
                    // The same calculation is done along the width for horizontal orientation.
                    siteSize = _elementPageList.ActualWidth / _elementPageList.ActualZoom;
                    itemSize = (_elementPageList.Items[pageNumber - 1] as TorveRexPageContext).Width;
                    if (itemSize < siteSize)
                    {
                        if (pageNumber > _currentPageNumber)
                        {
                            area = new Rect((siteSize + itemSize) / 2, 0, 0, 0);
                        }
                        else
                        {
                            area = new Rect((itemSize - siteSize) / 2, 0, 0, 0);
                        }
                    }
                    GotoPageInternal(pageNumber, area);
                }
            }
        }

        private void GotoPageInternal(int pageNumber, Rect area)
        {
            // Both page fields are set before scrolling starts, so PageNumber reads report the
            // target page during the scroll. The callback releases the pin and refreshes
            // PageNumber and command states when the scroll ends.
            _actualPageNumber = pageNumber;
            _currentPageNumber = pageNumber;
            _elementPageList.BringIndexIntoView(pageNumber - 1, area, false, () =>
            {
                _actualPageNumber = null;
                RaisePropertyChanged("PageNumber");
                UpdateCommands();
            });
        }

        /// <summary>
        /// Scrolls to a position inside a page. The document calls this for links, and GoToBookmark
        /// calls it with isBookmark set; pageNumber is 1-based.
        /// </summary>
        private void GoToDestination(int pageNumber, double topOffset, bool isBookmark = false, ViewMode? viewMode = null)
        {
            if (_elementPageList != null)
            {
                _actualPageNumber = pageNumber;
                _currentPageNumber = pageNumber;
                // Bookmarks bring a viewport-sized rect whose top is topOffset into view directly.
                if (isBookmark)
                {
                    var height = _elementPageList.ActualHeight / _elementPageList.ActualZoom;
                    var width = _elementPageList.ActualWidth / _elementPageList.ActualZoom;
                    _elementPageList.BringIndexIntoView(pageNumber - 1, new Rect(0, topOffset, width, height), false, () =>
                    {
                        _actualPageNumber = null;
                    });
                }
                else
                {
                    // A link may carry a view mode, which is applied before scrolling. After the
                    // page is in view, the vertical offset is advanced by topOffset scaled by the
                    // current ZoomFactor. Example: topOffset 100 at zoom 1.5 scrolls 150 further.
                    if (viewMode != null)
                    {
                        if (ViewMode != viewMode.Value)
                        {
                            ViewMode = viewMode.Value;
                        }
                    }

                    _elementPageList.BringIndexIntoView(pageNumber - 1, Rect.Empty, false, () =>
                    {
                        _actualPageNumber = null;
                        ScrollToVerticalOffset(_elementPageList.ScrollViewer.VerticalOffset + topOffset * _elementPageList.ScrollViewer.ZoomFactor);
                    });
                }

                RaisePropertyChanged("PageNumber");
            }
        }

        /// <summary>
        /// Close the document and free the resource.
        /// </summary>
        public void CloseDocument()
        {
            // Unhooks the handlers that LoadDocument attached, empties the cache and closes the
            // document. UpdateDocument then leaves the page list with a null ItemsSource.
            if (Document != null)
            {
                Document.SelectionBackground = null;
                Document.RequestNavigate -= OnDocumentRequestNavigate;
                Document.PreparingPage -= OnPreparingPage;
                Document.PreparedPage -= OnPreparedPage;
                Document.ParsingError -= OnParsingError;
                Document._pdfParser.TextBlockAdded -= OnTextBlockAdded;
                Document.DocumentClearHighlights -= OnDocumentClearHighlights;
                _cacheDocument.Clear();
                DocumentInfo = null;
                Document.Close();
                Document = null;
                UpdateDocument();
            }
        }

        /// <summary>
        /// Displays a node of the document outline and jump to corresponding location, for a PDF file that has one.
        /// </summary>
        /// <param name="title">The structure of node title.</param>
        public void GoToBookmark(params string[] title)
        {
            // Walks the outline one level per title: each matching node's children become the
            // level searched for the next title. Only a match on the last title becomes the
            // target. A title that is not found leaves the level unchanged, and the next title is
            // searched there.
            if ((Document != null) && (Document._pdfParser.Outline.Count > 0))
            {
                var outlines = Document._pdfParser.Outline;
                PdfOutlineNode target = null;
                for (int i = 0; i < title.Length; i++)
                {
                    foreach (var node in outlines)
                    {
                        if (node.Title.Equals(title[i]))
                        {
                            outlines = node.Children;
                            if (i == title.Length - 1)
                            {
                                target = node;
                            }
                            break;
                        }
                    }
                }

                if (target != null)
                {
                    var page = target.TargetPage;
                    // The node's top offset is subtracted from the page height to measure from the
                    // page top, then scaled by PlatformIndependent.DPI. Example: height 792 and
                    // TopOffset 700 give 92 times DPI.
                    GoToDestination(page.PageIndex + 1, (page.PageRectangle.Height - target.TopOffset) * PlatformIndependent.DPI, true);
                }
            }
        }

        /// <summary>
        /// Gets a list of document bookmarks, for a PDF file that has one.
        /// </summary>
        /// <value>The list of document bookmarks.</value>
        public IEnumerable<Bookmark> Bookmarks
        {
            get 
            {
                // Yields only top-level outline nodes, each wrapped as it is enumerated; nothing
                // is yielded without a document.
                if (Document != null)
                {
                    foreach (var o in Document._pdfParser.Outline)
                    {
                        yield return new Bookmark() { Node = o };
                    }
                }
            }
        }

        /// <summary>
        /// Get all loaded pages.
        /// </summary>
        /// <returns>A collection of <see cref="FrameworkElement"/>.The resources that will be loaded are depends on the <see cref="RenderMode"/></returns>
        public IList<FrameworkElement> GetPages()
        {
            // Returns null, not an empty list, when no document is loaded.
            if (Document == null)
                return null;

            return Document.GetPages(null);
        }

        /// <summary>
        /// Get the <see cref="FrameworkElement"/> which has been loaded in memory.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <returns>The <see cref="FrameworkElement"/>. The resources that will be loaded are depends on the <see cref="RenderMode"/></returns>
        public FrameworkElement GetPage(int pageNumber)
        {
            if (Document == null)
                return null;

            // Page numbers are 1-based; numbers out of range return null instead of throwing.
            if (pageNumber < 1 || pageNumber > Document.Count)
                return null;

            return Document.GetPages(pageNumber - 1)[0];
        }

        /// <summary>
        /// Get the <see cref="FrameworkElement"/> in a pdf document for a pre-determined paper size.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="paperSize">A pre-determined paper size</param>
        /// <returns>The <see cref="FrameworkElement"/>.The resources that will be loaded are depends on the <see cref="RenderMode"/></returns>
        public async Task<FrameworkElement> GetPage(int pageNumber, Size paperSize)
        {
            // Stores the paper size for later system parsing. The element is fetched
            // synchronously, and the task only wraps the result.
            PaperWidth = paperSize.Width;
            PaperHeight = paperSize.Height;
            var element = GetPage(pageNumber);
            return await Task<FrameworkElement>.Factory.StartNew(() => element);
        }
        #endregion Method
    }
}
