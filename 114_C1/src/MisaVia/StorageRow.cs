/*
 * A DataRow for the storage table that also exposes the bound list item and the row's position.
 * The item is read from and written to the typed table's persistence column, or to the column
 * named CollectionItem when no typed table is present.
 */
using System;
using System.Data;

namespace C1.MisaVia
{
    internal class StorageRow : DataRow
    {
        internal StorageRow(DataRowBuilder builder)
            : base(builder)
        {
        }

        public StorageTable TypedTable
        {
            get
            {
                return (StorageTable)this.Table;
            }
        }
        
        public BasePersistableObject BoundObject
        {
            get
            {
                // A DBNull cell is reported as null rather than cast.
                object x = TypedTable != null ? this[TypedTable.PersistenceObjectColumnIndex] : this["CollectionItem"];
                if (x != System.DBNull.Value)
                {
                    return (BasePersistableObject)x;
                }

                return null;
            }

            set
            {
                if(TypedTable != null)
                    this[TypedTable.PersistenceObjectColumnIndex] = value;
                else
                    this["CollectionItem"] = value;
            }
        }

        public int RowIndex
        {
            get
            {
                if (this.Table == null)
                {
                    return -1;
                }

                // Returns -1 when the row has no table or is not in its table's Rows, for example
                // a row created but never inserted.
                return this.Table.Rows.IndexOf(this);
            }
        } 
    }
}
