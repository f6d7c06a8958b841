/*
 * Pushes row filter and sort strings to a data view, with Refresh as a separate call; the string
 * syntax is left to the implementer.
 */
#region ================================================================================ Using directives

using System.ComponentModel;
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;

using C1.Util;

#endregion

namespace C1.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1DataView
	{
		void SetRowFilter(string value);
		void SetSort(string value);
		void Refresh();
	}
}
