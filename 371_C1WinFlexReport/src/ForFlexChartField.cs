// Written from the callers in 476's src/FlexChartField.cs and src/FlexChart/Axis.cs, which the Windows Forms report
// (C1.Win.FlexReport.4) compiles under #if WINFORMS: what they call and no Windows Forms part holds. The report's
// Utils.AreDoublesSame (Axis: whether a value differs from its NaN default); as C# 14 extension members, the document
// library's Utils.AsNumber (443's Utils has TryAsNumber; called after IsNumber), the equality of the plot margin's
// Thickness (443's C1.Win.Interop.Thickness has none) and the serializer's WriteThickness/ReadThickness (the margin saved
// as "left,top,right,bottom" in twips, invariant culture; one number is all four).
using System.Globalization;
using System.Linq;
using C1.Win.BeldaTor.Serialization;
using Thickness = C1.Win.Interop.Thickness;
using DocumentUtils = C1.Win.BeldaTor.Utils;

namespace C1.Win.FlexReport
{
    internal static partial class Utils
    {
        /// <summary>Equal values are the same, and so are two NaNs (unset).</summary>
        public static bool AreDoublesSame(double a, double b)
        {
            return a == b || (double.IsNaN(a) && double.IsNaN(b));
        }
    }

    internal static class FlexChartFieldExtensions
    {
        extension(DocumentUtils)
        {
            /// <summary>The value of a boxed number (NaN for anything else).</summary>
            public static double AsNumber(object v)
            {
                double d;
                return DocumentUtils.TryAsNumber(v, out d) ? d : double.NaN;
            }
        }

        extension(Thickness)
        {
            public static bool operator ==(Thickness a, Thickness b)
            {
                return a.Left == b.Left && a.Top == b.Top && a.Right == b.Right && a.Bottom == b.Bottom;
            }

            public static bool operator !=(Thickness a, Thickness b)
            {
                return !(a == b);
            }
        }

        public static void WriteThickness(this C1WriterBase writer, string name, Thickness v, Thickness dv)
        {
            if (v != dv)
                writer.WriteString(name, string.Join(",", new[] { v.Left, v.Top, v.Right, v.Bottom }.Select(x => x.ToString("R", CultureInfo.InvariantCulture))));
        }

        public static Thickness ReadThickness(this C1ReaderBase reader)
        {
            var s = reader.ReadString();
            if (string.IsNullOrEmpty(s))
                return new Thickness();
            var v = s.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return v.Length == 1 ? new Thickness(v[0]) : new Thickness(v[0], v[1], v[2], v[3]);
        }
    }
}
