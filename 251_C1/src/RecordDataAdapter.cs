/*
 * Adapts a DBF record to the geometry record-data interface: name lookups pass straight through,
 * and each DBF field is re-described with a translated field type. A null record makes both the
 * indexer and Fields return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.FlexMap;

internal class RecordDataAdapter : IGeoGeometryRecordData
{
    readonly IDbfRecord _feature;

    public RecordDataAdapter(IDbfRecord feature)
    {
        _feature = feature;
    }

    public object this[string name]
    {
        get
        {
            return _feature != null ? _feature[name] : null;
        }
    }

    public IList<IGeoGeometryRecordField> Fields
    {
        get
        {
            // Builds a new list of new GeoRecordField objects on every read, keeping each field's
            // name and order.
            return _feature != null ? _feature.Fields.Select(field => (IGeoGeometryRecordField)new GeoRecordField(field.Name, GetRecordFieldType(field.Type))).ToList() : null;
        }
    }

    GeoGeometryRecordFieldType GetRecordFieldType(DbfFieldType type)
    {
        switch (type)
        {
            case DbfFieldType.Integer:
                return GeoGeometryRecordFieldType.Integer;
            case DbfFieldType.Numeric:
                return GeoGeometryRecordFieldType.Decimal;
            case DbfFieldType.Long:
                return GeoGeometryRecordFieldType.Long;
            // Date and DateTime both map to DateTime.
            case DbfFieldType.Date:
            case DbfFieldType.DateTime:
                return GeoGeometryRecordFieldType.DateTime;
            case DbfFieldType.Double:
                return GeoGeometryRecordFieldType.Double;
            case DbfFieldType.Float:
                return GeoGeometryRecordFieldType.Float;
            case DbfFieldType.Logical:
                return GeoGeometryRecordFieldType.Boolean;
            case DbfFieldType.Character:
            case DbfFieldType.Memo:
                return GeoGeometryRecordFieldType.String;
            // Any DBF type not listed falls back to String, the same as Character and Memo.
            default:
                return GeoGeometryRecordFieldType.String;
        }
    }
}
