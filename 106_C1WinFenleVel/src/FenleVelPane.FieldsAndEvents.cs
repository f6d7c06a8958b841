/*
 * Implements part of a Windows Forms preview panel: its default field state, the event plumbing,
 * text selection, construction and initialization, and the mapping between client pixels and the
 * zoomed page view. The constructors call Init, which runs InitializeComponent, _init and
 * _updatePreviewLayout while the _inPageLayout counter is raised. BeginInit and EndInit raise and
 * lower the same counter, plus a history lock. Every selection change snapshots the visible
 * selected region, changes _selection, and then invalidates only the XOR of the old and new
 * regions. The NewC1PrintDocument overloads read the root element of an XML stream to pick a
 * derived document type, and fall back to a plain C1PrintDocument on any failure.
 */
namespace C1.Win.FenleVel
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.IO;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Drawing.Design;
	using System.Text;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Collections.Specialized;
	using System.Xml;
	using C1.FenleVel;
	using C1.FenleVel.Localization;
	using C1.Util.Licensing;
	using C1.Win.FenleVel.Design;

	[ToolboxBitmap(typeof(FenleVelPane), "FenleVelPane.png"), Designer("C1.Win.FenleVel.Design.FenleVelPaneDesigner, C1.Win.TalleRen.4.Design"), LicenseProvider(typeof(ProviderInfo))]
	[C1Description(typeof(Strings), "FenleVelPane", "Represents the barebones control showing the preview of the associated document. To add functionality, other FenleVel components can be connected to this control.")]
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1RuntimeSupport, IC1LibrarySupport
	{
		private int _unnamedDocumentNo = 1;
		/// <summary>
		/// Stays "none" unless the string constructor overload supplies a value;
		/// GetRuntimeSupportInfo returns it.
		/// </summary>
		private string _runTimeSupportInfo = "none";
		/// <summary>
		/// Starts as the shared empty handler rather than null, and Dispose calls
		/// _docHandler.Dispose without a null check, so this field must stay non-null.
		/// </summary>
		private DocumentHandlerBase _docHandler = DocumentHandlerEmpty.Empty;
		private HScrollBar _hscrollbar = new HScrollBar();
		private VScrollBar _vscrollbar = new VScrollBar();
		private HRuler _horzRuler = new HRuler();
		private VRuler _vertRuler = new VRuler();
		/// <summary>
		/// Page layout grid indexed [row, col], empty (0 by 0) until pages are laid out; the search
		/// code below treats null cells as slots with no page.
		/// </summary>
		private PageDesc[,] _pageDescs = new PageDesc[0,0];
		/// <summary>
		/// Centering offset in unzoomed page-view units, recomputed by _calcPagesOffset and added
		/// in both coordinate mappings.
		/// </summary>
		private Point _pagesOffset = Point.Empty;
		/// <summary>
		/// Scroll position in page-view units; _clientToPageView subtracts it and _pageViewToClient
		/// adds it back.
		/// </summary>
		private PointF _scrollPosition = PointF.Empty;
		private Size _maxSize = Size.Empty;
		private Cursor _lastCursor = Cursors.Default;
		private Point _mouseOpStartPos = Point.Empty, _mouseOpCurrPos = Point.Empty;
		private Timer _mouseTimer = new Timer();
		private Point _lastTrackPos = Point.Empty;
		private Rectangle _panMarkerRect = Rectangle.Empty;
		private C1PrintOptions _printOptions = new C1PrintOptions();
		/// <summary>
		/// Width is the vertical ruler's width and height is the horizontal ruler's height, each 22
		/// or 0 depending on ShowRulers (see _resetToolsAreaSize).
		/// </summary>
		private Size _toolsArea = Size.Empty;
		private Brush _printerMarginsBrush = new SolidBrush(Color.FromArgb(44, Color.Black));
		private Color _backColor = SystemColors.ControlDark;
		/// <summary>
		/// Cloned so that the alignments set in _init change only this copy and not the shared
		/// GenericDefault instance.
		/// </summary>
		private StringFormat _rulersFmt = StringFormat.GenericDefault.Clone() as StringFormat;

		private SizeF _printerPageSize = SizeF.Empty;
		private RectangleF _printableArea = RectangleF.Empty; // of current - used in DrawRect
		private Hashtable _printableAreas = new Hashtable(); // of C1PrintDocument-srces

		private FenleVelCursors _cursors = new FenleVelCursors();
		private ExportOptions _exportOptions = new ExportOptions();
		private bool _continuous = true;
		private ZoomModeEnum _zoomMode = ZoomModeEnum.WholePage;
		private double _zoomFactor = 1d;
		/// <summary>
		/// Zoom bounds of 0.05 and 10 times, with 1 as the starting factor.
		/// </summary>
		private double _minZoomFactor = 0.05;
		private double _maxZoomFactor = 10d;
		private int _rows = 1;
		private int _cols = 1;
		private MouseModeEnum _mouseMode = MouseModeEnum.Hand;
		private HideMarginsFlags _hideMargins = HideMarginsFlags.All;
		private ShowRulersFlags _showRulers = ShowRulersFlags.All;
		private bool _showPrintableArea = true;
		private bool _showPageOutline = true;
		private Color _pagesFillColor = def_pagesFillColor;
		private Size _pagesPadding = def_pagesPadding;
		private Size _pagesPaddingSmall = def_pagesPaddingSmall;
		private Size _sidesPadding = def_sidesPadding;
		private bool _handleKeyboard = true;
		private string _statusText = string.Empty;
		private CompatibilityOptions _compatibilityOptions = new CompatibilityOptions();

		/// <summary>
		/// Private delegate fields behind the public events; each public event's add and remove
		/// accessors forward to one of these.
		/// </summary>
		private event PropertyChangedEventHandler _propertyChanged;
		private event LongOperationEventHandler _longOperation;
		private event ErrorEventHandler _error;
		private event DesignEventHandler _designEvent;
		private event PreviewPrintEventHandler _previewPrintEvent;
		private event UserActionEventHandler _userActionEvent;
		private event AdjustPrintPageEventHandler _adjustPrintPage;

		/// <summary>
		/// Exposes the base Panel client rectangle.
		/// </summary>
		internal Rectangle PreviewFormsClientRectangle
		{ get { return base.ClientRectangle; }
		}

		public event FormsUserActionEventHandler FormsUserAction
		{ add { _formsUserAction += value; }
		  remove { _formsUserAction -= value; }
		}

		public event DocumentActionEventHandler PreviewAction
		{ add { _documentAction += value; }
			remove { _documentAction -= value; }
		}

		/// <summary>
		/// Leaves handled unchanged when nobody subscribes; otherwise it takes the value of
		/// e.Handled after every subscriber has run.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnDocumentAction(ActionHandlerBase actionHandler, ref bool handled)
		{
			if (_documentAction != null)
			{
				DocumentActionEventArgs e = new DocumentActionEventArgs(actionHandler);
				_documentAction(this, e);
				handled = e.Handled;
			}
		}

		/// <summary>
		/// Unlike OnDocumentAction, handled is always reset to false first, so it becomes true only
		/// if a subscriber sets e.Handled.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnFormsUserAction(RenderInputBase ro, UserActionEnum userAction, InputAction inputAction, out bool handled)
		{
			handled = false;
			if (_formsUserAction != null)
			{
				FormsUserActionEventArgs e = new FormsUserActionEventArgs(ro, userAction, inputAction);
				_formsUserAction(this, e);
				handled = e.Handled;
			}
		}

		/// <summary>
		/// Tab, Shift+Tab and Enter first go to the document handler; a key falls through to base
		/// processing only when the handler returns false. Keys are compared exactly, so a modified
		/// Enter skips the handler, and ProcessEnter may change keyData before base sees it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (_docHandler != null)
			{
				switch (keyData)
				{
					case Keys.Tab:
						if (_docHandler.ProcessTab(true)) return true;
						break;
					case Keys.Shift | Keys.Tab:
						if (_docHandler.ProcessTab(false)) return true;
						break;
					case Keys.Return:
						if (_docHandler.ProcessEnter(ref keyData)) return true;
						break;
				}
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Unions, in client coordinates, the selected rectangles of every selection page whose
		/// GetPageVisibility is positive. It returns an empty region when _selection is null. The
		/// caller owns the Region and must dispose it, which every caller here does with using.
		/// </summary>
		private Region _selectedVisibleRegion()
		{
			Region result = new Region();
			result.MakeEmpty();
			if (_selection == null) return result;
			int firstIdx = _selection.FirstPageIdx;
			int pc = _selection.PageCount;
			for (int i = firstIdx; i < firstIdx + pc; ++i)
			{
				if (GetPageVisibility(i) > 0)
				{
					Rectangle [] rcs = _selection.SelectedRects(i);
					foreach (Rectangle rc in rcs)
					{
						// don't mind clipping to the client region
						// it will be done when processing exposure
						result.Union(DocumentToClient(i, rc));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Taking the XOR of the old and new regions leaves exactly the pixels whose selection
		/// state changed, so only that area is repainted and the background is not erased.
		/// </summary>
		private void _extendSelectionToPoint(Point ptClient)
		{
			using (Region oldVis = _selectedVisibleRegion())
			{
				_selection.Add(ptClient);
				oldVis.Xor(_selectedVisibleRegion());
				Invalidate(oldVis, false);
			}
		}

		/// <summary>
		/// If a selection exists, its old region is invalidated before Start resets it. The mouse
		/// timer, which ticks every 100 ms as set in _init, starts only when Start leaves the
		/// selection in the Selecting state.
		/// </summary>
		private void _mouseSelectionStart(Point ptClient)
		{
			LockHistory();
			_mouseOpInProgress = MouseOpEnum.Select;
			if (!_selection.IsEmpty)
			{
				using (Region oldVis = _selectedVisibleRegion())
				{
					Invalidate(oldVis, false);
				}
			_selection.Start(ptClient); // _selection.Start must go after _selectedVisibleRegion calls
			}
			else
				_selection.Start(ptClient);
			if (_selection.Selecting)
			{
				_mouseTimer.Start();
			}
		}

		/// <summary>
		/// Selection is shown by inverting each selected rectangle after mapping both corners to
		/// client space and rounding them separately; RectFromCorners then normalizes the result.
		/// </summary>
		private void _drawSelection(Graphics g, PageDesc pd)
		{
			if (!_selection.IsEmpty)
			{
				// invert selected rects
				Rectangle[] rcs = _selection.SelectedRects(pd.PageIdx);
				foreach (Rectangle rc in rcs)
				{
					PointF pt1 = _documentToClient(pd, rc.Location);
					PointF pt2 = _documentToClient(pd, new PointF(rc.Right, rc.Bottom));
					_invertRect(g, DrawingUtil.RectFromCorners(Point.Round(pt1), Point.Round(pt2)));
				}
			}
		}

		/// <summary>
		/// This method and the three below it follow the same snapshot, change, XOR and invalidate
		/// pattern as _extendSelectionToPoint.
		/// </summary>
		public void SelectAll()
		{
			using (Region oldVis = _selectedVisibleRegion())
			{
				_selection.SelectAll();
				oldVis.Xor(_selectedVisibleRegion());
				Invalidate(oldVis, false);
			}
		}

		public void SelectPage(int pageIdx)
		{
			using (Region oldVis = _selectedVisibleRegion())
			{
				_selection.SelectPage(pageIdx);
				oldVis.Xor(_selectedVisibleRegion());
				Invalidate(oldVis, false);
			}
		}

		public void SelectionClear()
		{
			using (Region oldVis = _selectedVisibleRegion())
			{
				_selection.Clear();
				oldVis.Xor(_selectedVisibleRegion());
				Invalidate(oldVis, false);
			}
		}

		public void SelectWord(Point ptClient)
		{
			using (Region oldVis = _selectedVisibleRegion())
			{
				_selection.SelectWord(ptClient);
				oldVis.Xor(_selectedVisibleRegion());
				Invalidate(oldVis, false);
			}
		}

		/// <summary>
		/// Does nothing when the selection is empty, so the clipboard keeps its previous contents.
		/// </summary>
		public void CopySelectionToClipboard()
		{
			if (!_selection.IsEmpty)
			{
				string text = GetSelectedText();
				Clipboard.SetText(text);
			}
		}

		/// <summary>
		/// Joins the lines with DosNewline between them and none after the last; for example
		/// ["a","b","c"] yields "a", newline, "b", newline, "c". No lines gives an empty string.
		/// </summary>
		public string GetSelectedText()
		{
			if (_selection.IsEmpty) return String.Empty;
			StringCollection lines = _selection.SelectedLines();
			StringBuilder sb = new StringBuilder();
			if (lines.Count > 0)
			{
				for (int i = 0; i < lines.Count - 1; ++i)
				{
					sb.Append(lines[i]);
					sb.Append(Strings.Global.DosNewline);
				}
				sb.Append(lines[lines.Count - 1]);
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// Reports every key as an input key, so that keys such as arrows reach OnKeyDown instead
		/// of being consumed as navigation keys.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}

		/// <summary>
		/// Any key press first ends a pending mouse operation. KeyDown subscribers then run through
		/// base, and the key maps see the key only if the key was not handled and HandleKeyboard is
		/// true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnKeyDown(KeyEventArgs e)
		{
			_finishMouseOp(true);
			base.OnKeyDown(e);
			if (e.Handled || !HandleKeyboard) return;
			_keyMaps.HandleKey(e.KeyData);
		}

		/// <summary>
		/// Returns true even when BusyInternal blocks navigation, so the key map treats the key as
		/// handled either way.
		/// </summary>
		public bool DoGoHistoryBack()
		{
			if (!BusyInternal) HistoryBack(); // used in keymaps
			return true;
		}

		public bool DoGoHistoryForward()
		{
			if (!BusyInternal) HistoryForward(); // used in keymaps
			return true;
		}

		#region internal event and methods handling

		[C1Category(typeof(Strings), "Preview")]
		[C1Description(typeof(Strings), "FenleVelPane.AdjustPrintPage", "Fired from within the PrintPage event handler of the C1PrintManager used to print the document.")]
		public event AdjustPrintPageEventHandler AdjustPrintPage
		{
			add { _adjustPrintPage += value; }
			remove { _adjustPrintPage -= value; }
		}

		[C1Category(typeof(Strings), "Preview")]
		[C1Description(typeof(Strings), "FenleVelPane.UserAction", "Occurs whenever the user clicks one of the predefined preview toolbar buttons such as print or file open.")]
		public event UserActionEventHandler UserAction
		{
			add { _userActionEvent += value; }
			remove { _userActionEvent -= value; }
		}

		internal void OnUserAction(UserActionEventArgs e)
		{
			if (_userActionEvent != null) _userActionEvent(this, e);
		}

		[C1Category(typeof(Strings), "Preview")]
		[C1Description(typeof(Strings), "FenleVelPane.PreviewPrint", "Occurs immediately before a print dialog is shown by the preview in response to user action.")]
		public event PreviewPrintEventHandler PreviewPrint
		{
			add { _previewPrintEvent += value; }
			remove { _previewPrintEvent -= value; }
		}

		protected virtual void OnPreviewPrint(PreviewPrintEventArgs e)
		{
			if (_previewPrintEvent != null) _previewPrintEvent(this, e);
		}
		#endregion

		#region INotifyPropertyChanged Members

		[C1Category(typeof(Strings), "PropertyChanged")]
		[C1Description(typeof(Strings), "FenleVelPane.PropertyChanged", "Occurs when a property of the preview pane that is not inherited from the base class changes.")]
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}

		#endregion

		#region LongOperation event and method

		[C1Category(typeof(Strings), "Preview")]
		[C1Description(typeof(Strings), "FenleVelPane.LongOperation", "Occurs periodically when a long operation is in progress.")]
		public event LongOperationEventHandler LongOperation
		{
			add { _longOperation += value; }
			remove { _longOperation -= value; }
		}

		/// <summary>
		/// Fires LongOperation event to let advanced users provide feedback to the end user when some
		/// length (synchronous) operation is in progress.
		/// </summary>
		protected virtual void OnLongOperation(LongOperationEventArgs e)
		{
			if (_longOperation != null) _longOperation(this, e);
		}
		/// <summary>
		/// Arranges the propagation of LongOperation notification outside the internal components.
		/// </summary>
		void _longOperationHandler(object sender, LongOperationEventArgs e)
		{
			OnLongOperation(e);
		}
		#endregion

		#region Error event and its method
		[C1Category(typeof(Strings), "Preview")]
		[C1Description(typeof(Strings), "FenleVelPane.Error", "Occurs when an external exception is thrown (e.g. while printing).")]
		public event ErrorEventHandler Error
		{
			add { _error += value; }
			remove { _error -= value; }
		}

		/// <summary>
		/// With no Error subscriber the exception is rethrown through e.GetException, so errors are
		/// never silently dropped.
		/// </summary>
		private void _errorHandler(object sender, ErrorEventArgs e)
		{
			if (_error != null)
				_error(this, e);
			else
				throw e.GetException();
		}
		#endregion

		#region DesignEvent

		internal event DesignEventHandler DesignEvent
		{
			add { _designEvent += value; }
			remove { _designEvent -= value; }
		}

		#endregion

		#region AdjustPrintPage event and its method

		/// <summary>
		/// Passes the original sender on unchanged, unlike the other forwarders, which pass this
		/// pane as sender.
		/// </summary>
		void _adjustPrintPageHandler(object sender, AdjustPrintPageEventArgs e)
		{
			if (_adjustPrintPage != null)
				_adjustPrintPage(sender, e);
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		// service for custom LongOperation monitoring: returns if aborted
		public bool OnLongOperation(double complete, bool canCancel)
		{
			// Raises the event through the virtual OnLongOperation so overrides see it too; the
			// return value is e.Cancel, meaning true asks the caller to stop.
			LongOperationEventArgs e = new LongOperationEventArgs(complete, canCancel);
			OnLongOperation(e);
			return e.Cancel;
		}

		internal void OnDesignEvent(DesignEventIdEnum designEventId)
		{
			if (_designEvent != null) _designEvent(this, new DesignEventArgs(designEventId));
		}

		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetRuntimeSupportInfo()
		{
			return _runTimeSupportInfo;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual System.Reflection.Assembly GetCallingAssembly()
		{
			return _callingAssembly;
		}

		/// <summary>
		/// Assembly.GetCallingAssembly records the assembly that creates the pane; license
		/// validation runs only when that assembly differs from this one.
		/// </summary>
		public FenleVelPane()
		{
			_callingAssembly = Assembly.GetCallingAssembly();
			if (_callingAssembly.FullName != Assembly.GetExecutingAssembly().FullName)
			{
				ProviderInfo.Validate(typeof(FenleVelPane), this);
			}
			Init();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public FenleVelPane(string info)
		{
			_runTimeSupportInfo = info;
			_callingAssembly = Assembly.GetCallingAssembly();
			if (_callingAssembly.FullName != Assembly.GetExecutingAssembly().FullName)
			{
				ProviderInfo.Validate(typeof(FenleVelPane), this);
			}
			Init();
		}

		/// <summary>
		/// The _inPageLayout counter is raised around initialization so layout code can tell it is
		/// running inside setup; BeginInit raises it too, so the counts nest.
		/// </summary>
		private void Init()
		{
			++_inPageLayout;
			InitializeComponent();
			_init();
			_updatePreviewLayout();
			--_inPageLayout;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// _docHandler is disposed unconditionally, which relies on it never being null.
				_docHandler.Dispose();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the plain base document used as the fallback by both overloads below.
		/// </summary>
		internal static C1PrintDocument NewC1PrintDocument()
		{
			return new C1PrintDocument("CgGnAaIBJADOAcoAPABUAGsB");
		}

		/// <summary>
		/// If fun fails, returns an instance of exactly C1PrintDocument.
		/// </summary>
		internal static C1PrintDocument NewC1PrintDocument(string fileName)
		{
			// Any exception, such as a missing file or a locked or unreadable file, is swallowed
			// and a plain document is returned. The file is closed once its type has been
			// detected, so the returned document is only created here, not loaded.
			try
			{
				using (FileStream f = new FileStream(fileName, FileMode.Open))
					return NewC1PrintDocument(f);
			}
			catch
			{
			}
			return NewC1PrintDocument();
		}

		/// <summary>
		/// If fun fails, returns an instance of exactly C1PrintDocument.
		/// </summary>
		internal static C1PrintDocument NewC1PrintDocument(Stream stream)
		{
			// Only the root element name is read, to choose the type. A plain document is returned
			// when the root is not an element, the name fails to decode, the type is unknown,
			// equals C1PrintDocument or SampleC1PrintDocument, does not derive from
			// C1PrintDocument, lacks a public parameterless constructor, or its constructor
			// throws.
			try
			{
				long save = stream.Position;
				XmlTextReader xmlCtx = new XmlTextReader(stream);
				string typeName = null;
				try
				{
					xmlCtx.WhitespaceHandling = WhitespaceHandling.None;
					// A null resolver keeps the reader from fetching any external resources while
					// it looks for the root.
					xmlCtx.XmlResolver = null;
					// Move to the first non-whitespace, non-processing or 
					// the first attribute instruction node or the first child node.
					xmlCtx.MoveToContent();

					// If the node is not null, skip any XML declaration in the root 
					// and then return the name of the root element.
					if (xmlCtx.NodeType != System.Xml.XmlNodeType.Element)
						return NewC1PrintDocument();
					typeName = Utils.DecodeTypeName(xmlCtx.Name);
				}
				catch
				{
					return NewC1PrintDocument();
				}
				finally
				{
					xmlCtx = null;
					// Restoring the saved position in finally, on every path, lets the caller load
					// content from the same stream afterward.
					stream.Seek(save, SeekOrigin.Begin);
				}
				Type t = Utils.FindType(typeName);
				if (t == null || t == typeof(C1PrintDocument) 
					|| t == typeof(C1.Win.FenleVel.Design.SampleC1PrintDocument) 
					|| !typeof(C1PrintDocument).IsAssignableFrom(t))
					return NewC1PrintDocument();

				// An empty Type array finds only a public parameterless instance constructor.
				System.Reflection.ConstructorInfo ci = t.GetConstructor(new Type[0]);
				if (ci == null)
					return NewC1PrintDocument();

				return (C1PrintDocument)ci.Invoke(null);
			}
			catch
			{
			}
			return NewC1PrintDocument();
		}

		/// <summary>
		/// Must be paired with EndInit, which lowers both counters again; _initializing marks the
		/// window in which property setters are run in bulk.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
			++_inPageLayout;
			++_historyLockCount;
		}

		/// <summary>
		/// Layout is updated while _inPageLayout is still raised, as in Init. The visited-document
		/// entry is added only after the history lock is released, so it is recorded. When external
		/// tools are integrated, the progress bar is visible only in design mode.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			_initializing = false;
			_toolTip.RefetchTexts();	// complete deferred initialization
			_updatePreviewLayout();
			--_inPageLayout;
			--_historyLockCount;
			if (Document != null)
				AddVisitedDocument(HistorySavedActionsEnum.DocumentOpen);
			if (IntegrateExternalTools)
			{
				ToolsIntegrator.AttachTools(this);
				ToolsIntegrator.StateUpdate();
				if (ToolsIntegrator.PreviewProgressBar != null)
					ToolsIntegrator.PreviewProgressBar.Visible = DesignMode;
			}
		}

		/// <summary>
		/// The order matters here: history options and pages come first, _selection is created
		/// before any input handling, scrollbars and rulers are parented, and printer settings are
		/// applied before the file-actions helper is built from Document and ExportOptions.
		/// </summary>
		private void _init()
		{
			_historyOptions = new HistoryOptions(this);
			_historyOptions.PropertyChanged += new PropertyChangedEventHandler(_historyOptions_PropertyChanged);
			_initPages();
			_viewHistory = new ViewHistoryItemCollection(this);
			_visitedDocuments = new VisitedDocumentCollection(this);
			_selection = new PreviewSelection(this);
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			AutoScroll = false;
			_toolTip = new PreviewToolTip(this);
			_toolTip.GetToolTips += new PreviewToolTip.GetToolTipsEventHandler(_toolTip_GetToolTips);
			_hscrollbar.Parent = this;
			_vscrollbar.Parent = this;
			_hscrollbar.TabStop = false;
			_vscrollbar.TabStop = false;
			_hscrollbar.Cursor = Cursors.Default;
			_vscrollbar.Cursor = Cursors.Default;
			_hscrollbar.Scroll += new ScrollEventHandler(_hscrollbar_Scroll);
			_vscrollbar.Scroll += new ScrollEventHandler(_vscrollbar_Scroll);
			_horzRuler.Size = _toolsArea;
			_horzRuler.Dock = DockStyle.Top;
			Controls.Add(_horzRuler);
			_vertRuler.Size = _toolsArea;
			_vertRuler.Dock = DockStyle.Left;
			Controls.Add(_vertRuler);
			_rulersFmt.Alignment = StringAlignment.Center;
			_rulersFmt.LineAlignment = StringAlignment.Center;
			_rulersFont = new Font(SystemFonts.MenuFont.FontFamily.Name, 7f, FontStyle.Regular);
			_refreshPens();
			_resetToolsAreaSize();
			// Reversible drawing is chosen only on an OS major version below 6.
			_useReversibleDraw = Environment.OSVersion.Version.Major < 6;
			_mouseTimer.Interval = 100;
			_mouseTimer.Enabled = false;
			_mouseTimer.Tick += new EventHandler(_mouseTimer_Tick);
			ResetZoomSteps();
			// print options
			_printOptions.PropertyChanged += new PropertyChangedEventHandler(_printOptions_PropertyChanged);
			_setPrinterSettings(null);
			_previewFileActions = new FenleVelFileActions(Document, ExportOptions);
			_previewFileActions.LongOperation += new LongOperationEventHandler(_longOperationHandler);
			_setCursor();
			_initKeyHandlers();
			_initContextMenu();
		}

		#region IntegratedTools

		public FenleVelToolsIntegrator ToolsIntegrator
		{ get { return _toolsIntegrator; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		[Browsable(false)]
		public bool IntegrateExternalTools
		{
			get
			{
				return (_toolsIntegrator != null);
			}
			set
			{
				if (value != (_toolsIntegrator != null))
				{
					if (value)
					{
						_toolsIntegrator = new FenleVelToolsIntegrator();
						_toolsIntegrator.AttachTools(this);
					}
					else
					{
						_toolsIntegrator.DetachTools();
						_toolsIntegrator.PreviewPane = null;
						_toolsIntegrator = null;
					}
				}
			}
		}

		internal bool IsDesignMode
		{ get { return DesignMode; } }

		#endregion

		#region internal implementation

		/// <summary>
		/// Each visible ruler gets a fixed 22-pixel band; a hidden ruler gets 0 in that dimension,
		/// and both rulers are resized to match.
		/// </summary>
		private void _resetToolsAreaSize()
		{
			int toolsAreaHeight = 0;
			int toolsAreaWidth = 0;
			if ((ShowRulers & ShowRulersFlags.Horizontal) != 0)
			{
				toolsAreaHeight = 22;
			}
			if ((ShowRulers & ShowRulersFlags.Vertical) != 0)
			{
				toolsAreaWidth = 22;
			}
			_toolsArea = new Size(toolsAreaWidth, toolsAreaHeight);
			_horzRuler.Size = _toolsArea;
			_vertRuler.Size = _toolsArea;
		}

		/// <summary>
		/// The offset is in page-view units because it is divided by ZoomFactor. For example, with
		/// _maxSize.Width 600, zoom 0.5 and a preview width of 800: 300 &lt; 800, so X =
		/// round((1600 - 600) / 2) = 500. Vertical centering applies only in non-continuous mode
		/// and subtracts both sides' padding.
		/// </summary>
		private void _calcPagesOffset()
		{
			_pagesOffset = Point.Empty;
			// if page is smaller than preview rectangle then offset page to center it
			Rectangle pr = this.PreviewRectangle;
			if (_maxSize.Width * ZoomFactor < pr.Width)
				_pagesOffset.X = (int)Math.Round((pr.Width/ZoomFactor - _maxSize.Width)/2.0);
			if (!Continuous)
			{
				int rowh, rowvis;
				_calcShowableRowsTopHeight(out rowh, out rowvis);
				double topdiff = pr.Height/ZoomFactor - rowvis - SidesPadding.Height*2;
				if (topdiff > 0)
					_pagesOffset.Y = (int)Math.Round(topdiff/2.0);
			}
		}

		/// <summary>
		/// In continuous mode any valid page index is showable; otherwise only pages in the rows
		/// returned by _getNonContShowableRows are.
		/// </summary>
		private bool _isPageShowable(int pageIdx)
		{ 
			if (Continuous) return (pageIdx >= 0 && pageIdx < Pages.Count);
			int idx, vc;
			_getNonContShowableRows(out idx, out vc);
			for (int row = idx; row < idx + vc; ++row)
			{
				for (int col = 0; col < _pageDescs.GetLength(1); ++col)
				{
					PageDesc p = _pageDescs[row, col];
					if (p != null && p.PageIdx == pageIdx)
						return true;
				}
			}
			return false;
		}

		private void _getShowableRows(out int from, out int n)
		{
			if (Continuous)
			{
				from = 0;
				n = _pageDescs.GetLength(0);
			}
			else
			{
				_getNonContShowableRows(out from, out n);
			}
		}

		/// <summary>
		/// Finds the first row, in row-major order, that contains StartPageIdx, then limits the
		/// count by Rows and the rows remaining. For example, with 5 rows, the start page in row 3
		/// and Rows of 4, nrows = min(4, 2) = 2. If the page is not found, fromrow stays -1 and
		/// nrows becomes 0, so callers' loops do nothing.
		/// </summary>
		private void _getNonContShowableRows(out int fromrow, out int nrows)
		{
			fromrow = -1;
			nrows = _pageDescs.GetLength(0);
			int cols = _pageDescs.GetLength(1);
			// there is one non-cont. showable page, all others are None; i'm searching for it
			for (int row = 0; row < nrows && fromrow == -1; ++row)
			{
				for (int col = 0; col < cols && fromrow == -1; ++col)
				{
					PageDesc p = _pageDescs[row, col];
					if (p != null && p.PageIdx == StartPageIdx)
						fromrow = row;
				}
			}
			if (fromrow != -1)
			{
				nrows = Math.Min(Rows, _pageDescs.GetLength(0) - fromrow);
			}
			else
				nrows = 0;
		}

		/// <summary>
		/// Scans row by row and returns the first match; on a miss both row and col are set to -1.
		/// </summary>
		private bool _pageDescByPageIdx(int pageIdx, out int row, out int col)
		{
			col = 0;
			for (row = 0; row < _pageDescs.GetLength(0); ++row)
			{
				for (col = 0; col < _pageDescs.GetLength(1); ++col)
				{
					if (_pageDescs[row, col] != null && _pageDescs[row, col].PageIdx == pageIdx)
						return true;
				}
			}
			row = col = -1;
			return false;
		}

		private PageDesc _pageDescByPageIdx(int pageIdx)
		{
			int row, col;
			if (_pageDescByPageIdx(pageIdx, out row, out col))
				return _pageDescs[row, col];
			return null;
		}

		/// <summary>
		/// Searches only the visible row window, so _visibleRowIdx plus _visibleRowCount must not
		/// exceed the grid's row count.
		/// </summary>
		private PageDesc _pageDescOfVisiblePage(int pageIdx)
		{
			for (int row = _visibleRowIdx; row < _visibleRowIdx + _visibleRowCount; ++row)
			{
				for (int col = 0; col < _pageDescs.GetLength(1); ++col)
				{
					if (_pageDescs[row, col] != null && _pageDescs[row, col].PageIdx == pageIdx)
						return _pageDescs[row, col];
				}
			}
			return null;
		}

		/// <summary>
		/// Inverse of _pageViewToClient: subtract the preview origin, divide by zoom, then subtract
		/// scroll and offset. For example, with zoom 2, pr.X 22, scroll 0 and offset 10, client x
		/// 122 maps to 100/2 - 0 - 10 = 40, and 2 * (40 + 10 + 0) + 22 gives back 122.
		/// </summary>
		private PointF _clientToPageView(PointF p)
		{
			Rectangle pr = PreviewRectangle;
			p.X -= pr.X;
			p.Y -= pr.Y;
			p.X = (float)(p.X/ZoomFactor - _scrollPosition.X - _pagesOffset.X);
			p.Y = (float)(p.Y/ZoomFactor - _scrollPosition.Y - _pagesOffset.Y);
			return p;
		}

		/// <summary>
		/// Rounds to the nearest whole page-view point.
		/// </summary>
		private Point _clientToPageView(Point p)
		{
			PointF p2 = _clientToPageView(new PointF((float)p.X, (float)p.Y));
			return Point.Round(p2);
		}

		private Point _pageViewToClient(PointF pv)
		{
			Point p = Point.Empty;
			p.X = (int)Math.Round(ZoomFactor * (pv.X + _pagesOffset.X + _scrollPosition.X));
			p.Y = (int)Math.Round(ZoomFactor * (pv.Y + _pagesOffset.Y + _scrollPosition.Y));
			Rectangle pr = this.PreviewRectangle;
			p.X += pr.X;
			p.Y += pr.Y;
			return p;
		}

		/// <summary>
		/// Each corner is mapped and rounded separately, so the width may differ by a pixel from a
		/// scaled width.
		/// </summary>
		private Rectangle _pageViewToClient(RectangleF rv)
		{
			Point pt = _pageViewToClient(rv.Location);
			Point pt2 = _pageViewToClient(new PointF(rv.Right, rv.Bottom));
			return Rectangle.FromLTRB(pt.X, pt.Y, pt2.X, pt2.Y);
		}

		#endregion
	}
}
