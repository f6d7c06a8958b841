/*
 * Pairs a report server parameter definition with its current values and its list of valid values,
 * all held as typed objects (bool, DateTime, double, int or string) chosen by the parameter type.
 * StringToParameterValue parses server strings into those objects, and ParameterValueToString
 * writes them back out. The parse helpers try the invariant form first and then fall back to the
 * current thread culture, so text written by ParameterValueToString reads back the same. IsValid
 * checks the values against nullability and the valid-value list. ReportParameterList combines the
 * validity of all its parameters and counts the ones shown to the user.
 */
namespace C1.LightSwitch.PdfViewer.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;
    using C1.LightSwitch.PdfViewer.ReportingService;

    public class ReportParameter
    {
        ReportingService.ReportParameter _info;
        List<object> _values = new List<object>();
        ValidValueList _validValues = new ValidValueList();

        public ReportParameter(ReportingService.ReportParameter info, string[] values)
        {
            _info = info;
            _values.Clear();
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // Each string is converted by the parameter type. A string that fails to parse
                    // becomes a null entry rather than being dropped. A null array leaves the list
                    // empty.
                    _values.Add(StringToParameterValue(info, values[i]));
                }
            }

            // fill list of valid values if any
            if (_info.ValidValues != null && _info.ValidValues.Length > 0)
            {
                foreach (ReportingService.ValidValue v in _info.ValidValues)
                {
                    // Valid values go through the same conversion, so IndexOfValue compares typed
                    // objects with typed objects.
                    _validValues.Add(new ValidValue(StringToParameterValue(_info, v.Value), v));
                }
            }
        }

        public class ValidValue
        {
            public object Value;
            public ReportingService.ValidValue Info;
            public ValidValue(object value, ReportingService.ValidValue info)
            {
                Value = value;
                Info = info;
            }
            /// <summary>
            /// The label, not the value, is what appears wherever this entry is turned into text.
            /// </summary>
            public override string ToString()
            {
                return Info.Label;
            }
        }
        public class ValidValueList : List<ValidValue>
        {
            public int IndexOfValue(object value)
            {
                // Null matches only null. Otherwise Equals on the boxed values decides, so the
                // runtime types must agree: an int 5 matches an int 5 but not a double 5.0.
                // Returns -1 when there is no match.
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Value == null && value == null)
                    {
                        return i;
                    }
                    else if (this[i].Value != null && value != null)
                    {
                        if (value.Equals(this[i].Value))
                        {
                            return i;
                        }
                    }
                }
                return -1;
            }
        }

        static CultureInfo CurrentCulture
        {
            get
            {
                // Read on every call, so a culture change on the thread takes effect at once.
                return Thread.CurrentThread.CurrentCulture;
            }
        }

        static bool TryAsBool(string s, out bool value)
        {
            value = false;
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            // Any non-empty text other than "false" or "0" (ignoring case) counts as true, so "no"
            // or "off" give true.
            value = string.Compare(s, "false", StringComparison.CurrentCultureIgnoreCase) != 0 &&
                string.Compare(s, "0", StringComparison.CurrentCultureIgnoreCase) != 0;
            return true;
        }
        static bool TryAsInteger(string s, out int value)
        {
            value = 0;
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            // try in the current culture
            if (Int32.TryParse(s, NumberStyles.Any, CurrentCulture, out value))
            {
                return true;
            }

            // try in the invariant culture
            if (Int32.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
            {
                return true;
            }

            // give up
            return false;
        }
        static bool TryAsFloat(string s, out double value)
        {
            value = 0;
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            // try the invariant form written by ParameterValueToString
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return true;
            }

            // try in the current culture
            if (double.TryParse(s, NumberStyles.Any, CurrentCulture, out value))
            {
                return true;
            }

            // try in the invariant culture
            if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
            {
                return true;
            }

            // give up
            return false;
        }

        static bool TryAsDateTime(string s, out DateTime value)
        {
            // On a false result callers ignore this value.
            value = DateTime.Now;
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            // try the invariant form written by ParameterValueToString
            if (DateTime.TryParseExact(s, "G", CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return true;
            }

            // try in the current culture
            if (DateTime.TryParse(s, CurrentCulture, DateTimeStyles.None, out value))
            {
                return true;
            }

            // try in the invariant culture
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return true;
            }

            // give up
            return false;
        }

        /// <summary>
        /// Dates, floats and integers are written in the invariant culture, so the result reads
        /// back through the invariant parse in StringToParameterValue. A mismatch between v's
        /// runtime type and rp.Type throws InvalidCastException.
        /// </summary>
        public static string ParameterValueToString(ReportingService.ReportParameter rp, object v)
        {
            if (v == null)
            {
                return null;
            }
            switch (rp.Type)
            {
                case ParameterTypeEnum.Boolean:
                    // bool.ToString gives "True" or "False"; TryAsBool reads "False" back as false
                    // because its comparison ignores case.
                    return ((bool)v).ToString();

                case ParameterTypeEnum.DateTime:
                    return ((DateTime)v).ToString(CultureInfo.InvariantCulture);

                case ParameterTypeEnum.Float:
                    return ((double)v).ToString(CultureInfo.InvariantCulture);

                case ParameterTypeEnum.Integer:
                    return ((int)v).ToString(CultureInfo.InvariantCulture);

                case ParameterTypeEnum.String:
                    // Uses as, so a non-string value yields null instead of throwing.
                    return v as string;
            }
            // Parameter types not handled above produce null.
            return null;
        }
        public static object StringToParameterValue(ReportingService.ReportParameter rp, string s)
        {
            if (s == null)
            {
                return null;
            }
            // Strings that fail to parse, and unknown types, fall out of the switch and give null.
            // String values are returned unchanged, including empty text.
            switch (rp.Type)
            {
                case ParameterTypeEnum.Boolean:
                    bool boolValue;
                    if (TryAsBool(s, out boolValue))
                    {
                        return boolValue;
                    }
                    break;

                case ParameterTypeEnum.DateTime:
                    DateTime dateValue;
                    if (TryAsDateTime(s, out dateValue))
                    {
                        return dateValue;
                    }
                    break;

                case ParameterTypeEnum.Float:
                    double floatValue;
                    if (TryAsFloat(s, out floatValue))
                    {
                        return floatValue;
                    }
                    break;

                case ParameterTypeEnum.Integer:
                    int intValue;
                    if (TryAsInteger(s, out intValue))
                    {
                        return intValue;
                    }
                    break;

                case ParameterTypeEnum.String:
                    return s;
            }
            return null;
        }

        public bool IsValid()
        {
            // no values
            if (_values.Count == 0)
            {
                // A parameter with no values is valid only if its definition allows null.
                return _info.Nullable;
            }
            // not in array of valid values
            if (_validValues.Count > 0)
            {
                // Every value must appear in the valid list. A null entry left by a failed parse
                // matches only if a valid value is also null.
                for (int i = 0; i < _values.Count; i++)
                {
                    if (_validValues.IndexOfValue(_values[i]) < 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            // ok
            return true;
        }
        public ReportingService.ReportParameter Info
        {
            get { return _info; }
            set { _info = value; }
        }
        public object Value
        {
            // Reads the first of Values, or null when there are none.
            get { return Values.Count > 0 ? Values[0] : null; }
            set
            {
                // Setting null clears every value, not only the first. Setting a non-null value
                // replaces only the first and leaves the rest in place.
                if (value == null)
                {
                    Values.Clear();
                }
                else if (_values.Count <= 0)
                {
                    _values.Add(value);
                }
                else
                {
                    _values[0] = value;
                }
            }
        }
        public List<object> Values
        {
            get { return _values; }
        }
        public ValidValueList ValidValues
        {
            get { return _validValues; }
        }
    }

    public class ReportParameterList : List<ReportParameter>
    {
        /// <summary>
        /// Every parameter must pass; an empty list counts as valid.
        /// </summary>
        public bool IsValid()
        {
            foreach (ReportParameter info in this)
            {
                if (!info.IsValid())
                {
                    return false;
                }
            }
            return true;
        }
        public int PromptParamCount
        {
            get
            {
                int count = 0;
                foreach (ReportParameter info in this)
                {
                    // Counts the parameters whose definition has PromptUser set, whatever their
                    // current values.
                    if (info.Info.PromptUser)
                    {
                        count++;
                    }
                }
                return count;
            }
        }
    }
}
