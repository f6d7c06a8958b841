using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Globalization;
using C1.MisaVia;
using System;
using C1.WPF.Localization;

namespace C1.WPF.Schedule
{
    //-------------------------------------------------------------------
    #region ** WeekOfMonthEnumToStringMultiConverter

    /// <summary>
    /// Converts <see cref="WeekOfMonthEnum"/> into it's display string in short format.
    /// </summary>
    /// <remarks> Uses <see cref="CalendarInfo.GetInstanceName"/> method.</remarks>
    [ValueConversion(typeof(WeekOfMonthEnum), typeof(string))]
    public class WeekOfMonthEnumToStringMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="WeekOfMonthEnumToStringMultiConverter"/> object.
        /// </summary>
        public static readonly WeekOfMonthEnumToStringMultiConverter Default = new WeekOfMonthEnumToStringMultiConverter();

        #region IMultiValueConverter Members

        /// <summary>
        /// Converts an array of source values to a value for the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used. A return value of <see cref="T:System.Windows.DependencyProperty"/>.UnsetValue indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else it will use the default value. A return value of <see cref="T:System.Windows.Data.Binding"/>.DoNothing indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An empty array or an unresolved first binding gives an empty string instead of
            // UnsetValue, so nothing is shown while the week value is pending.
            if (values.Length == 0 || values[0] == DependencyProperty.UnsetValue)
                return string.Empty;
            // The binding's culture is used first, then the localizer default. A CultureInfo
            // supplied as the second value overrides both.
            culture = culture ?? C1Localizer.DefaultCulture;
            // The first value must be a boxed WeekOfMonthEnum or its underlying integer type;
            // anything else throws on this unboxing cast.
            WeekOfMonthEnum week = (WeekOfMonthEnum)values[0];
            // The second value is optional. Binding it to a culture property makes the text update
            // when that culture changes, because the MultiBinding re-evaluates whenever any source
            // changes. A value that is not a CultureInfo is ignored.
            if (values.Length > 1 && values[1] != DependencyProperty.UnsetValue)
            {
                CultureInfo ci = values[1] as CultureInfo;
                if (ci != null)
                {
                    culture = ci;
                }
            }
            return CalendarInfo.GetInstanceName(week, culture);
        }

        /// <summary>
        /// Converts a value back to an array of values.
        /// </summary>
        /// <param name="value">A value that <see cref="T:System.Windows.Data.MultiBinding"/> produces.</param>
        /// <param name="targetTypes">The types to which to convert the values.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>An array of values that have been converted back from the target value.</returns>
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Display only: a TwoWay or OneWayToSource binding using this converter throws here.
            throw new NotSupportedException();
        }

        #endregion
    }

    #endregion
    //-------------------------------------------------------------------
    #region ** WeekDaysEnumToStringMultiConverter

    /// <summary>
    /// Converts <see cref="WeekDaysEnum"/> into it's display string in short format.
    /// </summary>
    /// <remarks> Uses <see cref="CalendarInfo.GetInstanceName"/> method.</remarks>
    [ValueConversion(typeof(WeekDaysEnum), typeof(string))]
    public class WeekDaysEnumToStringMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="WeekDaysEnumToStringMultiConverter"/> object.
        /// </summary>
        public static readonly WeekDaysEnumToStringMultiConverter Default = new WeekDaysEnumToStringMultiConverter();

        #region IMultiValueConverter Members

        /// <summary>
        /// Converts an array of source values to a value for the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used. A return value of <see cref="T:System.Windows.DependencyProperty"/>.UnsetValue indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else it will use the default value. A return value of <see cref="T:System.Windows.Data.Binding"/>.DoNothing indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Same rules as the week converter: an empty array or an unresolved first value gives
            // an empty string.
            if (values.Length == 0 || values[0] == DependencyProperty.UnsetValue)
                return string.Empty;
            culture = culture ?? C1Localizer.DefaultCulture;
            // The first value must be a boxed WeekDaysEnum or its underlying integer type,
            // otherwise the cast throws.
            WeekDaysEnum val = (WeekDaysEnum)values[0];
            if (values.Length > 1 && values[1] != DependencyProperty.UnsetValue)
            {
                CultureInfo ci = values[1] as CultureInfo;
                if (ci != null)
                {
                    culture = ci;
                }
            }
            // Single days map to DayOfWeek, so their names come from the chosen culture through
            // CalendarInfo.
            switch (val)
            {
                case WeekDaysEnum.Sunday:
                    return CalendarInfo.GetDayOfWeekName(DayOfWeek.Sunday, culture);
                case WeekDaysEnum.Friday:
                    return CalendarInfo.GetDayOfWeekName(DayOfWeek.Friday, culture);
                case WeekDaysEnum.Monday:
                    return CalendarInfo.GetDayOfWeekName(DayOfWeek.Monday, culture);
                case WeekDaysEnum.Saturday:
                    return CalendarInfo.GetDayOfWeekName(DayOfWeek.Saturday, culture);
                case WeekDaysEnum.Thursday:
                    return CalendarInfo.GetDayOfWeekName(DayOfWeek.Thursday, culture);
                case WeekDaysEnum.Tuesday:
                    return CalendarInfo.GetDayOfWeekName(DayOfWeek.Tuesday, culture);
                case WeekDaysEnum.Wednesday:
                    return CalendarInfo.GetDayOfWeekName(DayOfWeek.Wednesday, culture);
                // Group values are read from the localizer's MiscStrings resources, and no culture
                // is passed, so a culture in the second value does not affect these names.
                case WeekDaysEnum.WeekendDays:
                    return C1Localizer.GetString("MiscStrings", "Weekend", "weekend");
                case WeekDaysEnum.EveryDay:
                    return C1Localizer.GetString("MiscStrings", "Day", "day");
                case WeekDaysEnum.WorkDays:
                    return C1Localizer.GetString("MiscStrings", "Weekday", "week day");
                // Any value without a case falls back to Enum.ToString, which is not localized.
                default:
                    return val.ToString();
            }
        }

        /// <summary>
        /// Converts a value back to an array of values.
        /// </summary>
        /// <param name="value">A value that <see cref="T:System.Windows.Data.MultiBinding"/> produces.</param>
        /// <param name="targetTypes">The types to which to convert the values.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>An array of values that have been converted back from the target value.</returns>
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Display only; there is no conversion back to the enum.
            throw new NotSupportedException();
        }

        #endregion
    }

    #endregion
    //-------------------------------------------------------------------
}
