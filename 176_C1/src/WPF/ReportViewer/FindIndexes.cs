/*
 * Collects search-hit positions grouped by page number and keeps a running total, so Count needs
 * no recount. Add appends one hit at a time. Fix replaces a whole page's hits, writes that page's
 * new text into the shared PageTexts, marks it fixed and raises OnFixIndexesed. The indexer turns
 * one flat hit number into a position in the per-page lists. Texts must be assigned before Fix or
 * IsFixed is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF.ReportViewer
{
    internal class FindIndexes
    {
        EventHandler _onFixIndexesed;
        /// <summary>
        /// Page number mapped to the hit positions on that page; a key appears the first time Add
        /// or Fix touches that page.
        /// </summary>
        Dictionary<int, List<int>> _findIndexes;
        /// <summary>
        /// Sum of the lengths of all lists in _findIndexes; Add, Fix and Clear keep it in step.
        /// </summary>
        int _count;

        public PageTexts Texts
        {
            get;
            set;
        }

        public int PageStartIndex
        {
            get;
            set;
        }

        public event EventHandler OnFixIndexesed
        {
            add
            {
                _onFixIndexesed += value;
            }
            remove
            {
                _onFixIndexesed -= value;
            }
        }

        public string FindText
        {
            get;
            set;
        }

        public int CurrentIndex
        {
            get;
            set;
        }

        public FindIndexes()
        {
            _findIndexes = new Dictionary<int, List<int>>();
            this.CurrentIndex = -1;
            this.PageStartIndex = 0;
        }

        /// <summary>
        /// Only the hits, the total and PageStartIndex are reset; CurrentIndex, FindText and Texts
        /// keep their values.
        /// </summary>
        public void Clear()
        {
            _findIndexes.Clear();
            _count = 0;
            this.PageStartIndex = 0;
        }

        public void Add(int pageNumber, int index)
        {
            if (_findIndexes.ContainsKey(pageNumber))
            {
                List<int> indexes = _findIndexes[pageNumber];
                indexes.Add(index);
            }
            else
            {
                _findIndexes[pageNumber] = new List<int>();
                _findIndexes[pageNumber].Add(index);
            }
            _count++;
        }

        /// <summary>
        /// Walks the lists in the dictionary's enumeration order, subtracting each list's length
        /// until the index falls inside one. Example: lists of lengths 2 and 3, index 3: 3 is not
        /// below 2, so the index becomes 1, which is below 3, so the second list's item 1 is
        /// returned. An index past the last hit gives 0.
        /// </summary>
        public int this[int index]
        {
            get
            {
                foreach (List<int> list in this._findIndexes.Values)
                {
                    if (index < list.Count)
                    {
                        return list[index];
                    }
                    else
                    {
                        index -= list.Count;
                        if (index < 0)
                        {
                            return 0;
                        }
                    }
                }
                return 0;
            }
        }
        public int Count
        {
            get
            {
                return _count;
            }
        }

        /// <summary>
        /// The caller's list object itself is stored, so later changes to it show up here; Texts
        /// must already hold an entry for pageNumber or the dictionary lookup throws.
        /// </summary>
        public void Fix(int pageNumber, List<int> indexes, string text)
        {
            // The replacement list's length takes the place of the page's previous share of _count.
            List<int> oldIndexes;
            if (_findIndexes.TryGetValue(pageNumber, out oldIndexes))
            {
                _count -= oldIndexes.Count;
            }
            _findIndexes[pageNumber] = indexes;
            _count += indexes.Count;
            this.Texts.Texts[pageNumber].Text = text;
            this.Texts.Texts[pageNumber].IsFixed = true;

            // Handlers run after the count and page text are updated, so they observe the new
            // Count.
            _onFixIndexesed(this, null);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a page that was never added to Texts.
        /// </summary>
        public bool IsFixed(int pageNumber)
        {
            return this.Texts.Texts[pageNumber].IsFixed;
        }
    }

}
