namespace C1.Xaml.FlexViewer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Windows.Foundation;
    using Windows.System;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Automation;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Controls.Primitives;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media;
    using C1.Xaml.FlexViewer.Resources;
    using C1.Xaml.FlexViewer.Views;
    using C1.Xaml.Document;
    using System.Linq;
    using System.Windows.Input;
    using System.ComponentModel;
    using Windows.UI.Xaml.Data;

    /// <summary>
    /// Represents a control for viewing <see cref="BeldaTorSource"/> content.
    /// </summary>
    /// <remarks>
    /// The control allows viewing <see cref="BeldaTorSource"/> in both paginated and non-paginated mode,
    /// rotating the content, changing zoom mode, navigating,
    /// selecting text in the content, coping it to clipboard,
    /// printing, showing the outline for table of contents (<see cref="BeldaTorSource.Document"/> property),
    /// saving to a stream (<see cref="BeldaTorSource.Document"/> property), using
    /// to a certain page in the document (<see cref="PageNumber"/> property). 
    /// <para>
    /// <b>C1FlexViewerPane</b> is a part of the control hierarchy provided to operate the viewer
    /// and to customize its look and behavior. To access the pane instance the
    /// <see cref="Pane"/> property is used. Among horizontal and vertical scrollbars
    /// the pane provides a <see cref="PageAreaBackground"/> property that is reponsible
    /// for the background brush for the area behind the document pages and a <see cref="PageBackground"/>
    /// property that sets brush to fill a background of any document page.
    /// </para>
    /// </remarks>
    [TemplatePart(Name = LayoutRootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = RootSplitViewElementName, Type = typeof(SplitView))]
    [TemplatePart(Name = ToolMenuElementName, Type = typeof(ToolMenu))]
    [TemplatePart(Name = ContentGridElementName, Type = typeof(Grid))]
    [TemplatePart(Name = ToolColumnElementName, Type = typeof(ColumnDefinition))]
    [TemplatePart(Name = PreviewColumnElementName, Type = typeof(ColumnDefinition))]
    [TemplatePart(Name = ToolFrameElementName, Type = typeof(Frame))]
    [TemplatePart(Name = ContentSplitterElementName, Type = typeof(C1GridSplitter))]
    [TemplatePart(Name = PreviewHostGridElementName, Type = typeof(Grid))]
    [TemplatePart(Name = ViewHeaderElementName, Type = typeof(ViewHeader))]
    [TemplatePart(Name = ViewLabelElementName, Type = typeof(TextBlock))]
    [TemplatePart(Name = FlexViewerPaneElementName, Type = typeof(C1FlexViewerPane))]
    [TemplatePart(Name = HamburgerButtonElementName, Type = typeof(ToggleButton))]
    [TemplatePart(Name = GoButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = PageNumPanelElementName, Type = typeof(StackPanel))]
    [TemplatePart(Name = PageNumBoxElementName, Type = typeof(TextBox))]
    [TemplatePart(Name = ViewMenuButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = SearchButtonElementName, Type = typeof(ToggleButton))]
    [TemplatePart(Name = TopSearchPresenterElementName, Type = typeof(ContentPresenter))]
    [TemplatePart(Name = TopSearchBarElementName, Type = typeof(SearchToolBar))]
    [TemplatePart(Name = BottomSearchBarElementName, Type = typeof(SearchToolBar))]
    public partial class C1FlexViewer : Control
    {
        #region Fields

        private Grid _layoutRoot;
        private const string LayoutRootElementName = "layoutRoot";

        private SplitView _rootSplitView;
        private const string RootSplitViewElementName = "rootSplitView";

        private ToolMenu _toolMenu;
        private const string ToolMenuElementName = "toolMenu";

        private Grid _contentGrid;
        private const string ContentGridElementName = "contentGrid";

        private ColumnDefinition _toolColumn;
        private const string ToolColumnElementName = "toolColumn";

        private ColumnDefinition _previewColumn;
        private const string PreviewColumnElementName = "previewColumn";

        private Frame _toolFrame;
        private const string ToolFrameElementName = "toolFrame";

        private C1GridSplitter _contentSplitter;
        private const string ContentSplitterElementName = "contentSplitter";

        private Grid _previewHostGrid;
        private const string PreviewHostGridElementName = "previewHostGrid";
        
        private ViewHeader _viewHeader;
        private const string ViewHeaderElementName = "viewHeader";

        private TextBlock _viewLabel;
        private const string ViewLabelElementName = "viewLabel";

        private C1FlexViewerPane _fvp;
        private const string FlexViewerPaneElementName = "fvp";

        private ToggleButton _hamburgerButton;
        private const string HamburgerButtonElementName = "hamburgerButton";

        private Button _goButton;
        private const string GoButtonElementName = "goButton";

        private StackPanel _pageNumPanel;
        private const string PageNumPanelElementName = "pageNumPanel";

        private TextBox _pageNumBox;
        private const string PageNumBoxElementName = "pageNumBox";

        private Button _viewMenuButton;
        private const string ViewMenuButtonElementName = "viewMenuButton";

        private ToggleButton _searchButton;
        private const string SearchButtonElementName = "searchButton";

        private ContentPresenter _topSearchPresenter;
        private const string TopSearchPresenterElementName = "topSearchPresenter";

        private SearchToolBar _topSearchBar;
        private const string TopSearchBarElementName = "topSearchBar";

        private SearchToolBar _bottomSearchBar;
        private const string BottomSearchBarElementName = "bottomSearchBar";

        private bool _templateApplied;
        private bool _initialized;

        #endregion

        #region Overrides

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call the ApplyTemplate method.
        /// </summary>
        /// <remarks>
        /// In simplest terms, this means the method is called just before a UI element displays in an application. 
        /// For more information, see Remarks.
        /// Override this method to ensure that all the children of the control are initially set up correctly for 
        /// any inheritors.
        /// </remarks>
        protected override void OnApplyTemplate()
        {
            // Template part lookups add their problems to this text; an empty result means every
            // required part was found.
            string errors = string.Empty;

            base.OnApplyTemplate();

            // Every required part is looked up even after one fails, so the exception lists all
            // missing or mistyped parts together.
            _layoutRoot = GetTemplateChild<Grid>(LayoutRootElementName, true, ref errors);
            _rootSplitView = GetTemplateChild<SplitView>(RootSplitViewElementName, true, ref errors);
            _toolMenu = GetTemplateChild<ToolMenu>(ToolMenuElementName, true, ref errors);
            _contentGrid = GetTemplateChild<Grid>(ContentGridElementName, true, ref errors);
            _toolColumn = GetTemplateChild<ColumnDefinition>(ToolColumnElementName, true, ref errors);
            _previewColumn = GetTemplateChild<ColumnDefinition>(PreviewColumnElementName, true, ref errors);
            _toolFrame = GetTemplateChild<Frame>(ToolFrameElementName, true, ref errors);
            _contentSplitter = GetTemplateChild<C1GridSplitter>(ContentSplitterElementName, true, ref errors);
            _previewHostGrid = GetTemplateChild<Grid>(PreviewHostGridElementName, true, ref errors);
            _viewHeader = GetTemplateChild<ViewHeader>(ViewHeaderElementName, true, ref errors);
            _viewLabel = GetTemplateChild<TextBlock>(ViewLabelElementName, true, ref errors);
            _fvp = GetTemplateChild<C1FlexViewerPane>(FlexViewerPaneElementName, true, ref errors);
            _hamburgerButton = GetTemplateChild<ToggleButton>(HamburgerButtonElementName, true, ref errors);
            _goButton = GetTemplateChild<Button>(GoButtonElementName, true, ref errors);
            _pageNumPanel = GetTemplateChild<StackPanel>(PageNumPanelElementName, true, ref errors);
            _pageNumBox = GetTemplateChild<TextBox>(PageNumBoxElementName, true, ref errors);
            _viewMenuButton = GetTemplateChild<Button>(ViewMenuButtonElementName, true, ref errors);
            _searchButton = GetTemplateChild<ToggleButton>(SearchButtonElementName, true, ref errors);
            _topSearchPresenter = GetTemplateChild<ContentPresenter>(TopSearchPresenterElementName, true, ref errors);
            _topSearchBar = GetTemplateChild<SearchToolBar>(TopSearchBarElementName, true, ref errors);
            _bottomSearchBar = GetTemplateChild<SearchToolBar>(BottomSearchBarElementName, true, ref errors);

            if (string.IsNullOrEmpty(errors))
            {
                _templateApplied = true;
            }
            else
            {
                // With no template assigned there is nothing to check yet, so missing parts are
                // not an error here.
                if (Template == null)
                    return;
                // A broken template throws only at run time; in the designer the control stays
                // partly built and the method returns.
                if (!EnvInfo.IsDesignMode)
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1FlexViewer.\nDetails: {0}", errors));
                return;
            }

            // init. data
            var ctb = _fvp;
            // Both search bars share the pane and refer to each other, so either one can hand its
            // state to the other when the layout switches between top and bottom placement.
            _topSearchBar.Pane = ctb;
            _topSearchBar.OtherBar = _bottomSearchBar;
            _topSearchBar.Viewer = this;
            _bottomSearchBar.Pane = ctb;
            _bottomSearchBar.OtherBar = _topSearchBar;
            _bottomSearchBar.Viewer = this;

            // The pane raises this before it first uses its settings; the handler copies the
            // values kept on the viewer into it.
            ctb.PreparePropertyValues += Pane_PreparePropertyValues;

            // labels
            _viewLabel.Text = C1_UWP_FlexViewer.EmptyDocumentPageNum;

            // menus
            if (!EnvInfo.IsDesignMode)
            {
                // Menu bindings are set up only at run time, because the designer has no live pane
                // to bind to.
                var mf = (MenuFlyout)_viewMenuButton.Flyout;
                mf.Opening += ViewMenuFlyout_Opening;
                var items = mf.Items;
                foreach (var item in items)
                {
                    // Items are matched by name, so renaming an item in the template silently
                    // drops its binding.
                    switch (item.Name)
                    {
                        case "tmfiPaginated":
                            // Two-way bindings let a menu check change the pane and a pane change
                            // update the check.
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.Paginated)),
                                Mode = BindingMode.TwoWay
                            });
                            break;
                        case "tmfiContinuous":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.Continuous)),
                                Mode = BindingMode.TwoWay
                            });
                            break;
                        case "tmfiActualSize":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsActualSizeZoomMode)),
                                Mode = BindingMode.TwoWay
                            });
                            break;
                        case "tmfiPageWidth":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsPageWidthZoomMode)),
                                Mode = BindingMode.TwoWay
                            });
                            break;
                        case "tmfiWholePage":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsWholePageZoomMode)),
                                Mode = BindingMode.TwoWay
                            });
                            // Whole-page zoom and the column layouts only make sense for paginated
                            // content, so these items are enabled only while the pane is
                            // paginated.
                            item.SetBinding(IsEnabledProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.Paginated)),
                                Mode = BindingMode.OneWay
                            });
                            break;
                        case "tmfiOnePage":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsOnePageColumnLayout)),
                                Mode = BindingMode.TwoWay
                            });
                            item.SetBinding(IsEnabledProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.Paginated)),
                                Mode = BindingMode.OneWay
                            });
                            break;
                        case "tmfiFacingPages":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.FacingPages)),
                                Mode = BindingMode.TwoWay
                            });
                            item.SetBinding(IsEnabledProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.Paginated)),
                                Mode = BindingMode.OneWay
                            });
                            break;
                        case "tmfiTwoPages":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsTwoPageColumnsLayout)),
                                Mode = BindingMode.TwoWay
                            });
                            item.SetBinding(IsEnabledProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.Paginated)),
                                Mode = BindingMode.OneWay
                            });
                            break;
                        case "tmfiFourPages":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsFourPageColumnsLayout)),
                                Mode = BindingMode.TwoWay
                            });
                            item.SetBinding(IsEnabledProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.Paginated)),
                                Mode = BindingMode.OneWay
                            });
                            break;
                        case "tmfiEightPages":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsEightPageColumnsLayout)),
                                Mode = BindingMode.TwoWay
                            });
                            item.SetBinding(IsEnabledProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.Paginated)),
                                Mode = BindingMode.OneWay
                            });
                            break;
                        case "tmfiOneRow":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsOnePageRowLayout)),
                                Mode = BindingMode.TwoWay
                            });
                            // Row layouts follow the pane's own rule for when rows apply rather
                            // than plain pagination.
                            item.SetBinding(IsEnabledProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsPageRowsApplicable)),
                                Mode = BindingMode.OneWay
                            });
                            break;
                        case "tmfiTwoRows":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsTwoPageRowsLayout)),
                                Mode = BindingMode.TwoWay
                            });
                            item.SetBinding(IsEnabledProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsPageRowsApplicable)),
                                Mode = BindingMode.OneWay
                            });
                            break;
                        case "tmfiThreeRows":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsThreePageRowsLayout)),
                                Mode = BindingMode.TwoWay
                            });
                            item.SetBinding(IsEnabledProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.IsPageRowsApplicable)),
                                Mode = BindingMode.OneWay
                            });
                            break;
                        case "tmfiWideLayout":
                            item.SetBinding(ToggleMenuFlyoutItem.IsCheckedProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.WideLayout)),
                                Mode = BindingMode.TwoWay
                            });
                            // The wide layout toggle is enabled only when the document has wide
                            // pages.
                            item.SetBinding(IsEnabledProperty, new Binding()
                            {
                                Source = ctb,
                                Path = new PropertyPath(nameof(ctb.HasWidePages)),
                                Mode = BindingMode.OneWay
                            });
                            break;
                    }
                }
                // The viewer exposes the pane's own command instances, so bindings to the viewer
                // and to the pane run the same commands.
                PrintCommand = ctb.PrintCommand;
                FirstPageCommand = ctb.FirstPageCommand;
                PreviousPageCommand = ctb.PreviousPageCommand;
                NextPageCommand = ctb.NextPageCommand;
                LastPageCommand = ctb.LastPageCommand;
                NavigateBackwardCommand = ctb.NavigateBackwardCommand;
                NavigateForwardCommand = ctb.NavigateForwardCommand;

                SelectAllCommand = ctb.SelectAllCommand;
                DeselectAllCommand = ctb.DeselectAllCommand;
                CopyTextCommand = ctb.CopyTextCommand;

                ActualSizeCommand = ctb.ActualSizeCommand;
                PageWidthCommand = ctb.PageWidthCommand;
                WholePageCommand = ctb.WholePageCommand;

                RotateClockwiseCommand = ctb.RotateClockwiseCommand;
                RotateCounterClockwiseCommand = ctb.RotateCounterClockwiseCommand;

                OnePageViewCommand = ctb.OnePageViewCommand;
                FacingPagesCommand = ctb.FacingPagesCommand;
                TwoPagesViewCommand = ctb.TwoPagesViewCommand;
                FourPagesViewCommand = ctb.FourPagesViewCommand;
                EightPagesViewCommand = ctb.EightPagesViewCommand;
                OneRowViewCommand = ctb.OneRowViewCommand;
                TwoRowsViewCommand = ctb.TwoRowsViewCommand;
                ThreeRowsViewCommand = ctb.ThreeRowsViewCommand;
            }
        }

        // Looks up a named template part, records a message in errors when a required part is
        // missing or of the wrong type, and returns null instead of throwing.
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        // Shows or hides view menu entries each time the menu opens, since pagination, continuous
        // mode and wide pages can change between openings.
        private void ViewMenuFlyout_Opening(object sender, object e)
        {
            var ctb = _fvp;
            var docSource = ctb.DocumentSourceInternal;
            // With no document, or one that cannot be paginated, every recognized entry starts
            // hidden.
            bool fullFeatures = docSource != null && docSource.Features.SupportsPaginated;

            var items = ((MenuFlyout)_viewMenuButton.Flyout).Items;
            bool paginated = ctb.PaginatedInternal;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                MenuFlyoutItemBase item = items[i];
                // Each entry starts from the document-wide rule and is then narrowed by its own
                // condition.
                bool isVisible = fullFeatures;
                bool recognized = true;
                switch (item.Name)
                {
                    case "tmfiPaginated":
                        // The paginated toggle is offered only when the document supports both
                        // modes; otherwise there is nothing to switch.
                        if (isVisible)
                            isVisible = docSource.Features.SupportsNonPaginated;
                        break;
                    case "mfiRotateClockwise":
                        isVisible &= paginated;
                        if (!isVisible)
                            break;
                        ((MenuFlyoutItem)item).Command = ctb.RotateClockwiseCommand;
                        break;
                    case "mfiRotateCounterClockwise":
                        isVisible &= paginated;
                        if (!isVisible)
                            break;
                        ((MenuFlyoutItem)item).Command = ctb.RotateCounterClockwiseCommand;
                        break;
                    case "tmfiWholePage":
                    case "mfsRotationSection":
                    case "mfsColumnsSection":
                    case "tmfiOnePage":
                    case "tmfiFacingPages":
                    case "tmfiTwoPages":
                    case "tmfiFourPages":
                    case "tmfiEightPages":
                        isVisible &= paginated;
                        break;
                    case "mfsRowsSection":
                    case "tmfiOneRow":
                    case "tmfiTwoRows":
                    case "tmfiThreeRows":
                        // Row entries are shown only for paginated, non-continuous views.
                        isVisible &= paginated && !ctb.ContinuousInternal;
                        break;
                    case "tmfiWideLayout":
                    case "mfsWideSection":
                        isVisible &= ctb.HasWidePagesInternal;
                        break;
                    // The continuous entry follows only the document-wide rule.
                    case "tmfiContinuous":
                        break;
                    default:
                        // Unknown entries, such as ones added to a custom template, keep whatever
                        // visibility they already have.
                        recognized = false;
                        break;
                }
                if (recognized)
                {
                    item.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        // One-shot handler: it unsubscribes first, so the viewer's values are pushed to the pane
        // exactly once.
        private void Pane_PreparePropertyValues(object sender, EventArgs e)
        {
            var ctb = _fvp;
            ctb.PreparePropertyValues -= Pane_PreparePropertyValues;

            // Layout, zoom and search settings are assigned before the document source, so they
            // are already in place when the pane receives the source.
            ctb.PageAreaPadding = PageAreaPadding;
            ctb.RotateView = RotateView;
            ctb.NonPaginatedContentAlignment = NonPaginatedContentAlignment;
            ctb.Continuous = Continuous;
            ctb.WideLayout = WideLayout;
            ctb.FacingPages = FacingPages;
            ctb.PageRows = PageRows;
            ctb.PageColumns = PageColumns;
            ctb.LinkOverpan = LinkOverpan;
            ctb.PageOverpan = PageOverpan;
            ctb.PageSpacing = PageSpacing;
            ctb.LoadingPageSize = LoadingPageSize;
            ctb.ZoomMode = ZoomMode;
            ctb.ZoomFactor = ZoomFactor;
            ctb.LimitSearchToCurrentPage = LimitSearchToCurrentPage;

            ctb.DocumentSource = DocumentSource;
            ctb.PageBorderBrush = PageBorderBrush;
            ctb.PageAreaBackground = PageAreaBackground;
            ctb.PageBackground = PageBackground;
            ctb.ThumbnailPageNumBackground = ThumbnailPageNumBackground;
            ctb.ThumbnailPageNumForeground = ThumbnailPageNumForeground;
            ctb.ThumbnailSelectedBackground = ThumbnailSelectedBackground;
            ctb.ThumbnailSelectedOverBackground = ThumbnailSelectedOverBackground;
            ctb.ThumbnailOverBackground = ThumbnailOverBackground;
            ctb.ThumbnailScale = ThumbnailScale;
            ctb.StatusBackground = StatusBackground;
            ctb.StatusBorderBrush = StatusBorderBrush;
            ctb.StatusForeground = StatusForeground;
        }

        // Initialization runs once per load, only with a complete template and only outside the
        // designer; a later load after an unload runs it again.
        private void C1FlexViewer_Loaded(object sender, RoutedEventArgs e)
        {
            if (_templateApplied && !_initialized && !EnvInfo.IsDesignMode)
            {
                InitMenu();
                InitLayout();
                InitTools();
                InitPreviewHost();
                // The flag is set only after all Init methods ran, so the property getters keep
                // reading the viewer's own values until then.
                _initialized = true;
                _fvp.CurrentProvider?.FocusContent();
            }

            // Runs on every load, since the header margin depends on the split view layout, which
            // may have changed while unloaded.
            HamburgerButtonSizeChanged();
        }

        // Clears the flag first, so property getters and setters stop going through the pane while
        // the parts are torn down.
        private void C1FlexViewer_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_initialized)
            {
                _initialized = false;
                DonePreviewHost();
                DoneMenu();
                DoneLayout();
                DoneTools();
            }
        }

        /// <summary>
        /// Call this function in the App's method that used to process the suspending event.
        /// </summary>
        /// <param name="discardDeviceResources">True if you want to clean out the device resources, otherwise false.</param>
        public void HandleSuspending(bool discardDeviceResources = false)
        {
            // Before the template is applied there is no pane, and the call does nothing.
            _fvp?.HandleSuspending(discardDeviceResources);
        }

        /// <summary>
        /// Call this function in the App's method that used to process the resuming event.
        /// </summary>
        /// <param name="resumeDeviceResources">True if you want to resume all the device resources, otherwise false.</param>
        public void HandleResuming(bool resumeDeviceResources = false)
        {
            _fvp?.HandleResuming(resumeDeviceResources);
        }

        #endregion

        #region Layout

        // Layout is tracked both on size changes and on every layout pass, because the grid width
        // can change without a size change event of its own.
        private void InitLayout()
        {
            _contentGrid.SizeChanged += ContentGrid_SizeChanged;
            _contentGrid.LayoutUpdated += ContentGrid_LayoutUpdated;
            _contentSplitter.DraggingCompleted += GridSplitter_DraggingCompleted;
        }

        /// <summary>
        /// Gets or sets the minimum width of the top find tool.
        /// </summary>
        /// <remarks>
        /// The value controls the switching between the top and bottom placement of the find tool.
        /// The <see cref="C1FlexViewer"/> shows the tool on the top if the current width of the control is more than minimum width value, 
        /// otherwise, the tool is positioned on the bottom.</remarks>
        public double MinTopSearchBarWidth
        {
            get { return (double)GetValue(MinTopSearchBarWidthProperty); }
            set { SetValue(MinTopSearchBarWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MinTopSearchBarWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinTopSearchBarWidthProperty =
            DependencyProperty.Register("MinTopSearchBarWidth", typeof(double), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    def_MinTopSearchBarWidth));

        /// <summary>
        /// Gets or sets the minimum viewer width for expanded view of the control.
        /// </summary>
        /// <remarks>
        /// The value controls how the preview and tool panels are displayed on the viewer layout.
        /// In expanded mode tool and preview panels are shown on the same time. The tool panel is positioned
        /// on the left side with <see cref="ToolMenu"/> panel on the left also. Preview panel is located like usually on the right side.
        /// If tool panel is hiden the entire space is used for the preview panel on less than the preview panel mininum width defined by
        /// <see cref="MinPreviewPanelWidth"/> property.
        /// </remarks>
        public double MinExpandedContentWidth
        {
            get { return (double)GetValue(MinExpandedContentWidthProperty); }
            set { SetValue(MinExpandedContentWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MinExpandedContentWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinExpandedContentWidthProperty =
            DependencyProperty.Register("MinExpandedContentWidth", typeof(double), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    def_MinExpandedContentWidth));

        /// <summary>
        /// Gets or sets the minimum coolapsed width of the tool panel.
        /// </summary>
        /// <remarks>
        /// The value controls the minimum width of the tool panel. If a user drags and drops the <see cref="C1GridSplitter"/> 
        /// collapsing the tool panel to small value then and the value less than defined one by <see cref="MinToolPanelWidth"/> 
        /// then the tool panel hidens entirely.
        /// </remarks>
        public double MinToolPanelWidth
        {
            get { return (double)GetValue(MinToolPanelWidthProperty); }
            set { SetValue(MinToolPanelWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MinToolPanelWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinToolPanelWidthProperty =
            DependencyProperty.Register("MinToolPanelWidth", typeof(double), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    def_MinToolPanelWidth));

        /// <summary>
        /// Gets or sets the minimum preview panel width in expanded mode.
        /// </summary>
        /// <remarks>
        /// The value controls the minimum width of the preview panel. If a user drags and drops the <see cref="C1GridSplitter"/> 
        /// collapsing the preview panel to small value when the value has less than <see cref="MinPreviewPanelWidth"/> 
        /// then the tool panel is moved to occupy all the viewer control space and display just the tool panel.
        /// </remarks>
        public double MinPreviewPanelWidth
        {
            get { return (double)GetValue(MinPreviewPanelWidthProperty); }
            set { SetValue(MinPreviewPanelWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MinPreviewPanelWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinPreviewPanelWidthProperty =
            DependencyProperty.Register("MinPreviewPanelWidth", typeof(double), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    def_MinPreviewPanelWidth));

        /// <summary>
        /// Gets a value indicating whether the control displays its preview and tool panels together in expanded mode.
        /// </summary>
        /// <remarks>
        /// The value gives information about the current viewer layout.
        /// If it is True the control shows its tool panel on the left side of the control and preview panel on the right one,
        /// otherwise only tool ppanel for False value.
        /// </remarks>
        public bool IsExpandedContent 
        { 
            get
            {
                return _isExpandedContent;
            }
        }

        private bool _isExpandedContent;

        private void ContentGrid_LayoutUpdated(object sender, object e)
        {
            UpdateContentGridSize(_contentGrid.ActualWidth);
        }

        private void ContentGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateContentGridSize(e.NewSize.Width);
        }

        // Switches between expanded mode, where tool and preview panels share the width, and
        // narrow mode, where an open tool panel fills it alone.
        private void UpdateContentGridSize(double newWidth)
        {
            // Example with the default 600: a width of 599 is narrow, 600 is expanded.
            bool isExpandedContent = newWidth >= MinExpandedContentWidth;
            // With no tool open only the flag is tracked; the columns are left for ShowToolPanel
            // and HideToolPanel to arrange.
            if (_activeTool != FlexViewerTool.None)
            {
                if (_isExpandedContent != isExpandedContent)
                {
                    _isExpandedContent = isExpandedContent;
                    if (isExpandedContent)
                    {
                        _contentSplitter.Visibility = Visibility.Visible;
                        _previewHostGrid.Visibility = Visibility.Visible;
                        _fvp.Visibility = Visibility.Visible;
                        // Returning to expanded mode restores the tool width saved when the layout
                        // went narrow.
                        _toolColumn.Width = new GridLength(_lastToolFrameWidth, GridUnitType.Pixel);
                        _previewColumn.Width = new GridLength(1, GridUnitType.Star);
                    }
                    else
                    {
                        // The tool width is saved before the tool column is stretched to fill the
                        // grid, so it can be restored later.
                        _lastToolFrameWidth = _toolColumn.ActualWidth;
                        _contentSplitter.Visibility = Visibility.Collapsed;
                        _fvp.Visibility = Visibility.Collapsed;
                        _previewHostGrid.Visibility = Visibility.Collapsed;
                        _previewColumn.Width = GridLength.Auto;
                        _toolColumn.Width = new GridLength(1d, GridUnitType.Star);
                    }
                }
                if (isExpandedContent)
                {
                    // Forces a layout pass so the column widths read below reflect the changes
                    // above.
                    _contentGrid.UpdateLayout();
                    double fullWidth = _contentGrid.ActualWidth;
                    // When the preview column gets narrower than its minimum, the tool column is
                    // shrunk to give it back. Example: full width 700, minimum preview 340,
                    // splitter 4 gives a tool width of 356.
                    if (fullWidth >= MinExpandedContentWidth && _previewColumn.ActualWidth < MinPreviewPanelWidth)
                    {
                        _lastToolFrameWidth = fullWidth - MinPreviewPanelWidth - _contentSplitter.ActualWidth;
                        _toolColumn.Width = new GridLength(_lastToolFrameWidth, GridUnitType.Pixel);
                    }
                }
            }
            else
            {
                _isExpandedContent = isExpandedContent;
            }
        }

        // Applies the panel limits once the user releases the splitter.
        private void GridSplitter_DraggingCompleted(object sender, EventArgs e)
        {
            // Layout is updated first so the actual widths read below match the dropped position.
            _contentGrid.UpdateLayout();
            double toolFrameWidth = _toolColumn.ActualWidth;
            double previewWidth = _previewColumn.ActualWidth;
            _contentSplitter.SetCursor(null);
            // A tool column dragged to zero closes the tool panel; its width is reset to the last
            // saved value first, and passing true keeps HideToolPanel from saving the zero.
            if (toolFrameWidth == 0)
            {
                _toolColumn.Width = new GridLength(_lastToolFrameWidth, GridUnitType.Pixel);
                HideToolPanel(true);
            }
            else if (toolFrameWidth < MinToolPanelWidth)
            {
                _lastToolFrameWidth = MinToolPanelWidth;
                _toolColumn.Width = new GridLength(_lastToolFrameWidth, GridUnitType.Pixel);
            }
            else if (previewWidth < MinPreviewPanelWidth)
            {
                _lastToolFrameWidth = _contentGrid.ActualWidth - _contentSplitter.ActualWidth - MinPreviewPanelWidth;
                _toolColumn.Width = new GridLength(_lastToolFrameWidth, GridUnitType.Pixel);
            }
            else
            {
                // An accepted drop becomes the width restored the next time a tool panel opens.
                _lastToolFrameWidth = toolFrameWidth;
            }
        }

        #endregion

        #region Menu

        /// <summary>
        /// Gets the collection of the <see cref="ToolMenu"/> panel items.
        /// </summary>
        public ObservableCollection<ToolMenuItem> ToolMenuItems
        {
            get
            {
                return _toolMenuItems;
            }
        }

        private ObservableCollection<ToolMenuItem> _toolMenuItems;

        /// <summary>
        /// Gets or sets the display mode of the <see cref="ToolMenu"/> panel.
        /// </summary>
        /// <remarks>
        /// The value controls the behavior of the left vertical panel that contains items to switch the tool panels.
        /// Any value defines how the left panel is shown: full expanded with caption or collapsed (with icons only) either overlay mode just above preview.
        /// </remarks>
        public SplitViewDisplayMode ExpandedSplitViewMode
        {
            get { return (SplitViewDisplayMode)GetValue(ExpandedSplitViewModeProperty); }
            set { SetValue(ExpandedSplitViewModeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ExpandedSplitViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandedSplitViewModeProperty =
            DependencyProperty.Register("ExpandedSplitViewMode", typeof(SplitViewDisplayMode), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    def_ExpandedSplitViewMode));

        /// <summary>
        /// Gets or sets the minimal viewer width to display the left <see cref="ToolMenu"/> panel 
        /// in expanded mode according to <see cref="ExpandedSplitViewMode"/> property.
        /// </summary>
        /// <remarks>
        /// The <see cref="ToolMenu"/> panel becomes hiden when the viewer width is less than the value.
        /// </remarks>
        public double MinExpandedSplitViewWidth
        {
            get { return (double)GetValue(MinExpandedSplitViewWidthProperty); }
            set { SetValue(MinExpandedSplitViewWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MinExpandedSplitViewWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinExpandedSplitViewWidthProperty =
            DependencyProperty.Register("MinExpandedSplitViewWidth", typeof(double), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    def_MinExpandedSplitViewWidth));

        /// <summary>
        /// Gets or sets the <see cref="ToolMenu"/> panel width regardless of its display mode.
        /// </summary>
        public double ToolMenuWidth
        {
            get { return (double)GetValue(ToolMenuWidthProperty); }
            set { SetValue(ToolMenuWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ToolMenuWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolMenuWidthProperty =
            DependencyProperty.Register("ToolMenuWidth", typeof(double), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    def_ToolMenuWidth));

        private const double def_MinTopSearchBarWidth = 360;
        private const double def_MinExpandedContentWidth = 600;

        private const double def_MinToolPanelWidth = 180d;
        private const double def_MinPreviewPanelWidth = 340d;

        private const SplitViewDisplayMode def_ExpandedSplitViewMode = SplitViewDisplayMode.CompactOverlay;
        private const double def_MinExpandedSplitViewWidth = 800;
        private const double def_ToolMenuWidth = 240;
        private double _headerLeftMargin;

        /// <summary>
        /// Fires after the control fills <see cref="ToolMenuItems"/> collection with default items.
        /// </summary>
        /// <remarks>
        /// The event is useful to add new <see cref="ToolMenuItem"/>s to the control's <see cref="ToolMenuItems"/> collection.
        /// The user can use the method <see cref="ShowToolPanel(FlexViewerTool, bool)"/> to display a custom tool panel with a user-defined id
        /// for <see cref="FlexViewerTool"/> parameter. The <see cref="NavigateToCustomTool"/> event is fired by the control when a user click the menu item.
        /// </remarks>
        /// <seealso cref="ShowToolPanel(FlexViewerTool, bool)"/>
        /// <seealso cref="NavigateToCustomTool"/>
        public event EventHandler<EventArgs> PrepareToolMenu;

        /// <summary>
        /// Raises the <see cref="PrepareToolMenu"/> event.
        /// </summary>
        protected virtual void OnPrepareToolMenu()
        {
            PrepareToolMenu?.Invoke(this, EventArgs.Empty);
        }

        // Builds the default tool menu with every item disabled; items are enabled later as the
        // document shows what it supports.
        internal void FillMenu()
        {
            _toolMenuItems = new ObservableCollection<ToolMenuItem>
            {
                new ToolMenuItem("\uE7C3", FlexViewerTool.Thumbnails, C1_UWP_FlexViewer.ThumbnailsToolLabel){
                    IsEnabled = false,
                },
                new ToolMenuItem("\uE1EE", FlexViewerTool.Outlines, C1_UWP_FlexViewer.OutlinesToolLabel){
                    IsEnabled = false,
                },
                new ToolMenuItem("\uE133", FlexViewerTool.Parameters, C1_UWP_FlexViewer.ParametersToolLabel){
                    IsEnabled = false,
                },
                new ToolMenuItem("\uE183", FlexViewerTool.Export, C1_UWP_FlexViewer.ExportToolLabel){
                    IsEnabled = false,
                },
                new ToolMenuItem("\uE14F", FlexViewerTool.PageSettings, C1_UWP_FlexViewer.PageSettingsToolLabel){
                    IsEnabled = false,
                },
                new ToolMenuItem("\uE749", FlexViewerTool.Print, C1_UWP_FlexViewer.PrintToolLabel){
                    IsEnabled = false,
                },
            };
            // The event is raised before the collection is bound, so items added by handlers
            // appear with the defaults.
            OnPrepareToolMenu();
            _toolMenu.ItemsSource = _toolMenuItems;
        }

        // Returns the menu position of the tool, or -1 if no item has it; -1 clears the menu
        // selection.
        internal int GetIndexForTool(FlexViewerTool tool)
        {
            for (int i = 0; i < _toolMenuItems.Count; i++)
            {
                if (_toolMenuItems[i].Tool == tool)
                    return i;
            }
            return -1;
        }

        // Disabling the tool whose panel is open closes that panel first.
        internal void SetItemState(FlexViewerTool tool, bool isEnabled)
        {
            if (_activeTool == tool && !isEnabled)
            {
                HideToolPanel();
            }
            // Only the first item found for the tool, searching from the end, is changed.
            for (int i = _toolMenuItems.Count - 1; i >= 0; i--)
            {
                var item = _toolMenuItems[i];
                if (item.Tool == tool)
                {
                    item.IsEnabled = isEnabled;
                    return;
                }
            }
        }

        // The split view switches to its expanded display mode at MinExpandedSplitViewWidth and to
        // overlay below it. The pane is closed on every switch so it never stays open in a mode it
        // was not opened for.
        private void RootSplitView_LayoutUpdated(object sender, object e)
        {
            bool isExpandedSplitView = _rootSplitView.ActualWidth >= MinExpandedSplitViewWidth;
            if (_isExpandedSplitView != isExpandedSplitView)
            {
                _isExpandedSplitView = isExpandedSplitView;
                _rootSplitView.IsPaneOpen = false;
                _rootSplitView.DisplayMode = isExpandedSplitView ? ExpandedSplitViewMode :
                    SplitViewDisplayMode.Overlay;
            }
        }

        // Same rule as the layout handler, driven by the new size, so the mode follows whichever
        // event comes first.
        private void RootSplitView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            bool isExpandedSplitView = e.NewSize.Width >= MinExpandedSplitViewWidth;
            if (_isExpandedSplitView != isExpandedSplitView)
            {
                _isExpandedSplitView = isExpandedSplitView;
                _rootSplitView.IsPaneOpen = false;
                _rootSplitView.DisplayMode = isExpandedSplitView ? ExpandedSplitViewMode :
                    SplitViewDisplayMode.Overlay;
            }
        }

        private long _displayModeChangedToken;
        private bool _isExpandedSplitView;

        private void HamburgerButton_CheckedChanged(object sender, RoutedEventArgs e)
        {
            HamburgerButtonSizeChanged();
        }

        // The hamburger button sits over the header when the menu pane is collapsed inline or in
        // overlay mode, so the header needs a left margin equal to the button width; otherwise the
        // margin is zero.
        private void HamburgerButtonSizeChanged()
        {
            if (_templateApplied)
            {
                if ((_rootSplitView.DisplayMode == SplitViewDisplayMode.Inline && !_rootSplitView.IsPaneOpen) ||
                    _rootSplitView.DisplayMode == SplitViewDisplayMode.Overlay)
                {
                    _headerLeftMargin = _hamburgerButton.ActualWidth;
                }
                else
                {
                    _headerLeftMargin = 0;
                }
                // With a tool open, the margin goes to the tool panel's header, which is then the
                // leftmost one, and the main header gets none.
                bool isToolSet = _activeTool != FlexViewerTool.None;
                _viewHeader.OnMenuButtonSizeChanged(isToolSet ? 0 : _headerLeftMargin);
                if (isToolSet)
                {
                    var tp = _toolFrame.Content as IFlexViewerToolPanel;
                    tp?.GetViewHeader()?.OnMenuButtonSizeChanged(_headerLeftMargin);
                }
            }
        }

        // Containers are recycled, so visibility, enabled state and the accessible name are
        // rebound each time a container receives a menu item.
        private void ToolsMenu_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
        {
            if (!args.InRecycleQueue && args.Item is ToolMenuItem tool)
            {
                var tc = _toolMenu.ContainerFromItem(tool) as ListViewItem;
                if (tc != null)
                {
                    tc.SetBinding(UIElement.VisibilityProperty, new Binding
                    {
                        Source = tool,
                        Path = new PropertyPath("Visibility"),
                        Mode = BindingMode.OneWay
                    });
                    tc.SetBinding(Control.IsEnabledProperty, new Binding
                    {
                        Source = tool,
                        Path = new PropertyPath("IsEnabled"),
                        Mode = BindingMode.OneWay
                    });
                }
                args.ItemContainer.SetValue(AutomationProperties.NameProperty, tool.Label);
            }
            else
            {
                // A container going into the recycle queue loses its accessible name so it does
                // not keep announcing the old item.
                args.ItemContainer.ClearValue(AutomationProperties.NameProperty);
            }
        }

        #endregion

        #region Preview

        internal void InitPreviewHost()
        {
            _fvp.PropertyChanged += this.ViewerPane_PropertyChanged;

            _zoomIndicatorTimer = new DispatcherTimer();
            // The timer checks every 200 ms whether the zoom label has been shown long enough.
            _zoomIndicatorTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            _zoomIndicatorTimer.Tick += this.ZoomIndicatorTimer_Tick;
        }

        /// <summary>
        /// Gets the command used to print document content.
        /// </summary>
        public ICommand PrintCommand
        {
            get { return (ICommand)GetValue(PrintCommandProperty); }
            internal set { SetValue(PrintCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PrintCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PrintCommandProperty =
            DependencyProperty.Register("PrintCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to move to the first page of the current document.
        /// </summary>
        public ICommand FirstPageCommand
        {
            get { return (ICommand)GetValue(FirstPageCommandProperty); }
            internal set { SetValue(FirstPageCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FirstPageCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstPageCommandProperty =
            DependencyProperty.Register("FirstPageCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to move to the previous page of the current document.
        /// </summary>
        public ICommand PreviousPageCommand
        {
            get { return (ICommand)GetValue(PreviousPageCommandProperty); }
            internal set { SetValue(PreviousPageCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PreviousPageCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PreviousPageCommandProperty =
            DependencyProperty.Register("PreviousPageCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to move to the next page of the current document.
        /// </summary>
        public ICommand NextPageCommand
        {
            get { return (ICommand)GetValue(NextPageCommandProperty); }
            internal set { SetValue(NextPageCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="NextPageCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NextPageCommandProperty =
            DependencyProperty.Register("NextPageCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to move to the last page of the current document.
        /// </summary>
        public ICommand LastPageCommand
        {
            get { return (ICommand)GetValue(LastPageCommandProperty); }
            internal set { SetValue(LastPageCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="LastPageCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LastPageCommandProperty =
            DependencyProperty.Register("LastPageCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to move to the previously visited page of the document.
        /// </summary>
        public ICommand NavigateBackwardCommand
        {
            get { return (ICommand)GetValue(NavigateBackwardCommandProperty); }
            internal set { SetValue(NavigateBackwardCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="NavigateBackwardCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigateBackwardCommandProperty =
            DependencyProperty.Register("NavigateBackwardCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to move to the next page in document navigation history, after it has been visited via NavigateBackward command.
        /// </summary>
        public ICommand NavigateForwardCommand
        {
            get { return (ICommand)GetValue(NavigateForwardCommandProperty); }
            internal set { SetValue(NavigateForwardCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="NavigateForwardCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigateForwardCommandProperty =
            DependencyProperty.Register("NavigateForwardCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to select all the text on the current document page.
        /// </summary>
        public ICommand SelectAllCommand
        {
            get { return (ICommand)GetValue(SelectAllCommandProperty); }
            internal set { SetValue(SelectAllCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SelectAllCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectAllCommandProperty =
            DependencyProperty.Register("SelectAllCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to deselect all the text on the current document page.
        /// </summary>
        public ICommand DeselectAllCommand
        {
            get { return (ICommand)GetValue(DeselectAllCommandProperty); }
            internal set { SetValue(DeselectAllCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DeselectAllCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DeselectAllCommandProperty =
            DependencyProperty.Register("DeselectAllCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to copy text selected in the document to the clipboard.
        /// </summary>
        public ICommand CopyTextCommand
        {
            get { return (ICommand)GetValue(CopyTextCommandProperty); }
            internal set { SetValue(CopyTextCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="CopyTextCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CopyTextCommandProperty =
            DependencyProperty.Register("CopyTextCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to set the <see cref="C1FlexViewerZoomMode.ActualSize"/> zoom mode.
        /// </summary>
        public ICommand ActualSizeCommand
        {
            get { return (ICommand)GetValue(ActualSizeCommandProperty); }
            internal set { SetValue(ActualSizeCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ActualSizeCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ActualSizeCommandProperty =
            DependencyProperty.Register("ActualSizeCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to set the <see cref="C1FlexViewerZoomMode.PageWidth"/> zoom mode.
        /// </summary>
        public ICommand PageWidthCommand
        {
            get { return (ICommand)GetValue(PageWidthCommandProperty); }
            internal set { SetValue(PageWidthCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PageWidthCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageWidthCommandProperty =
            DependencyProperty.Register("PageWidthCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to set the <see cref="C1FlexViewerZoomMode.WholePage"/> zoom mode.
        /// </summary>
        public ICommand WholePageCommand
        {
            get { return (ICommand)GetValue(WholePageCommandProperty); }
            internal set { SetValue(WholePageCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="WholePageCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WholePageCommandProperty =
            DependencyProperty.Register("WholePageCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to rotate the view of the document by <b>90</b> degrees in the clockwise direction.
        /// </summary>
        public ICommand RotateClockwiseCommand
        {
            get { return (ICommand)GetValue(RotateClockwiseCommandProperty); }
            internal set { SetValue(RotateClockwiseCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="RotateClockwiseCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RotateClockwiseCommandProperty =
            DependencyProperty.Register("RotateClockwiseCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to rotate the view of the document by <b>90</b> degrees in the counterclockwise direction.
        /// </summary>
        public ICommand RotateCounterClockwiseCommand
        {
            get { return (ICommand)GetValue(RotateCounterClockwiseCommandProperty); }
            internal set { SetValue(RotateCounterClockwiseCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="RotateCounterClockwiseCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RotateCounterClockwiseCommandProperty =
            DependencyProperty.Register("RotateCounterClockwiseCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to specify only one page in column of the document.
        /// </summary>
        public ICommand OnePageViewCommand
        {
            get { return (ICommand)GetValue(OnePageViewCommandProperty); }
            internal set { SetValue(OnePageViewCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="OnePageViewCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OnePageViewCommandProperty =
            DependencyProperty.Register("OnePageViewCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to specify the facing pages viewing mode of the document.
        /// </summary>
        public ICommand FacingPagesCommand
        {
            get { return (ICommand)GetValue(FacingPagesCommandProperty); }
            internal set { SetValue(FacingPagesCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FacingPagesCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FacingPagesCommandProperty =
            DependencyProperty.Register("FacingPagesCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to view <b>2</b> pages in a column.
        /// </summary>
        public ICommand TwoPagesViewCommand
        {
            get { return (ICommand)GetValue(TwoPagesViewCommandProperty); }
            internal set { SetValue(TwoPagesViewCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the TwoPagesViewCommand dependency property.
        /// </summary>
        public static readonly DependencyProperty TwoPagesViewCommandProperty =
            DependencyProperty.Register("TwoPagesViewCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to view <b>4</b> pages in a column.
        /// </summary>
        public ICommand FourPagesViewCommand
        {
            get { return (ICommand)GetValue(FourPagesViewCommandProperty); }
            internal set { SetValue(FourPagesViewCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FourPagesViewCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FourPagesViewCommandProperty =
            DependencyProperty.Register("FourPagesViewCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to view <b>8</b> pages in a column.
        /// </summary>
        public ICommand EightPagesViewCommand
        {
            get { return (ICommand)GetValue(EightPagesViewCommandProperty); }
            internal set { SetValue(EightPagesViewCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="EightPagesViewCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EightPagesViewCommandProperty =
            DependencyProperty.Register("EightPagesViewCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to view document pages in only one row.
        /// </summary>
        public ICommand OneRowViewCommand
        {
            get { return (ICommand)GetValue(OneRowViewCommandProperty); }
            internal set { SetValue(OneRowViewCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="OneRowViewCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OneRowViewCommandProperty =
            DependencyProperty.Register("OneRowViewCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to view document pages in two rows.
        /// </summary>
        public ICommand TwoRowsViewCommand
        {
            get { return (ICommand)GetValue(TwoRowsViewCommandProperty); }
            internal set { SetValue(TwoRowsViewCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="TwoRowsViewCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TwoRowsViewCommandProperty =
            DependencyProperty.Register("TwoRowsViewCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the command used to view document pages in three rows.
        /// </summary>
        public ICommand ThreeRowsViewCommand
        {
            get { return (ICommand)GetValue(ThreeRowsViewCommandProperty); }
            internal set { SetValue(ThreeRowsViewCommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ThreeRowsViewCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThreeRowsViewCommandProperty =
            DependencyProperty.Register("ThreeRowsViewCommand", typeof(ICommand), typeof(C1FlexViewer), 
                null);

        /// <summary>
        /// Gets the control's <see cref="C1FlexViewerPane"/> part that serves to display and control the content.
        /// </summary>
        public C1FlexViewerPane Pane
        {
            get { return _fvp; }
        }

        /// <summary>
        /// Gets or sets the source that provides the content to display in the viewer.
        /// </summary>
        public BeldaTorSource DocumentSource
        {
            // Once initialized the pane holds the current value, which it can change by itself, so
            // it is read from there.
            get
            {
                if (_initialized)
                    return _fvp.DocumentSource;
                return (BeldaTorSource)GetValue(DocumentSourceProperty);
            }
            set
            {
                // Setting the value already stored does not raise the change callback, so it is
                // pushed to the pane directly; the pane may have drifted from the stored value.
                if (value != (BeldaTorSource)GetValue(DocumentSourceProperty))
                    SetValue(DocumentSourceProperty, value);
                else
                    SetDocumentSource(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="DocumentSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DocumentSourceProperty =
            DependencyProperty.Register("DocumentSource", typeof(BeldaTorSource), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(BeldaTorSource), OnDocumentSourceChanged));

        // The dependency property stores the value until initialization; after that each change is
        // forwarded to the pane.
        private static void OnDocumentSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetDocumentSource((BeldaTorSource)e.NewValue);
        }

        private void SetDocumentSource(BeldaTorSource docSource)
        {
            if (_initialized)
            {
                _fvp.DocumentSource = docSource;
            }
        }

        /// <summary>
        /// Gets or sets the inner margins of the document area on the preview control.
        /// </summary>
        /// <remarks>
        /// If some part of the document content is far from the edge of the content of the <see cref="C1FlexViewer"/> it is useful to set up
        /// larger margin in the specified direction for comfort selection for example.
        /// </remarks>
        public Thickness PageAreaPadding
        {
            // This getter and setter follow the same pattern as DocumentSource: the pane is read
            // once initialized, and an unchanged value is still pushed to the pane.
            get
            {
                if (_initialized)
                    return _fvp.PageAreaPadding;
                return (Thickness)GetValue(PageAreaPaddingProperty);
            }
            set
            {
                if (value != (Thickness)GetValue(PageAreaPaddingProperty))
                    SetValue(PageAreaPaddingProperty, value);
                else
                    SetPageAreaPadding(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="PageAreaPadding"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageAreaPaddingProperty =
            DependencyProperty.Register("PageAreaPadding", typeof(Thickness), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    C1FlexViewerPane.def_PageAreaPadding, OnPageAreaPaddingChanged));

        private static void OnPageAreaPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetPageAreaPadding((Thickness)e.NewValue);
        }

        private void SetPageAreaPadding(Thickness pageAreaPadding)
        {
            if (_initialized)
            {
                _fvp.PageAreaPadding = pageAreaPadding;
            }
        }

        /// <summary>
        /// Gets or sets the pages rotation for the preview document.
        /// </summary>
        /// <remarks>
        /// Setting value to <see cref="FlexViewerRotateView.NoRotation"/> turns the document content on <b>0</b> degree clockwise
        /// without rotation. <see cref="FlexViewerRotateView.Rotate90"/> turn the content on <b>90</b> degree clockwise,
        /// <see cref="FlexViewerRotateView.Rotate180"/> turns the document on <b>180</b> degrees, and <see cref="FlexViewerRotateView.Rotate270"/>
        /// respectively turns the content on <b>270</b> degree clockwise.
        /// </remarks>
        public FlexViewerRotateView RotateView
        {
            get
            {
                if (_initialized)
                    return _fvp.RotateView;
                return (FlexViewerRotateView)GetValue(RotateViewProperty);
            }
            set
            {
                if (value != (FlexViewerRotateView)GetValue(RotateViewProperty))
                    SetValue(RotateViewProperty, value);
                else
                    SetRotateView(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="RotateView"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RotateViewProperty =
            DependencyProperty.Register("RotateView", typeof(FlexViewerRotateView), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    FlexViewerRotateView.NoRotation, OnRotateViewChanged));

        private static void OnRotateViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetRotateView((FlexViewerRotateView)e.NewValue);
        }

        private void SetRotateView(FlexViewerRotateView value)
        {
            if (_initialized)
            {
                _fvp.RotateView = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the document's content within a document's page box.
        /// </summary>
        /// <remarks>
        /// The value is useful to control the position of the page content when the document
        /// is in non-paginated mode.
        /// </remarks>
        public FlexViewerContentAlignment NonPaginatedContentAlignment
        {
            get
            {
                if (_initialized)
                    return _fvp.NonPaginatedContentAlignment;
                return (FlexViewerContentAlignment)GetValue(NonPaginatedContentAlignmentProperty);
            }
            set
            {
                if (value != (FlexViewerContentAlignment)GetValue(NonPaginatedContentAlignmentProperty))
                    SetValue(NonPaginatedContentAlignmentProperty, value);
                else
                    SetNonPaginatedContentAlignment(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="NonPaginatedContentAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NonPaginatedContentAlignmentProperty =
            DependencyProperty.Register("NonPaginatedContentAlignment", typeof(FlexViewerContentAlignment), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    FlexViewerContentAlignment.Near, OnNonPaginatedContentAlignmentChanged));

        private static void OnNonPaginatedContentAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetNonPaginatedContentAlignment((FlexViewerContentAlignment)e.NewValue);
        }
        
        private void SetNonPaginatedContentAlignment(FlexViewerContentAlignment value)
        {
            if (_initialized)
            {
                _fvp.NonPaginatedContentAlignment = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the document is shown in continuous mode.
        /// </summary>
        /// <remarks>
        /// Default value is true.
        /// </remarks>
        public bool Continuous
        {
            get
            {
                if (_initialized)
                    return _fvp.Continuous;
                return (bool)GetValue(ContinuousProperty);
            }
            set
            {
                if (value != (bool)GetValue(ContinuousProperty))
                    SetValue(ContinuousProperty, value);
                else
                    SetContinuous(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Continuous"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContinuousProperty =
            DependencyProperty.Register("Continuous", typeof(bool), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    true,
                    OnContinuousChanged));

        private static void OnContinuousChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetContinuous((bool)e.NewValue);
        }
        
        private void SetContinuous(bool value)
        {
            if (_initialized)
            {
                _fvp.Continuous = value;
            }
        }

        /// <summary>
        /// Gets or sets the wide layout mode.
        /// </summary>
        /// <remarks>
        /// The value is used when some pages of a document are too wide for example in comparison with others to display them correctly in common parallel-vertical page layout.
        /// It depends on <see cref="WideLayout"/> property whether to position those pages horizontally or in separate row.
        /// If the property is set to True those pages take their own row and are displayed alone along X axis in addition to regular column layout on Y axis.
        /// If the value is False the pages like others on the layout.
        /// </remarks>
        public bool WideLayout
        {
            get
            {
                if (_initialized)
                    return _fvp.WideLayout;
                return (bool)GetValue(WideLayoutProperty);
            }
            set
            {
                if (value != (bool)GetValue(WideLayoutProperty))
                    SetValue(WideLayoutProperty, value);
                else
                    SetWideLayout(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="WideLayout"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WideLayoutProperty =
            DependencyProperty.Register("WideLayout", typeof(bool), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    true,
                    OnWideLayoutChanged));

        private static void OnWideLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetWideLayout((bool)e.NewValue);
        }
        
        private void SetWideLayout(bool value)
        {
            if (_initialized)
            {
                _fvp.WideLayout = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the document pages are located in facing mode.
        /// </summary>
        /// <remarks>
        /// Page layout order controls the way of pages layout according to the column number property <see cref="PageColumns"/>.
        /// It specifies the order of the document pages placed in those columns. Acceptable values are <see cref="FlexViewerPageLayoutOrder.LeftToRight"/> 
        /// and <see cref="FlexViewerPageLayoutOrder.RightToLeft"/>.
        /// </remarks>
        public bool FacingPages
        {
            get
            {
                if (_initialized)
                    return _fvp.FacingPages;
                return (bool)GetValue(FacingPagesProperty);
            }
            set
            {
                if (value != (bool)GetValue(FacingPagesProperty))
                    SetValue(FacingPagesProperty, value);
                else
                    SetFacingPages(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="FacingPages"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FacingPagesProperty =
            DependencyProperty.Register("FacingPages", typeof(bool), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    false, OnFacingPagesChanged));

        private static void OnFacingPagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetFacingPages((bool)e.NewValue);
        }
        
        private void SetFacingPages(bool value)
        {
            if (_initialized)
            {
                _fvp.FacingPages = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of page rows in the document.
        /// </summary>
        public int PageRows
        {
            get
            {
                if (_initialized)
                    return _fvp.PageRows;
                return (int)GetValue(PageRowsProperty);
            }
            set
            {
                if (value != (int)GetValue(PageRowsProperty))
                    SetValue(PageRowsProperty, value);
                else
                    SetPageRows(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="PageRows"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageRowsProperty =
            DependencyProperty.Register("PageRows", typeof(int), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    1, OnPageRowsChanged));

        private static void OnPageRowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetPageRows((int)e.NewValue);
        }
        
        private void SetPageRows(int value)
        {
            if (_initialized)
            {
                _fvp.PageRows = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of the page columns in the document.
        /// </summary>
        public int PageColumns
        {
            get
            {
                if (_initialized)
                    return _fvp.PageColumns;
                return (int)GetValue(PageColumnsProperty);
            }
            set
            {
                if (value != (int)GetValue(PageColumnsProperty))
                    SetValue(PageColumnsProperty, value);
                else
                    SetPageColumns(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="PageColumns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageColumnsProperty =
            DependencyProperty.Register("PageColumns", typeof(int), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    1, OnPageColumnsChanged));

        private static void OnPageColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetPageColumns((int)e.NewValue);
        }
        
        private void SetPageColumns(int value)
        {
            if (_initialized)
            {
                _fvp.PageColumns = value;
            }
        }

        /// <summary>
        /// Gets or sets the border padding for a link on the document's page.
        /// </summary>
        public Thickness LinkOverpan
        {
            get
            {
                if (_initialized)
                    return _fvp.LinkOverpan;
                return (Thickness)GetValue(LinkOverpanProperty);
            }
            set
            {
                if (value != (Thickness)GetValue(LinkOverpanProperty))
                    SetValue(LinkOverpanProperty, value);
                else
                    SetLinkOverpan(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="LinkOverpan"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LinkOverpanProperty =
            DependencyProperty.Register("LinkOverpan", typeof(Thickness), typeof(C1FlexViewer),
                new PropertyMetadata(
                    C1FlexViewerPane.def_LinkOverpan, OnLinkOverpanChanged));

        private static void OnLinkOverpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetLinkOverpan((Thickness)e.NewValue);
        }
        
        private void SetLinkOverpan(Thickness value)
        {
            if (_initialized)
            {
                _fvp.LinkOverpan = value;
            }
        }

        /// <summary>
        /// Gets or sets the page border padding within which the mouse pointer has active state.
        /// </summary>
        public Thickness PageOverpan
        {
            get
            {
                if (_initialized)
                    return _fvp.PageOverpan;
                return (Thickness)GetValue(PageOverpanProperty);
            }
            set
            {
                if (value != (Thickness)GetValue(PageOverpanProperty))
                    SetValue(PageOverpanProperty, value);
                else
                    SetPageOverpan(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="PageOverpan"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageOverpanProperty =
            DependencyProperty.Register("PageOverpan", typeof(Thickness), typeof(C1FlexViewer),
                new PropertyMetadata(
                    C1FlexViewerPane.def_PageOverpan, OnPageOverpanChanged));

        private static void OnPageOverpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetPageOverpan((Thickness)e.NewValue);
        }
        
        private void SetPageOverpan(Thickness value)
        {
            if (_initialized)
            {
                _fvp.PageOverpan = value;
            }
        }

        /// <summary>
        /// Gets or sets the document pages separation distance in the horizontal and vertical directions.
        /// </summary>
        public Size PageSpacing
        {
            get
            {
                if (_initialized)
                    return _fvp.PageSpacing;
                return (Size)GetValue(PageSpacingProperty);
            }
            set
            {
                if (value != (Size)GetValue(PageSpacingProperty))
                    SetValue(PageSpacingProperty, value);
                else
                    SetPageSpacing(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="PageSpacing"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageSpacingProperty =
            DependencyProperty.Register("PageSpacing", typeof(Size), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    C1FlexViewerPane.def_PageSpacing, OnPageSpacingChanged));

        private static void OnPageSpacingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetPageSpacing((Size)e.NewValue);
        }
        
        private void SetPageSpacing(Size value)
        {
            if (_initialized)
            {
                _fvp.PageSpacing = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of pages on the preview document that won't be rendered yet.
        /// </summary>
        /// <remarks>
        /// When the control renders the content and it has some pages being located far from the current view that the control
        /// uses the value as the size of those pages just to show a proper scrolbars. The property has the highest priority.
        /// </remarks>
        /// <seealso cref="Size"/>
        public Size LoadingPageSize
        {
            get
            {
                if (_initialized)
                    return _fvp.LoadingPageSize;
                return (Size)GetValue(LoadingPageSizeProperty);
            }
            set
            {
                if (value != (Size)GetValue(LoadingPageSizeProperty))
                    SetValue(LoadingPageSizeProperty, value);
                else
                    SetLoadingPageSize(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="LoadingPageSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LoadingPageSizeProperty =
            DependencyProperty.Register("LoadingPageSize", typeof(Size), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    C1FlexViewerPane.def_LoadingPageSize, OnLoadingPageSizeChanged));

        private static void OnLoadingPageSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetLoadingPageSize((Size)e.NewValue);
        }
        
        private void SetLoadingPageSize(Size value)
        {
            if (_initialized)
            {
                _fvp.LoadingPageSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the document zoom mode.
        /// </summary>
        /// <remarks>
        /// The zoom mode defines the viewer content size when it is shown in control's wiewport.
        /// Document can be zoomed in a different ways through the <see cref="FlexViewerZoomMode"/> enumeration values.
        /// Normally you set the property's value to <see cref="FlexViewerZoomMode.PageWidth"/> to match the page's width to the viewer width.
        /// When the zoom mode is <see cref="FlexViewerZoomMode.Custom"/> it is possible to scale the document in the arbitrary way through
        /// the <see cref="ZoomFactor"/> property. 
        /// </remarks>
        public FlexViewerZoomMode ZoomMode
        {
            get
            {
                if (_initialized)
                    return _fvp.ZoomMode;
                return (FlexViewerZoomMode)GetValue(ZoomModeProperty);
            }
            set
            {
                if (value != (FlexViewerZoomMode)GetValue(ZoomModeProperty))
                    SetValue(ZoomModeProperty, value);
                else
                    SetZoomMode(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="ZoomMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty =
            DependencyProperty.Register("ZoomMode", typeof(FlexViewerZoomMode), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    FlexViewerZoomMode.PageWidth, OnZoomModeChanged));

        private static void OnZoomModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetZoomMode((FlexViewerZoomMode)e.NewValue);
        }
        
        private void SetZoomMode(FlexViewerZoomMode value)
        {
            if (_initialized)
            {
                _fvp.ZoomMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the document display scaling gactor value for the <see cref="ZoomMode"/> property with <see cref="FlexViewerZoomMode.Custom"/> value.
        /// </summary>
        public double ZoomFactor
        {
            get
            {
                if (_initialized)
                    return _fvp.ZoomFactor;
                return (double)GetValue(ZoomFactorProperty);
            }
            set
            {
                if (value != (double)GetValue(ZoomFactorProperty))
                    SetValue(ZoomFactorProperty, value);
                else
                    SetZoomFactor(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="ZoomFactor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomFactorProperty =
            DependencyProperty.Register("ZoomFactor", typeof(double), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    1d, OnZoomFactorChanged));

        private static void OnZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetZoomFactor((double)e.NewValue);
        }
        
        // Zero or negative factors throw whether or not the pane exists yet. When reached from the
        // property callback, the value has already been stored.
        private void SetZoomFactor(double value)
        {
            if (value <= 0)
                throw new ArgumentOutOfRangeException();
            if (_initialized)
            {
                _fvp.ZoomFactor = value;
            }
        }

        /// <summary>
        /// Gets or sets brush to draw the document page border. 
        /// </summary>
        /// <remarks>
        /// The <see cref="SolidColorBrush.Color"/> property is respectfully affected.
        /// </remarks>
        public SolidColorBrush PageBorderBrush
        {
            get
            {
                if (_initialized)
                    return (SolidColorBrush)_fvp.PageBorderBrush;
                return (SolidColorBrush)GetValue(PageBorderBrushProperty);
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(PageBorderBrushProperty))
                    SetValue(PageBorderBrushProperty, value);
                else
                    SetPageBorderBrush(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="PageBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageBorderBrushProperty =
            DependencyProperty.Register("PageBorderBrush", typeof(SolidColorBrush), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(SolidColorBrush), OnPageBorderBrushChanged));

        private static void OnPageBorderBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetPageBorderBrush((SolidColorBrush)e.NewValue);
        }
        
        private void SetPageBorderBrush(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.PageBorderBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets brush to draw background of the preview document's content area.
        /// </summary>
        public SolidColorBrush PageAreaBackground
        {
            get
            {
                if (_initialized)
                    return (SolidColorBrush)_fvp.PageAreaBackground;
                return (SolidColorBrush)GetValue(PageAreaBackgroundProperty);
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(PageAreaBackgroundProperty))
                    SetValue(PageAreaBackgroundProperty, value);
                else
                    SetPageAreaBackground(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="PageAreaBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageAreaBackgroundProperty =
            DependencyProperty.Register("PageAreaBackground", typeof(SolidColorBrush), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(SolidColorBrush), OnPageAreaBackgroundChanged));

        private static void OnPageAreaBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetPageAreaBackground((SolidColorBrush)e.NewValue);
        }
        
        private void SetPageAreaBackground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.PageAreaBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets brush to draw background of the preview document's page.
        /// </summary>
        public SolidColorBrush PageBackground
        {
            get
            {
                if (_initialized)
                    return (SolidColorBrush)_fvp.PageBackground;
                return (SolidColorBrush)GetValue(PageBackgroundProperty);
            }
            set
            {
                if (value != (SolidColorBrush)GetValue(PageBackgroundProperty))
                    SetValue(PageBackgroundProperty, value);
                else
                    SetPageBackground(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="PageBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageBackgroundProperty =
            DependencyProperty.Register("PageBackground", typeof(SolidColorBrush), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(SolidColorBrush), OnPageBackgroundChanged));

        private static void OnPageBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetPageBackground((SolidColorBrush)e.NewValue);
        }
        
        private void SetPageBackground(SolidColorBrush value)
        {
            if (_initialized)
            {
                _fvp.PageBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the document status bar background.
        /// </summary>
        /// <remarks>
        /// Any type of <see cref="Brush"/> can be used to fill this part of the control.
        /// </remarks>
        public Brush StatusBackground
        {
            get
            {
                if (_initialized)
                    return _fvp.StatusBackground;
                return (Brush)GetValue(StatusBackgroundProperty);
            }
            set
            {
                if (value != (Brush)GetValue(StatusBackgroundProperty))
                    SetValue(StatusBackgroundProperty, value);
                else
                    SetStatusBackground(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="StatusBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StatusBackgroundProperty =
            DependencyProperty.Register("StatusBackground", typeof(Brush), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(Brush), OnStatusBackgroundChanged));

        private static void OnStatusBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetStatusBackground((Brush)e.NewValue);
        }
        
        private void SetStatusBackground(Brush value)
        {
            if (_initialized)
            {
                _fvp.StatusBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the border brush for the document's status bar.
        /// </summary>
        /// <remarks>
        /// Any type of <see cref="Brush"/> can be used to fill this part of the control.
        /// </remarks>
        public Brush StatusBorderBrush
        {
            get
            {
                if (_initialized)
                    return _fvp.StatusBorderBrush;
                return (Brush)GetValue(StatusBorderBrushProperty);
            }
            set
            {
                if (value != (Brush)GetValue(StatusBorderBrushProperty))
                    SetValue(StatusBorderBrushProperty, value);
                else
                    SetStatusBorderBrush(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="StatusBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StatusBorderBrushProperty =
            DependencyProperty.Register("StatusBorderBrush", typeof(Brush), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(Brush), OnStatusBorderBrushChanged));

        private static void OnStatusBorderBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetStatusBorderBrush((Brush)e.NewValue);
        }
        
        private void SetStatusBorderBrush(Brush value)
        {
            if (_initialized)
            {
                _fvp.StatusBorderBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets the text brush for the document's status bar.
        /// </summary>
        /// <remarks>
        /// Any type of <see cref="Brush"/> can be used to fill this part of the control.
        /// </remarks>
        public Brush StatusForeground
        {
            get
            {
                if (_initialized)
                    return _fvp.StatusForeground;
                return (Brush)GetValue(StatusForegroundProperty);
            }
            set
            {
                if (value != (Brush)GetValue(StatusForegroundProperty))
                    SetValue(StatusForegroundProperty, value);
                else
                    SetStatusForeground(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="StatusForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StatusForegroundProperty =
            DependencyProperty.Register("StatusForeground", typeof(Brush), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(Brush), OnStatusForegroundChanged));

        private static void OnStatusForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetStatusForeground((Brush)e.NewValue);
        }
        
        private void SetStatusForeground(Brush value)
        {
            if (_initialized)
            {
                _fvp.StatusForeground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush to fill the background of the page number field on a thumbnail.
        /// </summary>
        /// <remarks>
        /// Any type of <see cref="Brush"/> can be used to fill this part of the control.
        /// </remarks>
        public Brush ThumbnailPageNumBackground
        {
            get
            {
                if (_initialized)
                    return _fvp.ThumbnailPageNumBackground;
                return (Brush)GetValue(ThumbnailPageNumBackgroundProperty);
            }
            set
            {
                if (value != (Brush)GetValue(ThumbnailPageNumBackgroundProperty))
                    SetValue(ThumbnailPageNumBackgroundProperty, value);
                else
                    SetThumbnailPageNumBackground(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="ThumbnailPageNumBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbnailPageNumBackgroundProperty =
            DependencyProperty.Register("ThumbnailPageNumBackground", typeof(Brush), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(Brush), OnThumbnailPageNumBackgroundChanged));

        private static void OnThumbnailPageNumBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetThumbnailPageNumBackground((Brush)e.NewValue);
        }
        
        private void SetThumbnailPageNumBackground(Brush value)
        {
            if (_initialized)
            {
                _fvp.ThumbnailPageNumBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the text brush for the document's status bar.
        /// </summary>
        /// <remarks>
        /// Any type of <see cref="Brush"/> can be used to fill this part of the control.
        /// </remarks>
        public Brush ThumbnailPageNumForeground
        {
            get
            {
                if (_initialized)
                    return _fvp.ThumbnailPageNumForeground;
                return (Brush)GetValue(ThumbnailPageNumForegroundProperty);
            }
            set
            {
                if (value != (Brush)GetValue(ThumbnailPageNumForegroundProperty))
                    SetValue(ThumbnailPageNumForegroundProperty, value);
                else
                    SetThumbnailPageNumForeground(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="ThumbnailPageNumForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbnailPageNumForegroundProperty =
            DependencyProperty.Register("ThumbnailPageNumForeground", typeof(Brush), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(Brush), OnThumbnailPageNumForegroundChanged));

        private static void OnThumbnailPageNumForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetThumbnailPageNumForeground((Brush)e.NewValue);
        }
        
        private void SetThumbnailPageNumForeground(Brush value)
        {
            if (_initialized)
            {
                _fvp.ThumbnailPageNumForeground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush to fill the background of the selected thumbnail.
        /// </summary>
        /// <remarks>
        /// Any type of <see cref="Brush"/> can be used to fill this part of the control.
        /// </remarks>
        public Brush ThumbnailSelectedBackground
        {
            get
            {
                if (_initialized)
                    return _fvp.ThumbnailSelectedBackground;
                return (Brush)GetValue(ThumbnailSelectedBackgroundProperty);
            }
            set
            {
                if (value != (Brush)GetValue(ThumbnailSelectedBackgroundProperty))
                    SetValue(ThumbnailSelectedBackgroundProperty, value);
                else
                    SetThumbnailSelectedBackground(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="ThumbnailSelectedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbnailSelectedBackgroundProperty =
            DependencyProperty.Register("ThumbnailSelectedBackground", typeof(Brush), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(Brush), OnThumbnailSelectedBackgroundChanged));

        private static void OnThumbnailSelectedBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetThumbnailSelectedBackground((Brush)e.NewValue);
        }
        
        private void SetThumbnailSelectedBackground(Brush value)
        {
            if (_initialized)
            {
                _fvp.ThumbnailSelectedBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush used to fill background of the thumbnails in which the mouse currently hovers over and that thumbnails are currently selected.
        /// </summary>
        /// <remarks>
        /// Any type of <see cref="Brush"/> can be used to fill this part of the control.
        /// </remarks>
        public Brush ThumbnailSelectedOverBackground 
        { 
            get
            {
                if (_initialized)
                    return _fvp.ThumbnailSelectedOverBackground;
                return (Brush)GetValue(ThumbnailSelectedOverBackgroundProperty);
            }
            set
            {
                if (value != (Brush)GetValue(ThumbnailSelectedOverBackgroundProperty))
                    SetValue(ThumbnailSelectedOverBackgroundProperty, value);
                else
                    SetThumbnailSelectedOverBackground(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="ThumbnailSelectedOverBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbnailSelectedOverBackgroundProperty =
            DependencyProperty.Register("ThumbnailSelectedOverBackground", typeof(Brush), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(Brush), OnThumbnailSelectedOverBackgroundChanged));

        private static void OnThumbnailSelectedOverBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetThumbnailSelectedOverBackground((Brush)e.NewValue);
        }
        
        private void SetThumbnailSelectedOverBackground(Brush value)
        {
            if (_initialized)
            {
                _fvp.ThumbnailSelectedOverBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush used to fill background of the thumbnails that the mouse currently hover over.
        /// </summary>
        /// <remarks>
        /// Any type of <see cref="Brush"/> can be used to fill this part of the control.
        /// </remarks>
        public Brush ThumbnailOverBackground
        {
            get
            {
                if (_initialized)
                    return _fvp.ThumbnailOverBackground;
                return (Brush)GetValue(ThumbnailOverBackgroundProperty);
            }
            set
            {
                if (value != (Brush)GetValue(ThumbnailOverBackgroundProperty))
                    SetValue(ThumbnailOverBackgroundProperty, value);
                else
                    SetThumbnailOverBackground(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="ThumbnailOverBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbnailOverBackgroundProperty =
            DependencyProperty.Register("ThumbnailOverBackground", typeof(Brush), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    default(Brush), OnThumbnailOverBackgroundChanged));

        private static void OnThumbnailOverBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetThumbnailOverBackground((Brush)e.NewValue);
        }
        
        private void SetThumbnailOverBackground(Brush value)
        {
            if (_initialized)
            {
                _fvp.ThumbnailOverBackground = value;
            }
        }

        /// <summary>
        /// Gets or sets the scale factor for the document's thumbnails.
        /// </summary>
        public float ThumbnailScale
        {
            get
            {
                if (_initialized)
                    return _fvp.ThumbnailScale;
                return (float)GetValue(ThumbnailScaleProperty);
            }
            set
            {
                if (value != (float)GetValue(ThumbnailScaleProperty))
                    SetValue(ThumbnailScaleProperty, value);
                else
                    SetThumbnailScale(value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="ThumbnailScale"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbnailScaleProperty =
            DependencyProperty.Register("ThumbnailScale", typeof(float), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    0.12f, OnThumbnailScaleChanged));

        private static void OnThumbnailScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetThumbnailScale((float)e.NewValue);
        }
        
        private void SetThumbnailScale(float value)
        {
            if (_initialized)
            {
                _fvp.ThumbnailScale = value;
            }
        }

        // Keeps the header, menus and search state in step with the pane.
        private void ViewerPane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(C1FlexViewerPane.HasPages):
                    // A change in whether there are pages closes any open search, since results
                    // for the old content no longer apply.
                    HideSearchBar();
                    UpdateSearchEnabled();
                    UpdateViewButton();
                    break;
                case nameof(C1FlexViewerPane.HasParameters):
                    UpdateParametersPanel();
                    break;
                case nameof(C1FlexViewerPane.PageNumber):
                    UpdatePageLabel();
                    break;
                // Menu states, the page label and outlines all depend on the page count, so all
                // three are refreshed together.
                case nameof(C1FlexViewerPane.PageCount):
                    UpdateMenuItems();
                    UpdatePageLabel();
                    UpdateOutlines();
                    break;
                case nameof(C1FlexViewerPane.ZoomFactor):
                    UpdateZoomIndicator();
                    break;
            }
        }

        // Search is enabled only when there are pages and either the view is not paginated or the
        // source can search text in paginated mode.
        private void UpdateSearchEnabled()
        {
            if (_fvp.HasPages && _searchButton != null)
            {
                var docSource = _fvp.DocumentSourceInternal;
                if (!_fvp.PaginatedInternal ||
                    docSource.Features.SupportsTextSearchInPaginatedMode)
                {
                    _searchButton.IsEnabled = true;
                    return;
                }
            }
            _searchButton.IsEnabled = false;
        }

        private void UpdateViewButton()
        {
            _viewMenuButton.IsEnabled = _fvp.HasPages;
        }

        private void UpdateParametersPanel()
        {
            bool isVisible = _fvp.HasParameters;
            SetItemState(FlexViewerTool.Parameters, isVisible);
            // When the document has parameters that have not been validated yet, the parameters
            // panel is opened so they can be entered.
            if (isVisible && !_fvp.ParametersValidated)
            {
                ShowToolPanel(FlexViewerTool.Parameters);
            }
        }

        // Enables each tool only when the current document can serve it; without a source all
        // tools are disabled.
        private void UpdateMenuItems()
        {
            var docSource = _fvp.DocumentSourceInternal;
            if (docSource != null)
            {
                bool hasPages = _fvp.HasPagesInternal;
                bool isPaginated = docSource.Paginated;

                // Outlines need at least one outline node; thumbnails, export and print need
                // paginated content; page settings also need the source to support them.
                SetItemState(FlexViewerTool.Outlines, hasPages && docSource.Document.Outlines.Count > 0);
                SetItemState(FlexViewerTool.Thumbnails, hasPages && isPaginated);
                SetItemState(FlexViewerTool.Parameters, _fvp.HasParameters);
                SetItemState(FlexViewerTool.Export, hasPages && isPaginated);
                SetItemState(FlexViewerTool.Print, hasPages && isPaginated);
                SetItemState(FlexViewerTool.PageSettings, hasPages && isPaginated && docSource.Features.SupportsPageSettings);
            }
            else
            {
                SetItemState(FlexViewerTool.Outlines, false);
                SetItemState(FlexViewerTool.Thumbnails, false);
                SetItemState(FlexViewerTool.Parameters, false);
                SetItemState(FlexViewerTool.Export, false);
                SetItemState(FlexViewerTool.Print, false);
                SetItemState(FlexViewerTool.PageSettings, false);
            }
        }

        // While the zoom indicator is shown the label keeps the zoom text; the page text returns
        // when the indicator hides.
        private void UpdatePageLabel()
        {
            if (!_activeZoomIndicator)
            {
                int pageCount = _fvp.PageCountInternal;
                // Going to a page is possible only with more than one page, so the go button ends
                // up disabled for empty and one-page documents.
                bool gotoEnabled = true;
                if (pageCount > 0)
                {
                    // Example: page 3 of 12 is formatted from 3 and 12 with PageNumFormat.
                    _viewLabel.Text = string.Format(C1_UWP_FlexViewer.PageNumFormat, _fvp.PageNumber, pageCount);
                    if (pageCount > 1)
                    {
                        _goButton.IsEnabled = true;
                        gotoEnabled = false;
                    }
                }
                else
                {
                    _viewLabel.Text = C1_UWP_FlexViewer.EmptyDocumentPageNum;
                }
                if (gotoEnabled)
                {
                    _goButton.IsEnabled = false;
                }
            }
        }

        private void UpdateZoomIndicator()
        {
            // Zoom changes the pane marks to be ignored leave the label alone.
            if ((_viewLabel != null) && (_fvp != null) && (!_fvp.IgnoreZoomInUI))
            {
                // Each zoom change moves the hide time forward, so the indicator stays up during
                // continuous zooming.
                _lastZoomTick = DateTimeOffset.UtcNow.Ticks;
                if (!_activeZoomIndicator)
                {
                    _activeZoomIndicator = true;
                    _zoomIndicatorTimer.Start();
                }
                // The factor is rounded to a whole percent: 1.234 shows 123, 0.996 shows 100.
                _viewLabel.Text = string.Format(C1_UWP_FlexViewer.ZoomFormat, (int)(_fvp.ZoomFactor * 100 + 0.5));
            }
        }

        private void ZoomIndicatorTimer_Tick(object sender, object e)
        {
            if (_activeZoomIndicator)
            {
                // Ticks are 100 ns, so the delta is one second; with the 200 ms timer, the page
                // label returns 1 to 1.2 s after the last zoom change.
                if (DateTimeOffset.UtcNow.Ticks - _lastZoomTick > ZoomTextHideDelta)
                {
                    HideZoomIndicator();
                }
            }
        }

        private void HideZoomIndicator()
        {
            if (_activeZoomIndicator)
            {
                _activeZoomIndicator = false;
                _zoomIndicatorTimer.Stop();
                UpdatePageLabel();
            }
        }

        // One second in 100 ns ticks.
        private const long ZoomTextHideDelta = 10000000;
        private long _lastZoomTick;
        private DispatcherTimer _zoomIndicatorTimer;
        private bool _activeZoomIndicator;

        #endregion

        #region Tools

        private void InitTools()
        {
            _bookmarks = new ObservableCollection<BookmarkModel>();

            _toolFrame.Navigated += ToolFrame_Navigated;
            _goButton.Click += GoButton_Click;
            _pageNumBox.LostFocus += PageNumBox_LostFocus;
            _pageNumBox.KeyDown += PageNumBox_KeyDown;

            // Both search bars share one history list, so queries typed in either one show up in
            // both.
            _searchHistory = new List<string>();
            _topSearchBar.SetSearchHistory(_searchHistory);
            _bottomSearchBar.SetSearchHistory(_searchHistory);
            _topSearchBar.SetShowQueryIcon(!UseIncrementalSearch);
            _bottomSearchBar.SetShowQueryIcon(!UseIncrementalSearch);

            _searchButton.Checked += SearchButton_Checked;
            _searchButton.Unchecked += SearchButton_Unchecked;

            _topSearchPresenter.SizeChanged += TopSearchPresenter_SizeChanged;
            _fvp.SearchAction += ViewerPane_Search;
        }

        /// <summary>
        /// Gets a value indicating the <see cref="FlexViewerTool"/> that is currently displayed above the viewer.
        /// </summary>
        public FlexViewerTool ActiveTool
        {
            get { return _activeTool; }
        }

        private FlexViewerTool _activeTool;
        private int _thumbPageIndex;

        /// <summary>
        /// Gets or sets a parameter of the find panel. Sets the incremental search controls. 
        /// </summary>
        /// <remarks>
        /// If the value is <b>True</b> the search starts the moment a user places the cursor inside the viewer's find panel
        /// and typing. After typing a search string the control automatically handles
        /// the search process itself without any user's actions.
        /// By default the property value is <see cref="True"/>.
        /// </remarks>
        public bool UseIncrementalSearch
        {
            get { return (bool)GetValue(UseIncrementalSearchProperty); }
            set { SetValue(UseIncrementalSearchProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="UseIncrementalSearch"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UseIncrementalSearchProperty =
            DependencyProperty.Register("UseIncrementalSearch", typeof(bool), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    def_UseIncrementalSearch));

        private static void OnUseIncrementalSearchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetUseIncrementalSearch((bool)e.NewValue);
        }

        private void SetUseIncrementalSearch(bool value)
        {
            if (_initialized)
            {
                _topSearchBar.SetShowQueryIcon(!value);
                _bottomSearchBar.SetShowQueryIcon(!value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the search events are handled by the control or 
        /// if search logic is handled inside your own code.
        /// </summary>
        /// <remarks>
        /// <para><b>CollectSearchHistory</b> is true by default. It means the <see cref="C1FlexViewer"/> control handles 
        /// searching events and performs searching in the document content.</para>
        /// <para>If you need to implement your own search logic set the property to false. 
        /// The <see cref="C1FlexViewer"/> instance 
        /// will raise the search events like <see cref="C1FlexViewerPane.SearchAction"/>.</para>
        /// </remarks>
        public bool CollectSearchHistory
        {
            get { return (bool)GetValue(CollectSearchHistoryProperty); }
            set { SetValue(CollectSearchHistoryProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="CollectSearchHistory"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CollectSearchHistoryProperty =
            DependencyProperty.Register("CollectSearchHistory", typeof(bool), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    true, OnCollectSearchHistoryChanged));

        private static void OnCollectSearchHistoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewer)d).SetCollectSearchHistory((bool)e.NewValue);
        }

        // Turning history collection off also clears what was already collected.
        private void SetCollectSearchHistory(bool value)
        {
            if (!value)
                _searchHistory?.Clear();
        }

        /// <summary>
        /// Gets or sets a value indicating whether to search matched a whole word.
        /// </summary>
        public bool MatchWholeWord
        {
            get { return (bool)GetValue(MatchWholeWordProperty); }
            set { SetValue(MatchWholeWordProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MatchWholeWord"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MatchWholeWordProperty =
            DependencyProperty.Register("MatchWholeWord", typeof(bool), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    false, OnMatchWholeWordChanged));

        // Changing the match options reruns the current search with the new settings.
        private static async void OnMatchWholeWordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            await ((C1FlexViewer)d).RestartSearch();
        }

        /// <summary>
        /// Gets or sets a value indicating whether to search matched text by case of characters.
        /// </summary>
        public bool MatchCase
        {
            get { return (bool)GetValue(MatchCaseProperty); }
            set { SetValue(MatchCaseProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MatchCase"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MatchCaseProperty =
            DependencyProperty.Register("MatchCase", typeof(bool), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    false, OnMatchCaseChanged));

        private static async void OnMatchCaseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            await ((C1FlexViewer)d).RestartSearch();
        }

        /// <summary>
		/// Gets or sets a value indicating whether the search should stop on the current page or should occur throughout the whole document.
        /// </summary>
        public bool LimitSearchToCurrentPage
        {
            get
			{
                if (_initialized)
                    return _fvp.LimitSearchToCurrentPage;
                return (bool)GetValue(LimitSearchToCurrentPageProperty);
            }
            set
			{
                // Same pattern as the other forwarded properties, except an unchanged value is
                // pushed to the pane without restarting the search.
                if (value != (bool)GetValue(LimitSearchToCurrentPageProperty))
                    SetValue(LimitSearchToCurrentPageProperty, value);
                else if (_initialized)
                    _fvp.LimitSearchToCurrentPage = value;
            }
        }

        /// <summary>
        /// Identifies the <see cref="LimitSearchToCurrentPage"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LimitSearchToCurrentPageProperty =
            DependencyProperty.Register("LimitSearchToCurrentPage", typeof(bool), typeof(C1FlexViewer), 
                new PropertyMetadata(
                    false, OnLimitSearchToCurrentPage));

        private static async void OnLimitSearchToCurrentPage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            await ((C1FlexViewer)d).SetLimitSearchToCurrentPage((bool)e.NewValue);
        }

        private async Task SetLimitSearchToCurrentPage(bool value)
        {
            if (_initialized)
            {
                _fvp.LimitSearchToCurrentPage = value;
                await RestartSearch();
            }
        }

        /// <summary>
        /// Gets the history of queries passed into the <see cref="C1FlexViewer.Search"/> method.
        /// </summary>
        public List<string> SearchHistory
        {
            get { return _searchHistory; }
        }

        internal int ThumbPageIndex
        {
            get
            {
                return _thumbPageIndex;
            }
        }

        /// <summary>
        /// Fires after the control navigate to a user defined <see cref="ToolMenuItem"/> tool panel.
        /// </summary>
        /// <remarks>
        /// Use the method <see cref="PrepareToolMenu"/> to add a custom <see cref="ToolMenuItem"/> and the
        /// <see cref="ShowToolPanel(FlexViewerTool, bool)"/> method to navigate to the tool panel.
        /// </remarks>
        /// <seealso cref="PrepareToolMenu"/>
        /// <seealso cref="ShowToolPanel(FlexViewerTool, bool)"/>
        public event EventHandler<CustomToolEventArgs> NavigateToCustomTool;

        /// <summary>
        /// Raises the <see cref="NavigateToCustomTool"/> event.
        /// </summary>
        /// <param name="args"><see cref="CustomToolEventArgs"/> that contains the event data.</param>
        protected virtual void OnNavigateToCustomTool(CustomToolEventArgs args)
        {
            NavigateToCustomTool?.Invoke(this, args);
        }

        internal ObservableCollection<BookmarkModel> Bookmarks
        {
            get
            {
                return _bookmarks;
            }
        }

        private List<string> _searchHistory;
        private ObservableCollection<BookmarkModel> _bookmarks;

        internal int LastSelectedBookmark
        {
            get { return _lastSelectedBookmark; }
            set { _lastSelectedBookmark = value; }
        }

        // Flattens the outline tree depth-first into one list; each model keeps its depth and its
        // index in the list, and the selection is reset since old indexes no longer apply.
        private void UpdateOutlines()
        {
            _bookmarks.Clear();
            _lastSelectedBookmark = -1;
            var source = _fvp.DocumentSourceInternal;
            if (source != null && _fvp.PageCountInternal > 0)
            {
                var docOutlines = source.Document.Outlines.ToList();
                foreach (var oNode in docOutlines)
                {
                    _bookmarks.Add(new BookmarkModel(this, oNode, 0, _bookmarks.Count));
                    AddChildren(oNode, 0);
                }
            }
        }

        // Children go directly after their parent, one level deeper, so the list reads as an
        // indented tree.
        private void AddChildren(OutlineNode oParentNode, int level)
        {
            if (oParentNode.HasChildren)
            {
                level++;
                foreach (var oNode in oParentNode.Children)
                {
                    _bookmarks.Add(new BookmarkModel(this, oNode, level, _bookmarks.Count));
                    AddChildren(oNode, level);
                }
            }
        }

        private int _lastSelectedBookmark;

        /// <summary>
        /// Hides the currently visible tool panel.
        /// </summary>
        public void HideToolPanel()
        {
            HideToolPanel(false);
        }

        // ignoreToolWidth keeps the saved tool width when the column has already been collapsed,
        // for example by dragging the splitter to zero, so reopening does not restore a zero
        // width.
        internal void HideToolPanel(bool ignoreToolWidth)
        {
            if (_activeTool != FlexViewerTool.None)
            {
                var tp = _toolFrame.Content as IFlexViewerToolPanel;
                // The panel is told it is hiding before any layout change.
                tp?.OnHiding();

                _activeTool = FlexViewerTool.None;
                _toolMenu.SelectedIndex = -1;
                if (_isExpandedContent)
                {
                    _contentSplitter.Visibility = Visibility.Collapsed;
                    if (!ignoreToolWidth)
                    {
                        // The current width is saved so the next ShowToolPanel can restore it.
                        _lastToolFrameWidth = _toolColumn.ActualWidth;
                    }
                    _toolColumn.Width = new GridLength(0d, GridUnitType.Pixel);
                    _toolFrame.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // In narrow mode the preview was hidden to make room for the tool, so it is
                    // shown again and given the full width.
                    _toolColumn.Width = new GridLength(0, GridUnitType.Pixel);
                    _toolFrame.Visibility = Visibility.Collapsed;
                    _previewHostGrid.Visibility = Visibility.Visible;
                    _fvp.Visibility = Visibility.Visible;
                    _previewColumn.Width = new GridLength(1d, GridUnitType.Star);
                }

                // Focus goes back to the document so keyboard navigation works at once.
                _fvp.CurrentProvider?.FocusContent();

                HamburgerButtonSizeChanged();
            }
        }

        /// <summary>
        /// Displays a tool panel inside the control, it could be a built-in <see cref="FlexViewerTool"/> or 
        /// a custom tool panel defined by the user.
        /// </summary>
        /// <param name="tool">The <see cref="FlexViewerTool"/> value to identify a tool panel to navigate.</param>
        /// <param name="hideIfActive">True to hide the tool panel, if it is visible, or false to keep it visible.
        /// False value is applicable to custom tool panel only, the value is ignored for built-in tool panels.</param>
        /// <returns>True if the method displays the tool panel overwise false.</returns>
        /// <remarks>
        /// If the parameter <paramref name="tool"/> is not a built-in tool panel identifier it is considered as a custom tool panel and 
        /// the control fires <see cref="NavigateToCustomTool"/> event to let a user to handle the tool panel to navigate.
        /// </remarks>
        public bool ShowToolPanel(FlexViewerTool tool, bool hideIfActive = true)
        {
            // Any overlaid tool menu is closed first, whatever tool is chosen.
            _toolMenu.HideOverlay();
            // Print opens the system print UI rather than a panel, so any open panel is closed and
            // false is returned. The print task is not awaited.
            if (tool == FlexViewerTool.Print)
            {
#pragma warning disable CS4014
                Pane.ShowPrintUI();
#pragma warning restore CS4014
                HideToolPanel();
                return false;
            }
            // Choosing the open tool again toggles it off, unless hideIfActive is false.
            if (_activeTool == tool)
            {
                if (hideIfActive)
                {
                    HideToolPanel();
                    return false;
                }
                return true;
            }
            FlexViewerTool prevActive = _activeTool;
            if (prevActive != FlexViewerTool.None)
            {
                var tp = _toolFrame.Content as IFlexViewerToolPanel;
                tp?.OnHiding();
            }
            _activeTool = tool;
            _toolMenu.SelectedIndex = GetIndexForTool(tool);
            // The current page is recorded when a panel opens, for the panels that start at that
            // page.
            _thumbPageIndex = _fvp.PageIndexInternal;
            var navigateNew = false;
            // The layout is changed only when no panel was open; switching between panels reuses
            // the current layout.
            if (prevActive == FlexViewerTool.None)
            {
                if (_isExpandedContent)
                {
                    _toolColumn.Width = new GridLength(_lastToolFrameWidth, GridUnitType.Pixel);
                    _contentSplitter.Visibility = Visibility.Visible;
                }
                else
                {
                    _fvp.Visibility = Visibility.Collapsed;
                    _previewHostGrid.Visibility = Visibility.Collapsed;
                    _previewColumn.Width = GridLength.Auto;
                    _toolColumn.Width = new GridLength(1, GridUnitType.Star);
                }
                _toolFrame.Visibility = Visibility.Visible;
                navigateNew = true;
            }
            switch (tool)
            {
                case FlexViewerTool.Outlines:
                    _toolFrame.Navigate(typeof(OutlineView), null);
                    break;
                case FlexViewerTool.Thumbnails:
                    _toolFrame.Navigate(typeof(ThumbnailView), null);
                    break;
                case FlexViewerTool.Parameters:
                    _toolFrame.Navigate(typeof(ParametersView), null);
                    break;
                case FlexViewerTool.Export:
                    _toolFrame.Navigate(typeof(ExportView), null);
                    break;
                case FlexViewerTool.PageSettings:
                    _toolFrame.Navigate(typeof(PageSettingView), null);
                    break;
                case FlexViewerTool.CustomTool1:
                case FlexViewerTool.CustomTool2:
                case FlexViewerTool.CustomTool3:
                case FlexViewerTool.CustomTool4:
                case FlexViewerTool.CustomTool5:
                    // Custom tools are navigated by the event handler; when no handler navigates,
                    // the panel opened here is closed again.
                    var navArgs = new CustomToolEventArgs(_toolFrame, tool);
                    OnNavigateToCustomTool(navArgs);
                    if (!navArgs.NavigatedTo)
                    {
                        // navigateNew is true when the column was just opened with the saved
                        // width, so that width is kept rather than saved again.
                        HideToolPanel(navigateNew);
                    }
                    return navArgs.NavigatedTo;
                default:
                    // Unknown tool values close the panel and report failure.
                    HideToolPanel(navigateNew);
                    return false;
            }
            return true;
        }

        private void ToolFrame_Navigated(object sender, Windows.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            // Each navigated page gets the load handler, since a new page instance is created on
            // every navigation.
            if (e.Content is Page p)
            {
                p.Loaded += ToolPage_Loaded;
            }
        }

        // Swaps the go button for a page number box filled with the current page and selected, so
        // typing replaces it.
        private void GoButton_Click(object sender, RoutedEventArgs e)
        {
            int pageCount = _fvp.PageCountInternal;
            if (pageCount <= 1)
            {
                return;
            }
            _pageNumBox.Text = _fvp.PageNumber.ToString();
            // The length limit is the digit count of the page count. Example: 250 pages give log10
            // of 2.39, truncated to 2, plus 1, so 3 digits.
            _pageNumBox.MaxLength = (int)Math.Log10(pageCount) + 1;
            _pageNumPanel.Visibility = Visibility.Visible;
            _goButton.Visibility = Visibility.Collapsed;
            _pageNumBox.Focus(FocusState.Programmatic);
            _pageNumBox.SelectAll();
        }

        // Losing focus commits the typed number, the same as Enter; the visibility check avoids
        // committing again after Enter or Escape already closed the box.
        private void PageNumBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_pageNumPanel.Visibility == Visibility.Visible)
            {
                ParsePageNum(_pageNumBox.Text);
                _pageNumPanel.Visibility = Visibility.Collapsed;
                _goButton.Visibility = Visibility.Visible;
            }
        }

        private void PageNumBox_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Enter)
            {
                ParsePageNum(_pageNumBox.Text);
                _pageNumPanel.Visibility = Visibility.Collapsed;
                _goButton.Visibility = Visibility.Visible;
                e.Handled = true;
            }
            else if (e.Key == VirtualKey.Escape)
            {
                // Escape closes the box without going to any page.
                _pageNumPanel.Visibility = Visibility.Collapsed;
                _goButton.Visibility = Visibility.Visible;
                e.Handled = true;
            }
        }

        private void ParsePageNum(string pageNumStr)
        {
            // Text that is not a whole number is ignored and the page stays as it is.
            if (int.TryParse(pageNumStr.Trim(), out var pageNum))
            {
                // History tracking is on only for this jump, so a typed jump can be undone with
                // backward navigation.
                _fvp.PageHistoryTracking = true;
                _fvp.PageNumber = pageNum;
                _fvp.PageHistoryTracking = false;
            }
        }

        // Reruns the last search after a change of options. Without incremental search, or with
        // nothing searched yet, the search is only reset.
        private async Task RestartSearch()
        {
            var cfvp = _fvp;
            if (cfvp != null)
            {
                var searchedText = cfvp.SearchedText;
                cfvp.ResetSearch();
                if (UseIncrementalSearch && searchedText != null)
                {
                    var foundPos = await cfvp.SearchText(searchedText, MatchWholeWord, MatchCase, false);
                    if (foundPos is null)
                    {
                        // Only bars that have been initialized are switched to the new state.
                        if (_topSearchBar.Initialized)
                        {
                            _topSearchBar.MoveToState(SearchToolBar.SearchState.TextNotFound);
                        }
                        if (_bottomSearchBar.Initialized)
                        {
                            _bottomSearchBar.MoveToState(SearchToolBar.SearchState.TextNotFound);
                        }
                    }
                    else
                    {
                        cfvp.ShowTextPosition(foundPos);
                        if (_topSearchBar.Initialized)
                        {
                            _topSearchBar.MoveToState(SearchToolBar.SearchState.HasOccurrences);
                        }
                        if (_bottomSearchBar.Initialized)
                        {
                            _bottomSearchBar.MoveToState(SearchToolBar.SearchState.HasOccurrences);
                        }
                    }
                    cfvp.CurrentProvider?.FocusContent();
                }
            }
        }

        private void ShowSearchBar()
        {
            // _innerChange skips the call that comes back from setting IsChecked below. A disabled
            // search button blocks showing the bar.
            if (!_innerChange && _searchButton.IsEnabled)
            {
                // When the bar is already visible only the focus is moved; the argument differs
                // between first showing and focusing again.
                if (!_searchBarVisible)
                {
                    _searchBarVisible = true;
                    _innerChange = true;
                    _searchButton.IsChecked = true;
                    _innerChange = false;

                    if (_isTopSearch)
                    {
                        _topSearchBar.Visibility = Visibility.Visible;
                        _topSearchBar.FocusSearchBox(false);
                    }
                    else
                    {
                        _bottomSearchBar.Visibility = Visibility.Visible;
                        _bottomSearchBar.FocusSearchBox(false);
                    }
                }
                else
                {
                    if (_isTopSearch)
                    {
                        _topSearchBar.FocusSearchBox(true);
                    }
                    else
                    {
                        _bottomSearchBar.FocusSearchBox(true);
                    }
                }
            }
        }

        // Hiding resets the search in the visible bar and gives focus back to the document.
        internal void HideSearchBar()
        {
            if(_searchBarVisible)
            {
                _searchBarVisible = false;
                // Unchecking the button raises Unchecked, which calls back here; the flag is
                // already cleared, so that call does nothing.
                _searchButton.IsChecked = false;
                if (_isTopSearch)
                {
                    _topSearchBar.Visibility = Visibility.Collapsed;
                    _topSearchBar.ResetSearch();
                }
                else
                {
                    _bottomSearchBar.Visibility = Visibility.Collapsed;
                    _bottomSearchBar.ResetSearch();
                }
                _fvp.CurrentProvider?.FocusContent();
            }
        }

        private bool _isTopSearch;
        private bool _searchBarVisible;
        private bool _innerChange;

        private void SearchButton_Checked(object sender, RoutedEventArgs e)
        {
            ShowSearchBar();
        }

        private void SearchButton_Unchecked(object sender, RoutedEventArgs e)
        {
            HideSearchBar();
        }

        // Keyboard search actions from the pane are routed to whichever bar is in use.
        private async void ViewerPane_Search(object sender, SearchActionEventArgs e)
        {
            switch (e.Action)
            {
                case FlexViewerSearchAction.ActivateSearch:
                    ShowSearchBar();
                    e.Handled = true;
                    break;
                case FlexViewerSearchAction.CancelSearch:
                    // Cancel is consumed only when it actually closes the bar, so otherwise it
                    // passes on.
                    if (_searchBarVisible)
                    {
                        HideSearchBar();
                        e.Handled = true;
                    }
                    break;
                case FlexViewerSearchAction.SearchNext:
                    if (_searchBarVisible)
                    {
                        // The first flag selects direction: false searches forward, true backward.
                        await (_isTopSearch ? _topSearchBar : _bottomSearchBar).SearchNext(_fvp, false, true).ConfigureAwait(true);
                        e.Handled = true;
                    }
                    else
                    {
                        ShowSearchBar();
                        // When search cannot be shown, for example because the button is disabled,
                        // the action stays unhandled.
                        e.Handled = _searchBarVisible;
                    }
                    break;
                case FlexViewerSearchAction.SearchPrevious:
                    if (_searchBarVisible)
                    {
                        await (_isTopSearch ? _topSearchBar : _bottomSearchBar).SearchNext(_fvp, true, true).ConfigureAwait(true);
                        e.Handled = true;
                    }
                    else
                    {
                        ShowSearchBar();
                        e.Handled = _searchBarVisible;
                    }
                    break;
            }
        }

        // The bar goes on top when the presenter is at least MinTopSearchBarWidth wide (360 by
        // default) and at the bottom otherwise. A visible bar moves to the new place; the bars
        // share the pane and refer to each other.
        private void TopSearchPresenter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            bool isTopSearch = e.NewSize.Width >= MinTopSearchBarWidth;
            if (_isTopSearch != isTopSearch)
            {
                _isTopSearch = isTopSearch;
                if (_searchBarVisible)
                {
                    if (isTopSearch)
                    {
                        _bottomSearchBar.Visibility = Visibility.Collapsed;
                        _topSearchBar.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _topSearchBar.Visibility = Visibility.Collapsed;
                        _bottomSearchBar.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        private const bool def_UseIncrementalSearch = true;
        private const bool def_CollectSearchHistory = true;
        private double _lastToolFrameWidth;
        private void RootSplitView_DisplayModeChanged(DependencyObject sender, DependencyProperty property)
        {
            HamburgerButtonSizeChanged();
        }
        #endregion
    }
}
