/*
 * Converts a content item definition into the list of property names offered to designer pickers,
 * filtered by an optional type name in the converter parameter. Convert reads the item's entity
 * type and asks ModelUtilities for its text properties. Those are properties whose underlying CLR
 * type exists and is not byte[]. It keeps the ones ValidateProperty accepts, in the order
 * returned. The list always begins with an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Microsoft.LightSwitch.Model;

namespace C1.LightSwitch.Schedule
{
    [ValueConversion(typeof(IContentItemDefinition), typeof(IEnumerable<string>))]
    public class TextPropertiesConverter : IValueConverter
    {
        private bool ValidateProperty(IPropertyDefinition property, object parameter)
        {
            // With no parameter there is no type filter, so every text property passes.
            if (parameter == null)
            {
                return true;
            }

            // The parameter must be a string, or this cast throws. An unrecognised string leaves
            // result false, so only the leading empty entry survives.
            string propertyType = (string)parameter;
            string name = property.PropertyType.Id;
            bool result = false;

            if (propertyType == "DateTime")
            {
                // This is a prefix test, so any type id that begins with this text is accepted,
                // not just an exact match.
                result = name.StartsWith("Microsoft.LightSwitch:DateTime");
            }
            else if (propertyType == "String")
            {
                result = name.StartsWith("Microsoft.LightSwitch:String");
            }
            else if (propertyType == "PrimaryKey")
            {
                // This is an exact match on four ids. For example, Microsoft.LightSwitch:Int32
                // passes, but an id with anything appended fails, unlike the prefix tests above.
                switch (name)
                {
                    case "Microsoft.LightSwitch:Int32":
                    case "Microsoft.LightSwitch:Int64":
                    case "Microsoft.LightSwitch:Guid":
                    case "Microsoft.LightSwitch:String":
                        result = true;
                        break;
                }
            }

            return result;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var itemList = new List<string>();
            // The empty first entry is returned in every case, even when value is null or not an
            // entity type.
            itemList.Add(string.Empty);

            // This is a direct cast, so a non-null value of another type throws
            // InvalidCastException.
            IContentItemDefinition itemDef = (IContentItemDefinition)value;
            if (itemDef != null)
            {
                // Items whose data type is not an entity type contribute no names.
                IEntityType entityType = itemDef.DataType as IEntityType;
                if (entityType != null)
                {
                    foreach (var property in ModelUtilities.GetAllTextProperties(entityType))
                    {
                        if (ValidateProperty(property, parameter))
                        {
                            itemList.Add(property.Name);
                        }
                    }
                }
            }

            return itemList;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
