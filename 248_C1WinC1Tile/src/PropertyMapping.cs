using System;
using System.Windows.Forms;
using System.Data;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using C1.Win.C1Tile.Design;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Represents a mapping of data field to the <see cref="C1TileControl"/> tile property.
    /// </summary>
    /// <remarks>
    /// The <see cref="PropertyMapping"/> objects are used to specify the property
    /// of the <see cref="C1TileControl"/> tile that must be set according to the value
    /// of the particular data field from the <see cref="C1TileControl.DataSource"/>.
    /// </remarks>
    public class PropertyMapping : ICloneable
    {
        private C1TileControl _tc;
        private PropertyDescriptor _dataDescriptor;
        private string _dataField = String.Empty;
        private TileProperty _tileProperty;
        private MappingLookup _lookup;
        private string _comment = String.Empty;
        /// <summary>
        /// One instance is reused for every row, so callers must read the returned arguments before
        /// the next GetEventArgs call overwrites Item and Value.
        /// </summary>
        private FormatValueEventArgs _eventArgs;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyMapping"/> class.
        /// </summary>
        public PropertyMapping()
        {
            // The lookup is created here and never replaced, so Lookup is never null and
            // CloneMapping can copy into it.
            _lookup = new MappingLookup(this);
            _eventArgs = new FormatValueEventArgs(this);
        }

        /// <summary>
        /// Called by <see cref="Clone"/>. Creates a new <see cref="PropertyMapping"/> instance.
        /// </summary>
        /// <returns>A new instance.</returns>
        /// <remarks>
        /// This method is similar to MemberwiseClone but may be overridden by
        /// derived classes, and calling Clone() for derived classes will return
        /// an object of the derived class.
        /// </remarks>
        protected virtual PropertyMapping CloneMapping()
        {
            // The clone starts detached: _tc and _dataDescriptor stay null until the copy is added
            // to a MappingCollection, which calls SetTileControl.
            PropertyMapping r = new PropertyMapping();
            r._dataField = this._dataField;
            r._tileProperty = this._tileProperty;
            // Lookup settings are copied into the clone's own lookup, which stays bound to the
            // clone.
            r._lookup.CopyFrom(this._lookup);
            r._comment = this._comment;
            // ignoring TileControl
            return r;
        }

        #region ICloneable interface

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public object Clone()
        {
            return this.CloneMapping();
        }

        #endregion

        #region Object properties

        /// <summary>
        /// Gets the <see cref="C1TileControl"/> that the current <see cref="PropertyMapping"/> object is associated with.
        /// </summary>
        /// <value>
        /// The <see cref="C1TileControl"/> that the current <see cref="PropertyMapping"/> object is associated with.
        /// </value>
        /// <remarks>
        /// <para>The <see cref="TileControl"/> property is a read-only property. When a <see cref="PropertyMapping"/>
        /// object is added to the <see cref="C1TileControl.Mappings"/> collection of a particular <see cref="C1TileControl"/> object
        /// via the <see cref="MappingCollection.Add(PropertyMapping)">Add</see> method of that collection object,
        /// the <see cref="TileControl"/> property is automatically set to that <see cref="C1TileControl"/>.</para>
        ///
        /// <para>When a <see cref="PropertyMapping"/> object is removed from the <see cref="C1TileControl.Mappings"/>
        /// collection of a particular <see cref="C1TileControl"/> object, the <see cref="TileControl"/> property is automatically set to a null reference (<b>Nothing</b> in Visual Basic).</para>
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1TileControl TileControl
        {
            get { return _tc; }
        }

        /// <summary>
        /// Gets or sets a comment for the <see cref="PropertyMapping"/> object.
        /// </summary>
        /// <value>
        /// A comment for the <see cref="PropertyMapping"/> object. By default, this property contains an empty string ("").
        /// </value>
        /// <remarks>
        /// This property can be used to store a comment or descriptive, textual data
        /// as associated with the <see cref="PropertyMapping"/> object. Storing data
        /// in the <see cref="Comment"/> property does not affect the
        /// <see cref="PropertyMapping"/> in any way. The <see cref="Comment"/> property
        /// affects only the design-time appearance of the property mapping in the collection editor.
        /// </remarks>
        [C1Description("PropertyMapping.Comment", "Comment for the PropertyMapping object.")]
        [C1Category("Data")]
        [DefaultValue("")]
        public string Comment
        {
            get { return _comment; }
            // Null is stored as an empty string, so Comment never returns null.
            set { _comment = value ?? String.Empty; }
        }

        /// <ignore/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get
            {
                // With no owner control there is no list to offer the field editor, so null is
                // returned.
                return _tc == null ? null : _tc.ListSource;
            }
        }

        /// <summary>
        /// Gets or sets the data field which is bound to the <see cref="TileProperty"/>.
        /// </summary>
        /// <value>
        /// The data field that the tile control's <see cref="TileProperty"/> is bound to.
        /// By default, this property contains an empty string ("").
        /// </value>
        /// <remarks>
        /// The <see cref="DataField"/> property together with <see cref="TileProperty"/>
        /// property allow binding of a particular tile property to specified data field
        /// of the <see cref="C1TileControl.DataSource"/> of the tile control.
        /// </remarks>
        /// <example>
        /// <para>The following example code shows how the <see cref="TileControl"/> and
        /// several <see cref="PropertyMapping"/> objects are initialized and configured. Data is represented by
        /// the ADO.NET <see cref="DataTable"/>.</para>
        /// <code lang="VB">
        /// ' tile control object
        /// Dim tc As C1.Win.C1Tile.C1TileControl
        /// ' data source object
        /// Dim ds As DataSet = DataSets.GetData()
        ///
        /// ' initialize the tile control
        /// tc.DataSource = ds
        /// tc.DataMember = "StocksList"
        /// tc.BindingContext.Clear()
        ///
        /// ' add property mappings
        /// Dim m As New PropertyMapping()
        /// m.DataField = "Stock"
        /// m.TileProperty = TileProperty.Group
        /// tc.Mappings.Add(m)
        ///
        /// m = New PropertyMapping()
        /// m.DataField = "StockSymbol"
        /// m.TileProperty = TileProperty.Text
        /// tc.Mappings.Add(m)
        ///
        /// m = New PropertyMapping()
        /// m.DataField = "Change"
        /// m.TileProperty = TileProperty.BackColor
        /// tc.Mappings.Add(m)
        ///
        /// m = New PropertyMapping()
        /// m.DataField = "Company"
        /// m.TileProperty = TileProperty.ToolTipText
        /// tc.Mappings.Add(m)
        /// </code>
        /// <code lang="CS">
        /// // tile control object
        /// C1.Win.C1Tile.C1TileControl tc;
        /// // data source object
        /// DataSet ds = DataSets.GetData();
        ///
        /// // initialize the tile control
        /// tc.DataSource = ds;
        /// tc.DataMember ="StocksList";
        /// tc.BindingContext.Clear();
        ///
        /// // add property mappings
        /// PropertyMapping m = new PropertyMapping();
        /// m.DataField = "Stock";
        /// m.TileProperty = TileProperty.Group;
        /// tc.Mappings.Add(m);
        ///
        /// m = new PropertyMapping();
        /// m.DataField = "StockSymbol";
        /// m.TileProperty = TileProperty.Text;
        /// tc.Mappings.Add(m);
        ///
        /// m = new PropertyMapping();
        /// m.DataField = "Change";
        /// m.TileProperty = TileProperty.BackColor;
        /// tc.Mappings.Add(m);
        ///
        /// m = new PropertyMapping();
        /// m.DataField = "Company";
        /// m.TileProperty = TileProperty.ToolTipText;
        /// tc.Mappings.Add(m);
        /// </code>
        /// </example>
        [C1Description("PropertyMapping.DataField", "The field of the data source which is mapped to the tile property.")]
        [C1Category("Data")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
        [MergableProperty(false)]
        public string DataField
        {
            get { return _dataField; }
            set
            {
                // Null is stored as an empty string so that UpdateDescriptor can test Length
                // without a null check.
                if (value == null)
                    value = String.Empty;
                // Re-setting the same field does nothing, so bound tiles are not rebuilt
                // needlessly.
                if (_dataField != value)
                {
                    _dataField = value;
                    // The descriptor must be resolved before the tiles are invalidated, or the
                    // refill would read the old field.
                    UpdateDescriptor();
                    InvalidateTiles();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="MappingLookup"/> instance that encapsulates the lookup properties.
        /// </summary>
        /// <value>
        /// The <see cref="MappingLookup"/> object that encapsulates the lookup
        /// information for the <see cref="PropertyMapping"/>.
        /// </value>
        /// <remarks>
        /// The object with lookup information allows setting up the <see cref="PropertyMapping"/> object
        /// as data lookup map, such as in the following situations:
        /// <list type="bullet">
        /// <item>data in the <b>StocksList</b> table contains fields <b>Market</b> and <b>Exchange</b> whose tile properties
        /// must be bound to the actual market and stock exchange names stored in the <b>Markets</b> and <b>StockExchanges</b>
        /// tables;</item>
        /// <item>the data contains stock exchange codes, while the tile properties should be set according to the exchange
        /// country names obtained from the <b>StockExchanges</b> using the <b>ExchangeCode</b> field to link the tables.</item>
        /// </list>
        /// </remarks>
        [C1Description("PropertyMapping.Lookup", "Encapsulates the lookup properties.")]
        [C1Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(C1.Win.C1Tile.Design.GenericExpandableConverter))]
        public MappingLookup Lookup
        {
            get { return _lookup; }
        }

        /// <include file='Doc/Shared.xml' path='Members[@name="ShouldSerializeLookup"]/*' />
        protected bool ShouldSerializeLookup()
        {
            return Util.ShouldSerializeObject(_lookup);
        }

        /// <summary>
        /// Gets or sets the target tile property that the <see cref="PropertyMapping"/>
        /// is mapped to.
        /// </summary>
        /// <value>
        /// One of the <see cref="TileProperty"/> values. By default, it has no value (<see cref="TileProperty.None"/>).
        /// </value>
        /// <remarks>
        /// For a particular <see cref="PropertyMapping"/> object, this property determines the
        /// property of the target tile that must be set according to the value of the specified
        /// data field.
        /// </remarks>
        /// <example>
        /// <para>The following example code shows how the <see cref="TileControl"/> and
        /// several <see cref="PropertyMapping"/> objects are initialized and configured. Data is represented by
        /// the ADO.NET <see cref="DataTable"/>.</para>
        /// <code lang="VB">
        /// ' tile control object
        /// Dim tc As C1.Win.C1Tile.C1TileControl
        /// ' data source object
        /// Dim ds As DataSet = DataSets.GetData()
        ///
        /// ' initialize the tile control
        /// tc.DataSource = ds
        /// tc.DataMember = "StocksList"
        /// tc.BindingContext.Clear()
        ///
        /// ' add property mappings
        /// Dim m As New PropertyMapping()
        /// m.DataField = "Stock"
        /// m.TileProperty = TileProperty.Group
        /// tc.Mappings.Add(m)
        ///
        /// m = New PropertyMapping()
        /// m.DataField = "StockSymbol"
        /// m.TileProperty = TileProperty.Text
        /// tc.Mappings.Add(m)
        ///
        /// m = New PropertyMapping()
        /// m.DataField = "Change"
        /// m.TileProperty = TileProperty.BackColor
        /// tc.Mappings.Add(m)
        ///
        /// m = New PropertyMapping()
        /// m.DataField = "Company"
        /// m.TileProperty = TileProperty.ToolTipText
        /// tc.Mappings.Add(m)
        /// </code>
        /// <code lang="CS">
        /// // tile control object
        /// C1.Win.C1Tile.C1TileControl tc;
        /// // data source object
        /// DataSet ds = DataSets.GetData();
        ///
        /// // initialize the tile control
        /// tc.DataSource = ds;
        /// tc.DataMember ="StocksList";
        /// tc.BindingContext.Clear();
        ///
        /// // add property mappings
        /// PropertyMapping m = new PropertyMapping();
        /// m.DataField = "Stock";
        /// m.TileProperty = TileProperty.Group;
        /// tc.Mappings.Add(m);
        ///
        /// m = new PropertyMapping();
        /// m.DataField = "StockSymbol";
        /// m.TileProperty = TileProperty.Text;
        /// tc.Mappings.Add(m);
        ///
        /// m = new PropertyMapping();
        /// m.DataField = "Change";
        /// m.TileProperty = TileProperty.BackColor;
        /// tc.Mappings.Add(m);
        ///
        /// m = new PropertyMapping();
        /// m.DataField = "Company";
        /// m.TileProperty = TileProperty.ToolTipText;
        /// tc.Mappings.Add(m);
        /// </code>
        /// </example>
        [C1Description("PropertyMapping.TileProperty", "Specifies the property of the Tile object that is a destination for mapping.")]
        [C1Category("Mapping")]
        [DefaultValue(TileProperty.None)]
        public TileProperty TileProperty
        {
            get { return _tileProperty; }
            set
            {
                // Unchanged values return early, so bound tiles are only invalidated on a real
                // change.
                if (_tileProperty != value)
                {
                    _tileProperty = value;
                    InvalidateTiles();
                }
            }
        }

        #endregion

        #region Internal implementation

        /// <summary>
        /// Called by MappingCollection with the new owner; the currency manager and field
        /// descriptor both depend on that owner's binding context.
        /// </summary>
        internal void SetTileControl(C1TileControl tc)
        {
            _tc = tc;
            _lookup.RebindList(false);
            UpdateDescriptor();
        }

        /// <summary>
        /// The order is field read, then lookup, then the DBNull check, so a lookup that yields
        /// DBNull also ends up as null.
        /// </summary>
        private object GetValue(object dataObj)
        {
            // With no descriptor (empty or unknown field) the whole data item is passed on as the
            // value.
            if (_dataDescriptor != null)
                dataObj = _dataDescriptor.GetValue(dataObj);

            // Null is not sent to the lookup; a null value goes straight on as null.
            if (_lookup.IsBound && dataObj != null)
                dataObj = _lookup.FindItemByValue(dataObj);

            // DBNull is turned into null so the Get* converters below treat missing data like an
            // absent value.
            if (dataObj is System.DBNull)
                dataObj = null;

            return dataObj;
        }

        /// <summary>
        /// The returned object is shared; see _eventArgs.
        /// </summary>
        internal FormatValueEventArgs GetEventArgs(object dataObj)
        {
            _eventArgs.Item = dataObj;
            _eventArgs.Value = GetValue(dataObj);
            return _eventArgs;
        }

        /// <summary>
        /// The descriptor is cleared first so a field name missing from ItemProperties leaves no
        /// stale descriptor behind. Find is case-sensitive here because ignoreCase is false.
        /// </summary>
        private void UpdateDescriptor()
        {
            _dataDescriptor = null;
            if (_tc != null && _dataField.Length > 0)
            {
                PropertyDescriptorCollection props = _tc.ItemProperties;
                if (props != null)
                {
                    _dataDescriptor = props.Find(_dataField, false);
                }
            }
        }

        /// <summary>
        /// A new binding context can change the item properties and the lookup list, so both are
        /// resolved again.
        /// </summary>
        internal void OnBindingContextChanged()
        {
            _lookup.RebindList(false);
            UpdateDescriptor();
        }

        internal void InvalidateTiles()
        {
            if (_tc != null)
            {
                _tc.InvalidateBoundTiles();
            }
        }

        /// <summary>
        /// TileProperty.None and any value without a case leave the tile unchanged.
        /// </summary>
        internal void UpdateProperty(Tile tile, object value)
        {
            switch (_tileProperty)
            {
                case TileProperty.Group:
                    // Group is the only mapping that moves the tile: it is appended to the group
                    // without the checks of the public Add.
                    GetGroup(value).Tiles.AddDirect(tile);
                    break;
                case TileProperty.Template:
                    tile.SetInitTemplate(GetTemplate(value));
                    break;
                case TileProperty.Tag:
                    tile.Tag = value;
                    break;
                case TileProperty.LeftCell:
                    tile.SetInitLeftCell(GetInteger(value));
                    break;
                case TileProperty.TopCell:
                    tile.SetInitTopCell(GetInteger(value));
                    break;
                case TileProperty.HorizontalSize:
                    tile.SetInitHorizontalSize(GetInteger(value));
                    break;
                case TileProperty.VerticalSize:
                    tile.SetInitVerticalSize(GetInteger(value));
                    break;
                case TileProperty.Text:
                    tile.SetInitText(GetString(value));
                    break;
                case TileProperty.ToolTipText:
                    tile.SetInitToolTipText(GetString(value));
                    break;
                case TileProperty.ShowSlides:
                    tile.SetInitShowSlides(GetBoolean(value));
                    break;
                case TileProperty.Visible:
                    tile.SetInitVisible(GetBoolean(value));
                    break;
                case TileProperty.BackColor:
                    tile.SetInitBackColor(GetColor(value));
                    break;
                case TileProperty.ForeColor:
                    tile.SetInitForeColor(GetColor(value));
                    break;
                case TileProperty.Image:
                    tile.SetInitImage(GetImage(value));
                    break;
                case TileProperty.ImageKey:
                    tile.SetInitImageKey(GetString(value));
                    break;
                case TileProperty.ImageIndex:
                    tile.SetInitImageIndex(GetInteger(value));
                    break;
                case TileProperty.Symbol:
                    tile.SetInitSymbol(GetSymbol(value));
                    break;
                case TileProperty.IntValue:
                    tile.SetInitIntValue(GetInteger(value));
                    break;
                case TileProperty.BackColor1:
                    tile.SetInitBackColor1(GetColor(value));
                    break;
                case TileProperty.BackColor2:
                    tile.SetInitBackColor2(GetColor(value));
                    break;
                case TileProperty.BackColor3:
                    tile.SetInitBackColor3(GetColor(value));
                    break;
                case TileProperty.BackColor4:
                    tile.SetInitBackColor4(GetColor(value));
                    break;
                case TileProperty.BackColor5:
                    tile.SetInitBackColor5(GetColor(value));
                    break;
                case TileProperty.ForeColor1:
                    tile.SetInitForeColor1(GetColor(value));
                    break;
                case TileProperty.ForeColor2:
                    tile.SetInitForeColor2(GetColor(value));
                    break;
                case TileProperty.ForeColor3:
                    tile.SetInitForeColor3(GetColor(value));
                    break;
                case TileProperty.ForeColor4:
                    tile.SetInitForeColor4(GetColor(value));
                    break;
                case TileProperty.ForeColor5:
                    tile.SetInitForeColor5(GetColor(value));
                    break;
                case TileProperty.Image1:
                    tile.SetInitImage1(GetImage(value));
                    break;
                case TileProperty.Image2:
                    tile.SetInitImage2(GetImage(value));
                    break;
                case TileProperty.Image3:
                    tile.SetInitImage3(GetImage(value));
                    break;
                case TileProperty.Image4:
                    tile.SetInitImage4(GetImage(value));
                    break;
                case TileProperty.Image5:
                    tile.SetInitImage5(GetImage(value));
                    break;
                case TileProperty.IntValue1:
                    tile.SetInitIntValue1(GetInteger(value));
                    break;
                case TileProperty.IntValue2:
                    tile.SetInitIntValue2(GetInteger(value));
                    break;
                case TileProperty.IntValue3:
                    tile.SetInitIntValue3(GetInteger(value));
                    break;
                case TileProperty.IntValue4:
                    tile.SetInitIntValue4(GetInteger(value));
                    break;
                case TileProperty.IntValue5:
                    tile.SetInitIntValue5(GetInteger(value));
                    break;
                case TileProperty.Text1:
                    tile.SetInitText1(GetString(value));
                    break;
                case TileProperty.Text2:
                    tile.SetInitText2(GetString(value));
                    break;
                case TileProperty.Text3:
                    tile.SetInitText3(GetString(value));
                    break;
                case TileProperty.Text4:
                    tile.SetInitText4(GetString(value));
                    break;
                case TileProperty.Text5:
                    tile.SetInitText5(GetString(value));
                    break;
                case TileProperty.Text6:
                    tile.SetInitText6(GetString(value));
                    break;
                case TileProperty.Text7:
                    tile.SetInitText7(GetString(value));
                    break;
                case TileProperty.Text8:
                    tile.SetInitText8(GetString(value));
                    break;
                case TileProperty.Text9:
                    tile.SetInitText9(GetString(value));
                    break;
                case TileProperty.AccessibleDefaultActionDescription:
                    tile.SetInitAccessibleDefaultActionDescription(GetString(value));
                    break;
                case TileProperty.AccessibleDescription:
                    tile.SetInitAccessibleDescription(GetString(value));
                    break;
                case TileProperty.AccessibleName:
                    tile.SetInitAccessibleName(GetString(value));
                    break;
                case TileProperty.AccessibleRole:
                    tile.SetInitAccessibleRole(GetAccessibleRole(value));
                    break;
            }
        }

        /// <summary>
        /// Precondition: _tc is not null, because the name is resolved through the owner control.
        /// </summary>
        private Group GetGroup(object value)
        {
            Group group = value as Group;
            if (group != null)
            {
                // A group from another control is not used directly; its Text is used to find or
                // create a group of this control.
                if (group.TileControl == _tc)
                    return group;
                value = group.Text;
            }
            // A null value maps to the group named with an empty string.
            return _tc.GetGroup(value != null ? value.ToString() : String.Empty);
        }

        /// <summary>
        /// Templates are matched by name for strings and by index for numbers. An unknown name or
        /// an index out of range gives null, which clears the template.
        /// </summary>
        private Template GetTemplate(object value)
        {
            Template template = value as Template;
            if (template != null)
            {
                // A template from another control is matched by Name within this control's
                // Templates.
                if (template.TileControl == _tc)
                    return template;
                value = template.Name;
                // template is reset so that a failed name match returns null and not the foreign
                // template.
                template = null;
            }

            string name = value as string;
            if (name != null)
            {
                template = _tc.Templates[name];
            }
            else if (value is IConvertible)
            {
                try
                {
                    // For example, 2 selects Templates[2] when there are at least three templates.
                    // Values that cannot convert to int are ignored.
                    int index = ((IConvertible)value).ToInt32(null);
                    if (index >= 0 && index < _tc.Templates.Count)
                        template = _tc.Templates[index];
                }
                catch { }
            }

            return template;
        }

        /// <summary>
        /// Null, values that cannot be converted and failed conversions all give false.
        /// </summary>
        private bool GetBoolean(object value)
        {
            if (value is bool)
                return (bool)value;

            bool bval = false;
            if (value is IConvertible)
            {
                try
                {
                    // A string must read "True" or "False" (any case); text such as "1" throws and
                    // gives false.
                    bval = ((IConvertible)value).ToBoolean(null);
                }
                catch { }
            }

            return bval;
        }

        /// <summary>
        /// Null, values that cannot be converted and overflow all give 0; for example, 3.7 rounds
        /// to 4.
        /// </summary>
        private int GetInteger(object value)
        {
            if (value is int)
                return (int)value;

            int ival = 0;
            if (value is IConvertible)
            {
                try
                {
                    ival = ((IConvertible)value).ToInt32(null);
                }
                catch { }
            }

            return ival;
        }

        private string GetString(object value)
        {
            // Null becomes an empty string so text properties never receive null.
            if (value == null)
                return string.Empty;
            return value.ToString();
        }

        /// <summary>
        /// Null and values that fail to parse give Color.Empty.
        /// </summary>
        private Color GetColor(object value)
        {
            if (value is Color)
                return (Color)value;

            Color color = Color.Empty;
            try
            {
                if (value is string)
                {
                    color = Util.ParseColor((string)value);
                }
                else if (value is IConvertible)
                {
                    // A number is taken as packed ARGB; for example, 0xFF0000FF is opaque blue. 0
                    // gives a fully transparent black, not Color.Empty.
                    color = Color.FromArgb(((IConvertible)value).ToInt32(null));
                }
            }
            catch { }

            return color;
        }

        private Image GetImage(object value)
        {
            // Null passes through as null, so the image is cleared.
            if (value == null || value is Image)
                return (Image)value;

            Image image = null;
            try
            {
                ImageConverter conv = new ImageConverter();
                // ImageConverter turns image bytes into an Image; input it cannot convert gives
                // null.
                image = conv.ConvertFrom(value) as Image;
            }
            catch { }

            return image;
        }

        /// <summary>
        /// Anything that cannot be read as a symbol falls back to TileSymbol.Power.
        /// </summary>
        private TileSymbol GetSymbol(object value)
        {
            if (value is TileSymbol)
                return (TileSymbol)value;

            TileSymbol sym = TileSymbol.Power;
            try
            {
                if (value is string)
                {
                    // Names are matched case-insensitively, and an unknown name throws and keeps
                    // the fallback.
                    sym = (TileSymbol)Enum.Parse(typeof(TileSymbol), (string)value, true);
                }
                else if (value is IConvertible)
                {
                    int v = ((IConvertible)value).ToInt32(null);
                    // Numbers outside 0..311 keep the fallback instead of producing an undefined
                    // enum value.
                    if (v >= 0 && v < 312)
                        sym = (TileSymbol)v;
                }
            }
            catch { }

            return sym;
        }

        private AccessibleRole GetAccessibleRole(object value)
        {
            if (value is AccessibleRole)
                return (AccessibleRole)value;

            // Anything that cannot be read as a role falls back to AccessibleRole.Default.
            AccessibleRole role = AccessibleRole.Default;
            try
            {
                if (value is string)
                {
                    role = (AccessibleRole)Enum.Parse(typeof(AccessibleRole), (string)value, true);
                }
                else if (value is IConvertible)
                {
                    int v = ((IConvertible)value).ToInt32(null);
                    // Numbers are accepted only in the range Default..IpAddress, so undefined enum
                    // values are never produced.
                    if (v >= (int)AccessibleRole.Default && v <= (int)AccessibleRole.IpAddress)
                        role = (AccessibleRole)v;
                }
            }
            catch { }

            return role;
        }

        #endregion
    }
}
