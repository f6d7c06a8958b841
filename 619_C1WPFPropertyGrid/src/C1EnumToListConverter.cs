/*
 * Two converters between a property value and the item an editor shows. The palette converter maps
 * a ColorPalette to whatever the palette editor finds under its ThemeName, and passes selections
 * back unchanged. The enum converter matches a value's string form against the
 * KeyValuePair<string,string> contents of the enum editor's combo items. Going back, it parses the
 * chosen pair's key into the property's enum type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using C1.WPF.Core;
using C1.WPF.Input;

namespace C1.WPF.PropertyGrid
{
    internal class ColorPaletteConverter : IValueConverter
    {
        Type _enumType;
        private ColorPaletteEditor _colorPaletteEditor;

        public ColorPaletteConverter(ColorPaletteEditor colorPaletteEditor)
        {
            _enumType = TypeEx.GetNonNullableType(colorPaletteEditor._selectedGroup.Properties[0].PropertyInfo.PropertyType);
            _colorPaletteEditor = colorPaletteEditor;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that isn't a ColorPalette, null included, shows no selection.
            var palette = value as ColorPicker.ColorPalette;
            if (palette == null)
                return null;
            else
                return _colorPaletteEditor.FindPalette(palette.ThemeName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }

    internal class EnumValueConverter : IValueConverter
    {
        Type _enumType;
        private EnumEditor _enumEditor;

        public EnumValueConverter(EnumEditor enumEditor)
        {
            // Nullable enums are unwrapped so Enum.Parse gets the underlying enum type, taken from
            // the group's first property.
            _enumType = TypeEx.GetNonNullableType(enumEditor._selectedGroup.Properties[0].PropertyInfo.PropertyType);
            _enumEditor = enumEditor;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;
            
            KeyValuePair<string, string> kvp;

            // Linear scan where the first item whose key equals value.ToString() wins. For
            // example, an enum value Left gives "Left" and matches the item keyed "Left". Items
            // with other content are skipped, and no match returns null.
            foreach (C1ComboBoxItem item in _enumEditor.Items)
            {
                var kvpItem = item.Content;
                if (kvpItem is KeyValuePair<string,string>)
                {
                    kvp = (KeyValuePair<string, string>)kvpItem;

                    if (kvp.Key.Equals(value.ToString()))
                        return kvp;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            KeyValuePair<string, string> valueKVP;

            try
            {
                if (value is KeyValuePair<string,string>)
                {
                    valueKVP = (KeyValuePair<string, string>)value;
                    // Parsing ignores case. A parse failure or a non-pair value yields null rather
                    // than an exception.
                    return Enum.Parse(_enumType, valueKVP.Key, true);
                }

                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}
