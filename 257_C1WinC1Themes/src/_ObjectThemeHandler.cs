/*
 * Base for the stateless per-type handlers that copy theme values onto control properties.
 */
using System.Windows.Forms;

namespace C1.Win.C1Themes
{
	#region class _ObjectThemeHandler

	abstract class _ObjectThemeHandler
	{
		public abstract void ApplyTheme(object obj, C1Theme theme);
	}

	#endregion // class _ObjectThemeHandler
}
