/*
 * Keeps the theme-colour drawing as it is and calls ResetTheme with the given visual style once
 * the base constructor has run.
 */
namespace C1.Win.CalviNix
{
	internal class FlatNavBarRenderer: ThemeColorNavBarRenderer
	{
		public FlatNavBarRenderer(VisualStyle vs) : base(vs)
		{
			ResetTheme(vs);
		}
	}
}
