// Written from the callers (443's export filters walk the pages of their range: GetPageCount, GetEnumerator, Contains;
// Exporter starts with All): the pages an export takes, all of them or one run from a first to a last page.
using System.Collections.Generic;

namespace C1.Win.BeldaTor
{
    public class OutputRange
    {
        /// <summary>All pages.</summary>
        public static readonly OutputRange All = new OutputRange();

        readonly int _from;
        readonly int _to;
        readonly bool _all;

        OutputRange()
        {
            _all = true;
        }

        /// <summary>The pages from <paramref name="fromPage"/> to <paramref name="toPage"/> (1-based, in either order).</summary>
        public OutputRange(int fromPage, int toPage)
        {
            _from = System.Math.Min(fromPage, toPage);
            _to = System.Math.Max(fromPage, toPage);
            _inverted = fromPage > toPage;
        }

        readonly bool _inverted;

        /// <summary>Whether the range was given last page first (the pages are then written from the last).</summary>
        public bool Inverted { get { return _inverted; } }

        public OutputRangeType RangeType { get { return _all ? OutputRangeType.All : OutputRangeType.PageRange; } }

        /// <summary>Reads a range as <see cref="ToString"/> writes it: "All", a page ("5") or a run ("2-5").</summary>
        public static bool TryParse(string text, out OutputRange range)
        {
            range = null;
            text = (text ?? string.Empty).Trim();
            if (string.Equals(text, "All", System.StringComparison.OrdinalIgnoreCase))
                range = All;
            else
            {
                var parts = text.Split('-');
                int from, to;
                if (parts.Length <= 2 && int.TryParse(parts[0], out from) && int.TryParse(parts[parts.Length - 1], out to) && from > 0 && to > 0)
                    range = new OutputRange(from, to);
            }
            return range != null;
        }

        public override string ToString()
        {
            if (_all)
                return "All";
            int first = _inverted ? _to : _from, last = _inverted ? _from : _to;
            return first == last ? first.ToString() : first + "-" + last;
        }

        public bool Contains(int pageNumber)
        {
            return _all || (pageNumber >= _from && pageNumber <= _to);
        }

        /// <summary>The page numbers of the range within <paramref name="minPage"/>..<paramref name="maxPage"/>, in order.</summary>
        public IEnumerator<int> GetEnumerator(int minPage, int maxPage)
        {
            int first = _all ? minPage : System.Math.Max(_from, minPage);
            int last = _all ? maxPage : System.Math.Min(_to, maxPage);
            for (int i = first; i <= last; i++)
                yield return i;
        }

        /// <summary>How many pages of the range lie within <paramref name="minPage"/>..<paramref name="maxPage"/>.</summary>
        public int GetPageCount(int minPage, int maxPage)
        {
            int first = _all ? minPage : System.Math.Max(_from, minPage);
            int last = _all ? maxPage : System.Math.Min(_to, maxPage);
            return System.Math.Max(0, last - first + 1);
        }
    }
}
