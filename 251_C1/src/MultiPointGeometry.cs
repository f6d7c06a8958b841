/// <summary>
/// A typed multi-point whose Points is null when coordinates were absent.
/// </summary>
internal class MultiPointGeometry : GeometryBase
{
    public C1.FlexMap.GeoPoint[] Points
    {
        get;
        set;
    }
}
