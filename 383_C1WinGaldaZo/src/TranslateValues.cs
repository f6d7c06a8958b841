/*
 * Translates between values stored in a data source and a three-state CheckState, using optional
 * Checked, Unchecked and Indeterminate values and a flag that ties Indeterminate to DBNull. Each
 * setter raises the internal Changed event only when the new value differs from the stored one.
 * ValueToCheckState reads a stored value by branching on its runtime type. CheckStateToValue goes
 * the other way, picking a translate value or a per-state default and handing it to ToValue for
 * conversion to the column type.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System;

namespace C1.Win.GaldaZo
{
	[TypeConverter(typeof(TranslateValuesConverter))]
	public class TranslateValues
	{
		internal event EventHandler Changed;

		protected virtual void OnChanged(EventArgs e)
		{
			if (Changed != null)
				Changed(this, e);
		}

		#region Fields

		private object _checked;
		private object _unchecked;
		private object _indeterminate;
		/// <summary>
		/// Defaults to true, so null or DBNull reads as Indeterminate and Indeterminate writes as
		/// DBNull.
		/// </summary>
		private bool _indeterminateIsDBNull = true;

		#endregion

		#region Public

		[TypeConverter(typeof(StringConverter))]
		[Localizable(false), DefaultValue(null)]
		public object Checked
		{
			get
			{
				return _checked;
			}
			set
			{
				// object.Equals tolerates null on either side, so assigning the current value
				// again raises no Changed event.
				if (!object.Equals(_checked, value))
				{
					_checked = value;
					OnChanged(EventArgs.Empty);
				}
			}
		}

		[TypeConverter(typeof(StringConverter))]
		[Localizable(false), DefaultValue(null)]
		public object Unchecked
		{
			get
			{
				return _unchecked;
			}
			set
			{
				if (!object.Equals(_unchecked, value))
				{
					_unchecked = value;
					OnChanged(EventArgs.Empty);
				}
			}
		}

		[TypeConverter(typeof(StringConverter))]
		[Localizable(false), DefaultValue(null)]
		public object Indeterminate
		{
			get
			{
				return _indeterminate;
			}
			set
			{
				if (!object.Equals(_indeterminate, value))
				{
					_indeterminate = value;
					OnChanged(EventArgs.Empty);
				}
			}
		}

		[Localizable(false), DefaultValue(true)]
		public bool IndeterminateIsDbNull
		{
			get
			{
				return _indeterminateIsDBNull;
			}
			set
			{
				if (!object.Equals(_indeterminateIsDBNull, value))
				{
					_indeterminateIsDBNull = value;
					OnChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region Internal

		internal CheckState ValueToCheckState(object value, bool threeState)
		{
			CheckState _checkState;
			_checkState = CheckState.Indeterminate;
			try
			{
				// Null and DBNull share one branch; types not listed below, such as decimal or
				// double, match no branch and keep Indeterminate.
				Type dataType = (value == null || Convert.IsDBNull(value)) ? typeof(System.DBNull) : value.GetType();
				if (dataType == typeof(DBNull))
				{
					// With the flag off, the first of Indeterminate, Checked and Unchecked that
					// holds DBNull decides the state; if none does, the state stays Indeterminate.
					if (IndeterminateIsDbNull)
					{
						_checkState = CheckState.Indeterminate;
					}
					else if (Convert.IsDBNull(Indeterminate))
					{
						_checkState = CheckState.Indeterminate;
					}
					else if (Convert.IsDBNull(Checked))
					{
						_checkState = CheckState.Checked;
					}
					else if (Convert.IsDBNull(Unchecked))
					{
						_checkState = CheckState.Unchecked;
					}
				}
				else if (dataType == typeof(String))
				{
					if (Convert.ToString(value).Equals(Convert.ToString(this.Checked), StringComparison.InvariantCultureIgnoreCase))
					{
						_checkState = CheckState.Checked;
					}
					// Both tests run and neither stops the other, so if Checked and Unchecked hold
					// the same text, Unchecked wins; the match ignores case, so "y" matches a
					// Checked value of "Y".
					if (Convert.ToString(value).Equals(Convert.ToString(this.Unchecked), StringComparison.InvariantCultureIgnoreCase))
					{
						_checkState = CheckState.Unchecked;
					}
				}
				else if (dataType == typeof(Boolean))
				{
					bool boolValue = Convert.ToBoolean(value);
					// A bool or string translate value is converted and compared; otherwise true
					// means Checked. A string such as "Y" makes Convert.ToBoolean throw, which the
					// catch turns into Indeterminate.
					if ((this.Checked is Boolean || this.Checked is string) ? Convert.ToBoolean(this.Checked) == boolValue : boolValue)
					{
						_checkState = CheckState.Checked;
					}
					else if ((this.Unchecked is Boolean || this.Unchecked is string) ? Convert.ToBoolean(this.Unchecked) == boolValue : !boolValue)
					{
						_checkState = CheckState.Unchecked;
					}
				}
				else if (dataType == typeof(System.SByte) || dataType == typeof(Int32) || dataType == typeof(Int16) || dataType == typeof(Int64))
				{
					// An Int64 outside the Int32 range throws here and ends as Indeterminate.
					int intValue = Convert.ToInt32(value);
					// With no translate values set, 0 is Unchecked, 1 is Checked and any other
					// number, such as 2, stays Indeterminate.
					if (Checked == null && Unchecked == null && Indeterminate == null)
					{
						if (intValue == 0)
						{
							_checkState = CheckState.Unchecked;
						}
						else if (intValue == 1)
						{
							_checkState = CheckState.Checked;
						}
					}
					else if (Convert.ToInt32(Checked).Equals(intValue))
					{
						_checkState = CheckState.Checked;
					}
					else if (Convert.ToInt32(Unchecked).Equals(intValue))
					{
						_checkState = CheckState.Unchecked;
					}
				}
			}
			catch
			{
				// Any conversion error is swallowed, leaving the state Indeterminate.
				;
			}

			// A two-state control cannot show Indeterminate, so every unmatched value reads as
			// Unchecked.
			if (_checkState == CheckState.Indeterminate && !threeState)
			{
				_checkState = CheckState.Unchecked;
			}

			return _checkState;
		}

		/// <summary>
		/// A null translate value yields the caller's default for the column type. All four integer
		/// types come back as a boxed Int32, and any other type gets DBNull.
		/// </summary>
		private object ToValue(object translateValue, bool defBoolValue, string defStringValue, int defIntValue, System.Type dataType)
		{
			if (translateValue == null)
			{
				if (dataType == typeof(bool))
				{
					return defBoolValue;
				}
				else if (dataType == typeof(string))
				{
					return defStringValue;
				}
				else if (dataType == typeof(SByte) || dataType == typeof(Int32) || dataType == typeof(Int16) || dataType == typeof(Int64))
				{
					return defIntValue;
				}
				else
				{
					return DBNull.Value;
				}
			}
			else if (dataType == typeof(bool))
			{
				return Convert.ToBoolean(translateValue);
			}
			else if (dataType == typeof(string))
			{
				return Convert.ToString(translateValue);
			}
			else if (dataType == typeof(SByte) || dataType == typeof(Int32) || dataType == typeof(Int16) || dataType == typeof(Int64))
			{
				return Convert.ToInt32(translateValue);
			}
			else
			{
				return DBNull.Value;
			}
		}


		internal object CheckStateToValue(CheckState checkState, Type dataType)
		{
			if (IndeterminateIsDbNull && checkState == CheckState.Indeterminate)
			{
				return DBNull.Value;
			}
			else
			{
				var value = checkState == CheckState.Checked ? Checked :
				checkState == CheckState.Unchecked ? Unchecked : Indeterminate;
				bool defBoolValue = checkState == CheckState.Checked;
				string defStringValue = checkState == CheckState.Checked ? true.ToString() : checkState == CheckState.Unchecked ? false.ToString() : string.Empty;
				// Defaults: Checked gives true, "True" or 1; Unchecked gives false, "False" or 0;
				// Indeterminate gives false, an empty string or -1.
				int defIntValue = checkState == CheckState.Checked ? 1 : checkState == CheckState.Unchecked ? 0 : -1;
				return this.ToValue(value, defBoolValue, defStringValue, defIntValue, dataType);
			}
		}

		#endregion

	}

}
