using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.TalleRen.Util;

namespace C1.TalleRen
{
	/// <summary>
	/// Represents a report parameter.
	/// </summary>
	/// <remarks>
	/// An object of this class represents an individual report parameter, defined
	/// in a <see cref="TalleRen.Parameters"/> collection. For a list of elements (parameters)
	/// in this collection, see <see cref="ReportParameterCollection"/>.
	/// </remarks>
	public class ReportParameter
	{
		string _name;
		string _value;
		Type _type;		// One of the following:
					// 'String'  (Default)
					// 'Int'     (Equivalent to System.Integer)
					// 'Float'   (Equivalent to System.Double. In a Visual Basic application, the value of this argument must be specified as a Double.)
					// 'List'    (Datatype of System.ICollection)
					// 'Date'    (Equivalent to System.DateTime)
					// 'Time'    (Equivalent to System.TimeSpan)
					// 'Bool'    (Equivalent to System.Boolean)
		Control _ctl;	// User data entry control (visible, in the Parameters dialog box).
		string[] _options;

		/// <summary>
		/// Parses one tab-separated definition: name, type, default value, then options. Missing
		/// trailing fields keep the defaults: String type, empty value and no option list.
		/// </summary>
		internal ReportParameter(String str)
		{
			String[] fields = str.Split('\t');

			_name = String.Empty;
			if (fields.Length > 0)
				_name = Misc.Unbracket(fields[0]);

			_type = typeof(String);
			if (fields.Length > 1)
			{
				// Type names match case-insensitively, and an unrecognised name keeps the String
				// type. "bit", "byte", "short" and "long" all map to int.
				switch (fields[1].ToLower(CultureInfo.InvariantCulture))
				{
					case "date":
					case "datetime":
						_type = typeof(DateTime);
						break;
					case "time":
						_type = typeof(TimeSpan);
						break;
					case "bit":
					case "byte":
					case "int":
					case "short":
					case "long":
						_type = typeof(int);
						break;
					case "single":
					case "ieeesingle":
						_type = typeof(float);
						break;
					case "double":
					case "ieeedouble":
					case "currency":
						_type = typeof(double);
						break;
					case "boolean":
					case "bool":
					case "yesno":
						_type = typeof(bool);
						break;
					case "text":
					case "string":
						_type = typeof(String);
						break;
					case "list":
						_type = typeof(System.Collections.IList);
						break;
				}
			}

			_value = String.Empty;
			if (fields.Length > 2)
				_value = Misc.Unquote(fields[2]);

			_options = null;
			if (fields.Length > 3)
			{
				string v = Misc.Unquote(fields[3]);
				// A list is built only when the text contains a '|'. A single value without a pipe
				// gives no list, while "A|B|C" gives three options.
				if (v.Length > 0 && v.IndexOf('|') > -1)
					_options = v.Split('|');
			}

			_ctl = null;
		}

		//
		//
		// private methods
		//
		void numeric_KeyPress(object sender, KeyPressEventArgs e)
		{
			String valid = "01234567890,.+-";

			// Only allow OEM text characters.
			if (e.KeyChar > ' ' && valid.IndexOf(e.KeyChar) < 0)
			{
				e.Handled = true;
			}
		}

		//
		//
		//  internal methods
		//
		internal Control Ctl
		{
			get
			{
				return _ctl;
			}
			set
			{
				_ctl = value;
			}
		}

		// Called by ReportParameterDialog to create a Control class instance
		// to populate the Parameters dialog box.
		internal Control CreateControl()
		{
			// Test first for a Combobox with a pick list of choices.
			if (_options != null)
			{
				// Declare a ComboBox containing pre-determined list of values.
				ComboBox combo = new ComboBox();
				// The first option sets the combo style. An empty first entry (text starting with
				// '|') keeps the combo editable, and any other first entry limits input to the
				// list. Empty entries are never added as items.
				if (_options[0].Length > 0)
					combo.DropDownStyle = ComboBoxStyle.DropDownList;
				foreach (string option in _options)
				{
					if (option.Length > 0)
						combo.Items.Add(option);
				}
				combo.Text = _value;
				return combo;
			}

			// Return a control for parsing a date value
			if (_type == typeof(DateTime))
			{
				DateTimePicker dtp = 
					new DateTimePicker();
				dtp.Format = DateTimePickerFormat.Short;
				// An empty or unparseable stored value leaves the picker at its default value.
				try
				{
					dtp.Value = DateTime.Parse(_value,
						CultureInfo.InvariantCulture);
				}
				catch
				{
				}
				return dtp;
			}

			// Return a control for parsing a time value.
			if (_type == typeof(TimeSpan))
			{
				DateTimePicker dtp = 
					new DateTimePicker();
				// Time values are stored as text and parsed as DateTime, so the up-down picker
				// shows only the time part.
				dtp.Format = DateTimePickerFormat.Time;
				dtp.ShowUpDown = true;
				try
				{
					dtp.Value = DateTime.Parse(_value,
						CultureInfo.InvariantCulture);
				}
				catch
				{
				}
				return dtp;
			}

			// Return a control for parsing a Boolean value.
			if (_type == typeof(bool))
			{
				CheckBox cbx = new CheckBox();
				// Only the exact, case-sensitive text "true" checks the box, so "True" or an empty
				// value leaves it unchecked.
				bool b = String.Compare(_value, "true", 
					/*ignoreCase*/ false) == 0;
				cbx.CheckState = b ? CheckState.Checked : CheckState.Unchecked;
				return cbx;
			}

			// Default types:
			// Number or String, so the prompt and input control are the same.
			if (_type == typeof(int) ||
				_type == typeof(float) ||
				_type == typeof(double))
			{
				TextBox nbox =  new TextBox();
				nbox.KeyPress += 
					new KeyPressEventHandler(
					numeric_KeyPress);
				// The stored value is invariant ("1.5") but is shown in the current culture, e.g.
				// "1,5" under fr-FR. Text that doesn't parse leaves the box empty.
				double value;
				if (Double.TryParse(_value, NumberStyles.Any,
					CultureInfo.InvariantCulture, out value))
				{
					nbox.Text = value.ToString(CultureInfo.CurrentCulture);
				}
				return nbox;
			}
			return new TextBox()
			{
				Text = _value
			};
		}
		/// <summary>
		/// Turns the stored invariant string into a typed value when no control exists. Option
		/// lists always yield the string, and numbers come back as double even for int parameters.
		/// Unparseable numbers fall back to the string; unparseable dates and times yield null.
		/// </summary>
		object GetObjectValue()
		{
			if (_options != null)
				return _value;	// default to string.

			// Return a parsed date value
			if (_type == typeof(DateTime) ||
				_type == typeof(TimeSpan))
			{
				try
				{
					return DateTime.Parse(_value,
						CultureInfo.InvariantCulture);
				}
				catch
				{
					return null;
				}
			}

			// Return a parsed Boolean value.
			if (_type == typeof(bool))
			{
				return String.Compare(_value, "true", 
					/*ignoreCase*/ false) == 0;
			}

			// Default types:
			// Number or String.
			if (_type == typeof(int) ||
				_type == typeof(float) ||
				_type == typeof(double))
			{
				// parse invariant culture
				double value;
				if (Double.TryParse(_value, NumberStyles.Any,
					CultureInfo.InvariantCulture, out value))
				{
					return value;
				}
			}
			return _value;	// return string
		}
		/// <summary>
		/// Passing null makes the control the only source. Without a control, dates become
		/// "0001-01-01", booleans "false" and other types empty.
		/// </summary>
		internal void UpdateValueFromControl()
		{
			_value = GetInvariantStringValue(null);
		}

		// 1. WinForms TextBox controls use current culture.
		// 2. Derived controls from XAML will always pass values in as object[],
		//    so set the _ctl to null and write a custom method that handles that
		//    correctly.
		// 3. Also, numbers need to be converted from valueObj (for WPF interop)
		//    because the system culture may not match the Control culture. For example,
		//    you may have CurrentCulture be fr-FR but your Control culture be en-US.
		private string GetInvariantStringValue(object valueObj)
		{
			// Return a control for parsing a date value
		 	if (_type == typeof(DateTime))
			{
				DateTime dt;
				// The control takes precedence over valueObj. If neither is present,
				// DateTime.MinValue is used.
				if (_ctl is DateTimePicker)
				{
					dt = ((DateTimePicker)_ctl).Value;
				}
				else if (valueObj is DateTime)
				{
					dt = (DateTime)valueObj;
				}
				else
				{
					dt = DateTime.MinValue;
				}
				// The fixed yyyy-MM-dd pattern keeps the stored text culture-independent, and the
				// invariant parse reads it back.
				return dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
			}

			// Return a control for parsing a time value.
			if (_type == typeof(TimeSpan))
			{
				DateTime dt;
				if (_ctl is DateTimePicker)
				{
					dt = ((DateTimePicker)_ctl).Value;
				}
				else if (valueObj is DateTime)
				{
					dt = (DateTime)valueObj;
				}
				else
				{
					dt = DateTime.MinValue;
				}
				// Under the invariant culture "t" gives "HH:mm", so seconds are not stored.
				return String.Format(CultureInfo.InvariantCulture, "{0:t}", dt);
			}

			// Return a control for parsing a Boolean value.
			if (_type == typeof(bool))
			{
				bool b;
				if (_ctl is CheckBox)
				{
					b = ((CheckBox)_ctl).Checked;
				}
				else if (valueObj is bool)
				{
					b = (bool)valueObj;
				}
				else
				{
					b = false;
				}
				if (!(b))
					return "false";
				return "true";
			}

			// Default types:
			// Number or String, so the prompt and input control are the same.
			if (_type == typeof(int) ||
				_type == typeof(float) ||
				_type == typeof(double))
			{
				double value;

				// WinForms:
				if (_ctl != null && Double.TryParse(_ctl.Text, NumberStyles.Any,
					CultureInfo.CurrentCulture, out value))
				{
					return value.ToString(CultureInfo.InvariantCulture);
				}
				// WPF:
				if (valueObj is String && 
					Double.TryParse((string)valueObj, NumberStyles.Any,
					CultureInfo.CurrentCulture, out value))
				{
					return value.ToString(CultureInfo.InvariantCulture);
				}
				// default:
				if (valueObj != null)
				{
					return Convert.ToString(valueObj, CultureInfo.InvariantCulture);
				}
				return String.Empty;
			}

			// WinForms:
			if (_ctl != null)
				return _ctl.Text;
			// WPF:
			if (valueObj != null)
				return valueObj.ToString();
			return String.Empty;
		}

		//
		//
		// public methods
		//
		/// <summary>
		/// The name of the parameter.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
		}
		/// <summary>
		/// The object type of the parameter.
		/// </summary>
		public Type Type
		{
			get
			{
				return _type;
			}
		}
		/// <summary>
		/// Gets or sets the value of the parameter.
		/// </summary>
		public object Value
		{
			get
			{
				// WPF wrapper report returns always a WPF ReportParameterInfo3[]
				// class with parseable string values (to avoid WPF/WinForms equivalent
				// control issues with different cultures), so the Ctl will be null.
				if (_ctl == null)
					return GetObjectValue();

				// WinForms: parse text
				string s = _ctl is TextBox ? ((TextBox)_ctl).Text : null;
				if (s != null)
				{
					if (_type == typeof(int) ||
						_type == typeof(float) ||
						_type == typeof(double))
					{
						double value;
						if (Double.TryParse(s, NumberStyles.Any,
							CultureInfo.CurrentCulture, out value))
						{
							return value;
						}
					}
					return s;
				}

				// WinForms: parse dates
				if (_ctl is DateTimePicker)
					return ((DateTimePicker)_ctl).Value;
				if (_ctl is CheckBox)
					return ((CheckBox)_ctl).Checked;
				if (_ctl != null)
					return _ctl.Text;

				return null;
			}
			set
			{
				// Without a control, the value goes straight into the stored invariant string.
				// With a control, only the control changes, and StringValue stays as it was until
				// UpdateValueFromControl runs.
				if (_ctl == null)
				{
					_value = GetInvariantStringValue(value);
					return;
				}

				// WinForms: parse text
				TextBox tbx = _ctl as TextBox;
				if (tbx != null)
				{
					if (_type == typeof(int) ||
						_type == typeof(float) ||
						_type == typeof(double))
					{
						double num = Convert.ToDouble(value);
						tbx.Text = num.ToString(CultureInfo.CurrentCulture);
					}
					else
					{
						tbx.Text = String.Format("{0}", value);
					}
					return;
				}

				// WinForms: parse date
				DateTimePicker dtp = _ctl as DateTimePicker;
				if (dtp != null)
				{
					// The unboxing casts here and below throw unless value is exactly a DateTime
					// or a bool.
					dtp.Value = (DateTime)value;
					return;
				}

				// WinForms: parse checkbox
				CheckBox cbx = _ctl as CheckBox;
				if (cbx != null)
				{
					cbx.Checked = (bool)value;
					return;
				}
				ComboBox combo = _ctl as ComboBox;
				if (combo != null)
				{
					combo.Text = String.Format("{0}", value);
					return;
				}
			}
		}

		/// <summary>
		/// The value(s) of the parameter.
		/// </summary>
		/// <remarks>
		/// Multiple values are separated by the pipe (|) character.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string[] Options
		{
			get
			{
				return _options;
			}
		}

		/// <summary>
		/// The value of the the parameter as exists in the report parameter
		/// collection, irregardless of UI changes made by the user.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string StringValue
		{
			get
			{
				return _value;
			}
		}
	}
}
