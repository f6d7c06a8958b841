/*
 * Keeps two collections of BiffFormula tied to a sheet. IndexOf finds the stored formula that
 * covers a given cell: among formulas whose SharedArea contains the cell, the one reported with
 * the smallest key wins, and -1 means none matches. Book is null when there is no sheet.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace C1.ZenraFen
{
    internal class SharedFormulaCollection : Collection<BiffFormula>
    {
        internal XLSheet _sheet;

        internal SharedFormulaCollection(XLSheet sheet)
        {
            _sheet = sheet;
        }

        public XLSheet Sheet
        {
            get
            {
                return _sheet;
            }
        }

        public C1XLBook Book
        {
            get
            {
                if (_sheet == null)
                    return null;
                return _sheet.Book;
            }
        }

        /// <summary>
        /// Keeps the first formula per key, then returns the index for the smallest key. Example:
        /// formula 0 reporting key 5 and formula 2 reporting key 3 both contain the cell, so 2 is
        /// returned.
        /// </summary>
        public int IndexOf(int row, int col)
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();

            int cnt = this.Count;
            for (int i = 0; i < cnt; i++)
            {
                int key;
                if (base[i].SharedArea.Contains(row, col, out key))
                {
                    //still can be nested
                    if (!dic.ContainsKey(key))
                    {
                        dic.Add(key, i);
                    }
                }
            }

            int ret = int.MaxValue;
            foreach (int key in dic.Keys)
            {
                ret = Math.Min(ret, key);
            }
            if (ret != int.MaxValue)
            {
                return dic[ret];
            }

            return -1;
        }
    }

    internal class TableFormulaCollection : Collection<BiffFormula>
    {
        internal XLSheet _sheet;

        internal TableFormulaCollection(XLSheet sheet)
        {
            _sheet = sheet;
        }

        public XLSheet Sheet
        {
            get
            {
                return _sheet;
            }
        }

        public C1XLBook Book
        {
            get
            {
                if (_sheet == null)
                    return null;
                return _sheet.Book;
            }
        }

        /// <summary>
        /// Same search as SharedFormulaCollection.IndexOf over this collection: the index of the
        /// formula with the smallest reported key, or -1.
        /// </summary>
        public int IndexOf(int row, int col)
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();

            int cnt = this.Count;
            for (int i = 0; i < cnt; i++)
            {
                int key;
                if (base[i].SharedArea.Contains(row, col, out key))
                {
                    // Only the first formula seen for each key is kept.
                    if (!dic.ContainsKey(key))
                    {
                        dic.Add(key, i);
                    }
                }
            }

            int ret = int.MaxValue;
            foreach (int key in dic.Keys)
            {
                ret = Math.Min(ret, key);
            }
            if (ret != int.MaxValue)
            {
                return dic[ret];
            }

            return -1;
        }
    }

}
