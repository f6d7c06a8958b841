/*
 * Assigns shape kinds integer codes; Z and M variants add 10 and 20 to the base, as Point 1,
 * PointZ 11, PointM 21.
 */
using System.Windows.Shapes;
using System.Windows;

namespace C1.Silverlight.Maps
{
    internal enum ShapeFileType
    {
        NullShape = 0,
        Point = 1,
        PolyLine = 3,
        Polygon = 5,
        MultiPoint = 8,
        PointZ = 11,
        PolyLineZ = 13,
        PolygonZ = 15,
        MultiPointZ = 18,
        PointM = 21,
        PolyLineM = 23,
        PolygonM = 25,
        MultiPointM = 28,
        MultiPatch = 31
    }
}
