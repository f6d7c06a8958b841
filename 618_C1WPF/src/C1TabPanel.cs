/*
 * Lays out the tab items of a C1TabControl in one row or column, with each item pulled back by an
 * overlap so that neighbours overlap. Pinned items come first, then normal items starting at
 * StartRank. Measure flags items that would start beyond the available space with RootIsVisible
 * false. Arrange places items in rank order until one does not fit, and steps the start rank back
 * while an earlier item still has room. Arrange then sets ZIndex, raises VisibleItemsChanged when
 * the placed count changes, and passes the on-screen items to the tab control. Ranks map to child
 * indexes through the tab control's Ranking, where -1 means no match.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF
{
    public class C1TabPanel : Panel
    {
        /// <summary>
        /// Must be set before any layout pass or StartRank assignment, since these read its items,
        /// ranking, pinned count and selection.
        /// </summary>
        internal C1TabControl TabControl;

        /// <summary>
        /// The start rank each arrange begins from. ArrangeOverride may lower _startRank, but only
        /// StartRank or SyncMeasureStartRank copy a value into this field.
        /// </summary>
        private int _measureStartRank;

        /// <summary>
        /// Counted among normal items only: the first shown normal item has rank _startRank +
        /// PinnedItemsCount.
        /// </summary>
        private int _startRank;

        /// <summary>
        /// These are local values, so they take precedence over style setters, and the panel takes
        /// its desired size at the top left of its slot.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
        }

        /// <summary>
        /// Raised from ArrangeOverride only when the placed-rank count differs from the previous
        /// pass.
        /// </summary>
        internal event EventHandler VisibleItemsChanged;

        /// <summary>
        /// Placed-rank count from the last arrange, including pinned ranks and ranks that have no
        /// child.
        /// </summary>
        internal int VisibleItemsCount { get; set; }

        internal List<object> VisibleItems { get; set; }

        /// <summary>
        /// Discards any step-back made by the previous arrange, so each arrange restarts from the
        /// last committed start rank.
        /// </summary>
        private void DefaultMeasureStartRank()
        {
            _startRank = _measureStartRank;
        }

        /// <summary>
        /// Commits the start rank that arrange reached, so later arranges keep it instead of
        /// falling back.
        /// </summary>
        internal void SyncMeasureStartRank()
        {
            _measureStartRank = _startRank;
        }

        internal int StartRank
        {
            get
            {
                return _startRank;
            }

            set
            {
                // Out-of-range values and repeats are ignored. Both fields move together so the
                // next measure and arrange start from the new rank.
                if (_startRank != value && value >= 0 && value < TabControl.Items.Count)
                {
                    _startRank = value;
                    _measureStartRank = value;
                    InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Walks pinned ranks and then normal ranks, advancing a running position by each visible
        /// item's size minus the overlap. This uses the raw Overlap, not the clamped safe overlap.
        /// With width 300, overlap 10 and items 120 wide, the items start at 0, 110 and 220, and
        /// the next would start at 330, so it is flagged hidden.
        /// </summary>
        private void MeasureItems(Size finalSize, double safeOverlap)
        {
            Point nextLocation = new Point();
            //PINNED
            for (int i = 0; i < TabControl.PinnedItemsCount; i++)
            {
                int index = TabControl.Ranking.IndexFromRank(i);
                if (index == -1) continue;
                var item = Children[index] as C1TabItem;
                //не измеряем элементы выходящие за размеры панели
                if (Orientation == Orientation.Horizontal && nextLocation.X >= finalSize.Width
                    || Orientation == Orientation.Vertical && nextLocation.Y >= finalSize.Height)
                {
                    // An item is judged by where it starts, not where it ends. It is not measured,
                    // and CalculatePlaces later stops at it.
                    item.RootIsVisible = false;
                    continue;
                }
                item.RootIsVisible = true;
                item.Measure(finalSize);
                if (item.Visibility == Visibility.Visible)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        nextLocation.X += item.DesiredSize.Width - safeOverlap;
                    }
                    else
                    {
                        nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                    }
                }
            }

            //NORMAL
            for (int i = TabControl.PinnedItemsCount; i < TabControl.Ranking.RankedCount; i++)
            {
                int index = TabControl.Ranking.IndexFromRank(i);
                if (index == -1) continue;
                var item = Children[index] as C1TabItem;
                //не измеряем элементы выходящие за размеры панели
                if (Orientation == Orientation.Horizontal && nextLocation.X >= finalSize.Width
                    || Orientation == Orientation.Vertical && nextLocation.Y >= finalSize.Height)
                {
                    item.RootIsVisible = false;
                    continue;
                }
                item.RootIsVisible = true;
                item.Measure(finalSize);
                // Normal items before the start rank are measured but scrolled out, so they do not
                // move the running position.
                if (i < StartRank + TabControl.PinnedItemsCount) continue;
                if (item.Visibility == Visibility.Visible)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        nextLocation.X += item.DesiredSize.Width - safeOverlap;
                    }
                    else
                    {
                        nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                    }
                }
            }
            // The selected item is measured again even if it was skipped above, so its DesiredSize
            // stays current for z-order and arrange.
            if (TabControl.SelectedIndex != -1 && Children[TabControl.SelectedIndex] is C1TabItem)
            {
                (Children[TabControl.SelectedIndex] as C1TabItem).Measure(finalSize);
            }
        }

        /// <summary>
        /// Adds up the desired sizes of ranked children that are both RootIsVisible and Visible,
        /// along the orientation axis, and takes the largest on the cross axis. One safe overlap is
        /// removed per gap between them.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            double width = 0;
            double height = 0;
            double calculatedSafeOverlap = 0;
            int visibleChildrenCount = 0;

            MeasureItems(availableSize, Overlap);

            //считаем требуемые размеры панели на основании измеренных дочерних элементов
            for (int i = 0; i < Children.Count; i++)
            {
                var child = Children[i];
                int rank = TabControl.Ranking.RankFromIndex(i);
                if (rank == -1) continue;
                if ((child as C1TabItem).RootIsVisible && child.Visibility == Visibility.Visible)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        width += child.DesiredSize.Width;
                        height = Math.Max(height, child.DesiredSize.Height);
                    }
                    else
                    {
                        width = Math.Max(width, child.DesiredSize.Width);
                        height += child.DesiredSize.Height;
                    }
                    visibleChildrenCount++;
                }
            }
            // Three visible items 120 wide with a safe overlap of 10 give 360 − 2 × 10 = 340,
            // which is then capped at the available width.
            calculatedSafeOverlap = visibleChildrenCount > 1 ? CalcSafeOverlap() * (visibleChildrenCount - 1) : 0;
            if (Orientation == Orientation.Horizontal)
            {
                return new Size(Math.Min(availableSize.Width, Math.Max(0, width - calculatedSafeOverlap)),
                    Math.Min(availableSize.Height, height));
            }
            else
            {
                return new Size(Math.Min(availableSize.Width, width),
                    Math.Min(availableSize.Height, Math.Max(0, height - calculatedSafeOverlap)));
            }
        }

        /// <summary>
        /// Overlap is clamped to zero or more, and to half the smallest extent of any visible
        /// child, so two neighbours never cover more than half of each other. Overlap 30 with a
        /// narrowest item of 40 gives 20.
        /// </summary>
        private double CalcSafeOverlap()
        {
            double safeOverlap = Math.Max(0, Overlap);
            //рассчитываем максимальное значение, на которое можно свести два элемента наложения
            foreach (UIElement child in Children)
            {
                var item = child as C1TabItem;
                // Children that are not C1TabItem pass this check and still count.
                if (item != null && !item.RootIsVisible) continue;
                if (child.Visibility == Visibility.Visible)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        safeOverlap = Math.Min(safeOverlap, child.DesiredSize.Width / 2);
                    }
                    else
                    {
                        safeOverlap = Math.Min(safeOverlap, child.DesiredSize.Height / 2);
                    }
                }
            }
            return safeOverlap;
        }

        /// <summary>
        /// Places is indexed by rank, not by child index. ArrangedItems counts placed ranks,
        /// including ranks that have no child. UsedWidth and UsedHeight are the extent reached
        /// along and across the row.
        /// </summary>
        private class ArrangementInfo
        {
            public ArrangementInfo(int qty)
            {
                Places = new Rect[qty];
            }
            public Rect[] Places { get; private set; }
            public int ArrangedItems { get; set; }
            public double UsedWidth { get; set; }
            public double UsedHeight { get; set; }
        }

        /// <summary>
        /// The loop grows the shown range backwards. It only acts when the shown normal ranks run
        /// to the last rank but not every rank fit. With width 400, eight items 120 wide, overlap
        /// 10 and StartRank 6, ranks 6–7 end at 230. Rank 5 needs 230 + 110 = 340 ≤ 400, so start 5
        /// is tried. Ranks 5–7 end at 340, and rank 4 would need 450, so the loop stops.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            DefaultMeasureStartRank();
            ArrangementInfo info = new ArrangementInfo(Children.Count);
            // With a zero width or height, no place is computed, and each shown ranked child is
            // arranged into an empty rect at the origin.
            if (finalSize.Width > 0 && finalSize.Height > 0)
            {
                var safeOverlap = CalcSafeOverlap();
                bool repeat;
                do
                {
                    repeat = false;
                    info = CalculatePlaces(finalSize, safeOverlap);
                    //показываем самый левый, если в начале список
                    if (info.ArrangedItems < TabControl.Ranking.RankedCount && StartRank > 0)
                    {
                        // The normal item just before the first shown one; its size decides
                        // whether stepping back fits.
                        var lastItemIndex = TabControl.Ranking.IndexFromRank(StartRank + TabControl.PinnedItemsCount -1);
                        Size nextElementSize = new Size();
                        if (lastItemIndex != -1)
                            nextElementSize = Children[lastItemIndex].DesiredSize;
                        // _startRank + ArrangedItems equals RankedCount only when all pinned ranks
                        // and every normal rank from the start rank to the end were placed.
                        if (_startRank + info.ArrangedItems == TabControl.Ranking.RankedCount
                            && (Orientation == Orientation.Horizontal && finalSize.Width >= info.UsedWidth + nextElementSize.Width - safeOverlap
                            || Orientation == Orientation.Vertical && finalSize.Height >= info.UsedHeight + nextElementSize.Height - safeOverlap))
                        {
                            _startRank--;
                            if (_startRank != -1)
                            {
                                // Re-flagged visible because CalculatePlaces stops at any item
                                // whose RootIsVisible is false.
                                int i = TabControl.Ranking.IndexFromRank(_startRank + TabControl.PinnedItemsCount);
                                if (i != -1)
                                    (Children[i] as C1TabItem).RootIsVisible = true;
                            }
                            repeat = true;
                        }
                    }
                }
                while (repeat);
            }

            // Keyed by the placed left or top edge, so sorting the keys gives on-screen order. Two
            // items at the same edge keep only the lower child index.
            var visibleItems = new Dictionary<double, object>();
            //устанавливаем итоговое место каждому элементу
            for (int i = 0; i < Children.Count; i++)
            {
                int rank = TabControl.Ranking.RankFromIndex(i);
                var item = Children[i] as C1TabItem;
                // Hidden children get no Arrange call in this pass.
                if (!item.RootIsVisible)
                    continue;
                if (rank == -1)
                {
                    item.Arrange(new Rect());
                    continue;
                }
                item.Arrange(info.Places[rank]);
                // Zero-size places, such as those left for collapsed items or never filled, are
                // not reported as visible.
                if (info.Places[rank].Width > 0 && info.Places[rank].Height > 0)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        if (!visibleItems.ContainsKey(info.Places[rank].Left))
                            visibleItems.Add(info.Places[rank].Left, TabControl.Items[i]);
                    }
                    else
                    {
                        if (!visibleItems.ContainsKey(info.Places[rank].Top))
                            visibleItems.Add(info.Places[rank].Top, TabControl.Items[i]);
                    }
                }

            }
            SetZIndex();
            if (VisibleItemsCount != info.ArrangedItems)
            {
                VisibleItemsCount = info.ArrangedItems;
                OnVisibleItemsChanged();
            }
            // The tab control receives the visible items sorted by position along the row or
            // column.
            TabControl.ChangeVisibleItems(visibleItems.OrderBy(x => x.Key).Select(x => x.Value).ToList());
            // Returns the space actually used, which can be smaller than finalSize.
            return new Size(Math.Max(0, info.UsedWidth), Math.Max(0, info.UsedHeight));
        }

        internal void OnVisibleItemsChanged()
        {
            if (VisibleItemsChanged != null)
            {
                VisibleItemsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Pinned ranks start at the origin and normal ranks continue from StartRank +
        /// PinnedItemsCount, all sharing one running position. Placing stops at the first item that
        /// is flagged hidden or whose far edge exceeds finalSize. A pinned overflow also skips
        /// every normal item. Collapsed items get a place but do not advance the position.
        /// </summary>
        private ArrangementInfo CalculatePlaces(Size finalSize, double safeOverlap)
        {
            ArrangementInfo info = new ArrangementInfo(Children.Count);
            Point nextLocation = new Point();
            bool lastCheckFailed = false;
            //PINNED
            for (int i = 0; i < TabControl.PinnedItemsCount; i++)
            {
                int index = TabControl.Ranking.IndexFromRank(i);
                // A rank with no child still counts as arranged, but its place stays empty.
                if (index == -1)
                {
                    info.ArrangedItems++;
                    continue;
                }
                var item = Children[index] as C1TabItem;
                var perspectivePlace = GetRect(nextLocation, item);
                if (item.Visibility == Visibility.Visible)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        nextLocation.X += item.DesiredSize.Width - safeOverlap;
                    }
                    else
                    {
                        nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                    }
                }

                //если не помещаются на первой строчке
                if (!item.RootIsVisible || Orientation == Orientation.Horizontal && nextLocation.X + safeOverlap > finalSize.Width ||
                    Orientation == Orientation.Vertical && nextLocation.Y + safeOverlap > finalSize.Height)
                {
                    lastCheckFailed = true;
                    break;
                }
                // The far edge is nextLocation plus safeOverlap, because the advance already took
                // the overlap off. With items 120 wide, overlap 10 and width 300, the edges are
                // 120, 230 and then 340, so only two items are placed and UsedWidth is 230.
                info.Places[i] = perspectivePlace;
                info.ArrangedItems++;
                if (item.Visibility == Visibility.Visible)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        info.UsedWidth = nextLocation.X + safeOverlap;
                        info.UsedHeight = Math.Max(info.UsedHeight, item.DesiredSize.Height);
                    }
                    else
                    {
                        info.UsedWidth = Math.Max(info.UsedWidth, item.DesiredSize.Width);
                        info.UsedHeight = nextLocation.Y + safeOverlap;
                    }
                }
            }

            //NORMAL items
            for (int i = StartRank + TabControl.PinnedItemsCount; i < TabControl.Ranking.RankedCount; i++)
            {
                // Set only when a pinned item failed; the flag is cleared before leaving.
                if (lastCheckFailed)
                {
                    lastCheckFailed = false;
                    break;
                }
                int index = TabControl.Ranking.IndexFromRank(i);
                if (index == -1)
                {
                    info.ArrangedItems++;
                    continue;
                }
                var item = Children[index] as C1TabItem;
                var perspectivePlace = GetRect(nextLocation, item);
                if (item.Visibility == Visibility.Visible)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        nextLocation.X += item.DesiredSize.Width - safeOverlap;
                    }
                    else
                    {
                        nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                    }
                }

                //если не помещаются на первой строчке
                if (!item.RootIsVisible || Orientation == Orientation.Horizontal && nextLocation.X + safeOverlap > finalSize.Width ||
                    Orientation == Orientation.Vertical && nextLocation.Y + safeOverlap > finalSize.Height)
                {
                    break;
                }
                // Same fit rule as the pinned loop; places are stored at the rank i.
                info.Places[i] = perspectivePlace;
                info.ArrangedItems++;
                if (item.Visibility == Visibility.Visible)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        info.UsedWidth = nextLocation.X + safeOverlap;
                        info.UsedHeight = Math.Max(info.UsedHeight, item.DesiredSize.Height);
                    }
                    else
                    {
                        info.UsedWidth = Math.Max(info.UsedWidth, item.DesiredSize.Width);
                        info.UsedHeight = nextLocation.Y + safeOverlap;
                    }
                }
            }
            if (info.UsedWidth < 0 || info.UsedHeight < 0)
            {
                info.UsedWidth = Math.Max(0, info.UsedWidth);
                info.UsedHeight = Math.Max(0, info.UsedHeight);
            }
            return info;
        }

        /// <summary>
        /// Without a selection, child 0 is treated as selected. After ordering ranks by
        /// OverlapDirection, the selected child is set to Children.Count, so it is at or above
        /// every rank.
        /// </summary>
        private void SetZIndex()
        {
            if (Children.Count == 0) return;

            int selectedIndex = TabControl.SelectedIndex;
            if (selectedIndex == -1)
                selectedIndex = 0;

            int selectedIndexRank = Math.Max(0, TabControl.Ranking.RankFromIndex(selectedIndex));

            //устанавливаем ZIndex по Rank
            switch (OverlapDirection)
            {
                // Each rank is stacked above all ranks after it: with 5 children, rank 0 gets 5
                // and rank 4 gets 1.
                case C1TabPanelOverlapDirection.Right:
                    for (int i = 0; i < TabControl.Ranking.RankedCount; i++)
                    {
                        int index = TabControl.Ranking.IndexFromRank(i);
                        SetZIndex(Children[index], Children.Count - i);
                    }
                    break;
                // Each rank is stacked above all ranks before it; rank i gets i.
                case C1TabPanelOverlapDirection.Left:
                    for (int i = 0; i < TabControl.Ranking.RankedCount; i++)
                    {
                        int index = TabControl.Ranking.IndexFromRank(i);
                        SetZIndex(Children[index], i);
                    }
                    break;
                // ZIndex rises towards the selected rank from both sides. With 5 children and
                // selected rank 2, ranks 0–4 get 3, 4, 5, 4, 3.
                case C1TabPanelOverlapDirection.RightLeftFromSelected:
                    for (int i = 0; i < selectedIndexRank; i++)
                    {
                        int index = TabControl.Ranking.IndexFromRank(i);
                        SetZIndex(Children[index], Children.Count - selectedIndexRank + i);
                    }
                    for (int i = selectedIndexRank; i < TabControl.Ranking.RankedCount; i++)
                    {
                        int index = TabControl.Ranking.IndexFromRank(i);
                        SetZIndex(Children[index], Children.Count - i + selectedIndexRank);
                    }
                    break;
            }
            //устанавливаем ZINDEX на текущий выбранный - чтобы отображать его над всеми
            SetZIndex(Children[selectedIndex], Children.Count);
        }

        /// <summary>
        /// The item sits at nextLocation along the axis and is aligned on the cross axis against
        /// the panel's DesiredSize from the last measure. In a horizontal panel 30 high, a 24-high
        /// item moves down 3 for Center and 6 for Bottom, and gets height 30 for Stretch.
        /// </summary>
        private Rect GetRect(Point nextLocation, UIElement item)
        {
            var fitem = item as FrameworkElement;

            double places_height = item.DesiredSize.Height;
            double places_top = nextLocation.Y;
            double places_width = item.DesiredSize.Width;
            double places_left = nextLocation.X;

            if (fitem != null)
            {
                if (Orientation == Orientation.Horizontal)
                {
                    switch (fitem.VerticalAlignment)
                    {
                        case VerticalAlignment.Bottom:
                            places_top += DesiredSize.Height - item.DesiredSize.Height;
                            break;
                        case VerticalAlignment.Center:
                            places_top += (DesiredSize.Height - item.DesiredSize.Height) / 2;
                            break;
                        case VerticalAlignment.Stretch:
                            places_height = DesiredSize.Height;
                            break;
                        case VerticalAlignment.Top:
                            break;
                    }
                }

                if (Orientation == Orientation.Vertical)
                {
                    switch (fitem.HorizontalAlignment)
                    {
                        case HorizontalAlignment.Center:
                            places_left += (DesiredSize.Width - item.DesiredSize.Width) / 2;
                            break;
                        case HorizontalAlignment.Right:
                            places_left += DesiredSize.Width - item.DesiredSize.Width;
                            break;
                        case HorizontalAlignment.Stretch:
                            places_width = DesiredSize.Width;
                            break;
                        case HorizontalAlignment.Left:
                            break;
                    }
                }
            }


            // Only the position is rounded up to whole units; the size keeps its fractional value.
            return new Rect(Math.Ceiling(places_left),
                Math.Ceiling(places_top), places_width, places_height);
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Defaults to Horizontal; any change triggers a new measure.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
     DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1TabPanel),
      new PropertyMetadata(Orientation.Horizontal, OnOrientationPropertyChanged));

        private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as C1TabPanel;
            Debug.Assert(ctrl != null);
            var oldValue = (Orientation)e.OldValue;
            var newValue = (Orientation)e.NewValue;
            if (newValue != oldValue)
            {
                ctrl.InvalidateMeasure();
            }
        }

        internal int Overlap
        {
            get { return (int)GetValue(OverlapProperty); }
            set { SetValue(OverlapProperty, value); }
        }

        /// <summary>
        /// Given no default value, so it uses int's default of 0; changes trigger a new measure.
        /// </summary>
        internal static readonly DependencyProperty OverlapProperty =
             DependencyProperty.Register("Overlap", typeof(int), typeof(C1TabPanel),
              new PropertyMetadata(OnOverlapPropertyChanged));

        private static void OnOverlapPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as C1TabPanel;
            Debug.Assert(ctrl != null);
            var oldValue = (int)e.OldValue;
            var newValue = (int)e.NewValue;
            if (newValue != oldValue)
            {
                ctrl.InvalidateMeasure();
            }
        }

        internal C1TabPanelOverlapDirection OverlapDirection
        {
            get { return (C1TabPanelOverlapDirection)GetValue(OverlapDirectionProperty); }
            set { SetValue(OverlapDirectionProperty, value); }
        }

        /// <summary>
        /// Defaults to Left, which gives later ranks the higher ZIndex; changes trigger a new
        /// measure.
        /// </summary>
        internal static readonly DependencyProperty OverlapDirectionProperty =
       DependencyProperty.Register("OverlapDirection", typeof(C1TabPanelOverlapDirection),
        typeof(C1TabPanel), new PropertyMetadata(C1TabPanelOverlapDirection.Left, OnOverlapDirectionPropertyChanged));

        private static void OnOverlapDirectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as C1TabPanel;
            Debug.Assert(ctrl != null);
            var oldValue = (C1TabPanelOverlapDirection)e.OldValue;
            var newValue = (C1TabPanelOverlapDirection)e.NewValue;
            if (newValue != oldValue)
            {
                ctrl.InvalidateMeasure();
            }
        }

        public C1TabPanel()
        {
            SetCustomDefaultValues();
        }
    }
}
