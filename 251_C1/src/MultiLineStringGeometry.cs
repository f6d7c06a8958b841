/*
 * Holds a MultiLineString as a list of line strings, one for each source line that had a position
 * array.
 */
using System.Collections.Generic;

internal class MultiLineStringGeometry : GeometryBase
{
    public List<LineStringGeometry> Lines
    {
        get { return _coords; }
    }

    private List<LineStringGeometry> _coords = new List<LineStringGeometry>();
}
