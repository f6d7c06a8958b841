/*
 * Two triangles under one depth key; larger depth sorts first, and the default is -float.MaxValue.
 */
#pragma warning disable 1591

using System;

internal class TrianglePair:IComparable
{
	public SurfaceTriangle first;
	public SurfaceTriangle second;
	public double depth = - float.MaxValue;
	
	public int CompareTo(object obj)
	{
		TrianglePair other = (TrianglePair) obj;
		if (this.depth > other.depth) return - 1;
		if (this.depth < other.depth) return 1;
		return 0;
	}
}
#pragma warning restore 1591
