/*
 * Gives each TreeMapItem a rectangle whose area is its value times the rectangle's area divided by
 * sum. Squarified groups items into rows greedily, keeping an item in a row only while the worst
 * aspect ratio improves, and places each row along the shorter side of the space that remains.
 * Horizontal and Vertical put one item in each strip. LayoutRowedItems writes the rectangles and
 * returns the space left for the next row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xamarin.Forms.Chart
{
	internal class TreeMapUtils
    {
        /// <summary>
        /// Items are copied so that the caller's list survives while the loop consumes remain; the
        /// list must not be empty, because every row takes its first item.
        /// </summary>
        public static void Squarified(List<TreeMapItem> items, _Rect rect, double sum)
        {
            var remain = new List<TreeMapItem>();
            remain.AddRange(items);
            var arr = rect;
            var ratio = arr.Width * arr.Height / sum;
            do
            {
                var ret = GetRowedItems(remain, arr, ratio);
                // When the space is wider than it is tall, the row becomes a column at the left
                // edge; otherwise it becomes a strip across the top.
                arr = LayoutRowedItems(rect, ret, arr, arr.Width > arr.Height);
            } while (remain.Count > 0);
        }
        /// <summary>
        /// Each item becomes a full-width strip stacked downward; with a 100 by 50 rectangle and a
        /// sum of 10, a value of 4 gives an area of 2000 and a strip 20 high.
        /// </summary>
        public static void Horizontal(List<TreeMapItem> items, _Rect rect, double sum)
        {
            var arr = rect;
            items.ForEach(v =>
            {
                var ret = new List<ItemVal>();
                ret.Add(new ItemVal(v, v.Value * rect.Width * rect.Height / sum));
                arr = LayoutRowedItems(rect, ret, arr, false);
            });
        }
        /// <summary>
        /// Vertical does the same with full-height columns placed left to right.
        /// </summary>
        public static void Vertical(List<TreeMapItem> items, _Rect rect, double sum)
        {
            var arr = rect;
            items.ForEach(v =>
            {
                var ret = new List<ItemVal>();
                ret.Add(new ItemVal(v, v.Value * rect.Width * rect.Height / sum));
                arr = LayoutRowedItems(rect, ret, arr, true);
            });
        }
        private static double getNarrowLen(_Rect bounds)
        {
            if (bounds.Width > bounds.Height)
                return bounds.Height;
            return bounds.Width;
        }
        private static ItemVal GetRowedItem(TreeMapItem item, _Rect bounds, double ratio)
        {
            var val = ratio * item.Value;
            return (new ItemVal(item, val));
        }
        /// <summary>
        /// Removes each item it takes from the list passed in, which is how Squarified moves
        /// forward.
        /// </summary>
        private static List<ItemVal> GetRowedItems(List<TreeMapItem> items, _Rect bounds, double ratio)
        {
            var firstItem = items[0];
            items.RemoveAt(0);
            var rowedItems = new List<ItemVal>();
            var newItems = new List<ItemVal>();

            var narrowLen = getNarrowLen(bounds);
            var item = GetRowedItem(firstItem, bounds, ratio);

            rowedItems.Add(item);
            newItems.Add(item);

            if (items.Count > 0)
            {

                do
                {
                    newItems.Add(GetRowedItem(items[0], bounds, ratio));
                    // A candidate joins the row only if it lowers the worst aspect ratio; the
                    // first rejection ends the row and leaves that item for the next one.
                    if (Worst(rowedItems, narrowLen) > Worst(newItems, narrowLen))
                    {
                        rowedItems.Clear();
                        rowedItems.AddRange(newItems);
                        items.RemoveAt(0);

                    }
                    else
                    {
                        break;
                    }
                } while (items.Count > 0);
            }

            return rowedItems;
        }
        private static _Rect LayoutRowedItems(_Rect containerRect, List<ItemVal> rowedItems, _Rect rect, bool isVertical)
        {
            var x = rect.Left;
            var y = rect.Top;
            var maxX = x + rect.Width;
            var maxY = y + rect.Height;
            double rowHeight;
            var arrSum = sumRowedArray(rowedItems);

            // Column width is the row's total area divided by the height, capped at the width
            // left. Each item's height is its area divided by that width, and the last item takes
            // whatever height remains. For a 100 by 50 space with areas 1000 and 500, the width is
            // 30, the heights are 33.3 and 16.7, and a 70 by 50 space is left.
            if (isVertical)
            {
                rowHeight = rect.Height == 0 ? 0 : (arrSum / rect.Height);
                if (x + rowHeight >= maxX)
                    rowHeight = maxX - x;
                rowedItems.ForEach(item =>
                {
                    var itemHeight = rowHeight == 0 ? 0 : item.Val / rowHeight;
                    if (y + itemHeight > maxY || rowedItems.IndexOf(item) == rowedItems.Count - 1)
                        itemHeight = maxY - y;
                    var r = new _Rect(x, y, rowHeight, itemHeight);
                    item.Item.Rect = r;
                    y += itemHeight;
                });
                rect.Left = rect.Left + rowHeight;
                rect.Width = rect.Width - rowHeight;
            }
            else
            {
                // This case mirrors the column case, placing widths along a strip whose height is
                // the total area divided by the width.
                rowHeight = rect.Width == 0 ? 0 : (arrSum / rect.Width);
                if (y + rowHeight >= maxY)
                    rowHeight = maxY - y;
                rowedItems.ForEach(item =>
                {
                    var itemWidth = rowHeight == 0 ? 0 : item.Val / rowHeight;
                    if (x + itemWidth > maxX || rowedItems.IndexOf(item) == rowedItems.Count - 1)
                        itemWidth = maxX - x;
                    var r = new _Rect(x, y, itemWidth, rowHeight);
                    item.Item.Rect = r;
                    x += itemWidth;
                });
                rect.Top = rect.Top + rowHeight;
                rect.Height = rect.Height - rowHeight;
            }

            return rect;
        }
        private static double sumRowedArray(List<ItemVal> arr)
        {
            var sum = 0.0;
            var len = arr.Count;
            for (var i = 0; i < len; i++)
                sum = sum + arr[i].Val;
            return sum;
        }
        /// <summary>
        /// Returns the worst aspect ratio a row would have when laid along a side of length w; with
        /// w of 50 and areas 1000 and 500, the two terms are 1.11 and 1.8, so the result is 1.8.
        /// </summary>
        private static double Worst(List<ItemVal> arr, double w)
        {
            var s = sumRowedArray(arr);
            var s2 = s * s;
            var w2 = w * w;
            var max = arr[0].Val;
            var min = arr[0].Val;
            // A value that raises max cannot also be below min, so skipping the min check for it
            // does not change the result.
            arr.ForEach(item =>
            {
                if (item.Val > max)
                {
                    max = item.Val;
                    return;
                }
                if (item.Val < min)
                {
                    min = item.Val;
                    return;
                }
            });
            return Math.Max(w2 * max / s2, s2 / (w2 * min));

        }

        /// <summary>
        /// Pairs a node with its target area.
        /// </summary>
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
    }
}
