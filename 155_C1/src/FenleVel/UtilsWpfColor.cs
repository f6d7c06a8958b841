// In no part: the WPF flavour of Utils.IsColorEmpty, written from its caller (155's report field, RenderField,
// which keeps its border colour as a WPF colour: no border where none is set).
namespace C1.FenleVel
{
    internal static partial class Utils
    {
        /// <summary>Whether the WPF colour is unset: the default value, transparent black (a WPF colour has no
        /// empty state of its own).</summary>
        public static bool IsColorEmpty(System.Windows.Media.Color color)
        {
            return color == default(System.Windows.Media.Color);
        }
    }
}
