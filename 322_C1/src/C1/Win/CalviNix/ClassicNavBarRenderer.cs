/*
 * Keeps the theme-colour drawing as it is and calls ResetTheme with the given visual style once
 * the base constructor has run.
 */
namespace C1.Win.CalviNix
{
	internal class ClassicNavBarRenderer: ThemeColorNavBarRenderer
	{
		public ClassicNavBarRenderer(VisualStyle vs) : base(vs)
		{
			ResetTheme(vs);
		}
	}
}
