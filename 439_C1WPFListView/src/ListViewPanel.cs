/*
 * A virtualizing WPF panel for C1ListView that lays items out in one row or one column and creates
 * containers only for the indexes inside Viewport. MeasureOverride calls MeasureItems, which uses
 * GetIndexAtPosition to find the first and last visible indexes. It recycles containers outside
 * that range, then realizes and measures the visible ones through GetOrCreateItem and PrepareItem.
 * Each measured extent is cached in _itemInfos, while unmeasured indexes count as DefaultSize, and
 * ArrangeOverride places every child at GetItemOffset plus Padding. Key-down moves FocusIndex and
 * scrolls through the owner, key-up and checkbox changes pass selection to
 * Owner.HandleSelectedItem, and nothing is realized until Viewport holds a finite rectangle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.WPF.Core;
using System.Windows.Media.Effects;
using System.Collections;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Defines a panel for ListView to provide virtualizing rendering functionality.
    /// </summary>
    public class ListViewPanel : Panel, INotifyPropertyChanged
    {
        #region fields

        /// <summary>
        /// Fallback extents for indexes that have never been measured; width applies to horizontal
        /// layout and height to vertical layout.
        /// </summary>
        internal const double DEFAULT_ITEM_WIDTH = 150;
        internal const double DEFAULT_ITEM_HEIGHT = 35;

        /// <summary>
        /// Realized containers keyed by item index; each key must equal that container's Index,
        /// because RecycleItems removes entries by itemView.Index.
        /// </summary>
        internal Dictionary<int, ListViewItemView> UsedItems { get; set; } = new Dictionary<int, ListViewItemView>();
        /// <summary>
        /// Pool of released containers; they stay in Children and are only hidden with alpha 0 and
        /// disabled interaction until GetOrCreateItem dequeues them.
        /// </summary>
        internal Queue<ListViewItemView> _recycleItems = new Queue<ListViewItemView>();
        /// <summary>
        /// Measured extent along the scroll axis per item index; entries outlive recycling and are
        /// dropped only by InvalidateCachedData, so offsets of items scrolled past keep their real
        /// sizes.
        /// </summary>
        Dictionary<int, double> _itemInfos = new Dictionary<int, double>();
        /// <summary>
        /// -1 means no item has keyboard focus.
        /// </summary>
        int _focusIndex = -1;
        /// <summary>
        /// Rect.Empty has an infinite Top, which MeasureOverride treats as "no viewport yet" and
        /// answers by clearing all containers.
        /// </summary>
        Rect _viewport = Rect.Empty;

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the ListViewPanel class.
        /// </summary>
        public ListViewPanel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ListViewPanel class.
        /// </summary>
        /// <param name="listview"></param>
        public ListViewPanel(C1ListView listview)
        {
            // Nearly every member reads Owner without a null check; only MeasureOverride guards
            // against a missing owner.
            Owner = listview;
        }

        #endregion ctor

        #region internal

        internal double MaxContentWidth { get; private set; }

        /// <summary>
        /// Resets the widest-item width, replaces Viewport with a zero rectangle at the origin and
        /// drops every cached container and size. Until Viewport is assigned again, the far edge is
        /// 0, so the realizing loop in MeasureItems creates no items.
        /// </summary>
        internal void InvalidateMaxContentWidth()
        {
            MaxContentWidth = 0;
            Viewport = new();
            InvalidateCachedData();
            InvalidateMeasure();
        }

        /// <summary>
        /// The setter clears the cursor on the previously focused container, stores the new index
        /// without any range check, and shows the cursor on the new container only if it is
        /// realized and the owner is in keyboard mode.
        /// </summary>
        internal int FocusIndex
        {
            get
            {
                return _focusIndex;
            }
            set
            {
                if (_focusIndex > -1)
                    UpdateCursor(_focusIndex, false);
                _focusIndex = value;
                if (_focusIndex > -1)
                {
                    var itemView = GetViewPortItemByIndex(_focusIndex);
                    if (itemView != null)
                    {
                        if (Owner.IsKeyboard)
                            itemView.IsCursor = true;
                        else
                            itemView.IsCursor = false;
                    }
                        
                }
            }
        }

        internal bool IsHorizontal => Owner.Orientation == Orientation.Horizontal;

        /// <summary>
        /// Used wherever an index has no entry in _itemInfos.
        /// </summary>
        internal double DefaultSize => IsHorizontal ? DEFAULT_ITEM_WIDTH : DEFAULT_ITEM_HEIGHT; 

        internal ListViewItemsCollection TotalItems => Owner.Items;

        internal C1ListView Owner { get; set; }

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        internal double ItemWidth => Owner.ItemWidth;
        internal double ItemHeight => Owner.ItemHeight;
        public Thickness Padding => Owner.Padding;
        public double ViewportGap => Owner.ViewportGap;
        public double ViewportPreviewGap => Owner.ViewportPreviewGap;
        /// <summary>
        /// Visible area in panel coordinates; its Top and Bottom (vertical) or Left and Right
        /// (horizontal) decide which indexes get realized. Assigning it does not invalidate
        /// measure, so callers have to do that themselves.
        /// </summary>
        internal Rect Viewport
        {
            get => _viewport;
            set
            {
                if (value != _viewport)
                {
                    _viewport = value;
                }
            }
        }

        #endregion internal

        #region protected

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property that changed.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion protected

        #region public

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal void HandlePreviewKeyUp(KeyEventArgs e)
        {
            // Selection for navigation keys is applied on key-up, after NavigateItem moved
            // FocusIndex on key-down. Arrow keys across the layout axis are ignored. With Shift,
            // selection extends in both multiple-select modes; without Shift, only in
            // ExtendedMultipleSelect.
            switch (e.Key)
            {
                case Key.PageUp:
                case Key.PageDown:
                case Key.End:
                case Key.Home:
                case Key.Up:
                case Key.Down:
                case Key.Left:
                case Key.Right:
                    {
                        if (e.Key == Key.Left || e.Key == Key.Right)
                        {
                            if (Owner.Orientation == Orientation.Vertical)
                                return;
                        }
                        if (e.Key == Key.Up || e.Key == Key.Down)
                        {
                            if (Owner.Orientation == Orientation.Horizontal)
                                return;
                        }
                        if (e.IsShiftPressed())
                        {
                            if (FocusIndex > -1 && (Owner.SelectionMode == C1SelectionMode.ExtendedMultipleSelect || Owner.SelectionMode == C1SelectionMode.SimpleMultipleSelect))
                            {
                                var itemView = GetViewPortItemByIndex(FocusIndex);
                                // The requested state is true only when the focused container is
                                // realized and not selected; for an unrealized index, the null
                                // container yields false.
                                Owner.HandleSelectedItem(FocusIndex, itemView?.IsSelected == false, e.IsCtrlPressed(), e.IsShiftPressed());
                            }
                        }
                        else
                        {
                            if (FocusIndex > -1 && Owner.SelectionMode == C1SelectionMode.ExtendedMultipleSelect)
                            {
                                var itemView = GetViewPortItemByIndex(FocusIndex);
                                Owner.HandleSelectedItem(FocusIndex, itemView?.IsSelected == false, e.IsCtrlPressed(), e.IsShiftPressed());
                            }
                        }
                    }
                    break;
                // Space and Enter toggle the focused item in every selection mode. With no focus,
                // FocusIndex -1 is still passed to HandleSelectedItem, and the requested state is
                // false because no container is found.
                case Key.Space:
                case Key.Enter:
                    {
                        var itemView = GetViewPortItemByIndex(FocusIndex);
                        Owner.HandleSelectedItem(FocusIndex, itemView?.IsSelected == false, e.IsCtrlPressed(), e.IsShiftPressed());                       
                        e.Handled = true;
                    }
                    break;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public virtual void HandlePreviewKeyDown(KeyEventArgs e)
        {
            // Switching to keyboard mode is what lets FocusIndex and MeasureItems draw the cursor
            // on the focused container.
            Owner.IsKeyboard = true;
            NavigateItem(e);
        }

        /// <summary>
        /// Moves FocusIndex for arrow, paging, Home and End keys and scrolls the owner to keep it
        /// visible. Cases that exit early through return also skip the single-selection step at the
        /// end.
        /// </summary>
        internal void NavigateItem(KeyEventArgs e, bool isPerformSelect = true)
        { 
            int totalCount = TotalItems.Count;
            int itemsPerPage;
            int itemIndexAtPosition;
            switch (e.Key)
            {
                // Down searches forward from the item after the focus, or from 0 when nothing is
                // focused, for the first non-null enabled item. For example, with focus 2, items 3
                // and 4 disabled and 5 enabled, focus moves to 5. If no enabled item follows,
                // focus stays put.
                case Key.Down:
                {
                    if (!IsHorizontal)
                    {
                        e.Handled = true;
                        if (FocusIndex >= totalCount - 1)
                            return;
                        else
                        {
                            int nextValidIndex = FocusIndex < 0 ? 0 : FocusIndex + 1;
                            bool isValid = false;
                            for (int i = nextValidIndex; i < totalCount; i++)
                            {
                                var nextItem = Owner.Items[i];
                                if (nextItem != null)
                                {
                                    if (nextItem.IsEnabled)
                                    {
                                        nextValidIndex = i;
                                        isValid = true;
                                        break;
                                    }
                                }
                            }
                            if (!isValid)
                                return;
                            FocusIndex = nextValidIndex;

                            // If the item's leading edge lies outside the viewport, the owner
                            // scrolls to its index. If its trailing edge passes Viewport.Bottom, a
                            // zero-size rect at Viewport.Top plus the item size (capped at Bottom)
                            // is brought into view. With Viewport 0–350 and an item at 330 of size
                            // 35, the end 365 exceeds 350, so rect.Y becomes 35.
                            double itemOffset = GetItemOffset(FocusIndex);
                            if (itemOffset < Viewport.Top || itemOffset > Viewport.Bottom)
                                Owner.BringIndexIntoView(FocusIndex, null, true, null);
                            double size = GetItemSizeByIndex(FocusIndex);
                            if (itemOffset + size > Viewport.Bottom)
                            {
                                double offset = Viewport.Top + size;
                                if (offset > Viewport.Bottom)
                                    offset = Viewport.Bottom;
                                Rect rect = new Rect();
                                rect.Y = offset;
                                Owner.BringIntoView(rect, smoothScroll: true);
                            }
                        }
                    }
                }
                break;
                // Up mirrors Down, walking backwards to the nearest enabled item; it stops at
                // index 0 or when nothing is focused.
                case Key.Up:
                {
                    if (!IsHorizontal)
                    {
                        e.Handled = true;
                        if (FocusIndex <= 0)
                            return;
                        var preIndex = FocusIndex < 0 ? 0 : FocusIndex - 1;
                        bool isValid = false;
                        for (int i = preIndex; i > -1; i--)
                        {
                            var preItem = Owner.Items[i];
                            if (preItem != null)
                            {
                                if (preItem.IsEnabled)
                                {
                                    isValid = true;
                                    preIndex = i;
                                    break;
                                }
                            }
                        }
                        if (!isValid)
                            return;
                        FocusIndex = preIndex;

                        double itemOffset = GetItemOffset(FocusIndex);
                        if (itemOffset < Viewport.Top || itemOffset > Viewport.Bottom)
                            Owner.BringIndexIntoView(FocusIndex, null, true, null);
                        double size = GetItemSizeByIndex(FocusIndex);
                        // Offset is made relative to the viewport top. An item starting above the
                        // top, or less than one pixel below it, triggers a scroll to one item size
                        // above the top, clamped at 0. For example, with Top 100, size 35 and item
                        // offset 99.5, the relative offset is -0.5, so rect.Y becomes 65.
                        itemOffset -= Viewport.Top;
                        if (itemOffset < 0 || (itemOffset > 0 && itemOffset < 1))
                        {
                            Rect rect = new Rect();
                            rect.Y =  Math.Max(0, Viewport.Top - size);
                            Owner.BringIntoView(rect, true);
                        }
                    }
                }
                break;
                // Unlike Up and Down, Right and Left step by exactly one index and do not skip
                // disabled items.
                case Key.Right:
                {
                    if (IsHorizontal)
                    {
                        e.Handled = true;
                        if (FocusIndex >= totalCount - 1)
                            return;
                        else
                            FocusIndex++;

                        double itemOffset = GetItemOffset(FocusIndex);
                        if (itemOffset < Viewport.Left || itemOffset > Viewport.Right)
                            Owner.BringIndexIntoView(FocusIndex, null, true, null);
                        double size = GetItemSizeByIndex(FocusIndex);
                        if (itemOffset + size > Viewport.Right)
                        {
                            double maxOffset = Viewport.Left + size;
                            if (maxOffset > Viewport.Right)
                                maxOffset = Viewport.Right;
                            Rect rect = new Rect();
                            rect.X = maxOffset;
                            Owner.BringIntoView(rect, smoothScroll: true);
                        }
                    }
                }
                break;
                case Key.Left:
                {
                    if (IsHorizontal)
                    {
                        e.Handled = true;
                        if (FocusIndex <= 0)
                            return;
                        else
                            FocusIndex--;

                        double itemOffset = GetItemOffset(FocusIndex);
                        if (itemOffset < Viewport.Left || itemOffset > Viewport.Right)
                            Owner.BringIndexIntoView(FocusIndex, null, true, null);
                        double size = GetItemSizeByIndex(FocusIndex);
                        itemOffset -= Viewport.Left;
                        if (itemOffset < 0 || (itemOffset > 0 && itemOffset < 1))
                        {
                            Rect rect = new Rect();
                            rect.X = Math.Max(0, Viewport.Left - size);
                            Owner.BringIntoView(rect, true);
                        }
                    }
                }
                break;
                // PageDown focuses the item just after the one at the viewport's far edge; when
                // that edge item is already last, nothing changes.
                case Key.PageDown:
                    e.Handled = true;
                    itemIndexAtPosition = GetIndexAtPosition(false);
                    if (itemIndexAtPosition >= totalCount - 1)
                        return;
                    else
                        FocusIndex = ++itemIndexAtPosition;
                    Owner.BringIndexIntoView(FocusIndex, null, true, null);
                    break;
                // PageUp treats the distance between the first and last visible indexes as a page
                // and moves that far back from the first visible item. For example, with first 10
                // and last 20, focus becomes max(0, 10 − 10) = 0. It does nothing when the first
                // visible item is already index 0.
                case Key.PageUp:
                    e.Handled = true;
                    int prePageFocusIndex = GetIndexAtPosition(true);
                    if (prePageFocusIndex == 0)
                        return;
                    itemIndexAtPosition = GetIndexAtPosition(false);
                    itemsPerPage = itemIndexAtPosition - prePageFocusIndex;
                    FocusIndex = Math.Max(0, prePageFocusIndex - itemsPerPage);
                    Owner.BringIndexIntoView(FocusIndex, null, true, null);
                    break;
                case Key.Home:
                    e.Handled = true;
                    FocusIndex = 0;
                    Owner.BringIndexIntoView(FocusIndex, null, true, null);
                    break;
                // With an empty list this sets FocusIndex to -1, the same as no focus.
                case Key.End:
                    e.Handled = true;
                    FocusIndex = totalCount - 1;
                    Owner.BringIndexIntoView(FocusIndex, null, true, null);
                    break;
            }
            // In Single mode, moving the focus also selects the focused item.
            if (e.Handled & isPerformSelect)
            {
                if (Owner.SelectionMode == C1SelectionMode.Single)
                    SetListViewItemSelected(FocusIndex, e.IsShiftPressed());
            }
        }

        /// <summary>
        /// Returns the realized container for itemIndex, or reuses a pooled one, or creates a new
        /// one and adds it to Children. needMeasure is true only for a container newly tied to this
        /// index. Only then is it registered and subscribed, and since RecycleItems unsubscribes,
        /// each realized container carries one handler.
        /// </summary>
        internal virtual ListViewItemView GetOrCreateItem(ListViewItem data, int itemIndex, out bool needMeasure)
        {
            data.ListView = Owner;
            needMeasure = false;
            if (!UsedItems.TryGetValue(itemIndex, out ListViewItemView itemView))
            {
                if (_recycleItems.TryDequeue(out itemView))
                {
                    itemView.Index = itemIndex;
                    itemView.SetAlpha(1);
                    itemView.SetUserInteractionEnabled(true);
                }
                else
                {
                    itemView = new ListViewItemView();
                    Children.Add(itemView);
                }
                needMeasure = true;
            }
            PrepareItem(itemView, data);
            itemView.Index = itemIndex;
            if (needMeasure)
            {
                UsedItems.Add(itemView.Index, itemView);
                itemView.CheckboxCheckedChanged += LvItem_CheckboxCheckedChanged;
            }
            return itemView;
        }

        /// <summary>
        /// Makes the clicked item the focus and asks the owner to flip its selection, passing the
        /// opposite of the container's current IsSelected. When the container is selected, ctrl is
        /// forced true. If the owner then does not report the index as checked, the container's
        /// selection and checkbox are reverted so the visual matches the owner.
        /// </summary>
        private void LvItem_CheckboxCheckedChanged(object sender, EventArgs e)
        {
            var item = sender as ListViewItemView;
            var shift = (e as RoutedEventArgs).IsMouseShiftPressed();
            var ctrl = (e as RoutedEventArgs).IsMouseCtrlPressed();
            FocusIndex = item.Index;
            if (item.IsSelected)
            {
                Owner.HandleSelectedItem(item.Index, !item.IsSelected, true, shift);
            }
            else
            {
                Owner.HandleSelectedItem(item.Index, !item.IsSelected, ctrl, shift);
            }

            if (!Owner.IsChecked(item.Index))
            {
                item.IsSelected = false;
                item.RevertCheckboxCheckedChange();
            }
        }

        /// <summary>
        /// Only acts when the index is realized: it asks the owner to select with ctrl set, then
        /// undoes the visual state if the owner did not accept the check.
        /// </summary>
        private void SetListViewItemSelected(int itemIndex, bool isShift)
        {
            if (UsedItems.TryGetValue(itemIndex, out ListViewItemView itemView) && itemView != null)
            {
                Owner.HandleSelectedItem(itemIndex, true, true, isShift);
                if (!Owner.IsChecked(itemIndex))
                {
                    itemView.IsSelected = false;
                    itemView.RevertCheckboxCheckedChange();
                }
            }
        }

        /// <summary>
        /// Template order: the selector's choice, else ItemTemplate; group items then take the
        /// first GroupStyle's HeaderTemplate regardless. Style order: group container style, then
        /// ItemContainerStyle, then the style selector's result overrides both, even when that
        /// result is null. PreviewContent is set only for non-element content, since a WPF element
        /// can have only one visual parent.
        /// </summary>
        internal void PrepareItem(ListViewItemView itemView, ListViewItem item)
        {
            var dataTemplateSelector = Owner.ItemTemplateSelector;
            DataTemplate dataTemplate = dataTemplateSelector?.SelectTemplate(item, itemView);

            if (dataTemplate == null)
            {
                dataTemplate = Owner.ItemTemplate;
            }
            if (item is ListViewGroupItem && Owner.GroupStyle != null && Owner.GroupStyle.Any())
            {
                dataTemplate = Owner.GroupStyle[0].HeaderTemplate;
                if (Owner.GroupStyle[0].ContainerStyle != null)
                    itemView.Style = Owner.GroupStyle[0].ContainerStyle;
            }
            if (dataTemplate != null)
                itemView.ContentTemplate = dataTemplate;
            var previewTemplate = Owner.PreviewItemTemplate ?? dataTemplate;
            if (previewTemplate != null)
                itemView.PreviewContentTemplate = previewTemplate;
            var content = item.Content;
            itemView.Content = content;
            itemView.DataContext = content;
            if (!(content is FrameworkElement))
            {
                itemView.PreviewContent = content;
            }
            itemView.State = C1ListBoxItemState.Full;
            itemView.VerticalContentAlignment = Owner.VerticalContentAlignment;
            itemView.HorizontalAlignment = Owner.HorizontalAlignment;
            itemView.HorizontalContentAlignment = Owner.HorizontalContentAlignment;
            itemView.MouseOverBrush = Owner.MouseOverBrush;
            itemView.CursorBorderBrush = Owner.CursorBorderBrush;
            itemView.IsEnabled = item.IsEnabled;
            if (Owner.SelectedBackground != null)
            {
                itemView.SelectedBackground = Owner.SelectedBackground;
            }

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

        /// <summary>
        /// Reapplies templates and content to an item's container; does nothing when the item is
        /// not in the list or its index is not realized.
        /// </summary>
        internal void RebindItem(ListViewItem item)
        {
            int index = TotalItems.IndexOf(item);
            if (index == -1)
                return;
            if (UsedItems.TryGetValue(index, out var itemView))
            {
                PrepareItem(itemView, item);
            }
        }

        /// <summary>
        /// Measured extent for the index, or DefaultSize if it was never measured.
        /// </summary>
        double GetItemSize(int index)
        {
            if (_itemInfos.TryGetValue(index, out var size))
            {
                return size;
            }
            return DefaultSize;
        }


        /// <summary>
        /// The offset is the sum of cached sizes for lower indexes plus DefaultSize for each
        /// uncached lower index. For example, with DefaultSize 35 and cache {0:50, 2:20}, index 4
        /// gives (4 − 2) × 35 + 70 = 140. The whole cache is scanned on every call, and Padding is
        /// not included.
        /// </summary>
        internal virtual double GetItemOffset(int index)
        {
            var validInfos = _itemInfos.Where(p => p.Key < index).ToList();
            return ((index - validInfos.Count) * DefaultSize) + validInfos.Sum(p => p.Value);
        }

        /// <summary>
        /// Finds the index whose span contains the viewport's leading edge (start true) or trailing
        /// edge. A guess of floor(position / DefaultSize) is corrected by walking forward or
        /// backward with real sizes. For example, all unmeasured, DefaultSize 35 and position 100
        /// give guess 2 at offset 70, and 70 + 35 ≥ 100 returns 2. Results are clamped to total − 1
        /// or 0.
        /// </summary>
        internal int GetIndexAtPosition(bool start)
        {
            int total = TotalItems.Count;
            double scrollPos = IsHorizontal ? Viewport.Left : Viewport.Top;
            if (!start)
                scrollPos = IsHorizontal ? Viewport.Right : Viewport.Bottom;
            int testScrollPos = (int)Math.Floor(scrollPos / DefaultSize);
            double testOffset = GetItemOffset(testScrollPos);
            if (scrollPos >= testOffset)
            {
                for (int i = testScrollPos; i < total; i++)
                {
                    double itemSize = GetItemSize(i);
                    if (testOffset + itemSize >= scrollPos)
                        return i;

                    testOffset += itemSize;
                    if (testOffset >= scrollPos)
                        return i + 1;
                }
                return total - 1;
            }
            else
            {
                // Reached when cached sizes before the guess exceed the default. For example, with
                // cache {0:50, 1:50} and position 80, the guess 2 has offset 100; stepping back,
                // 100 − 50 ≤ 80 returns 1, whose span 50–100 holds 80.
                for (int i = testScrollPos - 1; i > -1; i--)
                {
                    double itemSize = GetItemSize(i);
                    if (testOffset - itemSize <= scrollPos)
                        return i;

                    testOffset -= itemSize;
                    if (testOffset <= scrollPos)
                        return i - 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Releases every realized container whose index is outside [from, to]: it loses its index,
        /// is hidden and disabled, is unsubscribed, has its template cleared, is queued once in the
        /// pool and is reported to the owner. The snapshot with ToArray allows removing entries
        /// from UsedItems while looping.
        /// </summary>
        internal void RecycleItems(int from, int to)
        {
            foreach (var itemView in UsedItems.Values.ToArray())
            {
                if (itemView.Index < from || itemView.Index > to)
                {
                    UsedItems.Remove(itemView.Index);
                    itemView.Index = -1;
                    itemView.SetAlpha(0);
                    itemView.SetUserInteractionEnabled(false);
                    itemView.CheckboxCheckedChanged -= LvItem_CheckboxCheckedChanged;
                    itemView.ClearValue(ContentControl.ContentTemplateProperty);
                    if (!_recycleItems.Contains(itemView))
                        _recycleItems.Enqueue(itemView);
                    Owner.OnItemContainerUnloaded(itemView);
                }
            }
        }

        /// <summary>
        /// Computes the visible index range, recycles containers outside it, then realizes and
        /// measures from the first visible index. This continues until the accumulated extent
        /// reaches the viewport's far edge, the last visible index is passed, or the items run out.
        /// Afterwards, every realized size is cached and the total extent is estimated.
        /// </summary>
        void MeasureItems(Size itemMeasureSize, out double totalSize)
        {
            totalSize = 0;
            double totalItemSize = 0;

            var totalCount = TotalItems.Count;
            var usedCount = UsedItems.Count;
            var isHorizontal = IsHorizontal;
            var start = GetIndexAtPosition(true);
            var end = GetIndexAtPosition(false);

            if (usedCount > 0)
            {
                RecycleItems(start, end);
            }
            // The running extent starts at the first visible item's offset, so it can be compared
            // with the viewport's absolute far edge.
            if (start > 0)
                totalItemSize = GetItemOffset(start);

            var total = IsHorizontal ? Viewport.Right : Viewport.Bottom;

            for (; totalItemSize < total && start <= end && start < totalCount; start++)
            {
                ListViewItemView itemView = GetOrCreateItem(TotalItems[start], start, out var needMeasure);
                // Selection and cursor visuals are refreshed from the owner on every measure,
                // because recycled containers may carry stale state; select-all overrides per-item
                // checks.
                itemView.IsSelected = Owner.IsSelectAll == true || Owner.IsChecked(start);
                itemView.IsCursor = start == FocusIndex && Owner.IsKeyboard;
                itemView.Measure(itemMeasureSize);

                itemView.ShowCheckBox = Owner.ShowCheckBoxes;
                // A fixed ItemWidth or ItemHeight, when not NaN, takes precedence over the desired
                // size.
                if (isHorizontal)
                    totalItemSize += double.IsNaN(ItemWidth) ? itemView.DesiredSize.Width: ItemWidth;
                else
                    totalItemSize += double.IsNaN(ItemHeight)? itemView.DesiredSize.Height : ItemHeight;
            }

            // Releases any container still realized beyond the last visible index.
            RecycleItems(int.MinValue, end);

            double calSize = 0;
            foreach (var itemView in UsedItems.Values)
            {
                if (isHorizontal)
                    calSize = double.IsNaN(ItemWidth) ? itemView.DesiredSize.Width : ItemWidth;
                else
                {
                    calSize = double.IsNaN(ItemHeight) ? itemView.DesiredSize.Height : ItemHeight;
                    // In vertical layout, the widest desired width seen is kept and never shrinks
                    // until InvalidateMaxContentWidth resets it.
                    MaxContentWidth = Math.Max(MaxContentWidth, itemView.DesiredSize.Width);
                }
                _itemInfos[itemView.Index] = calSize;
            }
            if (!isHorizontal && !double.IsNaN(ItemWidth))
                MaxContentWidth = ItemWidth;
            // Total extent is the cached sizes plus DefaultSize for each uncached item. For
            // example, 100 items with 10 cached summing to 400 and DefaultSize 35 give 400 + 90 ×
            // 35 = 3550.
            totalSize = _itemInfos.Sum(x => x.Value);
            totalSize = totalSize + (totalCount - _itemInfos.Count) * DefaultSize;
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(Size availableSize)
        {
            // With no owner, no items or an unset (empty) viewport, all containers and caches are
            // dropped. The panel then reports zero under an infinite constraint and otherwise
            // fills the space offered.
            if(Owner == null || TotalItems == null || TotalItems.Count <= 0 || double.IsInfinity(Viewport.Top))
            {
                _itemInfos.Clear();
                _recycleItems.Clear();
                UsedItems.Clear();
                Children.Clear();
                if (double.IsInfinity(availableSize.Width) || double.IsInfinity(availableSize.Height))
                    return new Size(0, 0);
                else
                    return availableSize;
            }

            // A fixed item size replaces the available size in that dimension as the measure
            // constraint.
            Size itemMeasureSize = new Size(availableSize.Width, availableSize.Height);
            if (!double.IsNaN(ItemWidth))
                itemMeasureSize.Width = ItemWidth;
            if (!double.IsNaN(ItemHeight))
                itemMeasureSize.Height = ItemHeight;

            MeasureItems(itemMeasureSize, out double totalSize);
            // Horizontal layout reports the item extent by viewport height; vertical layout
            // reports the wider of viewport and widest item by the item extent. Padding is not
            // added here.
            if (IsHorizontal)
            {
                return new Size(totalSize, Viewport.Height);
            }
            else
            {
                return new Size(Math.Max(Viewport.Width, MaxContentWidth), totalSize);
            }
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Size finalSize)
        {
            bool fixedItemWidth = !double.IsNaN(ItemWidth);
            bool fixedItemHeight = !double.IsNaN(ItemHeight);
            // All children are arranged, including pooled ones; their Index -1 makes GetItemOffset
            // return -DefaultSize, so they sit one default length before the start while hidden.
            foreach (ListViewItemView itemView in Children)
            {
                double offset;
                double itemWidth;
                double itemHeight;
                if (IsHorizontal)
                {
                    offset = GetItemOffset(itemView.Index);
                    itemWidth = fixedItemWidth? ItemWidth: itemView.DesiredSize.Width;
                    // Without a fixed height, horizontal items stretch to at least the final panel
                    // height.
                    itemHeight = fixedItemHeight? ItemHeight : Math.Max(itemView.DesiredSize.Height, finalSize.Height);
                        
                    // Extents are clamped to at least 1 so no child is arranged with zero size.
                    itemView.Arrange(new Rect(Padding.Left + offset, Padding.Top, Math.Max(1, itemWidth), Math.Max(1, itemHeight)));

                    offset += itemView.ActualWidth;
                }
                else
                {
                    offset = GetItemOffset(itemView.Index);
                    // Without a fixed width, vertical items span the wider of the viewport and the
                    // final panel width.
                    itemWidth = fixedItemWidth ? ItemWidth : Math.Max(Viewport.Width, finalSize.Width);
                    itemHeight = fixedItemHeight ? ItemHeight: itemView.DesiredSize.Height;                    

                    Rect rect = new Rect(Padding.Left, Padding.Top + offset, Math.Max(1, itemWidth), Math.Max(1, itemHeight));
                    itemView.Arrange(rect);
                    offset += itemView.ActualHeight;
                }

            }
            return finalSize;
        }

        /// <summary>
        /// Returns the container only when that index is currently realized; otherwise null.
        /// </summary>
        internal ListViewItemView GetViewPortItemByIndex(int index)
        {
            if (UsedItems == null)
                return null;

            ListViewItemView itemView;
            if (UsedItems.TryGetValue(index, out itemView))
                return itemView;
            return null;
        }

        /// <summary>
        /// Prefers the cached size, then the realized container's actual size along the axis, and
        /// returns 0 rather than DefaultSize when neither is known.
        /// </summary>
        internal double GetItemSizeByIndex(int index)
        {
            if (_itemInfos == null || UsedItems == null)
                return 0;
            double size;
            if (_itemInfos.TryGetValue(index, out size))
                return size;
            var itemView = GetViewPortItemByIndex(index);
            if (itemView != null)
            {
                if (!IsHorizontal)
                    return itemView.ActualHeight;
                else
                    return itemView.ActualWidth;
            }
            return 0;
        }

        /// <summary>
        /// Removes every container from Children as well as the caches, so the next measure creates
        /// fresh containers and offsets fall back to DefaultSize.
        /// </summary>
        internal void InvalidateCachedData()
        {
            UsedItems.Clear();
            Children.Clear();
            _itemInfos.Clear();
            _recycleItems.Clear();
        }

        /// <summary>
        /// Looks first through realized containers by Content equality, then falls back to the full
        /// item list. ListViewItem arguments fall back to IndexOf, and other values to the first
        /// item whose Content equals them; -1 means not found. With duplicate contents, the
        /// realized match found first wins.
        /// </summary>
        internal int GetItemIndex(object item)
        {
            if (UsedItems == null)
            {
                if (item is ListViewItem)
                {
                    return TotalItems.IndexOf(item as ListViewItem);
                }
                else
                {
                    var dataItem = TotalItems.FirstOrDefault(x => x.Content.Equals(item));
                    if (dataItem != null)
                        return TotalItems.IndexOf(dataItem);
                }
            }
            else
            {
                if (item is ListViewItem)
                {
                    foreach (int index in UsedItems.Keys)
                    {
                        if (UsedItems[index] != null && UsedItems[index].Content != null && UsedItems[index].Content.Equals((item as ListViewItem).Content))
                            return index;
                    }
                    return TotalItems.IndexOf(item as ListViewItem);
                }
                else
                {
                    foreach (int index in UsedItems.Keys)
                    {
                        if (UsedItems[index] != null && UsedItems[index].Content != null && UsedItems[index].Content.Equals(item))
                            return index;
                    }
                    var dataItem = TotalItems.FirstOrDefault(x => x.Content != null && x.Content.Equals(item) == true);
                    if (dataItem != null)
                        return TotalItems.IndexOf(dataItem);
                }
            }

            return -1;
        }

        /// <summary>
        /// A cursor is only ever shown in keyboard mode, whatever value is requested.
        /// </summary>
        internal void UpdateCursor(int index, bool cursor)
        {
            if (index > -1)
            {
                var itemView = GetViewPortItemByIndex(index);
                if (itemView != null)
                    itemView.IsCursor = cursor && Owner.IsKeyboard;
            }
        }

        /// <summary>
        /// Updates the realized container's selection visual; selecting also makes the index the
        /// focus, which moves the cursor through the FocusIndex setter.
        /// </summary>
        internal void UpdateIsSelected(int index, bool selected)
        {
            if (index > -1)
            {
                var itemView = GetViewPortItemByIndex(index);
                if (itemView != null)
                    itemView.IsSelected = selected;
                if (selected)
                    FocusIndex = index;
            }
        }

        /// <summary>
        /// Overridable hook that does nothing in this class.
        /// </summary>
        internal virtual void UpdateActualItemSize() { }

        #endregion public
    }
}
