/*
 * Holds a GeometryCollection's members in source order, in a list that cannot be replaced.
 */
using System.Collections.Generic;

internal class GeometryCollectionGeometry : GeometryBase
{
    public List<GeometryBase> Geometries
    {
        get { return _geos; }
    }

    private List<GeometryBase> _geos = new List<GeometryBase>();
}
