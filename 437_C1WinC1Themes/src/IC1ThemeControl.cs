/*
 * Single-method interface through which a control is handed a theme, passed untyped as object.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1ThemeControl
	{
		void ThemeChanged(object theme);
	}
}
