using System;
using System.Globalization;
using System.Windows.Controls;
using C1.Silverlight.DateTimeEditors;

namespace C1.Silverlight.DataGrid 
{
  /// <summary>
  /// Converts between the <see cref="DateTime"/> and string, or between DatcTime and numbers.
  /// </summary>
  public class DataGridDateTimeConverter : DataGridBoundConverter 
  {
    /// <summary>
    /// Converts a <see cref="DateTime"/> or a Nullable of DateTime to double or to equivalent type of string.
    /// </summary>
    /// <param name="value">
    /// The source value.
    /// </param>
    /// <param name="targetType">
    /// The target type.
    /// </param>
    /// <param name="parameter">
    /// The parameter.
    /// </param>
    /// <param name="culture">
    /// The culture.
    /// </param>
    /// <returns>
    /// An equivalent type of the source value(e.g. string,double).
    /// </returns>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value != null && value.GetType().GetNonNullableType() != typeof(DateTime))
      {
        // Strings and tick counts are first turned into a DateTime here, so text that cannot be
        // parsed arrives below as null.
        value = this.ConvertBack(value, typeof(DateTime), parameter, culture);
      }

      if (targetType == typeof(double))
      {
        if (value == null || value.GetType().IsNullableType())
        {
          DateTime? tvalue = value as DateTime?;
          // A missing date becomes NaN, the numeric form of no value.
          return tvalue.HasValue ? tvalue.Value.Ticks : Double.NaN;
        }
        else
        {
          // One tick is 100 ns, so 0001-01-01 00:00:01 gives 10,000,000.
          return (double)((DateTime)value).Ticks;
        }
      }

      return base.Convert(value, targetType, parameter, culture);
    }

    /// <summary>
    /// Converts a string or double(representing of ticks) or Nullable&lt;Double&gt; to the <see cref="DateTime"/> or a Nullable of DateTime.
    /// </summary>
    /// <param name="value">
    /// The source value.
    /// </param>
    /// <param name="targetType">
    /// The target type.
    /// </param>
    /// <param name="parameter">
    /// The parameter.
    /// </param>
    /// <param name="culture">
    /// The culture.
    /// </param>
    /// <returns>
    /// A DateTime instance or a Nullable of DateTime.
    /// </returns>
    public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (targetType.GetNonNullableType() == typeof(DateTime) && value is string)
      {
        DateTime dt;
        // A string parameter is tried first as an exact format in the given culture; general
        // parsing below uses the current culture.
        if ((parameter is string) && DateTime.TryParseExact((string)value, (string)parameter, culture.DateTimeFormat, DateTimeStyles.None, out dt))
        {
          return dt;
        }

        if (DateTime.TryParse((string)value, out dt))
        {
          return dt;
        }

        // Empty or unparsable text yields no date rather than an exception.
        return null;
      }
      else if (targetType.GetNonNullableType() == typeof(DateTime) && value is Double)
      {
        Double tvalue = (Double)value;
        if (targetType.IsNullableType())
        {
          // Ticks are clamped into the DateTime range so an out-of-range number still yields a
          // date instead of throwing; NaN stands for no date and becomes null.
          return Double.IsNaN(tvalue) ? null : (DateTime?)new DateTime(Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks, (long)tvalue)));
        }
        else
        {
          // For a non-nullable target, NaN maps to DateTime.MinValue.
          return Double.IsNaN(tvalue) ? DateTime.MinValue : new DateTime(Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks, (long)tvalue)));
        }
      }

      // Any other value and target pair passes through unchanged.
      return value;
    }
  }
}
