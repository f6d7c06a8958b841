/*
 * Groups dock layout items into one row or column of a dock, sized along the line's length, and
 * lays them out there. Items join through TryInsert or TryAppend, which set the line's mode and
 * cross-axis band (start to end) from the first item and then check, align and sort each later
 * item. ResolveOverlaps, FitLastItem and the Shift helpers then push items apart along the length.
 * Fill-mode lines instead get their items resized in DistributeSizes, using proportions that
 * ApplyRatios stores in the parent CalviNixDock's RatioHash and that ComputeRatio reads back.
 * CompareTo orders lines by mode, then start, then creation order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    //Line represents a row or a column in the dock.
    internal class DockLine : System.IComparable
    {
        /// <summary>
        /// Shared across all lines; bumped once per line, the first time that line's SequenceId is
        /// read.
        /// </summary>
        private static int sequenceCounter;

        /// <summary>
        /// Length of the line along its main axis: the width for horizontal lines, the height for
        /// vertical ones, as set by SetLength.
        /// </summary>
        private int lineSize;
        private int sequenceId;
        private DockStyle dock;
        private bool isHorizontal;
        /// <summary>
        /// Taken from the first item added, which fixes how later items are checked and laid out.
        /// </summary>
        private DockKind mode;
        private List<DockLayoutItem> items;
        /// <summary>
        /// Start and end bound the line's band on the cross axis: Y to Bottom for horizontal lines,
        /// X to Right for vertical ones.
        /// </summary>
        private int start;
        private int end;

        /// <summary>
        /// Top, Bottom and Fill docks give horizontal lines and the others give vertical ones. The
        /// size passed in sets lineSize through SetLength.
        /// </summary>
        public DockLine(DockStyle style, Size size)
        {
            isHorizontal = style == DockStyle.Top || style == DockStyle.Bottom || style == DockStyle.Fill;
            dock = style;
            this.items = new List<DockLayoutItem>();
            this.SetLength(size);
        }


        public int LineSize
        {
            get { return this.lineSize; }
        }

        public List<DockLayoutItem> Items
        {
            get { return this.items; }
        }

        public DockStyle Dock
        {
            get { return this.dock; }
        }

        public bool IsHorizontal
        {
            get { return this.isHorizontal; }
        }

        public DockKind Mode
        {
            get { return this.mode; }
            set { this.mode = value; }
        }

        public int Start
        {
            get { return this.start; }
            set { this.start = value; }
        }

        public int End
        {
            get { return this.end; }
            set { this.end = value; }
        }

        /// <summary>
        /// Assigned lazily, so two lines that tie on mode and start still compare unequal, in the
        /// order their ids were first read.
        /// </summary>
        private int SequenceId
        {
            get
            {
                if (this.sequenceId == 0)
                {
                    DockLine.sequenceCounter++;
                    this.sequenceId = DockLine.sequenceCounter;
                }
                return this.sequenceId;
            }
        }

        /// <summary>
        /// Saves each item's share of the line as extent × item count ÷ lineSize, so an item with
        /// an exactly equal share gets 1.0. It does nothing unless the line is in Fill mode with at
        /// least two items.
        /// </summary>
        public void ApplyRatios()
        {
            if (this.Mode != DockKind.Fill)
            {
                return;
            }
            int num = this.Items.Count;
            if (num < 2)
            {
                return;
            }
            foreach (DockLayoutItem current in this.Items)
            {
                // Example: lineSize 400, two items, one 100 wide: 100 × 2 ÷ 400 = 0.5.
                float num2 = (float)(this.IsHorizontal ? current.Bounds.Width : current.Bounds.Height) * (float)num / (float)this.lineSize;
                Control control = current.GetControl();
                if (control != null && control.Parent is CalviNixDock)
                {
                    ((CalviNixDock)control.Parent).RatioHash[control] = num2;
                }
            }
        }

        public void RefreshItems()
        {
            foreach (DockLayoutItem current in this.Items)
            {
                current.Apply();
            }
        }

        /// <summary>
        /// Assumes Items is sorted along the line. It only pulls each item back toward its
        /// predecessor; overlapping items are left as they are.
        /// </summary>
        public void CompactItems()
        {
            for (int i = 1; i < this.Items.Count; i++)
            {
                DockLayoutItem current = this.Items[i - 1];
                DockLayoutItem next = this.Items[i];
                if (!this.IsHorizontal)
                {
                    // Rectangle.Bottom and Right are exclusive, so placing the next item at Bottom
                    // + 1 or Right + 1 still leaves a one-pixel gap. Example: previous X 0, width
                    // 100 puts next.X at 101.
                    if (next.Bounds.Top > current.Bounds.Bottom + 1)
                    {
                        next.Bounds.Y = current.Bounds.Bottom + 1;
                    }
                }
                else if (next.Bounds.Left > current.Bounds.Right + 1)
                {
                    next.Bounds.X = current.Bounds.Right + 1;
                }
            }
        }

        /// <summary>
        /// Orders lines by mode, then by start, then by SequenceId. A null argument or one that is
        /// not a DockLine throws.
        /// </summary>
        int IComparable.CompareTo(object A_0)
        {
            if (A_0 == null)
            {
                throw new ArgumentNullException();
            }
            if (!(A_0 is DockLine))
            {
                throw new ArgumentException();
            }
            int num = 0;
            // Top, Left and Fill lines sort by ascending mode value; Bottom and Right lines sort
            // by descending mode value.
            if (this.Dock == DockStyle.Top || this.Dock == DockStyle.Left || this.Dock ==  DockStyle.Fill)
            {
                num = (int)this.mode - (int)((DockLine)A_0).mode;
            }
            else
            {
                num = (int)((DockLine)A_0).mode - (int)this.mode;
            }
            if (num == 0)
            {
                num = this.start - ((DockLine)A_0).start;
            }
            if (num == 0)
            {
                num = this.SequenceId - ((DockLine)A_0).SequenceId;
            }
            return num;
        }

        public void DistributeSizes()
        {
            if (this.Mode != DockKind.Fill)
            {
                throw new InvalidOperationException();
            }
            if (this.lineSize == 0)
            {
                return;
            }
            int num = 0;
            // The first pass walks Items in sorted order so that the pinned neighbours it checks
            // are the adjacent items.
            this.Items.Sort();
            for (int i = 0; i < this.Items.Count; i++)
            {
                DockLayoutItem current = this.Items[i];
                if (this.IsHorizontal)
                {
                    // Fills the cross axis with the line's band. An unpinned item is clipped to
                    // end where a pinned successor starts, and to start where a pinned predecessor
                    // ends, keeping its own far edge.
                    current.Bounds.Height = this.end - this.start;
                    if (!current.IsPinned())
                    {
                        if (i + 1 < this.Items.Count && this.Items[i + 1].IsPinned())
                        {
                            current.Bounds.Width = this.Items[i + 1].Bounds.Left - current.Bounds.Left;
                        }
                        if (i > 0 && this.Items[i - 1].IsPinned())
                        {
                            Rectangle previous = this.Items[i - 1].Bounds;
                            current.Bounds = new Rectangle(previous.Right, current.Bounds.Top, current.Bounds.Right - previous.Right, current.Bounds.Height);
                        }
                    }
                    if (current.Bounds.Width == 0)
                    {
                        // A zero extent would weigh nothing in the ratio, so it is replaced by
                        // half the line. The running total num becomes the denominator for every
                        // item's ratio below.
                        current.Bounds.Width = this.lineSize / 2;
                    }
                    num += current.Bounds.Width;
                }
                else
                {
                    current.Bounds.Width = this.end - this.start;
                    if (!current.IsPinned())
                    {
                        if (i + 1 < this.Items.Count && this.Items[i + 1].IsPinned())
                        {
                            current.Bounds.Height = this.Items[i + 1].Bounds.Top - current.Bounds.Top;
                        }
                        if (i > 0 && this.Items[i - 1].IsPinned())
                        {
                            Rectangle previous2 = this.Items[i - 1].Bounds;
                            current.Bounds = new Rectangle(current.Bounds.Left, previous2.Bottom, current.Bounds.Width, current.Bounds.Bottom - previous2.Bottom);
                        }
                    }
                    if (current.Bounds.Height == 0)
                    {
                        current.Bounds.Height = this.lineSize / 2;
                    }
                    num += current.Bounds.Height;
                }
            }
            int num2 = 0;
            foreach (DockLayoutItem current2 in this.Items)
            {
                if (this.IsHorizontal)
                {
                    current2.Bounds.X = num2;
                    // Lays items end to end from 0, each scaled to lineSize × ratio. Example:
                    // lineSize 300, extents 100 and 200, no KeepRatio: ratios 1/3 and 2/3 give 100
                    // and 200.
                    current2.Bounds.Width = DockLine.Scale(this.lineSize, this.ComputeRatio(current2.GetControl(), current2.Bounds.Width, num));
                    num2 += current2.Bounds.Width;
                }
                else
                {
                    current2.Bounds.Y = num2;
                    current2.Bounds.Height = DockLine.Scale(this.lineSize, this.ComputeRatio(current2.GetControl(), current2.Bounds.Height, num));
                    num2 += current2.Bounds.Height;
                }
            }
            // Rounding can leave the items short of lineSize, and the last item absorbs that
            // shortfall. Scale's minimum of 1 can also push the total past lineSize, which is not
            // corrected here.
            if (this.Items.Count > 0 && num2 < this.lineSize)
            {
                DockLayoutItem current3 = this.Items[this.Items.Count - 1];
                if (this.IsHorizontal)
                {
                    current3.Bounds.Width += this.lineSize - num2;
                }
                else
                {
                    current3.Bounds.Height += this.lineSize - num2;
                }
            }
            // Horizontal lines only, and only when there is more than 10 pixels per item: an item
            // narrower than 10 is widened to 10 by taking width from its next neighbour, but only
            // if that neighbour is wider than 20.
            if (this.IsHorizontal && this.Items.Count * 10 < this.LineSize)
            {
                for (int j = 0; j < this.Items.Count - 1; j++)
                {
                    if (this.Items[j].Bounds.Width < 10 && this.Items[j + 1].Bounds.Width > 20)
                    {
                        int num3 = 10 - this.Items[j].Bounds.Width;
                        this.Items[j].Bounds.Width += num3;
                        this.Items[j + 1].Bounds.Width -= num3;
                        this.Items[j + 1].Bounds.X += num3;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the line's band by A_0 on the cross axis and realigns every item to the new start.
        /// Positions along the line are kept.
        /// </summary>
        public void Offset(int A_0)
        {
            this.start += A_0;
            this.end += A_0;
            foreach (DockLayoutItem current in this.Items)
            {
                current.Bounds = this.AlignToLine(current.Bounds);
            }
        }

        /// <summary>
        /// Adds the item at its current position along the line and returns whether it could be
        /// placed. The first item is always accepted and defines mode, start and end.
        /// </summary>
        public bool TryInsert(DockLayoutItem A_0)
        {
            if (this.Items.Count == 0)
            {
                this.mode = A_0.GetKind();
                this.Items.Add(A_0);
                // Start and end come from the item's cross-axis edges (see GetStart and GetEnd).
                this.start = this.GetStart(A_0.Bounds);
                this.end = this.GetEnd(A_0.Bounds);
                if (this.mode != DockKind.Fill)
                {
                    this.FitLastItem();
                }
                return true;
            }
            if (this.GetStart(A_0.Bounds) < this.start)
            {
                return false;
            }
            // Items starting before the band, or at or after its end, belong to another line. A
            // zero-thickness band (end equal to start) skips the end check.
            if (this.end != this.start && this.GetStart(A_0.Bounds) >= this.end)
            {
                return false;
            }
            // In a vertical Fill line, an item whose height equals the full line length is
            // refused.
            if (this.mode == DockKind.Fill && !this.IsHorizontal && A_0.Bounds.Height == this.lineSize)
            {
                return false;
            }
            Rectangle rect = A_0.Bounds;
            rect = this.AlignToLine(rect);
            // Fill lines accept any length. Other modes need the summed lengths, including the new
            // item, to be at most lineSize.
            bool flag = this.mode == DockKind.Fill || this.FitsInLine(A_0);
            if (this.mode != DockKind.Fill)
            {
                if (!flag)
                {
                    return false;
                }
            }
            // A pinned item joining a Fill line trims the items it overlaps, and this uses X and
            // Width whatever the orientation. An item containing it and sharing its left edge is
            // pushed right past it. An item overlapping it from the left is cut to end at its left
            // edge, and one overlapping from the right is cut to start at its right edge.
            if (A_0.IsPinned() && this.mode == DockKind.Fill)
            {
                foreach (DockLayoutItem current2 in this.Items)
                {
                    if (current2.Bounds.Contains(rect))
                    {
                        // An item that contains the pinned rectangle but starts further left is
                        // left unchanged.
                        if (current2.Bounds.Left == rect.Left)
                        {
                            current2.Bounds.X += rect.Width;
                            current2.Bounds.Width -= rect.Width;
                        }
                    }
                    else if (current2.Bounds.IntersectsWith(rect))
                    {
                        if (current2.Bounds.Left < rect.Left)
                        {
                            int width = current2.Bounds.Right - rect.Left;
                            current2.Bounds.Width -= width;
                        }
                        else if (current2.Bounds.Left > rect.Left)
                        {
                            int num = rect.Right - current2.Bounds.Left;
                            current2.Bounds.Width -= num;
                            current2.Bounds.X += num;
                        }
                    }
                }
            }
            A_0.Bounds = rect;
            this.Items.Add(A_0);
            this.end = Math.Max(this.end, this.GetEnd(A_0.Bounds));
            this.Items.Sort();
            // For modes other than Fill, the result is ResolveOverlaps' answer. The item is
            // already in Items at this point, so a false result does not remove it.
            return this.mode == DockKind.Fill || this.ResolveOverlaps();
        }

        /// <summary>
        /// Like TryInsert, but it never checks length fit or overlaps. Fill lines also skip the
        /// band checks.
        /// </summary>
        public bool TryAppend(DockLayoutItem A_0)
        {
            if (this.Items.Count == 0)
            {
                this.mode = A_0.GetKind();
                this.Items.Add(A_0);
                this.start = this.GetStart(A_0.Bounds);
                this.end = this.GetEnd(A_0.Bounds);
                return true;
            }
            // Items outside the band on the cross axis are refused here, as in TryInsert.
            if (this.mode != DockKind.Fill)
            {
                if (this.GetStart(A_0.Bounds) < this.start)
                {
                    return false;
                }
                if (this.end != this.start && this.GetStart(A_0.Bounds) >= this.end)
                {
                    return false;
                }
            }
            // If the item's control is one of its DockContainer's docked controls, every item
            // already in the line must also be among that container's docked controls, or the item
            // is refused.
            if (A_0.GetControl() != null && A_0.GetControl().Parent != null && A_0.GetControl().Parent is DockContainer)
            {
                DockContainer container = (DockContainer)A_0.GetControl().Parent;
                if (container.GetDockedControls().Contains(A_0.GetControl()))
                {
                    foreach (DockLayoutItem current in this.Items)
                    {
                        if (!container.GetDockedControls().Contains(current.GetControl()))
                        {
                            return false;
                        }
                    }
                }
            }
            Rectangle rect = A_0.Bounds;
            rect = this.AlignToLine(rect);
            A_0.Bounds = rect;
            this.Items.Add(A_0);
            this.end = Math.Max(this.end, this.GetEnd(A_0.Bounds));
            this.Items.Sort();
            return true;
        }

        public void SetLength(Size A_0)
        {
            if (this.IsHorizontal)
            {
                this.lineSize = A_0.Width;
                return;
            }
            this.lineSize = A_0.Height;
        }

        /// <summary>
        /// Rounds A_0 × A_1 to the nearest integer but never returns 0, so every item keeps at
        /// least one pixel. Example: 300 × 0.001 gives 0.3, which rounds to 0 and becomes 1.
        /// </summary>
        internal static int Scale(int A_0, float A_1)
        {
            int num = (int)Math.Round((double)((float)A_0 * A_1));
            if (num == 0)
            {
                num = 1;
            }
            return num;
        }

        /// <summary>
        /// True when the summed main-axis lengths of the current items plus the new one are at most
        /// lineSize.
        /// </summary>
        private bool FitsInLine(DockLayoutItem A_0)
        {
            int num = 0;
            foreach (DockLayoutItem current in this.Items)
            {
                if (this.IsHorizontal)
                {
                    num += current.Bounds.Width;
                }
                else
                {
                    num += current.Bounds.Height;
                }
            }
            if (this.IsHorizontal)
            {
                num += A_0.Bounds.Width;
            }
            else
            {
                num += A_0.Bounds.Height;
            }
            return num <= this.lineSize;
        }

        /// <summary>
        /// Free space before item A_0 if all earlier items were packed from 0: its Left minus their
        /// widths, never below 0. Example: earlier widths 50 and 30, Left 120 gives 40. Uses X and
        /// Width, so it fits horizontal lines.
        /// </summary>
        private int GetSpaceBefore(int A_0)
        {
            DockLayoutItem item = this.Items[A_0];
            int num = item.Bounds.Left;
            for (int i = 0; i < A_0; i++)
            {
                item = this.Items[i];
                num -= item.Bounds.Width;
            }
            return Math.Max(0, num);
        }

        /// <summary>
        /// Free space after item A_0 if all later items were packed against lineSize: lineSize
        /// minus its Right minus their widths, never below 0.
        /// </summary>
        private int GetSpaceAfter(int A_0)
        {
            DockLayoutItem item = this.Items[A_0];
            int num = this.lineSize - item.Bounds.Right;
            for (int i = A_0 + 1; i < this.Items.Count; i++)
            {
                item = this.Items[i];
                num -= item.Bounds.Width;
            }
            return Math.Max(0, num);
        }

        /// <summary>
        /// Cross-axis far edge: Right for vertical lines, Bottom for horizontal ones. GetStart is
        /// its counterpart.
        /// </summary>
        private int GetEnd(Rectangle A_0)
        {
            if (!this.IsHorizontal)
            {
                return A_0.Right;
            }
            return A_0.Bottom;
        }

        /// <summary>
        /// Returns false when the items cannot be made to fit; items moved before that point keep
        /// their new positions.
        /// </summary>
        private bool ResolveOverlaps()
        {
            if (this.IsHorizontal)
            {
                FlowDirection direction = this.GetFlowDirection();
                int num = 0;
                for (int i = 0; i < this.Items.Count; i++)
                {
                    Rectangle bounds = this.Items[i].Bounds;
                    // num holds the right edge the previous item had at the start of its
                    // iteration. num2 is how far item i overlaps that edge.
                    int num2 = Math.Max(0, num - bounds.Left);
                    if (num2 > 0)
                    {
                        int num3 = this.GetSpaceBefore(i);
                        int num4 = this.GetSpaceAfter(i);
                        // An overlap at least as large as all the free space before and after item
                        // i cannot be absorbed.
                        if (num2 >= num3 + num4)
                        {
                            return false;
                        }
                        // For RightToLeft, earlier items are pushed left as far as the space
                        // before allows and the rest pushes this item and later ones right.
                        // LeftToRight does the reverse. Example: overlap 30, space before 10:
                        // ShiftBefore by 10, ShiftAfter by 20.
                        if (direction == FlowDirection.RightToLeft)
                        {
                            int num5 = Math.Min(num3, num2);
                            this.ShiftBefore(i, num5);
                            this.ShiftAfter(i, num2 - num5);
                        }
                        else
                        {
                            int num6 = Math.Min(num4, num2);
                            this.ShiftAfter(i, num6);
                            this.ShiftBefore(i, num2 - num6);
                        }
                    }
                    else if (i == this.Items.Count - 1)
                    {
                        this.FitLastItem();
                    }
                    // bounds is the copy taken before any shift in this iteration.
                    num = bounds.Right;
                }
            }
            else if (this.mode == DockKind.Near)
            {
                // Near vertical lines stack items from Y 0 downward. The check runs before each
                // item is placed, so it only fails once the running offset has already passed
                // lineSize.
                int num7 = 0;
                for (int j = 0; j < this.Items.Count; j++)
                {
                    if (num7 > this.lineSize)
                    {
                        return false;
                    }
                    DockLayoutItem item = this.Items[j];
                    item.Bounds.Y = num7;
                    num7 += item.Bounds.Height;
                }
            }
            else
            {
                // Other vertical modes stack from the bottom up: an item reaching below the
                // current limit is raised to end at it. Example: lineSize 300, last item Y 250,
                // height 100 moves to Y 200, and the next limit is 200.
                int num8 = this.lineSize;
                for (int k = this.Items.Count - 1; k >= 0; k--)
                {
                    DockLayoutItem item2 = this.Items[k];
                    Rectangle rectangle = item2.Bounds;
                    if (rectangle.Bottom > num8)
                    {
                        rectangle.Y = num8 - rectangle.Height;
                    }
                    num8 = rectangle.Top;
                    if (num8 < 0)
                    {
                        return false;
                    }
                    item2.Bounds = rectangle;
                }
            }
            return true;
        }

        /// <summary>
        /// Clamps the last item so it ends within lineSize, or moves it to 0 if it is longer than
        /// the line. The callers in this class ignore its result.
        /// </summary>
        private bool FitLastItem()
        {
            if (this.Items.Count == 0)
            {
                return true;
            }
            DockLayoutItem item = this.Items[this.Items.Count - 1];
            Rectangle rectangle = item.Bounds;
            if (this.IsHorizontal)
            {
                // Example: lineSize 500, X 450, width 100 gives X 400; width 600 gives X 0.
                if (rectangle.Right > this.lineSize)
                {
                    if (this.lineSize > rectangle.Width)
                    {
                        rectangle.X = this.lineSize - rectangle.Width;
                    }
                    else
                    {
                        rectangle.X = 0;
                    }
                }
            }
            else if (rectangle.Bottom > this.lineSize)
            {
                if (this.lineSize > rectangle.Height)
                {
                    rectangle.Y = this.lineSize - rectangle.Height;
                }
                else
                {
                    rectangle.Y = 0;
                }
            }
            // If the previous item still overlaps the clamped position, the method returns before
            // storing that position. It returns false only when the last item's control is a
            // C1DockingTab.
            if (this.Items.Count > 1)
            {
                Rectangle previous = this.Items[this.Items.Count - 2].Bounds;
                if ((this.IsHorizontal && previous.Right > rectangle.Left) || (!this.IsHorizontal && previous.Bottom > rectangle.Top))
                {
                    return !(item.GetControl() is C1DockingTab);
                }
            }
            else if (item.GetControl() is C1DockingTab)
            {
                // A lone C1DockingTab is moved to the start of the line.
                if (this.IsHorizontal)
                {
                    rectangle.X = 0;
                }
                else
                {
                    rectangle.Y = 0;
                }
            }
            item.Bounds = rectangle;
            return true;
        }

        /// <summary>
        /// Returns the share A_1 ÷ A_2 of an item's extent over the total, or 0 when the total is
        /// 0. When the control's parent is a CalviNixDock with KeepRatio, stored proportions are
        /// used instead.
        /// </summary>
        internal float ComputeRatio(Control A_0, int A_1, int A_2)
        {
            if (A_2 == 0)
            {
                return 0f;
            }
            float result = (float)A_1 / (float)A_2;
            Control parent = A_0 != null ? A_0.Parent : null;
            // Sums the stored ratio of every item in this line, counting an item without one as 1,
            // then returns this control's ratio over that sum, or 1 over the sum if it has none.
            // Example: stored 0.5 and 1.5 give 0.5 ÷ 2 = 0.25.
            if (parent is CalviNixDock && ((CalviNixDock)parent).KeepRatio)
            {
                float num = 0f;
                foreach (DockLayoutItem current in this.Items)
                {
                    if (parent is CalviNixDock && ((CalviNixDock)parent).RatioHash.ContainsKey(current.GetControl()))
                    {
                        num += ((CalviNixDock)parent).RatioHash[current.GetControl()];
                    }
                    else
                    {
                        num += 1f;
                    }
                }
                // A zero sum is replaced by 0.25 so the division below is finite; an infinite sum
                // falls back to the plain extent ratio.
                if (num == 0f)
                {
                    num = 0.25f;
                }
                if (double.IsInfinity((double)num))
                {
                    return (float)A_1 / (float)A_2;
                }
                if (parent is CalviNixDock && ((CalviNixDock)parent).RatioHash.ContainsKey(A_0))
                {
                    result = ((CalviNixDock)parent).RatioHash[A_0] / num;
                }
                else
                {
                    result = 1f / num;
                }
            }
            return result;
        }

        /// <summary>
        /// Cross-axis near edge: X for vertical lines, Y for horizontal ones.
        /// </summary>
        private int GetStart(Rectangle A_0)
        {
            if (!this.IsHorizontal)
            {
                return A_0.X;
            }
            return A_0.Y;
        }

        /// <summary>
        /// Defaults to RightToLeft. It becomes LeftToRight if any pinned item other than the last
        /// reaches or passes the left edge of the item after it.
        /// </summary>
        private FlowDirection GetFlowDirection()
        {
            FlowDirection result = FlowDirection.RightToLeft;
            for (int i = 0; i < this.Items.Count; i++)
            {
                DockLayoutItem item = this.Items[i];
                if (item.IsPinned() && i <= this.Items.Count - 2)
                {
                    DockLayoutItem other = this.Items[i + 1];
                    if (item.Bounds.Right >= other.Bounds.Left)
                    {
                        result = FlowDirection.LeftToRight;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Snaps the rectangle's cross-axis coordinate to start and keeps its position along the
        /// line.
        /// </summary>
        private Rectangle AlignToLine(Rectangle A_0)
        {
            A_0.X = (this.IsHorizontal ? A_0.X : this.start);
            A_0.Y = (this.IsHorizontal ? this.start : A_0.Y);
            return A_0;
        }

        /// <summary>
        /// Moves items before index A_0 left. The first moves by A_1, and each earlier one moves
        /// only by however much it then overlaps the item just moved. Item 0 ends the chain, and X
        /// may go below 0.
        /// </summary>
        private void ShiftBefore(int A_0, int A_1)
        {
            int num = A_1;
            for (int i = A_0 - 1; i >= 0; i--)
            {
                if (num <= 0)
                {
                    break;
                }
                DockLayoutItem item = this.Items[i];
                item.Bounds.X -= num;
                if (i == 0)
                {
                    num = 0;
                }
                else
                {
                    DockLayoutItem other = this.Items[i - 1];
                    // Example: shift 20, previous item ending 5 past the new left edge: the next
                    // move is 5.
                    num = Math.Max(other.Bounds.Right - item.Bounds.Left, 0);
                }
            }
        }

        /// <summary>
        /// Moves item A_0 right by A_1, then each later item by its overlap with the item just
        /// moved, stopping at the first item with no overlap or at the end.
        /// </summary>
        private void ShiftAfter(int A_0, int A_1)
        {
            int num = A_1;
            for (int i = A_0; i < this.Items.Count; i++)
            {
                if (num <= 0)
                {
                    break;
                }
                DockLayoutItem item = this.Items[i];
                item.Bounds.X += num;
                if (i == this.Items.Count - 1)
                {
                    num = 0;
                }
                else
                {
                    DockLayoutItem other = this.Items[i + 1];
                    num = Math.Max(item.Bounds.Right - other.Bounds.Left, 0);
                }
            }
        }
    }
}
