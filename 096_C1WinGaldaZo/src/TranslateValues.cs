/*
 * Maps between a CheckState and a stored value that is a bool, a string, an integer or DBNull. The
 * mapping uses three configured values, one each for checked, unchecked and indeterminate, plus a
 * flag that makes DBNull mean indeterminate. ValueToCheckState picks a rule from the runtime type
 * of the value and compares it with the configured values, falling back to defaults when they are
 * unset. CheckStateToValue goes the other way, passing the configured value or a default through
 * ValueConverter into the target type. Each property setter raises Changed only when the value
 * really changes. TranslateValuesConverter lets a property grid expand the object while showing it
 * as an empty string.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
	/// Value-Checked-Unchecked-Indeterminate pairs used in traslating 
    /// Boolean/3-state Boolean/Integer values to/from CheckState values.
	/// </summary>  
	[TypeConverter(typeof(TranslateValuesConverter))]
	public class TranslateValues
	{
        #region Private fields

        /// <summary>
        /// fdValue backs Checked, mValue backs Unchecked and mIndeterminate backs Indeterminate.
        /// </summary>
        private object fdValue;
        private object mValue;
        private object mIndeterminate;
        private bool mIndeterminateIsDBNull = true;

        #endregion Private fields

        #region Public properties

        /// <summary>
		/// The Value/Checked.
		/// </summary>
		[
			Localizable(false),
			DefaultValue(null),
			TypeConverter(typeof(System.ComponentModel.StringConverter))
		]
		public object Checked 
		{     
			get 
			{ 
				return fdValue; 
			}
			set 
			{ 
                // Object.Equals accepts null on either side, so setting the same value, including
                // null again, raises no event.
                if (!Object.Equals(fdValue, value))
				{ 
					fdValue = value;
                    OnChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The Value/Unchecked.
		/// </summary>
		[
			Localizable(false),
			DefaultValue(null),
			TypeConverter(typeof(System.ComponentModel.StringConverter))
		]
		public object Unchecked 
		{     
			get 
			{ 
				return mValue; 
			}
			set 
			{ 
				if (!Object.Equals(mValue, value))
				{
					mValue = value;
                    OnChanged(EventArgs.Empty);
				}
			}
        }

		/// <summary>
		/// The Value/Indeterminate.
		/// </summary>
		[
			Localizable(false),
			DefaultValue(null),
			TypeConverter(typeof(System.ComponentModel.StringConverter))
		]
		public object Indeterminate 
		{     
			get 
			{ 
				return mIndeterminate; 
			}
			set 
			{ 
				if (!Object.Equals(mIndeterminate, value))
				{
					mIndeterminate = value;
                    OnChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
        /// Determines whether the IndeterminateValue is the DBNull value or not (default).
		/// </summary>
        [DefaultValue(true), Localizable(false)]
        public bool IndeterminateIsDbNull
        {
            get
            {
				return mIndeterminateIsDBNull;
            }
            set
            {
                if (!Object.Equals(mIndeterminateIsDBNull, value))
                {
					mIndeterminateIsDBNull = value;
                    OnChanged(EventArgs.Empty);
                }
            }
        }

        #endregion Public properties

        /// <summary>
        /// Occurs when the value of some properties has been changed.  
        /// </summary>
        internal event EventHandler Changed;
        /// <summary>
        /// Raises the Changed event.   
        /// </summary>
        protected virtual void OnChanged(EventArgs e)
        {
            // With no subscribers, nothing happens.
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        #region Value/CheckState converting

        internal CheckState ValueToCheckState(object value, bool threeState)
        {
            // Starts as Indeterminate; a value that matches no rule, or one whose conversion
            // throws and is swallowed by the catch below, keeps this result.
            CheckState retVal = CheckState.Indeterminate;

            try
            {
                // Null and DBNull are treated the same.
                var type = value == null || System.Convert.IsDBNull(value) ? typeof(DBNull) : value.GetType();

                if(type == typeof(DBNull))
				{
					// With the flag set, DBNull is always Indeterminate; otherwise the configured
					// values are tested in the order Indeterminate, Checked, Unchecked for a
					// DBNull match.
					if (IndeterminateIsDbNull)
					{
						retVal = CheckState.Indeterminate;
					}
					else if (Convert.IsDBNull(Indeterminate))
                    {
                        retVal = CheckState.Indeterminate;
                    }
                    else if (Convert.IsDBNull(Checked))
                    {
                        retVal = CheckState.Checked;
                    }
                    else if (Convert.IsDBNull(Unchecked))
                    {
                        retVal = CheckState.Unchecked;
                    }
                }
                else if(type == typeof(string))
                {
                    // Both tests run, with no else, so if Checked and Unchecked render as the same
                    // string, Unchecked wins. The comparison ignores case, so "TRUE" matches a
                    // Checked of "True". An unset value converts to an empty string and so matches
                    // only empty input.
                    if (Convert.ToString(value).Equals(Convert.ToString(Checked), StringComparison.InvariantCultureIgnoreCase))
                    {
                        retVal = CheckState.Checked;
                    }

                    if (Convert.ToString(value).Equals(Convert.ToString(Unchecked), StringComparison.InvariantCultureIgnoreCase))
                    {
                        retVal = CheckState.Unchecked;
                    }
                }
                else if(type == typeof(bool))
                {
                    // If Checked is null or neither bool nor string, the input decides on its own
                    // (true gives Checked). Otherwise Checked is converted to bool and compared;
                    // for example, Checked = "False" with input false gives Checked. A string that
                    // does not parse as a bool throws, and the catch leaves Indeterminate.
                    if ((Checked == null ||
                           (Checked.GetType() != typeof(bool) &&
                           Checked.GetType() != typeof(string))) ? Convert.ToBoolean(value) :
                           Convert.ToBoolean(Checked) == Convert.ToBoolean(value))
                    {
                        retVal = CheckState.Checked;
                    }
                    else if((Unchecked == null ||
                          (Unchecked.GetType() != typeof(bool) &&
                          Unchecked.GetType() != typeof(string))) ? !Convert.ToBoolean(value) :
                          Convert.ToBoolean(Unchecked) == Convert.ToBoolean(value))
                    {
                        retVal = CheckState.Unchecked;
                    }
                }
                else if (type == typeof(sbyte) || type == typeof(int) || type == typeof(short) || type ==typeof(long))
                {
                    int intValue = Convert.ToInt32(value);
                    
                    // With nothing configured, 0 gives Unchecked, 1 gives Checked and any other
                    // number stays Indeterminate.
                    if (Checked == null && Unchecked == null && Indeterminate == null)
                    {
                        if (intValue == 0)
                        {
                            retVal = CheckState.Unchecked;
                        }
                        else if (intValue == 1)
                        {
                            retVal = CheckState.Checked;
                        }
                    }
                    else
                    {
                        // Convert.ToInt32(null) returns 0, so an unset Checked or Unchecked
                        // matches the input 0.
                        if (Convert.ToInt32(Checked).Equals(intValue))
                        {
                            retVal = CheckState.Checked;
                        }
                        else if (Convert.ToInt32(Unchecked).Equals(intValue))
                        {
                            retVal = CheckState.Unchecked;
                        }
                    }
                }
            }
            catch {}

            // In two-state mode Indeterminate is folded into Unchecked, including for DBNull
            // input.
            if (retVal == CheckState.Indeterminate && !threeState)
            {
                retVal = CheckState.Unchecked;
            }

            return retVal;
        }

        /// <summary>
        /// A null configured value yields the given default for the target type, and a set one is
        /// converted. Targets other than bool, string or the four integer types give DBNull. Every
        /// integer target receives an int.
        /// </summary>
        private object ValueConverter(object value, 
                                      bool boolValue,
                                      string stringValue,
                                      int intValue,
                                      Type toType)
        {
            if (value == null)
            {
                if (toType == typeof(bool))
                {
                    return boolValue;
                }
                else if (toType == typeof(string))
                {
                    return stringValue;
                }
                else if (toType == typeof(sbyte) || toType == typeof(int) || toType == typeof(short) || toType == typeof(long))
                {
                    return intValue;
                }
                else
                    return DBNull.Value;
            }
            else
            {
                if (toType == typeof(bool))
                {
                    return Convert.ToBoolean(value);
                }
                else if (toType == typeof(string))
                {
                    return Convert.ToString(value);
                }
                else if (toType == typeof(sbyte) || toType == typeof(int) || toType == typeof(short) || toType == typeof(long))
                {
                    return Convert.ToInt32(value);
                }
                else
                    return DBNull.Value;
            }
        }

        internal object CheckStateToValue(CheckState checkState, Type dataType)
        {
            // This shortcut runs before any configured value is consulted.
            if (IndeterminateIsDbNull && checkState == CheckState.Indeterminate)
			{
				return DBNull.Value;
			}

			object val = (checkState == CheckState.Checked) ? Checked : (checkState == CheckState.Unchecked) ? Unchecked : Indeterminate;
			// The defaults are true, "True" and 1 for Checked; false, "False" and 0 for Unchecked;
			// false, "" and -1 for Indeterminate. For example, an unset Unchecked with an int
			// target returns 0.
			bool boolVal = (checkState == CheckState.Checked) ? true : false;
			string strVal = (checkState == CheckState.Checked) ? bool.TrueString : (checkState == CheckState.Unchecked) ? bool.FalseString : string.Empty;
			int intVal = (checkState == CheckState.Checked) ? 1 : (checkState == CheckState.Unchecked) ? 0 : -1;

			return ValueConverter(val, boolVal, strVal, intVal, dataType);
        }

        #endregion CheckState converting
    }

	internal class TranslateValuesConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Converts a <see cref="TranslateValues"/> to a string (overridden from TypeConverter).
		/// </summary>  
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Returning an empty string leaves the grid row blank while its sub-properties stay
            // expandable.
            if (destinationType == typeof(string))
            {
                return "";
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

		/// <summary>
		/// Converts a value using the base converter.
		/// </summary>
		/// <param name="context">ITypeDescriptorContext</param>
		/// <param name="culture">CultureInfo</param>
		/// <param name="value">value to convert from</param>
		/// <returns>value converted from</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Just defers to ExpandableObjectConverter.
			return base.ConvertFrom (context, culture, value);
		}
	}
}
