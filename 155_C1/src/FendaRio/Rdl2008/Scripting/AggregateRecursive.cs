/*
 * Simple is 0 and Recursive is 1; EditorBrowsable Never hides the type from editor member lists.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum AggregateRecursive
	{
		Simple,
		Recursive
	}
}
