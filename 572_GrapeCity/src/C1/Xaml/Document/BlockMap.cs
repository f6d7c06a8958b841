/*
 * Groups rectangular blocks into lines and orders them for reading. Build first sorts the whole
 * list top to bottom, then left to right. It then walks the list: each block pulls every later
 * block that shares its vertical band forward into one line. That line is sorted left to right,
 * and its last block gets EndOfLine set. Both comparers are shared static instances.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace C1.Xaml.Document
{
    class Block
    {
        public bool EndOfLine;
        public Rect Bounds;
    }

    class BlockMap<TItem> : List<TItem> where TItem: Block
    {
        public void Build()
        {
            Sort(MainComparer.Instance);

            for (int i = 0; i < this.Count; )
            {
                var item = this[i];

                // Each span is narrowed by 1% of its height at both ends before the test, so a
                // block 20 high at top 100 is checked as 100.2 to 119.8.
                var delta = item.Bounds.Height / 100;
                var count = 1;

                for (int j = i + 1; j < this.Count; j++)
                {
                    var item2 = this[j];
                    var delta2 = item2.Bounds.Height / 100;

                    var yIntersect = FC.AreIntersecting(item.Bounds.Top + delta, item.Bounds.Bottom - delta, item2.Bounds.Top + delta2, item2.Bounds.Bottom - delta2);
                    if (yIntersect)
                    {
                        // Moving the match to index i shifts the entries between up by one, so the
                        // entry after j keeps its index and the loop skips nothing. Matches are
                        // always tested against the line's first block.
                        this.RemoveAt(j);
                        this.Insert(i, item2);
                        count++;
                    }
                }

                Sort(i, count, HorzComparer.Instance);
                i += count;

                // After the horizontal sort, the last entry of the line is its leftmost-last
                // block.
                this[i - 1].EndOfLine = true;
            }
        }

        class HorzComparer : IComparer<Block>
        {
            int IComparer<Block>.Compare(Block x, Block y)
            {
                var compareResult = x.Bounds.Left - y.Bounds.Left;
                if (!FC.EQ(compareResult, 0))
                    return Math.Sign(compareResult);
                return 0;
            }

            public static readonly HorzComparer Instance = new HorzComparer();
        }

        class MainComparer : IComparer<Block>
        {
            int IComparer<Block>.Compare(Block x, Block y)
            {
                var compareResult = x.Bounds.Top - y.Bounds.Top;
                if (!FC.EQ(compareResult, 0))
                    return 1000 * Math.Sign(compareResult);

                compareResult = x.Bounds.Left - y.Bounds.Left;
                if (!FC.EQ(compareResult, 0))
                    return Math.Sign(compareResult);

                return 0;
            }

            public static readonly MainComparer Instance = new MainComparer();
        }
    }
}
