using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml
{
	/// <summary>
	/// Represents a control that displays a collection of items and allows zooming and panning.
	/// </summary>
	[TemplatePart(Name = ScrollViewerElementName, Type = typeof(ScrollViewer))]
	[ContentProperty(Name = "Items")]
	public class C1ListViewer : C1ItemsControl, INotifyPropertyChanged
	{
		internal const string ScrollViewerElementName = "ScrollViewer";
		private bool _isScrolling;
		internal bool _isZooming;
		internal bool _updatePostionOnZoomChanged = true;
		private C1ListViewerPanel _panel;
		private double _initialZoom = 1;
		private double _finalZoom = 1;
		internal bool _updatingZoom;
		private double _startZoom;
		private double _startHorizontalOffset;
		private double _startVerticalOffset;
		private double _startManipulationX;
		private double _startManipulationY;
		private float _previousZoomFactor = 1;
		private Point _initialScreenPosition;
		private Point _initialPosition;
		private Point _finalPosition;
		private Action _moveCompleted;
		private double _previousHorizontalOffset;
		private double _previousVerticalOffset;

		public C1ListViewer()
		{
			DefaultStyleKey = typeof(C1ListViewer);
			SetCustomDefaultValues();
		}

		private void SetCustomDefaultValues()
		{
		}

		private void OnBeforeApplyTemplate()
		{
			if (_panel != null)
			{
				_panel = null;
			}
		}

		protected override void OnApplyTemplate()
		{
			// The cached panel is dropped first, so the next Panel access finds the items host of
			// the new template and wires it up again.
			this.OnBeforeApplyTemplate();

			string errors = string.Empty;
			base.OnApplyTemplate();
			_isLoaded = true;

			// Get scroll viewer part
			_elementScrollViewer = this.GetTemplateChild<ScrollViewer>(ScrollViewerElementName, true, ref errors);
			if (_elementScrollViewer != null)
			{
				InitializeScrollViewerPart();
			}

			// A template that is missing required parts leaves the control unloaded. Without a
			// template it returns quietly, and in the designer it does not throw, so design
			// surfaces still render.
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				if (this.Template == null)
				{
					return;
				}
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ListViewer.\nDetails: {0}", errors));
				}
			}
		}

		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject o = base.GetTemplateChild(childName);

			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, o, required, ref errors);
			return o as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object o = root.Resources[resourceName];

			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, o, required, ref errors);
			return o as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return C1ListViewer.GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		internal bool _isLoaded;
		#region Element
		internal ScrollViewer _elementScrollViewer;
		#endregion Element

		protected virtual void InitializeScrollViewerPart()
		{
			// Zoom mode and limits go to the ScrollViewer by binding, so later changes on this
			// control reach it without further code.
			_elementScrollViewer.SetBinding(ScrollViewer.ZoomModeProperty, new Windows.UI.Xaml.Data.Binding().From(this, x => x.ZoomMode));
			_elementScrollViewer.SetBinding(ScrollViewer.MinZoomFactorProperty, this, x => x.MinZoom);
			_elementScrollViewer.SetBinding(ScrollViewer.MaxZoomFactorProperty, this, x => x.MaxZoom);
			_elementScrollViewer.ViewChanged += OnScrollViewerViewChanged;
			_elementScrollViewer.SizeChanged += OnScrollViewerSizeChanged;

			this.UpdateScrollViewer();
		}

		protected virtual void InitializePanel()
		{
			this.UpdateViewport();

			// Transitions are bound, not copied, so later changes to ItemContainerTransitions
			// still reach the panel.
			Panel.SetBinding(Windows.UI.Xaml.Controls.Panel.ChildrenTransitionsProperty, this, x => x.ItemContainerTransitions);

			// Tap and right tap both raise ItemTapped. Holding raises ItemHolding separately.
			var tap = new C1TapHelper(Panel, false);
			tap.Tapped += OnPanelTapped;
			tap.RightTapped += OnPanelTapped;
			tap.Holding += OnPanelHolding;

			Panel.Zoom = this.Zoom;
			this.UpdatePanelOrientation();
		}

		protected internal C1ListViewerPanel Panel
		{
			get
			{
				// The panel is resolved lazily, because the items host exists only after the items
				// presenter has been generated. InitializePanel runs once per resolved panel, when
				// Panel is first read with a host present. While no host exists, Panel returns
				// null and every caller skips its work.
				if (_panel == null)
				{
					_panel = this.GetItemsHost() as C1ListViewerPanel;
					if (_panel != null)
					{
						InitializePanel();
					}
				}
				return _panel;
			}
		}

		#region Other Event

		/// <summary>
		/// Occurs when the ListViewer Panel VerticalOffset property has changed.
		/// </summary>
		public event EventHandler VerticalOffsetChanged;

		/// <summary>
		/// Occurs when the ListViewer Panel HorizontalOffset property has changed.
		/// </summary>
		public event EventHandler HorizontalOffsetChanged;

		/// <summary>
		/// Occurs when the ListViewer Zoom property has changed.
		/// </summary>
		public event EventHandler ZoomChanged;

		/// <summary>
		/// Occurs when Panel loads a new item.
		/// </summary>
		public event EventHandler ItemContainerLoaded;

		/// <summary>
		/// Occurs when Panel getting unloaded an item.
		/// </summary>
		public event EventHandler ItemContainerUnloading;

		/// <summary>
		/// Occurs when an item is clicked.
		/// </summary>
		[Obsolete("Use ItemTapped event instead.")]
		public event EventHandler<EventArgs> ItemClick;

		#endregion

		/// <summary>
		/// Gets a value indicating whether the list is scrolling.
		/// </summary>
		public bool IsScrolling
		{
			get
			{
				return _isScrolling;
			}
		}
		protected internal ScrollViewer ScrollViewer
		{
			get
			{
				return _elementScrollViewer;
			}
		}

		/// <summary>
		/// Returns the actual zoom value this is the actual zoom value.
		/// </summary>
		public double ActualZoom
		{
			get
			{
				if (Panel != null)
				{
					return Panel.ActualZoom;
				}
				return 1;
			}
		}

		/// <summary>
		/// Returns the actual <see cref="MinZoom"/> value.
		/// </summary>
		public double ActualMinZoom
		{
			get
			{
				// A zoom that is NaN, infinite, zero or negative falls back to double.Epsilon.
				// This keeps the minimum positive, so the divisions in the zoom math never hit
				// zero.
				if (double.IsNaN(MinZoom) || double.IsInfinity(MinZoom) || MinZoom < double.Epsilon)
				{
					return double.Epsilon;
				}
				return MinZoom;
			}
		}

		/// <summary>
		/// Returns the actual <see cref="MaxZoom"/> value.
		/// </summary>
		public double ActualMaxZoom
		{
			get
			{
				// An unusable MaxZoom means no upper limit at all, so clamping against it has no
				// effect.
				if (double.IsNaN(MaxZoom) || double.IsInfinity(MaxZoom) || MaxZoom < double.Epsilon)
				{
					return double.PositiveInfinity;
				}
				return MaxZoom;
			}
		}

		/// <summary>
		/// Indicates whether C1listViewer is zooming occurs.
		/// </summary>
		public bool IsZooming
		{
			get { return _isZooming; }
			private set
			{
				_isZooming = value;
				RaisePropertyChanged("IsZooming");
			}
		}

		#region Zoom helpers
		/// <summary>
		/// Updates Zoom without the offset rescale done in OnZoomChanged.
		/// </summary>
		internal void SetZoom(C1ZoomUnit zoom)
		{
			// This flag stops OnZoomChanged from rescaling the ScrollViewer offsets. SetZoom is
			// called while the ScrollViewer is already zooming and has placed the view itself, so
			// a second ChangeView would move it. The flag is reset afterwards, so any other
			// assignment to Zoom still rescales.
			_updatePostionOnZoomChanged = false;
			this.Zoom = zoom;
			_updatePostionOnZoomChanged = true;
		}

		private void OnMinZoomChanged(double oldValue)
		{
			if (Panel != null)
			{
				Panel.Refresh();
			}
		}

		private void OnMaxZoomChanged(double oldValue)
		{
			if (Panel != null)
			{
				Panel.Refresh();
			}
		}

		private void OnZoomChanged(C1ZoomUnit oldValue)
		{
			if (ScrollViewer != null && Panel != null)
			{
				if (_updatePostionOnZoomChanged)
				{
					double hOffset = ScrollViewer.HorizontalOffset;
					double vOffset = ScrollViewer.VerticalOffset;

					double
						oldZoom = Panel.ActualZoom;

					Panel.Zoom = this.Zoom;
					// The layout pass runs before the new ActualZoom is read, so the offsets are
					// scaled by the zoom the panel really applied rather than by the requested
					// value.
					Panel.UpdateLayout();

					double newZoom = Panel.ActualZoom;
					// Rescales both offsets by the zoom ratio so the same content stays at the
					// viewport origin. Example: offset 200 at zoom 1 becomes 400 at zoom 2. The
					// last argument turns off animation, so the jump happens at once.
					ScrollViewer.ChangeView(hOffset * newZoom / oldZoom, vOffset * newZoom / oldZoom, null, true);
				}
				else
				{
					Panel.Zoom = this.Zoom;
				}
			}

			if (ZoomChanged != null)
				ZoomChanged(this, new EventArgs());
		}
		#endregion

		#region Gesture helpers

		/// <summary>
		/// Returns the index of item visible item.
		/// </summary>
		public int GetIndexAt(Point screenPoint)
		{
			if (Panel != null)
			{
				return Panel.GetIndexAt(this.GetAbsolutePoint(screenPoint));
			}
			// -1 means no panel exists yet, so no index is available.
			return -1;
		}

		private Point GetAbsolutePoint(Point screenPoint)
		{
			// The screen point is shifted by the current scroll offsets into panel space, then
			// converted to absolute coordinates.
			return Panel.ConvertToAbsoluteCoordinates(new Point(ScrollViewer.HorizontalOffset + screenPoint.X, ScrollViewer.VerticalOffset + screenPoint.Y));
		}

		/// <summary>
		/// Scrolls the content that is inside of the C1ListViewer control to a specified vertical offset.
		/// </summary>
		public void ScrollToVerticalOffset(double offset)
		{
			if (ScrollViewer != null)
			{
				ScrollViewer.ScrollToVerticalOffset(offset);
			}
		}

		/// <summary>
		/// Scrolls the content that is inside of the C1ListViewer control to a specified horizontal offset.
		/// </summary>
		public void ScrollToHorizontalOffset(double offset)
		{
			if (_elementScrollViewer != null)
			{
				_elementScrollViewer.ScrollToHorizontalOffset(offset);
			}
		}
		#endregion

		private void UpdatePanelOrientation()
		{
			if (Panel != null)
			{
				// A vertical list centres horizontally and is top-aligned. A horizontal list is
				// left-aligned and centred vertically.
				Panel.HorizontalAlignment = Orientation == Windows.UI.Xaml.Controls.Orientation.Vertical ? Windows.UI.Xaml.HorizontalAlignment.Center : Windows.UI.Xaml.HorizontalAlignment.Left;
				Panel.VerticalAlignment = Orientation == Windows.UI.Xaml.Controls.Orientation.Vertical ? Windows.UI.Xaml.VerticalAlignment.Top : Windows.UI.Xaml.VerticalAlignment.Center;
			}
		}

		private void UpdateScrollViewer()
		{
			if (ScrollViewer != null)
			{
				ScrollViewer.HorizontalScrollBarVisibility = this.HorizontalScrollBarVisibility;
				ScrollViewer.VerticalScrollBarVisibility = this.VerticalScrollBarVisibility;
			}
		}

		#region Orientation, Layout, Zoom...
		private void OnOrientationChanged(Orientation oldValue)
		{
			UpdatePanelOrientation();
			UpdateScrollViewer();
			if (Panel != null)
			{
				Panel.Refresh();
			}
		}

		private void OnZoomModeChanged(ZoomMode oldValue)
		{
			UpdateScrollViewer();
		}

		private void OnVerticalScrollBarVisibilityChanged(ScrollBarVisibility oldValue)
		{
			UpdateScrollViewer();
		}

		private void OnHorizontalScrollBarVisibilityChanged(ScrollBarVisibility oldValue)
		{
			UpdateScrollViewer();
		}

		private void OnItemWidthChanged(double oldValue)
		{
			UpdateViewport();
		}

		private void OnItemHeightChanged(double oldValue)
		{
			UpdateViewport();
		}

		#endregion

		#region ItemContainer support

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is C1ListViewerItem;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			var item = new C1ListViewerItem();
			item.SetBinding(FrameworkElement.StyleProperty, new Windows.UI.Xaml.Data.Binding().From(this, x => x.ItemStyle));
			return item;
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			var itemContainer = element as C1ListViewerItem;
			// When the item is its own container, such as a C1ListViewerItem placed directly in
			// Items, its content is left alone. Otherwise preview content is set only for
			// non-element data. PreviewItemTemplate takes precedence over the selected or default
			// ItemTemplate.
			if (element != item)
			{
				// The selector's result wins. If there is no selector, or it returns null,
				// ItemTemplate is used.
				var template = this.ItemTemplateSelector != null ? this.ItemTemplateSelector.SelectTemplate(item, element) ?? null : null;
				template = template ?? this.ItemTemplate;
				
				if( !(item is FrameworkElement) )
					itemContainer.PreviewContent = item;
				itemContainer.PreviewContentTemplate = this.PreviewItemTemplate ?? template;
			}

			itemContainer.SetBinding(Control.HorizontalContentAlignmentProperty, this, x => x.HorizontalContentAlignment);
			itemContainer.SetBinding(Control.VerticalContentAlignmentProperty, this, x => x.VerticalContentAlignment);
			
			// IsPrepared is set before ItemContainerLoaded is raised, so handlers see a prepared
			// container. Clearing does the reverse: it unsets IsPrepared before raising
			// ItemContainerUnloading.
			itemContainer.IsPrepared = true;
			if (ItemContainerLoaded != null)
			{
				ItemContainerLoaded(itemContainer, new EventArgs());
			}
		}

		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			var itemContainer = element as C1ListViewerItem;
			itemContainer.IsPrepared = false;
			if (ItemContainerUnloading != null)
			{
				ItemContainerUnloading(itemContainer, new EventArgs());
			}
			// Recycled generated containers are emptied and returned to the Preview state, so
			// reuse does not show stale content.
			if (element != item)
			{
				itemContainer.PreviewContent = null;
				itemContainer.PreviewContentTemplate = null;
				itemContainer.ContentTemplate = null;
				itemContainer.Content = null;
				itemContainer.State = C1ListBoxItemState.Preview;
			}
		}
		#endregion

		#region Internal Methods
		private void OnScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
		{
			if (!e.IsIntermediate)
			{
				// The zoom factor is recorded only once a view change has settled. Intermediate
				// changes are then compared with the last settled factor, so a plain pan never
				// counts as zooming.
				_previousZoomFactor = ScrollViewer.ZoomFactor;
			}

			// IsZooming is true only during an intermediate change whose factor differs from the
			// last settled one. The final, non-intermediate change always sets it back to false.
			this.IsZooming = e.IsIntermediate && ScrollViewer.ZoomFactor != _previousZoomFactor;

			// Mirrors the live pinch factor into Zoom through SetZoom, which skips the offset
			// rescale. This is skipped while _updatingZoom is set, so it does not feed back into a
			// zoom update already in progress.
			if (!_updatingZoom && IsZooming)
			{
				var zoomFactor = ScrollViewer.ZoomFactor;
				SetZoom(new C1ZoomUnit(zoomFactor));
			}

			// Offset events fire only on a real change. The stored values are updated after the
			// comparison, so the next view change compares against this one.
			if( _previousHorizontalOffset != ScrollViewer.HorizontalOffset )
				RaiseHorizontalOffsetChanged();
			_previousHorizontalOffset = ScrollViewer.HorizontalOffset;

			if (_previousVerticalOffset != ScrollViewer.VerticalOffset)
				RaiseVerticalOffsetChanged();
			_previousVerticalOffset = ScrollViewer.VerticalOffset;

			// we have to notify intermediate changed
			// we have to notify changed after loading it.
			UpdateViewport();
		}

		internal void RaiseVerticalOffsetChanged()
		{
			if (VerticalOffsetChanged != null)
				VerticalOffsetChanged(this, new EventArgs());
		}

		internal void RaiseHorizontalOffsetChanged()
		{
			if (HorizontalOffsetChanged != null)
				HorizontalOffsetChanged(this, new EventArgs());
		}

		/// <summary>
		/// A size change of the ScrollViewer changes the viewport, so the panel must recompute
		/// which items are realized.
		/// </summary>
		private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (Panel != null)
			{
				Panel.Invalidate();
			}
		}
		#endregion

		internal void UpdateViewport()
		{
			if (Panel != null)
			{
				Panel.InvalidateMeasure();
			}
		}

		private void OnPanelTapped(object sender, C1TappedEventArgs e)
		{
			if (Panel != null)
			{
				var hitResult = e.GetPosition(null);
				// The first C1ListViewerItem found at the tap position in window coordinates is
				// the target. A tap on empty space raises nothing.
				var hitItem = (from u in this.HitTest(hitResult) where u is C1ListViewerItem select u).FirstOrDefault() as C1ListViewerItem;
				if (hitItem != null)
				{
					this.OnItemTapped(hitItem, e);
				}
			}
		}

		/// <summary>
		/// Occurs when item getting tapped.
		/// </summary>
		public event EventHandler<C1TappedEventArgs> ItemTapped;
		protected virtual void OnItemTapped(object sender, C1TappedEventArgs e)
		{
			if (ItemTapped != null)
			{
				ItemTapped(sender, e);
			}
		}

		private void OnPanelHolding(object sender, C1TappedEventArgs e)
		{
			if (Panel != null)
			{
				var hitResult = e.GetPosition(null);
				var hitItem = (from u in this.HitTest(hitResult) where u is C1ListViewerItem select u).FirstOrDefault() as C1ListViewerItem;
				if (hitItem != null)
				{
					this.OnItemHolding(hitItem, e);
				}
			}
		}

		/// <summary>
		/// Occurs when item getting holded.
		/// </summary>
		public event EventHandler<C1TappedEventArgs> ItemHolding;

		protected virtual void OnItemHolding(object sender, C1TappedEventArgs e)
		{
			if (ItemHolding != null)
			{
				ItemHolding(sender, e);
			}
		}

		/// <summary>
		/// Called before the Control.DoubleTapped event
		/// occurs.
		/// </summary>
		protected override void OnDoubleTapped(Windows.UI.Xaml.Input.DoubleTappedRoutedEventArgs e)
		{
			if (ZoomMode == ZoomMode.Enabled)
			{
				var oldZoom = ActualZoom;
				var screenPosition = e.GetPosition(this);
				var pos = e.GetPosition(Panel);
				// The panel position is divided by the current zoom to get unscaled content
				// coordinates. pos is not used further in this method.
				pos = new Point(pos.X / oldZoom, pos.Y / oldZoom);

				var fitZoom = Panel.FillZoom; 
				// Double-tap zooms to the panel's fill zoom. If the view is already at fill zoom,
				// compared to 3 decimals to absorb float drift, it doubles instead: oldZoom / 0.5,
				// so 1.2 becomes 2.4. The result is not clamped here.
				var newZoom = Math.Round(oldZoom, 3) != Math.Round(fitZoom, 3) ? fitZoom : oldZoom / 0.5;

				this.BeginMoveStoryboard(screenPosition, null, newZoom);
			}
		}

		#region Moving and Zoom support
		private void BeginMoveStoryboard(Point? anchoredScreenPosition = null, Point? finalPosition = null, double? finalZoom = null, Action completed = null)
		{
			// ScrollViewer.ZoomFactor is a float, so the target zoom is narrowed to float. Target
			// offsets are absolute content coordinates multiplied by that zoom, giving scroll
			// offsets in zoomed space. Example: X 100 at zoom 2 scrolls to 200.
			float z = finalZoom.HasValue ? (float)finalZoom.Value : ScrollViewer.ZoomFactor;
			double? targetX = finalPosition.HasValue ? finalPosition.Value.X * z : (double?)null;
			double? targetY = finalPosition.HasValue ? finalPosition.Value.Y * z : (double?)null;
			if (!finalPosition.HasValue && anchoredScreenPosition.HasValue)
			{
				double ratio = z / ScrollViewer.ZoomFactor;
				targetX = (ScrollViewer.HorizontalOffset + anchoredScreenPosition.Value.X) * ratio - anchoredScreenPosition.Value.X;
				targetY = (ScrollViewer.VerticalOffset + anchoredScreenPosition.Value.Y) * ratio - anchoredScreenPosition.Value.Y;
			}
			// A null offset leaves that axis where it is. The change is requested with animation,
			// so the view is still moving when this method returns.
			ScrollViewer.ChangeView(targetX,
														targetY,
														z);
			// The completed callback runs right after ChangeView is requested, not when the
			// animated move finishes. Without a final position, the content under
			// anchoredScreenPosition stays at that point.
			if (completed != null)
				completed();
		}
		#endregion

		#region BringIntoView
		/// <summary>
		/// When zoom is auto change, bring a rectangle into the Panel. 
		/// </summary>
		/// <param name="area">The object to expose when zoom is auto change.</param>
		/// <param name="changeZoomIfNecessary">Indicates whether the rectange's zoom change automatically when it is bigger to display than panel's size.</param>
		/// <param name="completed">The call back after the animation completed.</param>
		public void BringIntoView(Rect area, bool changeZoomIfNecessary = true, Action completed = null)
		{
			if (ScrollViewer != null && Panel != null)
			{
				double zoom = this.ActualZoom;
				Point finalPosition;
				double finalZoom = zoom;
				Rect viewRect = Panel.GetViewport();
				if (changeZoomIfNecessary)
				{
					// The zoom is only ever lowered, never raised, so the area fits along the
					// cross axis: width when vertical, height when horizontal. The result is then
					// clamped to the actual min and max. Example: zoom 1, area 800 wide, view 400
					// wide gives 0.5.
					finalZoom = Math.Max(this.ActualMinZoom, Math.Min(this.ActualMaxZoom, Math.Min(zoom,
							zoom / (Orientation == Orientation.Vertical ? (area.Width / viewRect.Width) : (area.Height / viewRect.Height)))));

				}
				if (Orientation == Orientation.Horizontal)
				{
					// Per axis, the target is the current offset, pushed forward just enough to
					// show the area's far edge and then capped at its near edge. When the area is
					// larger than the view, the near edge wins.
					double positionX = Panel.ConvertToAbsoluteCoordinates(Math.Min(area.Left, Math.Max(area.Right - viewRect.Width, ScrollViewer.HorizontalOffset)));
					double positionY = Panel.ConvertToAbsoluteCoordinates(Math.Min(area.Top, Math.Max(area.Bottom - viewRect.Height, ScrollViewer.VerticalOffset)));
					finalPosition = new Point(positionX, positionY);
				}
				else
				{
					double positionX = Panel.ConvertToAbsoluteCoordinates(Math.Min(area.Left, Math.Max(area.Right - viewRect.Width, ScrollViewer.HorizontalOffset)));
					double positionY = Panel.ConvertToAbsoluteCoordinates(Math.Min(area.Top, Math.Max(area.Bottom - viewRect.Height, ScrollViewer.VerticalOffset)));
					finalPosition = new Point(positionX, positionY);
				}
				BeginMoveStoryboard(finalPosition: finalPosition, finalZoom: finalZoom, completed: completed);
			}
		}

		/// <summary>
		/// When zoom is auto change, bring an item into the Panel.
		/// </summary>
		/// <param name="index">The item index to expose when zoom is auto change.</param>
		/// <param name="subOffset">The location of sub-content which user want to see in the item. </param>
		/// <param name="changeZoomIfNecessary">Indicates whether the item's zoom change automatically when it is bigger to display than panel's size.</param>
		/// <param name="completed">The call back after the animation completed.</param>
		public void BringIndexIntoView(int index, Rect? subOffset = null, bool changeZoomIfNecessary = true, Action completed = null)
		{
			if (Panel != null)
			{
				Rect itemRect = Panel.GetItemPosition(index);
				// A sub-rectangle is applied only when one is given and is not Rect.Empty. It is
				// converted to render coordinates and then offset from the item's origin,
				// replacing the item's size with its own.
				if (subOffset.HasValue/* subOffset could be nullable, so we should test subOffset.HasValue first*/ && !subOffset.Value.IsEmpty)
				{
					subOffset = Panel.ConvertToRenderCoordinates(subOffset.Value);
					itemRect = new Rect(itemRect.X + subOffset.Value.X, itemRect.Y + subOffset.Value.Y, subOffset.Value.Width, subOffset.Value.Height);
				}

				BringIntoView(itemRect, changeZoomIfNecessary, completed);
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Zooms to the target zoom value around the given screen point.
		/// </summary>
		/// <param name="targetZoom">The zoom value to reach.</param>
		/// <param name="screenPoint">The screen point to anchor the zoom.</param>
		/// <param name="completed">The call back after the zoom completed.</param>
		public void ZoomAnimation(double targetZoom, Point screenPoint, Action completed)
		{
			this.BeginMoveStoryboard(screenPoint, null, targetZoom, completed);
		}

		private double CalculateMaxScaleForBitmapCache()
		{
			return ActualZoom;
		}
		#endregion


		#region CORE
		
		protected void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Gets or sets the width of the item.
		/// </summary>
		public double ItemWidth
		{
			get { return (double)GetValue(ItemWidthProperty); }
			set { SetValue(ItemWidthProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ItemWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemWidthProperty =
			DependencyProperty.Register("ItemWidth", typeof(double), typeof(C1ListViewer),
			new PropertyMetadata(double.NaN, OnItemWidthPropertyChanged));

		private static void OnItemWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1ListViewer;
			var oldValue = (double)e.OldValue;
			ctl.OnItemWidthChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the height of the item.
		/// </summary>
		public double ItemHeight
		{
			get { return (double)GetValue(ItemHeightProperty); }
			set { SetValue(ItemHeightProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ItemHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemHeightProperty =
			DependencyProperty.Register("ItemHeight", typeof(double), typeof(C1ListViewer),
			new PropertyMetadata(double.NaN, OnItemHeightPropertyChanged));

		private static void OnItemHeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1ListViewer;
			var oldValue = (double)e.OldValue;
			ctl.OnItemHeightChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the preview item content.
		/// </summary>
		public DataTemplate PreviewItemTemplate
		{
			get { return (DataTemplate)GetValue(PreviewItemTemplateProperty); }
			set { SetValue(PreviewItemTemplateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="PreviewItemTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PreviewItemTemplateProperty =
			DependencyProperty.Register("PreviewItemTemplate", typeof(DataTemplate), typeof(C1ListViewer),
			null);

		/// <summary>
		/// Gets or sets a value that indicates the offset view.
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Orientation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1ListViewer),
			new PropertyMetadata(Orientation.Vertical, OnOrientationPropertyChanged));

		private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1ListViewer;
			var oldValue = (Orientation)e.OldValue;
			ctl.OnOrientationChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the item would be refresh while the panel is scrolling.
		/// </summary>
		public bool RefreshWhileScrolling
		{
			get { return (bool)GetValue(RefreshWhileScrollingProperty); }
			set { SetValue(RefreshWhileScrollingProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="RefreshWhileScrolling"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RefreshWhileScrollingProperty =
			DependencyProperty.Register("RefreshWhileScrolling", typeof(bool), typeof(C1ListViewer),
			new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets a value that indicates the gap between viewport and item container.
		/// </summary>
		public double ViewportGap
		{
			get { return (double)GetValue(ViewportGapProperty); }
			set { SetValue(ViewportGapProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ViewportGap"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ViewportGapProperty =
			DependencyProperty.Register("ViewportGap", typeof(double), typeof(C1ListViewer),
			new PropertyMetadata(0.5));

		/// <summary>
		/// Gets or sets a value that indicates the gap between viewport and item container.
		/// </summary>
		public double ViewportPreviewGap
		{
			get { return (double)GetValue(ViewportPreviewGapProperty); }
			set { SetValue(ViewportPreviewGapProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ViewportPreviewGap"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ViewportPreviewGapProperty =
			DependencyProperty.Register("ViewportPreviewGap", typeof(double), typeof(C1ListViewer),
			new PropertyMetadata(5.0));

		/// <summary>
		/// Gets or sets a value that indicates the zoom value.
		/// </summary>
		public C1ZoomUnit Zoom
		{
			get { return (C1ZoomUnit)GetValue(ZoomProperty); }
			set { SetValue(ZoomProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Zoom"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ZoomProperty =
			DependencyProperty.Register("Zoom", typeof(C1ZoomUnit), typeof(C1ListViewer),
			new PropertyMetadata(new C1ZoomUnit(1.0), OnZoomPropertyChanged));

		private static void OnZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1ListViewer;
			var oldValue = (C1ZoomUnit)e.OldValue;
			ctl.OnZoomChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value that indicates the min zoom value.
		/// </summary>
		public double MinZoom
		{
			get { return (double)GetValue(MinZoomProperty); }
			set { SetValue(MinZoomProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="MinZoom"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinZoomProperty =
			DependencyProperty.Register("MinZoom", typeof(double), typeof(C1ListViewer),
			new PropertyMetadata(0.30, OnMinZoomPropertyChanged));

		private static void OnMinZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1ListViewer;
			var oldValue = (double)e.OldValue;
			ctl.OnMinZoomChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value that indicates the max zoom value.
		/// </summary>
		public double MaxZoom
		{
			get { return (double)GetValue(MaxZoomProperty); }
			set { SetValue(MaxZoomProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="MaxZoom"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxZoomProperty =
			DependencyProperty.Register("MaxZoom", typeof(double), typeof(C1ListViewer),
			new PropertyMetadata(3.0, OnMaxZoomPropertyChanged));

		private static void OnMaxZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1ListViewer;
			var oldValue = (double)e.OldValue;
			ctl.OnMaxZoomChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value that indicates whether zooming is enabled.
		/// </summary>
		public ZoomMode ZoomMode
		{
			get { return (ZoomMode)GetValue(ZoomModeProperty); }
			set { SetValue(ZoomModeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ZoomMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ZoomModeProperty =
			DependencyProperty.Register("ZoomMode", typeof(ZoomMode), typeof(C1ListViewer),
			new PropertyMetadata(ZoomMode.Enabled, OnZoomModePropertyChanged));

		private static void OnZoomModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1ListViewer;
			var oldValue = (ZoomMode)e.OldValue;
			ctl.OnZoomModeChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value that indicates the visibility of the vertical scroll bar.
		/// </summary>
		public ScrollBarVisibility VerticalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
			set { SetValue(VerticalScrollBarVisibilityProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="VerticalScrollBarVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
			DependencyProperty.Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(C1ListViewer),
			new PropertyMetadata(ScrollBarVisibility.Auto, OnVerticalScrollBarVisibilityPropertyChanged));

		private static void OnVerticalScrollBarVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1ListViewer;
			var oldValue = (ScrollBarVisibility)e.OldValue;
			ctl.OnVerticalScrollBarVisibilityChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value that indicates the visibility of the horizontal scroll bar.
		/// </summary>
		public ScrollBarVisibility HorizontalScrollBarVisibility
		{
			get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
			set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="HorizontalScrollBarVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
			DependencyProperty.Register("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(C1ListViewer),
			new PropertyMetadata(ScrollBarVisibility.Auto, OnHorizontalScrollBarVisibilityPropertyChanged));

		private static void OnHorizontalScrollBarVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1ListViewer;
			var oldValue = (ScrollBarVisibility)e.OldValue;
			ctl.OnHorizontalScrollBarVisibilityChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the manupaltion is enabled.
		/// </summary>
		public bool IsSwipeEnabled
		{
			get { return (bool)GetValue(IsSwipeEnabledProperty); }
			set { SetValue(IsSwipeEnabledProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="IsSwipeEnabled"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSwipeEnabledProperty =
			DependencyProperty.Register("IsSwipeEnabled", typeof(bool), typeof(C1ListViewer),
			new PropertyMetadata(true));

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	}
}
