/*
 * Holds a MultiPolygon's polygons in a list that is created with the object.
 */
using System.Collections.Generic;

internal class MultiPolygonGeometry : GeometryBase
{
    public List<PolygonGeometry> Polygons
    {
        get { return _coords; }
    }

    private List<PolygonGeometry> _coords = new List<PolygonGeometry>();
}
