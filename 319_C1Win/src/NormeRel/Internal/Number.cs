using System;
using System.Globalization;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Provides methods for obtaining a <see cref="C1.Win.NormeRel.Internal.Number"/> object.
	/// </summary>
	internal class Number
	{
		/// <summary>
		/// Holds a CSS length as a value plus a unit. _isDefaultType is true only when built by
		/// Number(double), and any Unit assignment clears it.
		/// </summary>
		private bool _isDefaultType;
		private StyleUnitType _type;
		private double _value = 0;

		private EventHandler _changedHandler;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Number"/> class.
		/// </summary>
		/// <overloads>
		/// <para>Initializes a new instance of the <see cref="Number"/> class.</para>
		/// </overloads>
		public Number()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Number"/> class.
		/// </summary>
		/// <param name="value">A <see cref="T:System.Double"/> that represents a number.</param>
		public Number(double value)
		{
			_value = value;
			_type = StyleUnitType.px;
			_isDefaultType = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Number"/> class.
		/// </summary>
		/// <param name="value">A <see cref="T:System.Double"/> that represents the value.</param>
		/// <param name="unit">One of the <see cref="C1.Win.NormeRel.Internal.StyleUnitType"/> values.</param>
		public Number(double value, StyleUnitType unit)
		{
			// Leaves IsUnitTypeDefault false, even when unit is px.
			_type = unit;
			_value = value;
		}
		#endregion Constructors
		#region Properties
		/// <summary>
		/// Gets or sets a <see cref="Number.Value"/>.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		public double Value
		{
			get { return _value; }
			set
			{
				_value = value;
				// The event is raised on every assignment, even when the value is unchanged.
				OnNumberChanged();
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="Number.Unit"/> system used to measure property value.
		/// </summary>
		[System.ComponentModel.DefaultValue(StyleUnitType.px)]
		public StyleUnitType Unit
		{
			get { return _type; }
			set
			{
				_type = value;
				_isDefaultType = false;
				OnNumberChanged();
			}
		}
		/// <summary>
		/// Gets a value indicating whether the UnitType of the Number object is Default value.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if UnitType is Default value; otherwise, <c>false</c>.
		/// </value>
		public bool IsUnitTypeDefault
		{
			get { return _isDefaultType; }
		}
		#endregion Properties
		#region Public methods
		/// <summary>
		/// Creates a <see cref="Number"/> object from its string representation.
		/// </summary>
		/// <param name="cssValue">A string that contains a number to convert.</param>
		/// <returns>A <see cref="Number"/> object.</returns>
		public static Number Parse(string cssValue)
		{
			return Parse(cssValue, StyleUnitType.px);
		}

		/// <summary>
		/// Creates a <see cref="Number"/> object from its string representation.
		/// </summary>
		/// <param name="cssValue">A string that contains a number to convert.</param>
		/// <param name="defaultUnitType">One of the <see cref="C1.Win.NormeRel.Internal.StyleUnitType"/> values for DefaultValue.</param>
		/// <returns>A <see cref="Number"/> object.</returns>
		public static Number Parse(string cssValue, StyleUnitType defaultUnitType)
		{
			Number number;
			if (TryParse(cssValue, out number, defaultUnitType))
				return number;
			// Any failed parse, including one with an unknown unit name, surfaces here as
			// ArgumentException.
			throw new ArgumentException();
		}

		/// <summary>
		/// Returns a new <see cref="Number"/> object that is equivalent to the numeric value contained
		/// in a specified string.
		/// </summary>
		/// <param name="cssValue">A string containing the number to convert.</param>
		/// <param name="number"><see cref="Number"/> object that is equivalent to the numeric value contained
		/// in <paramref name="cssValue"/>.</param>
		/// <param name="defaultUnitType">One of the <see cref="C1.Win.NormeRel.Internal.StyleUnitType"/> values for DefaultValue.</param>
		/// <returns><see cref="T:System.Boolean"/> indicating that parse completed successfully.</returns>
		public static bool TryParse(string cssValue, out Number number, StyleUnitType defaultUnitType)
		{
			try
			{
				double val = 0;
				StyleUnitType unitType = StyleUnitType.Percentage;

				int intValue;
				string unitString;
				// First tries an integer with a unit: "12px" gives 12 px and "50%" maps to
				// Percentage. Other unit names are matched to StyleUnitType case-insensitively,
				// and an unknown one makes Enum.Parse throw ArgumentException, which is caught
				// below.
				bool flag = StyleParseHelper.ParseCssLength(cssValue, out intValue, out unitString);
				if (flag)
				{
					val = Convert.ToDouble(intValue);
					unitType = (StyleUnitType)(unitString == "%" ? StyleUnitType.Percentage : Enum.Parse(typeof(StyleUnitType), unitString, true));
				}
				else
				{
					double doubleValue;
					// The fallback handles a bare number, so "1.5" gives 1.5 in defaultUnitType.
					// It parses with the invariant culture, matching the dot that ToString writes.
					if ((flag = double.TryParse(cssValue, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue)) == true)
					{
						val = doubleValue;
						unitType = defaultUnitType;
					}
					else if ((flag = TryParseFractionalLength(cssValue, out doubleValue, out unitString)) == true)
					{
						val = doubleValue;
						unitType = (StyleUnitType)(unitString == "%" ? StyleUnitType.Percentage : Enum.Parse(typeof(StyleUnitType), unitString, true));
					}
				}

				// Also reached on failure, in which case number is 0 with Percentage and false is
				// returned. Only a caught exception leaves it null. Parsed numbers always report
				// IsUnitTypeDefault as false.
				number = new Number(val, unitType);
				return flag;
			}
			catch (ArgumentException) { }
			catch (InvalidCastException) { }

			number = null;
			return false;
		}

		private static bool TryParseFractionalLength(string cssValue, out double value, out string unit)
		{
			value = 0;
			unit = null;
			if (cssValue == null)
				return false;
			string s = cssValue.Trim();
			int i = s.Length;
			while (i > 0 && (char.IsLetter(s[i - 1]) || s[i - 1] == '%'))
				i--;
			if (i == 0 || i == s.Length)
				return false;
			unit = s.Substring(i);
			return double.TryParse(s.Substring(0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		/// <summary>
		/// Converts <see cref="C1.Win.NormeRel.Internal.Number"/> to css string value.
		/// </summary>
		/// <returns>A string that contains css value.</returns>
		public string GetCssValue()
		{
			return ToString();
		}
		/// <summary>
		/// Converts <see cref="C1.Win.NormeRel.Internal.Number"/> to its string representation.
		/// </summary>
		/// <returns>A string that contains number representation.</returns>
		public override string ToString()
		{
			// CSS output needs a dot whatever the culture. With a comma separator, 1.5 formats as
			// "1,5" and becomes "1.5", giving "1.5px". Percentage is written as "%", as in "50%",
			// and other units use the enum name as is.
			string value = _value.ToString().Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
			string unit = _type != StyleUnitType.Percentage ? _type.ToString() : "%";

			return string.Format("{0}{1}", value, unit);
		}
		#endregion Public methods
		#region Events
		/// <summary>
		/// Occurs when a property value is changed.
		/// </summary>
		public event EventHandler NumberChanged
		{
			add
			{
				// Lock-free subscribe: the combined list is stored only if the field is unchanged
				// since it was read. Otherwise the loop retries with the newer list.
				EventHandler current = this._changedHandler;
                EventHandler newValue;
				do
				{
					newValue = current;
					EventHandler combined = (EventHandler)System.Delegate.Combine(newValue, value);
					current = System.Threading.Interlocked.CompareExchange(ref this._changedHandler, combined, newValue);
				}
				while (!ReferenceEquals(current, newValue));
			}
			remove
			{
				// Same compare-and-swap loop as add, removing the handler instead.
				EventHandler current = this._changedHandler;
				EventHandler newValue;
				do
				{
					newValue = current;
					EventHandler combined = (EventHandler)System.Delegate.Remove(newValue, value);
					current = System.Threading.Interlocked.CompareExchange(ref this._changedHandler, combined, newValue);
				}
				while (!ReferenceEquals(current, newValue));
			}
		}
		#endregion Events

		private void OnNumberChanged()
		{
			if (this._changedHandler != null)
			{
				_changedHandler(this, EventArgs.Empty);
			}
		}
	}
}
