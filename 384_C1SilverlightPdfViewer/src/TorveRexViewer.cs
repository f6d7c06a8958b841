/*
 * Displays a PDF by loading a stream into a TorveRexDocument, which becomes the ItemsSource of the
 * templated C1ListViewer page list, and keeps the control's Zoom, ViewMode and offset dependency
 * properties in step with that list in both directions, using _updatingZoomAndViewMode and offset
 * equality checks to stop values echoing back and forth. Text search gathers match offsets across
 * the joined text of all pages into _findIndexes, scanning pages at once until one has matches and
 * then one further page per tick of a 150 ms DispatcherTimer. Navigation, zoom, find, save, print
 * and open are exposed as commands registered in _commands, whose enabled state is refreshed
 * through UpdateCommands. OnApplyTemplate must run before the page list exists, and AttachEvents
 * creates the search timer that the search code expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.ComponentModel;
using System.Collections;
using System.Windows.Media.Animation;
using System.Globalization;
using System.IO;
using System.Windows.Ink;
using C1.Silverlight.PdfViewer.Resources;
using System.Windows.Threading;

namespace C1.Silverlight.PdfViewer
{
	/// <summary>
	/// Represents a control to display PDF documents.
	/// </summary>
	[TemplatePart(Name = PageListElementName, Type = typeof(C1ListViewer))]
	[TemplatePart(Name = SearchIndicatorElementName, Type = typeof(StackPanel))]
	[StyleTypedProperty(Property = "ScrollBarStyle", StyleTargetType = typeof(ScrollBar))]
	public class TorveRexViewer : Control, INotifyPropertyChanged
	{
		/// <summary>
		/// Offset change for each arrow key press in OnKeyDown, in the same units as
		/// HorizontalOffset and VerticalOffset; PageUp, PageDown and Space move by ViewportHeight
		/// instead.
		/// </summary>
		private const int keyboardDelta = 15;

		/// <summary>
		/// Every command built by CreateCommand is kept here so UpdateCommands can make each of
		/// them re-query its canExecute predicate.
		/// </summary>
		private List<DelegateCommand> _commands = new List<DelegateCommand>();

		/// <summary>
		/// Match positions for the current search, each the offset within its page plus the summed
		/// text length of all earlier pages from FindPreIndex, so one int locates a match anywhere
		/// in the document. Entries are appended in the order pages are searched, which starts at
		/// the first page with a hit and wraps past the end, so they are not necessarily in
		/// document order.
		/// </summary>
		private List<int> _findIndexes = new List<int>();

		/// <summary>
		/// Zero-based index of the page the search last scanned; OnFindTextChanged sets it to the
		/// first page with a hit and each timer tick advances it.
		/// </summary>
		private int _firstPageNumber;
		/// <summary>
		/// True once any page scanned by OnFindTextChanged produced a match.
		/// </summary>
		private bool _hasFoundText;
		/// <summary>
		/// Set by a timer tick that finds no page left to scan; the next tick then stops the timer
		/// and hides the indicator.
		/// </summary>
		private bool _searchForRest;
		/// <summary>
		/// Copies of FindText and BlackoutWords taken when a search starts; Search reads these, so
		/// pages scanned on later timer ticks use the same terms as the first pass.
		/// </summary>
		private string _findText;
		private string[] _blackoutWords;
		/// <summary>
		/// Created in AttachEvents with a 150 ms interval; OnFindTextChanged, CancelSearch and
		/// CloseDocument read it, and CloseDocument and RemoveEvents set it back to null.
		/// </summary>
		private DispatcherTimer _searchTimer;
		/// <summary>
		/// Holds the target page from the moment a navigation starts until the BringIndexIntoView
		/// completion callback sets it back to null.
		/// </summary>
		private int? _actualPageNumber;
		private bool _offsetOrZoomChanged;
		/// <summary>
		/// Target of a running zoom animation, null otherwise; the ActualZoom property returns it
		/// so a second zoom command during the animation steps from the target rather than from an
		/// intermediate value.
		/// </summary>
		private double? _actualZoom;
		private double _previousVerticalOffset;
		private double _previousHorizontalOffset;
		private double _previousZoom = -1;
		/// <summary>
		/// Context menu with a single Copy item, built in InitializePageListPart and shown on right
		/// mouse button release over the page list.
		/// </summary>
		private C1ContextMenu _copyMenu;

		/// <summary>
		/// Zoom steps offered by the increase and decrease zoom commands before MinZoom and MaxZoom
		/// are applied; the default MinZoom 0.25 and MaxZoom 8.0 equal its smallest and largest
		/// entries.
		/// </summary>
		internal static readonly List<double> DefaultFixedZooms = new List<double>() { 0.25, 0.5, 0.75, 1, 1.25, 1.5, 2.0, 4.0, 8.0 };

		/// <summary>
		/// Zoom steps bounded by MinZoom and MaxZoom, recomputed on every read. Example: MinZoom
		/// 0.3 and MaxZoom 3 drop 0.25 and prepend 0.3, then drop 4 and 8 and append 3, giving 0.3,
		/// 0.5, 0.75, 1, 1.25, 1.5, 2, 3. Reading it also copies the first and last step into the
		/// page list's MinZoom and MaxZoom.
		/// </summary>
		internal double[] FixedZooms
		{
			get
			{
                var fixedZooms = DefaultFixedZooms;
                // MinZoom is used only when positive; a bound equal to the current smallest step
                // changes nothing, since neither inner branch runs.
                if (MinZoom > 0 &&
                   (MinZoom < fixedZooms.Max() ||
                   MinZoom < MaxZoom))
                {
                    // A MinZoom below every step, such as 0.1, is added as a new first step and
                    // all other steps are kept.
                    if (MinZoom < fixedZooms.Min())
                    {
                        fixedZooms.Insert(0, MinZoom);
                    }
                    else if (MinZoom > fixedZooms.Min())
                    {
                        // Steps at or below MinZoom are removed so MinZoom becomes the smallest
                        // step; for example MinZoom 1 leaves 1, 1.25, 1.5, 2, 4, 8.
                        fixedZooms = fixedZooms.Where(x => x > MinZoom).ToList();
                        fixedZooms.Insert(0, MinZoom);
                    }
                }

                // MaxZoom is applied only when it is positive, above MinZoom and above the current
                // smallest step, so a MaxZoom not above MinZoom leaves the upper end unchanged.
                if (MinZoom < MaxZoom && MaxZoom > 0 && MaxZoom > fixedZooms.Min())
                {
                    if (MaxZoom > fixedZooms.Max())
                    {
                        fixedZooms.Add(MaxZoom);
                    }
                    else if (MaxZoom < fixedZooms.Max())
                    {
                        // Steps at or above MaxZoom are removed before MaxZoom is appended, so it
                        // becomes the largest step; for example MaxZoom 3 ends the list with 2, 3.
                        fixedZooms = fixedZooms.Where(x => x < MaxZoom).ToList();
                        fixedZooms.Add(MaxZoom);
                    }
                }

                // Pushing the bounds here keeps the page list's own zoom limits equal to the first
                // and last step, which OnMinZoomChanged and OnMaxZoomChanged rely on by simply
                // reading this property.
                if (_elementPageList != null)
                {
                    _elementPageList.MinZoom = fixedZooms.Min();
                    _elementPageList.MaxZoom = fixedZooms.Max();
                }

                return fixedZooms.ToArray();
            }
		}

		#region dependency properties

		/// <summary>
		/// Gets or sets the RenderMode property.
		/// </summary>
		public static readonly DependencyProperty RenderModeProperty =
			DependencyProperty.Register("RenderMode", typeof(RenderMode), typeof(TorveRexViewer),
			new PropertyMetadata(RenderMode.Default, (d, e) =>
			{
				// Hands the previous mode to OnRenderModeChanged, which swaps in or re-parses the
				// document for the new mode.
				var @this = d as TorveRexViewer;
				var oldValue = (RenderMode)e.OldValue;
				@this.OnRenderModeChanged(oldValue);
			}));

		/// <summary>
		/// Gets or sets the value of <see cref="RenderMode"/> .
		/// </summary>
		public RenderMode RenderMode
		{
			get { return (RenderMode)GetValue(RenderModeProperty); }
			set { SetValue(RenderModeProperty, value); }
		}

		/// <summary>
		/// Bound one-way to the page list's IsScrolling in InitializePageListPart; its change
		/// callback suspends document layout while the list scrolls.
		/// </summary>
		internal static readonly DependencyProperty IsScrollingProperty =
			DependencyProperty.Register("IsScrolling", typeof(bool), typeof(TorveRexViewer),
			new PropertyMetadata(false, (d, e) =>
			{
				var @this = d as TorveRexViewer;
				@this.IsScrollingChanged((bool)e.NewValue);
			}));

		/// <summary>
		/// Bound to the page list's IsZooming in the same way; it writes the same layout-suspension
		/// flag as IsScrolling.
		/// </summary>
		internal static readonly DependencyProperty IsZoomingProperty =
			DependencyProperty.Register("IsZooming", typeof(bool), typeof(TorveRexViewer),
			new PropertyMetadata(false, (d, e) =>
			{
				var @this = d as TorveRexViewer;
				@this.IsZoomingChanged((bool)e.NewValue);
			}));

        /// <summary>
        /// Builds every public command; each canExecute lambda reads live state, so it is
        /// re-evaluated whenever UpdateCommands raises CanExecuteChanged, for example after a page
        /// change, a load or a zoom change.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // First and previous page are enabled only beyond page 1; PageNumber is 0 when no page
            // lies under the list centre, which also disables them.
            FirstPageCommand = CreateCommand(p => PageNumber > 1, p =>
            {
                GoToPage(1);

            });

            PreviousPageCommand = CreateCommand(p => PageNumber > 1, p =>
            {
                GoToPage(PageNumber - 1);

            });

            // Next and last page need PageNumber below PageCount; with no document PageCount is 0,
            // so both stay disabled.
            NextPageCommand = CreateCommand(p => PageNumber < PageCount, p =>
            {
                GoToPage(PageNumber + 1);

            });

            LastPageCommand = CreateCommand(p => PageNumber < PageCount, p =>
            {
                GoToPage(PageCount);

            });

            // Enabled while Zoom is above the smallest step; each query recomputes FixedZooms and
            // so also pushes the bounds to the page list.
            DecreaseZoomCommand = CreateCommand(p =>
            {
                return Zoom > FixedZooms.First();

            }, p =>
            {
                DecreaseZoom();

            });

            // Enabled while Zoom is below the largest step, so with default bounds it is disabled
            // at 8.
            IncreaseZoomCommand = CreateCommand(p =>
            {
                return Zoom < FixedZooms.Last();

            }, p =>
            {
                IncreaseZoom();

            });

            // Both find commands require at least one match; FindCount grows as timer ticks add
            // matches from further pages.
            FindNextCommand = CreateCommand(p => (FindCount > 0), p =>
            {
                FindNext();
            });

            FindPreviousCommand = CreateCommand(p => (FindCount > 0), p =>
            {
                FindPrevious();
            });

            // Save requires a loaded document, while print and open are always enabled;
            // PrintDocument does nothing without a document.
            SaveCommand = CreateCommand(p => Document != null, p =>
            {
                SaveDocument();
            });

            PrintCommand = CreateCommand(p => true, p =>
            {
                PrintDocument();
            });


            OpenCommand = CreateCommand(p => true, p =>
            {
                OpenDocument();
            });
        }

		#endregion

		#region page list part

		private bool _isMouseInput = true;
		/// <summary>
		/// These names must match the names of the parts in the control template, since
		/// OnApplyTemplate looks the parts up by them.
		/// </summary>
		internal const string PageListElementName = "PageList";
		internal const string SearchIndicatorElementName = "SearchIndicator";

		/// <summary>
		/// True after a template is applied, reset to false when a required part is missing.
		/// </summary>
		internal bool _isLoaded;

		/// <summary>
		/// The templated page list; null until OnApplyTemplate finds it, and most methods check for
		/// null before using it.
		/// </summary>
		internal C1ListViewer _elementPageList;

		internal StackPanel _elementSearchIndicator;

		/// <summary>
		/// Initializes a new instance of the <see cref="TorveRexViewer"/> class.
		/// </summary>
		public TorveRexViewer()
		{
			// Selects the default style for this type; commands are created here so bindings see
			// them before any template is applied.
			DefaultStyleKey = typeof(TorveRexViewer);
			SetCustomDefaultValues();
		}

		/// <summary>
		/// Builds the visual tree of the control when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Collects the messages for every missing required part so one exception can report
			// them all.
			string errors = string.Empty;
			base.OnApplyTemplate();
			_isLoaded = true;

			// When the page list is found it is wired up at once, before the search indicator
			// lookup, so a missing indicator still leaves the list initialised even though an
			// exception follows.
			_elementPageList = GetTemplateChild<C1ListViewer>(PageListElementName, true, ref errors);
			if (_elementPageList != null)
			{
				InitializePageListPart();
			}

			_elementSearchIndicator = GetTemplateChild<StackPanel>(SearchIndicatorElementName, true, ref errors);

			// Any missing part marks the control as not loaded; with no template the method
			// returns quietly, in design mode it returns without throwing, and at run time it
			// throws InvalidOperationException listing the details.
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				if (Template == null)
				{
					return;
				}

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to TorveRexViewer.\nDetails: {0}", errors));
				}
			}
		}

		/// <summary>
		/// Fetches a named template child and passes it with the expected type to
		/// ApplyTemplateHelper.VerifyTemplateChild, which receives errors by reference for
		/// reporting; the result is the child cast to T, or null when it is absent or of another
		/// type.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Order matters: UpdateZoom first sets the list zoom from ViewMode, the bindings and event
		/// handlers then connect the list back to this control, the zoom bounds and explicit Zoom
		/// are applied, the copy menu is built, and UpdateDocument finally gives the list any
		/// document loaded before the template.
		/// </summary>
		private void InitializePageListPart()
		{
			UpdateZoom();

			// These bindings drive IsScrollingChanged and IsZoomingChanged, which suspend document
			// layout while the list scrolls or zooms.
			SetBinding(IsScrollingProperty, new Binding("IsScrolling") { Source = _elementPageList });
			SetBinding(IsZoomingProperty, new Binding("IsZooming") { Source = _elementPageList });

			_elementPageList.VerticalOffsetChanged += OnVerticalOffsetChanged;
			_elementPageList.HorizontalOffsetChanged += OnHorizontalOffsetChanged;
			_elementPageList.ZoomChanged += OnZoomChanged;

            _elementPageList.Loaded += OnPageListLoaded;
            _elementPageList.ItemContainerUnloading += OnPageListItemContainerUnloaded;
			_elementPageList.MinZoom = this.FixedZooms.Min();
			_elementPageList.MaxZoom = this.FixedZooms.Max();

            // In Normal mode UpdateZoom has just set 1.0; a Zoom of 1.5 differs, so the list is
            // set to 1.5. Fill and OneItem zoom types are left as they are.
            if (_elementPageList.Zoom.Type == C1ZoomUnitType.Value)
            {
                if (_elementPageList.Zoom.Value != this.Zoom)
                {
                    _elementPageList.Zoom = new C1ZoomUnit(this.Zoom);
                }
            }

            // The menu header comes from the localized resource class.
            string copyHeader = C1_Silverlight_PdfViewer.Copy;

            _elementPageList.MouseRightButtonUp += _elementPageList_MouseRightButtonUp;

            var copyMenuItem = new C1MenuItem() { Header = copyHeader };
            // Copy acts on the document's current text selection through ClipboardCopy.
            copyMenuItem.Click += (param0, param1) =>
            {
                ClipboardCopy();
            };

            this._copyMenu = new C1ContextMenu()
            {
                Items =
                {
                    copyMenuItem
                }
            };

            // Covers a document that LoadDocument stored before the template was applied, when
            // UpdateDocument had no list to assign it to.
            UpdateDocument();
        }

        /// <summary>
        /// Opens the copy menu at the pointer position measured relative to the page list; both
        /// must exist.
        /// </summary>
        void _elementPageList_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_copyMenu != null && _elementPageList != null)
            {
                _copyMenu.Show(_elementPageList, e.GetPosition(_elementPageList));
            }
        }

        #endregion page list part

        #region public events

        /// <summary>
        /// Occurs when raising a navigation request.
        /// </summary>
        public event EventHandler<RequestNavigateEventArgs> RequestNavigate;

		/// <summary>
		/// Raised when a text block is added to the page text extraction list after being parsed
		/// </summary>
		public event EventHandler<TextBlockAddedEventArgs> TextBlockAdded;
		
		/// <summary>
		/// Occurs when an error is raised while parsing a document or while saving.
		/// </summary>
		public event EventHandler<ParsingErrorEventArgs> ParsingError;

		/// <summary>
		/// Occurs before loading a page.
		/// </summary>
		public event EventHandler<PreparingPageEventArgs> PreparingPage;

		/// <summary>
		/// Occurs after loading a page.
		/// </summary>
		public event EventHandler<PreparedPageEventArgs> PreparedPage;

		#endregion

		#region pdfview doc

		/// <summary>
		/// Current document; LoadDocument replaces it, OnRenderModeChanged may swap in a cached
		/// one, and CloseDocument sets it to null.
		/// </summary>
		internal TorveRexDocument Document 
        {
            get;
            set;
        }

        /// <summary>
        /// The number of pages of the PDF document.
        /// </summary>
        public int PageCount
        {
            // 0 when no document is loaded, which disables the next and last page commands.
            get
            {
                if (Document == null)
                {
                    return 0;
                }
                return Document.Count;
            }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="P:PageNumber" /> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> PageNumberChanged;

        /// <summary>
        /// Cached 1-based page number; the PageNumber getter updates it from the list, while
        /// navigation methods set it directly before their scroll completes.
        /// </summary>
        private int _currentPageNumber;

        /// <summary>
        /// Gets the current pages of the PDF document that are shown.
        /// </summary>        
        public int PageNumber
        {
            // Reading this getter has side effects: it takes the page under the centre of the page
            // list and, if that differs from the cached value, stores it, raises PageNumberChanged
            // with old and new values and refreshes all commands. RaisePropertyChanged reads it
            // for this reason.
            get
            {
                var pageNumber = GetPageNumber();

                if (pageNumber != _currentPageNumber)
                {
                    var oldValue = _currentPageNumber;
                    _currentPageNumber = pageNumber;

                    if (PageNumberChanged != null)
                    {
                        PageNumberChanged(this, new PropertyChangedEventArgs<int>
                        {
                            OldValue = oldValue,
                            NewValue = _currentPageNumber
                        });
                    }

                    this.UpdateCommands();
                }
                return _currentPageNumber;
            }
        }

        /// <summary>
        /// The text of the current selected text.
        /// </summary>
        public string SelectedText
        {
            // Empty rather than null when no document is loaded.
            get
            {
                if (Document == null)
                {
                    return string.Empty;
                }
                return Document.GetSelectedText();
            }
        }

        private bool _fastMode = true;

        /// <summary>
        /// If true, PdfView will not guarantee to anti-aliasing the bitmap on 
        /// rotation or zooming
        ///
        /// default : true
        /// </summary>
        public bool FastMode
        {
            // Stored here and applied to each document LoadDocument creates, as well as forwarded
            // to the current one.
            get { return _fastMode; }
            set {
                _fastMode = value;
                if (Document != null) Document.FastMode = value;
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Gets the form fields of the current pages of the PDF document.
        /// </summary>
        public IEnumerable<FormField> FormFields
        {
            // Iterator over the form fields of all pages. With no document it yields a single null
            // element and nothing else. Radio buttons sharing one full field name are merged into
            // a FormFieldGroup that holds each of their controls and annotations.
            get
            {
                if (Document == null)
                {
                    yield return null;
                }

                var document = Document;
                var dicFormFields = new List<FormField>();
                if (document != null)
                {
                    // Fields are yielded page by page, as soon as each page's entries are built.
                    foreach (var loader in document)
                    {
                        var firstNewField = dicFormFields.Count;
                        // Keys are annotations and values are the controls created for them on
                        // that page.
                        foreach (var formField in loader._pageElement._dicFormFieldControl)
                        {
                            if (formField.Value is RadioButton)
                            {
                                var fieldName = AnnotationHelper.GetFieldFullName(formField.Key);
                                // The group lookup scans every entry built so far, so radio
                                // buttons of one name on different pages share one group; an entry
                                // of that name that is not a group gives null and a new group is
                                // made.
                                var formFieldGroup = dicFormFields.FirstOrDefault(x => x.FieldName == fieldName) as FormFieldGroup;
                                if (formFieldGroup == null)
                                {
                                    formFieldGroup = new FormFieldGroup();
                                    dicFormFields.Add(formFieldGroup);
                                    formFieldGroup.Annotation = formField.Key;
                                }

                                formFieldGroup.FieldControls.Add(formField.Value);
                                formFieldGroup.Annotations.Add(formField.Key);
                            }
                            else
                            {
                                var formField2 = new FormField();
                                formField2.Annotation = formField.Key;
                                formField2.FieldControl = formField.Value;
                                dicFormFields.Add(formField2);
                            }
                        }
                        // Only entries added while handling this page are yielded; a group created
                        // on an earlier page that gains buttons here is not yielded again.
                        for (int i = firstNewField; i < dicFormFields.Count; i++)
                        {
                            yield return dicFormFields[i];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Keys already handled by the base class are ignored.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Handled)
                return;

            switch (e.Key)
            {
                case Key.Left:
                    // Arrow keys move by keyboardDelta and mark the event handled; setting the
                    // offset property scrolls the list through OnHorizontalOffsetChanged or
                    // OnVerticalOffsetChanged.
                    HorizontalOffset -= keyboardDelta;
                    e.Handled = true;
                    break;

                case Key.Right:
                    HorizontalOffset += keyboardDelta;
                    e.Handled = true;
                    break;

                case Key.Up:
                    VerticalOffset -= keyboardDelta;
                    e.Handled = true;
                    break;

                case Key.Down:
                    VerticalOffset += keyboardDelta;
                    e.Handled = true;
                    break;

                // Page keys move by one viewport height and leave the event unhandled, so it still
                // bubbles to parents. No clamping to the scrollable range is done here.
                case Key.PageDown:
                case Key.Space:
                    VerticalOffset += ViewportHeight;
                    break;

                case Key.PageUp:
                    VerticalOffset -= ViewportHeight;
                    break;

                case Key.Insert:
                case Key.C:

                    // Ctrl or Apple with C or Insert copies the selection; without those modifiers
                    // the keys do nothing here.
                    if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Apple)) != 0)
                    {
                        ClipboardCopy();
                    }

                    break;
            }
        }

        /// <summary>
        /// Copy the current selected text into the Clipboard. 
        /// </summary>
        public void ClipboardCopy()
        {
            // No-op when no document is loaded.
            if (Document != null)
            {
                Document.ClipboardCopy();
            }
        }

		private bool _autoContentRotation = false;

		/// <summary>
		/// Gets or sets the AutoContentRotation property. 
		/// This property automatically rotates displayed page contents when the page indicates a display rotation.
		/// </summary>
		public bool AutoContentRotation
		{
			get { return _autoContentRotation; }
			set
			{
				// Stored so LoadDocument can apply it to each new document, and forwarded to the
				// current one.
				_autoContentRotation = value;
				if (Document != null)
				{
					Document.AutoContentRotation = value;
				}
			}
		}

        /// <summary>
        /// Print the document.
        /// </summary>
        public void PrintDocument(string documentName = "")
        {
            // Does nothing without a document; the empty default name is passed through to the
            // document unchanged.
            if (Document != null) Document.PrintDocument(documentName);
        }
        /// <summary>
        /// Saves the current document.
        /// </summary>
        public void SaveDocument()
        {
			// Any exception from the dialog, opening the file or saving is shown in a message box
			// and not rethrown.
			try
			{
				if (Document == null)
				{
					return;
				}
				// The format yields the filter "(*.pdf)|*.pdf".
				var dialog = new SaveFileDialog()
				{
					Filter = string.Format("(*.{0})|*.{0}", "pdf")
				};

				// ShowDialog returns a nullable bool, so only an explicit true saves; cancelling
				// leaves everything unchanged. The chosen file stream is disposed once saving
				// returns.
				if (dialog.ShowDialog() == true)
				{
					using (var fileStream = dialog.OpenFile())
					{
						SaveDocument(fileStream);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
        }


		/// <summary>
		/// Saves the current document.
		/// </summary>
		/// <param name="stream">The stream for saving.</param>
		public void SaveDocument(Stream stream)
        {
            // The stream is not disposed here; the caller owns it.
            if (Document != null)
            {
                Document.SaveDocument(stream);
            }
        }


        /// <summary>
        /// Lets the user pick a PDF and loads it; cancelling does nothing. A failure raises
        /// ParsingError with the exception and is then rethrown to the caller.
        /// </summary>
        public void OpenDocument()
        {
            try
            {
                var dialog = new OpenFileDialog()
                {
                    Filter = "PDF files|*.pdf"
                };

                if (dialog.ShowDialog() == true)
                {
                    //load the file
                    using (FileStream fileStream = dialog.File.OpenRead())
                    {
                        // The file stream is disposed when LoadDocument returns.
                        LoadDocument(fileStream);
                    } //using
                } //if
            }
            catch (Exception ex)
            {
                OnParsingError(this, new ParsingErrorEventArgs(ex));
                throw;
            }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="P:PageCount" /> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> PageCountChanged;

        /// <summary>
        /// Loads the specified PDF document.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="password">The password string of PDF.</param>
        public void LoadDocument(string fileName, string password = null)
        {
            // Opens the file read-only and disposes it after loading.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                LoadDocument(fileStream, password);
            } //using
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the path or URI of the PDF document to load.
        /// </summary>
        public Uri Source
		{
			// Setting a non-null Uri loads the PDF at once through OnDocumentPropertyChanged.
			get { return (Uri)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets the Source property.
		/// </summary>
		public static readonly DependencyProperty SourceProperty =
			DependencyProperty.Register("Source", typeof(Uri), typeof(TorveRexViewer),
			new PropertyMetadata(OnDocumentPropertyChanged));

		/// <summary>
		/// Loads the resource stream for the new Uri through Application.GetResourceStream; setting
		/// Source to null does not close the open document.
		/// </summary>
		private static void OnDocumentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var @this = d as TorveRexViewer;
			if (e.NewValue != null)
			{
				var uri = e.NewValue as Uri;
				@this.LoadDocument(Application.GetResourceStream(uri).Stream);
			}
		}

        /// <summary>
        /// Load the specified PDF document.
        /// </summary>
        /// <param name="stream">The stream of the PDF document.</param>
        /// <param name="password">The password string of PDF.</param>
        public void LoadDocument(Stream stream, string password = null)
        {
            // Builds and shows a new document from the stream: reset cache and search, create the
            // document with IsPageInViewport and GoToDestination as callbacks, attach gestures and
            // document events, assign it to the list, read document info, then, if there are
            // pages, scroll to the start, go to page 1 and report the page count change. Only
            // PdfParserException raises ParsingError; it and any other exception propagate.
            try
            {
                // Captured before Document is replaced so PageCountChanged can report the old
                // count.
                var previousPageCount = PageCount;
                if (_cacheDocument == null)
                {
                    _cacheDocument = new Dictionary<RenderMode, TorveRexDocument>();
                }
                else
                {
                    // On later loads the cache is emptied and the previous offsets, zoom and view
                    // mode are reset.
                    _cacheDocument.Clear();
                    _previousVerticalOffset = _previousHorizontalOffset = _previousZoom = -1;
                    _previousViewMode = ViewMode.Normal;
                }

                // Clearing FindText while the old document is still current runs OnFindTextChanged
                // against it, which stops the search timer and zeros the find counts.
                if (Document != null && _elementPageList != null)
                {
                    FindText = "";
                }

                // The document receives the current RenderMode and FastMode, plus IsPageInViewport
                // and GoToDestination, which it can call back into this control.
                Document = new TorveRexDocument(stream, password, RenderMode, IsPageInViewport, _fastMode, GoToDestination);
                Document.AutoContentRotation = _autoContentRotation;
                // Without a page list, gestures are attached later by OnPageListLoaded.
                if (_elementPageList != null)
                {
                    AddEvents();
                }

                Document.SelectionBackground = SelectionBackground;

                // Document events are re-raised from this control with the viewer as sender;
                // CloseDocument removes the same handlers.
                Document.RequestNavigate += OnDocumentRequestNavigate;
                Document.PreparingPage += OnPreparingPage;
                Document.PreparedPage += OnPreparedPage;
                Document.ParsingError += OnParsingError;
                Document._pdfParser.TextBlockAdded += OnTextBlockAdded;

                this.UpdateDocument();

                this.DocumentInfo = new DocumentInfo(Document._pdfParser.Info);

                // A document with no pages skips scrolling, page change and PageCountChanged, but
                // is still stored in the cache.
                if (PageCount > 0)
                {
                    // Assigning 0 fires the offset callbacks only if the values were not already
                    // 0, so the explicit scroll calls make sure the list itself returns to the
                    // start.
                    HorizontalOffset = 0;
                    VerticalOffset = 0;

                    ScrollToHorizontalOffset(HorizontalOffset);
                    ScrollToVerticalOffset(VerticalOffset);

                    // If _currentPageNumber already equals 1, GoToPage only raises PropertyChanged
                    // for PageNumber instead of scrolling.
                    GoToPage(1);

                    RaisePropertyChanged("PageNumber");

                    if (PageCountChanged != null)
                    {
                        PageCountChanged(this, new PropertyChangedEventArgs<int>
                        {
                            OldValue = previousPageCount, NewValue = PageCount
                        });
                    }

                    UpdateCommands();
                }

                // Stores the document under the RenderMode it was parsed with, which
                // OnRenderModeChanged consults.
                _cacheDocument.Add(RenderMode, Document);
            } catch (PdfParserException ex)
            {
                OnParsingError(this, new ParsingErrorEventArgs(ex));
                throw;
            } //catch
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Documents keyed by the RenderMode they were parsed with; emptied by LoadDocument and
        /// CloseDocument.
        /// </summary>
        private Dictionary<RenderMode, TorveRexDocument> _cacheDocument;

        /// <summary>
        /// Returns the 1-based number of the item under the centre of the page list, or 0 when
        /// there is no list or no item there. Example: an 800 by 600 list probes (400, 300); item
        /// index 2 gives page 3.
        /// </summary>
        private int GetPageNumber()
        {
            if (_elementPageList == null)
            {
                return 0;
            }

            Point point = new Point(_elementPageList.ActualWidth / 2, _elementPageList.ActualHeight / 2);
            int index = _elementPageList.GetIndexAt(point);

            if (index < 0)
            {
                return 0;
            }

            return index + 1;
        }

        /// <summary>
        /// Gets the value of the information of the PDF document.
        /// </summary>
        public DocumentInfo DocumentInfo { get; private set; }

        /// <summary>
        /// Gets the pages of the range that is specified by the pageNumber.
        /// </summary>
        /// <param name="pageNumber">The pageNumber that needs to be shown.</param>
        public void GoToPage(int pageNumber)
        {
			// Numbers outside 1 to PageCount are ignored, as is any call before the list has
			// items.
			if (pageNumber < 1 || pageNumber > PageCount)
			{
				return;
			}

            if (_elementPageList != null && _elementPageList.Items.Count > 0)
            {
                Rect area = Rect.Empty;

				// Going to the page already current, or calling while the list's ActualZoom is 0,
				// only re-raises PageNumber.
				if (pageNumber == _currentPageNumber || _elementPageList.ActualZoom == 0)
				{
					RaisePropertyChanged("PageNumber");
					return;
				}

				// Orientation decides whether heights or widths are compared; the code after this
				// block handles Horizontal.
				if (Orientation == Orientation.Vertical)
                {
                    // Viewport height in unscaled page units. When the page is shorter, a
                    // zero-size target rect with a vertical position is passed on: forward moves
                    // use (height + height2) / 2, backward moves (height2 - height) / 2. Example:
                    // 600 px at zoom 1.5 is 400; a 300-unit page gives 350 forward and -50
                    // backward. Taller pages use Rect.Empty.
                    double height = _elementPageList.ActualHeight / _elementPageList.ActualZoom;

                    double height2 = (_elementPageList.Items[pageNumber - 1] as TorveRexPageContext).Height;

                    if (height2 < height)
                    {
                        if (pageNumber > _currentPageNumber)
                        {
                            area = new Rect(0, (height + height2) / 2, 0, 0);
                        }
                        else
                        {
                            area = new Rect(0, (height2 - height) / 2, 0, 0);
                        }
                    }

                    GotoPageInternal(pageNumber, area);

                    return;
                }

                // Same computation along the horizontal axis, using the list width and the page
                // width.
                double width = _elementPageList.ActualWidth / _elementPageList.ActualZoom;
                double width2 = (_elementPageList.Items[pageNumber - 1] as TorveRexPageContext).Width;

                if (width2 < width)
                {
                    if (pageNumber > _currentPageNumber)
                    {
                        area = new Rect((width + width2) / 2, 0, 0, 0);
                    }
                    else
                    {
                        area = new Rect((width2 - width) / 2, 0, 0, 0);
                    }
                }

                GotoPageInternal(pageNumber, area);
            }
        }

        /// <summary>
        /// Records the target as current before scrolling so reads of _currentPageNumber during the
        /// animation see it; the completion callback clears _actualPageNumber, raises PageNumber,
        /// which re-reads the page under the list centre, and refreshes commands.
        /// </summary>
        private void GotoPageInternal(int pageNumber, Rect area)
        {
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
        /// Called by the document for link destinations and by GoToBookmark; topOffset is in list
        /// units before zoom. Nothing happens without a page list.
        /// </summary>
        private void GoToDestination(int pageNumber, double topOffset, bool isBookmark = false, ViewMode? viewMode = null)
        {
            if (_elementPageList != null)
            {
                _actualPageNumber = pageNumber;
                _currentPageNumber = pageNumber;

                // Bookmarks pass a target rect the size of the viewport in unscaled units, placed
                // topOffset down the page.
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
                    // A destination may carry a view mode, which is applied before scrolling;
                    // changing ViewMode resets the list zoom through OnViewModeChanged.
                    if (viewMode != null && viewMode.HasValue && ViewMode != viewMode.Value)
                    {
                        ViewMode = viewMode.Value;
                    }

                    // The page is first brought into view, then scrolled further by topOffset
                    // times the zoom. Example: offset 1000 after the jump, topOffset 100 at zoom 2
                    // gives 1200.
                    _elementPageList.BringIndexIntoView(pageNumber - 1, Rect.Empty, false, () =>
                    {
                        _actualPageNumber = null;

                        ScrollToVerticalOffset(_elementPageList.ScrollViewer.VerticalOffset + topOffset * _elementPageList.ActualZoom);
                    });
                }

                RaisePropertyChanged("PageNumber");
            }
        }

        /// <summary>
        /// Close the current opening PDF document.
        /// </summary>
        public void CloseDocument()
        {
            // Detaches the document's events, stops and discards the search timer, empties the
            // cache, closes the document and clears the list's ItemsSource. Gesture helpers stay
            // attached, and PageCountChanged is not raised.
            if (Document != null)
            {
                Document.SelectionBackground = null;

                Document.RequestNavigate -= OnDocumentRequestNavigate;
                Document.PreparingPage -= OnPreparingPage;
                Document.PreparedPage -= OnPreparedPage;
                Document.ParsingError -= OnParsingError;
                Document._pdfParser.TextBlockAdded -= OnTextBlockAdded;

                // The search indicator is hidden here without a null check, so this path expects
                // the SearchIndicator part to exist whenever the timer does.
                if (_searchTimer != null)
                {
                    if (_searchTimer.IsEnabled)
                        _searchTimer.Stop();
                    _elementSearchIndicator.Visibility = Visibility.Collapsed;
                    _searchTimer.Tick -= _searchTimer_Tick;
                    _searchTimer = null;
                }

                _cacheDocument.Clear();
                this.DocumentInfo = null;
                Document.Close();
                Document = null;
                UpdateDocument();
            } //if
        }

        /// <summary>
        /// Gets the bookmark of PDF document according to the title.
        /// </summary>
        /// <param name="title">The title of the bookmark.</param>
        public void GoToBookmark(params string[] title)
        {
            // Walks the outline one title per level: at each level the first item whose Title
            // equals the segment, case-sensitively, becomes the parent for the next segment. A
            // segment with no match leaves the level unchanged, and only a match on the last
            // segment selects a node. No titles, or an empty outline, does nothing.
            if (Document != null && Document._pdfParser.Outline.Count > 0)
            {
                var node = Document._pdfParser.Outline;
                PdfOutlineNode outlineNode = null;
                for (int i = 0; i < title.Length; i++)
                {
                    foreach (var item in node)
                    {
                        if (item.Title.Equals(title[i]))
                        {
                            node = item.Children;
                            if (i == title.Length - 1)
                            {
                                outlineNode = item;
                            }
                            break;
                        }
                    }
                }

                if (outlineNode != null)
                {
                    var page = outlineNode.TargetPage;
                    // The outline's TopOffset is subtracted from the page rectangle height and the
                    // result scaled by PlatformIndependent.DPI, then used by GoToDestination as
                    // the vertical position of the target rect. Example: height 792 and TopOffset
                    // 700 give 92 times DPI.
                    GoToDestination(page.PageIndex + 1, (page.PageRectangle.Height - outlineNode.TopOffset) * PlatformIndependent.DPI, true);
                }
            }
        }
        /// <summary>
        /// Gets the bookmarks of the current PDF document.
        /// </summary>
        public IEnumerable<Bookmark> Bookmarks
        {
            // Lists only the top-level outline nodes, each wrapped in a Bookmark; empty when no
            // document is loaded.
            get
            {
                if (Document != null)
                {
                    foreach (var outline in Document._pdfParser.Outline)
                    {
                        yield return new Bookmark() { Node = outline };
                    } //foreach
                } //if

                yield break;
            }
        }

        /// <summary>
        /// Get all of the page-elements in the document.
        /// </summary>
        /// <returns>
        /// Get all pages.
        /// </returns>
        public IList<FrameworkElement> GetPages()
        {
            // Null, not an empty list, when no document is loaded.
            if (Document == null)
            {
                return null;
            }

            return Document.GetPages();
        }

        /// <summary>
        /// Get the specific page-element.
        /// </summary>
        /// <param name="pageNumber">The specific page number.</param>
        /// <returns>
        /// Get the specific page element by the provided page number.
        /// </returns>
        public FrameworkElement GetPage(int pageNumber)
        {
            // pageNumber is 1-based; out-of-range numbers and a missing document give null.
            if (Document == null)
            {
                return null;
            }

            if (pageNumber < 1 || pageNumber > Document.Count)
            {
                return null;
            }

            var list = Document.GetPages(pageNumber - 1);
            return list[0];
        }

        private double ActualZoom
        {
            // While an animation runs this returns its target; otherwise the list's zoom rounded
            // to two decimals, so 1.2499 reads as 1.25 and the next increase goes to 1.5 rather
            // than back to 1.25.
            get
            {
                if (_actualZoom != null) return _actualZoom.Value;
                return Math.Round(_elementPageList.ActualZoom, 2);
            } //get
        }

        /// <summary>
        /// Picks the largest step below the current zoom, falling back to the smallest step.
        /// Example with default steps: zoom 1.1 gives 1, and 0.25 stays 0.25. The animation is
        /// centred on the middle of the list.
        /// </summary>
        private void DecreaseZoom()
        {
            double zoom = FixedZooms.First();
            foreach (var item in FixedZooms.Reverse())
            {
                double d = (double)item;
                if (d < ActualZoom)
                {
                    zoom = d;
                    break;
                }
            }

            if (_elementPageList != null)
            {
                Point point = new Point(_elementPageList.ActualWidth / 2, _elementPageList.ActualHeight / 2);
                // Set before the animation starts so ActualZoom reports the target until the
                // completion callback clears it.
                _actualZoom = zoom;
                _elementPageList.ZoomAnimation(zoom, point, delegate
                {
                    _actualZoom = null;
                });
            }
        }

        /// <summary>
        /// Picks the smallest step above the current zoom, falling back to the largest; with
        /// default steps 1.1 gives 1.25 and 8 stays 8.
        /// </summary>
        private void IncreaseZoom()
        {
            double zoom = FixedZooms.Last();
            foreach (var item in FixedZooms)
            {
                double d = (double)item;
                if (d > ActualZoom)
                {
                    zoom = d;
                    break;
                }
            }

            if (_elementPageList != null)
            {
                Point point = new Point(_elementPageList.ActualWidth / 2, _elementPageList.ActualHeight / 2);
                _actualZoom = zoom;
                _elementPageList.ZoomAnimation(zoom, point, delegate
                {
                    _actualZoom = null;
                });
            }
        }

        /// <summary>
        /// Animates to any zoom around the given point; unlike the commands it does not snap to
        /// FixedZooms here. completed may be null and runs after _actualZoom is cleared. Nothing
        /// happens without a page list.
        /// </summary>
        public void ZoomAt(double targetZoom, Point screenPoint, System.Action completed)
        {
            if (_elementPageList != null)
            {
                _actualZoom = targetZoom;

                _elementPageList.ZoomAnimation(targetZoom, screenPoint, delegate
                {
                    _actualZoom = null;
                    if (completed != null) completed();
                });
            }
        }

        /// <summary>
        /// Scrolling and zooming write the same flag, so whichever of the two changed last decides
        /// whether document layout is suspended.
        /// </summary>
        private void IsScrollingChanged(bool isScrolling)
        {
            if (Document != null)
            {
                Document.IsLayoutSuspended = isScrolling;
            }
        }

        private void IsZoomingChanged(bool isZooming)
        {
            if (Document != null)
            {
                Document.IsLayoutSuspended = isZooming;
            }
        }

        /// <summary>
        /// Acts only on a real change with a parsed document and a stream: the stream is rewound,
        /// then a document cached for the new mode is swapped in and its pages refreshed, or the
        /// same stream and password are parsed again through LoadDocument, which resets the cache.
        /// </summary>
        internal void OnRenderModeChanged(RenderMode oldValue)
        {
            if (oldValue != RenderMode && Document != null && Document._pdfParser != null)
            {
                var stream = Document._pdfParser.DocumentStream;
                var password = Document._pdfParser.Password;
                if (stream != null)
                {
                    stream.Position = 0;
                    if (_cacheDocument != null && _cacheDocument.Keys.Contains(RenderMode))
                    {
                        Document = _cacheDocument[RenderMode];
                        UpdateDocument();
                        UpdatePages();
                    }
                    else
                    {
                        LoadDocument(stream, password);
                    } //else
                } //if
            } //if
        }

        /// <summary>
        /// Last ViewMode for which UpdatePages reapplied the zoom; LoadDocument resets it to
        /// Normal.
        /// </summary>
        private ViewMode _previousViewMode;

        /// <summary>
        /// Keeps content only for visible pages plus one page on each side: pages outside that
        /// range have their first Grid emptied, and pages inside are queued on the document's
        /// operation loader with the current zoom and offsets.
        /// </summary>
        private void UpdatePages()
        {
            if (_elementPageList == null)
            {
                return;
            }

            if (_previousViewMode != ViewMode)
            {
                _previousViewMode = ViewMode;
                UpdateZoom();
            }

            if (_elementPageList != null)
            {
                int start = -1;
                int end = -1;

                // Finds the first unbroken run of visible items; the scan stops at the first
                // hidden item after it.
                for (int i = 0; i < _elementPageList.Items.Count; i++)
                {
                    if (IsPageInViewport(i))
                    {
                        if (start == -1)
                        {
                            start = i;
                        }
                        else
                        {
                            end = i;
                        }
                    }
                    else
                    {
                        if (start != -1)
                        {
                            break;
                        }
                    }
                }

                // A single visible item leaves end at -1, so end is set to start. Example: 10
                // items with only item 4 visible give 4..4, padded to 3..5; with items 3 to 5
                // visible the range is 2..6.
                if (end < start)
                {
                    end = start;
                }

                // With nothing visible, start and end stay -1 and the clamps give 0..0, so only
                // the first page is loaded.
                start = Math.Max(start - 1, 0);
                end = Math.Min(end + 1, _elementPageList.Items.Count - 1);

                for (int j = 0; j < _elementPageList.Items.Count; j++)
                {
                    var container = _elementPageList.Items[j];
                    var pageContext = container as TorveRexPageContext;
                    var page = pageContext != null ? pageContext.Page as PdfPageElement : null;

                    if (page != null)
                    {
                        if (j < start || j > end)
                        {
                            if (page.Children.Count > 0)
                            {
                                Grid grid = page.Children[0] as Grid;
                                if (grid != null)
                                {
                                    grid.Children.Clear();
                                }
                            } //if
                        }
                        else
                        {
                            Document._operationLoader.Add(page, _elementPageList.ActualZoom, VerticalOffset, HorizontalOffset);
                        } //else
                    } //if
                }//for
            } //if
        }

        /// <summary>
        /// An index counts as visible when it lies between the items under the list's top-left and
        /// bottom-right corners; the document calls this through the delegate passed at
        /// construction.
        /// </summary>
        private bool IsPageInViewport(int index)
        {
            if (_elementPageList == null)
                return false;

            var top = _elementPageList.GetIndexAt(new Point(0, 0));
            var bottom = _elementPageList.GetIndexAt(new Point(_elementPageList.ActualWidth, _elementPageList.ActualHeight));

            return (index >= top && index <= bottom);
        }

        /// <summary>
        /// Without a page list nothing is assigned and PageCount is not announced;
        /// InitializePageListPart calls this again once the list exists.
        /// </summary>
        private void UpdateDocument()
        {
            if (_elementPageList != null)
            {
                _elementPageList.ItemsSource = Document;
                RaisePropertyChanged("PageCount");
            }
        }

        /// <summary>
        /// When the list loads, the page under its centre and the stored offsets are applied to it,
        /// and gestures are attached if a document exists.
        /// </summary>
        private void OnPageListLoaded(object sender, RoutedEventArgs e)
        {
            GoToPage(PageNumber);

            ScrollToVerticalOffset(VerticalOffset);
            ScrollToHorizontalOffset(HorizontalOffset);

            if (Document != null)
            {
                AddEvents();
            } //if
        }

        /// <summary>
        /// When a page container unloads, a loaded page is detached from its ContentControl and its
        /// context closed.
        /// </summary>
        private void OnPageListItemContainerUnloaded(object sender, EventArgs e)
        {
            var item = sender as C1ListViewerItem;
            var pageContext = item.Content as TorveRexPageContext;
            if (pageContext != null && pageContext.IsPageLoaded)
            {
                ContentControl itemParent = pageContext.Page.Parent as ContentControl;
                if (itemParent != null)
                {
                    //Cancel the binding, or the resource of the thumbnail cannot be released
                    Util.CancelBindings(item);
                    itemParent.Content = null;
                    pageContext.Close();
                }
            }
        }

        /// <summary>
        /// Maps the list's zoom kind back onto this control: Fill means FitWidth, OneItem means
        /// OnePage, and a plain value means Normal with Zoom equal to that value. Fill and OneItem
        /// copy the list's actual zoom into Zoom.
        /// </summary>
        private void OnZoomChanged(object sender, EventArgs e)
        {
            if (_elementPageList != null)
            {
                // Set while writing ViewMode and Zoom so their change handlers do not push the
                // same values back into the list.
                _updatingZoomAndViewMode = true;

                var zoom = _elementPageList.Zoom;

                var actualZoom = _elementPageList.ActualZoom;

                if (zoom.IsFill)
                {
                    if (ViewMode != ViewMode.FitWidth)
                    {
                        ViewMode = ViewMode.FitWidth;
                    } //if

                    // Example: in FitWidth a list zoom of 1.37 is copied to Zoom, which raises
                    // ZoomChanged but leaves the list zoom as Fill.
                    if (Zoom != actualZoom)
                    {
                        Zoom = actualZoom;
                    }
                }
                else
                {
                    if (zoom.IsOneItem)
                    {
                        if (ViewMode != ViewMode.OnePage)
                        {
                            ViewMode = ViewMode.OnePage;
                        } //if

                        if (Zoom != actualZoom)
                        {
                            Zoom = actualZoom;
                        }
                    }
                    else
                    {
                        if (ViewMode != ViewMode.Normal)
                        {
                            ViewMode = ViewMode.Normal;
                        } //if

                        if (Zoom != zoom.Value)
                        {
                            Zoom = zoom.Value;
                        }
                    }
                }

                _updatingZoomAndViewMode = false;
                _offsetOrZoomChanged = true;

                RaisePropertyChanged("PageNumber");
            }
        }

        /// <summary>
        /// True only while OnZoomChanged(object, EventArgs) is copying list state into ViewMode and
        /// Zoom.
        /// </summary>
        private bool _updatingZoomAndViewMode;

        /// <summary>
        /// Copies the scroll viewer offset into HorizontalOffset; the resulting
        /// ScrollToHorizontalOffset call does nothing because the offsets are already equal, which
        /// ends the round trip.
        /// </summary>
        private void OnHorizontalOffsetChanged(object sender, System.EventArgs e)
        {
            _offsetOrZoomChanged = true;
            this.HorizontalOffset = _elementPageList.ScrollViewer.HorizontalOffset;
            RaisePropertyChanged("PageNumber");
        }

        /// <summary>
        /// Same round trip for the vertical offset.
        /// </summary>
        private void OnVerticalOffsetChanged(object sender, System.EventArgs e)
        {
            _offsetOrZoomChanged = true;
            this.VerticalOffset = _elementPageList.ScrollViewer.VerticalOffset;
            RaisePropertyChanged("PageNumber");
        }

        /// <summary>
        /// Applies only in Extended render mode with a document; setting the words to null leaves
        /// earlier replacements as they are.
        /// </summary>
        private void OnBlackoutWordsChanged(string[] old)
        {
            if (RenderMode != RenderMode.Extended)
            {
                return;
            }

            var document = Document;
            if (document == null)
            {
                return;
            }
            if (BlackoutWords != null)
            {
                document.ReplaceBlackoutwords(this.BlackoutWords);
                for (int i = 0; i < this.BlackoutWords.Length; i++)
                {
                    // Each word is replaced by the same number of spaces so later text offsets do
                    // not shift; for example "secret" becomes six spaces. The whole stored text
                    // ends up lower-cased.
                    document.Text = document.Text.ToLower().Replace(this.BlackoutWords[i].ToLower(), new string(' ', this.BlackoutWords[i].Length));
                }
            }
        }

        /// <summary>
        /// Stops a running background search and clears the counts and FindText; with the timer
        /// idle nothing changes. The timer must already exist.
        /// </summary>
        internal void CancelSearch()
        {
            if (_searchTimer.IsEnabled)
            {
                _searchTimer.Stop();
                _elementSearchIndicator.Visibility = Visibility.Collapsed;
                this.FindNumber = this.FindCount = 0;
                this.FindText = "";
                _findNumberOfPageList = 0;
                this.UpdateCommands();
            }
        }

        /// <summary>
        /// 1-based current match for the Find overloads that take a page list, kept apart from
        /// FindNumber.
        /// </summary>
        private int _findNumberOfPageList = 0;

        /// <summary>
        /// Restarts search whenever FindText changes. Empty text, or text matching a blackout word,
        /// clears the counts and collapses the selection. Otherwise pages are scanned from the
        /// current page onward, wrapping to the start, stopping at the first page with hits; the
        /// match at or after the selection is selected and scrolled to, and the timer scans the
        /// rest.
        /// </summary>
        private void OnFindTextChanged(string oldValue)
        {
            if (Document == null)
            {
                return;
            }

            int pageIndex;
            Rect rect;
            // StringEqualityComparer(true) compares FindText against each blackout word, so a
            // blackout word is never searched for.
            if (string.IsNullOrEmpty(FindText) || BlackoutWords != null && BlackoutWords.Contains(FindText, new StringEqualityComparer(true)))
            {
                _elementSearchIndicator.Visibility = Visibility.Collapsed;
                if (_searchTimer.IsEnabled)
                {
                    _searchTimer.Stop();
                }
                this.FindNumber = this.FindCount = 0;
                _findNumberOfPageList = 0;

                UpdateCommands();

                // Re-selects at the current selection start with length 0, removing any
                // highlighted match.
                this.Document.Select(this.Document.SelectionStart, 0, out pageIndex, out rect);
                return;
            }

            // Starts a fresh match list and snapshots the search terms for Search and the timer
            // ticks.
            _findIndexes.Clear();
            _elementSearchIndicator.Visibility = Visibility.Visible;            
            _hasFoundText = false;
            _findText = FindText;
            _blackoutWords = BlackoutWords;
            _searchForRest = false;

            if (_searchTimer.IsEnabled)
            {
                _searchTimer.Stop();
            }
            int j;
            // Example: current page 3 of 5 scans indexes 2, 3, 4 in turn; if index 3 has hits,
            // _firstPageNumber becomes 3 and the timer later scans 4, 0 and 1.
            int index = _currentPageNumber - 1;
            for (j = index; j < PageCount; j++)
            {
                Search(j);
                if (_findIndexes.Count > 0)
                {
                    _hasFoundText = true;
                    _firstPageNumber = j;
                    break;
                }
            }
            int i;
            // If nothing is found from the current page to the end, search from the first page
            if (!_hasFoundText)
            {
                for (i = 0; i < _currentPageNumber - 1; i++)
                {
                    Search(i);
                    if (_findIndexes.Count > 0)
                    {
                        _hasFoundText = true;
                        _firstPageNumber = i;
                        break;
                    }
                }
            }
            var pageNumber = PageNumber;
            int findIndex;
            Rect highlightedArea;           
            // This local shadows the FindNumber property and holds a zero-based index into
            // _findIndexes; the property is set to it plus one.
            int FindNumber = 0;
            // The starting position is the selection start when text is selected, else the value
            // of Document.GetViewportStart for the scroll viewer; the first match at or after it
            // is chosen, and if none is, the first match.
            int selection = Document.SelectionLength > 0 ? Document.SelectionStart : Document.GetViewportStart(ScrollViewer);
            
            for (findIndex = 0; findIndex < _findIndexes.Count; findIndex++)
            {
                if (_findIndexes[findIndex] >= selection)
                {
                    FindNumber = findIndex;
                    break;
                }
            }
            if (_hasFoundText == true)
            {
                this.FindNumber = FindNumber + 1;
                Document.Select(_findIndexes[FindNumber], this.FindText.Length, out pageIndex, out highlightedArea);
                // ConvertToPageCoordinates pads the highlight rect before it is passed as the
                // target area.
                _elementPageList.BringIndexIntoView(pageIndex, ConvertToPageCoordinates(highlightedArea), true);
                this.FindCount = _findIndexes.Count;
                this.UpdateCommands();
                // At this point FindCount covers only the first page with hits; the timer adds the
                // rest.
                _searchTimer.Start();
            }
            else
            {
                // With no hits anywhere the selection collapses, FindCount becomes 0 and the
                // indicator is hidden without starting the timer.
                this.FindNumber = 0;
                Document.Select(Document.SelectionStart, 0, out pageIndex, out highlightedArea);
                this.FindCount = _findIndexes.Count;
                this.UpdateCommands();
                _elementSearchIndicator.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Each tick scans one more page: forward from the first page with hits to the last page,
        /// then from page 0 up to the page before the current one. Reaching the current page sets
        /// _searchForRest, and the following tick stops the timer. Example: current index 2 of 5,
        /// first hit 3: ticks scan 4, 0, 1, then set the flag, then stop.
        /// </summary>
        private void _searchTimer_Tick(object sender, EventArgs e)
        {
            if (_searchForRest)
            {
                _searchTimer.Stop();
                _elementSearchIndicator.Visibility = Visibility.Collapsed;
                return;
            }

            _firstPageNumber++;

            // The bounds use _currentPageNumber as read on each tick, so scrolling during the
            // search changes where it ends.
            if (_firstPageNumber < _currentPageNumber - 1)
            {
                Search(_firstPageNumber);
                this.FindCount = _findIndexes.Count;
            }
            else if (_firstPageNumber > _currentPageNumber - 1)
            {
                if (_firstPageNumber < PageCount)
                {
                    Search(_firstPageNumber);
                    this.FindCount = _findIndexes.Count;
                }
                else
                {
                    // Passing the last page wraps to page 0; if the current page is the first,
                    // nothing is left and the flag is set.
                    _firstPageNumber = 0;
                    if (_firstPageNumber < _currentPageNumber - 1)
                    {
                        Search(_firstPageNumber);
                        this.FindCount = _findIndexes.Count;
                    }
                    else
                    {
                        _searchForRest = true;
                    }
                }
            }
            else
            {
                _searchForRest = true;
            }
        }

        /// <summary>
        /// Adds the absolute offset of every case-insensitive occurrence of _findText on one page.
        /// Blackout words in the page text are first replaced by spaces of equal length. The next
        /// search starts one character past each hit, so overlaps count: "aa" in "aaa" gives 0 and
        /// 1. Any exception is swallowed and the page adds nothing.
        /// </summary>
        private void Search(int pageindex)
        {
            try
            {
                string contents;
                StringComparison comparison = StringComparison.OrdinalIgnoreCase;
                contents = Document._pdfParser.Pages[pageindex].PageText;
                if (_blackoutWords != null)
                {
                    for (int j = 0; j < _blackoutWords.Length; j++)
                    {
                        // Lower-casing the whole text before replacing does not affect matching,
                        // since the search ignores case.
                        contents = contents.ToLower().Replace(this._blackoutWords[j].ToLower(), new string(' ', _blackoutWords[j].Length));
                    }
                }
                int preIndex = FindPreIndex(pageindex);
                int index = contents.IndexOf(_findText, 0, comparison);
                while (index >= 0)
                {
                    _findIndexes.Add(index + preIndex);
                    index = contents.IndexOf(_findText, index + 1, comparison);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Sums the text length of all pages before pageindex, giving the base offset for that
        /// page's matches. Example: lengths 100 and 250 give 350 for page index 2. The cost grows
        /// with the page index.
        /// </summary>
        private int FindPreIndex(int pageindex)
        {
            int contentLength = 0;
            for (int i = 0; i < pageindex; i++)
            {
                contentLength += Document._pdfParser.Pages[i].PageText.Length;
            }
            return contentLength;
        }

        /// <summary>
        /// Moves to the next match of the find text.
        /// </summary>
        public void FindNext()
        {
            Find(true);
        }

        /// <summary>
        /// Moves to the previous match of the find text.
        /// </summary>
        public void FindPrevious()
        {
            Find(false);
        }

        /// <summary>
        /// Moves to the next match of the find text in the specified pages.
        /// </summary>
        /// <param name="source">The page elements to search in.</param>
        public FindInfo FindNext(IList<FrameworkElement> source)
        {
            return Find(true, source);
        }

        /// <summary>
        /// Moves to the previous match of the find text in the specified pages.
        /// </summary>
        /// <param name="source">The page elements to search in.</param>
        public FindInfo FindPrevious(IList<FrameworkElement> source)
        {
            return Find(false, source);
        }

        /// <summary>
        /// Moves the current match number one step with wrap-around, selects that match and either
        /// scrolls the list to it and returns null (no source) or returns its FindInfo (source
        /// given). Returns null with no document or no matches, or when source is empty or does not
        /// start with a PdfPageElement.
        /// </summary>
        private FindInfo Find(bool isNext, IList<FrameworkElement> source = null)
        {
            if (Document == null || _findIndexes.Count == 0)
            {
                return null;
            }

            if (source != null)
            {
                if (source.Count == 0)
                {
                    return null;
                }

                if (!(source.First() is PdfPageElement))
                {
                    return null;
                }
            }

            // Example with 4 matches: next from 4 gives 1, previous from 1 gives 4, and a current
            // number of 0 moves next to 1.
            int findNumber = source == null ? FindNumber : _findNumberOfPageList;
            if (isNext)
            {
                findNumber = findNumber >= _findIndexes.Count ? 1 : findNumber + 1;
            }
            else
            {
                findNumber = findNumber <= 1 ? _findIndexes.Count : findNumber - 1;
            }

            if (source == null)
            {
                FindNumber = findNumber;
            }
            else
            {
                _findNumberOfPageList = findNumber;
            }

            Rect highlightedArea;
            int pageIndex;
            // The match is addressed by its absolute offset and the FindText length; a negative
            // pageIndex leads to a null result.
            Document.Select(_findIndexes[findNumber - 1], FindText.Length, out pageIndex, out highlightedArea, source);

            if (pageIndex >= 0)
            {
                if (source == null)
                {
                    _elementPageList.BringIndexIntoView(pageIndex, ConvertToPageCoordinates(highlightedArea), true);
                }
                else
                {
                    return new FindInfo()
                    {
                        FindCount = _findIndexes.Count,
                        FindNumber = _findNumberOfPageList,
                        PageIndex = pageIndex
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Grows the highlight rect by 4 on each side and shifts it by fixed page padding and
        /// margin values. Example: (100, 200, 50, 10) becomes (110, 207, 58, 18).
        /// </summary>
        private static Rect ConvertToPageCoordinates(Rect highlightedArea)
        {
            var pagePadding = new Thickness(6, 3, 6, 3);
            var pageMargin = new Thickness(8);
            var highlightMargin = new Thickness(4);

            highlightedArea = new Rect(
                highlightedArea.Left + pagePadding.Left + pageMargin.Left - highlightMargin.Left,
                highlightedArea.Top + pagePadding.Top + pageMargin.Top - highlightMargin.Top,
                highlightedArea.Width + highlightMargin.Left + highlightMargin.Right,
                highlightedArea.Height + highlightMargin.Top + highlightMargin.Bottom);

            return highlightedArea;
        }

        /// <summary>
        /// Scrolls the content to the specified horizontal offset.
        /// </summary>
        /// <param name="offset">The horizontal offset.</param>
        public void ScrollToHorizontalOffset(double offset)
        {
            // The equality check stops the loop in which setting the property scrolls the list and
            // the list's offset event sets the property again.
            if (_elementPageList != null && _elementPageList.ScrollViewer != null && _elementPageList.ScrollViewer.HorizontalOffset != offset)
            {
                _elementPageList.ScrollToHorizontalOffset(offset);
            }
        }

        /// <summary>
        /// Scrolls the content to the specified vertical offset.
        /// </summary>
        /// <param name="offset">The vertical offset.</param>
        public void ScrollToVerticalOffset(double offset)
        {
            if (_elementPageList != null && _elementPageList.ScrollViewer != null && _elementPageList.ScrollViewer.VerticalOffset != offset)
            {
                _elementPageList.ScrollToVerticalOffset(offset);
            }
        }

        /// <summary>
        /// Pushes Zoom to the list unless the change came from the list; commands are refreshed in
        /// both cases.
        /// </summary>
        private void OnZoomChanged(double oldValue)
        {
            if (_elementPageList != null && !_updatingZoomAndViewMode)
            {
                _elementPageList.Zoom = new C1ZoomUnit(Zoom);
            }

            UpdateCommands();
        }

        /// <summary>
        /// Reapplies the list zoom for a view mode set from outside; changes copied from the list
        /// are skipped.
        /// </summary>
        private void OnViewModeChanged(ViewMode oldValue)
        {
            if (_elementPageList != null && !_updatingZoomAndViewMode)
            {
                UpdateZoom();
            }
        }

        private void OnHorizontalOffsetChanged(double oldValue)
        {
            ScrollToHorizontalOffset(HorizontalOffset);
        }

        private void OnVerticalOffsetChanged(double oldValue)
        {
            ScrollToVerticalOffset(VerticalOffset);
        }

        /// <summary>
        /// Normal resets the list to 1.0 rather than keeping Zoom; OnePage and FitWidth use the
        /// list's OneItem and Fill units. Any resulting list ZoomChanged is mapped back by
        /// OnZoomChanged.
        /// </summary>
        private void UpdateZoom()
        {
            if (_elementPageList != null)
            {
                switch (ViewMode)
                {
                    case ViewMode.Normal:
                        _elementPageList.Zoom = new C1ZoomUnit(1.0);
                        break;

                    case ViewMode.OnePage:
                        _elementPageList.Zoom = C1ZoomUnit.OneItem;
                        break;

                    case ViewMode.FitWidth:
                        _elementPageList.Zoom = C1ZoomUnit.Fill;
                        break;
                }
            }
        }

        private void OnIsFlowingChanged(bool oldValue)
        {
        }

        /// <summary>
        /// Words hidden from search, and in Extended render mode replaced in the document text.
        /// </summary>
        public string[] BlackoutWords
        {
            get { return (string[])GetValue(BlackoutWordsProperty); }
            set { SetValue(BlackoutWordsProperty, value); }
        }

        public static readonly DependencyProperty BlackoutWordsProperty = DependencyProperty.Register("BlackoutWords",
         typeof(string[]), typeof(TorveRexViewer), new PropertyMetadata(null, (d, e) =>
         {
             var @this = d as TorveRexViewer;
             var old = (string[])e.OldValue;
             @this.OnBlackoutWordsChanged(old);
         }));

        /// <summary>
        /// Raised after MaxZoom changes, with null sender and arguments.
        /// </summary>
        internal event EventHandler MaxZoomChanged;

        /// <summary>
        /// The max zoom factor.
        /// </summary>
        public double MaxZoom
        {
            get { return (double)GetValue(MaxZoomProperty); }
            set { SetValue(MaxZoomProperty, value); }
        }

        /// <summary>
        /// Default 8.0, the largest default step.
        /// </summary>
        public static readonly DependencyProperty MaxZoomProperty = DependencyProperty.Register("MaxZoom",
            typeof(double), typeof(TorveRexViewer), new PropertyMetadata(8.0, (d, e) =>
            {
                var @this = d as TorveRexViewer;
                var oldValue = (double)e.OldValue;
                @this.OnMaxZoomChanged(oldValue);
            }));

        /// <summary>
        /// Reading FixedZooms pushes the new bounds to the page list; commands are then refreshed
        /// against them.
        /// </summary>
        private void OnMaxZoomChanged(double oldValue)
        {
            // call this to update zoom....
            var test = this.FixedZooms;
            UpdateCommands();

            if (MaxZoomChanged != null)
            {
                MaxZoomChanged(null, null);
            }
        }

        internal event EventHandler MinZoomChanged;

        /// <summary>
        /// Gets or sets the value of MinZoom.
        /// </summary>
        public double MinZoom
        {
            get { return (double)GetValue(MinZoomProperty); }
            set { SetValue(MinZoomProperty, value); }
        }

        /// <summary>
        /// Default 0.25, the smallest default step.
        /// </summary>
        public static readonly DependencyProperty MinZoomProperty = DependencyProperty.Register("MinZoom",
         typeof(double), typeof(TorveRexViewer), new PropertyMetadata(0.25, (d, e) =>
         {
             var @this = d as TorveRexViewer;
             var oldValue = (double)e.OldValue;
             @this.OnMinZoomChanged(oldValue);

         }));

        /// <summary>
        /// Same as OnMaxZoomChanged, for the lower bound.
        /// </summary>
        private void OnMinZoomChanged(double oldValue)
        {
            // call this to update zoom....
            var test = this.FixedZooms;

            UpdateCommands();

            if (MinZoomChanged != null)
            {
                MinZoomChanged(null, null);
            }
        }

        #region NotifyPropertyChnaged

        /// <summary>
        /// Re-raises the document's navigation request with this control as sender.
        /// </summary>
        private void OnDocumentRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (RequestNavigate != null)
            {
                RequestNavigate(this, e);
            }
        }

        protected virtual void OnParsingError(object sender, ParsingErrorEventArgs e)
        {
            if (ParsingError != null)
            {
                ParsingError(this, e);
            }
        }

        /// <summary>
        /// In Extended mode with blackout words, every occurrence of each word in each page held by
        /// the sending document's loader is handed to ReplaceBlackoutWordsCore before PreparingPage
        /// is re-raised. Matching ignores case and advances one character per hit, so overlapping
        /// occurrences are also replaced.
        /// </summary>
        protected virtual void OnPreparingPage(object sender, PreparingPageEventArgs e)
        {
            if (this.BlackoutWords != null && RenderMode == RenderMode.Extended)
            {
                var doc = sender as TorveRexDocument;
                foreach (var page in doc._loader.Pages)
                {
                    for (var j = 0; j < this.BlackoutWords.Length; j++)
                    {
                        var blackoutWord = this.BlackoutWords[j];
                        var index = 0;
                        while ((index = page.TextPage.Text.IndexOf(blackoutWord, index, StringComparison.OrdinalIgnoreCase)) > -1)
                        {
                            this.Document.ReplaceBlackoutWordsCore(page, index, blackoutWord.Length);
                            index = index + 1;
                        }
                    }
                }
            }
            if (PreparingPage != null)
            {
                PreparingPage(this, e);
            }
        }

        protected virtual void OnPreparedPage(object sender, PreparedPageEventArgs e)
        {
            if (PreparedPage != null)
            {
                PreparedPage(this, e);
            }
        }


        private void OnTextBlockAdded(object sender, TextBlockAddedEventArgs e)
        {
            if (TextBlockAdded != null)
            {
                TextBlockAdded(this, e);
            }
        }

        #endregion

        #region commands

        /// <summary>
        /// Registers the command so UpdateCommands reaches it.
        /// </summary>
        private ICommand CreateCommand(Predicate<object> canExecute, Action<object> execute)
        {
            var command = new DelegateCommand(canExecute, execute);
            _commands.Add(command);
            return command;
        }

        /// <summary>
        /// Makes each registered command raise CanExecuteChanged so bound buttons re-query their
        /// predicates.
        /// </summary>
        private void UpdateCommands()
        {
            foreach (var command in _commands)
            {
                command.OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// Notifies that propertyName was changed.
        /// </summary>
        /// <param name="propertyName">The name of property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // Nothing is done without subscribers. For PageNumber the getter is read first so
            // _currentPageNumber and PageNumberChanged are updated before listeners are told.
            if (PropertyChanged != null)
            {
                if (propertyName == "PageNumber")
                {
                    var page = PageNumber;
                }
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Gets the Panel.
        /// </summary>
        internal C1ListViewerPanel ScrollPanel
        {
            // Null until the page list exists; the gesture helpers are created on it.
            get
            {
                if (_elementPageList != null)
                {
                    return _elementPageList.Panel;
                } //if

                return null;
            }
        }

        /// <summary>
        /// Get the ScrollViewer of C1ListViewer.
        /// </summary>
        internal ScrollViewer ScrollViewer
        {
            get
            {
                if (_elementPageList != null)
                {
                    return _elementPageList.ScrollViewer;
                } //if

                return null;
            }
        }

        #endregion


        #endregion

        #region ** gestures

        private C1TapHelper _tapHelper;
        private C1DragHelper _dragHelper;
        private C1DragHelper _thumbStartDragHelper;
        private C1DragHelper _thumbEndDragHelper;

        internal void AddEvents()
        {
            AttachEvents();
        }

        /// <summary>
        /// The tap and drag helpers are created once on ScrollPanel, so the page list must already
        /// exist; the timer is created if missing and its interval and tick handler set.
        /// </summary>
        private void AttachEvents()
        {
            if (_tapHelper == null)
            {

                _tapHelper = new C1TapHelper(ScrollPanel);
            }
            _tapHelper.Tapped += OnTapped;
            _tapHelper.DoubleTapped += OnDoubleTapped;
            if (_dragHelper == null)
            {
                _dragHelper = new C1DragHelper(ScrollPanel);
            }
            _dragHelper.DragStarted += OnDragStarted;
            _dragHelper.DragDelta += OnDragDelta;


            if (_searchTimer == null)
            {
                _searchTimer = new DispatcherTimer();
            }
            _searchTimer.Interval = TimeSpan.FromMilliseconds(150);
            _searchTimer.Tick += new EventHandler(_searchTimer_Tick);


        }

        /// <summary>
        /// Moves the selection end to the character under the pointer, extending the selection when
        /// Shift is held.
        /// </summary>
        void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            if (Document != null)
            {
                Point point = e.GetPosition(ScrollPanel);
                Document.MoveSelection(Document.GetIndexFromPoint(point, ScrollPanel), KeyboardUtil.Shift, ScrollViewer);
            }
        }


        /// <summary>
        /// Detaches and finalizes the helpers and discards the search timer; the helper instances
        /// themselves are kept.
        /// </summary>
        public void RemoveEvents()
        {
            if (_tapHelper != null)
            {
                _tapHelper.Tapped -= OnTapped;
                _tapHelper.DoubleTapped -= OnDoubleTapped;
                _tapHelper.FinalizeHelper();
            }
            if (_dragHelper != null)
            {
                _dragHelper.DragStarted -= OnDragStarted;
                _dragHelper.DragDelta -= OnDragDelta;
                _dragHelper.FinalizeHelper();
            }
            if (_searchTimer != null)
            {
                if (_searchTimer.IsEnabled)
                {
                    _searchTimer.Stop();
                }
                _searchTimer.Tick -= _searchTimer_Tick;
                _searchTimer = null;
            }
        }

        /// <summary>
        /// Same as a drag start: places or extends the selection at the tapped point.
        /// </summary>
        private void OnTapped(object sender, C1TappedEventArgs e)
        {
            if (Document != null)
            {
                Point point = e.GetPosition(ScrollPanel);
                Document.MoveSelection(Document.GetIndexFromPoint(point, ScrollPanel), KeyboardUtil.Shift, ScrollViewer);
            }
        }

        /// <summary>
        /// During a drag the selection is always extended, and the document may scroll the viewer
        /// based on the pointer position relative to it.
        /// </summary>
        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (Document == null)
            {
                return;
            }
            Point point = e.GetPosition(ScrollPanel);
            Document.MoveSelection(Document.GetIndexFromPoint(point, ScrollPanel), true, ScrollViewer);
            Point firstPoint = e.GetPosition(ScrollViewer);
            Document.MoveScrollViewer(firstPoint, ScrollViewer);
        }

        /// <summary>
        /// Marks the event handled and selects the text block under the point.
        /// </summary>
        private void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            if (Document == null)
            {
                return;
            }
            e.Handled = true;

            var point = e.GetPosition(ScrollPanel);
            Document.SelectSingleTextBlock(point, false, ScrollPanel);
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the zoom factor.
        /// </summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="P:Zoom" /> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<double>> ZoomChanged;

        /// <summary>
        /// Gets or sets the Zoom property.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
			DependencyProperty.Register("Zoom", typeof(double), typeof(TorveRexViewer),
			new PropertyMetadata(1.0, OnZoomPropertyChanged));

		private bool _throwZoomChanged = true;

		/// <summary>
		/// Runs OnZoomChanged before raising ZoomChanged, and raises it only while
		/// _throwZoomChanged is set.
		/// </summary>
		private static void OnZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var @this = d as TorveRexViewer;
			var oldValue = (double)e.OldValue;
            @this.OnZoomChanged(oldValue);
            if (@this.ZoomChanged != null && @this._throwZoomChanged)
            {
                @this.ZoomChanged(@this, new PropertyChangedEventArgs<double>
                {
                    OldValue = (double)e.OldValue,
                    NewValue = (double)e.NewValue
                });
            }
        }

        /// <summary>
        /// Gets or sets the value of <see cref="ViewMode"/>.
        /// </summary>
        public ViewMode ViewMode
        {
            get { return (ViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="P:ViewMode" /> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<ViewMode>> ViewModeChanged;

        /// <summary>
        /// Gets or sets the ViewMode property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty =
			DependencyProperty.Register("ViewMode", typeof(ViewMode), typeof(TorveRexViewer),
			new PropertyMetadata(ViewMode.Normal, OnViewModePropertyChanged));

		private bool _throwViewModeChanged = true;

		/// <summary>
		/// Same pattern for ViewMode: OnViewModeChanged runs first, then ViewModeChanged while
		/// _throwViewModeChanged is set.
		/// </summary>
		private static void OnViewModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var @this = d as TorveRexViewer;
			var oldValue = (ViewMode)e.OldValue;
            @this.OnViewModeChanged(oldValue);
            if (@this.ViewModeChanged != null && @this._throwViewModeChanged)
            {
                @this.ViewModeChanged(@this, new PropertyChangedEventArgs<ViewMode>
                {
                    OldValue = (ViewMode)e.OldValue,
                    NewValue = (ViewMode)e.NewValue
                });
            }
        }

        #region Commands

        /// <summary>
        /// Gets or sets the command to go to the first page of the document.
        /// </summary> 
        public ICommand FirstPageCommand
        {
            get { return (ICommand)GetValue(FirstPageCommandProperty); }
            set { SetValue(FirstPageCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the FirstPageCommand property.
        /// </summary>
        public static readonly DependencyProperty FirstPageCommandProperty =
                DependencyProperty.Register("FirstPageCommand", typeof(ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the command to go to the previous page of the document.
        /// </summary>
        public ICommand PreviousPageCommand
        {
            get { return (ICommand)GetValue(PreviousPageCommandProperty); }
            set { SetValue(PreviousPageCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the PreviousPageCommand property.
        /// </summary>
        public static readonly DependencyProperty PreviousPageCommandProperty =
            DependencyProperty.Register("PreviousPageCommand", typeof(ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the command to go to the next page of the document.
        /// </summary>
        public ICommand NextPageCommand
        {
            get { return (ICommand)GetValue(NextPageCommandProperty); }
            set { SetValue(NextPageCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the NextPageCommand property.
        /// </summary>
        public static readonly DependencyProperty NextPageCommandProperty =
            DependencyProperty.Register("NextPageCommand", typeof(ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the command to go to the last page of the document.
        /// </summary>
        public ICommand LastPageCommand
        {
            get { return (ICommand)GetValue(LastPageCommandProperty); }
            set { SetValue(LastPageCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the LastPageCommand property.
        /// </summary>
        public static readonly DependencyProperty LastPageCommandProperty =
            DependencyProperty.Register("LastPageCommand", typeof(ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the command to decrease the zoom scale of the document.
        /// </summary>
        public ICommand DecreaseZoomCommand
        {
            get { return (ICommand)GetValue(DecreaseZoomCommandProperty); }
            set { SetValue(DecreaseZoomCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the DecreaseZoomCommand property.
        /// </summary>
        public static readonly DependencyProperty DecreaseZoomCommandProperty =
            DependencyProperty.Register("DecreaseZoomCommand", typeof(ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the command to increase the zoom scale of the document.
        /// </summary>
        public ICommand IncreaseZoomCommand
        {
            get { return (ICommand)GetValue(IncreaseZoomCommandProperty); }
            set { SetValue(IncreaseZoomCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the IncreaseZoomCommand property.
        /// </summary>
        public static readonly DependencyProperty IncreaseZoomCommandProperty =
            DependencyProperty.Register("IncreaseZoomCommand", typeof(ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the command to save the document.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return (ICommand)GetValue(SaveCommandProperty); }
            set { SetValue(SaveCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the SaveCommand property.
        /// </summary>
        public static readonly DependencyProperty SaveCommandProperty =
            DependencyProperty.Register("SaveCommand", typeof(ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the command to find the next match in the document.
        /// </summary>
        public ICommand FindNextCommand
        {
            get { return (ICommand)GetValue(FindNextCommandProperty); }
            set { SetValue(FindNextCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the FindNextCommand property.
        /// </summary>
        public static readonly DependencyProperty FindNextCommandProperty =
            DependencyProperty.Register("FindNextCommand", typeof(ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the command to find the previous match in the document.
        /// </summary>
        public ICommand FindPreviousCommand
        {
            get { return (ICommand)GetValue(FindPreviousCommandProperty); }
            set { SetValue(FindPreviousCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the FindPreviousCommand property.
        /// </summary>
        public static readonly DependencyProperty FindPreviousCommandProperty =
            DependencyProperty.Register("FindPreviousCommand", typeof(ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the find text to search in the document.
        /// </summary>
        public string FindText
        {
            get { return (string)GetValue(FindTextProperty); }
            set { SetValue(FindTextProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="P:FindText" /> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<string>> FindTextChanged;

        /// <summary>
        /// Identifies the FindText property.
        /// </summary>
        public static readonly DependencyProperty FindTextProperty =
            DependencyProperty.Register("FindText", typeof(string), typeof(TorveRexViewer), new PropertyMetadata("", OnFindTextPropertyChanged));

		private bool _throwFindTextChanged = true;

		/// <summary>
		/// Runs the search first, so FindCount and FindNumber already hold the new results when
		/// FindTextChanged is raised.
		/// </summary>
		private static void OnFindTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var @this = d as TorveRexViewer;
			var oldValue = (string)e.OldValue;
            @this.OnFindTextChanged(oldValue);
            if (@this.FindTextChanged != null && @this._throwFindTextChanged)
            {
                @this.FindTextChanged(@this, new PropertyChangedEventArgs<string>
                {
                    OldValue = (string)e.OldValue,
                    NewValue = (string)e.NewValue
                });
            }
        }

        /// <summary>
        /// Gets the number of match in the document.
        /// </summary>
        public int FindCount
        {
            // Set only inside this control; it grows as the timer scans more pages.
            get { return (int)GetValue(FindCountProperty); }
            private set { SetValue(FindCountProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="P:FindCount" /> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> FindCountChanged;

        /// <summary>
        /// Identifies the FindCount property.
        /// </summary>
        public static readonly DependencyProperty FindCountProperty =
            DependencyProperty.Register("FindCount", typeof(int), typeof(TorveRexViewer), new PropertyMetadata(OnFindCountPropertyChanged));

		private bool _throwFindCountChanged = true;

		private static void OnFindCountPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var @this = d as TorveRexViewer;
            if (@this.FindCountChanged != null && @this._throwFindCountChanged)
            {
                @this.FindCountChanged(@this, new PropertyChangedEventArgs<int>
                {
                    OldValue = (int)e.OldValue,
                    NewValue = (int)e.NewValue
                });
            }
        }

        /// <summary>
        /// Gets the index of match in the document.
        /// </summary>
        public int FindNumber
        {
            // 1-based index of the selected match, 0 when there is none.
            get { return (int)GetValue(FindNumberProperty); }
            private set { SetValue(FindNumberProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="P:FindNumber" /> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> FindNumberChanged;

        /// <summary>
        /// Identifies the FindNumber property.
        /// </summary>
        public static readonly DependencyProperty FindNumberProperty =
            DependencyProperty.Register("FindNumber", typeof(int), typeof(TorveRexViewer), new PropertyMetadata(OnFindNumberPropertyChanged));

		private bool _throwFindNumberChanged = true;

		private static void OnFindNumberPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var @this = d as TorveRexViewer;
            if (@this.FindNumberChanged != null && @this._throwFindNumberChanged)
            {
                @this.FindNumberChanged(@this, new PropertyChangedEventArgs<int>
                {
                    OldValue = (int)e.OldValue,
                    NewValue = (int)e.NewValue
                });
            }
        }

        /// <summary>
        /// Gets or sets the command to print the document.
        /// </summary>
        public ICommand PrintCommand
        {
            get { return (ICommand)GetValue(PrintCommandProperty); }
            set { SetValue(PrintCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the PrintCommand property.
        /// </summary>
        public static readonly DependencyProperty PrintCommandProperty =
            DependencyProperty.Register("PrintCommand", typeof(ICommand), typeof(TorveRexViewer), null);
        #endregion

        #region open/save/print

        /// <summary>
        /// Gets or sets the command to open the document.
        /// </summary>
        public ICommand OpenCommand
        {
            get { return (ICommand)GetValue(OpenCommandProperty); }
            set { SetValue(OpenCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the OpenCommand property.
        /// </summary>
        public static readonly DependencyProperty OpenCommandProperty =
            DependencyProperty.Register("OpenCommand", typeof(ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Brush passed to each new document for the selection highlight; CloseDocument clears it
        /// on the document.
        /// </summary>
        public Brush SelectionBackground { get { return (Brush)GetValue(SelectionBackgroundProperty); } set { SetValue(SelectionBackgroundProperty, value); } }

        public static readonly DependencyProperty SelectionBackgroundProperty = DependencyProperty.Register("SelectionBackground", typeof(Brush), typeof(TorveRexViewer), null);
        #endregion

        #region flow
        /// <summary>
        /// Gets or sets a value indicates whether the flow is reached
        /// to its maximum viewport in a horizontal axis.
        /// </summary>
        public bool IsFlowing
        {
            get { return (bool)GetValue(IsFlowingProperty); }
            private set { SetValue(IsFlowingProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="P:IsFlowing" /> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsFlowingChanged;

        /// <summary>
        /// Identifies the IsFlowing dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFlowingProperty =
            DependencyProperty.Register("IsFlowing", typeof(bool), typeof(TorveRexViewer), new PropertyMetadata(OnIsFlowingPropertyChanged));

		private bool _throwIsFlowingChanged = true;

		private static void OnIsFlowingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var @this = d as TorveRexViewer;
			var oldValue = (bool)e.OldValue;
            @this.OnIsFlowingChanged(oldValue);
            if (@this.IsFlowingChanged != null && @this._throwIsFlowingChanged)
            {
                @this.IsFlowingChanged(@this, new PropertyChangedEventArgs<bool>
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue
                });
            }
        }
        #endregion

        #region geometry
        /// <summary>
        /// Gets or sets the template of page that's used to create page. 
        /// </summary>
        public DataTemplate PageTemplate
        {
            get { return (DataTemplate)GetValue(PageTemplateProperty); }
            set { SetValue(PageTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the PageTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty PageTemplateProperty =
            DependencyProperty.Register("PageTemplate", typeof(DataTemplate), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the horizontal scroll bar visibility.
        /// </summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the HorizontalScrollBarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            DependencyProperty.Register("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(TorveRexViewer), new PropertyMetadata(ScrollBarVisibility.Auto));

        /// <summary>
        /// Gets or sets the vertical scroll bar visibility.
        /// </summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the VerticalScrollBarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            DependencyProperty.Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(TorveRexViewer), new PropertyMetadata(ScrollBarVisibility.Auto));

        /// <summary>
        /// Gets or sets the horizontal scroll bar visibility.
        /// </summary>
        public Visibility ComputedHorizontalScrollBarVisibility
        {
            get { return (Visibility)GetValue(ComputedHorizontalScrollBarVisibilityProperty); }
            private set { SetValue(ComputedHorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the ComputedHorizontalScrollBarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ComputedHorizontalScrollBarVisibilityProperty =
            DependencyProperty.Register("ComputedHorizontalScrollBarVisibility", typeof(Visibility), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the vertical scroll bar visibility.
        /// </summary>
        public Visibility ComputedVerticalScrollBarVisibility
        {
            get { return (Visibility)GetValue(ComputedVerticalScrollBarVisibilityProperty); }
            private set { SetValue(ComputedVerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the ComputedVerticalScrollBarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ComputedVerticalScrollBarVisibilityProperty =
            DependencyProperty.Register("ComputedVerticalScrollBarVisibility", typeof(Visibility), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the visibility of the open button.
        /// </summary>
        public Visibility OpenButtonVisibility
        {
            get { return (Visibility)GetValue(OpenButtonVisibilityProperty); }
            set { SetValue(OpenButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the OpenButtonVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenButtonVisibilityProperty =
            DependencyProperty.Register("OpenButtonVisibility", typeof(Visibility), typeof(TorveRexViewer), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Gets or sets the horizontal offset of the PdfViewer.
        /// </summary>
        public double HorizontalOffset
        {
            // Setting it scrolls the list; the list's own scrolling also writes it.
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Identifies the HorizontalOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(TorveRexViewer), new PropertyMetadata(OnHorizontalOffsetPropertyChanged));

		private static void OnHorizontalOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var @this = d as TorveRexViewer;
			var oldValue = (double)e.OldValue;
			@this.OnHorizontalOffsetChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the vertical offset of the PdfViewer.
		/// </summary>
		public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        /// <summary>
        /// Identifies the VerticalOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.Register("VerticalOffset", typeof(double), typeof(TorveRexViewer), new PropertyMetadata(OnVerticalOffsetPropertyChanged));

		private static void OnVerticalOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var @this = d as TorveRexViewer;
			var oldValue = (double)e.OldValue;
			@this.OnVerticalOffsetChanged(oldValue);
		}

		/// <summary>
		/// Gets a value indicating the horizontal extent of the document that can be scrolled past
		/// when the extent width is larger than the ViewportWidth.
		/// </summary>
		public double ScrollableWidth
        {
            get { return (double)GetValue(ScrollableWidthProperty); }
            private set { SetValue(ScrollableWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the ScrollableWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollableWidthProperty =
            DependencyProperty.Register("ScrollableWidth", typeof(double), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets a value indicating the vertical extent of the document that can be scrolled past
        /// when the ExtentHeight is larger than the ViewportHeight of the control.
        /// </summary>
        public double ScrollableHeight
        {
            get { return (double)GetValue(ScrollableHeightProperty); }
            private set { SetValue(ScrollableHeightProperty, value); }
        }

        /// <summary>
        /// Identifies the ScrollableHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollableHeightProperty =
            DependencyProperty.Register("ScrollableHeight", typeof(double), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets the horizontal size of the extent of the document's content.
        /// </summary>
        public double ExtentWidth
        {
            get { return (double)GetValue(ExtentWidthProperty); }
            private set { SetValue(ExtentWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the ExtentWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty ExtentWidthProperty =
            DependencyProperty.Register("ExtentWidth", typeof(double), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets the vertical size of the extent of the Document content.
        /// </summary>
        public double ExtentHeight
        {
            get { return (double)GetValue(ExtentHeightProperty); }
            private set { SetValue(ExtentHeightProperty, value); }
        }

        /// <summary>
        /// Identifies the ExtentHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty ExtentHeightProperty =
            DependencyProperty.Register("ExtentHeight", typeof(double), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets the horizontal size of the scrollable content.
        /// </summary>
        public double ViewportWidth
        {
            get { return (double)GetValue(ViewportWidthProperty); }
            private set { SetValue(ViewportWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the ViewportWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewportWidthProperty =
            DependencyProperty.Register("ViewportWidth", typeof(double), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets the vertical size of the scrollable content.
        /// </summary>
        public double ViewportHeight
        {
            get { return (double)GetValue(ViewportHeightProperty); }
            private set { SetValue(ViewportHeightProperty, value); }
        }

        /// <summary>
        /// Identifies the ViewportHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewportHeightProperty =
            DependencyProperty.Register("ViewportHeight", typeof(double), typeof(TorveRexViewer), null);


        /// <summary>
        /// Gets or sets the page separation thickness.
        /// </summary>
        public Thickness PageSeparation
        {
            get { return (Thickness)GetValue(PageSeparationProperty); }
            set { SetValue(PageSeparationProperty, value); }
        }

        /// <summary>
        /// Identifies the PageSeparation dependency property.
        /// </summary>
        public static readonly DependencyProperty PageSeparationProperty =
            DependencyProperty.Register("PageSeparation", typeof(Thickness), typeof(TorveRexViewer), null);
        #endregion

        #region search

        /// <summary>
        /// Gets or sets the visibility of the toolbar.
        /// </summary>
        public Visibility ToolbarVisibility
        {
            get { return (Visibility)GetValue(ToolbarVisibilityProperty); }
            set { SetValue(ToolbarVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the ToolbarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolbarVisibilityProperty =
            DependencyProperty.Register("ToolbarVisibility", typeof(Visibility), typeof(TorveRexViewer), new PropertyMetadata(Visibility.Visible));
        #endregion

        #region style
        /// <summary>
        /// Gets or sets the style of toolbar.
        /// </summary>
        public Style ToolbarStyle
        {
            get { return (Style)GetValue(ToolbarStyleProperty); }
            set { SetValue(ToolbarStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the ToolbarStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolbarStyleProperty =
            DependencyProperty.Register("ToolbarStyle", typeof(Style), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the style of scroll bar.
        /// </summary>
        public Style ScrollBarStyle
        {
            get { return (Style)GetValue(ScrollBarStyleProperty); }
            set { SetValue(ScrollBarStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the ScrollBarStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollBarStyleProperty =
            DependencyProperty.Register("ScrollBarStyle", typeof(Style), typeof(TorveRexViewer), null);
        #endregion

        #region orientation
        /// <summary>
        /// Gets or sets the orientation of the flow flows over Pages.
        /// </summary>
        public Orientation Orientation
        {
            // GoToPage compares page heights when Vertical and page widths otherwise.
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Identifies the Orientation dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(TorveRexViewer), new PropertyMetadata(Orientation.Vertical));

        /// <summary>
        /// Gets or sets the the distance with which Pages are separated in pixels.
        /// </summary>
        public double ViewportGap
        {
            get { return (double)GetValue(ViewportGapProperty); }
            set { SetValue(ViewportGapProperty, value); }
        }

        /// <summary>
        /// Identifies the ViewportGap dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewportGapProperty =
            DependencyProperty.Register("ViewportGap", typeof(double), typeof(TorveRexViewer), new PropertyMetadata(0.0));
        #endregion
        #endregion
    }
}
