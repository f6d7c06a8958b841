/*
 * Reports whether a Style's own Setters hold a Setter for the given property; BasedOn styles and
 * triggers are not searched.
 */
namespace C1.WPF
{
	using System.Linq;
	using System.Windows;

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
