using System;
using System.ComponentModel;
using System.Xml;
using System.Collections.Generic;

namespace C1.Olap
{
    /// <summary>
    /// Represents a field to be used in a <b>C1OlapEngine</b> to perform a pivot table calculation.
    /// </summary>
    public class C1OlapField : INotifyPropertyChanged
    {
        // ** ctor

        // members
        C1OlapEngine _olap;
        /// <summary>
        /// The filter is owned by this field and its changes are forwarded as a "Filter" property
        /// change, which also refreshes the engine.
        /// </summary>
        C1OlapFilter _filter;
        PropertyDescriptor _pd;
        Subtotal _subtotal;
        string _caption;
        string _format;
        int _width;
        ValueSet<object> _values;
        C1OlapField _weight;
        C1OlapFieldStyle _style;
        C1OlapConditionalFieldStyle _styleHigh;
        C1OlapConditionalFieldStyle _styleLow;

        // create a C1OlapField to wrap a given property of the data objects
        internal C1OlapField(C1OlapEngine olap, PropertyDescriptor pd)
        {
            _olap = olap;
            _pd = pd;
            _values = new ValueSet<object>();
            // -1 means no width has been set; WriteXml only saves widths above zero, so the
            // default is never written out.
            _width = -1;

            _filter = new C1OlapFilter(this);
            _filter.PropertyChanged += new PropertyChangedEventHandler(_filter_PropertyChanged);

            _style = new C1OlapFieldStyle(this);
            _styleHigh = new C1OlapConditionalFieldStyle(this, true);
            _styleLow = new C1OlapConditionalFieldStyle(this, false);

            // Defaults depend on the column type: numeric columns are summed and shown as whole
            // numbers with separators, dates use the short date pattern, anything else is counted
            // with no format.
            if (Types.IsNumeric(Type))
            {
                _format = "n0";
                _subtotal = Subtotal.Sum;
            }
            else
            {
                _format = Type == typeof(DateTime) ? "d" : String.Empty;
                _subtotal = Subtotal.Count;
            }
        }
        void _filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only events raised by this field's own filter are forwarded.
            if (sender == Filter)
            {
                OnPropertyChanged("Filter");
            }
        }

        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        public string Name
        {
            get { return _pd.Name; }
        }
        /// <summary>
        /// Gets or sets the caption of the field.
        /// </summary>
        /// <remarks>
        /// If the caption is empty, the field name is returned instead.
        /// </remarks>
        public string Caption
        {
            // An empty or null caption falls back to the field name, so this getter never returns
            // an empty caption unless the name is empty.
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
        /// Gets or sets the width of the field (in pixels).
        /// </summary>
        public int Width
        {
            get { return _width; }
            // Unlike the other settings, a width change raises no notification and does not
            // refresh the engine.
            set { _width = value; }
        }
        /// <summary>
        /// Gets the type of the underlying database column used by this field.
        /// </summary>
        public Type Type
        {
            get { return _pd.PropertyType; }
        }
        /// <summary>
        /// Gets or sets the <see cref="Subtotal"/> to apply to this field.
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
        /// Gets or sets the weight field used to calculate average values.
        /// </summary>
        public C1OlapField WeightField
        {
            get { return _weight; }
            set
            {
                if (_weight != value)
                {
                    _weight = value;
                    // The notification uses the name "Weight", not "WeightField", so listeners
                    // must match that string.
                    OnPropertyChanged("Weight");
                }
            }
        }
        /// <summary>
        /// Gets or sets the number format used to format values in this field.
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
        /// Gets a <see cref="C1OlapFieldStyle"/> object that represents the default field style.
        /// </summary>
        public C1OlapFieldStyle Style
        {
            get { return _style; }
        }
        /// <summary>
        /// Gets a <see cref="C1OlapConditionalFieldStyle"/> object that represents the style for
        /// cells that contain high values.
        /// </summary>
        public C1OlapConditionalFieldStyle StyleHigh
        {
            get { return _styleHigh; }
        }
        /// <summary>
        /// Gets a <see cref="C1OlapConditionalFieldStyle"/> object that represents the style for
        /// cells that contain low values.
        /// </summary>
        public C1OlapConditionalFieldStyle StyleLow
        {
            get { return _styleLow; }
        }

        // ** object model
        /// <summary>
        /// Gets a <see cref="C1OlapFilter"/> object that can be used to apply a filter to this field. 
        /// </summary>
        public C1OlapFilter Filter
        {
            get { return _filter; }
        }
        /// <summary>
        /// Gets or sets a value that determines whether this <see cref="C1OlapField"/> is active. 
        /// </summary>
        /// <remarks>
        /// A field is active when it belongs to the <see cref="C1OlapEngine.RowFields"/>,
        /// <see cref="C1OlapEngine.ColumnFields"/>, or <see cref="C1OlapEngine.ValueFields"/> collections.
        /// </remarks>
        public bool IsActive
        {
            get
            {
                // Activity is derived by searching the engine's pivot lists rather than being
                // stored, so it always reflects current list membership.
                return !(ParentList == null);
            }
            set
            {
                // Begin/End update wraps the add or remove so the list notifications trigger a
                // single engine refresh.
                _olap.BeginUpdate();
                C1OlapFieldList list = ParentList;
                if (value && list == null)
                {
                    // Activating a numeric field places it among the values; any other type
                    // becomes a row field. Setting true on an already active field leaves it where
                    // it is.
                    if (Types.IsNumeric(Type))
                    {
                        _olap.ValueFields.Add(this);
                    }
                    else
                    {
                        _olap.RowFields.Add(this);
                    }
                }
                else if (!value && list != null)
                {
                    list.Remove(this);
                }
                _olap.EndUpdate();
            }
        }
        /// <summary>
        /// Gets a list of unique values available in this <see cref="C1OlapField"/>.
        /// </summary>
        /// <returns>A sorted list of unique values available in this field.</returns>
        public virtual List<object> GetUniqueValues()
        {
            List<object> items = new List<object>();
            foreach (object val in _values)
            {
                items.Add(val);
            }
            // Values of mixed or non-comparable types make Sort throw; in that case the values are
            // returned in set order, unsorted.
            try
            {
                items.Sort();
            }
            catch { }
            return items;
        }
        /// <summary>
        /// Gets the parent OLAP engine that this <see cref="C1OlapField"/> belongs to.
        /// </summary>
        public C1OlapEngine OlapEngine
        {
            get { return _olap; }
        }
        /// <summary>
        /// Gets the collection of <see cref="C1OlapField"/> that currently contains this field,
        /// or <c>null</c> if this field is not active.
        /// </summary>
        public C1OlapFieldList ParentList
        {
            get
            {
                // The first list containing this field wins; list insertion refuses duplicates
                // only within one list, not across lists.
                foreach (C1OlapFieldList list in _olap.PivotLists)
                    if (list.Contains(this))
                        return list;
                return null;
            }
        }

        // ** property changed notification
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Occurs when a property of this <see cref="C1OlapField"/> changes. 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, e);
            // Every property change, including style and filter changes, asks the engine to
            // recalculate.
            _olap.Update();
        }
        internal void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        // ** persistence

        /// <summary>
        /// Writes an XML fragment representing the <see cref="C1OlapField"/>.
        /// </summary>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("Field");
            xw.WriteAttributeString("name", Name);
            xw.WriteAttributeString("subtotal", Subtotal.ToString());
            // The stored caption is written, not the Caption getter, so a caption that merely
            // falls back to the name is not saved.
            if (!string.IsNullOrEmpty(_caption))
            {
                xw.WriteAttributeString("caption", _caption);
            }
            if (!string.IsNullOrEmpty(Format))
            {
                xw.WriteAttributeString("format", Format);
            }
            if (Width > 0)
            {
                xw.WriteAttributeString("width", Width.ToString());
            }
            // The filter is always written; each style writes itself only when it is not empty.
            Filter.WriteXml(xw);
            Style.WriteXml(xw, "Style");
            StyleLow.WriteXml(xw, "StyleLow");
            StyleHigh.WriteXml(xw, "StyleHigh");
            xw.WriteEndElement();
        }
        /// <summary>
        /// Reads the caption, format, width and filter information for a 
        /// field from an <see cref="XmlReader"/>.
        /// </summary>
        /// <example>
        /// The structure of the incoming XML should match what 
        /// <see cref="WriteXml"/> generates, i.e. Caption, Format, Width, 
        /// Subtotal and Filter should each be stored in an XML attribute like this:
        /// 
        /// <code>
        /// <![CDATA[
        /// <Field name="Discount" caption="% Discount" format="n2" width="80" subtotal="Sum">
        ///  <Filter first10="Top" />
        /// </Field >
        /// ]]>
        /// </code>
        /// </example>
        public void ReadXml(XmlReader xr)
        {
            bool inField = false;
            // The loop reads until the closing Field element or the end of input. Note that
            // reading starts from the reader's current node before the first Read.
            for (bool done = false; !done; done = done || !xr.Read())
            {
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "Field")
                {
                    done = true;
                }
                else if (xr.NodeType == XmlNodeType.Element && xr.Name == "Field")
                {
                    inField = true;
                    // Filter is cleared when the Field element is found, so attributes that are
                    // absent keep their current values while the filter is always reset.
                    Filter.Clear();
                    if (xr.MoveToAttribute("caption"))
                    {
                        this.Caption = xr.Value;
                    }
                    if (xr.MoveToAttribute("format"))
                    {
                        this.Format = xr.Value;
                    }
                    if (xr.MoveToAttribute("width"))
                    {
                        // A width that is not an integer makes int.Parse throw and aborts the
                        // load.
                        this.Width = int.Parse(xr.Value);
                    }
                    if (xr.MoveToAttribute("subtotal"))
                    {
                        // The subtotal name is matched case-insensitively; an unknown name makes
                        // Enum.Parse throw.
                        this.Subtotal = (Subtotal)Enum.Parse(typeof(Subtotal), xr.Value, true);
                    }
                }
                else if (inField && xr.NodeType == XmlNodeType.Element && xr.Name == "Filter")
                {
                    // check whether this field has filter info
                    Filter.ReadXml(xr.ReadSubtree());
                }
                // style/format
                else if (inField && xr.NodeType == XmlNodeType.Element && xr.Name == "Style")
                {
                    Style.ReadXml(xr);
                }
                else if (inField && xr.NodeType == XmlNodeType.Element && xr.Name == "StyleHigh")
                {
                    StyleHigh.ReadXml(xr);
                }
                else if (inField && xr.NodeType == XmlNodeType.Element && xr.Name == "StyleLow")
                {
                    StyleLow.ReadXml(xr);
                }
            }
        }

        // ** implementation
        internal ValueSet<object> Values
        {
            get { return _values; }
        }
        internal virtual object GetValue(object dataObject)
        {
            return _pd.GetValue(dataObject);
        }
        internal object GetWeight(object dataObject)
        {
            // With no weight field every record weighs 1.0.
            return _weight == null ? 1.0 : _weight.GetValue(dataObject);
        }
        internal string GetCaption()
        {
            return !string.IsNullOrEmpty(Caption) ? Caption : Name;
        }
    }
}
