/*
 * Reports whether a Style's own Setters hold a Setter for the given property; entries of other
 * setter types and BasedOn styles are not checked.
 */
using System.Linq;
using System.Windows;

namespace C1.WPF
{
    internal static class StyleEx
    {
        internal static bool Contains(this Style style, DependencyProperty dependencyProperty)
        {
            foreach (var setter in style.Setters.OfType<Setter>())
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
