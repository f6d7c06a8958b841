/*
 * Converts a WinForms placemark into a FlexMap placemark. Shared properties are copied by the base
 * class, Lod is copied only when it has a value, and the marker and label settings follow.
 */
using C1.FlexMap;
using System.Drawing;
using C1.Win.Interop;

internal class PlacemarkConverter : VectorItemConverterBase
{
    public override VectorItem CreateItem(C1.Win.Map.VectorItem vector)
    {
        var vectorPm = (C1.Win.Map.VectorPlacemark)vector;
        var core = new C1.FlexMap.VectorPlacemark();
        SaveCommonProperties(vector, core);

        if (vectorPm.Lod.HasValue)
            core.Lod = vectorPm.Lod;

        SaveMarker(vectorPm.Marker, core);
        core.LabelWidth = vectorPm.LabelWidth;
        core.LabelStyle = vectorPm.LabelStyle;

        return core;
    }

    /// <summary>
    /// A null marker leaves ShowLabel and the label fields at their defaults. Any non-null marker
    /// turns ShowLabel on, even when its Caption is null.
    /// </summary>
    void SaveMarker(C1.Win.Map.Marker srcMarker, VectorPlacemark dstPm)
    {
        if (srcMarker == null)
            return;
        dstPm.ShowLabel = true;
        dstPm.LabelPosition = srcMarker.LabelPosition;
        dstPm.LabelAngle = srcMarker.LabelAngle;
        dstPm.Label = srcMarker.Caption;

        // An existing destination marker is reused, and one is created only when missing.
        if (dstPm.Marker == null)
        {
            dstPm.Marker = new C1.FlexMap.MapMarker();
        }

        dstPm.Marker.MarkerShape = srcMarker.Shape;
        dstPm.Marker.Size = srcMarker.Size;
        dstPm.Marker.CustomShape = srcMarker.CustomShape;
    }
}
