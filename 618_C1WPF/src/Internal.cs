using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF
{
    /// <summary>
    /// Represents a notified change on <see cref="System.Windows.Media.ArcSegment"/> property.
    /// </summary>
    public class ArcSegmentDef : INotifyPropertyChanged
    {
        /// <summary>
        /// This holds the arc geometry as plain values.
        /// </summary>
        private Size _size;

        /// <summary>
        /// Size of arc.
        /// </summary>
        public Size Size
        {
            get
            {
                return _size;
            }
 
            set
            {

                _size = value;
                // PropertyChanged is raised on every assignment, even when the new value equals
                // the old one.
                OnPropertyChanged("Size");
            }
        }

        private Point _startPoint;

        /// <summary>
        /// Start point of arc.
        /// </summary>
        public Point StartPoint
        {

            get
            {

                return _startPoint;
            }

            set
            {

                _startPoint = value;
                OnPropertyChanged("StartPoint");
            }
        }

        private Point _endPoint;

        /// <summary>
        /// End point of arc.
        /// </summary>
        public Point EndPoint
        {

            get
            {

                return _endPoint;
            }

            set
            {

                _endPoint = value;
                OnPropertyChanged("EndPoint");
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propName)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }

    /// <summary>
    /// Represents a converter class used to convert value to a type object based on <see cref="string"/> value parameter.
    /// </summary>
    public class ExpandButtonTagConverter : IValueConverter
    {
        /// <summary>
        /// Converts value to a type object.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>Zero for a null value or the original value specified.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null maps to 0.0. Any other value is unboxed as a double, so a boxed int or a string
            // throws InvalidCastException.
            if (value == null)
            {
                return 0.0;
            }
            return (double)value;
        }
        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">Null value</param>
        /// <param name="targetType">Null value</param>
        /// <param name="parameter">Null value</param>
        /// <param name="culture">Null value</param>
        /// <returns>Never return.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This is one-way only: ConvertBack always throws.
            throw new NotSupportedException();
        }
    }
}
