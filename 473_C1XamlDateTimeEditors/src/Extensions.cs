// C1.WPF.4's full-width to single-byte conversion (618_C1WPF/src/Extensions.VisualTreeAndBindingHelpers.cs, internal there), which the date picker
// calls on typed text before parsing it; joined here as 392 joins it for the UWP build.
namespace C1.WPF.DateTimeEditors
{
    internal static class Extensions
    {
        /// <summary>
        /// Converts full-width forms to ASCII and the ideographic space to a plain space.
        /// </summary>
        internal static string ToSBCS(this string input)
        {
            var c = input.ToCharArray();
            for (var i = 0; i < c.Length; i++)
            {
                if (c[i] == '\u3000')
                    c[i] = ' ';
                else if (c[i] > '\uFF00' && c[i] < '\uFF5F')
                    c[i] -= (char)(0xFEE0);
            }
            return new string(c);
        }
    }
}
