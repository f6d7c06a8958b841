// Written for the UWP viewer from its callers (PdfPage, PdfPageElement, FormField, TorveRexViewer): the reading of an
// annotation's dictionary (subtype, field type, full name, parent, flags, rectangle). No UWP part holds it; the
// Windows Forms reader's counterpart is 424_C1's C1.TorveRex.Reader.AnnotationHelper.
using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace C1.Xaml.PdfViewer
{
    internal static class AnnotationHelper
    {
        static string Subtype(Dictionary<string, object> annot)
        {
            object value;
            return annot.TryGetValue("/Subtype", out value) ? PdfObject.Dereference(value) as string : null;
        }

        public static bool IsWiget(Dictionary<string, object> annot) { return Subtype(annot) == "/Widget"; }
        public static bool IsHighLight(Dictionary<string, object> annot) { return Subtype(annot) == "/Highlight"; }
        public static bool IsText(Dictionary<string, object> annot) { return Subtype(annot) == "/Text"; }

        /// <summary>The field's parent (an indirect field dictionary), or null.</summary>
        public static PdfObject GetParent(Dictionary<string, object> annot)
        {
            object value;
            annot.TryGetValue("/Parent", out value);
            return value as PdfObject;
        }

        /// <summary>/FT is inheritable: a widget without it takes the nearest ancestor's.</summary>
        public static string GetFieldType(Dictionary<string, object> annot)
        {
            object value;
            if (annot.TryGetValue("/FT", out value))
                return PdfObject.Dereference(value) as string;
            var seen = new HashSet<PdfObject>();
            for (var parent = GetParent(annot); parent != null && seen.Add(parent); parent = parent.GetPdfObject("/Parent"))
            {
                var ft = PdfObject.Dereference(parent.GetValue("/FT")) as string;
                if (ft != null)
                    return ft;
            }
            return null;
        }

        /// <summary>The partial names (/T) from the root field down, joined with '.' as the PDF reference defines.</summary>
        public static string GetFieldFullName(Dictionary<string, object> annot)
        {
            var names = new List<string>();
            string own = TextOf(annot.ContainsKey("/T") ? annot["/T"] : null);
            if (own != null)
                names.Add(own);
            var seen = new HashSet<PdfObject>();
            for (var parent = GetParent(annot); parent != null && seen.Add(parent); parent = parent.GetPdfObject("/Parent"))
            {
                string name = TextOf(parent.GetValue("/T"));
                if (name != null)
                    names.Insert(0, name);
            }
            return string.Join(".", names);
        }

        static string TextOf(object value)
        {
            value = PdfObject.Dereference(value);
            var bytes = value as byte[];
            return bytes != null ? PdfEncoding.GetString(bytes) : value as string;
        }

        /// <summary>The field flags /Ff, inherited from the nearest ancestor that has them; 0 when none does.</summary>
        public static uint GetFf(Dictionary<string, object> annot)
        {
            object value;
            if (!annot.TryGetValue("/Ff", out value))
            {
                var seen = new HashSet<PdfObject>();
                for (var parent = GetParent(annot); parent != null && seen.Add(parent) && value == null; parent = parent.GetPdfObject("/Parent"))
                    value = parent.GetValue("/Ff");
            }
            value = PdfObject.Dereference(value);
            return value == null ? 0u : unchecked((uint)Util.ParseInt(value));
        }

        /// <summary>Bit <paramref name="index"/> (1-based, as the PDF reference numbers the field flags).</summary>
        public static bool ParseFfCore(uint Ff, int index)
        {
            return index >= 1 && index <= 32 && ((Ff >> (index - 1)) & 1) == 1;
        }

        /// <summary>/Rect as a rectangle in PDF units, its corners in either order.</summary>
        public static Rect GetRect(Dictionary<string, object> annot)
        {
            object value;
            var list = annot.TryGetValue("/Rect", out value) ? PdfObject.AsList(value) : null;
            if (list == null || list.Count < 4)
                return Rect.Empty;
            double x1 = Util.ParseDouble(PdfObject.Dereference(list[0])), y1 = Util.ParseDouble(PdfObject.Dereference(list[1]));
            double x2 = Util.ParseDouble(PdfObject.Dereference(list[2])), y2 = Util.ParseDouble(PdfObject.Dereference(list[3]));
            return new Rect(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
        }
    }
}
