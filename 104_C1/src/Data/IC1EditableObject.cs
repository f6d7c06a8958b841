/*
 * Declares a single hook, RequestModification, which EditorBrowsable Never hides from
 * IntelliSense.
 */
#region Using directives

using System.ComponentModel;

using C1.Util;
using C1.Util.Licensing;
using SR = C1.Data.Strings;

#endregion

namespace C1.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1EditableObject
	{
		void RequestModification();
	}
}
