// GraphicsUtils.WPFTryParseRdlColor: an RDL colour (a name, "#RRGGBB" or "#AARRGGBB") read as the WPF colour the
// engine's WPF flavour keeps (155's RDL importer), by the rules of GraphicsUtils.TryParseRdlColor. Written from
// that caller.
namespace C1.FenleVel
{
    internal static partial class GraphicsUtils
    {
        public static bool WPFTryParseRdlColor(string s, out System.Windows.Media.Color color)
        {
            System.Drawing.Color c;
            bool ok = TryParseRdlColor(s, out c);
            color = ok ? c.ToWpfColor() : default(System.Windows.Media.Color);
            return ok;
        }
    }
}
