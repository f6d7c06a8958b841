/// <summary>
/// A typed point whose Point stays null when the coordinates had fewer than two values.
/// </summary>
internal class PointGeometry : GeometryBase
{
    public C1.FlexMap.GeoPoint Point
    {
        get;
        set;
    }
}
