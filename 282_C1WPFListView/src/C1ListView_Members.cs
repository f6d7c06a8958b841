/*
 * Declares the layout, zoom, scrolling and selection dependency properties of C1ListView, builds
 * its items collection and selection manager, and reacts when those properties change.
 * InitializeModel must run before anything touches Items or SelectionManager. InitializeUI binds
 * the scroll viewer's zoom mode, zoom limits and scroll-bar visibility to this control's
 * properties, binds this control's offsets to the scroll viewer's, hooks the select-all caption
 * and places the panel. FinalizeUI unhooks those handlers and the helpers and drops the panel, so
 * it is rebuilt on next use. The selection callbacks turn SelectedItem, SelectedItems and
 * SelectedIndex changes into manager calls unless the selection code itself is writing them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.CodeGeneration;
using C1.WPF.Core;

namespace C1.WPF.ListView
{
    partial class C1ListView
    {
        #region Fields

        /// <summary>
        /// When true, OnZoomChanged keeps the current scroll offsets while applying a new Zoom.
        /// </summary>
        internal bool _updatePostionOnZoomChanged = true;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// NaN by default; a change makes an existing panel recompute its actual item size and
        /// refreshes layout. ItemHeight below works the same way.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ListViewProperties.ItemWidth", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        double _itemWidth = double.NaN;

        [C1Category("Layout")]
        [C1Description("ListViewProperties.ItemHeight", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        double _itemHeight = double.NaN;

        /// <summary>
        /// A change drops the panel's cached data and refreshes, since item offsets depend on the
        /// scroll axis.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("ListViewProperties.Orientation", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        Orientation _orientation = Orientation.Vertical;

        [C1Category("Behavior")]
        [C1Description("ListViewProperties.RefreshWhileScrolling", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        bool _refreshWhileScrolling = true;

        [C1Category("Layout")]
        [C1Description("ListViewProperties.ViewportGap", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        double _viewportGap = 0.5;

        [C1Category("Layout")]
        [C1Description("ListViewProperties.ViewportPreviewGap", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        double _viewportPreviewGap = 5.0;

        /// <summary>
        /// Gets or sets the zoom of the ListView.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("FlexBoxPanelProperties.Zoom", typeof(C1FlexBoxPanelResources))]
        [C1DependencyProperty]
        double _zoom = 1.0;

        /// <summary>
        /// Gets or sets the minimum zoom allowed in the FlexBoxPanel. Default is 0.3
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ListViewProperties.MinZoom", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        double _minZoom = 0.3;

        /// <summary>
        /// Gets or sets the maximum zoom allowed in the FlexBoxPanel. Default is 3.0
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ListViewProperties.MaxZoom", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        double _maxZoom = 3.0;

        [C1Category("Layout")]
        [C1Description("ScrollableControlProperties.VerticalScrollBarVisibility", typeof(C1ScrollableControlResources))]
        [C1DependencyProperty]
        ScrollBarVisibility _verticalScrollBarVisibility = ScrollBarVisibility.Auto;

        [C1Category("Layout")]
        [C1Description("ScrollableControlProperties.HorizontalScrollBarVisibility", typeof(C1ScrollableControlResources))]
        [C1DependencyProperty]
        ScrollBarVisibility _horizontalScrollBarVisibility = ScrollBarVisibility.Auto;

        /// <summary>
        /// Gets or sets whether enable swipe gesture.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ListViewProperties.IsSwipeEnabled", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        bool _isSwipeEnabled = true;

        /// <summary>
        /// Gets or sets how many items that users can select in ListView
        /// </summary>
        /// <remarks> If you want a ListViewItem to be drag and drop, SelectionMode MUST NOT NONE
        /// When the SelectionMode is Single, It should be noted that the values selected by SelectAll buttons and SelectedValue are not consistent.
        /// When the SelectionMode is MultipleSimple,the selected by SelectAll buttons equals all values of SelectedValue.
        /// item when choose Single.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("ListViewProperties.SelectionMode", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        C1SelectionMode _selectionMode = C1SelectionMode.Single;

        /// <summary>
        /// Gets or sets the selected index in the ListView.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ListViewProperties.SelectedIndex", typeof(C1ListViewResources))]
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        int _selectedIndex = -1;

        #endregion

        #region Model

        /// <summary>
        /// The zoom the panel viewport was last computed with, updated by UpdateViewport from the
        /// scroll viewer's zoom factor; it can differ from the Zoom property.
        /// </summary>
        internal double ZoomScale { get; private set; } = 1.0;

        /// <summary>
        /// The manager starts in Single mode, matching the SelectionMode default, and SelectedItems
        /// starts as a lazy view over the empty selection.
        /// </summary>
        private void InitializeModel()
        {
            Items = new ListViewItemsCollection(this);
            Items.CollectionChanged += ListViewItemsCollection_CollectionChanged;
            _selectionManager = new C1RangeSelectionManager();
            _selectionManager.SelectionMode = C1SelectionMode.Single;
            _selectionManager.SelectionChanging += SelectionManager_SelectionChanging;
            _selectionManager.SelectionChanged += SelectionManager_SelectionChanged;
            Loaded += C1ListView_Loaded;
            SelectedItems = GetSelectedItems();
        }

        private void InitializeUI()
        {
            if (ViewEx.IsDesignTime(this))
            {
                LoadDesignTimeData();
            }
            // Each binding takes its value from this control's property, so setting ZoomMode,
            // MinZoom, MaxZoom or the scroll-bar visibilities reaches the scroll viewer.
            if (_elementScrollViewer != null)
            {
                BindingEx.SetBinding(_elementScrollViewer, C1ScrollViewer.ZoomModeProperty, this, "ZoomMode", BindingMode.Default, null, true);
                BindingEx.SetBinding(_elementScrollViewer, C1ScrollViewer.MinZoomFactorProperty, this, "MinZoom", BindingMode.Default, null, true);
                BindingEx.SetBinding(_elementScrollViewer, C1ScrollViewer.MaxZoomFactorProperty, this, "MaxZoom", BindingMode.Default, null, true);
                BindingEx.SetBinding(_elementScrollViewer, C1ScrollViewer.HorizontalScrollBarVisibilityProperty, this, "HorizontalScrollBarVisibility", BindingMode.Default, null, true);
                BindingEx.SetBinding(_elementScrollViewer, C1ScrollViewer.VerticalScrollBarVisibilityProperty, this, "VerticalScrollBarVisibility", BindingMode.Default, null, true);
                SetBinding(HorizontalOffsetProperty, new Binding { Path = new PropertyPath("HorizontalOffset"), Source = _elementScrollViewer });
                SetBinding(VerticalOffsetProperty, new Binding { Path = new PropertyPath("VerticalOffset"), Source = _elementScrollViewer });
                _elementScrollViewer.ViewChanging += OnScrollViewerViewChanging;
                _elementScrollViewer.ViewChanged += OnScrollViewerViewChanged;
                // Reading Panel here creates the panel if needed, which also runs InitializePanel.
                _elementScrollViewer.Content = Panel;
            }
            if (_elementCaption != null)
            {
                _elementCaption.Click += SelectAll_Click;
                _elementCaption.IsEnabledChanged += SelectAll_IsEnabledChanged;
                UpdateCaptionState();
                OnShowSelectAllChanged();
            }
        }

        private void FinalizeUI()
        {
            // Nulling the panel means the next Panel access builds a new one with fresh tap and
            // drag helpers.
            _panel = null;
            if (_elementScrollViewer != null)
            {
                _elementScrollViewer.ViewChanging -= OnScrollViewerViewChanging;
                _elementScrollViewer.ViewChanged -= OnScrollViewerViewChanged;
            }
            if (_elementCaption != null)
            {
                _elementCaption.Click -= SelectAll_Click;
                _elementCaption.IsEnabledChanged -= SelectAll_IsEnabledChanged;
            }
            if (_tapHelper != null)
            {
                _tapHelper.Tapped -= OnPanelTapped;
                _tapHelper.Holding -= OnPanelHolding;
                _tapHelper.FinalizeHelper();
            }
            if (_dragHelper != null)
            {
                _dragHelper.DragStarted -= OnDragStarted;
                _dragHelper.DragDelta -= OnDragDelta;
                _dragHelper.DragCompleted -= OnDragCompleted;
                _dragHelper.FinalizeHelper();
            }
        }

        #endregion

        #region Property Changed Handlers

        private void OnItemWidthChanged()
        {
            _panel?.UpdateActualItemSize();
            Refresh();
        }

        private void OnItemHeightChanged()
        {
            _panel?.UpdateActualItemSize();
            Refresh();
        }

        private void OnOrientationChanged()
        {
            UpdatePanelOrientation();
            _panel?.InvalidateCachedData();
            Refresh();
        }

        /// <summary>
        /// Ignored when ZoomMode is Disabled. Otherwise the offsets are captured before a layout
        /// pass and handed back with the new Zoom, so the scroll position survives the zoom.
        /// ZoomChanged is raised whether or not a scroll viewer exists.
        /// </summary>
        private void OnZoomChanged()
        {
            if (ZoomMode == ZoomMode.Disabled)
                return;

            if (ScrollViewer != null)
            {
                if (_updatePostionOnZoomChanged && Panel != null)
                {
                    var horizontalOffset = ScrollViewer.HorizontalOffset;
                    var verticalOffset = ScrollViewer.VerticalOffset;
                    Panel.UpdateLayout();
                    ScrollViewer.ChangeView(horizontalOffset, verticalOffset, Zoom, true);
                }
                Refresh();
            }
            if (ZoomChanged != null)
                ZoomChanged.Invoke(this, new EventArgs());
        }

        private void OnMinZoomChanged()
        {
            if (_panel != null)
                _panel.InvalidateMeasure();
        }

        private void OnMaxZoomChanged()
        {
            if (_panel != null)
                _panel.InvalidateMeasure();
        }

        /// <summary>
        /// The manager's mode must be updated first, because UpdateSelectionInteraction then trims
        /// the existing selection under the new mode.
        /// </summary>
        private void OnSelectionModeChanged()
        {
            SelectionManager.SelectionMode = SelectionMode;
            UpdateSelectionInteraction();
            OnShowSelectAllChanged();
        }

        /// <summary>
        /// Resolves SelectedItem to its ListViewItem and takes SelectedIndex from the panel, and
        /// OnSelectedIndexChanged then selects that index. A value not found in Items leaves
        /// SelectedIndex unchanged unless the value is null, which sets it to -1.
        /// </summary>
        private void OnSelectedItemChanged()
        {
            var listViewItem = GetListViewItemFromModel(SelectedItem);
            if (listViewItem != null)
            {
                SelectedIndex = Panel.GetItemIndex(listViewItem);
                return;
            }
            if (SelectedItem == null)
                SelectedIndex = -1;
        }

        /// <summary>
        /// Rebuilds the manager from an assigned SelectedItems. It clears the manager, then for
        /// each distinct model that maps to an item it sets SelectedIndex, flips the item's
        /// IsSelected and adds the index. Unmatched models are skipped, and the properties are
        /// synced once at the end.
        /// </summary>
        private void OnSelectedItemsChanged()
        {
            if (AreSelectionEventsSuspended)
                return;

            _updatingSelectionManager = true;
            SelectionManager.ClearSelection();
            foreach (var model in (SelectedItems ?? Enumerable.Empty<object>()).Distinct())
            {
                var listViewItem = GetListViewItemFromModel(model);
                if (listViewItem != null)
                {
                    _updatingSelectionManager = true;
                    SelectedIndex = Panel.GetItemIndex(listViewItem);
                    listViewItem.IsSelected = !listViewItem.IsSelected;
                    SelectionManager.HandleSelectionChange(SelectedIndex, true, false, false);
                    _updatingSelectionManager = false;
                }
            }
            _updatingSelectionManager = false;
            SyncSelectedItems();
        }

        private void OnShowCheckBoxesChanged()
        {
            _panel?.InvalidateMeasure();
        }

        private void OnShowSelectAllChanged()
        {
            ChangeVisualStateShowCaption(true);
        }

        private void OnSelectAllCaptionChanged()
        {
            UpdateCaptionState();
        }

        private void OnUnSelectAllCaptionChanged()
        {
            UpdateCaptionState();
        }

        /// <summary>
        /// A valid index is selected. Going to -1 in Single mode deselects the old index with
        /// events suspended. For example, with 10 items, 4 to -1 in Single mode deselects 4, while
        /// 4 to 99 changes nothing.
        /// </summary>
        private void OnSelectedIndexChanged(int oldValue, int newValue)
        {
            if (AreSelectionEventsSuspended)
                return;

            if (SelectedIndex >= 0 && SelectedIndex < Items.Count)
            {
                HandleSelectedItem(SelectedIndex, true);
                return;
            }
            if (SelectedIndex == -1 && SelectionMode == C1SelectionMode.Single && oldValue > -1)
            {
                HandleSelectedItem(oldValue, false, true, suspendEvents: true);
            }
        }

        #endregion
    }
}
