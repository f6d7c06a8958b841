/*
 * Creates a FlexMap polyline that carries only what the shared base copy sets.
 */
using C1.FlexMap;
using C1.Win.Interop;

internal class PolylineConverter : VectorItemConverterBase
{
    public override VectorItem CreateItem(C1.Win.Map.VectorItem vector)
    {
        var core = new C1.FlexMap.VectorPolyline();
        SaveCommonProperties(vector, core);
        return core;
    }
}
