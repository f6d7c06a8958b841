/*
 * Keeps the distinct line segments of a book in an ArrayList, exposed through ICollection, an
 * indexer and removal methods. AddOrGetLine drops degenerate or negative segments and shifts the
 * rest by the book's YOffset. It then returns an existing segment whose start and end both lie
 * within 0.17 of the new ones, merging weight and color into it; otherwise it appends a new Line.
 */
using System;
using System.Drawing;
using System.Collections;

namespace C1.ZenraFen
{
    internal class LineCollection : ICollection
    {

        /// <summary>
        /// Holds Line objects only; the indexer casts each entry back to Line.
        /// </summary>
        internal ArrayList items;

        internal BookRenderer book;

        internal LineCollection(BookRenderer book)
        {
            items = new ArrayList();
            this.book = book;
        }

        #region interface functions

        bool ICollection.IsSynchronized
        {
            get
            {
                return items.IsSynchronized;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                return items.SyncRoot;
            }
        }

        void ICollection.CopyTo(System.Array array, int index)
        {
            items.CopyTo(array, index);
        }

        public void CopyLinesTo(Line[] array, int index)
        {
            ((ICollection)this).CopyTo((Array)array, index);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
        #endregion
        #region private constants
        /// <summary>
        /// Distance below which two coordinates count as the same, checked separately in x and y.
        /// </summary>
        private const float _wiggle = 0.17f;
        #endregion

        /// <summary>
        /// non vital public method to give indexed access
        /// </summary>
        /// <param name="i">index</param>
        /// <returns>ith item in XL line collection</returns>
        [System.Runtime.CompilerServices.IndexerName("Item")]
        public Line this[int i]
        {
            get
            {
                return (Line)items[i];
            }
        }

        public int Count
        {
            get
            {
                return items.Count;
            }
        }
        /// <summary>
        /// return an existing descriptor for the line - if aproximately there basd on _wiggle (default)
        /// otherwise add a new description of the line and return it
        /// </summary>
        /// <param name="p1">start</param>
        /// <param name="p2">end</param>
        /// <param name="w">line weight</param>
        /// <param name="color">line color</param>
        /// <returns></returns>
        public Line AddOrGetLine(PointF p1, PointF p2, float w, Color color)
        {
            // Negative coordinates, a non-positive weight or identical end points return null
            // instead of a line, so callers must handle null.
            if (p1.X < 0 || p1.Y < 0 || p2.X < 0 || p2.Y < 0 || w <= 0 || p1 == p2)
                return null;

            // Segments shorter than the tolerance in both x and y, such as (1,1) to (1.1,1.05),
            // are also dropped.
            if (Math.Abs(p1.X - p2.X) < _wiggle && Math.Abs(p1.Y - p2.Y) < _wiggle)
                return null;

            // The offset is applied before matching, so stored lines are compared in offset
            // coordinates.
            p1.Y += book.YOffset;
            p2.Y += book.YOffset;

            Line _prc;

            float dx, dy;

            for (int i = 0; i < items.Count; i++)
            {
                _prc = (Line)items[i];
                dx = Math.Abs(_prc.Start.X - p1.X);
                dy = Math.Abs(_prc.Start.Y - p1.Y);
                // Start is compared with start and end with end, so the same segment given in
                // reverse order is added as a new line.
                if (dx < _wiggle && dy < _wiggle)
                {
                    dx = Math.Abs(_prc.End.X - p2.X);
                    dy = Math.Abs(_prc.End.Y - p2.Y);
                    if (dx < _wiggle && dy < _wiggle)   // record has same placement
                    {
                        // Weight only grows, and only above 1: an existing weight of 1 stays 1 for
                        // 0.5 and becomes 2 for 2. A non-black color replaces the stored one, but
                        // black never overwrites it.
                        if (w > 1.0f && w > _prc.Weight)
                            _prc.Weight = w;

                        if (color != Color.Black)
                            _prc.Color = color;

                        return _prc;
                    }
                }
            }

            // A new line keeps the given weight and color exactly, including black, and gets the
            // book reference.
            _prc = new Line();
            _prc.Start = p1;
            _prc.End = p2;
            _prc.Weight = w;
            _prc.Color = color;
            _prc.book = book;
            items.Add(_prc);

            return _prc;
        }

        /// <summary>
        /// Appends a Line with constructor defaults (weight 1, black, both ends at the origin) and
        /// returns it.
        /// </summary>
        public Line AddLine(Line prnln)
        {
            Line _prc = new Line();
            items.Add(_prc);
            return _prc;
        }

        public void RemoveLineAt(int index)
        {
            items.RemoveAt(index);
        }

        public void RemoveLine(Line _oldprint)
        {
            // Removes the first matching entry; a line not in the list is ignored.
            items.Remove(_oldprint);
        }

        public void ClearLines()
        {
            items.Clear();
        }

        public bool ContainsLine(Line _prc)
        {
            if (!items.Contains(_prc))
                return false;

            return true;
        }
    }
}
