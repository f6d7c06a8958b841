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

	/// <summary>
	/// The shape nearest to (x, y) closer than maxDistance: its series and point (the shape's hit indices) and
	/// distance; false when none is that close. The first of equally near shapes wins.
	/// </summary>
	internal bool HitTest(double x, double y, double maxDistance, out int series, out int point, out double distance)
	{
		series = -1;
		point = -1;
		distance = -1;
		bool found = false;
		foreach (ShapeBase shape in this)
		{
			double d = shape.GetDistance((float)x, (float)y);
			if (d < maxDistance)
			{
				maxDistance = d;
				distance = d;
				series = shape.hitX;
				point = shape.hitY;
				found = true;
				if (d == 0)
					break;
			}
		}
		return found;
	}
}
