/*
 * Two renderers that inherit every drawing routine from NavBarRendererOffice2003 and only add a
 * ResetTheme call with their style on construction.
 */
using C1.Win.CalviNix;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
	internal class NavBarRendererOfficeXP : NavBarRendererOffice2003
	{
		public NavBarRendererOfficeXP( VisualStyle style ) : base( style )
		{
			this.ResetTheme( style );
		}
	}

	internal class NavBarRendererClassic : NavBarRendererOffice2003
	{
		public NavBarRendererClassic( VisualStyle style ) : base( style )
		{
			this.ResetTheme( style );
		}
	}
}
