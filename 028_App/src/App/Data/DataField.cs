/*
 * Exposes one field of a rowset as a public object that forwards each query to the internal
 * EntityItem it wraps. Name, type, table and ordinal are read from that item and its owner on each
 * call, so they follow changes to the column list. ExtendedProperties is the only state held by
 * this object itself. StorageDataColumn follows the item's target accessor, so a field reached
 * through relations resolves to the column that finally stores its values.
 */
using System;
using System.Data;
using C1.Data.SchemaObjects;
using C1.Util.Localization;

namespace C1.Data
{
    public class DataField
    {
        private EntityItem field;
        private PropertyCollection extendedProperties = new PropertyCollection();
        internal DataField(EntityItem field)
        {
            this.field = field;
        }

        internal EntityItem InternalFieldObj
        {
            get
            {
                return this.field;
            }
        }

        [LocalizedDescription("DataField.SchemaField", "Gets the schema Field object on which the field is based.")]
        public Field SchemaField
        {
            get
            {
                return this.field.GetSchemaField();
            }
        }

        [LocalizedDescription("DataField.Name", "Gets the name of the field in the DataFieldCollection.")]
        public String Name
        {
            get
            {
                return this.field.GetName();
            }
        }

        [LocalizedDescription("DataField.DataType", "Gets the type of field data.")]
        public Type DataType
        {
            get
            {
                return this.field.GetDataType();
            }
        }

        [LocalizedDescription("DataField.DataTable", "Gets the C1DataTable to which the field belongs.")]
        public C1DataTable DataTable
        {
            get
            {
                return this.field.GetOwner().GetExtendedTable();
            }
        }

        [LocalizedDescription("DataField.Ordinal", "Gets the position of the field in the DataFieldCollection.")]
        public int Ordinal
        {
            get
            {
                // Looked up by name on each call, so the position reflects the current column
                // list.
                return this.field.GetOwner().GetColumnList().IndexOfName(this.field.GetName());
            }
        }

        [LocalizedDescription("DataField.ExtendedProperties", "Gets a collection of custom user information associated with the field.")]
        public PropertyCollection ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
        }

        public DataColumn StorageDataColumn
        {
            get
            {
                // Only fields whose owner's table is a SimpleTable report a storage column; all
                // others get null.
                if (!(this.field.GetOwner().GetTable() is SimpleTable))
                {
                    return null;
                }
                // TargetAccessor walks through any RelatedField chain to the final field; only a
                // StoredColumnField there has a column, so any other kind of field gives null.
                StoredColumnField storedField = this.field.TargetAccessor() as StoredColumnField;
                if (storedField == null)
                {
                    return null;
                }
                // The column comes from the storage of the stored field's own owner, which for a
                // related field is the target rowset rather than this field's rowset.
                return storedField.GetOwner().GetStorage().Columns[storedField.ColumnIndex()];
            }
        }
    }
}
