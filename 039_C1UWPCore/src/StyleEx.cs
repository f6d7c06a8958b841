/*
 * Extension that reports whether a Style directly sets a given dependency property.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Windows.UI.Xaml;

namespace C1.UWP.Core
{
    internal static class StyleEx
    {
        internal static bool Contains(this Style style, DependencyProperty dependencyProperty)
        {
            // OfType skips entries that are not Setter, and setters inherited through BasedOn are
            // not searched.
            foreach (Setter setter in style.Setters.OfType<Setter>())
            {
                if (setter.Property == dependencyProperty)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
