/// <summary>
/// A typed feature whose Geometry is null when the source had none.
/// </summary>
internal class FeatureObject : GeoJsonObject
{
    public GeometryBase Geometry
    {
        get;
        set;
    }
}
