/*
 * Virtualizes a list of items along one axis, horizontal or vertical. During measure it turns the
 * current Viewport into a range of item indexes, using cached per-item sizes and a default size
 * for items not yet measured. It then reuses, recycles or creates ListViewItemView containers so
 * that only that range is realized, and reports an estimated total extent. Arrange places each
 * child at its computed offset. Keyboard handlers move FocusIndex, skip disabled items, ask the
 * owner to scroll, and pass selection changes to Owner.HandleSelectedItem. Nearly every member
 * reads settings through Owner, so Owner must be assigned before layout or input reaches the
 * panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.WPF.Core;
using C1.DataCollection;

namespace C1.WPF.ListView
{
	/// <summary>
	/// C1ListView layout panel.
	/// </summary>
	public class ListViewPanel : Panel, INotifyPropertyChanged
	{
		/// <summary>
		/// Fallback length along the scroll axis. DefaultSize uses it when ItemWidth (horizontal)
		/// or ItemHeight (vertical) is NaN or not positive.
		/// </summary>
		internal const double DEFAULT_ITEM_WIDTH = 150;
		internal const double DEFAULT_ITEM_HEIGHT = 35;
		/// <summary>
		/// Realized containers keyed by item index. While a view is in this map its Index equals
		/// its key: GetOrCreateItem sets the index and RecycleItems resets it to -1 on removal.
		/// </summary>
		internal Dictionary<int, ListViewItemView> UsedItems { get; set; } = new Dictionary<int, ListViewItemView>();
		/// <summary>
		/// Containers taken out of use. They stay in Children but are hidden and non-interactive
		/// until GetOrCreateItem dequeues one for a new index.
		/// </summary>
		internal System.Collections.Generic.Queue<ListViewItemView> _recycleItems = new System.Collections.Generic.Queue<ListViewItemView>();
		/// <summary>
		/// Measured length along the scroll axis, keyed by item index. Indexes missing here count
		/// as DefaultSize, so offsets and total extent are estimates until items are measured. Only
		/// InvalidateCachedData or an empty measure clears entries.
		/// </summary>
		private Dictionary<int, double > _itemInfos = new Dictionary<int, double>();
		/// <summary>
		/// First and last indexes chosen by the last measure. CalculateIndexes narrows them to
		/// fully visible items for paging.
		/// </summary>
		private int _startIndex;
		private int _endIndex;
		/// <summary>
		/// Rect.Empty has infinite X and Y. MeasureOverride treats an infinite Top as "no viewport
		/// yet" and realizes nothing.
		/// </summary>
		private Rect _viewport = Rect.Empty;
		/// <summary>
		/// -1 means no item has keyboard focus.
		/// </summary>
		private int _focusIndex = -1;

		/// <summary>
		/// Initializes new instance of the <see cref="ListViewPanel" /> class.
		/// </summary>
		public ListViewPanel()
		{
		}
		/// <summary>
		/// Create is used to initializes a new instance of the <see cref="ListViewPanel" /> class.
		/// </summary>
		/// <param name="listview"></param>
		public ListViewPanel(C1ListView listview)
		{
			Owner = listview;
		}

		/// <summary>
		/// In vertical mode this is the widest desired width of any realized item. It only grows
		/// until InvalidateMaxContentWidth resets it.
		/// </summary>
		internal double MaxContentWidth { get; private set; }

		internal void InvalidateMaxContentWidth()
		{
			// The viewport is reset to a zero-size rect at the origin. The next measure therefore
			// realizes no items until a real viewport is assigned, because its loop needs
			// accumulated size below the viewport end.
			MaxContentWidth = 0;
			Viewport = new Rect();
			InvalidateCachedData();
			InvalidateMeasure();
		}

		internal int FocusIndex
		{
			get { return _focusIndex; }
			// The cursor is first cleared on the old index. It is then shown on the new item only
			// if that item is realized and the owner is in keyboard mode. Items realized later get
			// their cursor state in MeasureItems.
			set 
			{
				if (_focusIndex > -1)
				{
					UpdateCursor(_focusIndex, false);
				}
				_focusIndex = value; 
				if (_focusIndex > -1)
				{
					ListViewItemView item = GetViewPortItemByIndex(_focusIndex);
					if (item != null)
					{
						if (Owner.IsKeyboard)
						{
							item.IsCursor = true;
						}
						else
						{
							item.IsCursor = false;
						}
					}
				}
			}
		}

		internal bool IsHorizontal
		{
			get { return Owner.Orientation == Orientation.Horizontal; }
		}

		/// <summary>
		/// Length of an item that has no cached size, along the scroll axis for the current
		/// orientation.
		/// </summary>
		private double DefaultSize
		{
			get
			{
				if (IsHorizontal)
				{
					if (double.IsNaN(ItemWidth) || ItemWidth <= 0)
					{
						return DEFAULT_ITEM_WIDTH;
					}
					return ItemWidth;
				}
				else
				{
					if (double.IsNaN(ItemHeight) || ItemHeight <= 0)
					{
						return DEFAULT_ITEM_HEIGHT;
					}
					return ItemHeight;
				}
			}
		}

		/// <summary>
		/// Owner's items; every index field in this panel refers to positions in this collection.
		/// </summary>
		internal ListViewItemsCollection TotalItems
		{
			get
			{
				return Owner.Items;
			}
		}

		internal C1ListView Owner
		{
			get; set;
		}

		/// <summary>
		/// Emits event notification when a property value changes. For internal reference only.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		internal double ItemWidth
		{
			get
			{
				return Owner.ItemWidth;
			}
		}

		internal double ItemHeight
		{
			get
			{
				return Owner.ItemHeight;
			}
		}

		/// <summary>
		/// Gets the distance between the panel and its child content.
		/// </summary>
		public Thickness Padding
		{
			get 
			{
				return Owner.Padding;
			}
		}

		/// <summary>
		/// Gets the size of the viewport after which the loading of new visual content will occur.
		/// </summary>
		public double ViewportGap
		{
			get
			{
				return Owner.ViewportGap;
			}
		}

		/// <summary>
		/// Gets the size of the viewport after which the unloading of visual content will occur.
		/// </summary>
		public double ViewportPreviewGap
		{
			get
			{
				return Owner.ViewportPreviewGap;
			}
		}

		/// <summary>
		/// Visible area in panel coordinates. Left/Right are used in horizontal mode and Top/Bottom
		/// in vertical mode.
		/// </summary>
		internal Rect Viewport
        {
			get { return _viewport; }
			set {
				if(value != _viewport)
                {
					_viewport = value;
                }
			}
		}

		/// <summary>
		/// Raises the PropertyChanged event for a particular property. For internal reference only.
		/// </summary>
		/// <param name="propertyName">The name of the property that has changed.</param>
		protected void RaisePropertyChanged(string propertyName) 
		{
			// Copies nothing; a handler removed between the check and the call is not guarded
			// against here.
			if (PropertyChanged != null) 
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Handles the PreviewKeyUp event.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		/// <param name="forceSelection">Whether the focused item is selected in single selection mode.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal void HandlePreviewKeyUp(KeyEventArgs e, bool forceSelection = false)
		{

			// Selection happens on key release. The toggle flag is item?.IsSelected == false,
			// which is true only when the focused item is realized and unselected, so an
			// unrealized focused item passes false.
			switch (e.Key)
			{
				case Key.Enter:
				case Key.Space:
					var item = GetViewPortItemByIndex(FocusIndex);
					// For Single mode with forceSelection, Ctrl is forced on and Shift off,
					// whatever keys are actually held.
					if (forceSelection && Owner.SelectionMode == C1.WPF.Core.C1SelectionMode.Single)
					{
						Owner.HandleSelectedItem(FocusIndex, item?.IsSelected == false, true, false, false);
					}
					else
					{
						Owner.HandleSelectedItem(FocusIndex, item?.IsSelected == false, KeyboardEx.IsCtrlPressed(e), KeyboardEx.IsShiftPressed(e), false);
					}
					e.Handled = true;
					break;
				case Key.PageUp:
				case Key.PageDown:
				case Key.End:
				case Key.Home:
				case Key.Left:
				case Key.Up:
				case Key.Right:
				case Key.Down:
					// Arrow keys that cross the scroll axis return without setting Handled.
					if (e.Key == Key.Up || e.Key == Key.Down)
					{
						if (Owner.Orientation == Orientation.Horizontal)
						{
							return;
						}
					}

					if (e.Key == Key.Left || e.Key == Key.Right)
					{
						if (Owner.Orientation == Orientation.Vertical)
						{
							return;
						}
					}
					// With Shift held, only Multiple and SingleManual modes apply selection to the
					// focused item. Without Shift, only Multiple does, or Single when
					// forceSelection is set.
					if (KeyboardEx.IsShiftPressed(e))
					{
						if (FocusIndex > -1)
						{
							if (Owner.SelectionMode == C1.WPF.Core.C1SelectionMode.Multiple || Owner.SelectionMode == C1.WPF.Core.C1SelectionMode.SingleManual)
							{
								var targetItem = GetViewPortItemByIndex(FocusIndex);
								var isSelected = targetItem?.IsSelected == false;
								this.Owner.HandleSelectedItem(FocusIndex, isSelected, KeyboardEx.IsCtrlPressed(e), KeyboardEx.IsShiftPressed(e), false);
							}
						}
					}
					else
					{
						if (FocusIndex > -1)
						{
							var targetItem = GetViewPortItemByIndex(FocusIndex);
							if (Owner.SelectionMode == C1.WPF.Core.C1SelectionMode.Multiple)
							{
								var isSelected = targetItem?.IsSelected == false;
								Owner.HandleSelectedItem(FocusIndex, isSelected, KeyboardEx.IsCtrlPressed(e), KeyboardEx.IsShiftPressed(e), false);
							}
							else if (forceSelection && Owner.SelectionMode == C1.WPF.Core.C1SelectionMode.Single)
							{
								var isSelected = targetItem?.IsSelected == false;
								Owner.HandleSelectedItem(FocusIndex, isSelected, true, false, false);
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Handles the PreviewKeyDown event.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void HandlePreviewKeyDown(KeyEventArgs e)
		{
			// Keyboard mode is set before navigating, so the FocusIndex setter shows the cursor on
			// the new item.
			Owner.SetIsKeyboard(true, e.Key);
			NavigateItem(e);
		}

		internal void NavigateItem(KeyEventArgs e, bool isPerformSelect = true)
		{
			// This is the last valid index, not the count; it is -1 for an empty list.
			int totalItemCount = TotalItems.Count - 1;
			switch (e.Key)
			{
				case Key.Down:
					{
						if (!IsHorizontal)
						{
							e.Handled = true;
							if (FocusIndex >= totalItemCount)
							{
								return;
							}
							// With no focus (-1) the search starts at 0, otherwise at the next
							// index. Null or disabled items are skipped, and focus stays put when
							// no enabled item lies below.
							int index = FocusIndex < 0 ? 0 : FocusIndex + 1 ;
							bool found = false;
							for (int i = index; i <= totalItemCount; i++)
							{
								ListViewItem item = Owner.Items[i];
								if (item != null && item.IsEnabled == true)
								{
									index = i; found = true; break;
								}
							}
							if (!found) return;

							FocusIndex = index;
							var itemOffset = GetItemOffset(FocusIndex);
							// If the new item's top falls outside the viewport, the owner scrolls
							// to its index. If its bottom still overflows, a rect with Y = Top +
							// itemSize (capped at Bottom) is passed on. Example: viewport 0..100,
							// 35-high item at 90, 125 > 100, so Y = 35.
							if (itemOffset < this.Viewport.Top || itemOffset > this.Viewport.Bottom)
							{
								this.Owner.BringIndexIntoView(FocusIndex);
							}

							var itemSize = GetItemSizeByIndex(FocusIndex);
							if (itemOffset + itemSize > Viewport.Bottom)
							{
								var y = Viewport.Top + itemSize;
								if (y > Viewport.Bottom)
								{
									y = Viewport.Bottom;
								}

								Rect newViewport = new Rect() { Y = y };
								this.Owner.BringIntoView(newViewport);
							}
						}
					}
					break;
				case Key.Up:
					if (!IsHorizontal)
					{
						e.Handled = true;
						// Up with no focus or at index 0 only marks the key handled.
						if (FocusIndex <= 0)
						{
							return;
						}
						int index = FocusIndex < 0 ? 0 : FocusIndex - 1;
						bool found = false;
						for (int i = index; i > -1; i--)
						{
							ListViewItem item = Owner.Items[i];
							if (item != null && item.IsEnabled == true)
							{
								index = i; found = true; break;
							}
						}
						if (!found) return;

						FocusIndex = index;
						var itemOffset = GetItemOffset(FocusIndex);
						if (itemOffset < this.Viewport.Top || itemOffset > this.Viewport.Bottom)
						{
							this.Owner.BringIndexIntoView(FocusIndex);
						}

						var itemSize = GetItemSizeByIndex(FocusIndex);
						var deltaY = itemOffset - Viewport.Top;
						// The view scrolls back when the item's top is above the viewport or less
						// than one unit below it. The target Y is Top - itemSize, clamped at 0;
						// e.g. Top 100, size 35 gives 65.
						if (deltaY < 0 || (deltaY > 0 && deltaY < 1))
						{
							Rect newViewport = new Rect() { Y = Math.Max(0, Viewport.Top - itemSize) };
							this.Owner.BringIntoView(newViewport);
						}
					}
					break;
				case Key.Right:
					if (IsHorizontal)
					{
						e.Handled = true;
						if (FocusIndex >= totalItemCount)
						{
							return;
						}
						// Unlike Up/Down, Right and Left step one index without skipping disabled
						// items.
						FocusIndex++;
						var itemOffset = GetItemOffset(FocusIndex);
						if (itemOffset < Viewport.Left || itemOffset > Viewport.Right)
						{
							this.Owner.BringIndexIntoView(FocusIndex);
						}
						var itemSize = GetItemSizeByIndex(FocusIndex);
						var deltaX = itemOffset + itemSize;
						if (deltaX > Viewport.Right)
						{
							var x = Viewport.Left + itemSize;
							if (x > Viewport.Right)
							{
								x = Viewport.Right;
							}
							Rect newViewport = new Rect() { X = x };
							this.Owner.BringIntoView(newViewport);
						}
					}
					break;
				case Key.Left:
					if (IsHorizontal)
					{
						e.Handled = true;
						if (FocusIndex <= 0)
						{
							return;
						}
						FocusIndex--;
						var itemOffset = GetItemOffset(FocusIndex);
						if (itemOffset < Viewport.Left || itemOffset > Viewport.Right)
						{
							this.Owner.BringIndexIntoView(FocusIndex);
						}
						var itemSize = GetItemSizeByIndex(FocusIndex);
						var deltaX = itemOffset - Viewport.Left;
						if (deltaX < 0 || (deltaX > 0 && deltaX < 1))
						{
							Rect newViewport = new Rect() { X = Math.Max(0, Viewport.Left - itemSize) };
							this.Owner.BringIntoView(newViewport);
						}
					}
					break;
				case Key.PageDown:
					e.Handled = true;
					// A page is the number of fully visible items found by CalculateIndexes.
					if (FocusIndex == totalItemCount)
					{
						return;
					}
					this.CalculateIndexes(totalItemCount);
					var visibleItemCount = _endIndex - _startIndex + 1;
					var currentIndex = Math.Max(0, this.FocusIndex);
					// Example: start 10, end 19 gives 10 visible; focus 12 targets 22 (clamped to
					// the last index). A disabled target becomes the next enabled item or, failing
					// that, the previous one.
					var index2 = Math.Min(visibleItemCount + currentIndex, totalItemCount);
					CalculateNextIndex(ref index2);
					if (index2 > -1 && currentIndex != index2)
					{
						var current = currentIndex;
						FocusIndex = index2;
						// The scroll target keeps the focused item at the same position relative
						// to the first visible row. For the example above, 22 - (12 - 10) = 20.
						var shift = index2 - (current - _startIndex);
						var scrollToIndex = Math.Min(shift, totalItemCount);
						this.Owner.BringIndexIntoView(scrollToIndex);
					}
					break;
				case Key.PageUp:
					e.Handled = true;
					if (FocusIndex == 0)
					{
						return;
					}
					this.CalculateIndexes(totalItemCount);
					visibleItemCount = _endIndex - _startIndex + 1;
					currentIndex = Math.Max(0, this.FocusIndex);
					// The target is currentIndex - visibleItemCount, clamped at 0. The scroll
					// index is target - (current - start), also clamped at 0.
					index2 = Math.Max(currentIndex - visibleItemCount, 0);
					CalculateNextIndex(ref index2);
					if (index2 > -1 && currentIndex != index2)
					{
						var current = currentIndex;
						FocusIndex = index2;
						this.Owner.BringIndexIntoView(Math.Max(0, index2 - (current - _startIndex)));
					}
					break;
				case Key.Home:
					e.Handled = true;
					// Home goes to the first enabled item searching forward; End goes to the last
					// enabled item searching backward.
					JumpToItem(0, false);
					break;
				case Key.End:
					e.Handled = true;
					JumpToItem(totalItemCount, true);
					break;
			}
			// In Single mode a handled navigation key selects the newly focused item unless Ctrl
			// is held; Shift alone still selects.
			if (isPerformSelect && e.Handled && Owner.SelectionMode == C1.WPF.Core.C1SelectionMode.Single)
			{
				if ((KeyboardEx.IsShiftPressed(e) && !KeyboardEx.IsCtrlPressed(e))
					|| (!KeyboardEx.IsShiftPressed(e) && !KeyboardEx.IsCtrlPressed(e)))
				{
					Owner.HandleSelectedItem(FocusIndex, true, false, false, false);
				}
			}
		}

		/// <summary>
		/// Moves _startIndex forward from its current value to the first item whose offset is at or
		/// after the viewport start. Moves _endIndex backward to the last item that ends within the
		/// viewport end. If no item matches, the value is unchanged, so the result depends on
		/// measure having set both near the viewport.
		/// </summary>
		private void CalculateIndexes(int lastIndex)
		{
			var startOffset = IsHorizontal ? Viewport.Left : Viewport.Top;
			for (var i = _startIndex; i <= lastIndex; i++)
			{
				if(GetItemOffset(i) >= startOffset)
				{
					_startIndex = i;
					break;
				}
			}
			var endOffset = IsHorizontal ? Viewport.Right : Viewport.Bottom;
			for(var i = _endIndex; i > -1; i--)
			{
				if(GetItemOffset(i) + GetItemSize(i) <= endOffset)
				{
					_endIndex = i;
					break;
				}
			}
		}

		private void CalculateNextIndex(ref int nextIndex)
        {
			// An out-of-range index yields -1. A disabled item is replaced by the next available
			// index, or the previous one if none follows, and the result can still be -1.
			if (nextIndex < 0 || nextIndex >= TotalItems.Count)
			{
				nextIndex = -1;
				return;
			}
			if (Owner.Items[nextIndex].IsEnabled == false)
            {
				int next = Owner.GetNextAvailableItemIndex(nextIndex);
                if (next == -1)
                {
					next = Owner.GetPreviousAvailableItemIndex(nextIndex);
                }
				nextIndex = next;
            }
        }

		private void JumpToItem(int index, bool isUp)
        {
			// An out-of-range index does nothing. A disabled item is replaced searching backward
			// when isUp is true and forward otherwise, and focus is unchanged if the search
			// returns -1.
			if (index < 0 || index >= TotalItems.Count)
			{
				return;
			}
			if (Owner.Items[index].IsEnabled == false)
			{
				if (isUp)
                {
					index = Owner.GetPreviousAvailableItemIndex(index);
                }
                else
                {
					index = Owner.GetNextAvailableItemIndex(index);
				}
			}
			if (index > -1)
			{
				FocusIndex = index;
				Owner.BringIndexIntoView(FocusIndex);
			}
		}

		internal virtual ListViewItemView GetOrCreateItem(ListViewItem data, int itemIndex)
		{
			data.ListView = Owner;
			ListViewItemView viewItem;
			var isNew = false;

			// The existing container for this index is reused first, then a recycled one, and only
			// then is a new view created and added to Children.
			if (!this.UsedItems.TryGetValue(itemIndex, out viewItem))
			{
				if (this._recycleItems.TryDequeue(out viewItem))
				{
					// A recycled view was hidden and disabled by RecycleItems, so visibility and
					// interaction are restored here.
					viewItem.Index = itemIndex;
					viewItem.SetAlpha(1);
					viewItem.SetUserInteractionEnabled(true);
				}
				else
				{
					viewItem = new ListViewItemView();
					this.Children.Add(viewItem);
				}

				isNew = true;
			}

			// Preparation runs even for an already realized view, so its content and styles are
			// rebound to the current data.
			PrepareItem(viewItem, data);

			viewItem.Index = itemIndex;

			// Only newly placed views are registered and subscribed. RecycleItems detaches the
			// handler, so each view in use holds one subscription.
			if (isNew)
			{
				this.UsedItems.Add(viewItem.Index, viewItem);
				viewItem.CheckboxCheckedChanged += LvItem_CheckboxCheckedChanged;
			}

			return viewItem;
		}

		/// <summary>
		/// Checkbox toggles focus the item and forward the change. An already selected item passes
		/// Ctrl as true, so the toggle acts alone without the real modifier state. The last
		/// argument is true when the owner has no ItemsSource.
		/// </summary>
		private void LvItem_CheckboxCheckedChanged(object sender, EventArgs e)
		{
			var item = sender as ListViewItemView;
			var shift = KeyboardEx.IsMouseShiftPressed(e as RoutedEventArgs);
			var ctrl = KeyboardEx.IsMouseCtrlPressed(e as RoutedEventArgs);
			FocusIndex = item.Index;
			if (item.IsSelected)
			{
				Owner.HandleSelectedItem(item.Index, !item.IsSelected, true, shift, Owner.ItemsSource == null);
			}
			else
			{
				Owner.HandleSelectedItem(item.Index, !item.IsSelected, ctrl, shift, Owner.ItemsSource == null);
			}
			// If the owner did not record the index as checked, the view's selection and checkbox
			// are reverted to match.
			if (!Owner.IsChecked(item.Index))
			{
				item.IsSelected = false;
				item.RevertCheckboxCheckedChange();
			}
		}

		private void SetListViewItemSelected(int itemIndex, bool isShift)
		{
			// Only realized items are affected. The item is selected additively (Ctrl true), then
			// reverted if the owner did not accept the check.
			if (this.UsedItems.TryGetValue(itemIndex, out var item))
			{
				if (item != null)
				{
					Owner.HandleSelectedItem(itemIndex, true, true, isShift, false);
					if (!Owner.IsChecked(itemIndex))
					{
						item.IsSelected = false;
						item.RevertCheckboxCheckedChange();
					}
				}
			}
		}

		internal void PrepareItem(ListViewItemView itemView, ListViewItem item)
		{
			// Template order is selector result, then ItemTemplate. For group items with a
			// GroupStyle, the first group style's header template replaces both.
			DataTemplate template = Owner.ItemTemplateSelector?.SelectTemplate(item, itemView) ?? null;
			if (template == null)
			{
				template = Owner.ItemTemplate;
			}

			if (item is ListViewGroupItem && Owner.GroupStyle != null && Owner.GroupStyle.Any())
			{
				template = Owner.GroupStyle[0].HeaderTemplate;
				if (Owner.GroupStyle[0].ContainerStyle != null)
				{
					itemView.Style = Owner.GroupStyle[0].ContainerStyle;
				}
			}
			
			if (template != null)
			{
				itemView.ContentTemplate = template;
			}
			// The preview template falls back to the chosen content template.
			DataTemplate previewTemplate = Owner.PreviewItemTemplate ?? template;
			if (previewTemplate != null)
			{
				itemView.PreviewContentTemplate = previewTemplate;
			}
			object content = item.Content;
			itemView.Content = content;
			itemView.DataContext = content;

			// Content that is a FrameworkElement is not also used as preview content, since a WPF
			// element can have only one logical parent.
			if (content as FrameworkElement == null)
			{
				itemView.PreviewContent = content;
			}

			itemView.State = C1ListBoxItemState.Full;
			itemView.VerticalContentAlignment = Owner.VerticalContentAlignment;
			itemView.HorizontalAlignment = Owner.HorizontalAlignment;
			itemView.HorizontalContentAlignment = Owner.HorizontalContentAlignment;
			itemView.MouseOverBrush = Owner.MouseOverBrush;
			itemView.CursorBorderBrush = Owner.CursorBorderBrush;
			// The view's IsEnabled follows the data item's IsEnabled, which the navigation code
			// checks to skip items.
			itemView.SetBinding(UIElement.IsEnabledProperty, item, "IsEnabled");
			if (Owner.SelectedBackground != null)
			{
				itemView.SelectedBackground = Owner.SelectedBackground;
			}

			// Styles are assigned in order: group container style, ItemContainerStyle, then the
			// style selector, and the last assignment wins.
			if (Owner.ItemContainerStyle != null)
			{
				itemView.Style = Owner.ItemContainerStyle;
			}
			if (Owner.ItemContainerStyleSelector != null)
			{
				itemView.Style = Owner.ItemContainerStyleSelector.SelectStyle(item, this);
			}

			Owner.OnItemContainerLoaded(itemView);
		}

		internal void RebindItem(ListViewItem item)
		{
			// Only an item that is currently realized is re-prepared; otherwise nothing happens.
			var index = Owner.IndexOf(item);
			if (index != -1 && UsedItems.TryGetValue(index, out var listViewItemView))
			{
				PrepareItem(listViewItemView, item);
			}
		}

		/// <summary>
		/// Returns the cached size, or DefaultSize when the index has not been measured.
		/// </summary>
		private double GetItemSize(int index)
		{
			if (_itemInfos.TryGetValue(index, out var size))
            {
				return size;
            }
			else
            {
				return this.DefaultSize;
			}
		}
		internal virtual double GetItemOffset(int index)
		{
			// An item's offset is the sum of cached sizes below it plus DefaultSize for each
			// uncached lower index. Example: default 35, cache {0:50, 2:20}, index 3 gives (3 - 2)
			// * 35 + 70 = 105. Each call scans the whole cache.
			var items = this._itemInfos.Where(p => p.Key < index).ToList();

			return (index - items.Count) * DefaultSize + items.Sum(p => p.Value);
		}

		private int GetIndexAtPosition(bool start)
		{
			var itemCount = TotalItems.Count;
			var offset = IsHorizontal ? Viewport.Left : Viewport.Top;
			if (!start)
			{
				offset = IsHorizontal ? Viewport.Right : Viewport.Bottom;
			}
			// The index is first estimated as offset / DefaultSize and then corrected by walking
			// real sizes forward or backward. An estimate of 0 returns 0 at once.
			var index = Math.Min(itemCount, (int)Math.Floor(offset / DefaultSize));
			if (index == 0)
			{
				return 0;
			}

			index = Math.Min(itemCount - 1, index);
			var itemOffset = GetItemOffset(index);

			if (offset >= itemOffset)
			{
				for (var i = index; i < itemCount; i++)
				{
					var itemSize = GetItemSize(i);

					if (start)
					{
						if (itemOffset >= offset)
						{
							return i;
						}
					}
					else
					{
						// The end search returns the item before the first one reaching the
						// position. Example: all uncached, size 35, Bottom 100: estimate 2 at
						// offset 70, 70 + 35 >= 100, so 1 is returned, and MeasureItems adds one
						// to get 2.
						if ((itemOffset + itemSize) >= offset)
						{
							return i - 1;
						}
					}

					itemOffset += itemSize;
				}
			}
			else
			{
				for (var i = index - 1; i > -1; i--)
				{
					var itemSize = GetItemSize(i);

					if (start)
					{
						if (itemOffset == offset)
						{
							return i;
						}
						else if (itemOffset < offset)
						{
							return i + 1;
						}
					}
					else
					{
						if ((itemOffset - itemSize) <= offset)
						{
							return i - 1;
						}
					}

					itemOffset -= itemSize;
				}
			}


			// If the walk finds nothing, the end search returns the last index and the start
			// search returns 0.
			if (!start)
			{
				return itemCount - 1;
			}

			return 0;
		}

		internal void RecycleItems(int from, int to)
		{
			// A snapshot is taken because views are removed from UsedItems inside the loop.
			foreach (var itemView in UsedItems.Values.ToArray())
			{
				// Views outside [from, to] are unregistered, get Index -1, are hidden, lose their
				// handler and template, are queued once and reported to the owner as unloaded.
				if (itemView.Index < from || itemView.Index > to)
				{
					UsedItems.Remove(itemView.Index);
					itemView.Index = -1;

					itemView.SetAlpha(0);
					itemView.SetUserInteractionEnabled(false);

					itemView.CheckboxCheckedChanged -= LvItem_CheckboxCheckedChanged;
					itemView.ClearValue(ContentControl.ContentTemplateProperty);

					if (!_recycleItems.Contains(itemView))
					{
						_recycleItems.Enqueue(itemView);
					}

					Owner.OnItemContainerUnloaded(itemView);
				}
			}
		}

		private void MeasureItems(System.Windows.Size itemMeasureSize, out double totalSize)
		{
			totalSize = 0;
			double accumulatedSize = 0;
			var isFixedItemWidth = !double.IsNaN(ItemWidth);
			var isFixedItemHeight = !double.IsNaN(ItemHeight);
			int itemCount = TotalItems.Count;
			int oldUsedItemsSize = this.UsedItems.Count;
			bool isHorizontal = IsHorizontal;

			// One extra item is realized on each side of the visible range.
			this._startIndex = Math.Max(0, this.GetIndexAtPosition(true) - 1);
			this._endIndex = Math.Min(itemCount - 1, this.GetIndexAtPosition(false) + 1);

			// Out-of-range views are recycled before realizing, so they can be reused for the new
			// indexes.
			if (oldUsedItemsSize > 0)
			{
				this.RecycleItems(this._startIndex, this._endIndex);
			}

			if (this._startIndex > 0)
			{
				accumulatedSize = GetItemOffset(this._startIndex);
			}
			var viewportEndPoint = IsHorizontal ? this.Viewport.Right : this.Viewport.Bottom;
			// The loop stops once the accumulated length reaches the viewport end, so _endIndex
			// may not be reached.
			for (var i = this._startIndex; accumulatedSize < viewportEndPoint && i <= this._endIndex && i < itemCount;
				i++)
			{
				var item = GetOrCreateItem(TotalItems[i], i);
				item.IsSelected = Owner.IsSelectAll == true || Owner.IsChecked(i);
				item.IsCursor = i == FocusIndex && Owner.IsKeyboard;
				item.Measure(itemMeasureSize);
				item.ShowCheckBox = Owner.ShowCheckBoxes;
				if (isHorizontal)
				{
					accumulatedSize += !isFixedItemWidth ? item.DesiredSize.Width : ItemWidth;
				}
				else
				{
					accumulatedSize += !isFixedItemHeight ? item.DesiredSize.Height : ItemHeight;
				}
			}

			// Recycles any view past _endIndex; views below _startIndex are not touched by this
			// call.
			this.RecycleItems(int.MinValue, _endIndex);

			var itemSize = 0.0;
			// Sizes of all realized views are cached. Vertical mode also updates MaxContentWidth
			// from desired widths.
			foreach (var itemView in this.UsedItems.Values)
			{
				if (isHorizontal)
				{
					itemSize = !isFixedItemWidth ? itemView.DesiredSize.Width : ItemWidth;
				}
				else
				{
					itemSize = !isFixedItemHeight ? itemView.DesiredSize.Height : ItemHeight;
					MaxContentWidth = Math.Max(MaxContentWidth, itemView.DesiredSize.Width);
				}
				_itemInfos[itemView.Index] = itemSize;
			}
			// A fixed ItemWidth replaces the measured maximum width in vertical mode.
			if (!isHorizontal && isFixedItemWidth)
			{
				MaxContentWidth = ItemWidth;
			}
			// Total extent is cached sizes plus DefaultSize for the rest. Example: 100 items, 10
			// cached summing 400, default 35 gives 400 + 90 * 35 = 3550.
			totalSize = _itemInfos.Sum(x => x.Value);
			totalSize += (itemCount - _itemInfos.Count) * DefaultSize;
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			// With no owner, no items or no viewport, all containers and caches are dropped. Zero
			// is returned under an infinite constraint because WPF rejects an infinite desired
			// size.
			if (Owner == null || TotalItems == null || TotalItems.Count <= 0 || double.IsInfinity(this.Viewport.Top))
			{
				this._itemInfos?.Clear();
				this._recycleItems?.Clear();
				this.UsedItems?.Clear();
				this.Children.Clear();

				if (double.IsInfinity(availableSize.Width) || double.IsInfinity(availableSize.Height))
				{
					return new Size(0, 0);
				}
				return availableSize;
			}
			var measureSize = new Size(availableSize.Width, availableSize.Height);
			// Fixed item dimensions replace the available size when measuring each item.
			if (!double.IsNaN(ItemWidth))
			{
				measureSize.Width = ItemWidth;
			}
			if (!double.IsNaN(ItemHeight))
			{
				measureSize.Height = ItemHeight;
			}

			double totalSize;
			this.MeasureItems(measureSize, out totalSize);

			// Horizontal extent is total length by viewport height. Vertical extent is the wider
			// of viewport and content width by total length.
			if (IsHorizontal)
			{
				return new Size(totalSize, Viewport.Height);
			}
			else
			{
				return new Size(Math.Max(Viewport.Width, MaxContentWidth), totalSize);
			}
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (Owner == null)
				return finalSize;

			double sizeX, sizeY;
			var isFixedItemWidth = !double.IsNaN(ItemWidth);
			var isFixedItemHeight = !double.IsNaN(ItemHeight);
			double scrollbarSize = 0;
			// With right-aligned content, the cross-axis size is reduced by the scrollbar size
			// reported by the owner's ScrollViewer.
			if (Owner.HorizontalContentAlignment == HorizontalAlignment.Right)
			{
				scrollbarSize = Owner.ScrollViewer.GetScrollBarSize(!IsHorizontal);
			}
			// Every child is arranged, recycled ones included; their Index -1 puts them at offset
			// -DefaultSize. Sizes are kept at least 1.
			foreach (ListViewItemView item in Children)
			{
				if (IsHorizontal)
				{
					var offset = GetItemOffset(item.Index);

					sizeX = isFixedItemWidth ? ItemWidth : item.DesiredSize.Width;
					sizeY = isFixedItemHeight ? ItemHeight : Math.Max(item.DesiredSize.Height, finalSize.Height);
					item.Arrange(new Rect(Padding.Left + offset, Padding.Top, Math.Max(1, sizeX), Math.Max(1, sizeY - scrollbarSize)));
					offset += item.ActualWidth;
				}
				else
				{
					var offset = GetItemOffset(item.Index);

					sizeX = isFixedItemWidth ? ItemWidth : Math.Max(Viewport.Width, finalSize.Width);
					sizeY = isFixedItemHeight ? ItemHeight : item.DesiredSize.Height;

					var r = new Rect(Padding.Left, Padding.Top + offset, Math.Max(1, sizeX - scrollbarSize), Math.Max(1, sizeY));
					item.Arrange(r);
					offset += item.ActualHeight;
				}
			}

			return finalSize;
		}

		/// <summary>
		/// Returns null for any index that is not currently realized.
		/// </summary>
		internal ListViewItemView GetViewPortItemByIndex(int index)
        {
			if (this.UsedItems == null)
			{
				return null;
			}
			if (this.UsedItems.TryGetValue(index, out ListViewItemView view))
            {
				return view;
            }
            else
            {
				return null;
            }
        }


		/// <summary>
		/// Returns the cached size, else the realized view's actual size, else 0. Unlike
		/// GetItemSize, it never falls back to DefaultSize.
		/// </summary>
		internal double GetItemSizeByIndex(int index)
        {
			if (this._itemInfos == null || UsedItems == null)
            {
				return 0;
            }
			if (this._itemInfos.TryGetValue(index, out double size))
            {
				return size;
            }
			else
            {
				var item = GetViewPortItemByIndex(index);
				if (item != null)
				{
					if (!IsHorizontal)
					{
						return item.ActualHeight;
					}
					return item.ActualWidth;
				}
				else
				{
					return 0;
				}
            }
        }

		/// <summary>
		/// Drops every container and cached size; a new measure is needed to rebuild them.
		/// </summary>
		internal void InvalidateCachedData()
        {
			this.UsedItems.Clear();
			this.Children.Clear();
			this._itemInfos.Clear();
			this._recycleItems.Clear();
		}

		internal int GetItemIndex(object item)
        {
			if (this.UsedItems == null)
			{
				if (item is ListViewItem itemAsItem)
				{
					return Owner.IndexOf(itemAsItem);
				}
				else
				{
					itemAsItem = TotalItems.FirstOrDefault(x => x.Content.Equals(item));
					if (itemAsItem != null)
					{
						return Owner.IndexOf(itemAsItem);
					}
				}
			}
			else
			{
				// For a ListViewItem, a realized view wins when its content equals the item's
				// content and its key matches the owner's index, or the owner does not know the
				// item. With no realized views, items whose content equals the item itself are
				// searched. Otherwise the owner's index is returned.
				if (item is ListViewItem)
				{
					var viewItem = item as ListViewItem;
					var viewItemIndex = Owner.IndexOf(viewItem);
					if (this.UsedItems.Count > 0)
					{
						foreach (var key in UsedItems.Keys)
						{
							if (UsedItems[key] != null && UsedItems[key].Content != null)
							{
								if (UsedItems[key].Content.Equals(viewItem.Content) && (viewItemIndex < 0 || viewItemIndex == key))
								{ return key; }
								else if (UsedItems[key].Content.Equals(item))
								{ return key; }
							}
						}
					}
					else
                    {
						foreach (var _item in TotalItems)
                        {
							if (_item.Content.Equals(item))
							{
								return Owner.IndexOf(_item);
							}
						}
                    }
					return viewItemIndex;
				}
				// Other objects are matched by content, first among realized views and then among
				// all items, and -1 is returned if nothing matches.
				foreach (var key in UsedItems.Keys)
				{
					if (UsedItems[key] != null && UsedItems[key].Content != null && UsedItems[key].Content.Equals(item))
					{ return key; }
				}

				var matchItem = TotalItems.FirstOrDefault(x => x.Content != null && x.Content.Equals(item));
				if (matchItem != null)
				{
					return Owner.IndexOf(matchItem);
				}
			}
			return -1;
		}

		internal void UpdateCursor(int index, bool cursor)
        {
			// Only realized items change, and the cursor shows only in keyboard mode.
			if (index > -1)
			{
				var item = GetViewPortItemByIndex(index);
				if (item != null)
				{
					item.IsCursor = cursor && Owner.IsKeyboard;
				}
			}
		}

		internal void UpdateIsSelected(int index, bool selected)
		{
			if (index > -1)
			{
				var item = GetViewPortItemByIndex(index);
				if (item != null)
				{
					item.IsSelected = selected;
				}
				// Selecting an index also moves focus to it, which moves the cursor through the
				// FocusIndex setter.
				if (selected)
				{
					FocusIndex = index;
				}
			}
		}

		/// <summary>
		/// No work in this class; it is virtual so a derived panel can supply it.
		/// </summary>
		internal virtual void UpdateActualItemSize()
        {

        }

	}
}
