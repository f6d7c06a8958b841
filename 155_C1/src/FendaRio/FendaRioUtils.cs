// C1.FendaRio.Utils' other half (src/FendaRio/Utils.cs is the first), written from the RDL report's callers:
// value equality of parameter values and group keys (ResolvedParameter, CheckListReportParameterControl,
// CustomProperties, DataRuntime's group links) and the parameter panel's icons (ReportParameterControl).
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace C1.FendaRio
{
    internal static partial class Utils
    {
        /// <summary>Whether two values are the same: both null; equal; or two numbers of any numeric types with
        /// the same value (a report's 1 and 1.0).</summary>
        public static bool IsObjectsEquals(object a, object b)
        {
            if (a == null || a is DBNull)
                return b == null || b is DBNull;
            if (b == null || b is DBNull)
                return false;
            if (a.Equals(b))
                return true;
            return C1.FenleVel.Utils.IsNumber(a) && C1.FenleVel.Utils.IsNumber(b)
                && C1.FenleVel.Utils.AsNumber(a) == C1.FenleVel.Utils.AsNumber(b);
        }

        /// <summary>Whether two lists hold the same values in the same order (IsObjectsEquals); two nulls are
        /// equal.</summary>
        public static bool IsListsEqual(object[] a, object[] b)
        {
            if (a == null || b == null)
                return a == b;
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (!IsObjectsEquals(a[i], b[i]))
                    return false;
            return true;
        }

        /// <summary>A picture among the assembly's resources, found by the end of its name ("Success.png");
        /// null when the assembly holds none so named.</summary>
        public static Image GetResourceImage(string name)
        {
            Assembly assembly = typeof(Utils).Assembly;
            foreach (string resource in assembly.GetManifestResourceNames())
                if (resource.EndsWith("." + name, StringComparison.OrdinalIgnoreCase) || string.Equals(resource, name, StringComparison.OrdinalIgnoreCase))
                    using (Stream stream = assembly.GetManifestResourceStream(resource))
                        return stream == null ? null : new Bitmap(Image.FromStream(stream));
            return null;
        }
    }
}
