// Written from their callers (C1.Xaml.Pdf.PdfObject, 291_C1XamlPdf's later version of the viewer's PDF object, which
// the UWP viewer reads its documents with; the annotation helper, the functions, the decoders): Util's members that
// the later PdfObject uses and this version of Util lacks.
using System;
using System.Globalization;
using Windows.Foundation;

namespace C1.Xaml.PdfViewer
{
    static partial class Util
    {
        /// <summary>The rectangle at the origin with no size, which a rectangle that cannot be read is left as.</summary>
        public static readonly Rect ZeroRect = new Rect(0, 0, 0, 0);

        /// <summary>An integer value: an int as it is, a real number truncated, text parsed with the invariant culture ("12", "-3", "4.0").</summary>
        public static int ParseInt(object obj)
        {
            if (obj is int)
                return (int)obj;
            if (obj is double || obj is float || obj is long)
                return (int)Convert.ToDouble(obj);
            int i;
            string s = obj as string ?? (obj != null ? obj.ToString() : null);
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                return i;
            double d;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return (int)d;
            throw new PdfParserException("Cannot parse integer: " + s);
        }
    }
}
