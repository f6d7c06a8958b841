#if !MOBILE
using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.ComponentModel;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Represents a panel that arranges its own child items in  
    /// a single line (<see cref="C1.WPF.ListView.Orientation"/>
    /// property).
    /// </summary>
    public class ListViewPanel: Panel, INotifyPropertyChanged
    {
        internal const double DEFAULT_ITEM_WIDTH = 150;
        internal const double DEFAULT_ITEM_HEIGHT = 35;
        private int _focusIndex = -1;
        internal Dictionary<int, ListViewItemView> UsedItems { get; set; } = new Dictionary<int, ListViewItemView>();
        internal Queue<ListViewItemView> _recycleItems = new Queue<ListViewItemView>();
        private Dictionary<int, double> _itemInfos = new Dictionary<int, double>();
        private Rect _viewport = Rect.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewPanel"/>.
        /// </summary>
        public ListViewPanel() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewPanel"/> for <see cref="ListView"/>.
        /// </summary>
        public ListViewPanel(C1ListView listview)
        {
            Owner = listview;
            Owner.SelectionChanged += Owner_SelectionChanged;

        }

        private void Owner_SelectionChanged(object sender, SelectionChangedEventArgs<int> e)
        {
            if (e.AddedItems.Any())
            {
                FocusIndex = e.AddedItems[0];
            }
        }

        internal int FocusIndex
        {
            get
            {
                return _focusIndex;
            }
            set
            {
                if (_focusIndex > -1)
                {
                    var item = GetViewPortItemByIndex(_focusIndex);
                    if (item != null) item.IsFocused = false;
                }


                _focusIndex = value;
                if (_focusIndex > -1)
                {
                    var item = GetViewPortItemByIndex(_focusIndex);
                    if (item != null) item.IsFocused = true;
                }

            }
        }
        internal bool IsHorizontal => Owner.Orientation == Orientation.Horizontal;
        internal double DefaultSize => IsHorizontal ? DEFAULT_ITEM_WIDTH : DEFAULT_ITEM_HEIGHT;
        internal ListViewItemsCollection TotalItems => Owner.Items;

        internal C1ListView Owner { get; set; }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        internal double ItemWidth => Owner.ItemWidth;

        internal double ItemHeight => Owner.ItemHeight;

        /// <summary>
        /// Gets the padding of this panel.
        /// </summary>
        public Thickness Padding => Owner.Padding;

        /// <summary>
        /// Gets the value indicating additional space to buffer the panel view port at the start
        /// and end of the tracking area.
        /// </summary>
        public double ViewportGap => Owner.ViewportGap;


        /// <summary>
        /// Gets the value indicating additional space to buffer the visible area of the panel
        /// in the event that some additional items may enter the view.
        /// </summary>
        public double ViewportPreviewGap => Owner.ViewportPreviewGap;


        internal Rect Viewport
        {
            get
            {
                return _viewport;
            }
            set
            {
                if (value != _viewport)
                {
                    _viewport = value;
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of changed property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal void HandlePreviewKeyUp(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Space:
                case Key.Enter:
                    var item = GetViewPortItemByIndex(FocusIndex);
                    if (item != null)
                    {
                        Owner.HandleSelectedItem(FocusIndex, !item.IsSelected, false, false);
                    }
                    e.Handled = true;
                    break;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public virtual void HandlePreviewKeyDown(KeyEventArgs e)
        {
            int totalCount = TotalItems.Count;
            int i;
            int pagesize;
            int remaining;
            switch (e.Key)
            {
                case Key.Down:
                    e.Handled = true;
                    if (!IsHorizontal)
                    {
                        if (FocusIndex >= totalCount - 1)
                            break;
                        ++FocusIndex;
                        double offset = GetItemOffset(FocusIndex);
                        if (offset < Viewport.Top || offset > Viewport.Bottom)
                            Owner.BringIndexIntoView(FocusIndex);
                        double height = GetItemSizeByIndex(FocusIndex);
                        if (offset + height > Viewport.Bottom)
                        {
                            double bottom = Viewport.Top + height;
                            bottom = bottom > Viewport.Bottom ? Viewport.Bottom : bottom;
                            Rect rect = new Rect() { Y = bottom };
                            Owner.BringIntoView(rect);
                        }
                    }
                    break;
                case Key.Up:
                    e.Handled = true;
                    if (!IsHorizontal)
                    {
                        if (FocusIndex <= 0)
                            break;
                        --FocusIndex;
                        double offset = GetItemOffset(FocusIndex);
                        if (offset < Viewport.Top || offset > Viewport.Bottom)
                            Owner.BringIndexIntoView(FocusIndex);
                        double height = GetItemSizeByIndex(FocusIndex);
                        offset = offset - Viewport.Top;
                        if (offset < 0 || (offset > 0 && offset < 1))
                        {
                            Rect rect = new Rect() { Y = Math.Max(0, Viewport.Top - height) };
                            Owner.BringIntoView(rect);
                        }
                    }
                    break;
                case Key.Right:
                    e.Handled = true;
                    if (IsHorizontal)
                    {
                        if (FocusIndex >= totalCount - 1)
                            break;
                        ++FocusIndex;
                        double offset = GetItemOffset(FocusIndex);
                        if (offset < Viewport.Left || offset > Viewport.Right)
                            Owner.BringIndexIntoView(FocusIndex);
                        double height = GetItemSizeByIndex(FocusIndex);
                        if (offset + height > Viewport.Right)
                        {
                            double right = Viewport.Left + height;
                            right = right > Viewport.Right ? Viewport.Right : right;
                            Rect rect = new Rect() { X = right };
                            Owner.BringIntoView(rect);
                        }
                    }
                    break;
                case Key.Left:
                    e.Handled = true;

                    if (IsHorizontal)
                    {
                        if (FocusIndex <= 0)
                            break;
                        --FocusIndex;
                        double offset = GetItemOffset(FocusIndex);
                        if (offset < Viewport.Left || offset > Viewport.Right)
                            Owner.BringIndexIntoView(FocusIndex);
                        double height = GetItemSizeByIndex(FocusIndex);
                        offset = offset - Viewport.Left;
                        if (offset < 0 || (offset > 0 && offset < 1))
                        {
                            Rect rect = new Rect() { X = Math.Max(0, Viewport.Left - height) };
                            Owner.BringIntoView(rect);
                        }
                    }
                    break;
                case Key.PageDown:
                    e.Handled = true;
                    pagesize = GetIndexAtPosition(false);
                    if (pagesize >= totalCount - 1)
                        break;
                    FocusIndex = pagesize + 1;
                    Owner.BringIndexIntoView(FocusIndex);
                    break;
                case Key.PageUp:
                    e.Handled = true;
                    i = GetIndexAtPosition(true);
                    if (i == 0)
                        break;

                    pagesize = GetIndexAtPosition(false);
                    remaining = pagesize - i;
                    FocusIndex = Math.Max(0, i - remaining);
                    Owner.BringIndexIntoView(FocusIndex);
                    break;
                case Key.Home:
                    e.Handled = true;
                    FocusIndex = 0;
                    Owner.BringIndexIntoView(FocusIndex);
                    break;
                case Key.End:
                    e.Handled = true;
                    FocusIndex = totalCount - 1;
                    Owner.BringIndexIntoView(FocusIndex);
                    break;
                default:
                    return;
            }
        }
        internal virtual ListViewItemView GetOrCreateItem(ListViewItem data, int itemIndex, out bool needMeasure)
        {
            data.ListView = Owner;
            needMeasure = false;
            ListViewItemView lvItem;
            if (!UsedItems.TryGetValue(itemIndex, out lvItem))
            {
                if (_recycleItems.TryDequeue(out lvItem))
                {
                    lvItem.Index = itemIndex;
                    lvItem.SetAlpha(1);
                    lvItem.SetUserInteractionEnabled(true);
                }
                else
                {
                    lvItem = new ListViewItemView();
                    Children.Add(lvItem);
                }
                needMeasure = true;
            }
            PrepareItem(lvItem, data);
            lvItem.Index = itemIndex;
            if (needMeasure)
            {
                UsedItems.Add(lvItem.Index, lvItem);
                lvItem.CheckboxClickedChanged += LvItem_CheckboxClickedChanged;
            }
            return lvItem;
        }




        private void LvItem_CheckboxClickedChanged(object sender, EventArgs e)
        {
            var lvItem = sender as ListViewItemView;
            bool isShiftPressed = (e as RoutedEventArgs).IsMouseShiftPressed();
            FocusIndex = lvItem.Index;
            Owner.HandleSelectedItem(lvItem.Index, !lvItem.IsSelected, true, isShiftPressed);
            if (!Owner.IsChecked(lvItem.Index))
            {
                lvItem.IsSelected = false;
                lvItem.RevertCheckboxCheckedChange();
            }
        }

        internal void PrepareItem(ListViewItemView itemView, ListViewItem item)
        {
            DataTemplate template = Owner.ItemTemplateSelector?.SelectTemplate(item, itemView) ?? null;
            if (template == null)
            {
                template = Owner.ItemTemplate;
            }
            DataTemplate groupItemTemplate = template;
            if (item is ListViewGroupItem gItem && Owner.GroupStyle != null && Owner.GroupStyle.Any())
            {
                groupItemTemplate = Owner.GroupStyle[0].HeaderTemplate;
                if (Owner.GroupStyle[0].ContainerStyle != null)
                {
                    itemView.Style = Owner.GroupStyle[0].ContainerStyle;
                }
            }

            if (groupItemTemplate != null)
            {
                itemView.ContentTemplate = groupItemTemplate;
            }

            var preview_template = Owner.PreviewItemTemplate ?? groupItemTemplate;

            if (preview_template != null)
            {
                itemView.PreviewContentTemplate = preview_template;
            }

            var content = item.Content;
            itemView.Content = content;
            itemView.DataContext = content;
            if (!(content is FrameworkElement))
            {
                itemView.PreviewContent = content;
            }
            itemView.State = C1ListBoxItemState.Full;

            itemView.VerticalContentAlignment = this.Owner.VerticalContentAlignment;
            itemView.HorizontalAlignment = this.Owner.HorizontalContentAlignment;

            itemView.MouseOverBrush = Owner.MouseOverBrush;
            itemView.SelectedBackground = Owner.SelectedBackground;
            itemView.FocusBrush = Owner.FocusBrush;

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

        internal void RebindItem(ListViewItem item)
        {
            int itemIndex = TotalItems.IndexOf(item);
            if (itemIndex == -1)
            {
                return;
            }



            if (UsedItems.TryGetValue(itemIndex, out var lvItem))
            {
                PrepareItem(lvItem, item);
            }

        }


        double GetItemSize(int index)
        {
            if (_itemInfos.TryGetValue(index, out var value))
                return value;
            return DefaultSize;
        }
        internal virtual double GetItemOffset(int index)
        {
            var list = _itemInfos.Where(p => p.Key < index).ToList();
            return (index - list.Count) * DefaultSize + list.Sum(p => p.Value);
        }
        internal int GetIndexAtPosition(bool start)
        {

            int totalCount = TotalItems.Count;
            double position = IsHorizontal ? Viewport.Left : Viewport.Top;
            if (!start)
                position = IsHorizontal ? Viewport.Right : Viewport.Bottom;
            int estimateIndex = (int)Math.Floor(position / DefaultSize);
            double estimateOffset = GetItemOffset(estimateIndex);
            if (position >= estimateOffset)
            {
                for (int i = estimateIndex; i < totalCount; i++)
                {
                    double size = GetItemSize(i);
                    if (estimateOffset + size >= position)
                        return i;
                    estimateOffset += size;
                    if (estimateOffset >= position)
                        return i + 1;
                }
                return totalCount - 1;
            }
            else
            {
                for (int i = estimateIndex - 1; i > -1; i--)
                {
                    double size = GetItemSize(i);
                    if (estimateOffset - size <= position)
                        return i;
                    estimateOffset -= size;
                    if (estimateOffset <= position)
                        return i - 1;
                }

                return 0;
            }
        }
        internal void RecycleItems(int from, int to)
        {
            foreach (var item in UsedItems.Values.ToArray())
            {
                if (item.Index < from || item.Index > to)
                {
                    UsedItems.Remove(item.Index);

                    item.Index = -1;

                    item.SetAlpha(0);
                    item.SetUserInteractionEnabled(false);
                    item.CheckboxClickedChanged -= LvItem_CheckboxClickedChanged;
                    item.ClearValue(ContentControl.ContentTemplateProperty);
                    if (!_recycleItems.Contains(item))
                    {
                        _recycleItems.Enqueue(item);
                    }
                    Owner.OnItemContainerUnloaded(item);
                }
            }
        }

        // Will return the view total size of need, and show out all used items in the viewport
        private void MeasureItems(Size itemMeasureSize, out double totalSize)
        {
            totalSize = 0;
            double offset = 0;
            int totalCount = TotalItems.Count;
            int usedCount = UsedItems.Count;
            bool isHorizontal = IsHorizontal;
            int startIndex = GetIndexAtPosition(true);
            int endIndex = GetIndexAtPosition(false);
            if (usedCount > 0)
            {
                RecycleItems(startIndex, endIndex);
                usedCount = UsedItems.Count;
            }
            if (startIndex > 0) offset = GetItemOffset(startIndex);
            ListViewItemView item;
            double endOffset = IsHorizontal ? Viewport.Right : Viewport.Bottom;
            while (offset < endOffset && startIndex <= endIndex && startIndex < totalCount)
            {
                item = GetOrCreateItem(TotalItems[startIndex], startIndex, out bool needMeasure);
                item.IsSelected = Owner.IsSelectAll == true || Owner.IsChecked(startIndex);
                item.IsFocused = startIndex == FocusIndex;
                item.Measure(itemMeasureSize);
                item.ShowCheckBox = Owner.ShowCheckBoxes;
                if (isHorizontal)
                    offset += double.IsNaN(ItemWidth) ? item.DesiredSize.Width : ItemWidth;
                else
                    offset += double.IsNaN(ItemHeight) ? item.DesiredSize.Height : ItemHeight;
                startIndex++;
            }

            RecycleItems(int.MinValue, endIndex);

            double currentSize = 0;
            foreach (var uItem in UsedItems.Values)
            {
                if (isHorizontal)
                    currentSize = double.IsNaN(ItemWidth) ? uItem.DesiredSize.Width : ItemWidth;
                else
                    currentSize = double.IsNaN(ItemHeight) ? uItem.DesiredSize.Height : ItemHeight;
                _itemInfos[uItem.Index] = currentSize;
            }
            totalSize = _itemInfos.Sum(x => x.Value);
            totalSize += (totalCount - _itemInfos.Count) * DefaultSize;
        }

        /// <summary>
        /// Measures the child elements of a <see cref="T:System.Windows.Controls.Panel" /> in anticipation of arranging them during the <see cref="M:System.Windows.Controls.Panel.ArrangeOverride(System.Windows.Size)" />  pass.
        /// </summary>
        /// <param name="availableSize">A maximum <see cref="T:System.Windows.Size" /> that should not be exceeded.</param>
        /// <returns>
        /// The maximum <see cref="T:System.Windows.Size" /> that the <see cref="T:System.Windows.Controls.Panel" /> requires to arrange its child
        /// elements.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (Owner == null || TotalItems == null || TotalItems.Count == 0 || double.IsInfinity(Viewport.Top))
            {
                _itemInfos.Clear();
                _recycleItems.Clear();
                UsedItems.Clear();
                Children.Clear();
                return double.IsInfinity(availableSize.Width) || double.IsInfinity(availableSize.Height) ? new Size(0, 0) : availableSize;
            }
            var size = new Size(availableSize.Width, availableSize.Height);

            if (!double.IsNaN(ItemWidth))
                size.Width = ItemWidth;
            if (!double.IsNaN(ItemHeight))
                size.Height = ItemHeight;



            MeasureItems(size, out var totalSize);

            if (IsHorizontal)
            {
                return new Size(totalSize, Viewport.Height);
            }
            else
            {
                return new Size(Viewport.Width, totalSize);
            }
        }

        /// <summary>
        /// Content of the Panel is arranged.
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (Owner == null)
                return finalSize;
            double offset, size, size2;
            bool isWidthSet = !double.IsNaN(ItemWidth), isHeightSet = !double.IsNaN(ItemHeight);
            foreach (ListViewItemView child in Children)
            {
                if (IsHorizontal)
                {
                    offset = GetItemOffset(child.Index);
                    size = isWidthSet ? ItemWidth : child.DesiredSize.Width;
                    size2 = isHeightSet ? ItemHeight : Math.Max(child.DesiredSize.Height, finalSize.Height);
                    child.Arrange(new Rect(Padding.Left + offset, Padding.Top, Math.Max(1, size), Math.Max(1, size2)));
                    offset += child.ActualWidth;
                }
                else
                {
                    offset = GetItemOffset(child.Index);
                    size = isWidthSet ? ItemWidth : Math.Max(child.DesiredSize.Width, finalSize.Width);
                    size2 = isHeightSet ? ItemHeight : child.DesiredSize.Height;
                    var rect = new Rect(Padding.Left, Padding.Top + offset, Math.Max(1, size), Math.Max(1, size2));
                    child.Arrange(rect);
                    Owner._maxWidth = Math.Max(Owner._maxWidth, child.ActualWidth);
                    offset += child.ActualHeight;
                }
            }
            return finalSize;
        }


        internal ListViewItemView GetViewPortItemByIndex(int index)
        {
            if (UsedItems == null)
                return null;
            if (UsedItems.TryGetValue(index, out var result))
                return result;
            return null;
        }
        internal double GetItemSizeByIndex(int index)
        {
            if (_itemInfos == null || UsedItems == null)
                return 0;
            if (_itemInfos.TryGetValue(index, out var result))
            {
                return result;
            }
            var item = GetViewPortItemByIndex(index);
            if (item != null)
                return IsHorizontal ? item.ActualWidth : item.ActualHeight;
            return 0;
        }
        internal void InvalidateCachedData()
        {
            UsedItems.Clear();
            Children.Clear();
            _itemInfos.Clear();
            _recycleItems.Clear();
        }
        internal int GetItemIndex(object item)
        {
            if (UsedItems == null)
            {
                if (item is ListViewItem lvItem)
                    return TotalItems.IndexOf(lvItem);
                var lvi = TotalItems.FirstOrDefault(x => x.Content.Equals(item));
                if (lvi != null)
                    return TotalItems.IndexOf(lvi);

            }
            else
            {
                if (item is ListViewItem lvItem)
                {
                    var lvIndex = TotalItems.IndexOf(lvItem);
                    foreach (int key in UsedItems.Keys)
                    {
                        if (UsedItems[key].Content.Equals(lvItem.Content) && (lvIndex < 0 || lvIndex == key))
                            return key;
                    }
                    return lvIndex;
                }
                foreach (int key in UsedItems.Keys)
                {
                    if (UsedItems[key].Content != null && UsedItems[key].Content.Equals(item))
                        return key;
                }
                var itemss = TotalItems.FirstOrDefault(x => x.Content != null && x.Content.Equals(item));
                if (itemss != null)
                    return TotalItems.IndexOf(itemss);

            }

            return -1;
        }

        internal virtual void UpdateActualItemSize()
        {

        }


    }
}
#endif
