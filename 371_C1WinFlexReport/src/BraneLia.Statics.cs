// Written from the callers (BraneLia.PublicApi.cs's static MeasurementDevice and MeasurementPrinterName properties and
// CreateMeasurementGraphics keep their values here; ImportField compares a legacy definition's build with the build
// that changed the line spacing): the report's static fields and the legacy build number.
using System;
using System.Globalization;
using C1.Win.BeldaTor;

namespace C1.Win.FlexReport
{
    partial class BraneLia
    {
        private static MeasurementDevice s_MeasurementDevice = MeasurementDevice.Screen;
        private static string s_MeasurementPrinterName;

        /// <summary>C1Report definitions saved before this build had no line spacing (it is 100% for them).</summary>
        private static readonly Build s_LineSpacingBuild = Build.ParseFromString("0.0.20091.52011");

        /// <summary>A C1Report build number "major.minor.yyyyv.build" (year and version run together).</summary>
        private sealed class Build
        {
            private int[] _parts;

            /// <summary>The build, or null when the text has another form.</summary>
            public static Build ParseFromString(string s)
            {
                var ss = (s ?? string.Empty).Split('.');
                if (ss.Length != 4 || ss[2].Length < 5)
                    return null;
                var parts = new int[5];
                string[] texts = { ss[0], ss[1], ss[2].Substring(0, 4), ss[2].Substring(4), ss[3] };
                for (int i = 0; i < 5; i++)
                    int.TryParse(texts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out parts[i]);
                return new Build { _parts = parts };
            }

            /// <summary>Compares major, minor, year, version and build in turn.</summary>
            public static int Compare(Build a, Build b)
            {
                for (int i = 0; i < 5; i++)
                    if (a._parts[i] != b._parts[i])
                        return a._parts[i].CompareTo(b._parts[i]);
                return 0;
            }
        }
    }

    /// <summary>The border style of a C1Report (legacy) field.</summary>
    public enum BorderStyleEnum
    {
        None,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
    }

    /// <summary>The report's own helpers (476's Utils) joined by the legacy readers Layout's import calls.</summary>
    internal static partial class Utils
    {
        public static readonly C1.Win.Interop.Point ZeroPoint = new C1.Win.Interop.Point(0, 0);

        public static bool IsEmpty(object v) { return C1.Win.BeldaTor.Utils.IsEmpty(v); }

        public static bool IsCulturesSame(CultureInfo v1, CultureInfo v2) { return C1.Win.BeldaTor.Utils.IsCulturesSame(v1, v2); }

        public static double ReadDouble(C1.Win.BeldaTor.Serialization.XmlNodeWrapperBase node, string name, double def) { return Legacy.Utils.ReadDouble(node, name, def); }

        public static int ReadInt(C1.Win.BeldaTor.Serialization.XmlNodeWrapperBase node, string name, int def) { return Legacy.Utils.ReadInt(node, name, def); }

        public static T ReadEnum<T>(C1.Win.BeldaTor.Serialization.XmlNodeWrapperBase node, string name, T def) where T : struct { return Legacy.Utils.ReadEnum(node, name, def); }

        public static PictureHolder ReadPictureHolder(C1.Win.BeldaTor.Serialization.XmlNodeWrapperBase node, string name, BraneLia report, PictureHolder def) { return Legacy.Utils.ReadPictureHolder(node, name, report, def); }
    }

    internal static class LegacyLineExtensions
    {
        /// <summary>Sets a border line from a legacy border style, width and colour (no style: no line).</summary>
        public static void SetProperties(this Line line, BorderStyleEnum style, double width, System.Drawing.Color color)
        {
            DashStyle ds;
            switch (style)
            {
                case BorderStyleEnum.Solid: ds = DashStyle.Solid; break;
                case BorderStyleEnum.Dash: ds = DashStyle.Dash; break;
                case BorderStyleEnum.Dot: ds = DashStyle.Dot; break;
                case BorderStyleEnum.DashDot: ds = DashStyle.DashDot; break;
                case BorderStyleEnum.DashDotDot: ds = DashStyle.DashDotDot; break;
                default: ds = DashStyle.None; break;
            }
            line.Style = ds;
            line.Width = width;
            line.Color = color;
        }
    }
}
