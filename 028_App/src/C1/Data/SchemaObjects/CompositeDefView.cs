namespace C1.Data.SchemaObjects
{
  using System.Linq;
  using System.ComponentModel;
  using System.Xml.Serialization;
  using C1.Util.Xml.Serialization;
  using C1.Util.Localization;
  using System.ComponentModel.Design.Serialization;
  using C1.Data;

  /// <summary>
  /// Represents a table view in a master-detail relationship used to define a composite table.
  /// </summary>
  /// <remarks>
  /// Constructors are identical to those of the parent class.
  /// <para>
  /// Properties that do not apply in this context are hidden or hidden from serialization.
  /// </para>
  /// </remarks>
  public class CompositeDefView : TableView
  {
    /// <overload>Initializes a new instance of the <see cref="CompositeDefView"/> class.</overload>
    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeDefView"/> class with the specified parent composite diagram, parent table, and C1 row prototype.
    /// </summary>
    /// <param name="diagram">Parent composite diagram.</param>
    /// <param name="table">Parent table.</param>
    /// <param name="userObjPrototype">An instance of your own row class used as a base class for the record class.</param>
    public CompositeDefView(Diagram diagram, Table table, C1DataRow userObjPrototype)
      : base(diagram, table, userObjPrototype)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeDefView"/> class with the specified parent composite diagram and parent table.
    /// </summary>
    /// <param name="diagram">Parent composite diagram.</param>
    /// <param name="table">Parent table.</param>
    public CompositeDefView(Diagram diagram, Table table)
      : base(diagram, table)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeDefView"/> class.
    /// </summary>
    public CompositeDefView()
      : base()
    {
    }

    /// <summary>
    /// Gets or sets the alias used for this table view in the SQL statement generated for fetching rows into the composite table. 
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [DefaultValue("")]
    [LocalizedDescription("CompositeDefView.Alias", "Gets or sets the alias used for this table view in the SQL statement generated for fetching rows into the composite table.")]
    [XmlAttribute]
    [LocalizedCategory("Misc")]
    public override string Alias
    {
      // Re-declared only to make the alias visible and browsable in the designer, where the base
      // class hides it.
      get
      {
        return base.Alias;
      }
      set
      {
        base.Alias = value;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DefaultValue(true)]
    [XmlAttribute]
    public override bool AllowDelete
    {
      // This override and the following ones just forward to the base class; they exist to hide
      // the properties from the designer and IntelliSense, since they do not apply to a view in a
      // composite definition.
      get
      {
        return base.AllowDelete;
      }
      set
      {
        base.AllowDelete = value;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override ConstraintCollection ConstraintsRecordLevel
    {
      get
      {
        return base.ConstraintsRecordLevel;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override ConstraintCollection ConstraintsFieldLevel
    {
      get
      {
        return base.ConstraintsFieldLevel;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DefaultValue("")]
    [XmlAttribute]
    public override string FillSort
    {
      // Fill sorting is hidden here, but the XmlAttribute keeps any stored value round-tripping
      // through serialization.
      get
      {
        return base.FillSort;
      }
      set
      {
        base.FillSort = value;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DefaultValue(false)]
    [XmlAttribute]
    public override bool FillIgnore
    {
      get
      {
        return base.FillIgnore;
      }
      set
      {
        base.FillIgnore = value;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DefaultValue(true)]
    [XmlAttribute]
    public override bool AutoEndAddNew
    {
      get
      {
        return base.AutoEndAddNew;
      }
      set
      {
        base.AutoEndAddNew = value;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DefaultValue(DataAccessModeEnum.Static)]
    [XmlAttribute]
    public override DataAccessModeEnum DataAccessMode
    {
      // Hidden from the designer while still serialized, so the default Static mode and virtual
      // settings are kept as stored.
      get
      {
        return base.DataAccessMode;
      }
      set
      {
        base.DataAccessMode = value;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DefaultValue(4)]
    [XmlAttribute]
    public override int VirtualSegmentCount
    {
      get
      {
        return base.VirtualSegmentCount;
      }
      set
      {
        base.VirtualSegmentCount = value;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DefaultValue(400)]
    [XmlAttribute]
    public override int VirtualSegmentSize
    {
      get
      {
        return base.VirtualSegmentSize;
      }
      set
      {
        base.VirtualSegmentSize = value;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DefaultValue(30)]
    [XmlAttribute]
    public override int VirtualAsyncThreshold
    {
      get
      {
        return base.VirtualAsyncThreshold;
      }
      set
      {
        base.VirtualAsyncThreshold = value;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(12)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlAttribute]
    public override int VirtualSyncThreshold
    {
      get
      {
        return base.VirtualSyncThreshold;
      }
      set
      {
        base.VirtualSyncThreshold = value;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlAttribute]
    public override bool VirtualConsolidateRows
    {
      get
      {
        return base.VirtualConsolidateRows;
      }
      set
      {
        base.VirtualConsolidateRows = value;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlAttribute]
    public override bool ExposedInBinding
    {
      get
      {
        return base.ExposedInBinding;
      }
      set
      {
        base.ExposedInBinding = value;
      }
    }
  }
}
