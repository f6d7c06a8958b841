/*
 * Reports whether a style's own setters include one for a given dependency property. BasedOn
 * styles and entries that are not Setters are ignored.
 */
using System.Linq;
using System.Windows;

namespace C1.Silverlight
{
    internal static class StyleEx
    {
        internal static bool Contains(this Style style, DependencyProperty dependencyProperty)
        {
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
