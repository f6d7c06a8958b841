// The per-column step of Index2's build (Exec(valuesColumn, compoundColumn, groups, total, index,
// bufIndexLen) calls process with a scratch buffer of the column's type). No copy of the step
// stands in the parts; written from its caller and from the state the build keeps: the key
// columns done so far (_currentValues) with their groups, the row ids (_oids), the column being
// added (_currentColumnIndex) and its string comparer.
using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
    internal partial class Index2
    {
        /// <summary>
        /// Sorts the rows [index, index + total) by the column at _currentColumnIndex within each
        /// group of the key built so far (groups holds the end of each group), writes the column's
        /// values in index order into valuesColumn and the row ids into _oids, and moves the
        /// remaining key columns that already hold values (compoundColumn) in step. The values are
        /// compared as 'any' through the column's comparer, so the scratch buffer only carries the
        /// column's type.
        /// </summary>
        private void process<T>(ColumnImpl valuesColumn, MultiColumn compoundColumn, ColumnImpl groups, long total, long index, int bufIndexLen, T[] buf)
        {
            ColumnImpl source = _column.Columns[_currentColumnIndex];
            int n = (int)total;
            long end = index + total;

            // row ids in the current order: those of the key so far, or the rows themselves
            long[] oids = new long[n];
            if (_oids.Count >= end)
            {
                _oids.BeginRead();
                _oids.ReadArray(index, oids, n);
                _oids.EndRead();
            }
            else
            {
                for (int i = 0; i < n; i++)
                    oids[i] = index + i;
            }

            // the column's values in that order
            any[] all = new any[source.Count];
            source.BeginRead();
            source.ReadAsArray(0, all, (int)source.Count);
            source.EndRead();
            any[][] rows = new any[n][];
            for (int i = 0; i < n; i++)
                rows[i] = new any[] { all[oids[i]] };

            // the remaining key columns already filled move with the rows
            var moved = new List<KeyValuePair<ColumnImpl, any[]>>();
            foreach (ColumnImpl c in compoundColumn.Columns)
            {
                if (c.Count < end)
                    continue;
                any[] v = new any[n];
                c.BeginRead();
                c.ReadAsArray(index, v, n);
                c.EndRead();
                moved.Add(new KeyValuePair<ColumnImpl, any[]>(c, v));
            }

            // stable sort within each group
            StringIndexComparer stringComparer = _useAlphabeticalSort && _comparers != null && _currentColumnIndex < _comparers.Length
                ? _comparers[_currentColumnIndex] : null;
            var comparer = new AnyComparer(new ColumnImpl[] { source }, new StringIndexComparer[] { stringComparer });
            int[] order = new int[n];
            for (int i = 0; i < n; i++)
                order[i] = i;
            Comparison<int> byValue = (a, b) =>
            {
                int r = comparer.Compare(rows[a], rows[b]);
                return r != 0 ? r : a.CompareTo(b);
            };
            long[] ends = new long[groups.Count];
            groups.BeginRead();
            groups.ReadArray(0, ends, ends.Length);
            groups.EndRead();
            long start = index;
            foreach (long groupEnd in ends)
            {
                long e = Math.Min(groupEnd, end);
                if (e > start)
                    Array.Sort(order, (int)(start - index), (int)(e - start), Comparer<int>.Create(byValue));
                start = Math.Max(start, e);
                if (start >= end || _cancelled)
                    break;
            }

            // write the sorted values, row ids and moved columns
            any[] values = new any[n];
            long[] sortedOids = new long[n];
            for (int i = 0; i < n; i++)
            {
                values[i] = rows[order[i]][0];
                sortedOids[i] = oids[order[i]];
            }
            valuesColumn.BeginWrite();
            valuesColumn.WriteAsArray(index, values, n);
            valuesColumn.EndWrite();
            _oids.BeginWrite();
            _oids.WriteArray(index, sortedOids, n);
            _oids.EndWrite();
            foreach (var m in moved)
            {
                any[] v = new any[n];
                for (int i = 0; i < n; i++)
                    v[i] = m.Value[order[i]];
                m.Key.BeginWrite();
                m.Key.WriteAsArray(index, v, n);
                m.Key.EndWrite();
            }
        }
    }
}
