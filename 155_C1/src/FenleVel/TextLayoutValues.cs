// What 519's text layouts (TextLayoutBase and its GDI tab layout TabbedTextRenderer) take of the core beyond what
// stands: an absolute length (a character spacing) in the resolved unit.
// (A pixel point as a document point is GeometryConversions.cs'.) Written from those callers.
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>An absolute length (in <paramref name="defaultUnit"/> where it names none) in
        /// <paramref name="resolvedUnit"/> (pixels at <paramref name="dpi"/>); 0 for none.</summary>
        internal static double m_cc(LengthAbs length, Style style, IScriptContext context, UnitTypeEnum defaultUnit, UnitTypeEnum resolvedUnit, float dpi)
        {
            if (length == null)
                return 0;
            UnitTypeEnum from = length.Units == UnitTypeEnum.Default ? defaultUnit : length.Units;
            return Utils.ConvertUnits(length.Value, from, resolvedUnit, dpi, dpi);
        }
    }
}
