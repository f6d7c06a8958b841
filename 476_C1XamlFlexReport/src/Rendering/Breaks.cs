using System.Collections.Generic;
#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;
#else
using Windows.Foundation;
using Windows.UI;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
    /// <summary>
    /// A forced break at Position; Before tells whether it comes before or after the element.
    /// </summary>
    internal class Break
    {
        public double Position;
        public BreakType BreakType;
        public bool Before;
    }

    /// <summary>
    /// Kept sorted by Position; Add merges breaks at positions equal within FC tolerance.
    /// </summary>
    internal class Breaks : List<Break>
    {
        /// <summary>
        /// Binary search; on a miss, index is the insertion point keeping the list sorted. Empty
        /// list gives 0.
        /// </summary>
        private bool FindIndex(double key, out int index)
        {
            if (Count <= 0)
            {
                index = 0;
                return false;
            }

            var l = 0;
            var h = Count - 1;

            do
            {
                index = ((h - l) / 2) + l;
                if (FC.EQ(this[index].Position, key))
                {
                    return true;
                }
                if (this[index].Position < key)
                {
                    l = index + 1;
                }
                else
                {
                    h = index - 1;
                }
            } while (l <= h);
            index = l;
            return false;
        }

        /// <summary>
        /// Breaks at the very start or end produce no split, so they are dropped.
        /// </summary>
        public void RemoveMinAndMax(double maxPosition)
        {
            if (Count <= 0)
                return;

            if (FC.EQ(this[0].Position, 0))
            {
                RemoveAt(0);
            }

            if (Count <= 0)
                return;

            if (FC.EQ(this[Count - 1].Position, maxPosition))
            {
                RemoveAt(Count - 1);
            }
        }

        public void AddForcePageBreak(ForcePageBreakEnum forcePageBreak, double topParentSize, double offset, double parentMinBound, double parentMaxBound, double size)
        {
            if ((forcePageBreak & ForcePageBreakEnum.Before) != 0)
            {
                BreakType breakType = (forcePageBreak == ForcePageBreakEnum.PageBefore ||
                    forcePageBreak == ForcePageBreakEnum.PageBeforeAndAfter) ? BreakType.Page : BreakType.Line;
                // A before-break at or above the parent's top is clamped to 0.
                if (FC.LEQ(offset, parentMinBound))
                    Add(0, breakType, true);
                else
                    Add(offset, breakType, true);
            }
            if ((forcePageBreak & ForcePageBreakEnum.After) != 0)
            {
                BreakType breakType = (forcePageBreak == ForcePageBreakEnum.PageAfter ||
                    forcePageBreak == ForcePageBreakEnum.PageBeforeAndAfter) ? BreakType.Page : BreakType.Line;

                var position = offset + size;

                // An after-break at or past the parent's bottom is moved to topParentSize.
                if (FC.GEQ(position, parentMaxBound))
                    Add(topParentSize, breakType, false);
                else
                    Add(position, breakType, false);
            }
        }

        /// <summary>
        /// An existing break at an equal position is overwritten, so the last call wins for that
        /// position.
        /// </summary>
        public Break Add(double position, BreakType breakType, bool before)
        {
            int index;

            if (FindIndex(position, out index))
            {
                this[index].BreakType = breakType;
                this[index].Before = before;
                return this[index];
            }
            var b = new Break { Position = position, BreakType = breakType, Before = before };
            Insert(index, b);
            return b;
        }
    }
}
