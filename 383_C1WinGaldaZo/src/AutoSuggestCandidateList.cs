/*
 * Enumerates a list of strings through the COM IEnumString interface, yielding only items that
 * contain the filter or start with it, depending on the mode. SetSource swaps the list and
 * rewinds; SetFilter changes matching without rewinding. Next, Skip and Reset all move one shared
 * cursor over the raw list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace C1.Win.GaldaZo
{
    internal class AutoSuggestCandidateList : IEnumString
    {
        private string _filter = "";
        private int _position;
        private IList _source;
        private AutoSuggestMode _filterMode;

        public void SetSource(IList source)
        {
            this._position = 0;
            this._source = source;
        }

        public void SetFilter(AutoSuggestMode filterMode, string filter)
        {
            this._filter = filter;
            this._filterMode = filterMode;
        }

        /// <summary>
        /// The cursor advances past every item it examines, matching or not, while j counts only
        /// matches. With source {"ab","cb","ad"}, prefix filter "a" and celt 2, it returns "ab" and
        /// "ad", leaves the cursor at 3 and returns 0.
        /// </summary>
        public int Next(int celt, string[] rgelt, IntPtr pceltFetched)
        {
            int j = 0;

            while (_position < this._source.Count && celt > 0)
            {
                string t = (string)_source[_position];
                if (_filterMode == AutoSuggestMode.Contains ? t.Contains(_filter) : t.StartsWith(_filter))
                {
                    rgelt[j] = (string)_source[_position];
                    j++;
                    celt--;
                }
                _position++;
            }
            if (pceltFetched != IntPtr.Zero)
            {
                Marshal.WriteInt32(pceltFetched, j);
            }

            // S_OK (0) when all celt items were fetched, S_FALSE (1) when fewer were.
            return (celt == 0) ? 0 : 1;
        }

        /// <summary>
        /// Moves over raw list positions, not over matching items, and returns 1 once the cursor is
        /// at or past the end.
        /// </summary>
        public int Skip(int celt)
        {
            _position += celt;
            return (_position >= _source.Count) ? 1 : 0;
        }

        public void Reset()
        {
            _position = 0;
        }

        /// <summary>
        /// The clone gets the same list object and a fresh cursor at zero.
        /// </summary>
        public void Clone(out IEnumString ppenum)
        {
            AutoSuggestCandidateList clone = new AutoSuggestCandidateList();
            clone.SetSource(this._source);
            ppenum = clone;
        }

    }
}
