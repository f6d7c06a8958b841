/*
 * Converts between the values stored in a choice-list column and the display names shown in the
 * grid, in both directions. The constructor passes the column's choices to the base converter and
 * works out which type counts as the "choice" type. Convert and ConvertBack look for
 * InlineWrapperEntity items in Values and match on Value or DisplayName. Anything they cannot
 * resolve goes to the base converter.
 */
namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using C1.Silverlight.FlexGrid;
    using Microsoft.LightSwitch.Client;
    using Microsoft.LightSwitch.Model;
    using Microsoft.LightSwitch.Presentation.Implementation;

    public class ChoicesColumnConverter : ColumnValueConverter, IValueConverter
    {
        /// <summary>
        /// Type that Convert and ConvertBack accept as a direct choice target, alongside string. It
        /// is null for a command item with no selection, and then only string targets get choice
        /// lookup.
        /// </summary>
        private Type ChoiceType { get; set; }

        public ChoicesColumnConverter(LSColumn column)
            : base(column.GetChoices(), true)
        {
            var selectedItem = column.UserChoices.Value;
            // For command content items the type comes from the current selection, so it is fixed
            // at construction time. For all other items it is the column's declared data type.
            if (column.ContentItem.ContentItemKind == ContentItemKind.Command)
            {
                if (selectedItem.SelectedItem != null)
                    this.ChoiceType = selectedItem.SelectedItem.GetType();
                else
                    this.ChoiceType = null;
            }
            else 
                this.ChoiceType = column.DataType;
        }


        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && (targetType.Equals(ChoiceType) || targetType.Equals(typeof(string))))
            {
                var values = this.Values.OfType<InlineWrapperEntity>();
                // Matches on stored value first. With a choice {Value=1, DisplayName="Open"},
                // converting 1 to string returns "Open", "Open" comes back unchanged, and 5
                // returns an empty string because nothing matched.
                if (values.Any(x => x.Value.Equals(value)))
                    return values.SingleOrDefault(x => x.Value.Equals(value)).DisplayName;
                if (values.Any(x => x.DisplayName.Equals(value.ToString())))
                    return value.ToString();
                if (values.Any() && targetType.Equals(typeof(string)))
                    return string.Empty;
            }
            return base.Convert(value, targetType, parameter, culture);
        }

        object System.Windows.Data.IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unwraps Nullable so that an int? target still matches a ChoiceType of int.
            var underlyingType = Nullable.GetUnderlyingType(targetType) ?? targetType;

            if (value != null && (underlyingType.Equals(this.ChoiceType) || targetType.Equals(typeof(string))))
            {
                var values = this.Values.OfType<InlineWrapperEntity>();
                if (values.Any())
                {
                    if (values.Any(x => x.DisplayName.Equals(value.ToString())))
                        return values.SingleOrDefault(x => x.DisplayName.Equals(value.ToString())).Value;
                    if (values.Any(x => x.Value.Equals(value)))
                        return value.ToString();
                }
                else
                {
                    // When Values holds no wrapper entities it must be a List<object>; the text is
                    // matched against each item's ToString, and null is returned when nothing
                    // matches.
                    var enumValues = (List<object>)this.Values;
                    return enumValues.SingleOrDefault(x => x.ToString().Equals(value.ToString()));
                }
            }

            // An empty string is returned as is instead of being passed to the base converter.
            if (value is string && string.Empty.Equals(value))
                return value;

            try
            {
                return base.ConvertBack(value, targetType, parameter, culture);
            }
            catch
            {
                return value;
            }
        }
    }
}
