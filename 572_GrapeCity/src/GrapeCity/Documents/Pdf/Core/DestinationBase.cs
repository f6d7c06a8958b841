// A destination (ISO 32000-1, 12.3.2): a view of a page (its explicit array [page /XYZ left top zoom], /Fit, /FitH
// top, /FitV left, /FitR left bottom right top, /FitB, /FitBH top, /FitBV left) or a named destination (a name or
// string looked up in the document's Dests). Written from its callers (OutlineNode, LinkAnnotation).
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf
{
    internal abstract class DestinationBase : PdfIndirectSerializableObject
    {
        internal class Parser : PdfObjParser<DestinationBase, object>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, object value, out DestinationBase obj)
            {
                obj = null;
                if (value is IPdfArrayHolder pah)
                    value = pah.Value;
                if (value is PdfArray arr)
                {
                    obj = ExplicitDestination.Read(arr);
                    return obj != null;
                }
                if (value is PdfString s)
                {
                    obj = new NamedDestination(s.ToString(), false);
                    return true;
                }
                if (PdfUtil.TryAsName(value, out string name))
                {
                    obj = new NamedDestination(name, true);
                    return true;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// A destination given by its page and view.
    /// </summary>
    internal class ExplicitDestination : DestinationBase
    {
        /// <summary>
        /// The page: a reference to its dictionary (null for a page given by number, as remote go-to actions do).
        /// </summary>
        public PdfRef PageRef { get; private set; }

        /// <summary>
        /// The page's number (0-based) when the destination gives a number instead of a reference; else -1.
        /// </summary>
        public int PageIndex { get; private set; } = -1;

        /// <summary>
        /// The view's kind: XYZ, Fit, FitH, FitV, FitR, FitB, FitBH or FitBV.
        /// </summary>
        public string Kind { get; private set; }

        /// <summary>
        /// The view's numbers in the order the kind lists them; null where the file gives null (the current value).
        /// </summary>
        public float?[] Parameters { get; private set; }

        internal static ExplicitDestination Read(PdfArray arr)
        {
            if (arr.Count < 2 || !arr.TryGetName(1, out string kind, false))
                return null;
            var d = new ExplicitDestination { Kind = kind };
            if (arr[0] is PdfRef r)
                d.PageRef = r;
            else if (arr.TryGetInt(0, out int index, false))
                d.PageIndex = index;
            var values = new List<float?>();
            for (int i = 2; i < arr.Count; i++)
                values.Add(arr.TryGetFloat(i, out float v, false) ? v : (float?)null);
            d.Parameters = values.ToArray();
            return d;
        }
    }

    /// <summary>
    /// A destination given by name (a name object in PDF 1.1 files, else a string).
    /// </summary>
    internal class NamedDestination : DestinationBase
    {
        public NamedDestination(string name, bool isName)
        {
            Name = name;
            IsName = isName;
        }

        public string Name { get; }

        public bool IsName { get; }
    }
}
