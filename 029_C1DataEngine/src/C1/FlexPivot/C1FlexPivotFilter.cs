using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.FlexPivot.Internal;
using System.Xml;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;

namespace C1.FlexPivot
{
    /// <summary>
    /// Contains information about a filter that can be applied to a <see cref="C1FlexPivotField"/>. 
    /// </summary>
    /// <remarks>
    /// <para>Pivot filters let applications exclude unwanted items from the final
    /// pivot table report. They are conceptually similar to filters in Excel's 
    /// PivotTables.</para> 
    /// 
    /// <para>The <see cref="ShowValues"/> property lists the values that should
    /// be included in the report.</para>
    /// 
    /// <para>The <see cref="Condition1"/> and <see cref="Condition2"/> properties
    /// are related to each other by the <see cref="AndConditions"/> property. If 
    /// conditions are to be logically and-ed together, both conditions must evaluate
    /// to true for an item to be included. If conditions are to be logically or-ed
    /// together, an item will be included if either of the conditions evaluates to true.
    /// Unspecified conditions always evaluate to true, regardless of the 
    /// <see cref="AndConditions"/> property value.</para>
    /// </remarks>
    public class C1FlexPivotFilter : INotifyPropertyChanged
    {
        //--------------------------------------------------------------
        // ** fields
        C1FlexPivotField _field;
        /// <summary>
        /// Defaults to true, so a saved filter records the "and" attribute only when it is false.
        /// </summary>
        bool _andConditions = true;
        FilterCondition _cond1;
        FilterCondition _cond2;
        /// <summary>
        /// Null means there is no value list, so every value passes this stage. An empty set hides
        /// every non-null value.
        /// </summary>
        ValueSet<object> _showValues;
        IEnumerable _values;
        /// <summary>
        /// Nesting depth of BeginUpdate calls. While it is above zero, notifications are held back
        /// and only _dirty is set.
        /// </summary>
        int _updating;
        bool _dirty;

        // ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlexPivotFilter"/> class.
        /// </summary>
        /// <param name="field">Field to which the filter is applied.</param>
        public C1FlexPivotFilter(C1FlexPivotField field)
        {
            _field = field;
            _cond1 = new FilterCondition(this);
            _cond2 = new FilterCondition(this);
            // Condition changes are raised again on this filter as "Condition1" or "Condition2",
            // so listeners need only subscribe to the filter.
            _cond1.PropertyChanged += _cond_PropertyChanged;
            _cond2.PropertyChanged += _cond_PropertyChanged;
        }
        void _cond_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(sender == Condition1 ? "Condition1" : "Condition2");
        }

        /// <summary>
        /// Applies the filter to a value and returns true if the value matches the filter.
        /// </summary>
        /// <param name="value">Value to evaluate.</param>
        /// <returns>True if value passes the filter.</returns>
        /// <remarks>
        /// This method applies the value inclusion filter and the conditions.
        /// </remarks>
        public bool Apply(object value)
        {
            // value inclusion filter (check first, it's faster, and provides what users see)
            if (_showValues != null && value != null && !_showValues.Contains(value))
            {
                // Only a non-null value missing from the list is rejected here. Null values are
                // never rejected by the list and go on to the conditions.
                return false;
            }

            // conditional filters
            if (Condition1.Operator != ConditionOperator.None)
            {
                // With both conditions active, AndConditions decides how they combine. With only
                // one active, that one decides alone and AndConditions is ignored.
                if (Condition2.Operator != ConditionOperator.None)
                {
                    bool b1 = Condition1.Apply(value);
                    bool b2 = Condition2.Apply(value);
                    return AndConditions ? b1 && b2 : b1 || b2;
                }
                else
                {
                    return Condition1.Apply(value);
                }
            }
            else if (value == null && _showValues != null && Condition2.Operator == ConditionOperator.None)
            {
                // A value list without conditions rejects null values. Non-null values reach
                // Condition2.Apply, which returns true for None.
                return false;
            }
            else
            {
                // Only Condition2 is active.
                return Condition2.Apply(value);
            }
        }
        /// <summary>
        /// Clears all the filter conditions. 
        /// </summary>
        public void Clear()
        {
            // Resets AndConditions to true and ShowValues to null. ReadXml relies on this for
            // attributes and elements missing from the XML.
            Condition1.Clear();
            Condition2.Clear();
            AndConditions = true;
            ShowValues = null;
        }

        // ** object model 

        /// <summary>
        /// Gets the <see cref="C1FlexPivotField"/> object to which the filter is applied.
        /// You can retrieve the field name from this object.
        /// </summary>
        public C1FlexPivotField Field 
        {
            get { return _field; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1FlexPivotFilter Clone()
        {
            var f = new C1FlexPivotFilter(Field); // ** note: creates empty Condition1/Condition2
            // The copies take the operator and the Parameter reference from this filter's
            // conditions.
            f._cond1 = new FilterCondition(f, Condition1);
            f._cond2 = new FilterCondition(f, Condition2);
            f._cond1.PropertyChanged += f._cond_PropertyChanged;
            f._cond2.PropertyChanged += f._cond_PropertyChanged;
            f.AndConditions = AndConditions;
            f.ShowValues = ShowValues;
            // Values is passed by reference, so both filters see the same list.
            f.Values = Values;
            return f;
        }

        /// <summary>
        /// Occurs when a <see cref="C1FlexPivotFilter"/> property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // delay notifications while updating
            if (_updating > 0)
            {
                // Marks that something changed. EndUpdate raises a single notification once the
                // outermost update ends.
                _dirty = true;
                return;
            }

            // raise event
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
            _dirty = false;
        }
        internal void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Copy(C1FlexPivotFilter source)
        {
            // Groups the changes below into one notification with an empty property name, which
            // means all properties changed.
            BeginUpdate();
            this.AndConditions = source.AndConditions;

            this.Condition1.Operator = source.Condition1.Operator;
            // Parameter is assigned by reference.
            this.Condition1.Parameter = source.Condition1.Parameter;

            this.Condition2.Operator = source.Condition2.Operator;
            this.Condition2.Parameter = source.Condition2.Parameter;

            this.ShowValues = source.ShowValues;
            EndUpdate();
        }

        //--------------------------------------------------------------

        /// <summary>
        /// Gets an object used to define the first condition of this filter.      
        /// </summary>
        public FilterCondition Condition1
        {
            get { return _cond1; }
        }

        /// <summary>
        /// Gets an object used to define the second condition of this filter.      
        /// </summary>
        public FilterCondition Condition2
        {
            get { return _cond2; }
        }

        /// <summary>
        /// Gets or sets a value determining how the two conditions should be 
        /// combined (false = or-ed, true = and-ed).
        /// </summary>
        public bool AndConditions
        {
            get { return _andConditions; }
            set 
            {
                if (value != _andConditions) 
                {
                    _andConditions = value;
                    OnPropertyChanged("AndConditions");
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the custom filter conditions are active.
        /// </summary>
        public bool IsCustomFilterActive
        {
            get { return Condition1.IsActive || Condition2.IsActive; }
        }

        /// <summary>
        /// Gets a value that indicates whether this filter is active (has conditions 
        /// or valid values).
        /// </summary>
        public bool IsActive
        {
            // An empty ShowValues array still counts as active, because it hides every non-null
            // value.
            get { return IsCustomFilterActive || ShowValues != null; }
        }

        //--------------------------------------------------------------

        /// <summary>
        /// Gets or sets an array containing the values that should <b>not</b> be filtered.
        /// </summary>
        /// <remarks>
        /// If <see cref="ShowValues"/> is null, all values are included.  
        /// Values not in the <see cref="ShowValues"/> result in the items 
        /// being filtered (hidden).
        /// </remarks>
        public Object[] ShowValues
        {
            get 
            {
                if (_showValues != null)
                {
                    // Each call returns a new array, so editing it does not change the filter.
                    // Assign the property to update it.
                    var list = new List<object>();
                    foreach (var item in _showValues)
                        list.Add(item);
                    return list.ToArray();
                }
                return null;
            }
            set 
            {
                // The comparison ignores order, so assigning the same values again raises no
                // event.
                if (!SameValues(_showValues, value))
                {
                    _showValues = null;
                    if (value != null)
                    {
                        _showValues = new ValueSet<object>();
                        foreach (var item in value)
                            _showValues.Add(item);
                    }
                    OnPropertyChanged("ShowValues");
                }
            }
        }

        /// <summary>
        /// Gets or sets the list of predefined values the filter should display.
        /// </summary>
        /// <remarks>
        /// The engine keeps a list of unique values in the column. This list is passed to 
        /// the filter via this property.
        /// </remarks>
        public IEnumerable Values
        {
            get { return _values; }
            set { _values = value; }
        }

        //--------------------------------------------------------------

        /// <summary>
        /// Writes the contents of this filter to an XML writer.
        /// </summary>
        /// <param name="xw">XML writer.</param>
        public void WriteXml(XmlWriter xw)
        {
            // An inactive filter writes no Filter element at all.
            if (IsActive)
            {
                xw.WriteStartElement("Filter");

                // conditions
                if (IsCustomFilterActive)
                {
                    WriteXml(xw, "Condition1", Condition1, false);
                    // Only Condition2 carries the "and" attribute, and only when Condition1 is
                    // also active, because the join matters only when both are active.
                    WriteXml(xw, "Condition2", Condition2, Condition1.IsActive);
                }

                // show values
                var showValues = ShowValues;
                if (showValues != null)
                {
                    xw.WriteStartElement("ShowValues");
                    // An empty ShowValues element is still written, so "hide all" reads back as an
                    // empty array rather than null.
                    if (showValues.Length > 0)
                    {
                        foreach (var sv in ShowValues)
                        {
                            xw.WriteStartElement("ShowValue");
                            xw.WriteAttributeString("value", EncodeValue(sv));
                            xw.WriteEndElement(); // ShowValue
                        }
                    }
                    xw.WriteEndElement(); // ShowValues
                }

                // done
                xw.WriteEndElement(); // Filter
            }
        }
        void WriteXml(XmlWriter xw, string name, FilterCondition condition, bool saveAndCondition)
        {
            if (condition.IsActive)
            {
                xw.WriteStartElement(name);
                xw.WriteAttributeString("op", EncodeValue(condition.Operator));
                if (condition.Parameter != null && condition.Parameter != DBNull.Value)
                {
                    xw.WriteAttributeString("parm", EncodeValue(condition.Parameter));
                }
                // Clear restores true as the default, so only false needs to be stored.
                if (saveAndCondition && !AndConditions)
                {
                    xw.WriteAttributeString("and", EncodeValue(AndConditions));
                }
                xw.WriteEndElement(); // Condition1 or Condition2
            }
        }

        /// <summary>
        /// Reads the contents of this filter from an XML reader.
        /// </summary>
        /// <param name="xr">XML reader.</param>
        public void ReadXml(XmlReader xr)
        {
            // Resets first, so anything absent from the XML reads back as its default.
            Clear();

            bool done = false;
            while (!done)
            {
                switch (xr.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (xr.Name)
                        {
                            case "Condition1":
                                ReadXmlCondition(xr, Condition1);
                                break;
                            case "Condition2":
                                ReadXmlCondition(xr, Condition2);
                                break;
                            case "ShowValues":
                                // ReadSubtree limits the nested read to the ShowValues element, so
                                // this loop resumes after it.
                                ReadXmlShowValues(xr.ReadSubtree());
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (xr.Name == "Filter")
                        {
                            // Stops at the filter's own end tag. Otherwise the loop runs until the
                            // reader is exhausted.
                            return;
                        }
                        break;
                }
                done = !xr.Read();
            }
        }
        void ReadXmlCondition(XmlReader xr, FilterCondition condition)
        {
            if (xr.MoveToAttribute("op"))
            {
                condition.Operator = (ConditionOperator)DecodeValue(xr.Value, typeof(ConditionOperator));
            }
            if (xr.MoveToAttribute("parm"))
            {
                // The parameter is decoded to the field's type so the conditions compare typed
                // values. For example, "1.5" becomes 1.5 for a double field.
                condition.Parameter = DecodeValue(xr.Value, Field.Type);
            }
            if (xr.MoveToAttribute("and"))
            {
                AndConditions = (bool)DecodeValue(xr.Value, typeof(bool));
            }
        }
        void ReadXmlShowValues(XmlReader xr)
        {
            var list = new List<object>();
            bool done = false;
            while (!done && xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element &&
                    xr.Name == "ShowValue" &&
                    xr.MoveToAttribute("value"))
                {
                    list.Add(DecodeValue(xr.Value, Field.Type));
                }
                else if (xr.NodeType == XmlNodeType.EndElement &&
                    xr.Name == "ShowValues")
                {
                    break;
                }
            }
            // Always assigns an array, even an empty one, so the presence of a ShowValues element
            // means a value list exists.
            ShowValues = list.ToArray();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<string, bool> GetListBoxValues()
        {
            Exception ex;
            return GetListBoxValues(out ex);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<string, bool> GetListBoxValues(out Exception ex)
        {
            ex = null;

            // get formatted ShowValues set
            var format = Field != null ? Field.Format : null;
            var lookup = Field != null ? Field.Lookup : null;
            ValueSet<object> showValues = null;
            if (ShowValues != null)
            {
                showValues = new ValueSet<object>();
                foreach (var value in ShowValues)
                {
                    // convert to lookup and format
                    var value2 = lookup != null && lookup.ContainsKey(value) ? lookup[value] : value;
                    // Maps each value through the lookup and the format exactly as GetUniqueValues
                    // does, so these strings match the keys of the result.
                    var value3 = !string.IsNullOrEmpty(format) && value2 is IFormattable
                        ? ((IFormattable)value2).ToString(format, _ci)
                        : value2.ToString();
                    showValues.Add(value3);
                }
            }

            // build showValues list
            var result = new Dictionary<string, bool>();
            var uniqueValues = GetUniqueValues(out ex);
            foreach (string item in uniqueValues)
            {
                // Every item is checked when ShowValues is null.
                result[item] = showValues == null || showValues.Contains(item);
            }
            return result;
        }
        ValueSet<object> GetUniqueValues(out Exception ex)
        {
            ex = null;
            ValueSet<object> values = new ValueSet<object>();
            if (Field != null)
            {
                var field = Field;
                var type = field.Type;
                var format = field.Format;
                var lookup = field.Lookup;

                // Bool and enum fields list every possible value, not just the values that occur
                // in the data.
                if (type == typeof(bool))
                {
                    values.Add(true);
                    values.Add(false);
                }
                else if (type.IsEnum)
                {
                    foreach (var fi in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        values.Add(fi.GetValue(null));
                    }
                }
                else
                {
                    // use lookup values if available
                    if (lookup != null)
                    {
                        // Lookup values are display values and are sorted as strings.
                        type = typeof(string);
                        foreach (var value in lookup.Values)
                        {
                            values.Add(value);
                        }
                    }
                    else
                    {
                        // get list of values (distinct)
                        // - from the Values property in the filter
                        // - from the Values property in the field
                        // - from the engine
                        var list = Values != null
                            ? Values
                            : field.Values;
                        // An empty ValueSet is treated the same as a missing list.
                        if (list == null || (list is ValueSet<object> && ((ValueSet<object>)list).Count == 0))
                        {
                            list = field.FlexPivotEngine.GetUniqueValues(field, out ex, 1000000000, 1000);
                            if (list != null)
                            {
                                foreach (var item in list)
                                {
                                    // Stores the engine's values on the field so later calls skip
                                    // the engine.
                                    field.Values.Add(item); // ** actually add to the field 'values' list
                                }
                            }
                        }

                        // add values to output set
                        if (list != null)
                        {
                            foreach (var item in list)
                            {
                                values.Add(item); 
                            }
                        }
                    }

                    // sort if possible
                    if (Types.IsComparable(type))
                    {
                        // Sorting happens before formatting, so numbers and dates keep their
                        // natural order. For example, 2 stays ahead of 10, whereas the strings
                        // "10" and "2" would sort the other way.
                        values.Sort();
                    }
                }

                // apply format (numbers, dates, etc)
                var list2 = values.ToList();
                // The set is refilled with formatted strings, which GetListBoxValues uses as keys.
                values.Clear();
                foreach (var item in list2)
                {
                    var s = !string.IsNullOrEmpty(format) && item is IFormattable
                        ? ((IFormattable)item).ToString(format, _ci)
                        : item.ToString();
                    values.Add(s);
                }
            }
            return values;
        }

        //--------------------------------------------------------------
        // ** implementation

        // string representation of a value for XML serialization
        static string EncodeValue(object value)
        {
            if (value == null)
            {
                // Null is stored as empty text, which DecodeValue turns back into null for
                // Nullable types.
                return string.Empty;
            }
            if (value is IFormattable)
            {
                // Uses the invariant culture so DecodeValue reads the text back the same way on
                // any machine. For example, 1.5 is written as "1.5" even where the comma is the
                // decimal separator.
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
        // string representation to value
        static object DecodeValue(string text, Type type)
        {
            if (type == null || type == typeof(object) || type == typeof(string))
            {
                return text;
            }

            // allow deserializing 'join' filters from lightSwitch
            if (type.Namespace == "LightSwitchApplication")
            {
                return text;
            }
            
            // handle Nullable<xxx>
            if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                if (string.IsNullOrEmpty(text))
                {
                    // Empty text stands for null.
                    return null;
                }
                type = Nullable.GetUnderlyingType(type);
            }
            
            // handle enums
            if (type.IsEnum)
            {
                // Parses the enum name written by EncodeValue, ignoring case.
                return Enum.Parse(type, text, true);
            }

            // change to specified type
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        static bool SameValues(ValueSet<object> arr1, object[] arr2)
        {
            if (arr1 == null && arr2 == null) return true;
            if (arr1 != null && arr2 != null && arr1.Count == arr2.Length)
            {
                for (int i = 0; i < arr2.Length; i++)
                {
                    // The counts must match and each new value must be in the current set. Order
                    // does not matter.
                    if (!arr1.Contains(arr2[i])) return false;
                }
                return true;
            }
            return false;
        }

        // support for updates
        void BeginUpdate()
        {
            _updating++;
        }
        void EndUpdate()
        {
            _updating--;
            // Only the outermost EndUpdate raises the pending notification.
            if (_updating <= 0 && _dirty)
            {
                OnPropertyChanged(string.Empty);
            }
        }
        /// <summary>
        /// The culture is read once, when the type is initialized, and is used to format the values
        /// listed for selection.
        /// </summary>
        static CultureInfo _ci = CultureInfo.CurrentCulture;
    }
}
