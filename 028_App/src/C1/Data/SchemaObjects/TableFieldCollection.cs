/*
 * Typed list of a table's fields, built on CollectionBase. Adding or inserting through it assigns
 * the owning table to the field. CollectionBase's completion hooks report inserts, removals and
 * clears to SchemaManager. Name lookups ignore case under the invariant culture. A static
 * type-name table lets XML serialization tell database fields from composite fields.
 */
using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Xml;
using C1.Util.Xml.Serialization;

namespace C1.Data.SchemaObjects
{
	public class TableFieldCollection : System.Collections.CollectionBase, IMemberTypeEncoder {
		private Table table;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public string TypeToString( object o ) {
			return memberTypeEncoderHelper.TypeToString( o );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public Type StringToType( string str ) {
			return memberTypeEncoderHelper.StringToType( str );
		}
  
		internal TableFieldCollection( Table table )
		{
			this.table = table;
		}

    public int IndexOf(string name)
    {
      // The comparison is case-insensitive and culture-invariant, so "ID" and "id" match. The
      // first match wins, and -1 means not found.
      for (int i = 0; i < this.Count; i++)
        if (String.Compare(this[i].Name, name, true, CultureInfo.InvariantCulture) == 0)
          return i;
      return -1;
    }

    public int IndexOf(TableField field)
    {
      return this.List.IndexOf(field);
    }

    public bool Contains(string name)
    {
      return IndexOf(name) >= 0;
    }

    public TableField this[int index] {
      get { return (TableField)this.List[index]; }
    }

    public TableField this[string name]
    {
      get
      {
        int i = this.IndexOf(name);
        if (i == -1)
          return null;
        return (TableField)this[i];
      }
    }

    /// <summary>
    /// SetTable runs before the add, so the field already knows its table when the insert
    /// notification fires.
    /// </summary>
    public void Add( TableField obj ) {
      obj.SetTable( this.table );
      this.List.Add( obj );
    }

    public void CopyTo( TableField[] array, int index ) {
      this.List.CopyTo( array, index );
    }

    public void Insert( int index, TableField field ) {
      field.SetTable( this.table );
      this.List.Insert( index, field );
    }

    public void Remove( TableField obj ) {
      this.List.Remove( obj );
    }

    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public Table Table {
      get { return this.table; }
		}

		protected override void OnInsertComplete(int index, object value)
		{
			TableField tableField = (TableField)value;
			SchemaManager.NotifyEntityFieldInserted(tableField);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			TableField tableField = (TableField)value;
			SchemaManager.NotifyEntityFieldRemoved(tableField);
		}

		protected override void OnClearComplete()
		{
			SchemaManager.NotifyEntityFieldsCleared(table);
		}

    /// <summary>
    /// Assigning through the List indexer does not trigger the insert or remove hooks, so only a
    /// dirty notice is sent. A collection without a table sends nothing.
    /// </summary>
    internal void Swap( int index1, int index2 ) {
      object tmp = this.List[index1];
      this.List[index1] = this.List[index2];
      this.List[index2] = tmp;
      if ( this.table != null )
        SchemaManager.NotifyDirty(this.table.Schema);
    }

    private static C1.Util.Xml.Serialization.MemberTypeEncoderHelper memberTypeEncoderHelper;

    static TableFieldCollection() {
      // Each field type appears under a short name and under its full type name.
      Object[,] types = {
              {typeof( DbTableField ), "dbtable" },
              {typeof( DbTableField ), "C1.Data.SchemaObjects.DbTableField" },
              {typeof( CompositeTableField ), "complex" },
              {typeof( CompositeTableField ), "C1.Data.SchemaObjects.CompositeTableField" }
						};

      memberTypeEncoderHelper = new C1.Util.Xml.Serialization.MemberTypeEncoderHelper( types );
    }  
  
  }
}
