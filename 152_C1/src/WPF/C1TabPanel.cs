/*
 * Lays out the C1TabItem children of a parent C1TabControl in one row or column, in the rank order
 * given by TabControl.Ranking. Pinned ranks come first, then unpinned ranks starting StartRank
 * places after them, with neighbours overlapping by a capped overlap. Measure sets each item's
 * RootIsVisible flag and sizes the panel. Arrange reads that flag, may step the start rank back
 * while room remains, places the items, sets z-order and hands the shown items to the TabControl
 * in screen order. The two start-rank fields tie these passes together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
    /// <summary>
    /// Предоставляет метод деления панели закладок на элементы, полностью или частично помещающиеся в ней, а также элементы, не помещающиеся в ней.
    /// </summary>
    public class C1TabPanel : Panel
    {
        #region fields

        /// <summary>
        /// Хранит родительский заголовком для панели.
        /// </summary>
        internal C1TabControl TabControl;

        /// <summary>
        /// Хранит ранг первого элемента для измерения.
        /// </summary>
        private int _measureStartRank;

        /// <summary>
        /// Хранит ранг первого элемента для упорядочения.
        /// </summary>
        private int _startRank;
        #endregion fields

        /// <summary>
        /// Задает значения по умолчанию для следующих свойств.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // Left and top alignment keep the panel at its desired size in the start corner of its
            // container instead of stretching it.
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
        }

        #region common properties
        #region internal properties

        /// <summary>
        /// Событие возникает при изменении свойства VisibleItems.
        /// </summary>
        internal event EventHandler VisibleItemsChanged;

        #region VisibleItemsCount property

        /// <summary>
        /// Кэширует количество видимых элементов.
        /// </summary>
        internal int VisibleItemsCount { get; set; }

        #endregion VisibleItemsCount property

        #region VisibleItems property

        /// <summary>
        /// Кэширует видимые элементы.
        /// </summary>
        internal List<object> VisibleItems { get; set; }

        #endregion VisibleItems property

        #region StartRank property

        /// <summary>
        /// Устанавливает ранг первого видимого элемента с деталями (после закрепленных).
        /// </summary>
        private void DefaultMeasureStartRank()
        {
            // Arrange starts from the value measure last used, so each arrange pass steps
            // _startRank back from the same base; only SyncMeasureStartRank and the StartRank
            // setter change that base.
            this._startRank = _measureStartRank;
        }

        /// <summary>
        /// Синхронизирует начальные ранги измерения и упорядочения.
        /// </summary>
        internal void SyncMeasureStartRank()
        {
            // Makes the start rank chosen by the last arrange pass the base for later passes;
            // without this call, the next ArrangeOverride resets _startRank to the older value.
            _measureStartRank = _startRank;
        }

        /// <summary>
        /// Возвращает или устанавливает ранг первого видимого элемента с деталями (после закрепленных).
        /// </summary>
        internal int StartRank
        {
            get
            {
                return _startRank;
            }
            set
            {
                // Values outside 0 to Children.Count - 1, or equal to the current one, are ignored
                // without error; an accepted value sets both ranks so measure and arrange agree,
                // then schedules a new layout.
                if (_startRank != value && value >= 0 && value < base.Children.Count)
                {
                    this._startRank = value;
                    this._measureStartRank = value;
                    this.InvalidateMeasure();
                }
            }
        }

        #endregion StartRank property
        #endregion internal properties
        #endregion common properties

        #region Measure methods
        /// <summary>
        /// Измеряет дочерние элементы на панели.
        /// </summary>
        /// <param name="finalSize">Конечный размер, который может иметь панель.</param>
        /// <param name="safeOverlap">Перекрытие активных элементов.</param>
        private void MeasureItems(Size finalSize, double safeOverlap)
        {
            // Running position along the orientation axis; each visible item moves it by its
            // desired extent minus the overlap.
            Point nextLocation = new Point(); // Следующие координаты при укладке дочерних элементов

            // Измеряем закрепленные закладки
            int rank, index;
            C1TabItem item;
            for (rank = 0; rank < TabControl.PinnedItemsCount; rank++)
            {
                // Pinned ranks always take space in the run if visible; a rank with no child index
                // (-1) is skipped.
                index = TabControl.Ranking.IndexFromRank(rank);
                if (index != -1)
                {
                    item = base.Children[index] as C1TabItem;

                    // Если размер панели уже исчерпан, то не нужно измерять оставшиеся элементы
                    if (
                        this.Orientation == Orientation.Horizontal && nextLocation.X >= finalSize.Width || this.Orientation == Orientation.Vertical && nextLocation.Y >= finalSize.Height)
                    {
                        // The check uses the position where the item would start, so an item that
                        // begins inside the panel stays root-visible even if it runs past the
                        // edge; later items are flagged hidden and left unmeasured.
                        item.RootIsVisible = false;
                        continue;
                    }

                    item.RootIsVisible = true;

                    // Измеряем элемент
                    item.Measure(finalSize);

                    // Сдвигаем следующие координаты при укладке дочерних элементов
                    if (item.Visibility == Visibility.Visible)
                    {
                        if (this.Orientation == Orientation.Horizontal)
                            nextLocation.X += item.DesiredSize.Width - safeOverlap;
                        else
                            nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                    }
                }
            }

            // Измеряем дочерние элементы
            for (int i = TabControl.PinnedItemsCount; i < TabControl.Ranking.RankedCount; i++)
            {
                // Unpinned ranks start right after the pinned ones, not at StartRank, so
                // scrolled-off ranks are also measured and flagged root-visible.
                index = TabControl.Ranking.IndexFromRank(i);
                if (index != -1)
                {
                    item = base.Children[index] as C1TabItem;
                    // Если размер панели уже исчерпан, то не нужно измерять оставшиеся элементы
                    if (
                        this.Orientation == Orientation.Horizontal && nextLocation.X >= finalSize.Width || this.Orientation == Orientation.Vertical && nextLocation.Y >= finalSize.Height)
                    {
                        item.RootIsVisible = false;
                        continue;
                    }

                    item.RootIsVisible = true;

                    // Измеряем элемент
                    item.Measure(finalSize);

                    // Сдвигаем следующие координаты при укладке дочерних элементов
                    if (i >= this.StartRank + TabControl.PinnedItemsCount && item.Visibility == Visibility.Visible)
                    {
                        // Only ranks from StartRank past the pinned block advance the position;
                        // earlier ranks take no space, so the fit check counts just the items that
                        // can be shown.
                        if (this.Orientation == Orientation.Horizontal)
                            nextLocation.X += item.DesiredSize.Width - safeOverlap;
                        else
                            nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                    }
                }
            }

            // Кроме этого, нужно измерить выделенный элемент
            if (TabControl.SelectedIndex != -1 && base.Children[TabControl.SelectedIndex] is C1TabItem)
            {
                (base.Children[TabControl.SelectedIndex] as C1TabItem).Measure(finalSize);
            }
        }
        
        /// <summary>
        /// Переопределяет метод <see cref="Measure" />, предоставляя поведение, применяемое классом <see cref="C1TabPanel" />.
        /// </summary>
        /// <param name="availableSize">Доступный размер.</param>
        /// <returns>Размер панели закладок.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            double usedWidth = 0, usedHeight = 0, usedOverlap;
            int visibleItems = 0;

            // Must run first: it sets RootIsVisible and DesiredSize, which both the loop below and
            // CalcSafeOverlap read. It gets the raw Overlap, while the subtraction below uses the
            // capped overlap.
            this.MeasureItems(availableSize, this.Overlap);
            for (int i = 0; i < base.Children.Count; i++)
            {
                UIElement item = base.Children[i];
                // Counts every child left root-visible and Visible, including ranks before
                // StartRank; extents add up along the orientation, and the cross size is the
                // largest one.
                if ((item as C1TabItem).RootIsVisible && item.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        usedWidth += item.DesiredSize.Width;
                        usedHeight = Math.Max(usedHeight, item.DesiredSize.Height);
                    }
                    else
                    {
                        usedWidth = Math.Max(usedWidth, item.DesiredSize.Width); ;
                        usedHeight += item.DesiredSize.Height;
                    }
                    ++visibleItems;
                }
            }

            // n visible items meet at n - 1 seams. Example: horizontal widths 100, 80 and 60 with
            // Overlap 10 keep an overlap of 10 (below half of 60), so the width is 240 - 2 × 10 =
            // 220.
            usedOverlap = visibleItems > 1 ? CalcSafeOverlap() * (visibleItems - 1) : 0;

            // The result is capped at the available size and is never negative along the
            // orientation axis.
            if (this.Orientation == Orientation.Horizontal)
                return new Size(Math.Min(availableSize.Width, Math.Max(0, usedWidth - usedOverlap)), Math.Min(availableSize.Height, usedHeight));
            else
                return new Size(Math.Min(availableSize.Width, usedWidth), Math.Min(availableSize.Height, Math.Max(0, usedHeight - usedOverlap)));
        }

        /// <summary>
        /// Вычисляет безопасное перекрытие дочерних элементов.
        /// </summary>
        /// <returns>Перекрытие дочерних элементов.</returns>
        private double CalcSafeOverlap()
        {
            // Starts from Overlap clamped to at least 0, then caps it at half the smallest desired
            // extent along the orientation, so no tab is covered past its middle. Example: Overlap
            // 20 with a visible tab 30 wide gives 15.
            double safeOverlap = Math.Max(0, this.Overlap);
            C1TabItem child;
            foreach (UIElement item in base.Children)
            {
                child = item as C1TabItem;
                // Children that are not C1TabItem count whatever their flag; tab items count only
                // when root-visible.
                if (child == null || child.RootIsVisible)
                    if (item.Visibility == Visibility.Visible)
                    {
                        if (this.Orientation == Orientation.Horizontal)
                            safeOverlap = Math.Min(safeOverlap, item.DesiredSize.Width / 2);
                        else
                            safeOverlap = Math.Min(safeOverlap, item.DesiredSize.Height / 2);
                    }
            }
            return safeOverlap;
        }
        #endregion Measure methods

        #region Arrange methods
        /// <summary>
        /// Переопределяет метод <see cref="ArrangeOverride"/>, предоставляя поведение, применяемое классом <see cref="C1TabPanel" />.
        /// </summary>
        /// <param name="finalSize">Размер панели.</param>
        /// <returns>Конечный размер панели.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Drops any start-rank change from an earlier arrange that was not synced, so the
            // search below begins from the measured value.
            this.DefaultMeasureStartRank();
            ArrangementInfo ai = new ArrangementInfo(base.Children.Count);
            // With a zero width or height nothing is placed, and ai keeps empty places and zero
            // usage.
            if (finalSize.Width > 0 && finalSize.Height > 0)
            {
                double safeOverlap = this.CalcSafeOverlap();

                bool existSpare = true;
                // Repeats placement while scrolled-off tabs can come back: when the run reaches
                // the last ranked item and the free space still fits the previous tab, _startRank
                // drops by one and places are recomputed.
                while (existSpare)
                {
                    existSpare = false;
                    ai = CalculatePlaces(finalSize, safeOverlap);

                    // если есть скрытые элементы
                    if (ai.ArrangedItems < TabControl.Ranking.RankedCount && this.StartRank > 0)
                    {
                        // rank here holds the child index of the tab just before the first shown
                        // one (rank StartRank + PinnedItemsCount - 1); its size stays zero if that
                        // rank has no index.
                        int rank = TabControl.Ranking.IndexFromRank(this.StartRank + TabControl.PinnedItemsCount - 1), index;
                        Size itemDesiredSize = new Size();
                        if (rank != -1)
                        {
                            itemDesiredSize = base.Children[rank].DesiredSize;
                        }

                        // ArrangedItems counts pinned and unpinned placements, so this holds when
                        // every rank from the start rank to the end was placed. Example:
                        // RankedCount 10, one pinned, StartRank 3: pinned plus ranks 4 to 9 give
                        // 7, and 3 + 7 = 10.
                        bool theLastItem = this._startRank + ai.ArrangedItems == TabControl.Ranking.RankedCount;
                        // The test adds that tab's extent minus the overlap, the amount it would
                        // take when placed in front, to the used extent.
                        if (theLastItem && (this.Orientation == Orientation.Horizontal && finalSize.Width >= (ai.UsedWidth + itemDesiredSize.Width - safeOverlap)
                                || this.Orientation == Orientation.Vertical && finalSize.Height >= (ai.UsedHeight + itemDesiredSize.Height - safeOverlap)))
                        {
                            this._startRank--;
                            if (this._startRank != -1)
                            {
                                index = TabControl.Ranking.IndexFromRank(this._startRank + TabControl.PinnedItemsCount);
                                // The tab regains the flag so that CalculatePlaces, which stops at
                                // any tab without it, places it on the next round.
                                if (index != -1)
                                    (base.Children[index] as C1TabItem).RootIsVisible = true;
                            }
                            existSpare = true;
                        }
                    }
                }
            }

            // Maps the leading coordinate of each placed, non-empty rect to its item; ordering by
            // the key gives the shown items in screen order, and a later child sharing a
            // coordinate is dropped.
            Dictionary<double, object> helper = new Dictionary<double, object>();
            for (int i = 0; i < base.Children.Count; i++)
            {
                int rank = TabControl.Ranking.RankFromIndex(i);
                C1TabItem child = base.Children[i] as C1TabItem;
                // Children flagged hidden by measure are not arranged in this pass at all.
                if (child.RootIsVisible)
                {
                    if (rank == -1)
                    {
                        // A child with no rank is arranged into a zero-size rect at the origin.
                        child.Arrange(new Rect());
                    }
                    else
                    {
                        // Ranks that were not placed, such as scrolled-off ones, still hold the
                        // zero-size rect from ArrangementInfo, so they end up at the origin with
                        // no size.
                        child.Arrange(ai.Places[rank]);
                        if (ai.Places[rank].Width > 0 && ai.Places[rank].Height > 0)
                        {
                            if (this.Orientation == Orientation.Horizontal)
                            {
                                // Items[i] is looked up by child index, so child and item indices
                                // must match.
                                if (!helper.ContainsKey(ai.Places[rank].Left))
                                    helper.Add(ai.Places[rank].Left, TabControl.Items[i]);
                            }
                            else
                            {
                                if (!helper.ContainsKey(ai.Places[rank].Top))
                                    helper.Add(ai.Places[rank].Top, TabControl.Items[i]);
                            }
                        }
                    }
                }
            }

            SetZIndex();
            // VisibleItemsChanged fires only when the number of placed items changes.
            if (this.VisibleItemsCount != ai.ArrangedItems)
            {
                this.VisibleItemsCount = ai.ArrangedItems;
                this.OnVisibleItemsChanged();
            }

            // The parent gets the sorted item list on every arrange, changed or not.
            TabControl.ChangeVisibleItems(helper.OrderBy(x => x.Key).Select(x => x.Value).ToList());

            return new Size(Math.Max(0, ai.UsedWidth), Math.Max(0, ai.UsedHeight));
        }

        /// <summary>
        /// Вызывается для события VisibleItemsChanged.
        /// </summary>
        internal void OnVisibleItemsChanged()
        {
            if (this.VisibleItemsChanged != null)
            {
                this.VisibleItemsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Вычисляет позиционирование дочерних элементов панели закладок.
        /// </summary>
        /// <param name="finalSize">Доступный размер панели закладок.</param>
        /// <param name="safeOverlap">Перекрытие активных элементов.</param>
        /// <returns>Информация с размерами дочерних элементов.</returns>
        private ArrangementInfo CalculatePlaces(Size finalSize, double safeOverlap)
        {
            // Walks the pinned ranks, then the unpinned ranks from StartRank past the pinned
            // block, giving each one a rect at the running position. Unlike measure, it stops at
            // the first item whose far edge passes the panel, so only whole items are placed.
            ArrangementInfo ai = new ArrangementInfo(base.Children.Count);
            Point nextLocation = new Point(); // Следующие координаты при укладке дочерних элементов

            bool noSpace = false;

            // Укладываем дочерние элементы
            int rank, index;
            C1TabItem item;
            Rect rect;
            // Закрепленные закладки
            for (rank = 0; rank < TabControl.PinnedItemsCount; rank++)
            {
                index = TabControl.Ranking.IndexFromRank(rank);
                // Если индекс необходимого элемента не найден, пропускаем его и обрабатываем следующий
                if (index == -1)
                {
                    // A rank with no child index still counts as arranged, which keeps
                    // ArrangedItems in step with rank counts in ArrangeOverride.
                    ++ai.ArrangedItems;
                    continue;
                }

                item = base.Children[index] as C1TabItem;

                // The rect is taken at the position before advancing; collapsed items get one too
                // but do not move the position.
                rect = GetRect(nextLocation, item); ;

                if (item.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                        nextLocation.X += item.DesiredSize.Width - safeOverlap;
                    else
                        nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                }

                // After advancing, position plus overlap is the item's far edge. Example: start 0,
                // width 100, overlap 10 gives 90 + 10 = 100, which fits a panel 100 wide. A tab
                // not flagged root-visible also ends the run.
                if (!item.RootIsVisible || (this.Orientation == Orientation.Horizontal && nextLocation.X + safeOverlap > finalSize.Width
                    || this.Orientation == Orientation.Vertical && nextLocation.Y + safeOverlap > finalSize.Height))
                {
                    // noSpace makes the unpinned loop end at once, so no unpinned item is placed
                    // after a pinned one that did not fit.
                    noSpace = true;
                    break;
                }

                ai.Places[rank] = rect;
                ai.ArrangedItems += 1;
                if (item.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        // Used width is the far edge of the last placed visible item; the cross
                        // size is the largest such item.
                        ai.UsedWidth = nextLocation.X + safeOverlap;
                        ai.UsedHeight = Math.Max(ai.UsedHeight, item.DesiredSize.Height);
                    }
                    else
                    {
                        ai.UsedWidth = Math.Max(ai.UsedWidth, item.DesiredSize.Width);
                        ai.UsedHeight = nextLocation.Y + safeOverlap;
                    }
                }
            }

            // Остальные дочерние элементы
            for (rank = this.StartRank + TabControl.PinnedItemsCount; rank < TabControl.Ranking.RankedCount; rank++)
            {
                if (noSpace)
                {
                    noSpace = false;
                    break;
                }

                index = TabControl.Ranking.IndexFromRank(rank);
                // Если индекс необходимого элемента не найден, пропускаем его и обрабатываем следующий
                if (index == -1)
                {
                    ++ai.ArrangedItems;
                    continue;
                }

                item = base.Children[index] as C1TabItem;

                rect = GetRect(nextLocation, item); ;

                if (item.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                        nextLocation.X += item.DesiredSize.Width - safeOverlap;
                    else
                        nextLocation.Y += item.DesiredSize.Height - safeOverlap;
                }

                if (!item.RootIsVisible || (this.Orientation == Orientation.Horizontal && nextLocation.X + safeOverlap > finalSize.Width
                    || this.Orientation == Orientation.Vertical && nextLocation.Y + safeOverlap > finalSize.Height))
                {
                    // The item that failed is neither placed nor counted.
                    break;
                }

                ai.Places[rank] = rect;
                ai.ArrangedItems += 1;
                if (item.Visibility == Visibility.Visible)
                {
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        ai.UsedWidth = nextLocation.X + safeOverlap;
                        ai.UsedHeight = Math.Max(ai.UsedHeight, item.DesiredSize.Height);
                    }
                    else
                    {
                        ai.UsedWidth = Math.Max(ai.UsedWidth, item.DesiredSize.Width);
                        ai.UsedHeight = nextLocation.Y + safeOverlap;
                    }
                }

            }
            // Negative usage is clamped to zero.
            if (ai.UsedWidth < 0 || ai.UsedHeight < 0)
            {
                ai.UsedWidth = Math.Max(0, ai.UsedWidth);
                ai.UsedHeight = Math.Max(0, ai.UsedHeight);
            }
            return ai;
        }
        /// <summary>
        /// Устанавливает ZIndex для дочерних элементов.
        /// </summary>
        private void SetZIndex()
        {
            if (base.Children.Count == 0)
                return;

            // Определяем индекс выделенного элемента
            int selectedItemIndex = TabControl.SelectedIndex;
            // With no selection child 0 is treated as selected, and a child with no rank is
            // treated as rank 0.
            if (selectedItemIndex == -1)
                selectedItemIndex = 0;
            int selectedRank = Math.Max(0, TabControl.Ranking.RankFromIndex(selectedItemIndex));

            switch (this.OverlapDirection)
            {
                // Right puts earlier ranks on top: z is Count minus rank.
                case C1TabPanelOverlapDirection.Right:
                    for (int rank = 0; rank < TabControl.Ranking.RankedCount; rank++)
                    {
                        int index = TabControl.Ranking.IndexFromRank(rank);
                        Panel.SetZIndex(base.Children[index], base.Children.Count - rank);
                    }
                    break;
                // Left puts later ranks on top: z is the rank.
                case C1TabPanelOverlapDirection.Left:
                    for (int rank = 0; rank < TabControl.Ranking.RankedCount; rank++)
                    {
                        int index = TabControl.Ranking.IndexFromRank(rank);
                        Panel.SetZIndex(base.Children[index], rank);
                    }
                    break;
                // Values rise toward the selected rank from both sides. Example: 5 children with
                // selected rank 2 give ranks 0 to 4 the values 3, 4, 5, 4, 3.
                case C1TabPanelOverlapDirection.RightLeftFromSelected:
                    for (int rank = 0; rank < selectedRank; rank++)
                    {
                        int index = TabControl.Ranking.IndexFromRank(rank);
                        Panel.SetZIndex(base.Children[index], base.Children.Count - selectedRank + rank);
                    }
                    for (int rank = selectedRank; rank < TabControl.Ranking.RankedCount; rank++)
                    {
                        int index = TabControl.Ranking.IndexFromRank(rank);
                        Panel.SetZIndex(base.Children[index], base.Children.Count - rank + selectedRank);
                    }
                    break;
            }
            // Lifts the selected child to Count, the highest value the Right and
            // RightLeftFromSelected schemes assign; in Right, rank 0 also holds Count.
            Panel.SetZIndex(base.Children[selectedItemIndex], base.Children.Count);
        }
        
        /// <summary>
        /// Возвращает координаты нового элемента.
        /// </summary>
        /// <param name="nextLocation">Текущие координаты при укладке дочерних элементов.</param>
        /// <param name="item">Дочерний элемент.</param>
        /// <returns>Прямоугольник, содержащий координаты и размеры элемента.</returns>
        private Rect GetRect(Point nextLocation, UIElement item)
        {
            // Необходимо для того, чтобы правильно определить координаты элементов с различным выравниванием. Высота или ширина элемента могут растянуться.
            FrameworkElement child =  item as FrameworkElement;
            // bottom and right hold the rect's height and width, not edges; they start at the
            // desired size, and only Stretch changes them.
            double bottom = item.DesiredSize.Height, top = nextLocation.Y, right = item.DesiredSize.Width, left = nextLocation.X;

            if (child != null)
            {
                // The running location gives the position along the orientation; across it, the
                // child's own alignment places it within the panel's desired cross size. Example:
                // in a horizontal panel 32 high, a tab 30 high gets Y = 2 with Bottom and 1 with
                // Center.
                if (this.Orientation == Orientation.Horizontal)
                {
                    switch (child.VerticalAlignment)
                    {
                        case VerticalAlignment.Top:
                            // Coordinates are rounded up to whole units; sizes are not.
                            return new Rect(Math.Ceiling(nextLocation.X), Math.Ceiling(nextLocation.Y), item.DesiredSize.Width, item.DesiredSize.Height);
                        case VerticalAlignment.Bottom:
                            return new Rect(Math.Ceiling(nextLocation.X), Math.Ceiling(nextLocation.Y + (this.DesiredSize.Height - item.DesiredSize.Height)), item.DesiredSize.Width, item.DesiredSize.Height);
                        case VerticalAlignment.Center:
                            return new Rect(Math.Ceiling(nextLocation.X), Math.Ceiling(nextLocation.Y + (this.DesiredSize.Height - item.DesiredSize.Height) / 2), item.DesiredSize.Width, item.DesiredSize.Height);
                        case VerticalAlignment.Stretch:
                            // Stretch takes the full panel height and falls through to the general
                            // return.
                            bottom = this.DesiredSize.Height;
                            break;
                    }
                }
                if (this.Orientation == Orientation.Vertical)
                {
                    switch (child.HorizontalAlignment)
                    {
                        case HorizontalAlignment.Left:
                            return new Rect(Math.Ceiling(nextLocation.X), Math.Ceiling(nextLocation.Y), item.DesiredSize.Width, item.DesiredSize.Height);
                        case HorizontalAlignment.Center:
                            return new Rect(Math.Ceiling(nextLocation.X + (this.DesiredSize.Width - item.DesiredSize.Width) / 2), Math.Ceiling(nextLocation.Y), item.DesiredSize.Width, item.DesiredSize.Height);
                        case HorizontalAlignment.Right:
                            return new Rect(Math.Ceiling(nextLocation.X + (this.DesiredSize.Width - item.DesiredSize.Width)), Math.Ceiling(nextLocation.Y), item.DesiredSize.Width, item.DesiredSize.Height);
                        case HorizontalAlignment.Stretch:
                            right = this.DesiredSize.Width;
                            break;
                    }
                }
            }
            // Reached for Stretch or for a child that is not a FrameworkElement.
            return new Rect(Math.Ceiling(left), Math.Ceiling(top), right, bottom);
        }
        #endregion Arrange methods

        #region properties
        #region Orientation property

        /// <summary>
        /// Возвращает или задает ориентацию панели закладок, который определяет положение элементов в панели закладок.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Определяет свойство-зависимость для свойства <see cref="Orientation"/>.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1TabPanel),
            new PropertyMetadata(Orientation.Horizontal, OnOrientationPropertyChanged));

        /// <summary>
        /// Вызывается при изменении значения свойства-зависимости <see cref="OrientationProperty" />.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TabPanel panel = d as C1TabPanel;
            Orientation oldOrientation = (Orientation)e.OldValue;
            Orientation newOrientation = (Orientation)e.NewValue;
            // Layout is invalidated only on an actual change; arrange then follows the new
            // measure.
            if (newOrientation != oldOrientation)
            {
                panel.InvalidateMeasure();
            }
        }
        #endregion Orientation property
        
        #region Overlap property

        /// <summary>
        /// Возвращает или задает параметр, отвечающий за перекрытие неактивных закладок.
        /// </summary>
        internal int Overlap
        {
            get { return (int)GetValue(OverlapProperty); }
            set { SetValue(OverlapProperty, value); }
        }

        /// <summary>
        /// Определяет свойство-зависимость для свойства <see cref="Overlap"/>.
        /// </summary>
        internal static readonly DependencyProperty OverlapProperty =
            DependencyProperty.Register("Overlap", typeof(int), typeof(C1TabPanel),
            new PropertyMetadata(OnOverlapPropertyChanged));

        /// <summary>
        /// Вызывается при изменении значения свойства-зависимости <see cref="OverlapProperty" />.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnOverlapPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TabPanel panel = d as C1TabPanel;
            int oldOverlap = (int)e.OldValue;
            int newOverlap = (int)e.NewValue;
            // Only a real change to the overlap triggers a new measure.
            if (newOverlap != oldOverlap)
            {
                panel.InvalidateMeasure();
            }
        }
        #endregion Overlap property

        #region OverlapDirection property

        /// <summary>
        /// Возвращает или задает направление перекрытия.
        /// </summary>
        internal C1TabPanelOverlapDirection OverlapDirection
        {
            // Defaults to Left, under which SetZIndex puts later ranks on top.
            get { return (C1TabPanelOverlapDirection)GetValue(OverlapDirectionProperty); }
            set { SetValue(OverlapDirectionProperty, value); }
        }

        /// <summary>
        /// Определяет свойство-зависимость для свойства <see cref="OverlapDirection"/>.
        /// </summary>
        internal static readonly DependencyProperty OverlapDirectionProperty =
            DependencyProperty.Register("OverlapDirection", typeof(C1TabPanelOverlapDirection), typeof(C1TabPanel),
            new PropertyMetadata(C1TabPanelOverlapDirection.Left, OnOverlapDirectionPropertyChanged));

        /// <summary>
        /// Вызывается при изменении значения свойства-зависимости <see cref="OverlapDirectionProperty" />.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnOverlapDirectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TabPanel panel = d as C1TabPanel;
            C1TabPanelOverlapDirection oldOverlapDirection = (C1TabPanelOverlapDirection)e.OldValue;
            C1TabPanelOverlapDirection newOverlapDirection = (C1TabPanelOverlapDirection)e.NewValue;
            if (newOverlapDirection != oldOverlapDirection)
            {
                panel.InvalidateMeasure();
            }
        }
        #endregion OverlapDirection property
        #endregion properties

        #region service classes and structs
        /// <summary>
        /// Информация о размещении дочерних элементов.
        /// </summary>
        private class ArrangementInfo
        {
            /// <summary>
            /// Вычисленные координаты дочерних элементов.
            /// </summary>
            public Rect[] Places { get; private set; }

            /// <summary>
            /// Количество расположенных элементов.
            /// </summary>
            public int ArrangedItems { get; set; }

            /// <summary>
            /// Используемая ширина панели.
            /// </summary>
            public double UsedWidth { get; set; }

            /// <summary>
            /// Используемая высота панели.
            /// </summary>
            public double UsedHeight { get; set; }

            /// <summary>
            /// Инициализирует новый экземпляр класса <see cref="ArrangementInfo" />.
            /// </summary>
            /// <param name="qty">Количество элементов.</param>
            public ArrangementInfo(int qty)
            {
                // Places is indexed by rank and sized to the child count; entries never filled
                // stay zero-size rects at the origin.
                Places = new Rect[qty];
            }
        }
        #endregion service classes and structs

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="C1TabPanel" />.
        /// </summary>
        public C1TabPanel()
        {
            SetCustomDefaultValues();
        }
    }
}
