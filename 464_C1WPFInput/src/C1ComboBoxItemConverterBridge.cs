/*
 * Converts between combo box items and their text, for the editable text and for multi-selection
 * text. Text to item tries the selected item on an exact match, then a circular text search over
 * the items, then an optional inner TypeConverter, and finally returns the raw text when free text
 * is allowed. Item to text uses DisplayMemberPath, then the inner converter, then ToString.
 * GetItemsFromString splits the text on the multiple selection separator and resolves each part.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System;
using C1.WPF.Core;

namespace C1.WPF.Input
{
    internal class C1ComboBoxItemConverterBridge : StringTypeConverter
    {
        C1ComboBox _combo;
        public TypeConverter Converter {get;set;}


        internal C1ComboBoxItemConverterBridge(C1ComboBox combo)
        {
            _combo = combo;
        }

        public override object ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text)
        {
            // Empty text maps to no item before any search runs.
            if (text.Length == 0)
                return null;

            object res = null;

            if (res == null)
            {
                object item = null;
                // An exact ordinal match against the current selection wins, so text equal to the
                // selection resolves to it and not to another item with the same text.
                if (_combo.SelectedItem != null && string.Compare(ConvertToString(_combo.SelectedItem), text, StringComparison.Ordinal) == 0)
                    item = _combo.SelectedItem;
                else
                {
                    var foundIndex = -1;
                    // The search honors IsTextSearchCaseSensitive: with it off, "apple" matches an
                    // item shown as "Apple".
                    foundIndex = _combo.DoCircularSearch(x => string.Compare(x, text, _combo.IsTextSearchCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) == 0);

                    if (foundIndex != -1)
                        item = _combo.Items[foundIndex];
                }

                if (item is C1ComboBoxItem comboBoxItem)
                    res = comboBoxItem.Content;
                else
                    res = item;
            }

            if (res == null && Converter != null)
                 res = Converter.ConvertFrom(context, culture, text);

            // Unmatched text becomes the value when the combo is editable, when text is being set,
            // or when a non-editable combo formats items through ItemStringFormat without an
            // ItemTemplate. Otherwise the result stays null.
            if (res == null && (_combo.IsEditable || _combo._isSettingText || (!_combo.IsEditable && _combo.ItemStringFormat != null && _combo.ItemTemplate == null)))
                return text;

            return res;
        }

        public override string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                return "";

            if (value is C1ComboBoxItem item)
                value = item.Content;

            // With DisplayMemberPath set, the inner converter is bypassed; a null property value
            // falls back to the item's own ToString.
            if (!string.IsNullOrEmpty(_combo.DisplayMemberPath))
            {
                object valueProp = ObjectEx.GetPropertyValue<object>(value, _combo.DisplayMemberPath);
                if (valueProp != null)
                    return valueProp.ToString() ?? "";
                else
                return (value != null) ? value.ToString() : "";
            }

            if (Converter != null)
            {
                try
                {
                    // A converter that throws NotImplementedException falls through to ToString
                    // below.
                    return (string)Converter.ConvertTo(context, culture, value, typeof(string));
                }
                catch (NotImplementedException) { }
            }

            return (value != null) ? value.ToString() : "";
        }

        public object ConvertFromStringToItem(string text)
        {
            object res = null;

            var foundIndex = -1;
            foundIndex = _combo.DoCircularSearch(x => string.Compare(x, text, _combo.IsTextSearchCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) == 0);

            // Unlike ConvertFromString, this returns the actual item through GetActualItem. It
            // skips both the selected-item shortcut and the ItemStringFormat case.
            if (foundIndex != -1)
                res = _combo.Items[foundIndex].GetActualItem();

            if (res == null && Converter != null)
                res = Converter.ConvertFrom(text);

            if (res == null && (_combo.IsEditable || _combo._isSettingText))
                return text;


            return res;
        }

        public List<object> GetItemsFromString(string text)
        {
            var result = new List<object>();

            if (_combo.SelectionMode == C1ComboBoxSelectionMode.Single)
                result.Add(ConvertFromStringToItem(text));
            else
            {
                // StringSplitOptions.None keeps empty parts, so with a comma separator "a,,b"
                // makes three lookups, the middle one for empty text.
                var items = text.Split(_combo.MultipleSelectionSeparator, StringSplitOptions.None);
                foreach (var item in items)
                    result.Add(ConvertFromStringToItem(item));
            }

            return result;
        }
    }
}
