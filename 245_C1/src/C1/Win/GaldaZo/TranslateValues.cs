/*
 * Maps between the three CheckBox states and the data values a bound field holds, using the
 * configurable Checked, Unchecked and Indeterminate values plus the IndeterminateIsDbNull flag.
 * ToCheckState reads a stored value and picks a state by the value's runtime type (null or DBNull,
 * string, bool or a signed integer). ToValue goes the other way, converting the configured value,
 * or a built-in default, to the requested type through GetValue. Each property setter raises the
 * internal Changed event only when the value actually differs, so a listener can refresh the
 * control after any mapping change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Data;

namespace C1.Win.GaldaZo
{
	/// <summary>
    /// Translates the value of the CheckBox to a different value.
    /// </summary>
    [TypeConverter(typeof(TranslateValuesConverter))]
    public class TranslateValues
    {
        /// <summary>
        /// Configured data values for each state; null means none is set, and the conversion
        /// methods then fall back to built-in defaults.
        /// </summary>
        private object _checked;
        private object _unchecked;
        private object _indeterminate;
        /// <summary>
        /// Starts true to agree with the DefaultValue(true) attribute, so an unset Indeterminate
        /// maps to and from DBNull by default.
        /// </summary>
        private bool _indeterminateIsDbNull = true;

        /// <summary>
        /// Gets or sets an object that identifies the value that designates a CheckBox control as checked.
        /// </summary>
        [
        DefaultValue(null),
        Localizable(false),
        TypeConverter(typeof(System.ComponentModel.StringConverter))
        ]
        public object Checked
        {
            get { return _checked; }
            set
            {
                // object.Equals handles null on either side and compares boxed values by content,
                // so assigning an equal value (for example another boxed 1) raises no Changed
                // event.
                if (!object.Equals(_checked, value))
                {
                    _checked = value;
                    OnChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets an object that identifies the value that designates a CheckBox control as unchecked.
        /// </summary>
        [
        DefaultValue(null),
        Localizable(false),
        TypeConverter(typeof(System.ComponentModel.StringConverter))
        ]
        public object Unchecked
        {
            get { return _unchecked; }
            set
            {
                if (!object.Equals(_unchecked, value))
                {
                    _unchecked = value;
                    OnChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets an object that identifies the value that designates a CheckBox control as indeterminate.
        /// </summary>
        [
        DefaultValue(null),
        Localizable(false),
        TypeConverter(typeof(System.ComponentModel.StringConverter))
        ]
        public object Indeterminate
        {
            get { return _indeterminate; }
            set
            {
                if (!object.Equals(_indeterminate, value))
                {
                    _indeterminate = value;
                    OnChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value inducating whether the DBNull value is used for the "Indeterminate" state when it 
        /// is undefined or DBNull.
        /// </summary>
        /// <remarks>
        /// If the <b>Indeterminate</b> value is defined, the <b>Indeterminate</b> value is used in any case.
        /// </remarks>
        [
        DefaultValue(true),
        Localizable(false),
        ]
        public bool IndeterminateIsDbNull
        {
            get { return _indeterminateIsDbNull; }
            set
            {
                if (!object.Equals(_indeterminateIsDbNull, value))
                {
                    _indeterminateIsDbNull = value;
                    OnChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raised by every property setter after a real change; being internal, only code in this
        /// assembly can subscribe.
        /// </summary>
        internal event EventHandler Changed;

        /// <summary>
        /// Raises the Changed event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnChanged(EventArgs e)
        {
            // Changed is null while nothing is subscribed.
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        /// <summary>
        /// Returns the state whose configured value matches value, falling back to Indeterminate
        /// when nothing matches or a conversion throws; with hasThreeStates false that fallback
        /// becomes Unchecked. Types other than string, bool, sbyte, short, int and long (byte or
        /// double, say) reach no branch and stay Indeterminate.
        /// </summary>
        internal CheckState ToCheckState(object value, bool hasThreeStates)
        {
            CheckState result = CheckState.Indeterminate;
            try
            {
                // A null reference is treated exactly like DBNull, so both take the first branch.
                Type type = (value == null || Convert.IsDBNull(value)) ? typeof(DBNull) : value.GetType();
                if (type == typeof(DBNull))
                {
                    // With the flag set, a missing value is always Indeterminate; otherwise the
                    // state whose configured value is DBNull wins, tested in the order
                    // Indeterminate, Checked, Unchecked.
                    if (IndeterminateIsDbNull)
                    {
                        result = CheckState.Indeterminate;
                    }
                    else if (Convert.IsDBNull(Indeterminate))
                    {
                        result = CheckState.Indeterminate;
                    }
                    else if (Convert.IsDBNull(Checked))
                    {
                        result = CheckState.Checked;
                    }
                    else if (Convert.IsDBNull(Unchecked))
                    {
                        result = CheckState.Unchecked;
                    }

                }
                else if (type == typeof(string))
                {
                    // Both tests run, so if Checked and Unchecked compare equal ignoring case, the
                    // later Unchecked match overrides Checked. Example: Checked "Y", Unchecked "N"
                    // and value "y" give Checked. A null setting becomes an empty string here and
                    // so matches an empty value.
                    if (Convert.ToString(value).Equals(Convert.ToString(Checked), StringComparison.InvariantCultureIgnoreCase))
                    {
                        result = CheckState.Checked;
                    }
                    if (Convert.ToString(value).Equals(Convert.ToString(Unchecked), StringComparison.InvariantCultureIgnoreCase))
                    {
                        result = CheckState.Unchecked;
                    }
                }
                else if (type == typeof(bool))
                {
                    bool val = Convert.ToBoolean(value);
                    // A null Checked, or any Checked that is neither bool nor string, makes a
                    // true value map to Checked; otherwise the value must equal Checked.
                    if ((Checked is bool || Checked is string) ? Convert.ToBoolean(Checked) == val : val)
                    {
                        result = CheckState.Checked;
                    }
                    else if ((Unchecked is bool || Unchecked is string) ? Convert.ToBoolean(Unchecked) == val : !val)
                    {
                        result = CheckState.Unchecked;
                    }
                }
                else if (type == typeof(sbyte) || type == typeof(int) || type == typeof(short) || type == typeof(long))
                {
                    // A long outside the Int32 range throws OverflowException here, which the
                    // catch turns into Indeterminate.
                    int val = Convert.ToInt32(value);
                    // With no values configured, 0 and 1 are the defaults; any other number, such
                    // as 2 or -1, stays Indeterminate.
                    if (Checked == null && Unchecked == null && Indeterminate == null)
                    {
                        if (val == 0)
                        {
                            result = CheckState.Unchecked;
                        }
                        else if (val == 1)
                        {
                            result = CheckState.Checked;
                        }
                    }
                    else
                    {
                        // Convert.ToInt32 turns a null setting into 0 and throws for a non-numeric
                        // string, which ends in Indeterminate.
                        if (Convert.ToInt32(Checked).Equals(val))
                        {
                            result = CheckState.Checked;
                        }
                        else if (Convert.ToInt32(Unchecked).Equals(val))
                        {
                            result = CheckState.Unchecked;
                        }
                    }
                }
            }
            catch
            {
            }

            // Two-state boxes cannot show Indeterminate, so unmatched values display as Unchecked.
            if (result == CheckState.Indeterminate && !hasThreeStates)
            {
                result = CheckState.Unchecked;
            }
            return result;
        }

        /// <summary>
        /// Converts the configured value to type or, when nothing is configured, returns the
        /// supplied default for that type. Every signed integer type yields a boxed Int32, and any
        /// other type yields DBNull. Conversion exceptions are not caught here and reach the caller
        /// of ToValue.
        /// </summary>
        private object GetValue(object value, bool bool_default, string str_default, int int_default, Type type)
        {
            if (value == null)
            {
                if (type == typeof(bool))
                {
                    return bool_default;
                }
                else if (type == typeof(string))
                {
                    return str_default;
                }
                else if (type == typeof(sbyte) || type == typeof(int) || type == typeof(short) || type == typeof(long))
                {
                    return int_default;
                }
                else
                {
                    return DBNull.Value;
                }
            }
            else
            {
                if (type == typeof(bool))
                {
                    return Convert.ToBoolean(value);
                }
                else if (type == typeof(string))
                {
                    return Convert.ToString(value);
                }
                else if (type == typeof(sbyte) || type == typeof(int) || type == typeof(short) || type == typeof(long))
                {
                    return Convert.ToInt32(value);
                }
                return DBNull.Value;
            }
        }

        /// <summary>
        /// Builds the data value for a state: DBNull for Indeterminate when IndeterminateIsDbNull
        /// is set, otherwise the configured value for that state converted to type, or a default.
        /// </summary>
        internal object ToValue(CheckState value, Type type)
        {
            if (IndeterminateIsDbNull && value == CheckState.Indeterminate)
            {
                return DBNull.Value;
            }

            object v = (value == CheckState.Checked ? Checked : value == CheckState.Unchecked ? Unchecked : Indeterminate);
            bool b = value == CheckState.Checked;
            // Defaults used when the state has no configured value: true, "True" or 1 for Checked;
            // false, "False" or 0 for Unchecked; false, an empty string or -1 for Indeterminate.
            // Example: Unchecked with Unchecked unset and type int returns 0.
            string s = value == CheckState.Checked ? bool.TrueString : value == CheckState.Unchecked ? bool.FalseString : string.Empty;
            int i = value == CheckState.Checked ? 1 : value == CheckState.Unchecked ? 0 : -1;

            return GetValue(v, b, s, i, type);
        }
    }
}
