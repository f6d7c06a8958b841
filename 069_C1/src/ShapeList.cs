// Written from its callers (PiePlotCache, GroupPlotCache): the list of rendered shapes a plot cache keeps for hit
// testing; 261's ShapeList is another version over slice classes that stand in no part.
using System.Collections;

/// <summary>
/// Rendered shapes of a plot, in the order they were drawn.
/// </summary>
internal class ShapeList : ArrayList
{
	internal ShapeBase GetShape(int index)
	{
		return (ShapeBase)this[index];
	}
}
