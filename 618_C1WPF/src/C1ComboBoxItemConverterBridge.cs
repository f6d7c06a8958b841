/*
 * Converts between the items of a C1ComboBox and their display text. ConvertToString unwraps
 * C1ComboBoxItem containers to their Content, then takes the text from DisplayMemberPath, the
 * optional Converter, or ToString, in that order. ConvertFromString and ConvertFromStringToItem
 * map text back to an item. They search the combo's items through DoCircularSearch, which honors
 * IsTextSearchCaseSensitive, then try Converter. If neither finds an item, they return the raw
 * text when the combo's state allows free text.
 */
using System;
using C1.WPF.Localization;
using System.ComponentModel;
using System.Globalization;

namespace C1.WPF
{
    internal class C1ComboBoxItemConverterBridge : StringTypeConverter
    {
        private C1ComboBox _combo;
        public TypeConverter Converter { get; set; }

        internal C1ComboBoxItemConverterBridge(C1ComboBox combo)
        {
            _combo = combo;
        }

        // Returns the item that has text == the argument.
        public override object ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text)
        {
            // Empty text maps to null straight away, without a search or a converter call.
            if (text.Length == 0)
                return null;

            object result = null;

            if (result == null)
            {
                object contentItem = null;

                // The selected item wins on an exact ordinal match of its text. For example, if
                // "Red" is selected and the text is "Red", it is returned without a search.
                if (_combo.SelectedItem != null && string.Compare(ConvertToString(_combo.SelectedItem), text, StringComparison.Ordinal) == 0)
                {
                    contentItem = _combo.SelectedItem;
                }
                else
                {
                    // Try to find an item that looks good.
                    int searchedIndex = -1;
                    // The predicate compares each item's text; the comparison ignores case unless
                    // IsTextSearchCaseSensitive, so "red" finds "Red" by default.
                    searchedIndex = _combo.DoCircularSearch(x => string.Compare(x, text, _combo.IsTextSearchCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) == 0);
                    if (searchedIndex != -1)
                    {
                        contentItem = _combo.Items[searchedIndex];
                    }
                }
                // Containers are unwrapped so the caller gets the item's Content, the same value
                // ConvertToString reads from a C1ComboBoxItem.
                var selectedContainer = contentItem as C1ComboBoxItem;
                if (selectedContainer != null)
                {
                    result = selectedContainer.Content;
                }
                else
                {
                    result = contentItem;
                }
            }

            // Converter is consulted only when no item matched.
            if (result == null && Converter != null)
            {
                result = Converter.ConvertFrom(context, culture, text);
            }

            // If result is still null and we can enter text, return a string. Otherwise return null (invalid combination).
            if (result == null && (!(!_combo.IsEditable && !_combo._isSettingText) || ((!_combo.IsEditable && _combo.ItemStringFormat != null) && _combo.ItemTemplate == null)))
                return text;

            // A null result becomes the raw text when IsEditable or _isSettingText is set. It also
            // does when the combo is not editable, has an ItemStringFormat and has no
            // ItemTemplate. Otherwise null is returned.
            return result;
        }

        public override string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                return "";

            var cbitem = value as C1ComboBoxItem;
            if (cbitem != null)
            {
                value = cbitem.Content;
            }

            if (!string.IsNullOrEmpty(_combo.DisplayMemberPath))
            {
                // A non-null property value is returned through its ToString. A null value gives
                // "" for non-string items, while a string item falls through to its own text.
                object result = value.GetPropertyValue<object>(_combo.DisplayMemberPath);
                if (result != null)
                    return result.ToString() ?? "";
                else if (!(value is string))
                    return "";
            }
            else if(Converter != null)
            {
                // A converter that throws NotImplementedException falls back to ToString below.
                try
                {
                    return (string)Converter.ConvertTo(context, culture, value, typeof(string));
                }
                catch(NotImplementedException)
                {
                    // just check if converter implements ConvertTo method without
                    // specifying converter in ComboBox's ItemConverter property.
                }
                
            }

            return value == null ? "" : value.ToString();
        }

        // Converts the given string into an item.
        public object ConvertFromStringToItem(string text)
        {
            object item = null;
            int searchedIndex = -1;
            // Unlike ConvertFromString, the selected item is not checked first and a matching
            // container is returned without being unwrapped.
            searchedIndex = _combo.DoCircularSearch(x => string.Compare(x, text, _combo.IsTextSearchCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) == 0);
            if (searchedIndex != -1)
            {
                item = _combo.Items[searchedIndex];
            }

            if (item == null && Converter != null)
            {
                item = Converter.ConvertFrom(text);
            }

            // Here raw text is returned only when IsEditable or _isSettingText is set.
            if (item == null && (_combo.IsEditable || _combo._isSettingText))
                return text;
            return item;
        }
    }
}
