/*
 * Maps one field of the tile control's bound data items onto one Tile property. For each data
 * item, GetFormatArgs reads the field through a PropertyDescriptor found by name, optionally
 * replaces it through MappingLookup, turns DBNull into null and returns a reused
 * FormatValueEventArgs. ApplyToTile then converts the value to the type the chosen TileProperty
 * needs and sets it through the tile's internal setters. Changes to DataField, TileProperty or the
 * lookup call InvalidateTiles, which asks the owning control to refresh its mapped tiles. The
 * owner is set by AttachToControl when a MappingCollection accepts the mapping.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using C1.Win.C1Tile.Design;
using C1.Win.C1Tile.Localization;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Win.C1Tile
{
  /// <summary>
  /// Specifies how values from the <see cref="C1TileControl"/> DataSource map to <see cref="Tile"/> properties.
  /// </summary>
  /// <example>
  /// <code>
  /// public void OnLoadMap(DataTable table)
  /// {
  ///   var mapping = new C1.Win.C1Tile.PropertyMapping();
  ///   mapping.DataField = "Column1";
  ///   mapping.TileProperty = C1.Win.C1Tile.TileProperty.Text;
  ///   c1TileControl1.PropertyMappings.Add(mapping);
  /// }
  /// </code>
  /// </example>
  /// <seealso cref="C1TileControl">C1TileControl, the control class</seealso>
  public class PropertyMapping : ICloneable
  {
    #region Fields

    /// <summary>
    /// Null until AttachToControl; while null, DataSource returns null, InvalidateTiles does
    /// nothing and no field descriptor is resolved.
    /// </summary>
    private C1TileControl tileControl;
    private string dataField = string.Empty;
    /// <summary>
    /// Null when the mapping is unattached, DataField is empty or no item property has that name;
    /// GetValue then passes the data item itself through.
    /// </summary>
    private PropertyDescriptor fieldDescriptor;
    private TileProperty tileProperty;
    private MappingLookup lookup;
    /// <summary>
    /// One args object is reused for every item, so each GetFormatArgs call overwrites the Item and
    /// Value of the previous result.
    /// </summary>
    private FormatValueEventArgs formatArgs;
    private string comment = string.Empty;

    #endregion

    #region Ctor

    /// <summary>
    /// Initializes a new instance which specifies how values from the <see cref="C1TileControl.DataSource"/> map to an <see cref="Tile"/> properties.
    /// </summary>
    public PropertyMapping()
    {
      this.lookup = new MappingLookup(this);
      this.formatArgs = new FormatValueEventArgs(this);
    }

    #endregion

    #region Public properties


    /// <summary>
    /// Gets the owner of PropertyMapping.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public C1TileControl TileControl
    {
      get { return this.tileControl; }
    }

    #region Data

    /// <summary>
    /// Gets or sets the user-defined comment.
    /// </summary>
    [C1Category("Data")]
    [C1Description("PropertyMapping.Comment", "Comment for the PropertyMapping object.")]
    [DefaultValue("")]
    public string Comment
    {
      get { return this.comment; }
      // Null is stored as an empty string.
      set { this.comment = value ?? string.Empty; }
    }

    /// <summary>
    /// Gets the data source of the tile control.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeProvider(typeof(IListSource))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object DataSource
    {
      // Always reads the owner's current BoundDataSource; nothing is cached here.
      get { return this.tileControl == null ? null : this.tileControl.BoundDataSource; }
    }

    /// <summary>
    /// Gets or sets the field of the data source which is mapped to the tile's property.
    /// </summary>
    [C1Category("Data")]
    [C1Description("PropertyMapping.DataField", "The field of the data source which is mapped to the tile property.")]
    [DefaultValue("")]
    [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
    [MergableProperty(false)]
    public string DataField
    {
      get
      {
        return this.dataField;
      }
      set
      {
        // Null is normalized to an empty string, so assigning null and then an empty string causes
        // no second refresh.
        if (value == null)
        {
          value = string.Empty;
        }
        if (this.dataField != value)
        {
          this.dataField = value;
          // The descriptor is resolved again before the refresh, so tiles read the new field.
          this.UpdateFieldDescriptor();
          this.InvalidateTiles();
        }
      }
    }

    /// <summary>
    /// Gets reference to <see cref="MappingLookup"/>  class.
    /// </summary>
    [C1Category("Data")]
    [C1Description("PropertyMapping.Lookup", "Encapsulates the lookup properties.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [TypeConverter(typeof(GenericExpandableConverter))]
    public MappingLookup Lookup
    {
      get { return this.lookup; }
    }

    /// <exclude/>
    protected bool ShouldSerializeLookup()
    {
      // The designer writes Lookup content only when TileHelpers.HasSerializableProperties returns
      // true for it.
      return TileHelpers.HasSerializableProperties(this.lookup);
    }
    #endregion

    #region Mapping

    /// <summary>
    /// Gets or sets which Tile Property on tile map to the data source.
    /// </summary>
    [C1Category("Mapping")]
    [C1Description("PropertyMapping.TileProperty", "Specifies the property of the Tile object that is a destination for mapping.")]
    [DefaultValue(TileProperty.None)]
    public TileProperty TileProperty
    {
      get
      {
        return this.tileProperty;
      }
      set
      {
        // Assigning the current value does nothing; a real change refreshes the owner's mapped
        // tiles.
        if (this.tileProperty != value)
        {
          this.tileProperty = value;
          this.InvalidateTiles();
        }
      }
    }

    #endregion

    #endregion

    #region Internal & Private methods

    #region Mapping support

    /// <summary>
    /// tileControl must be set first, because RebindList reads the BindingContext through it and
    /// UpdateFieldDescriptor reads its DataItemProperties. Passing false avoids a tile refresh
    /// during the attach.
    /// </summary>
    internal void AttachToControl(C1TileControl owner)
    {
      this.tileControl = owner;
      this.lookup.RebindList(false);
      this.UpdateFieldDescriptor();
    }

    // value getter helpers
    private object GetValue(object value)
    {
      // Example: with DataField CategoryId, the item yields 3; if the lookup is bound and maps 3
      // to Tools, the value becomes Tools. DBNull from either step ends as null.
      if (this.fieldDescriptor != null)
      {
        value = this.fieldDescriptor.GetValue(value);
      }
      // Null skips the lookup, because FindItemByValue calls Equals on the value.
      if (this.lookup.IsBound && value != null)
      {
        value = this.lookup.FindItemByValue(value);
      }
      if (value is DBNull)
      {
        value = null;
      }
      return value;
    }

    /// <summary>
    /// Returns the shared args instance, so callers must use it before the next item is processed.
    /// </summary>
    internal FormatValueEventArgs GetFormatArgs(object item)
    {
      this.formatArgs.Item = item;
      this.formatArgs.Value = this.GetValue(item);
      return this.formatArgs;
    }

    #endregion

    /// <summary>
    /// PropertyDescriptorCollection.Find is called with ignoreCase false, so DataField must match
    /// the property name's case exactly.
    /// </summary>
    private void UpdateFieldDescriptor()
    {
      this.fieldDescriptor = null;
      if (this.tileControl != null && this.dataField.Length > 0)
      {
        var properties = this.tileControl.DataItemProperties;
        if (properties != null)
        {
          this.fieldDescriptor = properties.Find(this.dataField, false);
        }
      }
    }

    /// <summary>
    /// Rebinds the lookup and re-reads the field descriptor without refreshing tiles.
    /// </summary>
    internal void RefreshLookup()
    {
      this.lookup.RebindList(false);
      this.UpdateFieldDescriptor();
    }

    internal void InvalidateTiles()
    {
      // Does nothing while the mapping is unattached.
      if (this.tileControl != null)
      {
        this.tileControl.RefreshMappedTiles();
      }
    }

    /// <summary>
    /// TileProperty values without a case, such as None, leave the tile unchanged. The Get helpers
    /// below swallow conversion errors and fall back to defaults instead.
    /// </summary>
    internal void ApplyToTile(Tile tile, object value)
    {
      switch (this.tileProperty)
      {
        case TileProperty.Group:
          // Adds the tile to the group returned by GetGroup, which may be a newly created group.
          this.GetGroup(value).Tiles.AddTile(tile);
          return;
        case TileProperty.Template:
          tile.SetTemplateInternal(this.GetTemplate(value));
          return;
        case TileProperty.Tag:
          // Tag receives the value as is, with no conversion.
          tile.Tag = value;
          return;
        case TileProperty.LeftCell:
          tile.SetLeftCellInternal(this.GetInt(value));
          return;
        case TileProperty.TopCell:
          tile.SetTopCellInternal(this.GetInt(value));
          return;
        case TileProperty.HorizontalSize:
          tile.SetHorizontalSizeInternal(this.GetInt(value));
          return;
        case TileProperty.VerticalSize:
          tile.SetVerticalSizeInternal(this.GetInt(value));
          return;
        case TileProperty.Text:
          tile.SetTextInternal(this.GetString(value));
          return;
        case TileProperty.ToolTipText:
          tile.SetToolTipTextInternal(this.GetString(value));
          return;
        case TileProperty.ShowSlides:
          tile.SetShowSlidesInternal(this.GetBool(value));
          return;
        case TileProperty.Visible:
          tile.SetVisibleInternal(this.GetBool(value));
          return;
        case TileProperty.BackColor:
          tile.SetBackColorInternal(this.GetColor(value));
          return;
        case TileProperty.ForeColor:
          tile.SetForeColorInternal(this.GetColor(value));
          return;
        case TileProperty.Image:
          tile.SetImageInternal(this.GetImage(value));
          return;
        case TileProperty.ImageKey:
          tile.SetImageKeyInternal(this.GetString(value));
          return;
        case TileProperty.ImageIndex:
          tile.SetImageIndexInternal(this.GetInt(value));
          return;
        case TileProperty.Symbol:
          tile.SetSymbolInternal(this.GetSymbol(value));
          return;
        case TileProperty.IntValue:
          tile.SetIntValueInternal(this.GetInt(value));
          return;

        case TileProperty.BackColor1:
          tile.SetBackColor1Internal(this.GetColor(value));
          return;
        case TileProperty.BackColor2:
          tile.SetBackColor2Internal(this.GetColor(value));
          return;
        case TileProperty.BackColor3:
          tile.SetBackColor3Internal(this.GetColor(value));
          return;
        case TileProperty.BackColor4:
          tile.SetBackColor4Internal(this.GetColor(value));
          return;
        case TileProperty.BackColor5:
          tile.SetBackColor5Internal(this.GetColor(value));
          return;
        case TileProperty.ForeColor1:
          tile.SetForeColor1Internal(this.GetColor(value));
          return;
        case TileProperty.ForeColor2:
          tile.SetForeColor2Internal(this.GetColor(value));
          return;
        case TileProperty.ForeColor3:
          tile.SetForeColor3Internal(this.GetColor(value));
          return;
        case TileProperty.ForeColor4:
          tile.SetForeColor4Internal(this.GetColor(value));
          return;
        case TileProperty.ForeColor5:
          tile.SetForeColor5Internal(this.GetColor(value));
          return;

        case TileProperty.Image1:
          tile.SetImage1Internal(this.GetImage(value));
          return;
        case TileProperty.Image2:
          tile.SetImage2Internal(this.GetImage(value));
          return;
        case TileProperty.Image3:
          tile.SetImage3Internal(this.GetImage(value));
          return;
        case TileProperty.Image4:
          tile.SetImage4Internal(this.GetImage(value));
          return;
        case TileProperty.Image5:
          tile.SetImage5Internal(this.GetImage(value));
          return;

        case TileProperty.IntValue1:
          tile.SetIntValue1Internal(this.GetInt(value));
          return;
        case TileProperty.IntValue2:
          tile.SetIntValue2Internal(this.GetInt(value));
          return;
        case TileProperty.IntValue3:
          tile.SetIntValue3Internal(this.GetInt(value));
          return;
        case TileProperty.IntValue4:
          tile.SetIntValue4Internal(this.GetInt(value));
          return;
        case TileProperty.IntValue5:
          tile.SetIntValue5Internal(this.GetInt(value));
          return;

        case TileProperty.Text1:
          tile.SetText1Internal(this.GetString(value));
          return;
        case TileProperty.Text2:
          tile.SetText2Internal(this.GetString(value));
          return;
        case TileProperty.Text3:
          tile.SetText3Internal(this.GetString(value));
          return;
        case TileProperty.Text4:
          tile.SetText4Internal(this.GetString(value));
          return;
        case TileProperty.Text5:
          tile.SetText5Internal(this.GetString(value));
          return;
        case TileProperty.Text6:
          tile.SetText6Internal(this.GetString(value));
          return;

        case TileProperty.Text7:
          tile.SetText7Internal(this.GetString(value));
          return;
        case TileProperty.Text8:
          tile.SetText8Internal(this.GetString(value));
          return;
        case TileProperty.Text9:
          tile.SetText9Internal(this.GetString(value));
          return;

        case TileProperty.AccessibleDefaultActionDescription:
          tile.SetAccessibleDefaultActionDescriptionInternal(this.GetString(value));
          return;
        case TileProperty.AccessibleDescription:
          tile.SetAccessibleDescriptionInternal(this.GetString(value));
          return;
        case TileProperty.AccessibleName:
          tile.SetAccessibleNameInternal(this.GetString(value));
          return;
        case TileProperty.AccessibleRole:
          tile.SetAccessibleRoleInternal(this.GetAccessibleRole(value));
          return;
      }
    }

    /// <summary>
    /// A group already owned by this control is used directly. A group from another control is
    /// replaced by its Text, and any other value by its string form. GetOrCreateGroup then finds or
    /// creates a group with that text; null becomes an empty string.
    /// </summary>
    private Group GetGroup(object value)
    {
      var g = value as Group;
      if (g != null)
      {
        if (g.TileControl == this.tileControl)
        {
          return g;
        }
        value = g.Text;
      }
      return this.tileControl.GetOrCreateGroup(value != null ? value.ToString() : string.Empty);
    }

    /// <summary>
    /// Resolves in this order: a template already owned by this control, then a name looked up
    /// through the Templates indexer, then an integer index. Example: with three templates, 1 gives
    /// Templates[1], while 5 or -1 give null. A template from another control is looked up by its
    /// Name.
    /// </summary>
    private Template GetTemplate(object value)
    {
      var t = value as Template;
      if (t != null)
      {
        if (t.TileControl == this.tileControl)
        {
          return t;
        }
        value = t.Name;
        t = null;
      }
      var s = value as string;
      if (s != null)
      {
        t = this.tileControl.Templates[s];
      }
      else if (value is IConvertible)
      {
        try
        {
          var index = ((IConvertible)value).ToInt32(null);
          if (index >= 0 && index < this.tileControl.Templates.Count)
          {
            t = this.tileControl.Templates[index];
          }
        }
        catch{}
      }
      return t;
    }

    /// <summary>
    /// Uses IConvertible.ToBoolean: the strings True or false parse, and any nonzero number gives
    /// true. Null, other types and failed conversions give false.
    /// </summary>
    private bool GetBool(object value)
    {
      if (value is bool)
      {
        return (bool)value;
      }
      var result = false;
      if (value is IConvertible)
      {
        try
        {
          result = ((IConvertible)value).ToBoolean(null);
        }
        catch{}
      }
      return result;
    }

    /// <summary>
    /// Uses IConvertible.ToInt32: 7 as a string gives 7, and 2.5 rounds to even, giving 2.
    /// Overflow, non-numeric text or null give 0.
    /// </summary>
    private int GetInt(object value)
    {
      if (value is int)
      {
        return (int)value;
      }
      var result = 0;
      if (value is IConvertible)
      {
        try
        {
          result = ((IConvertible)value).ToInt32(null);
        }
        catch{}
      }
      return result;
    }

    /// <summary>
    /// Null becomes an empty string; DBNull has already become null in GetValue.
    /// </summary>
    private string GetString(object value)
    {
      if (value == null)
      {
        return string.Empty;
      }
      return value.ToString();
    }

    /// <summary>
    /// Strings go through TileHelpers.StringToColor. Numbers are read as a packed ARGB value, so
    /// -16777216 (0xFF000000) gives opaque black. Anything else, or a failed conversion, gives
    /// Color.Empty.
    /// </summary>
    private Color GetColor(object value)
    {
      if (value is Color)
      {
        return (Color)value;
      }
      var result = Color.Empty;
      try
      {
        if (value is string)
        {
          result = TileHelpers.StringToColor((string)value);
        }
        else if (value is IConvertible)
        {
          result = Color.FromArgb(((IConvertible)value).ToInt32(null));
        }
      }
      catch {}
      return result;
    }

    /// <summary>
    /// Null and Image values pass through. Other values, such as byte arrays, go through
    /// ImageConverter, and anything it cannot convert gives null.
    /// </summary>
    private System.Drawing.Image GetImage(object value)
    {
      if (value == null || value is System.Drawing.Image)
      {
        return (System.Drawing.Image)value;
      }
      System.Drawing.Image result = null;
      try
      {
        var converter = new ImageConverter();
        result = converter.ConvertFrom(value) as System.Drawing.Image;
      }
      catch{}
      return result;
    }

    /// <summary>
    /// Strings are parsed as TileSymbol names, ignoring case. Numbers are accepted only from 0 to
    /// 311. Out-of-range numbers, unknown names and other types all give TileSymbol.Power.
    /// </summary>
    private TileSymbol GetSymbol(object value)
    {
      if (value is TileSymbol)
      {
        return (TileSymbol)value;
      }
      var result = TileSymbol.Power;
      try
      {
        if (value is string)
        {
          result = (TileSymbol)Enum.Parse(typeof(TileSymbol), (string)value, true);
        }
        else if (value is IConvertible)
        {
          var num = ((IConvertible)value).ToInt32(null);
          if (num >= 0 && num < 312)
          {
            result = (TileSymbol)num;
          }
        }
      }
      catch{}
      return result;
    }

    /// <summary>
    /// Strings are parsed as AccessibleRole names, ignoring case. Numbers are accepted from -1
    /// (Default) through OutlineButton; anything else gives AccessibleRole.Default.
    /// </summary>
    private AccessibleRole GetAccessibleRole(object value)
    {
      if (value is AccessibleRole)
      {
        return (AccessibleRole)value;
      }
      var result = AccessibleRole.Default;
      try
      {
        if (value is string)
        {
          result = (AccessibleRole)Enum.Parse(typeof(AccessibleRole), (string)value, true);
        }
        else if (value is IConvertible)
        {
          var num = ((IConvertible)value).ToInt32(null);
          if (num >= -1 && num < (int)AccessibleRole.OutlineButton + 1)
          {
            result = (AccessibleRole)num;
          }
        }
      }
      catch{}
      return result;
    }

    #endregion

    #region ICloneable

    /// <exclude/>
    protected virtual PropertyMapping CloneMapping()
    {
      // The clone gets no owner and no field descriptor, so it stays unattached until a collection
      // attaches it. Its lookup shares the same data source object through CopyFrom.
      var result = new PropertyMapping
                     {
                       dataField = this.dataField,
                       tileProperty = this.tileProperty,
                       comment = this.comment
                     };
      result.lookup.CopyFrom(this.lookup);
      return result;
    }

    /// <summary>
    /// Creates a copy of this mapping.
    /// </summary>
    public object Clone()
    {
      return this.CloneMapping();
    }

    #endregion
  }
}
