// A destination (ISO 32000-1, 12.3.2): a view of a page (its explicit array [page /XYZ left top zoom], /Fit, /FitH
// top, /FitV left, /FitR left bottom right top, /FitB, /FitBH top, /FitBV left) or a reference by name (a name or
// string looked up in the document's named destinations). Written from its callers (OutlineNode, LinkAnnotation,
// the go-to action, the PDF document source's link targets: DestinationRef, Destination and its kinds).
using System.Drawing;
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
                if (value is PdfString s)
                {
                    obj = new DestinationRef(s.ToString());
                    return true;
                }
                if (PdfUtil.TryAsName(value, out string name))
                {
                    obj = new DestinationRef(name);
                    return true;
                }
                if (value is IPdfArrayHolder pah)
                {
                    obj = Destination.Read(pah);
                    return obj != null;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// A destination given by name (a name object in PDF 1.1 files, else a string).
    /// </summary>
    internal class DestinationRef : DestinationBase
    {
        public DestinationRef(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// A destination given by its page and view.
    /// </summary>
    internal abstract partial class Destination : DestinationBase
    {
        /// <summary>
        /// The page's dictionary (null for a page given by number, as remote go-to actions do).
        /// </summary>
        public PdfRef PageRef { get; private set; }

        /// <summary>
        /// The page's number (0-based) when the destination gives a number instead of a reference; else -1.
        /// </summary>
        public int PageIndex { get; private set; } = -1;

        /// <summary>
        /// The view's kind of an explicit destination array, with its numbers (null where the file gives null,
        /// which keeps the current value); null for an array that is no destination.
        /// </summary>
        internal static Destination Read(IPdfArrayHolder arr)
        {
            if (arr.Value.Count < 2 || !arr.TryGetName(1, out string kind, false))
                return null;
            float? N(int i) => i < arr.Value.Count && arr.TryGetFloat(i, out float v, false) ? v : (float?)null;
            Destination d;
            switch (kind)
            {
                case "XYZ":
                    d = new DestinationXYZ { Left = N(2), Top = N(3), Zoom = N(4) };
                    break;
                case "Fit":
                    d = new DestinationFit();
                    break;
                case "FitH":
                    d = new DestinationFitH { Top = N(2) };
                    break;
                case "FitV":
                    d = new DestinationFitV { Left = N(2) };
                    break;
                case "FitR":
                    float l = N(2) ?? 0, b = N(3) ?? 0, r = N(4) ?? 0, t = N(5) ?? 0;
                    d = new DestinationFitR { Bounds = RectangleF.FromLTRB(l, b, r, t) };
                    break;
                case "FitB":
                    d = new DestinationFitB();
                    break;
                case "FitBH":
                    d = new DestinationFitBH { Top = N(2) };
                    break;
                case "FitBV":
                    d = new DestinationFitBV { Left = N(2) };
                    break;
                default:
                    return null;
            }
            if (arr.Value[0] is PdfRef pageRef)
                d.PageRef = pageRef;
            else if (arr.TryGetInt(0, out int index, false))
                d.PageIndex = index;
            return d;
        }
    }

    /// <summary>
    /// The page with its left, top at the window's corner, magnified by Zoom (0 or null keeps the current values).
    /// </summary>
    internal class DestinationXYZ : Destination
    {
        public float? Left { get; set; }
        public float? Top { get; set; }
        public float? Zoom { get; set; }
    }

    /// <summary>
    /// The whole page fitted in the window.
    /// </summary>
    internal class DestinationFit : Destination
    {
    }

    /// <summary>
    /// The page's width fitted, Top at the window's top.
    /// </summary>
    internal class DestinationFitH : Destination
    {
        public float? Top { get; set; }
    }

    /// <summary>
    /// The page's height fitted, Left at the window's left.
    /// </summary>
    internal class DestinationFitV : Destination
    {
        public float? Left { get; set; }
    }

    /// <summary>
    /// The rectangle (left, bottom, right, top in the page's user space) fitted in the window.
    /// </summary>
    internal class DestinationFitR : Destination
    {
        public RectangleF Bounds { get; set; }
    }

    /// <summary>
    /// The page's bounding box of its contents fitted in the window.
    /// </summary>
    internal class DestinationFitB : Destination
    {
    }

    internal class DestinationFitBH : Destination
    {
        public float? Top { get; set; }
    }

    internal class DestinationFitBV : Destination
    {
        public float? Left { get; set; }
    }
}
