using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using C1.JsonNet;

namespace C1.Web.Mvc
{
	internal class ColumnWidthConverter : JsonConverter
	{
		protected override void WriteJson(JsonWriter writer, object value)
		{
			string startWidth;
			int width;
			// A star width such as "2*" is written as a string, and anything else as a pixel
			// integer.
			GetRealWidth((string)value, out startWidth, out width);

			if (!string.IsNullOrEmpty(startWidth))
			{
				writer.WriteValue(startWidth, true);
			}
			else
			{
				writer.WriteValue(width, true);
			}
		}

		protected override object ReadJson(JsonReader reader, Type objectType, object existedValue)
		{
			// Widths are always read back as strings so GetRealWidth can parse both forms.
			return reader.Current.ToString();
		}

		internal static void GetRealWidth(string value, out string starWidth, out int width)
		{
			starWidth = null;
			width = 0;

			string _starWidth = ParseStarSize(value);
			if (!string.IsNullOrEmpty(_starWidth))
			{
				starWidth = _starWidth;
			}
			else
			{
				width = ParseInterger(value);
			}
		}

		private static string ParseStarSize(string value)
		{
			var len = value.Length;
			// A trailing '*' marks a star size; a bare "*" is valid, and "0*", "-1*" or "x*"
			// throw.
			if (len > 0 && value[len - 1] == '*')
			{
				if (value.Length == 1)
				{
					return value;
				}
				else
				{
					double size;
					if (double.TryParse(value.Substring(0, value.Length - 1), out size) && size > 0)
					{
						return value;
					}
				}
				throw new ArgumentOutOfRangeException("value", Resources.FlexGridInvalidColumnWidth);
			}
			return null;
		}

		private static int ParseInterger(string value)
		{
			int size;
			// Any value that is neither a star size nor an integer, such as "100px" or an empty
			// string, throws.
			if (int.TryParse(value, out size))
			{
				return size;
			}
			throw new ArgumentOutOfRangeException("value", Resources.FlexGridInvalidColumnWidth);
		}
	}

		/// <summary>
	/// Defines customization to the columns of the grid.
	/// </summary>
	public class ColumnInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnInfo"/> class.
		/// </summary>
		public ColumnInfo()
		{
			// -1 marks that no column index has been set.
			Index = -1;
		}

		/// <summary>
		/// Index of the column to customize.
		/// </summary>
		public virtual int Index { get; set; }

		/// <summary>
		/// Gets or sets the name of the property this column is bound to.
		/// </summary>
		public string Binding { get; set; }

		/// <summary>
		/// Gets or sets formatting string to apply to the data.
		/// </summary>
		public string Format { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the column is visible.
		/// </summary>
		public bool Visible { get; set; }

		private DataMapInfo _dataMap;

		/// <summary>
		/// Gets or sets a <see cref="DataMapInfo"/> object that provides display values for a column in the grid
		/// or selector element.
		/// </summary>
		public DataMapInfo DataMap => _dataMap ?? (_dataMap = new DataMapInfo());
	}

	/// <summary>
	/// Represents the data map information for <see cref="ColumnInfo"/> of the grid.
	/// </summary>
	public class DataMapInfo
	{
		/// <summary>
		/// Gets or sets the name of the property that holds the values stored in the column.
		/// </summary>
		public string SelectedValuePath { get; set; }

		/// <summary>
		/// Gets or sets the name of the property that holds the values displayed in the column.
		/// </summary>
		public string DisplayMemberPath { get; set; }

		internal IList<object> ItemsSource { get; set; }

		internal object GetDisplayValue(object value)
		{
			// With no value path or no items, the value is shown unchanged.
			if (string.IsNullOrEmpty(SelectedValuePath) || ItemsSource == null || ItemsSource.Count == 0)
			{
				return value;
			}

			// Null and DBNull become an empty string, so they match items whose key is null or
			// empty.
			var svalue = value == null || value == DBNull.Value
				? string.Empty
				: value.ToString();

			// cache SelectedValue property for quick data display
			var firstItem = ItemsSource[0];
			// The property is looked up on the first item and reused, assuming all items share its
			// type; if the first item is null, each item is looked up instead.
			var valueProperty = firstItem?.GetType().GetProperty(SelectedValuePath);

			var result = ItemsSource.FirstOrDefault(item =>
			{
				if (item == null)
				{
					return false;
				}

				var property = valueProperty ?? item.GetType().GetProperty(SelectedValuePath);
				var tvalue = property == null ? null : property.GetValue(item, null);

				if (Equals(value, tvalue))
				{
					return true;
				}

				var s0 = tvalue == null || tvalue == DBNull.Value
					? string.Empty
					: tvalue.ToString();

				// Falls back to text equality so a key of int 1 matches a stored "1".
				return svalue == s0;
			});

			// An unmapped key shows its raw value.
			if (result == null)
			{
				return value;
			}

			var dprop = DisplayMemberPath == null ? null : result.GetType().GetProperty(DisplayMemberPath);
			// A missing DisplayMemberPath property gives null, not the raw value.
			return dprop == null ? null : dprop.GetValue(result, null);
		}
	}
}
