/// <summary>
/// Common base that lets features and collections hold any typed geometry.
/// </summary>
internal abstract class GeometryBase : GeoJsonObject
{
    protected GeometryBase()
    {
    }
}
