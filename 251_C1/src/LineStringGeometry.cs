/// <summary>
/// A typed line string whose Coordinates is null when the source had no coordinates.
/// </summary>
internal class LineStringGeometry : GeometryBase
{
    public C1.FlexMap.GeoPoint[] Coordinates
    {
        get;
        set;
    }
}
