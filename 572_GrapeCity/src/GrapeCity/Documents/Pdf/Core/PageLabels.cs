// Number trees (PDF 1.7, 7.9.7), as the structure tree's parent tree (Structure/StructTreeRoot.cs) reads them, and
// the document's page labels (the catalog's PageLabels number tree, 12.4.2) that a page's label comes from
// (Page.GetLabel, Page.GetPageLabelingRange): each range starts at a page, with a numbering style (PdfEnums.cs), a
// prefix and a first number; a range with no style or an unknown one labels its pages with the prefix alone. Written from their callers.
using System;
using System.Collections.Generic;
using System.Text;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>
    /// A number tree of values of type T.
    /// </summary>
    internal static class PdfNumberTree<T>
    {
        /// <summary>
        /// Hands each entry of the tree's leaves (their Nums arrays: key, value, key, value ...) to the callback as
        /// its key, the Nums array and the value's index in it; intermediate nodes (Kids) are walked in order, each
        /// node once.
        /// </summary>
        public static void ReadNumberTree(IPdfDictHolder root, Action<int, IPdfArrayHolder, int> entry)
        {
            var seen = new HashSet<IPdfDictHolder>();
            Read(root, entry, seen, 0);
        }

        static void Read(IPdfDictHolder node, Action<int, IPdfArrayHolder, int> entry, HashSet<IPdfDictHolder> seen, int depth)
        {
            if (node == null || depth > 64 || !seen.Add(node))
                return;
            if (node.TryGetArray("Nums", out var nums, false))
            {
                for (int i = 0; i + 1 < nums.Value.Count; i += 2)
                {
                    if (nums.TryGetInt(i, out int key, false))
                        entry(key, nums, i + 1);
                }
            }
            if (node.TryGetArray("Kids", out var kids, false))
            {
                for (int i = 0; i < kids.Value.Count; i++)
                {
                    if (kids.TryGetDict(i, out var kid, false))
                        Read(kid, entry, seen, depth + 1);
                }
            }
        }
    }

    /// <summary>
    /// A range of pages labeled alike, from its first page to the next range.
    /// </summary>
    internal class PageLabelingRange
    {
        public PageLabelingRange(int pageIndex, NumberingStyle numberingStyle, string prefix, int initialNumber)
        {
            PageIndex = pageIndex;
            NumberingStyle = numberingStyle;
            Prefix = prefix;
            InitialNumber = initialNumber;
        }

        /// <summary>
        /// The range's first page (zero-based).
        /// </summary>
        public int PageIndex { get; }

        public NumberingStyle NumberingStyle { get; }

        public string Prefix { get; }

        /// <summary>
        /// The number of the range's first page.
        /// </summary>
        public int InitialNumber { get; }

        /// <summary>
        /// A page's label: the prefix and the page's number in the range's style.
        /// </summary>
        public string GetPageLabel(int pageIndex)
        {
            int n = InitialNumber + pageIndex - PageIndex;
            string number;
            switch (NumberingStyle)
            {
                case NumberingStyle.DecimalArabic:
                    number = n.ToString();
                    break;
                case NumberingStyle.UppercaseRoman:
                    number = ToRoman(n);
                    break;
                case NumberingStyle.LowercaseRoman:
                    number = ToRoman(n).ToLowerInvariant();
                    break;
                case NumberingStyle.UppercaseLetters:
                    number = ToLetters(n, 'A');
                    break;
                case NumberingStyle.LowercaseLetters:
                    number = ToLetters(n, 'a');
                    break;
                default:
                    number = string.Empty;
                    break;
            }
            return (Prefix ?? string.Empty) + number;
        }

        static string ToRoman(int n)
        {
            if (n <= 0)
                return n.ToString();
            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] digits = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            var sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                while (n >= values[i])
                {
                    sb.Append(digits[i]);
                    n -= values[i];
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// A to Z for 1 to 26, then AA to ZZ, AAA to ZZZ and so on.
        /// </summary>
        static string ToLetters(int n, char a)
        {
            if (n <= 0)
                return n.ToString();
            return new string((char)(a + (n - 1) % 26), (n - 1) / 26 + 1);
        }

        internal static PageLabelingRange Read(int pageIndex, IPdfDictHolder pdh)
        {
            NumberingStyle style;
            switch (pdh.GetName("S"))
            {
                case "D": style = NumberingStyle.DecimalArabic; break;
                case "R": style = NumberingStyle.UppercaseRoman; break;
                case "r": style = NumberingStyle.LowercaseRoman; break;
                case "A": style = NumberingStyle.UppercaseLetters; break;
                case "a": style = NumberingStyle.LowercaseLetters; break;
                case null: style = NumberingStyle.Unset; break;
                default: style = NumberingStyle.Unknown; break;
            }
            int start = pdh.GetInt("St", 1);
            return new PageLabelingRange(pageIndex, style, pdh.GetString("P", null), start < 1 ? 1 : start);
        }
    }

    /// <summary>
    /// The document's page labeling ranges, by their first page.
    /// </summary>
    internal class PageLabelingRangeCollection
    {
        readonly SortedList<int, PageLabelingRange> _ranges = new SortedList<int, PageLabelingRange>();

        public int Count => _ranges.Count;

        public void Add(PageLabelingRange range) => _ranges[range.PageIndex] = range;

        /// <summary>
        /// The range a page is in: the last that starts at or before it; null when none does.
        /// </summary>
        public PageLabelingRange GetRange(int pageIndex)
        {
            PageLabelingRange found = null;
            foreach (var kv in _ranges)
            {
                if (kv.Key > pageIndex)
                    break;
                found = kv.Value;
            }
            return pageIndex < 0 ? null : found;
        }

        /// <summary>
        /// Reads the catalog's PageLabels number tree.
        /// </summary>
        internal void Read(IPdfDictHolder pageLabels)
        {
            _ranges.Clear();
            PdfNumberTree<PageLabelingRange>.ReadNumberTree(pageLabels, (key, nums, i) =>
            {
                if (key >= 0 && nums.TryGetDict(i, out var label, false))
                    Add(PageLabelingRange.Read(key, label));
            });
        }
    }
}
