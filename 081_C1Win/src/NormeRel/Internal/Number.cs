using System;
using System.Globalization;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Provides data model for a number with unit.
	/// </summary>
	internal class Number
	{
		#region Fields

		/// <summary>
		/// Set only by the single-argument constructor and cleared by the Unit setter. Parse uses
		/// the two-argument constructor, so its results report false even when defaultUnitType was
		/// applied.
		/// </summary>
		private bool _isUnitTypeDefault;
		private StyleUnitType _unit;
		private double _value;

		#endregion

		#region Constructors

		public Number()
		{
		}

		public Number(double value)
		{
			_value = value;
			_unit = StyleUnitType.px;
			_isUnitTypeDefault = true;
		}

		public Number(double value, StyleUnitType unit)
		{
			_unit = unit;
			_value = value;
		}

		#endregion

		#region Public properties

		[System.ComponentModel.DefaultValue(0)]
		public double Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
				OnNumberChanged();
			}
		}

		[System.ComponentModel.DefaultValue(StyleUnitType.px)]
		public StyleUnitType Unit
		{
			get
			{
				return _unit;
			}
			set
			{
				_unit = value;
				_isUnitTypeDefault = false;
				OnNumberChanged();
			}
		}

		public bool IsUnitTypeDefault
		{
			get
			{
				return _isUnitTypeDefault;
			}
		}

		#endregion

		#region Parse

		/// <summary>
		/// Создает объект класса <see cref="Number"/> из заданной строки.
		/// </summary>
		/// <param name='cssValue'>Строка, заданная в формате &lt;число&gt; [&lt;единица измерения&gt;].
		/// Если для параметра cssValue указывается строка, не задающая единицу измерения, используются пиксели.
		/// </param>
		public static Number Parse(string cssValue)
		{
			return Parse(cssValue, StyleUnitType.px);
		}

		/// <summary>
		/// Создает объект класса <see cref="Number"/> из заданной строки.
		/// </summary>
		/// <param name='cssValue'>Строка, заданная в формате &lt;число&gt; [&lt;единица измерения&gt;].
		/// Если для параметра cssValue указывается строка, не задающая единицу измерения, используются единицы измерения,
		/// заданные параметром <paramref name="defaultUnitType"/>.
		/// </param>
		/// <param name='defaultUnitType'>Стандартная единица измерения, используемая, если в строке, заданной параметром
		/// cssValue, не указывается единица измерения.</param>
		public static Number Parse(string cssValue, StyleUnitType defaultUnitType)
		{
			Number result;

			if (TryParse(cssValue, out result, defaultUnitType))
			{
				return result;
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// A length such as "12px" is tried first, a bare number second, with defaultUnitType, and
		/// a fractional length such as "1.5px" third. When none matches, false is returned and
		/// number is set to 0%. Number is null only when the unit text is not a StyleUnitType name.
		/// </summary>
		public static bool TryParse(string cssValue, out Number number, StyleUnitType defaultUnitType)
		{
			try
			{
				double n = 0;
				StyleUnitType u = StyleUnitType.Percentage;
				int i;
				string s;
				bool result = StyleParseHelper.ParseCssLength(cssValue, out i, out s);
				if (result)
				{
					n = Convert.ToDouble(i);
					// "%" is not an enum name, so it is mapped by hand. Other units match enum
					// names, ignoring case.
					u = s != "%" ? (StyleUnitType)Enum.Parse(typeof(StyleUnitType), s, true) : StyleUnitType.Percentage;
				}
				else
				{
					double d;
					// Invariant culture, matching the dot that ToString writes.
					if (double.TryParse(cssValue, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					{
						n = d;
						u = defaultUnitType;
						result = true;
					}
					else if (TryParseFractionalLength(cssValue, out d, out s))
					{
						n = d;
						u = s != "%" ? (StyleUnitType)Enum.Parse(typeof(StyleUnitType), s, true) : StyleUnitType.Percentage;
						result = true;
					}
				}

				number = new Number(n, u);

				return result;
			}
			catch (ArgumentException)
			{

			}
			catch (InvalidCastException)
			{

			}
			number = null;
			return false;
		}

		private static bool TryParseFractionalLength(string cssValue, out double value, out string unit)
		{
			value = 0;
			unit = null;
			string text = cssValue.Trim();
			int i = text.Length;
			while (i > 0 && (char.IsLetter(text[i - 1]) || text[i - 1] == '%'))
				i--;
			if (i == 0 || i == text.Length)
				return false;
			unit = text.Substring(i);
			return double.TryParse(text.Substring(0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		#endregion

		#region Том 4

		public string GetCssValue()
		{
			return ToString();
		}

		#endregion

		#region Public methods

		public override string ToString()
		{
			// The culture's decimal separator is swapped for "." as CSS needs. For example, 1.5 em
			// gives "1.5em" under a comma culture, and 50 Percentage gives "50%".
			string value = _value.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
			string unit = _unit != StyleUnitType.Percentage ? _unit.ToString() : "%";
			return string.Format("{0}{1}", value, unit);
		}

		#endregion

		#region Events

		public event EventHandler NumberChanged;

		private void OnNumberChanged()
		{
			if (NumberChanged != null)
			{
				NumberChanged(this, EventArgs.Empty);
			}
		}

		#endregion
	}
}
