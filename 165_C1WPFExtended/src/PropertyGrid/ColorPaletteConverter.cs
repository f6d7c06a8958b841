/*
 * Maps a bound ColorPalette to the matching palette held by its ColorPaletteEditor, found by theme
 * name, and passes edited values back unchanged.
 */
namespace C1.WPF.Extended.PropertyGrid
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    internal class ColorPaletteConverter : IValueConverter
    {
        private Type _enumType;
        private ColorPaletteEditor _colorPaletteEditor;

        public ColorPaletteConverter(ColorPaletteEditor colorPaletteEditor)
        {
            // Reads the first property of the editor's selected group, so that group must be set
            // and non-empty before this converter is built.
            this._enumType = TypeEx.GetNonNullableType(colorPaletteEditor._selectedGroup.Properties[0].PropertyInfo.PropertyType);
            this._colorPaletteEditor = colorPaletteEditor;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ColorPalette palette = value as ColorPalette;
            // A null or non-palette value shows as no selection.
            if (palette == null)
            {
                return null;
            }
            return _colorPaletteEditor.FindPalette(palette.ThemeName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
