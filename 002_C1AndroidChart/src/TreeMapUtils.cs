/*
 * Computes tree map rectangles by dividing a rectangle among items in proportion to their values.
 * Each item's value becomes a target area of value times rect area over sum. LayoutRowedItems
 * places one row of such areas along one side and returns the rest of the rectangle for the next
 * row. Horizontal and Vertical put one item per row, giving stacked bands. Squarified groups items
 * greedily, adding the next item while that lowers the row's worst aspect ratio. Items are used in
 * list order, which the renderer sorts by descending value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Android.Core;
using Android.Graphics;

namespace C1.Android.Chart
{
    internal class TreeMapUtils
    {
        private class ItemVal
        {
            public ItemVal(TreeMapItem item, double val)
            {
                Item = item;
                Val = val;
            }
            public TreeMapItem Item { get; set; }
            public double Val { get; set; }
        }

        /// <summary>
        /// Works on a copy because GetRowedItems removes items as rows fill. A 100x50 rect with sum
        /// 10 gives ratio 500 area per unit of value. Rows run along the shorter side, as columns
        /// when the remaining rect is wider than tall.
        /// </summary>
        public static void Squarified(List<TreeMapItem> items, _Rect rect, double sum)
        {
            List<TreeMapItem> childItems = new List<TreeMapItem>();
            childItems.AddRange(items);

            _Rect r = rect;

            double ratio = ((r.Width * r.Height) / sum);
            do
            {
                List<ItemVal> rowedItems = GetRowedItems(childItems, r, ratio);
                r = LayoutRowedItems(rect, rowedItems, r, r.Width > r.Height);
            } while (childItems.Count > 0);
        }

        /// <summary>
        /// Each item becomes a full-width band. For a 200x100 rect, sum 10 and value 4, the area is
        /// 8000, the band is 8000/200 = 40 high, and the next band starts 40 lower.
        /// </summary>
        public static void Horizontal(List<TreeMapItem> items, _Rect rect, double sum)
        {
            _Rect r = rect;
            items.ForEach(v =>
            {
                List<ItemVal> rowedItems = new List<ItemVal>();
                rowedItems.Add(new ItemVal(v, v.Value * rect.Width * rect.Height / sum));
                r = LayoutRowedItems(rect, rowedItems, r, false);
            });
        }

        /// <summary>
        /// Same as Horizontal but with full-height columns placed left to right.
        /// </summary>
        public static void Vertical(List<TreeMapItem> items, _Rect rect, double sum)
        {
            _Rect r = rect;
            items.ForEach(v =>
            {
                List<ItemVal> rowedItems = new List<ItemVal>();
                rowedItems.Add(new ItemVal(v, v.Value * rect.Width * rect.Height / sum));
                r = LayoutRowedItems(rect, rowedItems, r, true);
            });
        }

        private static double getNarrowLen(_Rect bounds)
        {
            return Math.Min(bounds.Width, bounds.Height);
        }

        private static ItemVal GetRowedItem(TreeMapItem item, _Rect bounds, double ratio)
        {
            double boundVal = ratio * item.Value;
            return new ItemVal(item, boundVal);
        }

        /// <summary>
        /// Takes the first item unconditionally, then adds following items while the worst aspect
        /// ratio drops. The first item that would not improve it stays in the list to start the
        /// next row.
        /// </summary>
        private static List<ItemVal> GetRowedItems(List<TreeMapItem> items, _Rect bounds, double ratio)
        {
            var firstItem = items[0];
            items.RemoveAt(0);

            List<ItemVal> oldStack = new List<ItemVal>();
            List<ItemVal> newStack = new List<ItemVal>();
            double narrowLen = getNarrowLen(bounds);            
            ItemVal rowedItem = GetRowedItem(firstItem, bounds, ratio);
                        
            oldStack.Add(rowedItem);
            newStack.Add(rowedItem);

            if (items.Count > 0)
            {
                do
                {
                    newStack.Add(GetRowedItem(items[0], bounds, ratio));
                    if (Worst(oldStack, narrowLen) > Worst(newStack, narrowLen))
                    {
                        oldStack.Clear();
                        oldStack.AddRange(newStack);
                        items.RemoveAt(0);
                    }
                    else break;

                } while (items.Count > 0);
            }

            return oldStack;
        }

        /// <summary>
        /// A strip's thickness is the row's total area over the side it lies along, and each item's
        /// length is its area over that thickness. The last item, or one that would overrun, is
        /// stretched or clipped to the rect's end. The strip is cut from rect, which is returned
        /// for the next row.
        /// </summary>
        private static _Rect LayoutRowedItems(_Rect containerRect, List<ItemVal> rowedItems, _Rect rect, bool isVertical)
        {
            double rowHeight;
            double left = rect.Left;
            double top = rect.Top;

            double maxX = left + rect.Width;
            double maxY = top + rect.Height;

            double sumRowedItems = sumRowedArray(rowedItems);

            if (isVertical)
            {
                rowHeight = rect.Height == 0 ? 0 : sumRowedItems / rect.Height;

                // A strip can't extend past the remaining rect, so it is clamped to what is left.
                if (left + rowHeight >= maxX)
                {
                    rowHeight = maxX - left;
                }

                rowedItems.ForEach(item =>
                {
                    double itemWidth = rowHeight == 0 ? 0 : (item.Val / rowHeight);
                    if (top + itemWidth > maxY || rowedItems.IndexOf(item) == rowedItems.Count - 1)
                    {
                        itemWidth = maxY - top;
                    }
                    _Rect r = new _Rect(left, top, rowHeight, itemWidth);
                    item.Item.Rect = r;
                    top += itemWidth;
                });

                rect.Left += rowHeight;
                rect.Width -= rowHeight;
            }
            else
            {
                rowHeight = rect.Width == 0 ? 0 : sumRowedItems / rect.Width;

                if (top + rowHeight >= maxY)
                {
                    rowHeight = maxY - top;
                }

                rowedItems.ForEach(item =>
                {
                    double itemHeight = rowHeight == 0 ? 0 : (item.Val / rowHeight);
                    if (left + itemHeight > maxX || rowedItems.IndexOf(item) == rowedItems.Count - 1)
                    {
                        itemHeight = maxX - left;
                    }
                    _Rect r = new _Rect(left, top, itemHeight, rowHeight);
                    item.Item.Rect = r;
                    left += itemHeight;
                });

                rect.Top += rowHeight;
                rect.Height -= rowHeight;
            }

            return rect;
        }

        private static double sumRowedArray(List<ItemVal> arr)
        {
            double sum = 0;
            int n = arr.Count;
            for (int i = 0; i < n; i++)
            {
                sum += arr[i].Val;
            }
            return sum;
        }

        /// <summary>
        /// Worst aspect ratio in a row: max(w²·max/s², s²/(w²·min)), where s is the row's area sum
        /// and w the narrow side. Areas 4 and 4 with w = 4 give s = 8 and max(16·4/64, 64/(16·4)) =
        /// 1, two squares.
        /// </summary>
        private static double Worst(List<ItemVal> arr, double w)
        {
            double sum = sumRowedArray(arr);
            double rsum = sum * sum;
            double rw = w * w;
            double max, min;

            min = max = arr[0].Val;

            arr.ForEach(item =>
            {
                if (item.Val > max) { max = item.Val; return; }
                if (item.Val < min) { min = item.Val; return; }
            });

            return Math.Max((rw * max) / rsum, rsum / (rw * min));
        }
    }
}
