/*
 * Holds a record field's name and type, fixed at construction because both setters are private.
 */
using System;
using C1.FlexMap;

internal class GeoRecordField : IGeoGeometryRecordField
{
    public GeoRecordField(string name, GeoGeometryRecordFieldType type)
    {
        Name = name;
        Type = type;
    }

    public string Name { get; private set; }

    public GeoGeometryRecordFieldType Type { get; private set; }
}
