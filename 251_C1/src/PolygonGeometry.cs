/*
 * Keeps a polygon's rings as point arrays; by GeoJSON convention, the first ring is the exterior
 * and later rings are holes.
 */
using System.Collections.Generic;

internal class PolygonGeometry : GeometryBase
{
    public List<C1.FlexMap.GeoPoint[]> Rings
    {
        get { return _coords; }
    }

    private List<C1.FlexMap.GeoPoint[]> _coords = new List<C1.FlexMap.GeoPoint[]>();
}
