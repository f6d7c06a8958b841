using System;
using System.Collections;

namespace C1.ZenraFen
{
    internal class FieldCollection : ICollection
    {

        internal ArrayList items;

        internal BookRenderer book;

        internal FieldCollection(BookRenderer book)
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

        public void CopyFieldsTo(Field[] array, int index)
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
        /// Fields whose position and size each differ by less than this are treated as one field.
        /// </summary>
        private const float _wiggle = 0.17f;
        #endregion
        #region public methods
        #region accessor
        /// <summary>
        /// non vital public method to give indexed access
        /// </summary>
        /// <param name="i">index</param>
        /// <returns>ith item in XL print collection</returns>
        [System.Runtime.CompilerServices.IndexerName("Item")]
        public Field this[int i]
        {
            get
            {
                return (Field)items[i];
            }
        }
        public int Count
        {
            get
            {
                return items.Count;
            }
        }
        #endregion

        /// <summary>
        ///  if a text field exists at this loc, return the old one
        ///  (absorb similar spans of text into one text item if possible)
        /// </summary>
        /// <param name="lbl">What you are going to write</param>
        /// <param name="lft">x loc of print field</param>
        /// <param name="top">y loc of print field</param>
        /// <param name="wdt">width of print field</param>
        /// <param name="hgt">height of print field</param>
        /// <returns></returns>
        public Field AddOrGetField(object lbl, float lft, float top, float wdt, float hgt)
        {

            // A negative width or height is flipped so the box starts at its smaller corner.
            if (wdt < 0)
            {
                lft += wdt;
                wdt = -wdt;
            }
            if (hgt < 0)
            {
                top += hgt;
                hgt = -hgt;
            }
            // After the flip only a negative position can still fail here.
            if (lft < 0 || top < 0 || wdt < 0 || hgt < 0 )
                throw new ArgumentException("Field position and dimensions must be positive");

            // The book offset is added after the check, so the stored top is page-relative plus
            // the offset.
            top += book.YOffset;

            Field _prc;
            float dx, dy;
            for (int i = 0; i < items.Count; i++)
            {
                _prc = (Field)items[i];
                dx = Math.Abs(_prc.Left - lft);
                dy = Math.Abs(_prc.Top - top);
                if (dx < _wiggle && dy < _wiggle)
                {
                    dx = Math.Abs(_prc.Width - wdt);
                    dy = Math.Abs(_prc.Height - hgt);
                    if (dx < _wiggle && dy < _wiggle)   // record has same placement
                    {
                        // A matching field keeps its old value when the new one is null; otherwise
                        // the new value replaces it and the old one is kept for restore.
                        if (lbl != null)
                            _prc.Value = lbl;
                        return _prc;
                    }
                }
            }

            _prc = new Field(book);
            _prc.Value = lbl;
            _prc.Left = lft;
            _prc.Top = top;
            _prc.Width = wdt;
            _prc.Height = hgt;

            // The book margins shrink to the smallest positive position seen, truncated to whole
            // units.
            if (lft > 0 && lft < book.marginLeft)
                book.marginLeft = (int)lft;
            if (top > 0 && top < book.marginTop)
                book.marginTop = (int)top;

            _prc.Font = book.Font;

            items.Add(_prc);

            return _prc;
        }

        /// <summary>
        /// like the above, but location as a rect
        /// </summary>
        /// <param name="lbl">What you are going to write</param>
        /// <param name="loc">location of print field</param>
        /// <returns></returns>
        public Field AddField(object lbl, System.Drawing.RectangleF loc)
        {
            return AddOrGetField(lbl, loc.Left, loc.Top, loc.Width, loc.Height);
        }

        public void RemoveFieldAt( int index)
        {
            items.RemoveAt(index);
        }

        public void RemoveField(Field _oldprint)
        {
            items.Remove(_oldprint);
        }
        
        public void ClearFields()
        {
            items.Clear();
        }

        public bool ContainsField(Field _prc)
        {
            if (!items.Contains(_prc))
                return false;

            return true;
        }

        public void SortFields()
        {
            items.Sort(new FieldComparer());
        }

        /// <summary>
        ///  Return the field at the given row and column that has text
        /// </summary>
        /// <returns></returns>
        public Field FindField( int row, int col )
        {
            Field fd;
            foreach( Field f in items )
            {
                // Fields with empty text are skipped, so only the first text-bearing field at the
                // cell is returned.
                if( f.Row == row && f.Column == col && f.Text.Length > 0 )
                {
                    fd = f;
                    return fd;
                }
            }
            return null;
        }
        #endregion
    }

}
