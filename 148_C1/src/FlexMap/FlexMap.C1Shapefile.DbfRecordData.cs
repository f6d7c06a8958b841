/*
 * Wraps one attribute row from a DBF table so it can serve as the data of a geometry record. Name
 * lookups go straight to the wrapped row, and the column list is rebuilt with each column's DBF
 * type mapped to a geometry field type. With no wrapped row, both give null.
 */
using System.Collections.Generic;
using System.Linq;
using C1.FlexMap;

namespace C1.FlexMap
{
    class DbfRecordData : IGeoGeometryRecordData
    {
        private readonly IDbfRecord _dbfReocrd;

        public object this[string name]
        {
            get
            {
                return _dbfReocrd == null ? null : _dbfReocrd[name];
            }
        }

        public IList<IGeoGeometryRecordField> Fields
        {
            get
            {
                // A new list of new field objects is built on each read, so changes to a returned
                // list do not show up in later reads.
                return _dbfReocrd == null ? null : _dbfReocrd.Fields.Select(f => (IGeoGeometryRecordField)new GeoGeometryRecordField(f.Name, ConvertDataType(f.Type))).ToList();
            }
        }

        public DbfRecordData(IDbfRecord record)
        {
            _dbfReocrd = record;
        }

        /// <summary>
        /// Autoincrement maps to Integer and Numeric to Decimal. Date and Timestamp both become
        /// DateTime, and the text, memo and binary kinds, as well as any type not listed, fall back
        /// to String.
        /// </summary>
        private GeoGeometryRecordFieldType ConvertDataType(DbfType dbfType)
        {
            switch (dbfType)
            {
                case DbfType.Autoincrement:
                    return GeoGeometryRecordFieldType.Integer;
                case DbfType.Numeric:
                    return GeoGeometryRecordFieldType.Decimal;
                case DbfType.Long:
                    return GeoGeometryRecordFieldType.Long;
                case DbfType.Date:
                case DbfType.Timestamp:
                    return GeoGeometryRecordFieldType.DateTime;
                case DbfType.Double:
                    return GeoGeometryRecordFieldType.Double;
                case DbfType.Float:
                    return GeoGeometryRecordFieldType.Float;
                case DbfType.Logical:
                    return GeoGeometryRecordFieldType.Boolean;
                case DbfType.Char:
                case DbfType.Memo:
                case DbfType.Blob:
                case DbfType.Ole:
                case DbfType.Binary:
                    return GeoGeometryRecordFieldType.String;
                default:
                    return GeoGeometryRecordFieldType.String;
            }
        }
    }
}
