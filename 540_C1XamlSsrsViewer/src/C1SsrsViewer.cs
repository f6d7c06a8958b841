using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using Windows.Data.Pdf;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using C1.Xaml.Document;

namespace C1.Xaml.SsrsViewer
{
	/// <summary>
	/// Report viewer for SQL Server Reporting Services.
	/// </summary>
	[TemplatePart(Name = LayoutRootElementName, Type = typeof(global::Windows.UI.Xaml.Controls.Panel))]
	[TemplatePart(Name = NavigationToolElementName, Type = typeof(NavigationTool))]
	[TemplatePart(Name = PageToolElementName, Type = typeof(PageTool))]
	[TemplatePart(Name = RplContainerElementName, Type = typeof(global::Windows.UI.Xaml.Controls.ScrollViewer))]
	[TemplatePart(Name = PdfContainerElementName, Type = typeof(global::Windows.UI.Xaml.Controls.FlipView))]
	[TemplatePart(Name = ImagePageElementName, Type = typeof(global::Windows.UI.Xaml.Controls.Image))]
	[TemplatePart(Name = OptionsToolElementName, Type = typeof(OptionsTool))]
	[TemplatePart(Name = ParamCanvasElementName, Type = typeof(global::Windows.UI.Xaml.Controls.Canvas))]
	[TemplatePart(Name = ParametersControlElementName, Type = typeof(ReportParametersControl))]
	[TemplatePart(Name = ThumbnailsContainerElementName, Type = typeof(global::Windows.UI.Xaml.Controls.GridView))]
	[TemplatePart(Name = SelStartPopupElementName, Type = typeof(global::Windows.UI.Xaml.Controls.Primitives.Popup))]
	[TemplatePart(Name = SelStartGripperElementName, Type = typeof(SelectionGripper))]
	[TemplatePart(Name = SelEndPopupElementName, Type = typeof(global::Windows.UI.Xaml.Controls.Primitives.Popup))]
	[TemplatePart(Name = SelEndGripperElementName, Type = typeof(SelectionGripper))]
	[TemplatePart(Name = ToolTipRootElementName, Type = typeof(global::Windows.UI.Xaml.FrameworkElement))]
	[TemplatePart(Name = ToolTipPopupElementName, Type = typeof(global::Windows.UI.Xaml.Controls.Primitives.Popup))]
	[TemplatePart(Name = ZoomIndicatorElementName, Type = typeof(global::Windows.UI.Xaml.FrameworkElement))]
	[TemplatePart(Name = ZoomToolElementName, Type = typeof(ZoomTool))]
	public partial class C1SsrsViewer : Control, IC1HighlightingManager
	{
		#region template names

		internal const string LayoutRootElementName = "LayoutRoot";
		internal const string NavigationToolElementName = "NavigationTool";
		internal const string PageToolElementName = "PageTool";
		internal const string RplContainerElementName = "RplContainer";
		internal const string PdfContainerElementName = "PdfContainer";
		internal const string ImagePageElementName = "ImagePage";
		internal const string OptionsToolElementName = "OptionsTool";
		internal const string ParamCanvasElementName = "ParamCanvas";
		internal const string ParametersControlElementName = "ParametersControl";
		internal const string ThumbnailsContainerElementName = "ThumbnailsContainer";
		internal const string SelStartPopupElementName = "SelectionStartPopup";
		internal const string SelStartGripperElementName = "SelectionStartGripper";
		internal const string SelEndPopupElementName = "SelectionEndPopup";
		internal const string SelEndGripperElementName = "SelectionEndGripper";
		internal const string ToolTipRootElementName = "ToolTipRoot";
		internal const string ToolTipPopupElementName = "ToolTipPopup";
		internal const string ZoomIndicatorElementName = "ZoomIndicator";
		internal const string ZoomToolElementName = "ZoomTool";

		internal Panel _root;
		internal NavigationTool _navigationTool;
		internal PageTool _pageTool;
		internal ScrollViewer _rplContainer;
		internal FlipView _pdfContainer;
		internal Windows.UI.Xaml.Controls.Image _imagePage;
		internal OptionsTool _optionsTool;
		internal Canvas _paramCanvas;
		internal ReportParametersControl _parametersControl;
		internal GridView _thumbnailsContainer;
		internal Popup _selStartPopup;
		internal SelectionGripper _selStartGripper;
		internal Popup _selEndPopup;
		internal SelectionGripper _selEndGripper;
		internal FrameworkElement _toolTipRoot;
		internal Popup _toolTipPopup;
		internal FrameworkElement _zoomIndicator;
		internal ZoomTool _zoomTool;

		#endregion

		#region constants

		// State flags.
		const uint FLAG_Initialized = 1u << 0;
		const uint FLAG_InRefreshParams = 1u << 1;
		const uint FLAG_SettingsUpdated = 1u << 2;
		const uint FLAG_ScrollToBookmark = 1u << 3;
		const uint FLAG_ScrollToOffset = 1u << 4;
		const uint FLAG_ToolTipUpdated = 1u << 5;
		const uint FLAG_TTWaitsForShow = 1u << 6;
		const uint FLAG_TTWaitsForHide = 1u << 7;
		const uint FLAG_TTFromTouch = 1u << 8;
		const uint FLAG_ParametersSet = 1u << 9;
		const uint FLAG_DirtySource = 1u << 10;
		const uint FLAG_Paginated = 1u << 11;
		const uint FLAG_ThumbnailsView = 1u << 12;
		const uint FLAG_HandCursor = 1u << 13;
		const uint FLAG_TextCursor = 1u << 14;
		const uint FLAG_InShowPage = 1u << 15;
		const uint FLAG_DirtyPdf = 1u << 16;
		const uint FLAG_TouchSelection = 1u << 17;
		const uint FLAG_TouchGripVisible = 1u << 18;
		const uint FLAG_InternalZoom = 1u << 19;
		const uint FLAG_ZoomIndicator = 1u << 20;
		const uint FLAG_ZoomVisible = 1u << 21;
		const uint FLAG_MouseOnZoom = 1u << 22;

		// Timeouts
		const int ToolTipInitialDelay = 1; //ms
		const int ToolTipHideDelay = 5; //sec
		// 25,000,000 ticks at 100 ns each is 2.5 seconds.
		const long MouseHideDelta = 25000000; //ticks
		// 10,000,000 ticks is 1 second.
		const long ZoomTextHideDelta = 10000000; //ticks

		// Inner distance between sides of SSRS viewer and thumbnails/pdf/text preview
		const int ScrollViewerPadding = 8; //px
		// Measured in milliseconds, and compared against LastClickTime.
		const UInt64 DoubleClickTime = 500;
		// Half the touch area of a selection gripper, in pixels. The grip is centred on the
		// selection edge.
		const int SelGripHalfWidth = 10;
		const int SelGripOffset = 2;

		#endregion

		#region fields

		// Holds the FLAG_* bits. The helpers take a UInt32 mask, so only the low 32 bits of this
		// field are ever read or written.
		private UInt64 _flags;

		// The currently loaded report. Close cancels it if it is still loading, and otherwise
		// disposes it.
		private C1SSRSDocumentSource _ssrsSource;
		private SSRSReportLocationBase _lastLocation;
		private List<BaseParamSection> _params;
		private Renderer _renderer;
		// The PDF form of a paginated report. It is the page-count source in paginated mode.
		PdfDocument _pdfPrintDoc;
		int _pageIndex;
		C1Page _page;
		PrintDocumentSource _printDocSource;
		NetworkCredential _credential;
		C1.Xaml.Ssrs.AuthenticationType _authType;

		PageSettingsFlyout _pageSettingsFlyout;
		PageSettings _pageSettings;
		string _reportTitle;
		bool _printingEnabled;

		C1HighlightAttrs _findMatchHighlight;
		C1HighlightAttrs _activeFindMatchHighlight;
		C1HighlightAttrs _selectionHighlight;
		C1TextSearchManager _textSearchManager;
		BeldaTorRange _selectedRange;

		// The last pointer position, kept between pointer events.
		Point _lastPoint;
		Windows.UI.Core.CoreCursor _defaultCursor;
		Windows.UI.Core.CoreCursor _handCursor;
		Windows.UI.Core.CoreCursor _textCursor;
		HitTestInfo _pressedHti;

		Storyboard _ttShowStoryboard;
		Storyboard _ttHideStoryboard;
		DispatcherTimer _toolTipTimer;
		DispatcherTimer _zoomIndicatorTimer;
		long _lastZoomTick;
		DispatcherTimer _mouseTimer;
		long _lastMouseTick;
		Storyboard _showParamStoryboard;
		Storyboard _hideParamStoryboard;

		// Where to scroll when FLAG_ScrollToBookmark is pending.
		Point _bookmarkPoint;
		// Scroll targets, applied when FLAG_ScrollToOffset is pending, together with _targetZoom.
		double _targetOffsetX;
		double _targetOffsetY;
		float _targetZoom;

		CustomPageRange _customPageRange;
		// When false, only _customPageRange is printed.
		bool _printAllPages;

		// The timestamp of the previous click, used with DoubleClickTime to detect a double click.
		UInt64 LastClickTime;
		Point _pressedPoint;
		bool _selectionMode;

		ObservableCollection<BookmarkModel> _bookmarks;
		// The two ends of the text selection. They are not necessarily in document order.
		BeldaTorTextPosition _selPos1;
		BeldaTorTextPosition _selPos2;
		// Half a text line's height. It is used to place the touch grippers relative to the
		// selected line.
		double _lineHalf;

		#endregion

		#region flags routines

		// True only when every bit in the mask is set. With a multi-bit mask such as Initialized |
		// Paginated, both bits must be on. A mask of zero always yields true.
		bool GetFlags(UInt32 flags)
		{
			return (_flags & flags) == flags;
		}

		// Returns true only when the stored bits change. Setting requires at least one of the bits
		// to be missing. Clearing requires at least one of them to be present. Callers use the
		// result to run one-time work, for example stopping a timer only when its flag goes off.
		bool SetFlags(UInt32 flags, Boolean value)
		{
			if (value)
			{
				if ((_flags & flags) != flags)
				{
					_flags |= flags;
					return true;
				}
			}
			else if ((_flags & flags) != 0)
			{
				_flags &= ~flags;
				return true;
			}
			return false;
		}

		#endregion

		#region FullPath

		/// <summary>
		/// Gets or sets the URL to a RDL file.
		/// </summary>
		public string FullPath
		{
			// Registered with type object but exposed as string. A non-string value set through
			// the property system makes this cast throw.
			get { return (string)GetValue(FullPathProperty); }
			set { SetValue(FullPathProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="FullPath"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FullPathProperty =
			DependencyProperty.Register("FullPath", typeof(object), typeof(C1SsrsViewer),
				new PropertyMetadata(null));

		#endregion

		#region ReportServer

		/// <summary>
		/// Gets or sets the URL to the SSRS instance.
		/// </summary>
		public string ReportServer
		{
			// Same object-typed registration as FullPath, so a non-string value fails at this
			// cast.
			get { return (string)GetValue(ReportServerProperty); }
			set { SetValue(ReportServerProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ReportServer"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ReportServerProperty =
			DependencyProperty.Register("ReportServer", typeof(object), typeof(C1SsrsViewer),
				new PropertyMetadata(null));

		#endregion

		#region ReportPath

		/// <summary>
		/// Gets or sets the path to the report.
		/// </summary>
		public string ReportPath
		{
			// Same object-typed registration as FullPath, so a non-string value fails at this
			// cast.
			get { return (string)GetValue(ReportPathProperty); }
			set { SetValue(ReportPathProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ReportPath"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ReportPathProperty =
			DependencyProperty.Register("ReportPath", typeof(object), typeof(C1SsrsViewer),
				new PropertyMetadata(null));

		#endregion

		#region ReportTitle

		/// <summary>
		/// Gets or sets the title of the report.
		/// </summary>
		public string ReportTitle
		{
			get { return (string)GetValue(ReportTitleProperty); }
			set { SetValue(ReportTitleProperty, value);  }
		}

		/// <summary>
		/// Identifies the <see cref="ReportTitle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ReportTitleProperty =
			DependencyProperty.Register("ReportTitle", typeof(string), typeof(C1SsrsViewer),
				new PropertyMetadata(null, OnReportTitleChanged));

		// The title is mirrored into a field so non-UI code can read it without going through
		// GetValue.
		private static void OnReportTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1SsrsViewer)._reportTitle = (string)e.NewValue;
		}

		#endregion

		#region ShowNavigationButtons

		/// <summary>
		/// Gets or sets a value that indicates when to show the navigation buttons.
		/// By default, the navigation buttons are hidden when showing a paginated report.
		/// </summary>
		public ShowNavigationButtons ShowNavigationButtons
		{
			get { return (ShowNavigationButtons)GetValue(ShowNavigationButtonsProperty); }
			set { SetValue(ShowNavigationButtonsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ShowNavigationButtons"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowNavigationButtonsProperty =
			DependencyProperty.Register("ShowNavigationButtons", typeof(ShowNavigationButtons), typeof(C1SsrsViewer),
				new PropertyMetadata(ShowNavigationButtons.Default, OnShowNavigationButtonsChanged));

		private static void OnShowNavigationButtonsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1SsrsViewer).UpdateNavigationButtons();
		}

		// Thumbnails take precedence and always hide navigation, whatever the setting. Default
		// hides the buttons for paginated reports. Always and Default both still need more than
		// one page.
		private void UpdateNavigationButtons()
		{
			if (_navigationTool != null)
			{
				if (IsThumbnailsVisible)
				{
					_navigationTool.Visibility = Visibility.Collapsed;
					return;
				}

				switch (ShowNavigationButtons)
				{
					case ShowNavigationButtons.Never:
						_navigationTool.Visibility = Visibility.Collapsed;
						break;

					case ShowNavigationButtons.Default:
						// In paginated mode the buttons stay hidden under Default, even with many
						// pages.
						_navigationTool.Visibility = !Paginated && PageCountInternal > 1 ?
							Visibility.Visible : Visibility.Collapsed;
						break;

					case ShowNavigationButtons.Always:
						_navigationTool.Visibility = PageCountInternal > 1 ?
							Visibility.Visible : Visibility.Collapsed;
						break;
				}
			}
		}

		#endregion

		#region ShowOptions

		/// <summary>
		/// Gets or sets a value that indicates whether to show the options button.
		/// </summary>
		public bool ShowOptions
		{
			get { return (bool)GetValue(ShowOptionsProperty); }
			set { SetValue(ShowOptionsProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ShowOptions"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowOptionsProperty =
			DependencyProperty.Register("ShowOptions", typeof(bool), typeof(C1SsrsViewer),
				new PropertyMetadata(true, OnShowOptionsChanged));

		private static void OnShowOptionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1SsrsViewer).UpdateOptionsVisibility();
		}

		void UpdateOptionsVisibility()
		{
			if (_optionsTool != null)
				_optionsTool.Visibility = ShowOptions && !IsThumbnailsVisible ? Visibility.Visible : Visibility.Collapsed;
		}

		#endregion

		#region IsPrintingEnabled

		/// <summary>
		/// Gets or sets a value that indicates whether printing is allowed.
		/// </summary>
		public bool IsPrintingEnabled
		{
			get { return (bool)GetValue(IsPrintingEnabledProperty); }
			set { SetValue(IsPrintingEnabledProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="IsPrintingEnabled"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsPrintingEnabledProperty =
			DependencyProperty.Register("IsPrintingEnabled", typeof(bool), typeof(C1SsrsViewer),
				new PropertyMetadata(true, OnIsPrintingEnabledChanged));

		// As with the title, the current value is cached so printing code can check it directly.
		private static void OnIsPrintingEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1SsrsViewer)._printingEnabled = (bool)e.NewValue;
		}

		#endregion

		#region IsSavingEnabled

		/// <summary>
		/// Gets or sets a value that indicates whether saving is allowed.
		/// </summary>
		public bool IsSavingEnabled
		{
			get { return (bool)GetValue(IsSavingEnabledProperty); }
			set { SetValue(IsSavingEnabledProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="IsSavingEnabled"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSavingEnabledProperty =
			DependencyProperty.Register("IsSavingEnabled", typeof(bool), typeof(C1SsrsViewer),
				new PropertyMetadata(true, FileSavingChanged));

		#endregion

		#region PageCount

		/// <summary>
		/// Gets the total number of pages.
		/// </summary>
		public int PageCount
		{
			// Read-only to callers. It is written only through UpdatePageNumber.
			get { return (int)GetValue(PageCountProperty); }
			private set { SetValue(PageCountProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="PageCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register("PageCount", typeof(int), typeof(C1SsrsViewer),
				new PropertyMetadata(0));

		#endregion

		#region CurrentPage

		/// <summary>
		/// Gets the index of the active page.
		/// </summary>
		public int CurrentPage
		{
			// One-based, with zero before any page is shown. The pageIndex passed to
			// UpdatePageNumber is zero-based.
			get { return (int)GetValue(CurrentPageProperty); }
			private set { SetValue(CurrentPageProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="CurrentPage"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CurrentPageProperty =
			DependencyProperty.Register("CurrentPage", typeof(int), typeof(C1SsrsViewer),
				new PropertyMetadata(0));

		#endregion

		#region PageCount, CurrentPage

		// Non-paginated reports take their count from the SSRS document source. Paginated reports
		// take it from the PDF document, which is zero until that PDF exists. The result is zero
		// whenever there is no source.
		int PageCountInternal
		{
			get
			{
				if (_ssrsSource != null)
				{
					if (!Paginated)
					{
						return _ssrsSource.PageCount;
					}
					else if (_pdfPrintDoc != null)
					{
						return (int)_pdfPrintDoc.PageCount;
					}
				}
				return 0; 
			}
		}

		// pageIndex is zero-based and CurrentPage is one-based. For example, index 2 of 5 pages
		// gives CurrentPage 3. A negative index, one page or less, or a visible zoom indicator
		// hides the page tool, but the count and page properties are still updated.
		void UpdatePageNumber(int pageIndex)
		{
			int pageCnt = PageCountInternal;

			if (GetFlags(FLAG_ZoomIndicator) || pageCnt <= 1 || pageIndex < 0)
			{
				// _pageTool is not null-checked here. This method assumes the template has been
				// applied.
				_pageTool.Visibility = Visibility.Collapsed;
			}
			else
			{
				_pageTool.Visibility = Visibility.Visible;
			}

			PageCount = pageCnt;
			CurrentPage = pageIndex + 1;

			// Page changes alter which navigation commands can run, for example first or last
			// page, so their enabled state is re-queried.
			CommandManager.InvalidateRequerySuggested();
		}

		#endregion

		#region Colors stuff

		/// <summary>
		/// Gets or sets the accent brush of the viewer.
		/// </summary>
		public Brush AccentBrush
		{
			get { return (Brush)GetValue(AccentBrushProperty); }
			set { SetValue(AccentBrushProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="AccentBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AccentBrushProperty =
			DependencyProperty.Register("AccentBrush", typeof(Brush), typeof(C1SsrsViewer),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the brush for parameters panel background.
		/// </summary>
		public Brush ParametersBackground
		{
			get { return (Brush)GetValue(ParametersBackgroundProperty); }
			set { SetValue(ParametersBackgroundProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ParametersBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ParametersBackgroundProperty =
			DependencyProperty.Register("ParametersBackground", typeof(Brush), typeof(C1SsrsViewer),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the foreground brush of a flyout header .
		/// </summary>
		public Brush SettingsFlyoutHeaderForeground
		{
			get { return (Brush)GetValue(SettingsFlyoutHeaderForegroundProperty); }
			set { SetValue(SettingsFlyoutHeaderForegroundProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SettingsFlyoutHeaderForeground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SettingsFlyoutHeaderForegroundProperty =
			DependencyProperty.Register("SettingsFlyoutHeaderForeground", typeof(Brush), typeof(C1SsrsViewer),
			new PropertyMetadata(null, OnSettingsFlyoutHeaderForegroundChanged));

		private static void OnSettingsFlyoutHeaderForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1SsrsViewer).UpdateSettingsFlyoutHeaderForeground();
		}

		// _pageSettingsFlyout is dereferenced without a check. Changing a flyout brush before the
		// flyout exists throws.
		private void UpdateSettingsFlyoutHeaderForeground()
		{
			_pageSettingsFlyout.HeaderForeground = SettingsFlyoutHeaderForeground;
		}

		/// <summary>
		/// Gets or sets the background brush of a flyout header .
		/// </summary>
		public Brush SettingsFlyoutHeaderBackground
		{
			get { return (Brush)GetValue(SettingsFlyoutHeaderBackgroundProperty); }
			set { SetValue(SettingsFlyoutHeaderBackgroundProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SettingsFlyoutHeaderBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SettingsFlyoutHeaderBackgroundProperty =
			DependencyProperty.Register("SettingsFlyoutHeaderBackground", typeof(Brush), typeof(C1SsrsViewer),
			new PropertyMetadata(null, OnSettingsFlyoutHeaderBackgroundChanged));

		private static void OnSettingsFlyoutHeaderBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1SsrsViewer).UpdateSettingsFlyoutHeaderBackground();
		}

		private void UpdateSettingsFlyoutHeaderBackground()
		{
			_pageSettingsFlyout.HeaderBackground = SettingsFlyoutHeaderBackground;
		}

		/// <summary>
		/// Gets or sets the foreground brush of a flyout background.
		/// </summary>
		public Brush SettingsFlyoutForeground
		{
			get { return (Brush)GetValue(SettingsFlyoutForegroundProperty); }
			set { SetValue(SettingsFlyoutForegroundProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SettingsFlyoutForeground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SettingsFlyoutForegroundProperty =
			DependencyProperty.Register("SettingsFlyoutForeground", typeof(Brush), typeof(C1SsrsViewer),
			new PropertyMetadata(null, OnSettingsFlyoutForegroundChanged));

		private static void OnSettingsFlyoutForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1SsrsViewer).UpdateSettingsFlyoutForeground();
		}

		private void UpdateSettingsFlyoutForeground()
		{
			_pageSettingsFlyout.Foreground = SettingsFlyoutForeground;
		}

		/// <summary>
		/// Gets or sets the background brush of a flyout background.
		/// </summary>
		public Brush SettingsFlyoutBackground
		{
			get { return (Brush)GetValue(SettingsFlyoutBackgroundProperty); }
			set { SetValue(SettingsFlyoutBackgroundProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SettingsFlyoutBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SettingsFlyoutBackgroundProperty =
			DependencyProperty.Register("SettingsFlyoutBackground", typeof(Brush), typeof(C1SsrsViewer),
			new PropertyMetadata(null, OnSettingsFlyoutBackgroundChanged));

		private static void OnSettingsFlyoutBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1SsrsViewer).UpdateSettingsFlyoutBackground();
		}

		private void UpdateSettingsFlyoutBackground()
		{
			_pageSettingsFlyout.Background = SettingsFlyoutBackground;
		}

		#endregion

		#region PageTemplate, ThumbnailTemplate

		/// <summary>
		/// Identifies the <see cref="PageTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PageTemplateProperty =
			DependencyProperty.Register("PageTemplate", typeof(DataTemplate), typeof(C1SsrsViewer),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> to use as the paginated report viewer.
		/// </summary>
		public DataTemplate PageTemplate
		{
			get { return (DataTemplate)GetValue(PageTemplateProperty); }
			set { SetValue(PageTemplateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ThumbnailTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ThumbnailTemplateProperty =
			DependencyProperty.Register("ThumbnailTemplate", typeof(DataTemplate), typeof(C1SsrsViewer),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> to use as the thumbnail template.
		/// </summary>
		public DataTemplate ThumbnailTemplate
		{
			get { return (DataTemplate)GetValue(ThumbnailTemplateProperty); }
			set { SetValue(ThumbnailTemplateProperty, value); }
		}

		#endregion

		#region IsLoading

		/// <summary>
		/// Identifies the <see cref="IsLoading"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsLoadingProperty =
			DependencyProperty.Register("IsLoading", typeof(bool), typeof(C1SsrsViewer),
				new PropertyMetadata(false, OnIsLoadingChanged));

		/// <summary>
		/// Gets a value that indicates whether the control is currently loading a report.
		/// </summary>
		public bool IsLoading
		{
			get { return (bool)GetValue(IsLoadingProperty); }
			internal set { SetValue(IsLoadingProperty, value); }
		}

		// Loading state affects which tools are usable, so they are refreshed whenever it flips.
		private static void OnIsLoadingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as C1SsrsViewer).UpdateTools();
		}

		#endregion

		#region ReportToolTip

		/// <summary>
		/// Identifies the <see cref="ReportToolTip"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ReportToolTipProperty =
			DependencyProperty.Register("ReportToolTip", typeof(string), typeof(C1SsrsViewer),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets the basic drill-through report tooltip.
		/// </summary>
		public string ReportToolTip
		{
			get { return (string)GetValue(ReportToolTipProperty); }
			private set { SetValue(ReportToolTipProperty, value); }
		}

		#endregion

		#region ZoomText

		/// <summary>
		/// Identifies the <see cref="ZoomText"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ZoomTextProperty =
			DependencyProperty.Register("ZoomText", typeof(string), typeof(C1SsrsViewer),
				new PropertyMetadata(null));

		/// <summary>
		/// Gets the text of the zoom indicator.
		/// </summary>
		public string ZoomText
		{
			get { return (string)GetValue(ZoomTextProperty); }
			private set { SetValue(ZoomTextProperty, value); }
		}

		#endregion

		#region Paginated, IsThumbnailsVisible

		/// <summary>
		/// Identifies the <see cref="Paginated"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PaginatedProperty;

		/// <summary>
		/// Identifies the <see cref="IsThumbnailsVisible"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsThumbnailsVisibleProperty;

		#endregion

		#region Commands

		/// <summary>
		/// Command that shows the first page.
		/// </summary>
		public static readonly CalviNix FirstPageCommand;

		/// <summary>
		/// Command that shows the next page.
		/// </summary>
		public static readonly CalviNix NextPageCommand;

		/// <summary>
		/// Command that shows the previous page.
		/// </summary>
		public static readonly CalviNix PreviousPageCommand;

		/// <summary>
		/// Command that shows the last page.
		/// </summary>
		public static readonly CalviNix LastPageCommand;

		/// <summary>
		/// Command that reloads the report.
		/// </summary>
		public static readonly CalviNix RefreshCommand;

		/// <summary>
		/// Command that prints the report.
		/// </summary>
		public static readonly CalviNix PrintCommand;

		/// <summary>
		/// Command that saves the report to a file.
		/// </summary>
		public static readonly CalviNix SaveAsCommand;

		/// <summary>
		/// Command that zooms in.
		/// </summary>
		public static readonly CalviNix ZoomInCommand;

		/// <summary>
		/// Command that zooms out.
		/// </summary>
		public static readonly CalviNix ZoomOutCommand;

		#endregion

		#region Events

		/// <summary>
		/// Occurs when a subreport should be opened.
		/// </summary>
		public event EventHandler<NavigationTargetEventArgs> OpenSubreport;

		// The handler is copied first, so an unsubscribe on another thread between the check and
		// the call cannot cause a null invocation.
		private void RaiseOpenSubreport(SsrsNavigationTarget target)
		{
			var handler = OpenSubreport;
			if (handler != null)
				handler(this, new NavigationTargetEventArgs(target));
		}

		/// <summary>
		/// Occurs when a file has been saved.
		/// </summary>
		public event EventHandler<FileSavedNotificationEventArgs> FileSavedNotification;

		// Same copy-then-invoke pattern as RaiseOpenSubreport.
		private void RaiseFileSavedNotification(string header, string path)
		{
			var handler = FileSavedNotification;
			if (handler != null)
				handler(this, new FileSavedNotificationEventArgs(header, path));
		}

		#endregion

		#region Close

		/// <summary>
		/// Closes the current report and releases its resources.
		/// </summary>
		public void Close()
		{
			// Clearing FLAG_Initialized is the guard. A second Close, or a Close before
			// initialization, returns false here and does nothing, so the timers and the renderer
			// are released at most once per initialization.
			if (SetFlags(FLAG_Initialized, false))
			{
				SetFlags(FLAG_ScrollToBookmark, false);
				SetFlags(FLAG_ScrollToOffset, false);
				// The mouse timer only runs while the zoom tool is shown. Clearing
				// FLAG_MouseOnZoom here means a later show starts from the "mouse not on zoom"
				// state.
				if (SetFlags(FLAG_ZoomVisible, false))
				{
					SetFlags(FLAG_MouseOnZoom, false);
					_mouseTimer.Stop();
				}
				// The indicator timer only runs while FLAG_ZoomIndicator is set, so it is stopped
				// only when that flag actually changes.
				if (SetFlags(FLAG_ZoomIndicator, false))
				{
					_zoomIndicatorTimer.Stop();
				}
				// Short-circuit: when the show-wait flag was set, the hide-wait flag is left as it
				// is. Either wait means the tooltip timer is running, so it is stopped once.
				if (SetFlags(FLAG_TTWaitsForShow, false) || SetFlags(FLAG_TTWaitsForHide, false))
				{
					_toolTipTimer.Stop();
				}
				// The PDF document goes before the renderer. PageCountInternal reads _pdfPrintDoc
				// in paginated mode, so once this runs it reports zero pages for a paginated
				// report.
				ClearPdfDocument();
				if (_renderer != null)
				{
					_renderer.Dispose();
					_renderer = null;
				}
				// A load that is still running is cancelled rather than disposed, and the method
				// returns early. DisposeSSRSReportSource is therefore skipped on this path, and
				// the document source stays assigned.
				if (IsLoading && _ssrsSource != null && _ssrsSource.IsAsyncOperationActive())
				{
					_ssrsSource.CancelAsync();
					IsLoading = false;
					return;
				}
				DisposeSSRSReportSource();
			}
		}

		#endregion
	}
}
