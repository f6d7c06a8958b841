using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace C1.Olap
{
    /// <summary>
    /// Represents a filter that can be applied to a <see cref="C1OlapField"/>.
    /// </summary>
    public class C1OlapFilter : INotifyPropertyChanged
    {
        private C1OlapField _field;
        // implementation
        private FilterCondition _condition1;
        private FilterCondition _condition2;
        /// <summary>
        /// Null means no value list is in force and every value passes that check; an empty set
        /// rejects every non-null value.
        /// </summary>
        private ValueSet<object> _values;
        private bool andConditions = true;
        private IEnumerable _fieldValues;
        /// <summary>
        /// Captured once for the whole type, so value lists are formatted with the culture current
        /// when the type was first used, not at each call.
        /// </summary>
        private static CultureInfo _culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapFilter"/> class.
        /// </summary>
        /// <param name="field">The <see cref="C1OlapField"/> that will apply the filter.</param>
        public C1OlapFilter(C1OlapField field)
        {
            _field = field;
            _condition1 = new FilterCondition(this);
            _condition2 = new FilterCondition(this);
            _condition1.PropertyChanged += new PropertyChangedEventHandler(_condition_PropertyChanged);
            _condition2.PropertyChanged += new PropertyChangedEventHandler(_condition_PropertyChanged);
        }
        void _condition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards a condition change as a filter change named after the condition that sent
            // it.
            RaisePropertyChanged(sender == Condition1 ? "Condition1" : "Condition2");
        }

        /// <summary>
        /// Returns True when the value is included in the filter.
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <returns>True when the value is included in the filter.</returns>
        public bool Apply(object value)
        {
            // check ShowValues list
            if (_values != null && value != null && !_values.Contains(value))
            {
                return false;
            }

            // check custom filter conditions
            if (Condition1.Operator != ConditionOperator.None)
            {
                // two conditions
                if (Condition2.Operator != ConditionOperator.None)
                {
                    bool result1 = Condition1.Apply(value);
                    bool result2 = Condition2.Apply(value);
                    // Both conditions are always evaluated before combining; AndConditions picks
                    // and/or.
                    return andConditions ? (result1 && result2) : (result1 || result2);
                }

                // one condition
                return Condition1.Apply(value);
            }

            // check condition 2
            if (value == null && _values != null && Condition2.Operator == ConditionOperator.None)
                return false;
            return Condition2.Apply(value);
        }
        /// <summary>
        /// Clears the filter.
        /// </summary>
        public void Clear()
        {
            Condition1.Clear();
            Condition2.Clear();
            // Each setter raises its own change event, so clearing can raise several events.
            AndConditions = true;
            ShowValues = null;
        }
        /// <summary>
        /// Gets the <see cref="C1OlapField"/> this filter applies to.
        /// </summary>
        public C1OlapField Field
        {
            get { return _field; }
        }

        // creates a copy of the filter bound to the same field.
        internal C1OlapFilter Clone()
        {
            var filter = new C1OlapFilter(Field);
            // The copies take Condition1 and Condition2 by value.
            filter._condition1 = new FilterCondition(filter, Condition1);
            filter._condition2 = new FilterCondition(filter, Condition2);
            filter._condition1.PropertyChanged += new PropertyChangedEventHandler(filter._condition_PropertyChanged);
            filter._condition2.PropertyChanged += new PropertyChangedEventHandler(filter._condition_PropertyChanged);
            filter.AndConditions = AndConditions;
            // ShowValues is rebuilt into a new set, so clone and original do not share the list;
            // Values is shared by reference.
            filter.ShowValues = ShowValues;
            filter.Values = Values;
            return filter;
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // defer events while updating filters
            if (_updateState > 0)
            {
                // Events raised inside BeginUpdate/EndUpdate are collapsed into one event raised
                // by EndUpdate.
                _deferEvents = true;
                return;
            }

            // raise event
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }

            // done
            _deferEvents = false;
        }
        internal void RaisePropertyChanged(string name)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(name));
        }

        private int _updateState;
        private bool _deferEvents;

        // called at the begining of an update
        // (e.g. copying a configuration from outside)
        private void BeginUpdate()
        {
            _updateState++;
        }

        // called at the end of an update
        private void EndUpdate()
        {
            _updateState--;
            if (_updateState <= 0 && _deferEvents)
            {
                // An empty property name signals that any property may have changed.
                RaisePropertyChanged(string.Empty);
            }
        }

        #endregion

        #region ** implementation

        /// <summary>
        /// Copies conditions and value list inside one update so listeners see a single change
        /// event.
        /// </summary>
        internal void CopyFrom(C1OlapFilter filter)
        {
            // MUST NOT CLEAR THE FILTER (it will lose ShowValues!)
            BeginUpdate();
            AndConditions = filter.AndConditions;
            Condition1.Operator = filter.Condition1.Operator;
            Condition1.Parameter = filter.Condition1.Parameter;
            Condition2.Operator = filter.Condition2.Operator;
            Condition2.Parameter = filter.Condition2.Parameter;
            ShowValues = filter.ShowValues;
            EndUpdate();
        }

        // filter conditions
        /// <summary>
        /// Gets a <see cref="FilterCondition"/> that represents the first condition in the filter.
        /// </summary>
        public FilterCondition Condition1
        {
            get { return _condition1; }
        }
        /// <summary>
        /// Gets a <see cref="FilterCondition"/> that represents the second condition in the filter.
        /// </summary>
        public FilterCondition Condition2
        {
            get { return _condition2; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the conditions should be combined using
        /// an 'and' or an 'or' operator.
        /// </summary>
        public bool AndConditions
        {
            get { return andConditions; }
            set
            {
                if (value != andConditions)
                {
                    andConditions = value;
                    RaisePropertyChanged("AndConditions");
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether this <see cref="C1OlapFilter"/> contains a custom condition.
        /// </summary>
        public bool IsCustomFilterActive
        {
            get { return Condition1.IsActive || Condition2.IsActive; }
        }
        /// <summary>
        /// Gets a value indicating whether this <see cref="C1OlapFilter"/> is in use.
        /// </summary>
        public bool IsActive
        {
            get { return IsCustomFilterActive || ShowValues != null; }
        }
        /// <summary>
        /// Gets or sets an array of the values included in this filter.
        /// </summary>
        /// <remarks>
        /// Set this property to null to include all values.
        /// </remarks>
        public object[] ShowValues
        {
            get 
            {
                if (_values != null)
                {
                    var list = new List<object>();
                    foreach (var value in _values) 
                        list.Add(value);
                    return list.ToArray();
                }
                return null;
            }
            set
            {
                // Assigning an array with the same members, in any order, raises no event.
                if (!IsEqual(_values, value))
                {
                    _values = null;
                    if (value != null)
                    {
                        _values = new ValueSet<object>();
                        foreach (var v in value) 
                            _values.Add(v);
                    }
                    RaisePropertyChanged("ShowValues");
                }
            }
        }

        /// <summary>
        /// Gets or sets the complete set of values for the underlying <see cref="C1OlapField"/>.
        /// </summary>
        public IEnumerable Values
        {
            get { return _fieldValues; }
            set { _fieldValues = value; }
        }

        // ** xml serialization
        /// <summary>
        ///  Serializes the current <see cref="C1OlapFilter"/>.
        /// </summary>
        /// <param name="xw">An <see cref="XmlWriter"/> object writing to the output stream.</param>
        public void WriteXml(XmlWriter xw)
        {
            // An inactive filter writes nothing, not even an empty Filter element; ReadXml then
            // must cope with no element.
            if (IsActive)
            {
                xw.WriteStartElement("Filter");

                if (IsCustomFilterActive)
                {
                    WriteCondition(xw, "Condition1", Condition1, false);
                    // The "and" attribute goes only on Condition2 when Condition1 is also active,
                    // and only when it is false, since true is the default restored by Clear.
                    WriteCondition(xw, "Condition2", Condition2, Condition1.IsActive);
                }

                var values = ShowValues;
                if (values != null)
                {
                    xw.WriteStartElement("ShowValues");
                    // An empty ShowValues element is still written, meaning no value is shown,
                    // which differs from a missing element meaning all values.
                    if (values.Length > 0)
                    {
                        foreach (object v in ShowValues)
                        {
                            xw.WriteStartElement("ShowValue");
                            xw.WriteAttributeString("value", Convert(v));
                            xw.WriteEndElement();
                        }
                    }
                    xw.WriteEndElement();
                }

                xw.WriteEndElement();
            }
        }

        // write a condition to xml
        void WriteCondition(XmlWriter xw, string node, FilterCondition fc, bool writeAndAttribute)
        {
            if (fc.IsActive)
            {
                xw.WriteStartElement(node);
                xw.WriteAttributeString("op", Convert(fc.Operator));
                xw.WriteAttributeString("parm", Convert(fc.Parameter));
                if (writeAndAttribute && !AndConditions)
                {
                    xw.WriteAttributeString("and", Convert(AndConditions));
                }
                xw.WriteEndElement();
            }
        }
        /// <summary>
        /// Reserializes the current <see cref="C1OlapFilter"/>.
        /// </summary>
        /// <param name="xr">An <see cref="XmlReader"/> object reading from the input stream.</param>
        public void ReadXml(XmlReader xr)
        {
            // Starts from a cleared filter, so anything absent from the XML falls back to the
            // defaults.
            Clear();
            // The first pass inspects the current node before reading, so it works when the reader
            // is already on an element; the loop ends on the Filter end tag or end of input.
            for (bool more = false; !more; more = !xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    switch (xr.Name)
                    {
                        case "Condition1":
                            ReadCondition(xr, Condition1);
                            break;
                        case "Condition2":
                            ReadCondition(xr, Condition2);
                            break;
                        case "ShowValues":
                            // A subtree reader keeps CreateShowValues from reading past the
                            // ShowValues element.
                            CreateShowValues(xr.ReadSubtree());
                            break;
                    }
                }
                else if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "Filter")
                {
                    break;
                }
            }
        }

        // read a condition from an xml node
        void ReadCondition(XmlReader xr, FilterCondition fc)
        {
            if (xr.MoveToAttribute("op")) 
                fc.Operator = (ConditionOperator)Convert(xr.Value, typeof(ConditionOperator));
            if (xr.MoveToAttribute("parm")) 
                fc.Parameter = Convert(xr.Value, Field.Type);
            if (xr.MoveToAttribute("and")) 
                AndConditions = (bool)Convert(xr.Value, typeof(bool));
        }

        void CreateShowValues(XmlReader xr)
        {
            var list = new List<object>();
            for (bool more = false; !more; more = !xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "ShowValue")
                {
                    if (xr.MoveToAttribute("value"))
                    {
                        list.Add(Convert(xr.Value, Field.Type));
                    }
                }
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "ShowValues")
                {
                    break;
                }
            }
            // An empty ShowValues element yields an empty array, so no value is shown after
            // loading.
            ShowValues = list.ToArray();
        }

        #endregion

        #region ** implementation

        // Build a list of the field's values, with strings [(value, show)...].
        //
        // Get the list based on the cube field, not on the current grid view so 
        // (1) we get a list of all possible values, not just the ones that currently pass the filters, and 
        // (2) we don't have to search the view's columns to find the values (implementation would get complicated).
        internal Dictionary<string, bool> GetValueSelection()
        {
            // convert showValues to a string based on the same formatting as the list, 
            // just to make sure they can be compared (double/float/decimal precision problems...)
            var format = Field != null ? Field.Format : null;
            ValueSet<object> showValues = null;
            if (ShowValues != null)
            {
                showValues = new ValueSet<object>();
                foreach (var val in ShowValues)
                {
                    var text = !string.IsNullOrEmpty(format) && val is IFormattable
                                ? ((IFormattable)val).ToString(format, _culture)
                                : val.ToString();
                    showValues.Add(text);
                }
            }

            // collect the values in the column
            var values = new Dictionary<string, bool>();
            foreach (string value in GetFieldValues())
            {
                // With no value list in force, every value is marked as shown.
                values[value] = showValues == null || showValues.Contains(value);
            }

            // done
            return values;
        }

        // get a value set for a filter, handling enums and strings converted through the values collection
        private ValueSet<object> GetFieldValues()
        {
            // get list of items
            ValueSet<object> values = new ValueSet<object>();
            if (Field != null)
            {
                var field = Field;
                var type = field.Type;
                var format = field.Format;

                // bool values
                if (type == typeof(bool))
                {
                    values.Add(true);
                    values.Add(false);
                }
                // enum values
                else if (type.IsEnum)
                {
                    // Public static fields of an enum type are its members, so every defined
                    // member is listed even if absent from the data.
                    foreach (var pi in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        values.Add(pi.GetValue(null));
                    }
                }
                // other values (values collection)
                else
                {
                    // The filter's own Values take priority over the field's values when set.
                    var list = Values != null ? Values : field.Values;
                    if (list != null)
                    {
                        foreach (var val in list)
                        {
                            values.Add(val);
                        }
                    }
                    // sort comparable values
                    if (TypeChecks.IsComparable(type))
                    {
                        // Sorting happens before formatting, so order follows the typed values,
                        // not their text.
                        values.Sort();
                    }
                }

                // convert values into strings
                var items = values.ToList();
                values.Clear();
                foreach (var val in items)
                {
                    var text = !string.IsNullOrEmpty(format) && val is IFormattable
                                ? ((IFormattable)val).ToString(format, _culture)
                                : val.ToString();
                    // Values formatting to the same text merge into one entry; the set keeps the
                    // first position of each.
                    values.Add(text);
                }
            }

            // done
            return values;
        }

        // static Convert helpers (save/load as invariant cultures)
        static string Convert(object v)
        {
            if (v == null)
                return string.Empty;
            // Invariant culture keeps saved numbers and dates readable regardless of the machine's
            // locale.
            if (v is IFormattable)
                return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
            return v.ToString();
        }
        static object Convert(string text, Type type)
        {
            if (type == null || type == typeof(object) || 
                type == typeof(string) || type.Namespace == "LightSwitchApplication")
                return text;
            if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // For a nullable type, empty text loads as null instead of failing in ChangeType.
                if (string.IsNullOrEmpty(text))
                    return null;
                type = Nullable.GetUnderlyingType(type);
            }
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            // Throws when the text does not parse as the target type.
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        // check whether a ValueSet and an array have the same elements
        static bool IsEqual(ValueSet<object> values, object[] showValues)
        {
            // both null?
            if (values == null && showValues == null)
                return true;

            // not the same size?
            if (values == null || showValues == null || values.Count != showValues.Length)
                return false;

            // check each element
            for (int i = 0; i < showValues.Length; i++)
            {
                // Only membership is checked; with equal counts and no duplicates in the array
                // this means the same elements.
                if (!values.Contains(showValues[i]))
                    return false;
            }

            // done
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Defines a custom condition applied to a field.
    /// </summary>
    public class FilterCondition : INotifyPropertyChanged
    {
        private C1OlapFilter _filter;
        private ConditionOperator _op;
        private object _param;
        const StringComparison compareType = StringComparison.InvariantCultureIgnoreCase;

        // ** ctor

        internal FilterCondition(C1OlapFilter filter, FilterCondition fc)
        {
            _filter = filter;
            if (fc != null)
            {
                _param = fc.Parameter;
                _op = fc.Operator;
            }
        }

        internal FilterCondition(C1OlapFilter filter) : this(filter, null)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="FilterCondition"/> is in use.
        /// </summary>
        public bool IsActive
        {
            // A condition counts only when both an operator and a non-null parameter are set.
            get { return _param != null && _op != ConditionOperator.None;}
        }

        /// <summary>
        /// Gets or sets the condition operator.
        /// </summary>
        public ConditionOperator Operator
        {
            get { return _op; }
            set
            {
                if (value != _op)
                {
                    _op = value;
                    RaisePropertyChanged("Operator");
                }
            }
        }
        /// <summary>
        /// Gets or sets the condition parameter.
        /// </summary>
        public object Parameter
        {
            get { return _param; }
            set
            {
                // Compares references for reference types, so a boxed value equal to the current
                // one still raises a change.
                if (value != _param)
                {
                    _param = value;
                    RaisePropertyChanged("Parameter");
                }
            }
        }
        /// <summary>
        /// Clears the condition.
        /// </summary>
        public void Clear()
        {
            Operator = ConditionOperator.None;
            Parameter = null;
        }
        /// <summary>
        /// Applies the condition to a value.
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <returns>True if the value applies to the condition.</returns>
        public bool Apply(object value)
        {
            // inactive filters are always true
            if (_param == null || _op == ConditionOperator.None)
                return true;

            // evaluate condition
            switch (_op)
            {
                case ConditionOperator.None:
                    return true;
                case ConditionOperator.Equals:
                    // Equality uses ordinal ignore-case while ordering uses the invariant culture
                    // ignore-case comparison.
                    return Compare(value, _param, StringComparison.OrdinalIgnoreCase) == 0;
                case ConditionOperator.NotEquals:
                    return Compare(value, _param, StringComparison.OrdinalIgnoreCase) != 0;
                case ConditionOperator.GreaterThan:
                    return Compare(value, _param, compareType) > 0;
                case ConditionOperator.LessThan:
                    return Compare(value, _param, compareType) < 0;
                case ConditionOperator.GreaterThanOrEqualTo:
                    return Compare(value, _param, compareType) >= 0;
                case ConditionOperator.LessThanOrEqualTo:
                    return Compare(value, _param, compareType) <= 0;
                case ConditionOperator.Contains:
                    {
                        string sv = value == null ? string.Empty : value.ToString();
                        // A null value is treated as an empty string, so Contains fails and
                        // DoesNotContain passes for any non-empty parameter.
                        return sv.IndexOf(_param.ToString(), compareType) > -1;
                    }
                case ConditionOperator.DoesNotContain:
                    {
                        string sv = value == null ? string.Empty : value.ToString();
                        return sv.IndexOf(_param.ToString(), compareType) < 0;
                    }
                case ConditionOperator.BeginsWith:
                    {
                        string sv = value == null ? string.Empty : value.ToString();
                        return sv.StartsWith(_param.ToString(), compareType);
                    }
                case ConditionOperator.EndsWith:
                    {
                        string sv = value == null ? string.Empty : value.ToString();
                        return sv.EndsWith(_param.ToString(), compareType);
                    }
            }
            // default: 
            return true;
        }

        // compare two values
        static int Compare(object v1, object v2, StringComparison compareType)
        {
            // compare strings using StringComparison
			if (v1 is string) return string.Compare(v1 as string, v2.ToString(), compareType);

            // decimal and double don't compare well (precision difference) - convert both to double
            if (v1 is decimal && !(v2 is decimal))
                v1 = System.Convert.ChangeType(v1, typeof(double), CultureInfo.InvariantCulture);
            else if (v2 is decimal && !(v1 is decimal))
                v2 = System.Convert.ChangeType(v2, typeof(double), CultureInfo.InvariantCulture);

            // use IComparable.CompareTo
            try
            {
                // A null value compared with a string parameter acts as an empty string; other
                // null values make ToString throw and fall into the catch.
                var v1c = v1 == null && v2 is string ? string.Empty : v1;
                var c = v1c is IComparable ? v1c as IComparable : v1c.ToString();
                return c.CompareTo(v2);
            }
            catch (Exception)
            {
                // can't compare: assume values are the same
                return 0;
            }
        }

        // ** INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        internal void RaisePropertyChanged(string name)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(name));
        }
   }
}
