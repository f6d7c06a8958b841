/*
 * Parameterless callback that returns an object typed only as object.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes.Utils
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate object CreateObjectDelegate();
}
