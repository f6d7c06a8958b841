using System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents a type converter for converting <see cref="VisualInterval"/> to alternate month brush.
    /// </summary>
    public class AlternateMonthBrushConverter : IValueConverter
    {  
        #region ** options

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> that is used to paint backgrounds of months with alternate indexes.
        /// </summary>
        public Brush AlternateMonthBrush
        {
            get { return _alternateMonthBrush; }
            set { _alternateMonthBrush = value; }
        }

        #endregion ** options

        #region ** fields

        private Brush _alternateMonthBrush = defaultAlternateBrush;
        /// <summary>
        /// This is static, so every converter instance shares one default brush object unless
        /// AlternateMonthBrush is assigned.
        /// </summary>
        private static SolidColorBrush defaultAlternateBrush = new SolidColorBrush(Colors.White);

        #endregion ** fields

        #region ** Binding converts

        /// <summary>
        /// Gets the static instance of the converter class.
        /// </summary>
        public static readonly AlternateMonthBrushConverter Default = new AlternateMonthBrushConverter();

        /// <summary>
        /// Converts <see cref="VisualInterval"/> to alternate month brush.
        /// </summary>
        /// <param name="value">An interval to convert.</param>
        /// <param name="targetType">The type being converted to.</param>
        /// <param name="parameter">Additional parameter.</param>
        /// <param name="language">Language to use.</param>
        /// <returns>
        /// Returns alternate month brush that helps to distinguish one month from another.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            VisualInterval visualInterval = value as VisualInterval;
            if (visualInterval != null)
            {
                if (visualInterval.Scheduler != null)
                {
                    DateTime dt = visualInterval.StartTime;
                    // The month of the middle visible date is treated as the current month. For 35
                    // visible dates this is index 17. Days in that month get AlternateMonthBrush,
                    // and other days get the scheduler's AlternatingBackground. This reads
                    // OwnerGroup._view without a null check.
                    if (dt.Month == visualInterval.OwnerGroup._view.VisibleDates[visualInterval.OwnerGroup._view.VisibleDates.Count / 2].Month)
                        return AlternateMonthBrush;
                    else
                        return visualInterval.Scheduler.AlternatingBackground;
                }
                else
                {
                    // Without a scheduler, the months alternate by parity, with even months
                    // getting the brush. Odd months fall through to parameter.
                    if (visualInterval.StartTime.Month % 2 == 0)
                        return AlternateMonthBrush;
                }

            }
            // The converter parameter acts as the fallback brush.
            return parameter;
        }

        /// <summary>
        /// This method is not supported.
        /// </summary>
        /// <param name="value">This parameter is not used.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="language">This parameter is not used.</param>
        /// <returns>
        /// Returns an empty string.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return "";
        }

        #endregion ** Binding converts
    }
}
