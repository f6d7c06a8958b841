namespace C1.Data.SchemaObjects
{
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Windows.Forms.Design;
  using System.Xml.Serialization;
  using C1.Util.Localization;
  using C1.Data.Designer;
  using C1.Util.Xml.Serialization;
  using System.ComponentModel.Design.Serialization;
  using C1.Data;

  /// <summary>
  /// Represents a designer schema editor table view. A table view is a virtual table based on a physical Designer schema table, joined to other table views with ViewRelation objects.
  /// <para>
  /// A TableView has a field collection that determines the content and the sort order of the columns in the result set defined by the table view. To be included in the table view, a database column must be part of the schema table's field collection. In the table view, the columns are listed in the order in which they appear in the field collection of the table view, regardless of their original ordinal position in the database table.
  /// </para> 
  /// <para>
  /// The table view can be filled with data with <see cref="C1.Data.C1DataSet.Fill"/> or with <see cref="C1.Data.C1DataSet.GetData"/>. The primary or unique keys must be specified for the filled rows to be updatable. The actual data collection of the table view is the <see cref="C1.Data.C1DataSet.Records"/> property.
  /// </para>
  /// </summary>
  public class TableView : BaseTable
  {
    // xml serializable collections
    private TableViewFieldCollection _fieldCol;

    // private members
    private Diagram _diag;
    private Table _sTable;
    private string _stableName = "";
    private string _name = "";
    private string _alias = "";
    private bool _sFillIgnore;
    private string _fillSort = "";
    private bool _autoEndAddNew = true;
    private ViewRelationCollection _parents = null;
    private ViewRelationCollection _children = null;
    private DataAccessModeEnum _dataAccessMode = DataAccessModeEnum.Static;
    private int _virtualSegmentSize = 400;
    private int _virtualSegmentCount = 4;
    private int _virtualAsyncThreshold = 30;
    private int _virtualSyncThreshold = 12;
    private bool _virtualConsolidateRows = true;
    private bool _exposedInBinding = true;

    // designer specific
    private DesignTimeInfo _designInfo;

    // internal members
    private System.Type _iRowType = null;
    private int _iMaxSegmentSize = 0;
    private int _iFetchIndex = -1;

    /// <overload>Initializes a new instance of the <see cref="TableView"/> class.</overload>
    /// <summary>
    /// Initializes a new instance of the <see cref="TableView"/> class with the specified parent C1Diag diagram and parent table.
    /// </summary>
    /// <param name="diagram">Parent designer diagram.</param>
    /// <param name="table">Parent designer table.</param>
    /// <param name="userObjPrototype">An instance of your own row class used as a base class for the record class.</param>
    public TableView(Diagram diagram, Table table, C1DataRow userObjPrototype)
      : base((diagram.Schema), userObjPrototype)
    {
      _diag = diagram;
      _sTable = table;
      Init();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TableView"/> class with the specified parent C1Diag diagram and parent table.
    /// </summary>
    /// <param name="diagram">Parent designer diagram.</param>
    /// <param name="table">Parent designer table.</param>
    public TableView(Diagram diagram, Table table)
      : base(diagram.Schema)
    {
      _diag = diagram;
      _sTable = table;
      Init();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TableView"/> class without any information specified.
    /// </summary>
    public TableView()
    {
      // for deserialization
      Init();
    }

    /// <summary>
    /// Gets a string containing the name of the table view. 
    /// </summary>
    /// <returns>A string containing the name of the table view.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string ToString()
    {
      return _name;
    }

    /// <summary>
    /// Invoked after an instance of the class is deserialized from an XML document.
    /// </summary>
    /// <param name="diagram">Parent diagram.</param>
    protected internal virtual void AfterDeserialize(Diagram diagram)
    {
      // A fetch index already read from XML is kept; only an unset index (-1) falls back to the
      // view's position in the diagram's TableViews list.
      if (_iFetchIndex == -1)
        _iFetchIndex = diagram.TableViews.IndexOf(this);
      _diag = diagram;

      // Relation collections are recreated empty here because relations are not serialized with
      // the view; RebuildRelations refills them once all view relations are resolved.
      _parents = new ViewRelationCollection(_diag);
      _children = new ViewRelationCollection(_diag);

      // resolve the Table
      if (_diag.Schema != null && _diag.Schema.Tables.IndexOf(_stableName) != -1)
        _sTable = _diag.Schema.Tables[_stableName];
      // resolve the fields and sorted indexes
      foreach (TableViewField tvf in _fieldCol)
      {
        tvf.AfterDeserialize(this);
      }
    }

    /// <summary>
    /// Recomputes Parents and Children from the diagram's ViewRelations: a relation whose Parent is
    /// this view goes into Children, one whose Child is this view goes into Parents. A relation
    /// from a view to itself lands in both.
    /// </summary>
    internal void RebuildRelations()
    {
      // The collections are null for a view built with the parameterless constructor before
      // AfterDeserialize runs, so they are created on demand.
      if (_parents == null)
        _parents = new ViewRelationCollection(_diag);
      if (_children == null)
        _children = new ViewRelationCollection(_diag);
      _parents.Clear();
      _children.Clear();
      foreach (ViewRelation vr in _diag.ViewRelations)
      {
        if (vr.Parent == this)
          _children.Add(vr);
        if (vr.Child == this)
          _parents.Add(vr);
      }
    }

    /// <summary>
    /// Adds a list of the underlying fields of the table (possibly enhanced design-time with additional column properties, depending on the implementation of the ColumnInfo class) to the fields collection of the table view.
    /// </summary>
    public void RetrieveFields()
    {
      // Existing fields are dropped first, so this call replaces the field list rather than
      // appending to it.
      this._fieldCol.Clear();
      if (_sTable == null)
        return;
      int i;
      TableField tf;
      TableViewField tvf;
      // Each TableViewField is constructed with this view as owner; nothing adds it to _fieldCol
      // explicitly here.
      for (i = 0; i < _sTable.Fields.Count; i++)
      {
        tf = _sTable.Fields[i];
        tvf = new TableViewField(this);
        tvf.Name = tf.Name;
        tvf.DataType = tf.DataType;
        tvf.TableField = tf;
      }

      if (_diag == null)
        return;
      Schema sch = null;
      // A composite table definition diagram takes its schema from the composite table rather than
      // from the diagram itself, and yields no schema when the composite table is null.
      if (_diag is CompositeTableDef)
      {
        CompositeTable ct = ((CompositeTableDef)_diag).CompositeTable;
        if (ct != null)
          sch = ct.Schema;
      }
      else
      {
        sch = _diag.Schema;
      }
      if (sch != null && sch.Designer != null)
        sch.Designer.OnTableViewFieldsRetrieved(this);
      SchemaManager.NotifyDirty(this.Schema);
    }

    private void Init()
    {
      // Design info and the field collection are created for every constructor, including the
      // deserialization one, so Fields and DesignInfo are never null.
      _designInfo = new DesignTimeInfo();
      _designInfo.Owner = this;
      _fieldCol = new TableViewFieldCollection(this);
      // Registration with the diagram and creation of relation collections only happen when a
      // diagram is known; the parameterless constructor leaves them to AfterDeserialize.
      if (_diag != null)
      {
        _diag.TableViews.Add(this);
        _parents = new ViewRelationCollection(_diag);
        _children = new ViewRelationCollection(_diag);
      }
    }

    internal void SetDiagram(Diagram diagram)
    {
      _diag = diagram;
    }

    /// <summary>
    /// Rebinds each view field to the field of the same database name in the new table; fields with
    /// no match get a null TableField, and fields whose TableField is already null or of another
    /// kind are left unchanged.
    /// </summary>
    internal void SetTable(Table table)
    {
      // make sure view field values match up with the actual schema table
      _sTable = table;
      for (int i = 0; i < Fields.Count; i++)
      {
        TableViewField tvf = Fields[i];
        TableField tf = tvf.TableField;
        if (tf != null && tf is DbTableField)
        {
          string fieldName = ((DbTableField)tf).DbFieldName;
          int j = table.Fields.IndexOf(fieldName);
          if (j > -1)
            tvf.TableField = table.Fields[j];
          else
            tvf.TableField = null;
        }
        else if (tf != null && tf is CompositeTableField)
        {
          // A composite field is matched through the database field name of the view field it
          // wraps; the cast assumes that wrapped field is a DbTableField.
          CompositeTableField cfield = (CompositeTableField)tf;
          if (cfield.TableViewField != null && cfield.TableViewField.TableField != null)
          {
            DbTableField dbtf = (DbTableField)cfield.TableViewField.TableField;
            string fieldName = dbtf.DbFieldName;
            int j = table.Fields.IndexOf(fieldName);
            if (j > -1)
              tvf.TableField = table.Fields[j];
            else
              tvf.TableField = null;
          }
          else
            tvf.TableField = null;
        }
      }
      SchemaManager.NotifyDirty(this.Schema);
    }

    /// <summary>
    /// Gets the C1 schema this view belongs to.
    /// </summary>
    internal Schema Schema
    {
      get
      {
        if (_diag == null)
          return null;
        return _diag.Schema;
      }
    }

    /// <summary>
    /// Gets the diagram this table view belongs to.
    /// </summary>
    [LocalizedCategory("Schema")]
    [Browsable(false)]
    [LocalizedDescription("TableView.Diagram", "Gets the diagram this table view belongs to.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Diagram Diagram
    {
      get
      {
        return _diag;
      }
    }

    /// <summary>
    /// Gets or sets the Designer table this table view is based on.
    /// </summary>
    [LocalizedCategory("Schema")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [LocalizedDescription("TableView.Table", "Gets the table this table view is based on.")]
    [Editor(typeof(EntityEditor), typeof(UITypeEditor))]
    public Table Table
    {
      get
      {
        return _sTable;
      }
      set
      {
        _sTable = value;
        // Updates references to this view's table elsewhere in the schema before changes are
        // processed.
        SchemaManager.NotifyDiagramEntityDefChanged(this, null);
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Gets or sets the name of the table view.
    /// </summary>
    [XmlAttribute]
    [LocalizedDescription("TableView.Name", "Gets or sets the name of the table view.")]
    [LocalizedCategory("Schema")]
    public override string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        SchemaManager.NotifyDiagramEntityNameChanged(this);
      }
    }

    /// <summary>
    /// Gets or sets the alias used for this table view in the SQL statement generated when filling the table view.
    /// </summary>
    [XmlAttribute]
    [DefaultValue("")]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual string Alias
    {
      get
      {
        return _alias;
      }
      set
      {
        _alias = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Gets or sets the sort field or fields, and sort order for filling the table view with data.
    /// </summary>
    /// <remarks>
    /// Multiple sort columns can be specified, separated by commas, and the sort order may be specified for each sort column, for example: "Field1,Field2 DESC".
    /// </remarks>
    [XmlAttribute]
    [LocalizedCategory("Fill")]
    [DefaultValue("")]
    [LocalizedDescription("TableView.FillSort", "Gets or sets the sort field or fields, and sort order for filling the table view with data.")]
    public virtual string FillSort
    {
      get { return _fillSort; }
      set
      {
        // Null is stored as an empty string and surrounding spaces are trimmed, so " Field1 DESC "
        // is kept as "Field1 DESC".
        if (value == null)
          value = "";
        _fillSort = value.Trim();
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this table view is skipped when the data set is filled with data.
    /// </summary>
    [XmlAttribute]
    [DefaultValue(false)]
    [LocalizedCategory("Fill")]
    [LocalizedDescription("TableView.FillIgnore", "Gets or sets a value indicating whether this table view is skipped when the data set is filled with data.")]
    public virtual bool FillIgnore
    {
      get { return _sFillIgnore; }
      set
      {
        this._sFillIgnore = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether EndEdit must be called automatically for newly added rows once their primary key is defined.
    /// </summary>
    [LocalizedDescription("TableView.AutoEndAddNew", "Gets or sets a value indicating whether EndEdit must be called automatically for newly added rows once their primary key is defined.")]
    [LocalizedCategory("AddNew")]
    [DefaultValue(true)]
    [XmlAttribute]
    public virtual bool AutoEndAddNew
    {
      get { return _autoEndAddNew; }
      set
      {
        _autoEndAddNew = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Returns a collection of C1.Data.DataRelations View relations in which this table is a child. For database-driven schemas, this collection is empty.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ViewRelationCollection Parents
    {
      get { return _parents; }
    }

    /// <summary>
    /// Returns a collection of C1.Data.DataRelations View relations in which this table is a parent. For database-driven schemas, this collection is empty.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ViewRelationCollection Children
    {
      get { return _children; }
    }

    /// <summary>
    /// Gets the field collection of the table view. 
    /// </summary>
    /// <remarks>
    /// To be included in the table view, database columns must be part of the collection of the underlying schema table. In the table view, the columns are listed in the order in which they appear in this collection of the table view, regardless of their ordinal position in the database table.
    /// </remarks>
    [System.ComponentModel.Description("TableView fields")]
    [Browsable(false)]
    [LocalizedDescription("TableView.Fields", "Gets the field collection of the table view.")]
    [CollectionElementType(typeof(TableViewField))]
    [LocalizedCategory("Data")]
    public TableViewFieldCollection Fields
    {
      get { return this._fieldCol; }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public DesignTimeInfo DesignInfo
    {
      get { return _designInfo; }
      set
      {
        // Only position and size are copied; the existing DesignTimeInfo instance and its Owner
        // stay in place, and a null value throws.
        _designInfo.Left = value.Left;
        _designInfo.Top = value.Top;
        _designInfo.Width = value.Width;
        _designInfo.Height = value.Height;
      }
    }

    /// <summary>
    /// For serialization of the table name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlAttribute]
    [Browsable(false)]
    public string TableName
    {
      // The getter returns the resolved table's name, while the setter only stores a pending name
      // that AfterDeserialize resolves; reading right after setting can therefore return a
      // different value.
      get
      {
        if (_sTable != null)
          return _sTable.Name;
        return "";
      }
      set
      {
        _stableName = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Gets or sets a value specifying how data is fetched from the database to the table view.
    /// </summary>
    /// <remarks>
    /// This property specifies the data access mode. It must be set prior to using <see cref="C1.Data.C1DataSet.Fill"/> (or <see cref="C1.Data.C1DataSet.FillSchema"/>, which is included in Fill) for the primary table of the data set ( 
    /// <see cref="C1.Data.C1DataSet.Table"/> property).
    /// </remarks>
    [LocalizedDescription("TableView.DataAccessMode", "Gets or sets a value specifying how data is fetched from the database to the table view.")]
    [DefaultValue(DataAccessModeEnum.Static)]
    [XmlAttribute]
    [LocalizedCategory("Data")]
    public virtual DataAccessModeEnum DataAccessMode
    {
      get { return _dataAccessMode; }
      set
      {
        _dataAccessMode = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Gets or sets the maximum number of segments in the cache in virtual mode.
    /// </summary>
    [DefaultValue(4)]
    [XmlAttribute]
    [LocalizedDescription("TableView.VirtualSegmentCount", "Gets or sets the maximum number of segments in the cache in virtual mode.")]
    [LocalizedCategory("Data")]
    public virtual int VirtualSegmentCount
    {
      get { return _virtualSegmentCount; }
      set
      {
        if (value < 0)
          value = 0;
        _virtualSegmentCount = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Unlimited and automatic virtual modes report 0 segments regardless of VirtualSegmentCount.
    /// </summary>
    internal int EffectiveVirtualSegmentCount
    {
      get
      {
        if (_dataAccessMode == DataAccessModeEnum.VirtualUnlimited || _dataAccessMode == DataAccessModeEnum.VirtualAutomatic)
          return 0;
        return _virtualSegmentCount;
      }
    }

    /// <summary>
    /// Gets or sets the size (number of rows) of a segment of rows fetched from the database in virtual mode.
    /// </summary>
    /// <remarks>
    /// Odd values are rounded up to the next even number; negative values are treated as zero.
    /// </remarks>
    [XmlAttribute]
    [LocalizedCategory("Data")]
    [DefaultValue(400)]
    [LocalizedDescription("TableView.VirtualSegmentSize", "Gets or sets the size (number of rows) of a segment of rows fetched from the database in virtual mode.")]
    public virtual int VirtualSegmentSize
    {
      get { return _virtualSegmentSize; }
      set
      {
        // Negative sizes become 0 and odd sizes are rounded up to even, so 401 is stored as 402
        // and -5 as 0.
        if (value < 0)
          value = 0;
        if ((value % 2) != 0)
          value = value + 1;
        _virtualSegmentSize = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Static mode reports 0. Otherwise the larger of the configured size and the internally set
    /// maximum wins: with 400 configured and 600 set internally, 600 is returned.
    /// </summary>
    internal int EffectiveVirtualSegmentSize
    {
      get
      {
        if (_dataAccessMode == DataAccessModeEnum.Static)
          return 0;
        if (_iMaxSegmentSize > _virtualSegmentSize)
          return _iMaxSegmentSize;
        return _virtualSegmentSize;
      }
      set
      {
        _iMaxSegmentSize = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Gets or sets a percent value from 0 to 100 determining, in virtual mode, the distance to the end of a segment that is considered a "preemptive fetch zone".
    /// </summary>
    /// <remarks>
    /// By default, the preemptive fetch zone spans 30% of the segment size. A nonzero value lower than <see cref="VirtualSyncThreshold"/> also lowers that threshold to the same value.
    /// </remarks>
    [DefaultValue(30)]
    [LocalizedCategory("Data")]
    [LocalizedDescription("TableView.VirtualAsyncThreshold", "Gets or sets a percent value from 0 to 100 determining (in virtual mode) the distance to the end of a segment that is considered a \"preemptive fetch zone\".")]
    [XmlAttribute]
    public virtual int VirtualAsyncThreshold
    {
      get { return _virtualAsyncThreshold; }
      set
      {
        // Clamped to 0..100. Lowering this below the sync threshold drags the sync threshold down
        // with it, so setting 10 while sync is 12 leaves both at 10; 0 leaves the sync threshold
        // alone.
        if (value < 0)
          value = 0;
        if (value > 100)
          value = 100;
        _virtualAsyncThreshold = value;
        if (value != 0 && value < _virtualSyncThreshold)
          _virtualSyncThreshold = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Gets or sets a percent value from 0 to 100 determining, in virtual mode, the distance to the end of a segment that is considered a "mandatory fetch zone".
    /// </summary>
    /// <remarks>
    /// By default, the mandatory fetch zone spans 12% of the segment size.
    /// </remarks>
    [XmlAttribute]
    [LocalizedCategory("Data")]
    [DefaultValue(12)]
    [LocalizedDescription("TableView.VirtualSyncThreshold", "Gets or sets a percent value from 0 to 100 determining (in virtual mode) the distance to the end of a segment that is considered a \"mandatory fetch zone\".")]
    public virtual int VirtualSyncThreshold
    {
      get { return _virtualSyncThreshold; }
      set
      {
        // Clamped to 0..100 without adjusting the async threshold, so setting this after the async
        // threshold can leave it higher than that threshold.
        if (value < 0)
          value = 0;
        if (value > 100)
          value = 100;
        _virtualSyncThreshold = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating (in VirtualAutomatic mode) whether the table view rebuilds its rowset after all rows are fetched. 
    /// </summary>
    [XmlAttribute]
    [DefaultValue(true)]
    [LocalizedCategory("Data")]
    [LocalizedDescription("TableView.VirtualConsolidateRows", "Gets or sets a value indicating (in VirtualAutomatic mode) whether the table view rebuilds its rowset after all rows are fetched.")]
    public virtual bool VirtualConsolidateRows
    {
      get { return _virtualConsolidateRows; }
      set
      {
        _virtualConsolidateRows = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }
    private bool _bMaxMemResident = false;
    /// <summary>
    /// Gets or sets a value indicating whether this table view data must be kept in its entirety in memory at all times, to optimize performance (can only be used in read-only mode). 
    /// </summary>
    [XmlAttribute]
    [LocalizedCategory("Data")]
    [DefaultValue(false)]
    [LocalizedDescription("TableView.MemoryResident", "Gets or sets a value indicating whether this table view data must be kept in its entirety in memory at all times, to optimize performance (can only be used in read-only mode).")]
    public bool MemoryResident
    {
      get { return _bMaxMemResident; }
      set
      {
        _bMaxMemResident = value;
        SchemaManager.NotifyDirty(this.Schema);
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    public override bool EffectiveReadOnly
    {
      // Read-only if either the underlying table or the base settings say so; the add-new and
      // delete properties below likewise require both to allow it.
      get
      {
        if (_sTable != null && _sTable.EffectiveReadOnly)
          return true;
        return base.EffectiveReadOnly;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    public override bool EffectiveUserReadOnly
    {
      get
      {
        if (_sTable != null && _sTable.EffectiveUserReadOnly)
          return true;
        return base.EffectiveUserReadOnly;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    public override bool EffectiveAllowAddNew
    {
      get
      {
        if (_sTable != null && !_sTable.EffectiveAllowAddNew)
          return false;
        return base.EffectiveAllowAddNew;
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    public override bool EffectiveAllowDelete
    {
      get
      {
        if (_sTable != null && !_sTable.EffectiveAllowDelete)
          return false;
        return base.EffectiveAllowDelete;
      }
    }

    /// <summary>
    /// Built from view fields flagged as primary keys, in field order, joined by ", ", for example
    /// "OrderID, LineNo"; empty when no field is a key.
    /// </summary>
    public override string PrimaryKey
    {
      get
      {
        string key = "";
        foreach (TableViewField @field in _fieldCol)
        {
          if (@field.PrimaryKey)
          {
            if (key.Length != 0)
              key += ", ";
            key += @field.Name;
          }
        }
        return key;
      }
    }

    protected internal override bool EffectiveAutoEndAddNew
    {
      get
      {
        return AutoEndAddNew;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether table view is used for data binding (shown in the DataMember property of bound controls).
    /// </summary>
    [LocalizedCategory("Misc")]
    [DefaultValue(true)]
    [XmlAttribute]
    [LocalizedDescription("TableView.ExposedInBinding", "Gets or sets a value indicating whether table view is used for data binding (shown in the DataMember property of bound controls).")]
    public virtual bool ExposedInBinding
    {
      get { return _exposedInBinding; }
      set
      {
        _exposedInBinding = value;
        // Unlike the other setters this passes OwnerSchema, the base class schema, rather than the
        // Schema property of this class.
        SchemaManager.NotifyDirty(this.OwnerSchema);
      }
    }

    ///<summary>
    /// For internal use only.
    /// </summary>
    public override System.Type RowType
    {
      get
      {
        // An explicitly set row type wins; otherwise the table's row type is used, and the base
        // type only when there is no table.
        if (_iRowType != null)
          return _iRowType;
        if (this.Table != null)
          return this.Table.RowType;
        return base.RowType;
      }
      set
      {
        base.RowType = value;
        _iRowType = value;
      }
    }

    /// <summary>
    /// Sets the fetch index directly, without the swap done by FetchIndex; used by that swap and by
    /// deserialization.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public int InternalFetchIndex
    {
      get { return _iFetchIndex; }
      set { _iFetchIndex = value; }
    }

    /// <summary>
    /// Gets or sets fetch order of the table view.
    /// </summary>
    [LocalizedDescription("TableView.FetchIndex", "Gets or sets the fetch order of the table view.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int FetchIndex
    {
      get { return _iFetchIndex; }
      set
      {
        // Out-of-range positions are ignored silently rather than throwing.
        if (value < 0) return;
        if (value > (Diagram.TableViews.Count - 1)) return;

        // Collects the views ordered by fetch index 0, 1, 2 and so on, up to the highest index in
        // use; views left out (unset, duplicate or skipped indexes) follow in diagram order.
        System.Collections.ArrayList al = new System.Collections.ArrayList();
        int i = -1;
        int j;
        int maxIndex = -1;
        for (j = 0; j < Diagram.TableViews.Count; j++)
        {
          if (Diagram.TableViews[j].InternalFetchIndex > maxIndex)
            maxIndex = Diagram.TableViews[j].InternalFetchIndex;
        }
        while (al.Count < Diagram.TableViews.Count && i < maxIndex)
        {
          i++;
          for (j = 0; j < Diagram.TableViews.Count; j++)
          {
            if (Diagram.TableViews[j].InternalFetchIndex == i)
            {
              al.Add(Diagram.TableViews[j]);
              break;
            }
          }
        }
        for (j = 0; j < Diagram.TableViews.Count; j++)
        {
          if (!al.Contains(Diagram.TableViews[j]))
            al.Add(Diagram.TableViews[j]);
        }
        // Swaps positions with the view currently at the requested index: if this view is at 3 and
        // 1 is requested, the view at 1 moves to 3.
        TableView tablev2 = al[value] as TableView;
        tablev2.InternalFetchIndex = _iFetchIndex;
        _iFetchIndex = value;
      }
    }
  }
}
