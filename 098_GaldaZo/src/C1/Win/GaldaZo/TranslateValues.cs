/*
 * Maps between a data value and a CheckState using three configurable values plus a flag that ties
 * DBNull to the indeterminate state. GetCheckState reads a value by its runtime type: DBNull or
 * null, string, bool, or signed integer. ToStateValue writes a state back in a requested type,
 * falling back to built-in values when none is configured. Each setter raises Changed only when
 * the new value differs by object.Equals.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Defines custom convert settings for transformation a value 
	/// into a <see cref="CheckState"/> value and vice versa.
	/// </summary>
	[TypeConverter(typeof(TranslateValuesConverter))]
	public class TranslateValues
	{
		private object _checked = null;
		private object _unchecked = null;
		private object _indeterminate = null;

		/// <summary>
		/// Gets or sets the value corresponding to the checked state.
		/// </summary>
		[DefaultValue(null)]
		[Localizable(false)]
		[TypeConverter(typeof(System.ComponentModel.StringConverter))]
		public object Checked
		{
			get { return _checked; }
			set
			{
				if (!object.Equals(_checked, value))
				{
					_checked = value;
					OnChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Gets or sets the value corresponding to the unchecked state.
		/// </summary>
		[DefaultValue(null)]
		[Localizable(false)]
		[TypeConverter(typeof(System.ComponentModel.StringConverter))]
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
		/// Gets or sets the value corresponding to the indeterminate state.
		/// </summary>
		[DefaultValue(null)]
		[Localizable(false)]
		[TypeConverter(typeof(System.ComponentModel.StringConverter))]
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

		private bool _indeterminateIsDbNull = true;
		/// <summary>
		/// Gets or sets whether the value DBNull.Value corresponds to the intermediate state CheckState.Indeterminate.
		/// </summary>
		[DefaultValue(true)]
		[Localizable(false)]
		public bool IndeterminateIsDbNull
		{
			get { return this._indeterminateIsDbNull; }
			set
			{
				if (!object.Equals(this._indeterminateIsDbNull, value))
				{
					this._indeterminateIsDbNull = value;
					OnChanged(EventArgs.Empty);
				}
			}
		}

		internal event EventHandler Changed;
		/// <summary>
		/// Raises an event Changed.
		/// </summary>
		protected virtual void OnChanged(EventArgs e)
		{
			if(this.Changed != null) 
				this.Changed(this, e);
		}

		/// <summary>
		/// When allowIndeterminate is false, an Indeterminate result is turned into Unchecked
		/// before returning.
		/// </summary>
		internal CheckState GetCheckState(object value, bool allowIndeterminate)
		{
			// The result starts as Indeterminate. A value that matches no case, and any conversion
			// that throws (caught below), leaves it there.
			CheckState result = CheckState.Indeterminate;
			try
			{
				Type type = value == null || Convert.IsDBNull(value) ? typeof(DBNull) : value.GetType();
				if (type == typeof(DBNull))
				{
					// With the flag off, the first of Indeterminate, Checked and Unchecked that
					// holds DBNull decides the state.
					if (this.IndeterminateIsDbNull) result = CheckState.Indeterminate;
					else if (Convert.IsDBNull(this.Indeterminate)) result = CheckState.Indeterminate;
					else if (Convert.IsDBNull(this.Checked)) result = CheckState.Checked;
					else if (Convert.IsDBNull(this.Unchecked)) result = CheckState.Unchecked;
				}
				else if (type == typeof(string))
				{
					// The match ignores case. Unchecked is tested second, so if both configured
					// values match, the result is Unchecked.
					if (Convert.ToString(value).Equals(Convert.ToString(this.Checked), StringComparison.InvariantCultureIgnoreCase))
						result = CheckState.Checked;
					if (Convert.ToString(value).Equals(Convert.ToString(this.Unchecked), StringComparison.InvariantCultureIgnoreCase))
						result = CheckState.Unchecked;
				}
				else if (type == typeof(bool))
				{
					// A true value is Checked when Checked is unset or is neither bool nor string,
					// or when Checked converts to true; every other bool value ends Unchecked. A
					// Checked string such as "yes" makes Convert.ToBoolean throw, which leaves
					// Indeterminate.
					if (Convert.ToBoolean(value) &&
						((this.Checked == null ||
								this.Checked.GetType() != typeof(bool) && this.Checked.GetType() != typeof(string)) ||
								((this.Checked.GetType() == typeof(bool) || this.Checked.GetType() == typeof(string)) &&
								Convert.ToBoolean(this.Checked))))
					{
						result = CheckState.Checked;
					}
					else if (this.Unchecked == null ||
						this.Unchecked.GetType() != typeof(bool) || this.Unchecked.GetType() != typeof(string) ||
						((this.Unchecked.GetType() == typeof(bool) || this.Unchecked.GetType() == typeof(string)) &&
						Convert.ToBoolean(this.Unchecked)))
					{
						result = CheckState.Unchecked;
					}
				}
				else if (type == typeof(sbyte) || type == typeof(Int32) || type == typeof(Int16) || type == typeof(Int64))
				{
					// Types not listed, such as byte, fall through as Indeterminate. An Int64
					// outside Int32 range throws here and also stays Indeterminate.
					int intValue = Convert.ToInt32(value);
					// With nothing configured, 0 maps to Unchecked and 1 to Checked, while 2 stays
					// Indeterminate. Otherwise a null configured value converts to 0, so 0 can
					// match an unset Checked.
					if (this.Checked == null && this.Unchecked == null && this.Indeterminate == null)
					{
						if (intValue == 0) result = CheckState.Unchecked;
						else if (intValue == 1) result = CheckState.Checked;
					}
					else if (Convert.ToInt32(this.Checked).Equals(intValue))
						result = CheckState.Checked;
					else if (Convert.ToInt32(this.Unchecked).Equals(intValue))
						result = CheckState.Unchecked;
				}
			}
			catch { }
			//
			if (result == CheckState.Indeterminate && !allowIndeterminate) result = CheckState.Unchecked;
			return result;
		}
		internal object ToStateValue(CheckState value, Type type)
		{
			// With IndeterminateIsDbNull set, the indeterminate state always writes DBNull.
			if (this.IndeterminateIsDbNull && value == CheckState.Indeterminate) return DBNull.Value;
			//
			object result = value == CheckState.Checked ? this.Checked :
				(value == CheckState.Unchecked ? this.Unchecked : this.Indeterminate);
			// The fallbacks are true, "True" and 1 for Checked; false, "False" and 0 for
			// Unchecked; and false, an empty string and -1 for Indeterminate.
			bool booleanValue = value == CheckState.Checked;
			string stringValue = value == CheckState.Checked ? bool.TrueString :
				(value == CheckState.Unchecked ? bool.FalseString : string.Empty);
			int intValue = value == CheckState.Checked ? 1 : (value == CheckState.Unchecked ? 0 : -1);
			return ConvertTo(result, booleanValue, stringValue, intValue, type);
		}
		private object ConvertTo(object value, bool booleanValue, string stringValue, int intValue, Type type)
		{
			if (value == null)
			{
				// Target types other than bool, string and the listed signed integers get DBNull.
				if (type == typeof(bool)) return booleanValue;
				else if (type == typeof(string)) return stringValue;
				else if (type == typeof(sbyte) || type == typeof(Int32) || type == typeof(Int16) || type == typeof(Int64)) return intValue;
				else return DBNull.Value;
			}
			// Every listed integer target receives a boxed Int32. A configured value that fails to
			// convert throws to the caller.
			if (type == typeof(bool)) return Convert.ToBoolean(value);
			else if (type == typeof(string)) return Convert.ToString(value);
			else if (type == typeof(sbyte) || type == typeof(Int32) || type == typeof(Int16) || type == typeof(Int64)) return Convert.ToInt32(value);
			else return DBNull.Value;
		}
	}
}
