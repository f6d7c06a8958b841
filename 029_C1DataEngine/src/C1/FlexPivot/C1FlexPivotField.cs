using System;
using System.Data;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.FlexPivot.Internal;

namespace C1.FlexPivot
{
    /// <summary>
    /// Represents a field in the <see cref="C1FlexPivotEngine"/> <b>RowFields</b>, 
    /// <b>ValueFields</b>, <b>ColumnFields</b>, or <b>PageFields</b> collections.
    /// </summary>
    public class C1FlexPivotField : INotifyPropertyChanged
    {
        #region ** fields

        C1FlexPivotEngine _fp;
        C1FlexPivotFilter _filter;

        PropertyDescriptor _pd;
        Type _type;
        string _name;
        Subtotal _subtotal;
        string _caption, _format;
        int _width;
        ValueSet<object> _values;
        C1FlexPivotField _weight;
        C1FlexPivotFieldStyle _style;
        C1FlexPivotConditionalFieldStyle _styleHigh, _styleLow;
        IDictionary<object, string> _lookup;
        #endregion

        #region ** ctors

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1FlexPivotField(C1FlexPivotEngine fp, PropertyDescriptor pd)
            : this(fp, pd, pd.PropertyType, pd.Name)
        { }
        internal C1FlexPivotField(C1FlexPivotEngine fp, PropertyDescriptor pd, Type type, string name)
        {
            _fp = fp;
            _pd = pd;
            _type = type;
            _name = name;

            _values = new ValueSet<object>();
            // -1 means no width has been recorded. WriteXml saves the width only when it is
            // positive.
            _width = -1;
            _filter = new C1FlexPivotFilter(this);
            _filter.PropertyChanged += new PropertyChangedEventHandler(_filter_PropertyChanged);

            _style = new C1FlexPivotFieldStyle(this);
            _styleHigh = new C1FlexPivotConditionalFieldStyle(this, true);
            _styleLow = new C1FlexPivotConditionalFieldStyle(this, false);

            // Defaults: numeric fields sum with "n0" format, DateTime fields count with short date
            // "d", and all other types count with no format.
            if (Types.IsNumeric(Type))
            {
                _format = "n0";
                _subtotal = Subtotal.Sum;
            }
            else
            {
                _format = Type == typeof(DateTime) ? "d" : string.Empty;
                _subtotal = Subtotal.Count;
            }
        }

        void _filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes from this field's own filter are forwarded, and they are reported under
            // the name "Filter".
            if (sender == Filter)
                OnPropertyChanged("Filter");
        }
        #endregion

        #region ** properties

        // field properties

        /// <summary>
        /// Gets the name of this field.
        /// </summary>
        /// <remarks>
        /// A field's name is usually the name of the underlying item's property.
        /// </remarks>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets or sets this field's caption.
        /// </summary>
        /// <remarks>
        /// <para>The caption is the field's descriptive text that appears in the user interface.</para>
        /// <para>If the caption is left undefined, the field's name is used instead.</para>
        /// </remarks>
        public string Caption
        {
            // An empty or null caption falls back to Name.
            get { return !string.IsNullOrEmpty(_caption) ? _caption : Name; }
            set
            {
                if (_caption != value)
                {
                    _caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of this field at the time the 
        /// field was generated from a grid column.
        /// </summary>
        public int Width
        {
            get { return _width; }
            // Changing the width raises no notification and does not refresh the engine.
            set { _width = value; }
        }
        
        /// <summary>
        /// Gets the type of this field.
        /// </summary>
        public Type Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets or sets a value indicating how this field's items are aggregated.
        /// </summary>
        public Subtotal Subtotal
        {
            get { return _subtotal; }
            set
            {
                if (_subtotal != value)
                {
                    _subtotal = value;
                    OnPropertyChanged("Subtotal");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how this field's items are weighted
        /// when items are aggregated using the weighted average method.
        /// </summary>
        public C1FlexPivotField WeightField
        {
            get { return _weight; }
            set
            {
                if (_weight != value)
                {
                    _weight = value;
                    // The change is reported under the name "Weight", not "WeightField".
                    OnPropertyChanged("Weight");
                }
            }
        }

        /// <summary>
        /// Gets or sets a format string used to display the values in this field.
        /// </summary>
        public string Format
        {
            get { return _format; }
            set
            {
                if (value != _format)
                {
                    _format = value;
                    OnPropertyChanged("Format");
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="C1FlexPivotFieldStyle"/> object that defines the appearance of cells
        /// corresponding to this field.
        /// </summary>
        public C1FlexPivotFieldStyle Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Gets the high values <see cref="C1FlexPivotConditionalFieldStyle"/> object.
        /// </summary>
        public C1FlexPivotConditionalFieldStyle StyleHigh
        {
            get { return _styleHigh; }
        }

        /// <summary>
        /// Gets the low values <see cref="C1FlexPivotConditionalFieldStyle"/> object.
        /// </summary>
        public C1FlexPivotConditionalFieldStyle StyleLow
        {
            get { return _styleLow; }
        }

        /// <summary>
        /// Gets the <see cref="C1FlexPivotFilter"/> object used to filter this field's values.
        /// </summary>
        public C1FlexPivotFilter Filter
        {
            get { return _filter; }
        }

        // actions

        /// <summary>
        /// Gets or sets a value that indicates whether this field is being used in the pivot view.
        /// </summary>
        public bool IsActive
        {
            get { return ParentList != null; }
            set
            {
                // Updates are batched, so adding or removing the field refreshes the engine once,
                // at EndUpdate.
                _fp.BeginUpdate();

                var list = ParentList;
                if (value && list == null)
                {
                    // Numeric fields are placed in the value area to be aggregated. All other
                    // types go to the row area.
                    if (Types.IsNumeric(Type))
                        _fp.ValueFields.Add(this);
                    else
                        _fp.RowFields.Add(this);
                }
                else if (!value && list != null)
                {
                    list.Remove(this);
                }

                _fp.EndUpdate();
            }
        }

        /// <summary>
        /// Gets a list that contains the unique values in this field.
        /// </summary>
        /// <returns>A list of unique values.</returns>
        public virtual List<object> GetUniqueValues()
        {
            // get sorted list of unique values
            var list = new List<object>();
            foreach (var val in _values)
                list.Add(val);
            // Sort throws when the values cannot be compared, for example when types are mixed.
            // The exception is swallowed and the list is returned unsorted.
            try { list.Sort(); }
            catch { }
            return list;
        }


        /// <summary>
        /// Gets the <see cref="C1FlexPivotEngine"/> that owns this field.
        /// </summary>
        public C1FlexPivotEngine FlexPivotEngine
        {
            get { return _fp; }
        }

        /// <summary>
        /// Gets the <see cref="C1FlexPivotFieldList"/> that owns this field.
        /// </summary>
        /// <remarks>Returns null if the field is not in use.</remarks>
        public C1FlexPivotFieldList ParentList
        {
            get
            {
                // The lists are scanned in order and the first list that contains this field is
                // returned. The result is not cached, so each call searches again.
                foreach (var list in _fp.PivotLists)
                    if (list.Contains(this))
                        return list;
                return null;
            }
        }

        /// <summary>
        /// Gets or sets an IDictionary object that maps data keys to display names.
        /// </summary>
        /// <remarks>For example, C1FlexPivot can be bound to a view that contains an ID column 
        /// and does not expose the display names in the source tables. In that case, C1FlexPivot 
        /// can still show the display names if a Lookup object is provided. The Lookup object
        /// specifies the mapping from ID values to display names. </remarks>
        public IDictionary<object, string> Lookup
        {
            get { return _lookup; }
            set
            {
                if (_lookup == value)
                    return;
                _lookup = value;
                OnPropertyChanged("Lookup");
                if (_lookup != null)
                {
                    // Lookup keys are shown as mapped names, so numeric formatting and summing no
                    // longer apply. Count and an empty format replace them. Each setter that
                    // changes a value raises its own notification and engine update.
                    Format = string.Empty;
                    Subtotal = Subtotal.Count;
                }
            }
        }

        #endregion

        #region ** INotifyPropertyChanged

        /// <summary>
        /// Event raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="PropertyChangedEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
            // Every change refreshes the engine, even when nobody is subscribed to
            // PropertyChanged.
            _fp.Update();
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property that changed.</param>
        internal void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region ** persistence
        /// <summary>
        /// Serializes this field to an XML stream.
        /// </summary>
        /// <param name="xw">The <see cref="T:System.Xml.XmlWriter"/> that receives the XML stream.</param>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("Field");
            xw.WriteAttributeString("name", Name);
            // Name and subtotal are always written. Caption, format and width are written only
            // when set.
            xw.WriteAttributeString("subtotal", Subtotal.ToString());

            // The raw _caption is tested here rather than Caption, so the Name fallback is never
            // saved as a caption.
            if (!string.IsNullOrEmpty(_caption))
                xw.WriteAttributeString("caption", _caption);
            if (!string.IsNullOrEmpty(Format))
                xw.WriteAttributeString("format", Format);
            if (Width > 0)
                xw.WriteAttributeString("width", Width.ToString());

            // The child elements are written in this order, but ReadXml matches them by name, so
            // their order does not matter when loading.
            Filter.WriteXml(xw);
            Style.WriteXml(xw, "Style");
            StyleLow.WriteXml(xw, "StyleLow");
            StyleHigh.WriteXml(xw, "StyleHigh");

            xw.WriteEndElement();
        }

        /// <summary>
        /// Loads settings for this field from the given XML stream.
        /// </summary>
        /// <param name="xr">The <see cref="XmlReader"/> that loads the XML stream.</param>
        public void ReadXml(XmlReader xr)
        {
            var readingField = false;
            // Each pass handles the current node first and advances only at the end of the pass,
            // so a reader already on the Field start element is not skipped. The loop also stops
            // when the stream runs out.
            for (var done = false; !done; done = done || !xr.Read())
            {
                // Only the closing Field tag ends the loop. The Filter subtree is read through its
                // own reader, so its end tags never reach this check.
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "Field")
                {
                    done = true;
                }
                else if (xr.NodeType == XmlNodeType.Element && xr.Name == "Field")
                {
                    readingField = true;
                    // The filter is cleared before the saved settings are applied, so conditions
                    // missing from the XML do not carry over from the field's earlier state.
                    Filter.Clear();
                    if (xr.MoveToAttribute("caption"))
                        Caption = xr.Value;
                    if (xr.MoveToAttribute("format"))
                        Format = xr.Value;
                    if (xr.MoveToAttribute("width"))
                        Width = int.Parse(xr.Value);
                    if (xr.MoveToAttribute("subtotal"))
                        Subtotal = (Subtotal)Enum.Parse(typeof(Subtotal), xr.Value, true);
                }
                else if (xr.NodeType == XmlNodeType.Element)
                {
                    // Child elements that come before the Field start element are ignored.
                    if (readingField)
                    {
                        switch (xr.Name)
                        {
                            case "Filter":
                                // ReadSubtree limits the filter to its own element, so it cannot
                                // read past the end of Filter.
                                Filter.ReadXml(xr.ReadSubtree());
                                break;
                            case "Style":
                                Style.ReadXml(xr);
                                break;
                            case "StyleHigh":
                                StyleHigh.ReadXml(xr);
                                break;
                            case "StyleLow":
                                StyleLow.ReadXml(xr);
                                break;
                        }
                    }
                }
            }
        }

        #endregion

        #region ** implementation

        /// <exclude/>
        /// <summary>Gets a list of unique values in this field.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ValueSet<object> Values
        {
            get { return _values; }
        }

        // gets a value from a data object
        internal virtual object GetValue(object dataObject)
        {
            // With no property descriptor, the data object itself is the value.
            return _pd != null
                ? _pd.GetValue(dataObject)
                : dataObject;
        }

        // gets a weight value from a data object
        internal object GetWeight(object dataObject)
        {
            // With no weight field, every item weighs 1.0, so a weighted average equals a plain
            // average.
            return _weight == null
                ? 1.0
                : _weight.GetValue(dataObject);
        }

        /// <summary>
        /// Gets the caption to use for this field in the UI.
        /// </summary>
        /// <returns>A string with the field's <see cref="Caption"/> or <see cref="Name"/> property.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetCaption()
        {
            return !string.IsNullOrEmpty(Caption)
                ? Caption
                : Name;
        }
        #endregion
    }
}
