using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Reads the path data of an SVG shape (the mini-language that WPF's geometry shares). Written from its caller,
    /// the SVG icon (158_C1WPFCore's C1SVGIcon); no part holds it.
    /// </summary>
    internal static class GeometryEx
    {
        public static Geometry Parse(string data)
        {
            return Geometry.Parse(data);
        }
    }

    /// <summary>
    /// Reads the six numbers of an SVG "matrix(a b c d e f)" transform, separated by spaces or commas. Written
    /// from its caller, the SVG icon's gradient (158_C1WPFCore's C1SVGIcon); no part holds it.
    /// </summary>
    internal static class TransformEx
    {
        public static Transform Parse(string values)
        {
            var m = values.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => double.Parse(v, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
            return new MatrixTransform(m[0], m[1], m[2], m[3], m[4], m[5]);
        }
    }
}
