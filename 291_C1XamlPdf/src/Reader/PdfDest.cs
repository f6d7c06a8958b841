// Written from its callers (the outline node's /Dest, the GoTo action's /D, the link annotation's /Dest, all through
// PdfDest.Parse): a destination, explicit ([page /XYZ left top zoom], [page /Fit], [page /FitH top], …) or named.
using System.Collections.Generic;
using C1.Xaml.PdfViewer;

namespace C1.Xaml.Pdf.Reader
{
    internal class PdfDest
    {
        /// <summary>The destination page's object (an explicit destination of a remote document gives a page number instead, in PageNumber).</summary>
        public PdfObject Page { get; private set; }
        /// <summary>The 0-based page number of a destination that names its page by number, else -1.</summary>
        public int PageNumber { get; private set; }
        /// <summary>The fit: "/XYZ", "/Fit", "/FitH", "/FitV", "/FitR", "/FitB", "/FitBH", "/FitBV".</summary>
        public string Kind { get; private set; }
        /// <summary>The numbers after the fit (null where the array holds null): left top zoom for /XYZ, top for /FitH, …</summary>
        public double?[] Parameters { get; private set; }
        /// <summary>The name of a named destination (looked up in the catalog's /Dests or /Names), else null.</summary>
        public string Name { get; private set; }

        /// <summary>An explicit destination array or a destination name (a name object or a string); null for anything else.</summary>
        public static PdfDest Parse(PdfParser parser, object obj)
        {
            obj = PdfObject.Dereference(obj);
            var bytes = obj as byte[];
            if (bytes != null)
                return new PdfDest { Name = PdfParser.GetString(bytes), PageNumber = -1 };
            var name = obj as string;
            if (name != null)
                return new PdfDest { Name = name.StartsWith("/") ? name.Substring(1) : name, PageNumber = -1 };
            // a named destination's value may be a dictionary whose /D is the array
            var dict = obj as Dictionary<string, object>;
            if (dict != null && dict.ContainsKey("/D"))
                return Parse(parser, dict["/D"]);
            var list = obj as List<object>;
            if (list == null || list.Count == 0)
                return null;
            var dest = new PdfDest { Page = list[0] as PdfObject, PageNumber = -1 };
            int number;
            if (dest.Page == null && int.TryParse(PdfObject.Dereference(list[0]) as string, out number))
                dest.PageNumber = number;
            dest.Kind = list.Count > 1 ? PdfObject.Dereference(list[1]) as string : "/Fit";
            var parameters = new double?[System.Math.Max(0, list.Count - 2)];
            for (int i = 2; i < list.Count; i++)
            {
                double v;
                var item = PdfObject.Dereference(list[i]);
                parameters[i - 2] = item != null && (item as string) != "null" && C1.Xaml.PdfViewer.Util.TryParseDouble(item, out v) ? v : (double?)null;
            }
            dest.Parameters = parameters;
            return dest;
        }
    }
}
