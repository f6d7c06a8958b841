using System;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace C1.Olap
{
    /// <summary>
    /// Represents a filter on an <see cref="C1OlapField"/> object.
    /// </summary>
    /// <remarks>
    /// <para>Filters are generated automatically based on the contents of the
    /// <see cref="C1OlapPanel"/> control and presented to the user to modify
    /// the shape of a pivot table.</para>
    /// 
    /// <para>The filter consists of two optional conditions and 
    /// a list of values to include.</para>
    /// 
    /// <para>The <see cref="ShowValues"/> property determines which values
    /// are to be included in the filter.</para>
    /// </remarks>
    public class C1OlapFilter : INotifyPropertyChanged
    {
        /// <summary>
        /// The field supplies the type used to decode XML parameters and show values, and the
        /// format used to build list box strings.
        /// </summary>
        private C1OlapField _field;
        private FilterCondition _cond1, _cond2;
        private bool _andConditions = true;
        private ValueSet<object> _showValues;
        private IEnumerable _values;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; while above zero, change notifications are held back
        /// and only _dirty is recorded.
        /// </summary>
        private int _updating;
        private bool _dirty;
        /// <summary>
        /// The UI culture is read once, when the type is first used, so later culture changes do
        /// not affect formatting here.
        /// </summary>
        private static CultureInfo _ci = CultureInfo.CurrentUICulture;

        #region ** object model

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapFilter"/> class.
        /// </summary>
        /// <param name="field">The field that this filter applies to.</param>
        public C1OlapFilter(C1OlapField field)
        {
            _field = field;
            _cond1 = new FilterCondition(this);
            _cond2 = new FilterCondition(this);
            // Changes inside either condition are raised from this filter as "Condition1" or
            // "Condition2", so listeners only need to watch the filter.
            _cond1.PropertyChanged += new PropertyChangedEventHandler(_cond_PropertyChanged);
            _cond2.PropertyChanged += new PropertyChangedEventHandler(_cond_PropertyChanged);
        }
        void _cond_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(sender == Condition1 ? "Condition1" : "Condition2");
        }

        /// <summary>
        /// Applies this filter to a value.
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <returns>A boolean indicating whether the value passes this filter.</returns>
        public bool Apply(object value)
        {
            // check show values
            if (_showValues != null && value != null && !_showValues.Contains(value)) 
            {
                return false;
            }

            // check custom conditions
            if (_cond1.Operator != ConditionOperator.None)
            {
                if (_cond2.Operator != ConditionOperator.None)
                {
                    var b1 = _cond1.Apply(value);
                    var b2 = _cond2.Apply(value);
                    return _andConditions
                        ? b1 && b2
                        : b1 || b2;
                }
                else
                {
                    return _cond1.Apply(value);
                }
            }
            else if (value == null && _showValues != null && _cond2.Operator == ConditionOperator.None)
            {
                return false; // if value is null, with a value list and no conditions, filter out
            }
            else
            {
                return _cond2.Apply(value);
            }
        }
        /// <summary>
        /// Clears this filter.
        /// </summary>
        public void Clear()
        {
            Condition1.Clear();
            Condition2.Clear();
            AndConditions = true;
            ShowValues = null;
        }
        /// <summary>
        /// Gets the <see cref="C1OlapField"/> that owns this filter.
        /// </summary>
        public C1OlapField Field
        {
            get { return _field; }
        }
        // make a copy of this filter
        internal C1OlapFilter Clone()
        {
            var f = new C1OlapFilter(Field);
            // The conditions are copied by value, so editing the clone's conditions leaves this
            // filter unchanged.
            f._cond1 = new FilterCondition(f, Condition1);
            f._cond2 = new FilterCondition(f, Condition2);
            f._cond1.PropertyChanged += new PropertyChangedEventHandler(f._cond_PropertyChanged);
            f._cond2.PropertyChanged += new PropertyChangedEventHandler(f._cond_PropertyChanged);
            f.AndConditions = AndConditions;
            // ShowValues returns a fresh array, so the clone gets its own set; Values is shared by
            // reference.
            f.ShowValues = ShowValues;
            f.Values = Values;
            return f;
        }
        #endregion

        #region ** PropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">Details about the property that changed.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // During a batch update only the first change is noted; EndUpdate then raises one
            // event with an empty property name.
            if (_updating > 0)
            {
                _dirty = true;
                return;
            }
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
            // Reaching here means the event was raised, or there were no listeners, so nothing is
            // pending.
            _dirty = false;
        }
        internal void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region ** internals

        // copy settings from another filter
        internal void Copy(C1OlapFilter source)
        {
            // Batching turns up to six property changes into one notification, raised by
            // EndUpdate.
            BeginUpdate();
            AndConditions = source.AndConditions;
            Condition1.Operator = source.Condition1.Operator;
            Condition1.Parameter = source.Condition1.Parameter;
            Condition2.Operator = source.Condition2.Operator;
            Condition2.Parameter = source.Condition2.Parameter;
            ShowValues = source.ShowValues;
            EndUpdate();
        }
        #endregion

        #region ** public properties
        /// <summary>
        /// Gets a <see cref="FilterCondition"/> that specifies that items to include.
        /// Called Condition 1 in the Excel 2007 filter dialog.
        /// </summary>
        public FilterCondition Condition1
        {
            get { return _cond1; }
        }
        /// <summary>
        /// Gets a <see cref="FilterCondition"/> that specifies that items to include.
        /// Called Condition 2 in the Excel 2007 filter dialog.
        /// </summary>
        public FilterCondition Condition2
        {
            get { return _cond2; }
        }
        /// <summary>
        /// Gets or sets a value that determines whether both conditions need to bet true
        /// for the filter to pass (And) or just one of them (Or).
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
        /// Gets a value that determines whether either condition is active.
        /// </summary>
        public bool IsCustomFilterActive
        {
            get { return Condition1.IsActive || Condition2.IsActive; }
        }
        /// <summary>
        /// Gets a value that determines whether the filter is currently active.
        /// </summary>
        public bool IsActive
        {
            // An empty ShowValues array still counts as active, and it filters out every non-null
            // value.
            get { return IsCustomFilterActive || ShowValues != null; }
        }
        /// <summary>
        /// Gets or sets an array containing the values that pass this filter;
        /// Gets <b>null</b> if all values pass.
        /// </summary>
        public object[] ShowValues
        {
            get
            {
                // A copy is built on each get, so callers cannot change the internal set through
                // the returned array.
                if (_showValues != null)
                {
                    var list = new List<object>();
                    foreach (object value in _showValues)
                    {
                        list.Add(value);
                    }
                    return list.ToArray();
                }
                return null;
            }
            set 
            {
                // The set is rebuilt only when the contents differ, ignoring order, so reassigning
                // the same values raises no event.
                if (!SameValues(_showValues, value))
                {
                    _showValues = null;
                    if (value != null)
                    {
                        _showValues = new ValueSet<object>();
                        foreach (var v in value)
                        {
                            _showValues.Add(v);
                        }
                    }
                    OnPropertyChanged("ShowValues");
                }
            }
        }
        /// <summary>
        /// Gets or sets the selected values in the filter editor.
        /// </summary>
        public IEnumerable Values
        {
            get { return _values; }
            set { _values = value; }
        }
        #endregion

        #region ** xml support
        /// <summary>
        /// Writes an XML representation of this <see cref="C1OlapFilter"/>.
        /// </summary>
        public void WriteXml(XmlWriter xw)
        {
            // An inactive filter writes nothing, so a missing Filter element on load leaves the
            // filter cleared.
            if (IsActive)
            {
                xw.WriteStartElement("Filter");
                if (IsCustomFilterActive)
                {
                    // write conditions if they are active
                    WriteXml(xw, "Condition1", Condition1, false);
                    // The "and" flag is written only on the second condition, and only when both
                    // are active and the mode is Or; readers assume And when it is absent.
                    WriteXml(xw, "Condition2", Condition2, Condition1.IsActive);
                }

                // write show values if there are any
                var sv = ShowValues;
                if (sv != null)
                {
                    xw.WriteStartElement("ShowValues");
                    // An empty ShowValues element is still written, so "show nothing" survives a
                    // round trip and is not read back as "show all".
                    if (sv.Length > 0)
                    {
                        foreach (var value in ShowValues)
                        {
                            xw.WriteStartElement("ShowValue");
                            xw.WriteAttributeString("value", EncodeValue(value));
                            xw.WriteEndElement();
                        }
                    }
                    xw.WriteEndElement();
                }

                // done
                xw.WriteEndElement();
            }
        }
        void WriteXml(XmlWriter xw, string name, FilterCondition condition, bool saveAndCondition)
        {
            if (condition.IsActive)
            {
                xw.WriteStartElement(name);
                // Values are written in the invariant culture so that DecodeValue, which also uses
                // the invariant culture, can read them on any machine.
                xw.WriteAttributeString("op", EncodeValue(condition.Operator));
                xw.WriteAttributeString("parm", EncodeValue(condition.Parameter));
                if (saveAndCondition && !AndConditions)
                {
                    xw.WriteAttributeString("and", EncodeValue(AndConditions));
                }
                xw.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads an XML representation of this <see cref="C1OlapFilter"/>.
        /// </summary>
        public void ReadXml(XmlReader xr)
        {
            // clear filter
            this.Clear();

            // read filter
            bool done = false;
            // The reader must be on or inside the Filter element; the loop ends at the matching
            // end element or at the end of input.
            while (!done)
            {
                switch (xr.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (xr.Name)
                        {
                            case "Condition1": ReadXmlCondition(xr, Condition1); break;
                            case "Condition2": ReadXmlCondition(xr, Condition2); break;
                            // A subtree reader keeps ReadXmlShowValues from moving past the end of
                            // the ShowValues element on the outer reader.
                            case "ShowValues": ReadXmlShowValues(xr.ReadSubtree()); break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (xr.Name == "Filter")
                        {
                            return;
                        }
                        break;
                }
                done = !xr.Read();
            }
        }
        void ReadXmlCondition(XmlReader xr, FilterCondition condition)
        {
            // MoveToAttribute moves the reader onto the attribute, but xr.Name then holds the
            // attribute name, so no extra element matches are triggered.
            if (xr.MoveToAttribute("op"))
            {
                condition.Operator = (ConditionOperator)DecodeValue(xr.Value, typeof(ConditionOperator));
            }

            if (xr.MoveToAttribute("parm"))
            {
                // The parameter is decoded to the field's type so that CompareTo compares like
                // with like, for example 5 against 10 as numbers rather than "5" against "10" as
                // text.
                condition.Parameter = DecodeValue(xr.Value, Field.Type);
            }

            if (xr.MoveToAttribute("and"))
            {
                AndConditions = (bool)DecodeValue(xr.Value, typeof(bool));
            }
        }
        void ReadXmlShowValues(XmlReader xr)
        {
            // Values are collected before ShowValues is set once, giving a single change
            // notification.
            var arr = new List<object>();
            bool done = false;
            while (!done)
            {
                if (xr.NodeType == XmlNodeType.Element &&
                xr.Name == "ShowValue" &&
                xr.MoveToAttribute("value"))
                {
                    arr.Add(DecodeValue(xr.Value, Field.Type));
                }
                if (xr.NodeType == XmlNodeType.EndElement &&
                    xr.Name == "ShowValues")
                {
                    break;
                }
                done = !xr.Read();
            }
            // A ShowValues element with no children yields an empty array, which means no values
            // are shown, not null.
            ShowValues = arr.ToArray();
        }
        #endregion

        #region ** private stuff
        /// <summary>
        /// Maps each distinct display string to whether it is checked; with no ShowValues, every
        /// entry is true.
        /// </summary>
        internal Dictionary<string, bool> GetListBoxValues()
        {
            string format = Field != null ? Field.Format : null;

            ValueSet<object> showValues = null;
            if (ShowValues != null)
            {
                showValues = new ValueSet<object>();
                string v;
                foreach (object item in ShowValues)
                {
                    // Show values are formatted exactly as GetUniqueValues does, so both sides of
                    // the Contains lookup compare equal strings.
                    v = !string.IsNullOrEmpty(format) && item is IFormattable ? ((IFormattable)item).ToString(format, _ci) : item.ToString();
                    showValues.Add(v);
                }
            }

            var dct = new Dictionary<string, bool>();
            foreach (string value in GetUniqueValues())
            {
                dct[value] = showValues == null || showValues.Contains(value);
            }
            return dct;
        }
        /// <summary>
        /// Bool and enum fields list every possible value; other fields use the editor's Values,
        /// falling back to the field's values.
        /// </summary>
        ValueSet<object> GetUniqueValues()
        {
            var ret = new ValueSet<object>();
            if (Field != null)
            {
                var fld = Field;
                Type type = fld.Type;
                string format = fld.Format;
                if (type == typeof(bool))
                {
                    ret.Add(true);
                    ret.Add(false);
                }
                else if (type.IsEnum)
                {
                    foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public))
                    {
                        ret.Add(field.GetValue(null));
                    }
                }
                else
                {
                    // Values set on the filter take precedence over the field's own values.
                    var values = Values != null ? Values : fld.Values;
                    if (values != null)
                    {
                        foreach (var value in values)
                        {
                            ret.Add(value);
                        }
                    }
                    if (Types.IsComparable(type))
                    {
                        // Sorting happens on the raw values before they become strings, so 2 sorts
                        // before 10.
                        ret.Sort();
                    }
                }

                // unique values are compared as strings, convert all to string now
                {
                    // Formatting can map several values to one string, for example dates shown as
                    // "MMM"; adding to the set keeps only the first of them, in sorted order.
                    var values = ret.ToList();
                    ret.Clear();
                    string v;
                    foreach (var value in values)
                    {
                        // A null value here would throw, because ToString is called on it.
                        v = !string.IsNullOrEmpty(format) && value is IFormattable ? ((IFormattable)value).ToString(format, _ci) : value.ToString();
                        ret.Add(v);
                    }
                }
            }
            return ret;
        }
		
        static string EncodeValue(object value)
        {
            if (value == null)
            {
                // Null is written as an empty string; DecodeValue turns an empty string back into
                // null only for nullable types.
                return string.Empty;
            }
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
        static object DecodeValue(string text, Type type)
        {
            // Text, object and LightSwitch entity types are kept as the raw string, with no
            // conversion.
            if (type == null || type == typeof(object) || type == typeof(string) || type.Namespace == "LightSwitchApplication")
            {
                return text;
            }
            if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                if (string.IsNullOrEmpty(text))
                {
                    return null;
                }
                type = Nullable.GetUnderlyingType(type);
            }
            if (type.IsEnum)
            {
                // Enums are parsed ignoring case, and either names or numeric strings are
                // accepted.
                return Enum.Parse(type, text, true);
            }
            // Malformed text throws a FormatException here, and that exception reaches ReadXml.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        static bool SameValues(ValueSet<object> arr1, object[] arr2)
        {
            if (arr1 == null && arr2 == null)
            {
                return true;
            }
            // This compares counts and membership, so order does not matter; because the set has
            // no duplicates, an array with duplicates can differ in count.
            if (arr1 != null && arr2 != null && arr1.Count == arr2.Length)
            {
                for (int i = 0; i < arr2.Length; i++)
                {
                    if (!arr1.Contains(arr2[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        private void BeginUpdate()
        {
            _updating++;
        }
        private void EndUpdate()
        {
            _updating--;
            // Only the outermost EndUpdate raises the held-back change.
            if (_updating <= 0 && _dirty)
            {
                OnPropertyChanged(string.Empty);
            }
        }
        #endregion
    }
    /// <summary>
    /// Represents a filter condition.
    /// </summary>
    /// FilterCondition-> Filter.Condition1 and Filter.Condition 2
    public class FilterCondition : INotifyPropertyChanged
    {
        /// <summary>
        /// Ordering and text-matching operators use culture-aware case-insensitive comparison,
        /// while Equals and NotEquals use ordinal case-insensitive comparison.
        /// </summary>
        const StringComparison STR_CMP = StringComparison.InvariantCultureIgnoreCase;
        private C1OlapFilter _filter;
        private ConditionOperator _op;
        private object _parm;

        #region ** object model
        internal FilterCondition(C1OlapFilter filter, FilterCondition cond)
        {
            _filter = filter;
            if (cond != null)
            {
                _parm = cond.Parameter;
                _op = cond.Operator;
            }
        }
        internal FilterCondition(C1OlapFilter filter) : this(filter, null) { }
        /// <summary>
        /// Gets a value that determines whether this condition is active.
        /// </summary>
        public bool IsActive
        {
            // Both an operator and a parameter are required; an operator with a null parameter is
            // inactive and passes every value.
            get { return _parm != null && _op != ConditionOperator.None; }
        }
        /// <summary>
        /// Gets or sets the condition to test.
        /// </summary>
        public ConditionOperator Operator
        {
            get { return _op; }
            set
            {
                if (value != _op)
                {
                    _op = value;
                    OnPropertyChanged("Operator");
                }
            }
        }
        /// <summary>
        /// Gets or sets the condition's parameter.
        /// </summary>
        public object Parameter
        {
            get { return _parm; }
            set
            {
                // This is reference comparison on object, so boxed values that are equal still
                // count as a change and raise the event.
                if (value != _parm)
                {
                    _parm = value;
                    OnPropertyChanged("Parameter");
                }
            }
        }
        /// <summary>
        /// Clears this filter condition.
        /// </summary>
        public void Clear()
        {
            Operator = ConditionOperator.None;
            Parameter = null;
        }

        /// <summary>
        /// Applies this condition to a value.
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <returns>A boolean indicating whether the value meets this condition.</returns>
        public bool Apply(object value)
        {
            // if there are no parameters, the condition succeeds
            if (_parm == null || _op == ConditionOperator.None)
            {
                return true;
            }

            // compare values
            switch (_op)
            {
                case ConditionOperator.None: return true;
                case ConditionOperator.Equals: return CompareTo(value, _parm, StringComparison.OrdinalIgnoreCase) == 0;
                case ConditionOperator.NotEquals: return CompareTo(value, _parm, StringComparison.OrdinalIgnoreCase) != 0;
                case ConditionOperator.GreaterThan: return CompareTo(value, _parm, STR_CMP) > 0;
                case ConditionOperator.LessThan: return CompareTo(value, _parm, STR_CMP) < 0;
                case ConditionOperator.GreaterThanOrEqualTo: return CompareTo(value, _parm, STR_CMP) >= 0;
                case ConditionOperator.LessThanOrEqualTo: return CompareTo(value, _parm, STR_CMP) <= 0;
                // Null values are treated as empty text, so DoesNotContain passes them unless the
                // parameter is empty.
                case ConditionOperator.Contains: return (value != null ? value.ToString() : string.Empty).IndexOf(_parm.ToString(), STR_CMP) > -1;
                case ConditionOperator.DoesNotContain: return (value != null ? value.ToString() : string.Empty).IndexOf(_parm.ToString(), STR_CMP) < 0;
                case ConditionOperator.BeginsWith: return (value != null ? value.ToString() : string.Empty).StartsWith(_parm.ToString(), STR_CMP);
                case ConditionOperator.EndsWith: return (value != null ? value.ToString() : string.Empty).EndsWith(_parm.ToString(), STR_CMP);
                default:
                        return true;
			}
		}
		static int CompareTo(object v1, object v2, StringComparison strCmp)
        {
            // When the value is a string, the parameter is compared as text even if it is a
            // number.
            string s1 = v1 as string;

            if (s1 != null)
            {
                return string.Compare(s1, v2.ToString(), strCmp);
            }
            // A decimal value is converted to double when the other side is not decimal, so
            // decimal 1.5 can be compared with double 1.5; IComparable would throw on mixed types.
            if (v1 is decimal && !(v2 is decimal))
            {
                v1 = Convert.ChangeType(v1, typeof(double), CultureInfo.CurrentCulture); // decimal to double
            }
            else if (v2 is decimal && !(v1 is decimal))
            {
                v2 = Convert.ChangeType(v2, typeof(double), CultureInfo.CurrentCulture); // decimal to double
            }
            try
            {
                // A null value compared with a text parameter becomes the empty string; other
                // values that are not comparable fall back to their ToString text.
                IComparable c1 = ((v1 == null && v2 is string) ? string.Empty : v1) as IComparable ?? ((v1 == null && v2 is string) ? string.Empty : v1).ToString(); ;
                return c1.CompareTo(v2);
            }
            catch (Exception)
            {
                // When the types cannot be compared directly, compare as numbers if both sides
                // convert to double, else compare their text.
                double d1, d2;
                if (double.TryParse(Convert.ToString(v1, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d1) &&
                    double.TryParse(Convert.ToString(v2, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d2))
                {
                    return d1.CompareTo(d2);
                }
                return string.Compare(Convert.ToString(v1), Convert.ToString(v2), strCmp);
            }
        }
        #endregion

        #region ** PropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">Details about the property that changed.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        internal void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
