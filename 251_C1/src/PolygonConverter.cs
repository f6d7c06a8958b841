/*
 * Creates a FlexMap polygon that carries only what the shared base copy sets.
 */
using C1.FlexMap;
using C1.Win.Interop;

internal class PolygonConverter : VectorItemConverterBase
{
    public override VectorItem CreateItem(C1.Win.Map.VectorItem vector)
    {
        var core = new C1.FlexMap.VectorPolygon();
        SaveCommonProperties(vector, core);
        return core;
    }
}
