// Written for the build from their callers (the grid's Uri, image, enum, colour and brush editors bind their text or
// item to the property through them), after C1.WPF.PropertyGrid's converters of the same names (619_C1WPFPropertyGrid:
// UriEditor.cs, ImageSourceEditor.cs, C1EnumToListConverter.cs): the property's value as the editor shows it, and back.
namespace C1.WPF.Extended.PropertyGrid
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    internal class UriValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null ? value.ToString() : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string) ? null : ((string)value).GetAbsoluteUri();
        }
    }

    internal class ImageSourceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            var image = value as BitmapImage;
            return image != null ? (object)image.UriSource : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string) ? null : new BitmapImage(((string)value).GetAbsoluteUri());
        }
    }

    // the enum editor lists the names of the values (and " " for none, when the property is nullable)
    internal class EnumValueConverter : IValueConverter
    {
        private readonly Type _enumType;

        public EnumValueConverter(EnumEditor enumEditor)
        {
            _enumType = TypeEx.GetNonNullableType(enumEditor._selectedGroup.Properties[0].PropertyInfo.PropertyType);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null ? value.ToString() : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value as string;
            return string.IsNullOrWhiteSpace(name) ? null : Enum.Parse(_enumType, name, true);
        }
    }

    // a colour as its text (#AARRGGBB or a colour name), and back
    internal class ColorValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color) return value.ToString();
            var brush = value as SolidColorBrush;
            return brush != null ? brush.Color.ToString() : value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (string.IsNullOrWhiteSpace(text)) return null;
            try
            {
                var color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(text.Trim());
                return typeof(Brush).IsAssignableFrom(targetType) ? (object)new SolidColorBrush(color) : color;
            }
            catch (FormatException)
            {
                return value;
            }
        }
    }
}
