/*
 * A list view that keeps its selection as item indices in a C1RangeSelectionManager. It mirrors
 * that selection into each ListViewItem's IsSelected, into the panel's visuals and into the
 * SelectedItem, SelectedIndex and SelectedItems dependency properties. Two flags,
 * _updatingSelectionDP and _updatingSelectionManager, break the feedback loops between these
 * copies. Scrolling and zoom reach the panel through UpdateViewport, which turns scroll viewer
 * coordinates into an unzoomed viewport rectangle. The panel is created lazily by the Panel
 * getter, which also wires the tap and touch-drag helpers. Tapping toggles selection, and a touch
 * swipe across the scrolling axis flips an item's selection. Any change to the data collection
 * rebuilds Items and adjusts the stored indices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using C1.DataCollection;
using C1.WPF.Core;
using C1.WPF.DataCollection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.ListView
{
	/// <summary>
	/// Represents a control that shows items in rows and columns.
	/// </summary>
	[C1.CodeGeneration.C1Control]
	[C1.CodeGeneration.C1TemplatePart(Name = "ScrollViewer", Type = typeof(C1ScrollViewer))]
	[C1.CodeGeneration.C1TemplatePart(Name = "Caption", Type = typeof(C1CheckBox))]
	[C1.CodeGeneration.C1VisualState(Name = "ShowDisableCaption", GroupName = "ShowCaption", Condition = "ShowSelectAll && (SelectionMode == C1SelectionMode.Single || !CanSelectAll || SelectionMode == C1SelectionMode.None || Items.Count == 0)")]
	[C1.CodeGeneration.C1VisualState(Name = "ShowEnableCaption", GroupName = "ShowCaption", Condition = "ShowSelectAll")]
	[C1.CodeGeneration.C1VisualState(Name = "HideCaption", GroupName = "ShowCaption")]
	[StyleTypedProperty(Property = "CaptionStyle", StyleTargetType = typeof(C1CheckBox))]
	[TemplatePart(Name = "ScrollViewer", Type = typeof(C1ScrollViewer))]
	[TemplatePart(Name = "Caption", Type = typeof(C1CheckBox))]
	[TemplateVisualState(Name = "ShowDisableCaption", GroupName = "ShowCaptionStates")]
	[TemplateVisualState(Name = "ShowEnableCaption", GroupName = "ShowCaptionStates")]
	[TemplateVisualState(Name = "HideCaption", GroupName = "ShowCaptionStates")]
	public partial class C1ListView : C1ItemsControl, INotifyPropertyChanged, IComponent, IDisposable
	{
		#region Fields

		internal const double GESTURE_THRESHOLD = 10; //minimum cumulative translation for gesture gevent arguments
		/// <summary>
		/// Cross-axis drag distance, in CumulativeTranslation units, at or beyond which OnDragDelta
		/// flips the dragged item's selection. Below it the item only shows a hint.
		/// </summary>
		internal const double HINTING_THRESHOLD = 20;

		/// <summary>
		/// When true, OnZoomChanged re-applies the current scroll offsets after a layout pass at
		/// the new zoom.
		/// </summary>
		internal bool _updatePostionOnZoomChanged = true;

		/// <summary>
		/// Set true by ViewChanging and false again by ViewChanged. IsScrolling exposes it.
		/// </summary>
		private bool _isScrolling = false;
		private bool _isZooming = false;

		/// <summary>
		/// Created on first use of the Panel getter and set to null by FinalizeUI, so the next
		/// access re-creates it and re-wires the helpers. Members that must not force creation use
		/// _panel with a null check.
		/// </summary>
		private ListViewPanel _panel;
		/// <summary>
		/// Holds selected positions in Items, not the items themselves. It is the source from which
		/// SelectedItems, SelectedItem and the caption state are derived.
		/// </summary>
		private C1RangeSelectionManager _selectionManager;

		/// <summary>
		/// Set while the control writes SelectedItems, SelectedItem or SelectedIndex itself, so
		/// that OnSelectedItemsChanged and OnSelectedIndexChanged return without pushing the value
		/// back into the manager.
		/// </summary>
		private bool _updatingSelectionDP = false;
		/// <summary>
		/// Set around bulk changes to the manager so SelectionManager_SelectionChanged skips
		/// SyncSelectedItems for each change. The caller then syncs once afterwards.
		/// </summary>
		private bool _updatingSelectionManager = false;

		/// <summary>
		/// Direction and target of the current touch drag, captured in OnDragStarted and read by
		/// OnDragDelta.
		/// </summary>
		private C1DragDirection _dragDirection;

		private ListViewItemView _draggedItem;
		private int _draggedItemIndex;
		/// <summary>
		/// Selection state of the dragged item when the drag began. Each delta compares against
		/// this value, not the live state, so dragging back under the threshold restores the
		/// original selection.
		/// </summary>
		private bool _draggedItemIsSelected;

		private C1DragHelper _dragHelper;
		private C1TapHelper _tapHelper;

		/// <summary>
		/// Read by ChangeVisualStateShowCaption. False shows the caption disabled even when
		/// ShowSelectAll is true.
		/// </summary>
		private bool _canSelectAll = true;
		#endregion

		#region ** Properties

		/// <summary>
		/// Does nothing until the panel exists.
		/// </summary>
		internal void InvalidateMaxWidth()
		{
			if (this._panel != null)
				this._panel.InvalidateMaxContentWidth();
		}

		/// <summary>
		/// Forwards the manager's event unchanged through the overridable OnSelectionChanging.
		/// </summary>
		private void SelectionManager_SelectionChanging(object sender, SelectionChangedEventArgs<int> e)
		{
			this.OnSelectionChanging(this, e);
		}

		/// <summary>
		/// Pushes items whose IsSelected is already true, such as items declared directly, into the
		/// manager. An index already in the manager is skipped so it is not handled a second time.
		/// IndexOf scans Items once for each selected item.
		/// </summary>
		private void InitializeSelection()
		{
			foreach (var item in this.Items.Where(x => x.IsSelected))
			{
				var index = this.Items.IndexOf(item);
				if (!this.SelectionManager.SelectedItems.Contains(index))
				{
					this.HandleSelectedItem(index, item.IsSelected);
				}
			}
		}
		#endregion

		#region ** Loaded
		private void C1ListView_Loaded(object sender, RoutedEventArgs e)
		{
			// Re-applies the current offsets together with the Zoom property, so a Zoom set before
			// loading takes effect.
			this._elementScrollViewer?.ChangeView(this.ScrollViewer.HorizontalOffset, this.ScrollViewer.VerticalOffset, this.Zoom, true);

			// Items built from ItemsSource get their selection through OnItemsSourceChanged and
			// ReLoad, so only directly added items are initialized here.
			if (this.ItemsSource != null)
				return;
			
			if (this.Items == null || this.Items.Count == 0)
				return;
			
			this.InitializeSelection();

			this.Panel.InvalidateMeasure();
		}
		#endregion

		#region ** Initial Panel
		/// <summary>
		/// Called once from the Panel getter when the panel is created. The viewport is set first.
		/// Tap handling is attached even at design time, but orientation and touch dragging are
		/// attached only at run time.
		/// </summary>
		protected virtual void InitializePanel()
		{
			this.UpdateViewport();

			this._tapHelper = new C1TapHelper(this.Panel, false, true, true);
			this._tapHelper.Tapped += this.OnPanelTapped;
			this._tapHelper.Holding += this.OnPanelHolding;

			if (this.IsDesignTime())
				return;

			this.UpdatePanelOrientation();

			// The drag helper reports a drag only after GESTURE_THRESHOLD of movement, so short
			// touches stay taps.
			this._dragHelper = new C1DragHelper(this.Panel, C1DragHelperMode.All, GESTURE_THRESHOLD, true, true, true, false, false);
			this._dragHelper.DragStarted += this.OnDragStarted;
			this._dragHelper.DragDelta += this.OnDragDelta;
			this._dragHelper.DragCompleted += this.OnDragCompleted;
		}
		#endregion

		#region ** Events

		/// <summary>
		/// Occurs when part of SelectedItems change,before ItemsSource item
		/// corresponding to the focused item updates IsSelected to true or false.
		/// </summary>
		public event EventHandler<SelectionChangedEventArgs<int>> SelectionChanging;

		/// <summary>
		/// Occurs when SelectedItems is changed.
		/// </summary>
		public event EventHandler<SelectionChangedEventArgs<int>> SelectionChanged;

		internal C1RangeSelectionManager SelectionManager
		{
			get { return _selectionManager; }
		}

		/// <summary>
		/// Lazily creates the panel. _panel is assigned before InitializePanel runs, so
		/// InitializePanel's own reads of Panel return that instance instead of recursing.
		/// </summary>
		private ListViewPanel Panel
		{
			get
			{
				if (this._panel == null)
				{
					this._panel = this.GetPanel();
                    _panel.HorizontalAlignment = HorizontalAlignment.Stretch;
                    this.InitializePanel();
				}

				return this._panel;
			}

			set { this._panel = value; }
		}

		/// <summary>
		/// Factory for the panel. A derived control can override it to supply a ListViewPanel
		/// subclass.
		/// </summary>
		protected virtual ListViewPanel GetPanel()
		{
			return new ListViewPanel(this);
		}

		#region VerticalOffsetChanged

		/// <summary>
		/// Bound in InitializeUI to the scroll viewer's VerticalOffset. It is internal and is used
		/// only to be notified of scrolling.
		/// </summary>
		internal static readonly DependencyProperty VerticalOffsetProperty;

		/// <summary>
		/// Occurs after this VerticalOffset changes.
		/// </summary>
		public event EventHandler VerticalOffsetChanged;
		#endregion VerticalOffsetChanged

		#region HorizontalOffsetChanged

		internal static readonly DependencyProperty HorizontalOffsetProperty;

		/// <summary>
		/// Occurs after this HorizontalOffset change.
		/// </summary>
		public event EventHandler HorizontalOffsetChanged;
		#endregion HorizontalOffsetChanged

		/// <summary>
		/// Occurs when ZoomFactor change.
		/// </summary>
		public event EventHandler ZoomChanged;

		/// <summary>
		/// Occurs when the ListViewItemView is loaded.
		/// </summary>
		public event EventHandler ItemContainerLoaded;

		/// <summary>
		/// Occurs when the ListViewItemView is unloading.
		/// </summary>
		public event EventHandler ItemContainerUnloading;

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Occurs before an item is tapped.
		/// </summary>
		public event EventHandler<C1TappedEventArgs> ItemTapping;

		/// <summary>
		/// Occurs when an item is tapped.
		/// </summary>
		public event EventHandler<C1TappedEventArgs> ItemTapped;

		/// <summary>
		/// Occurs when an item is held.
		/// </summary>
		public event EventHandler<C1TappedEventArgs> ItemHolding;

		#endregion

		#region ** Public Properties

		public bool IsScrolling
		{
			get { return _isScrolling; }
		}

		protected internal C1ScrollViewer ScrollViewer
		{
			get { return this._elementScrollViewer; }
		}

		/// <summary>
		/// Example: a MinZoom of NaN, infinity or 0 yields double.Epsilon, while 0.3 is returned as
		/// is. ActualMaxZoom below falls back to positive infinity instead.
		/// </summary>
		public double ActualMinZoom
		{
			get { return (!double.IsNaN(MinZoom) && !double.IsInfinity(MinZoom) && MinZoom >= double.Epsilon) ? MinZoom : double.Epsilon; }
		}

		public double ActualMaxZoom
		{
			get { return (!double.IsNaN(MaxZoom) && !double.IsInfinity(MaxZoom) && MaxZoom >= double.Epsilon) ? MaxZoom : double.PositiveInfinity; }
		}

		public bool IsZooming
		{
			get { return this._isZooming; }

			private set
			{
				this._isZooming = value;
				OnPropertyChanged("IsZooming");
			}
		}

		/// <summary>
		/// The zoom factor last passed to UpdateViewport, kept apart from the Zoom property. While
		/// the user zooms it follows the scroll viewer's NextView.ZoomFactor.
		/// </summary>
		internal double ZoomScale { get; private set; } = 1d;
		#endregion

		public static readonly DependencyProperty ItemsSourceProperty;

		public IEnumerable ItemsSource
		{
			get => (IEnumerable)GetValue(ItemsSourceProperty);
			set => SetValue(ItemsSourceProperty, value);
		}

		public ListViewItemsCollection Items { get; private set; }

		public IDataCollection<object> DataCollection { get; internal set; }

		private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			// Reading SelectedIndex and writing FocusIndex both go through the Panel getter, so
			// this creates the panel if it is missing.
			this.FocusIndex = this.SelectedIndex;

			// Unsubscribes from the previous collection first, so its later changes no longer
			// rebuild Items.
			if (this.DataCollection != null)
				this.DataCollection.CollectionChanged -= this.DataCollection_CollectionChanged;

			if (newValue != null)
			{
				// Three cases. A C1CollectionView contributes its inner DataCollection. A source
				// that is already an IDataCollection<object> is used as is. Any other enumerable
				// is wrapped in a new C1DataCollection<object>.
				var dc = newValue as C1CollectionView;
				if (dc != null)
				{
					this.DataCollection = dc.DataCollection;
				}
				else
				{
					var ic = newValue as IDataCollection<object>;
					if (ic == null)
						ic = new C1DataCollection<object>(newValue);

					this.DataCollection = ic;
				}

				if (this.DataCollection != null)
					this.DataCollection.CollectionChanged += this.DataCollection_CollectionChanged;

				this.Items.BuildItems(this.DataCollection);
			}
			else
			{
				this.Items.Clear();
			}
			
			// A new source invalidates every stored index, so the selection is dropped and focus
			// reset before the panel rebuilds its cached data.
			this.SelectionManager.ClearSelection();

			this.FocusIndex = -1;
			this.Panel.InvalidateCachedData();
			this.Panel.InvalidateMeasure();

			this.OnShowSelectAllChanged();
		}

		/// <summary>
		/// Every change, whatever its kind, rebuilds Items from the whole collection before the
		/// selection is adjusted. A filter expression whose "Value" property holds a non-empty
		/// string counts as active filtering, and is passed on as the reset flag.
		/// </summary>
		private void DataCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			this.Items.BuildItems(this.DataCollection);
			ReLoad();

			var filter = this.DataCollection.GetFilterExpression();
			var isFiltering = filter != null && !string.IsNullOrEmpty(filter.GetPropertyValue<string>("Value"));
			UpdateSelection(e, isFiltering);

			this.OnShowSelectAllChanged();
		}

		/// <summary>
		/// The manager stores positions, so it is told where an insert or removal started. Replace
		/// and Move leave stored indices as they are.
		/// </summary>
		private void UpdateSelection(System.Collections.Specialized.NotifyCollectionChangedEventArgs e, bool reset = false)
		{
			switch (e.Action)
			{
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
					_selectionManager.Shift(e.NewStartingIndex);
					break;

				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
					_selectionManager.Shrink(e.OldStartingIndex);
					break;

				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
					if (reset)
					{
						// DataCollection has been just updated (filter or sort)
						_selectionManager.ClearSelection();

						this.SelectedIndex = -1;
						this.SelectedItem = null;

						this.FocusIndex = -1;

						// SelectedItems is set to null under the flag so OnSelectedItemsChanged
						// does not rebuild the selection from it.
						this._updatingSelectionDP = true;
						this.SelectedItems = null;
						this._updatingSelectionDP = false;
					}
					else
					{
						// DataCollection has been newly assigned
						var selectedItem = this.SelectedItem;
						// For a newly assigned collection the previously selected object is looked
						// up again, and its current index becomes both the selection and the
						// focus.
						var panel = Panel;
                        var selectedIndex = panel.GetItemIndex(selectedItem);

                        this.SelectedIndex = selectedIndex;
						this.FocusIndex = this.SelectedIndex;
					}
					break;

				case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
				case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
				default:
					break;
			}
		}

		/// <summary>
		/// Re-reads IsSelected from the rebuilt items, drops cached layout data if a panel exists,
		/// and then re-measures.
		/// </summary>
		internal void ReLoad()
		{
			this.InitializeSelection();

			// only refresh cache data if Panel has been initialized.
			this._panel?.InvalidateCachedData();

			this.Refresh();
		}

		internal void OnItemsCleared()
		{
			this.FocusIndex = -1;

			// When Items is empty the subtraction gives -1 and the method returns without touching
			// the selection.
			var count = this.Items.Count - 1;
			if (count < 0)
				return;

			this.SelectionManager.SelectedItems.RemoveRange(0, count);
			this.SyncSelectedItems();
		}

		public int GetIndexAt(Point screenPoint)
		{
			return -1;
		}

		private Point GetAbsolutePoint(Point screenPoint)
		{
			return new Point(this.ScrollViewer.HorizontalOffset + screenPoint.X, this.ScrollViewer.VerticalOffset + screenPoint.Y);
		}

		#region ** Public Methods

		/// <summary>
		/// The null arguments keep the horizontal offset and the zoom as they are. Before the
		/// template supplies a scroll viewer the call does nothing.
		/// </summary>
		public void ScrollToVerticalOffset(double offset)
		{
			if (this._elementScrollViewer != null)
			{
				this._elementScrollViewer.ChangeView(null, offset, null, true);
				this.RaiseVerticalOffsetChanged();
			}
		}

		public void ScrollToHorizontalOffset(double offset)
		{
			if (this._elementScrollViewer != null)
			{
				this._elementScrollViewer.ChangeView(offset, null, null, true);
				this.RaiseHorizontalOffsetChanged();
			}
		}

		#endregion ** Public Methods

		#region ** Private Methods

		private void UpdatePanelOrientation()
		{
		}

		/// <summary>
		/// While the view moves, only the panel's viewport rectangle is updated (refresh is false).
		/// The re-measure waits for ViewChanged.
		/// </summary>
		private void OnScrollViewerViewChanging(object sender, C1ScrollViewerViewChangingEventArgs e)
		{
			this._isScrolling = true;

			this.UpdateViewport(e.NextView.HorizontalOffset, e.NextView.VerticalOffset, e.NextView.ZoomFactor, false);
		}

		private void OnScrollViewerViewChanged(object sender, C1ScrollViewerViewChangedEventArgs e)
		{
			this._isScrolling = false;

			if (this._panel != null)
				this._panel.InvalidateMeasure();
		}

		/// <summary>
		/// Reports 0 before the template supplies a scroll viewer.
		/// </summary>
		internal double ViewportWidth
		{
			get
			{
				return this.ScrollViewer?.ViewportWidth ?? 0;
			}
		}

		internal double ViewportHeight
		{
			get
			{
				return this.ScrollViewer?.ViewportHeight ?? 0;
			}
		}

		/// <summary>
		/// Only the offset along the scrolling axis recomputes the viewport. The cross-axis offset
		/// only raises its event.
		/// </summary>
		private void OnVerticalOffsetChanged()
		{
			if (this.Orientation == Orientation.Vertical)
				this.UpdateViewport();
			
			this.RaiseVerticalOffsetChanged();
		}

		private void OnHorizontalOffsetChanged()
		{
			if (this.Orientation == Orientation.Horizontal)
				this.UpdateViewport();
			
			this.RaiseHorizontalOffsetChanged();
		}

		/// <summary>
		/// Passes the stored ZoomScale, so this overload never counts as a zoom change and never
		/// raises ZoomChanged.
		/// </summary>
		private void UpdateViewport()
		{
			this.UpdateViewport(this.ScrollViewer == null ? 0 : this.ScrollViewer.HorizontalOffset, this.ScrollViewer == null ? 0 : this.ScrollViewer.VerticalOffset, this.ZoomScale);
		}

		/// <summary>
		/// Scroll viewer values are scaled by the zoom, and the panel works unzoomed, so every
		/// value is divided by zoomScale. Example: a 400x300 viewport at zoom 2 with offsets (100,
		/// 600) gives Rect(50, 300, 200, 150). ZoomChanged fires only when zoomScale differs from
		/// the stored ZoomScale.
		/// </summary>
		private void UpdateViewport(double horizontalOffset, double verticalOffset, double zoomScale, bool refresh = true)
		{
			var zoomChanged = this.ZoomScale != zoomScale;
			this.ZoomScale = zoomScale;

			if (this.ScrollViewer != null)
			{
				//calculate viewport
				var extentWidth = this.ViewportWidth / zoomScale;
				extentWidth = Math.Max(0, extentWidth);

				var extenHeight = this.ViewportHeight / zoomScale;
				extenHeight = Math.Max(0, extenHeight);

				var viewportTop = verticalOffset / zoomScale;
				var viewportLeft = horizontalOffset / zoomScale;

				if (this._panel != null)
					this._panel.Viewport = new Rect(viewportLeft, viewportTop, extentWidth, extenHeight);
			}

			if (refresh)
				this.Refresh();

			if (zoomChanged && this.ZoomChanged != null)
				this.ZoomChanged(this, new EventArgs());
		}

		internal void RaiseVerticalOffsetChanged()
		{
			if (this.VerticalOffsetChanged != null)
				this.VerticalOffsetChanged(this, new EventArgs());
		}

		internal void RaiseHorizontalOffsetChanged()
		{
			if (this.HorizontalOffsetChanged != null)
				this.HorizontalOffsetChanged(this, new EventArgs());
		}

		/// <summary>
		/// Re-measures the scroll viewer and the panel without creating either, then re-evaluates
		/// the caption's visual state.
		/// </summary>
		internal void Refresh()
		{
			this.ScrollViewer?.InvalidateMeasure();

			this._panel?.InvalidateMeasure();
			this.OnShowSelectAllChanged();
		}

		/// <summary>
		/// Called with a changed ListViewItem. An IsSelected change goes through the selection
		/// manager and the panel visuals. Any other property only rebinds that item's container.
		/// </summary>
		internal void Refresh(object item, string propertyName)
		{
			var listBoxItem = item as ListViewItem;
			if (propertyName == "IsSelected")
			{
				var index = this.Items.IndexOf(listBoxItem);
				this.HandleSelectedItem(index, listBoxItem.IsSelected);
				this.Panel.UpdateIsSelected(index, listBoxItem.IsSelected);

				return;
			}

			Panel.RebindItem(listBoxItem);
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			// With IsTabStop false the Tab key is marked handled here and goes no further. Other
			// keys navigate first, without selecting, and reach the base class only if navigation
			// left them unhandled.
			if (e.Key == Key.Tab)
			{
				if (!this.IsTabStop)
				{
					e.Handled = true;
				}
				else
				{
					base.OnPreviewKeyDown(e);
				}

				return;
			}

			this.NavigateItem(e, false);

			if (!e.Handled)
			{
				base.OnPreviewKeyDown(e);
			}
		}

		protected override void OnPreviewKeyUp(KeyEventArgs e)
		{
			// While the select-all caption has focus, key-up goes straight to the base class, so
			// the panel does not act on it.
			if (this._elementCaption != null && this._elementCaption.IsFocused)
			{
				base.OnPreviewKeyUp(e);
				return;
			}

			this.IsKeyboard = true;
			this.HandlePreviewKeyUp(e);

			if (!e.Handled)
			{
				base.OnPreviewKeyUp(e);
			}
		}

		internal void HandlePreviewKeyUp(KeyEventArgs e)
		{
			this._panel?.HandlePreviewKeyUp(e);
		}

		internal void HandlePreviewKeyDown(KeyEventArgs e)
		{
			this._panel?.HandlePreviewKeyDown(e);
		}

		/// <summary>
		/// Uses _panel directly, so the panel must already exist. NavigateItem below has the same
		/// requirement.
		/// </summary>
		internal double GetItemSizeByIndex(int index)
		{
			return this._panel.GetItemSizeByIndex(index);
		}

		internal void NavigateItem(KeyEventArgs e, bool isPerformSelect = true)
		{
			this.IsKeyboard = true;
			this._panel.NavigateItem(e, isPerformSelect);
		}

		internal Rect PanelViewport
		{
			get { return this.Panel.Viewport; }
		}

		private void OnPanelTapped(object sender, C1TappedEventArgs e)
		{
			// Acts only when e.IsDown is true. The control takes focus after any such tap, even
			// one that hits no item.
			if (this._panel == null || !e.IsDown)
				return;

			var p = e.GetPosition(null);
			
			// The tap position is taken relative to the root, and the first ListViewItemView found
			// by the hit test is treated as the tapped item.
			var item = this.HitTest(p).OfType<ListViewItemView>().FirstOrDefault();
			if (item != null)
			{
				this.OnItemTapped(item, e);
			}

			this.Focus();
		}

		protected virtual void OnItemTapped(ListViewItemView item, C1TappedEventArgs e)
		{
			// An ItemTapping handler can set Handled to stop the selection change and ItemTapped.
			if (this.ItemTapping != null)
				this.ItemTapping(item, e);

			if (e.Handled)
				return;
			
			this.IsKeyboard = false;

			this.FocusIndex = item.Index;
			// Toggles the tapped item. The Ctrl and Shift flags let the manager add to or extend
			// the selection.
			this.HandleSelectedItem(item.Index, !item.IsSelected, e.IsCtrlPressed, e.IsShiftPressed);

			if (this.ItemTapped != null)
				this.ItemTapped(item, e);

			// Right taps are left unhandled, so they continue to route.
			if (!e.IsRightTapped)
				e.Handled = true;
		}

		/// <summary>
		/// A hold raises ItemHolding for the item under the pointer but changes neither focus nor
		/// selection.
		/// </summary>
		private void OnPanelHolding(object sender, C1TappedEventArgs e)
		{
			if (this._panel != null)
			{
				var p = e.GetPosition(null);

				var item = this.HitTest(p).OfType<ListViewItemView>().FirstOrDefault();
				if (item != null)
				{
					this.OnItemHolding(item, e);
				}
			}
		}

		protected virtual void OnItemHolding(object sender, C1TappedEventArgs e)
		{
			if (this.ItemHolding != null)
				this.ItemHolding(sender, e);
		}

		/// <summary>
		/// Bring the specified area into view.
		/// </summary>
		/// <param name="area"></param>
		/// <param name="changeZoomIfNecessary">True to zoom to fit the viewport; otherwise, false.</param>
		public void BringIntoView(Rect area, bool changeZoomIfNecessary = true, Action completed = null)
		{
			if (this._panel == null || this.ScrollViewer == null || this.Items.Count == 0)
				return;

			var viewport = this.Panel.Viewport;
			var zoom = this.ZoomScale;
			if (changeZoomIfNecessary)
			{
				// Zoom only decreases, and only enough to fit the area across the viewport.
				// Example: vertical, ZoomScale 1, area width 800, viewport 400 gives 1 / 2 = 0.5,
				// which stays within [0.3, 3]. A zero-width area gives a ratio of 0 and a quotient
				// of infinity, so the current zoom is kept.
				zoom = Math.Max(this.ActualMinZoom,
					Math.Min(this.ActualMaxZoom, Math.Min(this.ZoomScale, this.ZoomScale / (this.Orientation == Orientation.Vertical ? area.Width / this.ViewportWidth : area.Height / this.ViewportHeight))));
			}

			double? horizontalOffset, verticalOffset;

			if (this.Orientation == Orientation.Vertical)
			{
				horizontalOffset = area.Left;

				// Negative coordinates are replaced by the current viewport edge, so that axis
				// stays where it is.
				if (horizontalOffset < 0)
				{
					horizontalOffset = viewport.Left;
				}

				verticalOffset = area.Top;
				if (verticalOffset < 0)
				{
					verticalOffset = viewport.Top;
				}
			}
			else
			{
				horizontalOffset = area.Left;
				if (horizontalOffset < 0)
				{
					horizontalOffset = viewport.Left;
				}

				verticalOffset = area.Top;
				if (verticalOffset < 0)
				{
					verticalOffset = viewport.Top;
				}
			}

			// Offsets above are in unzoomed panel coordinates; the scroll viewer expects them scaled
			// by the target zoom.
			this.ScrollViewer.ChangeView(horizontalOffset * zoom, verticalOffset * zoom, zoom, true);

			// Invoked as soon as ChangeView returns.
			if (completed != null)
				completed();
		}

		/// <summary>
		/// Bring a item into view.
		/// </summary>
		/// <param name="index">The index of the item to bring into view.</param>
		/// <param name="subOffset">The point of the item to bring into view.</param>
		/// <param name="changeZoomIfNecessary"> True to zoom to fit the viewport; otherwise, false.</param>
		public void BringIndexIntoView(int index, Rect? subOffset = null, bool changeZoomIfNecessary = true, Action completed = null)
		{
			if (this._panel == null || this.ScrollViewer == null || this.Items.Count == 0)
				return;

			// The item's start along the scrolling axis becomes a zero-sized area, which
			// BringIntoView treats as "keep the zoom".
			var offset = this.GetItemOffset(index);

			var area = new Rect();
			if (this.Orientation == Orientation.Horizontal)
			{
				area.X = offset;
			}
			else
			{
				area.Y = offset;
			}

			if (subOffset != null)
			{
				// A non-empty subOffset is measured from the item's start and supplies the size.
				// Example: vertical item offset 500 with subOffset (10, 20, 100, 40) gives area
				// (10, 520, 100, 40).
				if (subOffset.Value.IsEmpty == false)
				{
					subOffset = new Rect(subOffset.Value.X, subOffset.Value.Y, subOffset.Value.Width, subOffset.Value.Height);
					area = new Rect(area.X + subOffset.Value.X, area.Y + subOffset.Value.Y, subOffset.Value.Width, subOffset.Value.Height);
				}
			}

			this.BringIntoView(area, changeZoomIfNecessary, completed);
		}

		/// <summary>
		/// CallerMemberName fills in the calling property's name when none is passed.
		/// </summary>
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion ** Private Methods

		#region ** drag & slide
		private void OnDragStarted(object sender, C1DragStartedEventArgs e)
		{
			// Only touch drags with swipe enabled and a selection mode other than None are
			// considered. A drag across the scrolling axis is claimed as handled even when it
			// starts over no item.
			if (e.PointerDeviceType == C1PointerDeviceType.Touch && this.CrossSlideEnabled)
			{
				this._dragDirection = e.Direction;
				if (this.IsCrossSlide)
				{
					this._draggedItem = Panel.HitTest(e.Origin).FirstOrDefault(uie => uie is ListViewItemView) as ListViewItemView;
					if (this._draggedItem != null)
					{
						this._draggedItemIndex = this._draggedItem.Index;
						this._draggedItemIsSelected = this.SelectionManager.Contains(this._draggedItemIndex);
					}

					e.Handled = true;
				}
			}
		}

		private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
		{
			// Each delta starts from the selection the item had when the drag began.
			if (e.PointerDeviceType == C1PointerDeviceType.Touch && this.CrossSlideEnabled && this.IsCrossSlide && this._draggedItem != null)
			{
				//initialize attributes belong to contained item
				var isSelected = this._draggedItemIsSelected;
				// An inertial (flick) delta ends the gesture and flips the selection regardless of
				// distance.
				if (e.IsInertial)
				{
					e.Complete();

					isSelected = !this._draggedItemIsSelected;
					if (this._draggedItem.IsSelected != isSelected)
						this.SelectionManager.HandleSelectionChange(this._draggedItemIndex, isSelected, false, false);
				}
				else
				{
					this.BringToFront(this._draggedItem);

					var translation = this.Orientation == Orientation.Vertical ? e.CumulativeTranslation.X : e.CumulativeTranslation.Y;

					// Example: an unselected item dragged 25 across becomes selected. Dragging
					// back to 15 makes it unselected again, because the comparison restarts from
					// the original state.
					if (Math.Abs(translation) >= HINTING_THRESHOLD)
					{
						isSelected = !this._draggedItemIsSelected;
					}

					// The hint moves along the axis opposite to the list's Orientation.
					this._draggedItem.Hinting(this.Orientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal, translation);
					if (this._draggedItem.IsSelected != isSelected)
						this.SelectionManager.HandleSelectionChange(this._draggedItemIndex, isSelected, false, false);
				}

				e.Handled = true;
			}
		}

		/// <summary>
		/// True for a horizontal drag in a vertical list, or a vertical drag in a horizontal list.
		/// </summary>
		private bool IsCrossSlide
		{
			get { return (this.Orientation == Orientation.Vertical && this._dragDirection == C1DragDirection.Horizontal) || (this.Orientation == Orientation.Horizontal && this._dragDirection == C1DragDirection.Vertical); }
		}

		private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
		{
			if (e.PointerDeviceType == C1PointerDeviceType.Touch && this.CrossSlideEnabled && this._draggedItem != null)
			{
				this._draggedItem.StopHinting();
			}
		}

		/// <summary>
		/// Gives the dragged item ZIndex 1 and every other child 0, so the hinting item draws above
		/// its neighbours.
		/// </summary>
		private void BringToFront(ListViewItemView listBoxItem)
		{
			foreach (UIElement child in Panel.Children)
				System.Windows.Controls.Panel.SetZIndex(child, child == listBoxItem ? 1 : 0);
		}
		#endregion

		/// <summary>
		/// None clears the selection. Single keeps only the current SelectedIndex: the manager is
		/// cleared under the flag, that index is re-selected with force, and the properties are
		/// synced once. Multiple and Extended keep the selection and only refresh the caption.
		/// </summary>
		private void UpdateSelectionInteraction()
		{
			switch (this.SelectionMode)
			{
				case C1SelectionMode.None:
					this.UpdateCaptionState();
					this.ClearSelection();
					break;

				case C1SelectionMode.Single:
					this._updatingSelectionManager = true;
					var selectedItem = this.SelectedItem;
					
					var selectedIndex = this.SelectedIndex;
					this.SelectionManager.ClearSelection();
					if (selectedItem != null)
						this.UpdateSelectedItem(selectedIndex, true, true);
					this._updatingSelectionManager = false;

					this.SyncSelectedItems();
					this.UpdateCaptionState();
					break;

				case C1SelectionMode.Multiple:
				case C1SelectionMode.Extended:
					this.UpdateCaptionState();
					break;
			}
		}

		private bool CrossSlideEnabled
		{
			get { return this.IsSwipeEnabled && this.SelectionMode != C1SelectionMode.None; }
		}

		/// <summary>
		/// The manager's change events skip syncing while the flag is set, and one
		/// SyncSelectedItems runs afterwards.
		/// </summary>
		public void ClearSelection()
		{
			this._updatingSelectionManager = true;
			this.SelectionManager.ClearSelection();
			this._updatingSelectionManager = false;
			this.SyncSelectedItems();
		}

		/// <summary>
		/// The path through which taps, keys, swipes and property setters change selection,
		/// followed by a caption refresh.
		/// </summary>
		internal void HandleSelectedItem(int index, bool isSelected, bool ctrl = false, bool shift = false)
		{
			this.SelectionManager.HandleSelectionChange(index, isSelected, ctrl, shift);
			this.UpdateCaptionState();
		}

		/// <summary>
		/// Updates each in-range item's IsSelected before the panel visuals, syncs the properties
		/// unless a bulk change is in progress, and only then raises SelectionChanged.
		/// </summary>
		private void SelectionManager_SelectionChanged(object sender, SelectionChangedEventArgs<int> e)
		{
			var itemCount = this.Items.Count;
			foreach (int i in e.RemovedItems)
			{
				if (i >= 0 && i < itemCount)
					this.Items[i].IsSelected = false;
				
				this.Panel.UpdateIsSelected(i, false);
			}

			foreach (int i in e.AddedItems)
			{
				if (i >= 0 && i < itemCount)
					this.Items[i].IsSelected = true;
				
				this.Panel.UpdateIsSelected(i, true);
			}

			this.UpdateCaptionState();
			
			if (!this._updatingSelectionManager)
				this.SyncSelectedItems();

			this.OnSelectionChanged(this, e);
		}

		/// <summary>
		/// force goes into the ctrl position, so a forced selection is handled like a Ctrl-click.
		/// Selecting moves focus to the index. Deselecting the focused index clears focus.
		/// </summary>
		internal void UpdateSelectedItem(int index, bool isSelected, bool force = false)
		{
			if (this.Items.Count > index)
			{
				//force perform select
				this.HandleSelectedItem(index, isSelected, force);

				if (isSelected)
				{
					this.FocusIndex = index;
				}
				else if (this.FocusIndex == index)
				{
					this.FocusIndex = -1;
				}
			}
		}

		/// <summary>
		/// GetSelectedItems is an iterator, so SelectedItems is a lazy sequence that re-reads the
		/// manager each time it is enumerated. Setting SelectedItem here triggers
		/// OnSelectedItemChanged and then OnSelectedIndexChanged, which returns early because of
		/// the flag.
		/// </summary>
		private void SyncSelectedItems()
		{
			this._updatingSelectionDP = true;
			this.SelectedItems = this.GetSelectedItems();
			
			if (this.SelectedItems.Any())
			{
				var item = this.SelectedItems.ElementAt(0);
				// The Equals check avoids re-setting an item that is already SelectedItem.
				if (this.SelectedItem == null || !this.SelectedItem.Equals(item))
					this.SelectedItem = item;
			}
			else
			{
				this.SelectedItem = null;
				this.SelectedIndex = -1;
				this.SelectionManager.SelectedItems.Clear();
			}
			this._updatingSelectionDP = false;
		}
		#region ** Events

		/// <summary>
		/// Occurs when part of SelectedItems change,before ItemsSource item
		/// corresponding to the focused item updates IsSelected to true or false.
		/// </summary>
		protected virtual void OnSelectionChanging(object sender, SelectionChangedEventArgs<int> e)
		{
			if (this.SelectionChanging != null)
				this.SelectionChanging(this, e);
		}

		/// <summary>
		/// Occurs when SelectedItems is changed.
		/// </summary>
		protected virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs<int> e)
		{
			if (this.SelectionChanged != null)
				this.SelectionChanged(this, e);
		}
		#endregion ** Events

		#region ** Internal Properties

		/// <summary>
		/// Null when there is no caption or when the caption shows the indeterminate state.
		/// </summary>
		internal bool? IsSelectAll
		{
			get { return this._elementCaption?.IsChecked; }
		}

		internal bool IsChecked(int index)
		{
			if (this.SelectionManager.SelectedItems == null)
				return false;

			return this.SelectionManager.SelectedItems.Contains(index);
		}
		#endregion ** Internal Properties

		/// <summary>
		/// A checked caption yields every item, regardless of the manager. Otherwise each index in
		/// the manager yields its item's GetActualItem value, and indices outside Items are
		/// skipped.
		/// </summary>
		private IEnumerable<object> GetSelectedItems()
		{
			var isChecked = this.IsSelectAll;

			if (isChecked == true)
			{
				foreach (var item in this.Items)
				{
					yield return item.GetActualItem();
				}
			}
			else
			{
				foreach (int i in this.SelectionManager.SelectedItems)
				{
					if (i > -1 && i < this.Items.Count)
					{
						yield return this.Items[i].GetActualItem();
					}
				}
			}
		}

		#region ** Focus
		/// <summary>
		/// Stored on the panel, so reading or writing it creates the panel if needed.
		/// </summary>
		internal int FocusIndex
		{
			get
			{
				return this.Panel.FocusIndex;
			}
			private set
			{
				this.Panel.FocusIndex = value;
			}
		}

		/// <summary>
		/// Set true by key handling and false by a tap.
		/// </summary>
		internal bool IsKeyboard { get; set; }
		#endregion ** Focus

		#region ** Select All

		/// <summary>
		/// A value that indicates whether the select all option should be displayed.
		/// </summary>
		public bool CanSelectAll
		{
			get { return this._canSelectAll; }

			set
			{
				// Each assignment re-evaluates the caption's visual state, even if the value is
				// unchanged.
				this._canSelectAll = value;
				this.OnShowSelectAllChanged();
			}
		}

		private void SelectAll_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			this.UpdateCaptionState();
		}

		/// <summary>
		/// Example with 10 items: 0 selected shows SelectAllCaption unchecked, 3 selected shows it
		/// indeterminate (null), and 10 selected shows UnSelectAllCaption checked. A disabled
		/// caption is only unchecked, and its text is left as is.
		/// </summary>
		private void UpdateCaptionState()
		{
			if (this._elementCaption == null)
				return;

			if (this._elementCaption.IsEnabled)
			{
				var selectedItemsCount = this.SelectionManager.SelectedItems.Count;
				if (selectedItemsCount != this.Items.Count || selectedItemsCount == 0)
				{
					this._elementCaption.Content = this.SelectAllCaption;
					this._elementCaption.IsChecked = selectedItemsCount > 0 ? null : false;
				}
				else
				{
					this._elementCaption.Content = this.UnSelectAllCaption;
					this._elementCaption.IsChecked = true;
				}
			}
			else
			{
				this._elementCaption.IsChecked = false;
			}
		}

		private void SelectAll_Click(object sender, RoutedEventArgs e)
		{
			// With no selection allowed, a click just puts the caption back to unchecked.
			if (this.SelectionMode == C1SelectionMode.None)
			{
				if (this._elementCaption != null)
				{
					this._elementCaption.IsChecked = false;
				}

				return;
			}

			// The caption's IsChecked is read as it stands when Click fires. An indeterminate
			// value changes nothing but the caption refresh.
			if (this.IsSelectAll == false)
			{
				this.UnselectAll();
			}
			else if (this.IsSelectAll == true)
			{
				this.SelectAll();
			}

			this.UpdateCaptionState();
		}
		#endregion ** Select All

		#region ** Item container events

		internal void OnItemContainerUnloaded(ListViewItemView item)
		{
			if (this.ItemContainerUnloading != null)
			{
				this.ItemContainerUnloading(item, new EventArgs());
			}
		}

		internal void OnItemContainerLoaded(ListViewItemView item)
		{
			if (this.ItemContainerLoaded != null)
			{
				this.ItemContainerLoaded(item, new EventArgs());
			}
		}
		#endregion ** Item container events

		#region ** Design time

		/// <summary>
		/// Adds ten placeholder items only when the list is empty.
		/// </summary>
		private void LoadDesignTimeData()
		{
			if (this.Items.Count == 0)
			{
				for (int i = 0; i < 10; i++)
					this.Items.Add(new ListViewItem { Content = "Lorem ipsum" });
			}
		}
		#endregion ** Design time

		#region ** IListView
		public void SelectAll()
		{
			// Single and None modes ignore the request.
			if (this.SelectionMode == C1SelectionMode.None || this.SelectionMode == C1SelectionMode.Single)
				return;

			var maxIndex = this.Items.Count - 1;
			if (maxIndex < 0)
				return;

			// Writing to the manager's set directly raises no manager events, so both public
			// events are raised here after syncing. SelectionChanging therefore arrives after the
			// change is applied. Example: 5 items give Range(0, 4).
			this.SelectionManager.SelectedItems.AddRange(0, maxIndex);

			if (this._elementCaption != null)
				this._elementCaption.IsChecked = true;

			this.SyncSelectedItems();
			this._panel?.InvalidateMeasure();

			var args = new SelectionChangedEventArgs<int>(
				new C1OrderedSet { new Range<int>(0, maxIndex) }, //added
				new C1OrderedSet() //removed
				);
			this.OnSelectionChanging(this, args);
			this.OnSelectionChanged(this, args);
		}

		/// <summary>
		/// Unlike SelectAll, this runs in every selection mode. It also clears IsSelected on each
		/// item directly.
		/// </summary>
		public void UnselectAll()
		{
			var maxIndex = this.Items.Count - 1;
			if (maxIndex < 0)
				return;

			this.SelectionManager.SelectedItems.RemoveRange(0, maxIndex);
			if (this._elementCaption != null)
				this._elementCaption.IsChecked = false;

			this.SyncSelectedItems();

			foreach (var item in this.Items.Where(x => x.IsSelected))
				item.IsSelected = false;

			this._panel?.InvalidateMeasure();

			var args = new SelectionChangedEventArgs<int>(
				new C1OrderedSet(), //added
				new C1OrderedSet { new Range<int>(0, maxIndex) }//removed
				);
			this.OnSelectionChanging(this, args);
			this.OnSelectionChanged(this, args);
		}

		/// <summary>
		/// The model can be a ListViewItem itself or the Content of one. Matching uses Equals, so
		/// with duplicate contents the first match wins.
		/// </summary>
		private ListViewItem GetListViewItemFromModel(object model)
		{
			var lvi = model as ListViewItem;
			if (lvi != null)
				return lvi;

			return this.Items.FirstOrDefault(x => x != null && x.Content != null && x.Content.Equals(model));
		}
		#endregion ** IListView

		internal void RemoveLastItem()
		{
			// Deselects the index the manager's set yields last, which also clears focus if that
			// index was focused.
			var lastIndex = this.SelectionManager.SelectedItems.Last();

			this.UpdateSelectedItem(lastIndex, false);
		}

		#region ** internal layout methods

		/// <summary>
		/// Example: content width 300 plus a 17-wide vertical scroll bar gives 317. A missing panel
		/// or scroll viewer counts as 0.
		/// </summary>
		internal double GetMaxWidth()
		{
			return (this._panel == null ? 0 : this._panel.MaxContentWidth) + (this.ScrollViewer == null ? 0 : this.ScrollViewer.VerticalScrollBarWidth);
		}

		internal double GetItemOffset(int index)
		{
			return this.Panel.GetItemOffset(index);
		}

		#endregion ** internal layout methods

		/// <summary>
		/// These properties change only how items are drawn, so the panel is re-measured without
		/// rebuilding its cached data.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == HorizontalContentAlignmentProperty ||
				e.Property == VerticalContentAlignmentProperty ||
				e.Property == ItemsControl.DisplayMemberPathProperty ||
				e.Property == SelectedBackgroundProperty ||
				e.Property == MouseOverBrushProperty ||
				e.Property == CursorBorderBrushProperty)
			{
				this._panel?.InvalidateMeasure();
			}
		}

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			base.OnLostFocus(e);

			// Focus changes redraw the focus cursor at FocusIndex. Both handlers create the panel
			// if it is missing.
			this.Panel.UpdateCursor(this.FocusIndex, false);
		}

		protected override void OnGotFocus(RoutedEventArgs e)
		{
			base.OnGotFocus(e);

			this.Panel.UpdateCursor(this.FocusIndex, true);
		}

		/// <summary>
		/// Set by OnApplyTemplate. It makes a later template application, or Dispose, call
		/// FinalizeUI first to unhook the previous parts.
		/// </summary>
		private bool IsUIInitialized { get; set; }

		internal ThemeEx Theme { get; set; }
	}
}
