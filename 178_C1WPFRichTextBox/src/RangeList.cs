// Written from its callers (the view managers' deferred layout invalidation): a set of ranges kept as disjoint
// ranges, ordered by start; a range added over others (or touching them) is merged with them into one. It stands
// in no part.
// 373_C1 (UWP) links this file too: what differs there stands under WINDOWS_UWP.
using System;
using System.Collections;
using System.Collections.Generic;

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
    internal class RangeList<TRange, TPointer> : IEnumerable<TRange> where TPointer : IComparable<TPointer>
    {
        private readonly Func<TPointer, TPointer, TRange> _create;
        private readonly Func<TRange, TPointer> _start;
        private readonly Func<TRange, TPointer> _end;
        private readonly List<TRange> _ranges = new List<TRange>();

        public RangeList(Func<TPointer, TPointer, TRange> create, Func<TRange, TPointer> start, Func<TRange, TPointer> end)
        {
            _create = create;
            _start = start;
            _end = end;
        }

        public int Count { get { return _ranges.Count; } }

        public void Add(TRange range)
        {
            var start = _start(range);
            var end = _end(range);
            int i = 0;
            while (i < _ranges.Count && _end(_ranges[i]).CompareTo(start) < 0) i++;
            int first = i;
            while (i < _ranges.Count && _start(_ranges[i]).CompareTo(end) <= 0)
            {
                if (_start(_ranges[i]).CompareTo(start) < 0) start = _start(_ranges[i]);
                if (_end(_ranges[i]).CompareTo(end) > 0) end = _end(_ranges[i]);
                i++;
            }
            _ranges.RemoveRange(first, i - first);
            _ranges.Insert(first, i - first == 0 ? range : _create(start, end));
        }

        public void Clear()
        {
            _ranges.Clear();
        }

        public IEnumerator<TRange> GetEnumerator()
        {
            return _ranges.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
