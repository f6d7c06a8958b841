/*
 * Describes a table whose content comes from a composite table definition made of table views, not
 * from a single database table. Each instance owns one CompositeTableDef. The constructors that
 * take a schema create it; the parameterless one, used by deserialization, leaves it to the
 * CompositeTableDef setter. After loading, AfterDeserialize must run so the definition and then
 * the base fields are tied to the schema. A static helper shared by all instances converts between
 * the definition types and their names for custom XML type encoding.
 */
using System;
using System.Xml.Serialization;
using C1.Data;
using C1.Util.Xml.Serialization;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
  public class CompositeTable : Table, IMemberTypeEncoder {
    private bool allowMultipleConnections;
    CompositeTableDef tableDef;
    private static C1.Util.Xml.Serialization.MemberTypeEncoderHelper memberTypeEncoderHelper;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public string TypeToString( object o ) {
			return memberTypeEncoderHelper.TypeToString( o );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public Type StringToType( string str ) {
			return memberTypeEncoderHelper.StringToType( str );
		}
  
    public CompositeTable( Schema schema, C1DataRow userObjPrototype ) : base( schema, userObjPrototype ) {
      this.tableDef = new CompositeTableDef( this );
    }

    public CompositeTable( Schema schema ) : base( schema ) {
      this.tableDef = new CompositeTableDef( this );
    }

    public CompositeTable() {
	}

    /// <summary>
    /// The definition is fixed up before the base call, and it is the base call that assigns
    /// OwnerSchema. tableDef must already be set when this runs.
    /// </summary>
    protected internal override void AfterDeserialize( Schema schema ) {
      tableDef.AfterDeserialize( schema );
      base.AfterDeserialize( schema );
    }

		[LocalizedDescription("CompositeTable.CompositeTableDef", "Gets the composite table definition diagram.")]
		[LocalizedCategory("Schema")]
		[TypeSerializationAttribute(TypeSerialization.Custom)]
		[Browsable(false)]
		public CompositeTableDef CompositeTableDef
		{
			get { return tableDef; }
			set { tableDef = value; }
		}

      [Browsable(false)]
      public override bool EffectiveReadOnly
    {
      get
      {
        // The table is read-only when flagged so; otherwise it is writable as soon as any one
        // table view is writable. With view A read-only and view B writable the result is false;
        // with no views at all it is true.
        if (ReadOnly) return true;
        foreach (TableView tview in tableDef.TableViews)
        {
          if (!tview.EffectiveReadOnly) return false;
        }
        return true;
      }
    }

	[DefaultValue(false)]
	[XmlAttribute]
	[LocalizedDescription("CompositeTable.AllowMultipleConnections", "Gets or sets a value indicating whether constituent tables are allowed to use different connections.")]
    [LocalizedCategory("Data")]
	public bool AllowMultipleConnections {
	  get { return allowMultipleConnections; }
	  set { allowMultipleConnections = value; }
	}


    [XmlAttribute, DefaultValue(TableUpdateLocateModeEnum.PrimaryKeyAndChangedFields), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public override TableUpdateLocateModeEnum UpdateLocateMode
    {
      get { return base.UpdateLocateMode; }
      set { base.UpdateLocateMode = value; }
    }

    [XmlAttribute, DefaultValue(TableUpdateRefreshModeEnum.IfPossible), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public override TableUpdateRefreshModeEnum UpdateRefreshMode
    {
      get { return base.UpdateRefreshMode;  }
      set { base.UpdateRefreshMode = value; }
    }

    [XmlAttribute, DefaultValue(true), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public override bool IgnoreDeleteError
    {
      get { return base.IgnoreDeleteError; }
      set { base.IgnoreDeleteError = value; }
    }

    /// <summary>
    /// Each type is registered under both a short name and its namespace-qualified name. The static
    /// constructor runs before any instance exists, so TypeToString and StringToType always find
    /// the helper ready.
    /// </summary>
    static CompositeTable() {
      Object[,] types = {
              {typeof( DataSetDef ), "DataSetDef" },
              {typeof( DataSetDef ), "C1.Data.SchemaObjects.DataSetDef" },
              {typeof( CompositeTableDef ), "CompositeTableDef" },
              {typeof( CompositeTableDef ), "C1.Data.SchemaObjects.CompositeTableDef" }
						};

      memberTypeEncoderHelper = new C1.Util.Xml.Serialization.MemberTypeEncoderHelper( types );
    }
  }
}
