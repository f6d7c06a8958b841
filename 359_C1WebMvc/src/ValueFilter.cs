using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
	/// <summary>
	/// ValueFilter class provides value filtering for items in a FlexGrid component.
	/// </summary>
	public class ValueFilter
	{
		private readonly IHtmlHelper _helper;

		/// <summary>
		/// A null ShowValues means no value filter is set, so every value passes; an empty list
		/// lets nothing pass.
		/// </summary>
		internal bool Apply(object value, string format)
		{
			if (ShowValues != null)
			{
				foreach (var showValue in ShowValues)
				{
					var tmp = Compare(showValue, value, format);
					// A null result means the two values could not be compared, which counts as no
					// match rather than an error.
					if (tmp != null && tmp.Value == 0)
					{
						return true;
					}
				}
				return false;
			}
			return true;
		}

		internal static int? Compare(object value1, object value2, string format)
		{
			// Null and DBNull are treated as the same empty value, so two empty cells compare
			// equal.
			if ((value1 is DBNull || value1 == null) && (value2 is DBNull || value2 == null))
			{
				return 0;
			}

			// Only one side is empty here; the comparison is undefined, so null is returned
			// instead of an ordering.
			if (value1 == null || value2 == null || value1 is DBNull || value2 is DBNull)
			{
				return null;
			}

			Type type1 = value1.GetType();
			Type type2 = value2.GetType();

			if (type1 != type2)
			{
				//handle two number type compare first
				if (IsNumberType(value1) && IsNumberType(value2))
				{
					double number1, number2;

					// Going through double lets mixed numeric types compare by value, for example
					// int 5 and decimal 5.0 give 0.
					if (double.TryParse(value1.ToString(), out number1) && double.TryParse(value2.ToString(), out number2))
					{
						return number1.CompareTo(number2);
					}
				}

				//boolean is special, because boolean is also a IComparable
				if (type1 == typeof(Boolean) || type2 == typeof(Boolean))
				{
					bool bool1 = false, bool2 = false;
					// A value that does not parse as a boolean is taken as false, so "abc" against
					// false compares equal.
					Boolean.TryParse(value1.ToString(), out bool1);
					Boolean.TryParse(value2.ToString(), out bool2);
					return bool1.CompareTo(bool2);
				}

				//Note: if one value is a string and the other is a formattable object,
				//compare the string with the formatted string version of the other value
				var str1 = value1 as string;
				var format1 = value2 as IFormattable;

				int sign = 1;
				if (str1 == null)
				{
					str1 = value2 as string;
					format1 = value1 as IFormattable;
					// A sign of -1 flips the result so that it keeps the order of the original
					// arguments when the string was value2.
					sign = -1;
				}

				if (str1 != null && format1 != null)
				{
					// The non-string side is formatted with the column format and current culture,
					// so a filter value of "1,234.50" can match 1234.5 under "n2".
					return String.Compare(str1, format1.ToString(format, CultureInfo.CurrentCulture), StringComparison.OrdinalIgnoreCase) * sign;
				}
			}
			else if (type1 == typeof(String))//the string compare is ignore case
			{
				return String.Compare(value1 as string, value2 as string, StringComparison.OrdinalIgnoreCase);
			}

			// Reached for same-type non-strings, or mixed types with no rule above; a mixed-type
			// CompareTo may throw.
			if (value1 is IComparable comp1)
			{
				return comp1.CompareTo(value2);
			}
			//if argument object is not a IComparable object throw exception
			throw new InvalidOperationException(Resources.FlexGridFilterCompareError);
		}

		internal static bool IsNumberType(object value)
		{
			if (value == null)
			{
				return false;
			}
			Type t = value.GetType();
			// Char and non-primitive types are not treated as numbers here, so they do not take
			// the double comparison path.
			if (t == typeof(float) || t == typeof(Int32) || t == typeof(UInt32) ||
				t == typeof(double) || t == typeof(SByte) ||
				t == typeof(Byte) || t == typeof(Int64) || t == typeof(UInt64) ||
				t == typeof(UInt16) || t == typeof(Int16) || t == typeof(decimal))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets or sets a list of values that applies to the filter.
		/// </summary>
		public List<Object> ShowValues { get; set; }

		internal ValueFilter(IHtmlHelper helper)
		{
			_helper = helper;
			Initialize();
		}

		private DataMap _dataMap;

		/// <summary>
		/// Created lazily so a filter that never touches DataMap allocates none.
		/// </summary>
		private DataMap _GetDataMap()
		{
			if (_dataMap == null)
			{
				_dataMap = new DataMap(_helper);
			}
			return _dataMap;
		}

		/// <summary>
		/// A data map is only sent when it has a source and both paths; a partly configured map is
		/// left out.
		/// </summary>
		private bool _ShouldSerializeDataMap()
		{
			return DataMap.ShouldSerializeItemsSource()
				   && !string.IsNullOrEmpty(DataMap.DisplayMemberPath)
				   && !string.IsNullOrEmpty(DataMap.SelectedValuePath);
		}

		internal ValueFilter()
		{
			Initialize();
		}

		private void Initialize()
		{
			// These match the DefaultValue attributes; changing one without the other would
			// serialize the default as if it were set.
			MaxValues = 250;
			SortValues = true;
			ExclusiveValueSearch = true;
		}

		/// <summary>
		/// Gets or sets the default value for the filter text.
		/// </summary>
		public string FilterText { get; set; }

		/// <summary>
		/// Gets or sets the maximum number of unique values that are listed
		/// in the filter when the user is selecting values to apply.
		/// </summary>
		[DefaultValue(250)]
		public int MaxValues { get; set; }

		/// <summary>
		/// Gets or sets the cached list of values used to build the filter's value lists.
		/// </summary>
		public IEnumerable<object> UniqueValues { get; set; }

		/// <summary>
		/// Gets or sets whether the list of values should be sorted.
		/// </summary>
		[DefaultValue(true)]
		public bool SortValues { get; set; }

		/// <summary>
		/// Gets or sets whether the filter should hide values that are not in the current item list.
		/// </summary>
		[DefaultValue(true)]
		public bool ExclusiveValueSearch { get; set; }

		/// <summary>
		/// Gets a <see cref="DataMap"/> object that provides data and mapping 
		/// information for the filter.
		/// </summary>
		public DataMap DataMap => _GetDataMap();

		/// <summary>
		/// This method is only used by the framework and not intended to use directly from your code.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDataMap()
		{
			return _ShouldSerializeDataMap();
		}
	}
}
