#nullable disable
namespace C1.WPF.ListView
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Media;
	using System.Windows.Automation;
	using C1.WPF.Core;

	public partial class C1ListView
	{
        #region ** fields
        [C1.CodeGeneration.C1DependencyProperty]
		private DataTemplate _previewItemTemplate;
		[C1.CodeGeneration.C1DependencyProperty]
		private ZoomMode _zoomMode;
		[C1.CodeGeneration.C1DependencyProperty]
		private Brush _mouseOverBrush;
		[C1.CodeGeneration.C1DependencyProperty]
		private Brush _cursorBorderBrush;
		[C1.CodeGeneration.C1DependencyProperty]
		private object _selectedItem;
		[C1.CodeGeneration.C1DependencyProperty]
		private IEnumerable<object> _selectedItems;
		[C1.CodeGeneration.C1DependencyProperty]
		private bool _showCheckBoxes;
		[C1.CodeGeneration.C1DependencyProperty]
		private bool _showSelectAll;
		[C1.CodeGeneration.C1DependencyProperty]
        private Style _captionStyle;
		[C1.CodeGeneration.C1DependencyProperty]
		private string _selectAllCaption;
		[C1.CodeGeneration.C1DependencyProperty]
		private string _unSelectAllCaption;
        [C1.CodeGeneration.C1DependencyProperty]
		private Brush _selectedBackground;
        #endregion ** fields

		#region ** cosntructor
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ListView"/> class.
        /// </summary>
        public C1ListView()
		{
			this.Theme = ThemeEx.ForContext(this);
			C1.Util.Licensing.LicenseHelper.Validate(typeof(C1ListView), this);
			// InitializeModel runs in the constructor, so Items and the selection manager exist
			// before any template is applied or any property callback can reach them.
			this.InitializeModel();
		}

		#endregion ** cosntructor

		#region ** object model

		#endregion ** object model

		#region ** overrides
		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// OnApplyTemplate can run more than once. Detaching from the previous template parts
			// first stops the old scroll viewer, caption and gesture helpers from firing into this
			// control. FinalizeUI also drops the panel, so the Panel getter builds a fresh one.
			if (this.IsUIInitialized)
			{
				this.FinalizeUI();
			}

			base.OnApplyTemplate();
			// The flag is set before the parts are looked up, so a later template re-application
			// goes through FinalizeUI above.
			this.IsUIInitialized = true;

            // Both parts are optional. A template without them leaves the field null, and every
            // use checks for that.
            this._elementScrollViewer = this.GetTemplateChild("ScrollViewer") as C1ScrollViewer;

            this._elementCaption = this.GetTemplateChild("Caption") as C1CheckBox;

            // Sets the starting caption state without animation. InitializeUI switches the state
            // again, with transitions, once the caption is wired.
            this.ChangeVisualStateShowCaption(false);

            this.InitializeUI();
		}
		#endregion ** overrides

		#region ** IDisposable
		/// <summary>
		/// Gets a value indicating whether this <see cref="C1ListView"/> is disposed.
		/// </summary>
		/// <value>
		///   <c>true</c> if disposed; otherwise, <c>false</c>.
		/// </value>
		public bool IsDisposed { get; private set; }
		/// <summary>
		/// Gets or sets the site.
		/// </summary>
		/// <value>
		/// The site.
		/// </value>
		public ISite Site { get; set; }
		/// <summary>
		/// Occurs when this <see cref="C1ListView"/> is disposed.
		/// </summary>
		public event EventHandler Disposed;

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		public void Dispose()
		{
			// Only UI built by OnApplyTemplate is torn down. Resetting the flag makes a repeated
			// Dispose skip FinalizeUI.
			if (this.IsUIInitialized)
			{
				this.FinalizeUI();
				this.IsUIInitialized = false;
			}

			base.Dispose();

			if (this.Theme != null)
			{
				this.Theme.Dispose();
				this.Theme = null;
			}

			// Raised last, after the theme has been released and set to null.
			this.Disposed?.Invoke(this, new EventArgs());
		}
		#endregion

		#region ** initialize
        private void InitializeModel()
        {
            // Order matters here. Items and the selection manager must exist before SelectedItems
            // is assigned below, because that assignment runs OnSelectedItemsChanged, which clears
            // the selection manager and reads Items.
            this.Items = new ListViewItemsCollection(this);
            this._selectionManager = new C1RangeSelectionManager();
            this._selectionManager.SelectionMode = C1SelectionMode.Single;
            this._selectionManager.SelectionChanging += SelectionManager_SelectionChanging;
            this._selectionManager.SelectionChanged += SelectionManager_SelectionChanged;
            this.Loaded += new RoutedEventHandler(this.C1ListView_Loaded);

            // GetSelectedItems is an iterator, so the property holds a lazy sequence that reflects
            // the selection at the time it is enumerated, not a snapshot. Each call returns a new
            // object, so every assignment counts as a change and reaches OnSelectedItemsChanged.
            this.SelectedItems = this.GetSelectedItems();
        }

        private void InitializeUI()
        {
            // The design surface gets ten placeholder items when none were supplied.
            if (this.IsDesignTime())
            {
                this.LoadDesignTimeData();
            }

            if (this._elementScrollViewer != null)
            {
                // Set binding for ZoomMode property.
                this._elementScrollViewer.SetBinding(C1ScrollViewer.ZoomModeProperty, this,
                    nameof(this.ZoomMode), BindingMode.OneWay);

                // Set binding for MinZoomFactor and MaxZoomFactor property.
                this._elementScrollViewer.SetBinding(C1ScrollViewer.MinZoomFactorProperty, this,
                    nameof(this.MinZoom), BindingMode.OneWay);

                this._elementScrollViewer.SetBinding(C1ScrollViewer.MaxZoomFactorProperty, this,
                    nameof(this.MaxZoom), BindingMode.OneWay);

                this._elementScrollViewer.SetBinding(C1ScrollViewer.HorizontalScrollBarVisibilityProperty, this,
                    nameof(this.HorizontalScrollBarVisibility), BindingMode.OneWay);
                this._elementScrollViewer.SetBinding(C1ScrollViewer.VerticalScrollBarVisibilityProperty, this,
                    nameof(this.VerticalScrollBarVisibility), BindingMode.OneWay);


                // These two bindings run the other way: the scroll viewer's offsets flow into this
                // control. Every scroll therefore reaches OnHorizontalOffsetChanged or
                // OnVerticalOffsetChanged.
                this.SetBinding(HorizontalOffsetProperty, new Binding() { Path = new PropertyPath("HorizontalOffset"), Source = this._elementScrollViewer });
                this.SetBinding(VerticalOffsetProperty, new Binding() { Path = new PropertyPath("VerticalOffset"), Source = this._elementScrollViewer });
                this._elementScrollViewer.ViewChanging += this.OnScrollViewerViewChanging;
                this._elementScrollViewer.ViewChanged += this.OnScrollViewerViewChanged;

                // Reading Panel creates the panel on first use and runs InitializePanel, which
                // attaches the tap and drag helpers.
                this._elementScrollViewer.Content = this.Panel;
            }

            if (this._elementCaption != null)
            {
                this._elementCaption.Click += SelectAll_Click;
                this._elementCaption.IsEnabledChanged += SelectAll_IsEnabledChanged;

                // Caption text and check state are set before the visual state is chosen, now that
                // the caption exists.
                this.UpdateCaptionState();
                this.OnShowSelectAllChanged();
            }
        }

        private void FinalizeUI()
        {
            // Dropping the panel makes the Panel getter build a new one, with new helpers, for the
            // next template.
            this._panel = null;

            if (this._elementScrollViewer != null)
            {
                this._elementScrollViewer.ViewChanging -= OnScrollViewerViewChanging;
                this._elementScrollViewer.ViewChanged -= OnScrollViewerViewChanged;
            }

            if (this._elementCaption != null)
            {
                this._elementCaption.Click -= SelectAll_Click;
                this._elementCaption.IsEnabledChanged -= SelectAll_IsEnabledChanged;
            }

            if (this._tapHelper != null)
            {
                this._tapHelper.Tapped -= OnPanelTapped;
                this._tapHelper.Holding -= OnPanelHolding;
                this._tapHelper.FinalizeHelper();
            }

            if (this._dragHelper != null)
            {
                this._dragHelper.DragStarted -= OnDragStarted;
                this._dragHelper.DragDelta -= OnDragDelta;
                this._dragHelper.DragCompleted -= OnDragCompleted;
                this._dragHelper.FinalizeHelper();
            }
        }
        #endregion ** initialize

		#region ** Dependency Properties
        /// <summary>
        /// Identifies the ItemWidth property.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty;

		/// <summary>
		/// NaN means no width has been set. This initializer must match the default registered in
		/// the static constructor. The same holds for the other initialized fields below.
		/// </summary>
		[C1.CodeGeneration.C1DependencyProperty]
		private double _itemWidth = Double.NaN;

        /// <summary>
        /// Gets or sets width of items.
        /// </summary>
        public double ItemWidth
		{
			get { return (double)GetValue(ItemWidthProperty); }
            set { this.SetValue(ItemWidthProperty, value); }
		}

		private void OnItemWidthChanged()
		{
			// The panel may not exist yet. Refresh still invalidates the scroll viewer.
			this._panel?.UpdateActualItemSize();
			this.Refresh();
		}

        /// <summary>
        /// Identifies the ItemHeight property.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private double _itemHeight = Double.NaN;

        /// <summary>
        /// Gets or sets height of items.
        /// </summary>
        public double ItemHeight
		{
			get { return (double)GetValue(ItemHeightProperty); }
            set { this.SetValue(ItemHeightProperty, value); }
		}

		private void OnItemHeightChanged()
		{
			this._panel?.UpdateActualItemSize();
			this.Refresh();
		}

        /// <summary>
        /// Identifies the PreviewItemTemplate property.
        /// </summary>
        public static readonly DependencyProperty PreviewItemTemplateProperty;

        /// <summary>
        /// Gets or sets <see cref="T:System.Windows.DataTemplate" /> used to display each preview item.
        /// </summary>
        public DataTemplate PreviewItemTemplate
		{
			get { return (DataTemplate)GetValue(PreviewItemTemplateProperty); }
            set { this.SetValue(PreviewItemTemplateProperty, value); }
		}

        /// <summary>
        /// Identifies the Orientation property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private Orientation _orientation = Orientation.Vertical;

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
            set { this.SetValue(OrientationProperty, value); }
		}

		private void OnOrientationChanged()
		{
			this.UpdatePanelOrientation();
			// Cached panel data was computed for the previous orientation, so it is dropped.
			this._panel?.InvalidateCachedData();
			this.Refresh();
		}

        /// <summary>
        /// Identifies the RefreshWhileScrolling property.
        /// </summary>
        public static readonly DependencyProperty RefreshWhileScrollingProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private bool _refreshWhileScrolling = true;

        /// <summary>
        /// Gets or sets a value that indicates whether to recalculate the number of items\ncalled on the ItemsSource while the view is scrolling.
        /// </summary>
        public bool RefreshWhileScrolling
		{
			get { return (bool)GetValue(RefreshWhileScrollingProperty); }
            set { this.SetValue(RefreshWhileScrollingProperty, value); }
		}

        /// <summary>
        /// Identifies the ViewportGap property.
        /// </summary>
        public static readonly DependencyProperty ViewportGapProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private double _viewportGap = 0.5;

        /// <summary>
        /// Gets or sets value of the gap needed to render items when the ViewportChanged event is occured.
        /// </summary>
        public double ViewportGap
		{
			get { return (double)GetValue(ViewportGapProperty); }
            set { this.SetValue(ViewportGapProperty, value); }
		}

        /// <summary>
        /// Identifies the ViewportPreviewGap property.
        /// </summary>
        public static readonly DependencyProperty ViewportPreviewGapProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private double _viewportPreviewGap = 5d;

        /// <summary>
        /// Gets or sets value of the gap needed to render preview items when the ViewportChanged event is occured.
        /// </summary>
        public double ViewportPreviewGap
		{
			get { return (double)GetValue(ViewportPreviewGapProperty); }
            set { this.SetValue(ViewportPreviewGapProperty, value); }
		}

        /// <summary>
        /// Identifies the Zoom property.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private double _zoom = 1d;

        /// <summary>
        /// Gets or sets the current zoom factor of this <see cref="T:C1.WPF.ListView.C1ListView" />.
        /// </summary>
        public double Zoom
		{
			get { return (double)GetValue(ZoomProperty); }
            set { this.SetValue(ZoomProperty, value); }
		}

		private void OnZoomChanged()
		{
			// ZoomMode defaults to Disabled, so by default a Zoom change neither refreshes nor
			// raises ZoomChanged.
			if (this.ZoomMode == Core.ZoomMode.Disabled)
				return;

			if (this.ScrollViewer != null)
			{
				// Offsets are read before UpdateLayout so the view can return to the same scroll
				// position once the panel is laid out for the new zoom. Internal callers can clear
				// _updatePostionOnZoomChanged to skip this.
				if (this._updatePostionOnZoomChanged && this.Panel != null)
				{
					var horizontalOffset = this.ScrollViewer.HorizontalOffset;
					var verticalOffset = this.ScrollViewer.VerticalOffset;

					this.Panel.UpdateLayout();

					this.ScrollViewer.ChangeView(horizontalOffset, verticalOffset, this.Zoom, true);
				}

				this.Refresh();
			}

			if (this.ZoomChanged != null)
				this.ZoomChanged(this, new EventArgs());
		}

        /// <summary>
        /// Identifies the MinZoom property.
        /// </summary>
        public static readonly DependencyProperty MinZoomProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private double _minZoom = 0.3;

        /// <summary>
        /// Gets or sets the minimum zoom factor that the viewport can be zoomed.
        /// </summary>
        public double MinZoom
		{
			get { return (double)GetValue(MinZoomProperty); }
            set { this.SetValue(MinZoomProperty, value); }
		}

		private void OnMinZoomChanged()
		{
			// Only a remeasure is done here. The scroll viewer receives the limit through its
			// one-way binding to MinZoom.
			if (this._panel != null)
				this._panel.InvalidateMeasure();
		}

        /// <summary>
        /// Identifies the MaxZoom property.
        /// </summary>
        public static readonly DependencyProperty MaxZoomProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private double _maxZoom = 3d;

        /// <summary>
        /// Gets or sets the maximum zoom factor that the viewport can be zoomed.
        /// </summary>
        public double MaxZoom
		{
			get { return (double)GetValue(MaxZoomProperty); }
            set { this.SetValue(MaxZoomProperty, value); }
		}

		private void OnMaxZoomChanged()
		{
			if (this._panel != null)
				this._panel.InvalidateMeasure();
		}

        /// <summary>
        /// Identifies the ZoomMode property.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty;

        /// <summary>
        /// Gets or sets how the contents are enlarged to fit the container size.
        /// </summary>
        public ZoomMode ZoomMode
		{
			get { return (ZoomMode)GetValue(ZoomModeProperty); }
            set { this.SetValue(ZoomModeProperty, value); }
		}

        /// <summary>
        /// Identifies the VerticalScrollBarVisibility property.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private ScrollBarVisibility _verticalScrollBarVisibility = ScrollBarVisibility.Auto;

        /// <summary>
        /// Gets or sets the visibility of a vertical scroll bar.
        /// </summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { this.SetValue(VerticalScrollBarVisibilityProperty, value); }
		}

        /// <summary>
        /// Identifies the HorizontalScrollBarVisibility property.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private ScrollBarVisibility _horizontalScrollBarVisibility = ScrollBarVisibility.Auto;

        /// <summary>
        /// Gets or sets the visibility of a horizontal scroll bar.
        /// </summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { this.SetValue(HorizontalScrollBarVisibilityProperty, value); }
		}

        /// <summary>
        /// Identifies the MouseOverBrush property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty;

        /// <summary>
        /// Gets or sets a brush to background of item when points to it.
        /// </summary>
        public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { this.SetValue(MouseOverBrushProperty, value); }
		}

        /// <summary>
        /// Identifies the CursorBorderBrush property.
        /// </summary>
        public static readonly DependencyProperty CursorBorderBrushProperty;

        /// <summary>
        /// Gets or sets a brush to background of focused item.
        /// </summary>
        public Brush CursorBorderBrush
		{
			get { return (Brush)GetValue(CursorBorderBrushProperty); }
            set { this.SetValue(CursorBorderBrushProperty, value); }
		}

        /// <summary>
        /// Identifies the IsSwipeEnabled property.
        /// </summary>
        public static readonly DependencyProperty IsSwipeEnabledProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private bool _isSwipeEnabled = true;

        /// <summary>
        /// Gets or sets whether user can change the selection by swiping item.
        /// </summary>
        public bool IsSwipeEnabled
		{
			get { return (bool)GetValue(IsSwipeEnabledProperty); }
            set { this.SetValue(IsSwipeEnabledProperty, value); }
		}

        /// <summary>
        /// Identifies the SelectionMode property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private C1SelectionMode _selectionMode = C1SelectionMode.Single;

        /// <summary>
        /// Gets or sets the selection mode.
        /// </summary>
        public C1SelectionMode SelectionMode
		{
			get { return (C1SelectionMode)GetValue(SelectionModeProperty); }
            set { this.SetValue(SelectionModeProperty, value); }
		}

		private void OnSelectionModeChanged()
		{
			SelectionManager.SelectionMode = SelectionMode;
			this.UpdateSelectionInteraction();
			this.OnShowSelectAllChanged();
		}

        /// <summary>
        /// Identifies the SelectedItem property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty;

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public object SelectedItem
		{
			get { return (object)GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
		}

		private void OnSelectedItemChanged()
		{
			// A non-null item that matches nothing leaves SelectedIndex as it was. Only null
			// resets the index to -1.
			var lvi = this.GetListViewItemFromModel(this.SelectedItem);
			if (lvi != null)
			{
				this.SelectedIndex = this.Panel.GetItemIndex(lvi);
			}
			else
			{
				if (this.SelectedItem == null)
				{
					this.SelectedIndex = -1;
				}
			}
		}

        /// <summary>
        /// Identifies the SelectedItems property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty;

        /// <summary>
        /// Gets or sets a list of selected items.
        /// </summary>
        public IEnumerable<object> SelectedItems
		{
			get { return (IEnumerable<object>)GetValue(SelectedItemsProperty); }
            set { this.SetValue(SelectedItemsProperty, value); }
		}

		private void OnSelectedItemsChanged()
		{
			// This flag is set while the control writes SelectedItems itself, so returning here
			// keeps that write from feeding back into the selection manager. The one internal null
			// assignment also happens under this flag; a null from outside selects nothing.
			if (_updatingSelectionDP)
				return;

			// _updatingSelectionManager stops SelectionManager_SelectionChanged from syncing after
			// each item. One SyncSelectedItems runs at the end instead.
			_updatingSelectionManager = true;

			this.SelectionManager.ClearSelection();
			
			// Each match toggles IsSelected, so a duplicate would be toggled twice. Distinct
			// prevents that: {a, b, a} handles a and b once each. Values that match no item are
			// skipped.
			foreach (var item in (this.SelectedItems ?? Enumerable.Empty<object>()).Distinct())
			{
				var lvi = this.GetListViewItemFromModel(item);
				if (lvi != null)
				{
					_updatingSelectionManager = true;

					// Assigning SelectedIndex runs OnSelectedIndexChanged, which selects that
					// index through HandleSelectedItem before the lines below.
					this.SelectedIndex = this.Panel.GetItemIndex(lvi);

					lvi.IsSelected = !lvi.IsSelected;
					this.SelectionManager.HandleSelectionChange(this.SelectedIndex, true);

					_updatingSelectionManager = false;
				}
			}

			_updatingSelectionManager = false;
			
			this.SyncSelectedItems();
		}

        /// <summary>
        /// Identifies the ShowCheckBoxes property.
        /// </summary>
        public static readonly DependencyProperty ShowCheckBoxesProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether to show the check boxes of the items.
        /// </summary>
        public bool ShowCheckBoxes
		{
			get { return (bool)GetValue(ShowCheckBoxesProperty); }
            set { this.SetValue(ShowCheckBoxesProperty, value); }
		}

		private void OnShowCheckBoxesChanged()
		{
			this._panel?.InvalidateMeasure();
		}

        /// <summary>
        /// Identifies the ShowSelectAll property.
        /// </summary>
        public static readonly DependencyProperty ShowSelectAllProperty;

        /// <summary>
        /// Gets or sets a value that indicates whether to show the caption.
        /// </summary>
        public bool ShowSelectAll
		{
			get { return (bool)GetValue(ShowSelectAllProperty); }
            set { this.SetValue(ShowSelectAllProperty, value); }
		}

		private void OnShowSelectAllChanged()
		{
            this.ChangeVisualStateShowCaption(true);
		}

        /// <summary>
        /// Identifies the CaptionStyle property.
        /// </summary>
        public static readonly DependencyProperty CaptionStyleProperty;

        /// <summary>
        /// Gets or sets desired style for the control's caption.
        /// </summary>
        public Style CaptionStyle
		{
			get { return (Style)GetValue(CaptionStyleProperty); }
            set { this.SetValue(CaptionStyleProperty, value); }
		}

        /// <summary>
        /// Identifies the SelectAllCaption property.
        /// </summary>
        public static readonly DependencyProperty SelectAllCaptionProperty;

        /// <summary>
        /// Gets or sets the setting's caption.
        /// </summary>
        public string SelectAllCaption
		{
			get { return (string)GetValue(SelectAllCaptionProperty); }
            set { this.SetValue(SelectAllCaptionProperty, value); }
		}

		private void OnSelectAllCaptionChanged()
		{
			this.UpdateCaptionState();
		}

        /// <summary>
        /// Identifies the UnSelectAllCaption property.
        /// </summary>
        public static readonly DependencyProperty UnSelectAllCaptionProperty;

        /// <summary>
        /// Gets or sets the setting's caption.
        /// </summary>
        public string UnSelectAllCaption
		{
			get { return (string)GetValue(UnSelectAllCaptionProperty); }
            set { this.SetValue(UnSelectAllCaptionProperty, value); }
		}

		private void OnUnSelectAllCaptionChanged()
		{
			this.UpdateCaptionState();
		}

        /// <summary>
        /// Identifies the SelectedIndex property.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty;

		[C1.CodeGeneration.C1DependencyProperty]
		private int _selectedIndex = -1;

        /// <summary>
        /// Gets or sets the selected index.
        /// </summary>
        public int SelectedIndex
		{
			get { return (int)GetValue(SelectedIndexProperty); }
            set { this.SetValue(SelectedIndexProperty, value); }
		}

		private void OnSelectedIndexChanged()
		{
			// Returns early when the control itself is writing the index.
			if (this._updatingSelectionDP)
				return;

			// Indexes outside 0..Items.Count-1 are ignored, except -1, which clears SelectedItem.
			// For example, with 3 items, 5 or -2 leave the selection unchanged.
			if (this.SelectedIndex >= 0 && this.SelectedIndex < this.Items.Count)
			{
				this.HandleSelectedItem(this.SelectedIndex, true);
			}
			else
			{
				if (this.SelectedIndex == -1)
					this.SelectedItem = null;
			}
		}

        /// <summary>
        /// Identifies the SelectedBackground property.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty;

        /// <summary>
        /// Gets or sets a brush to background of selected item.
        /// </summary>
        public Brush SelectedBackground
		{
			get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { this.SetValue(SelectedBackgroundProperty, value); }
		}
		#endregion

		#region ** TemplatePart definintions
        private C1ScrollViewer _elementScrollViewer;

        private C1CheckBox _elementCaption;
		#endregion

		#region ** Visual States definition methods
        /// <summary>
        /// ChangeVisualStateShowCaption
        /// </summary>
        protected void ChangeVisualStateShowCaption(bool useTransitions)
		{
			// ShowSelectAll alone does not enable the caption. Single or None selection,
			// CanSelectAll false, or an empty list show it disabled. This must stay in step with
			// the C1VisualState conditions on the class.
			if (this.ShowSelectAll)
			{
				if (this.SelectionMode == C1SelectionMode.Single || !this.CanSelectAll || this.SelectionMode == C1SelectionMode.None || this.Items.Count == 0)
				{
					VisualStateManagerEx.GoToState(this, "ShowDisableCaption", useTransitions);
					return;
				}
			}

			if (this.ShowSelectAll)
			{
				VisualStateManagerEx.GoToState(this, "ShowEnableCaption", useTransitions);
				return;
			}

			VisualStateManagerEx.GoToState(this, "HideCaption", useTransitions);
		}

	#endregion
	}
}
