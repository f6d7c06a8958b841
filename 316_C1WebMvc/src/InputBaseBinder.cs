/*
 * Binds input-control settings that need parsing rather than direct assignment. The constructor
 * maps three event names to client handlers. IsRequireBindComplex routes Min, Max, TimeMin,
 * TimeMax and Value here. BindComplexProperty first tries the base binder, then parses a date out
 * of quoted expression text for date and time inputs, or casts to double for InputNumber.
 */
using C1.Web.Mvc.Input;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace C1.Web.Mvc
{
    internal class InputBaseBinder : BaseControlBinder
    {
        public InputBaseBinder()
        {
            this.MappedProperties.Add("IsDroppedDownChanged", "OnClientIsDroppedDownChanged");
            this.MappedProperties.Add("IsDroppedDownChanging", "OnClientIsDroppedDownChanging");
            this.MappedProperties.Add("FormatItem", "OnClientFormatItem");
        }

        public override bool BindComplexProperty(PropertyInfo property, Dictionary<string, MVCProperty> settings, string realPropName, object instance)
        {
            // The value is read before the base call, so realPropName must be a key in settings or
            // the dictionary lookup throws KeyNotFoundException.
            object propertyValue = settings[realPropName].Value;
            if (base.BindComplexProperty(property, settings, realPropName, instance))
            {
                return true;
            }
            
            string nameProperty = property.Name;
            switch (nameProperty)
            {
                case "Min":
                case "Max":                
                case "TimeMin":
                case "TimeMax":
                case "Value":
                    if (instance is InputDateBase || instance is InputTime<object>)
                    {
                        // The setter is looked up on the runtime type, so the derived control's
                        // own property of that name is the one assigned.
                        PropertyInfo prop = instance.GetType().GetProperty(property.Name);
                        //Extract the string literal between the first and last quotes of the C# expression
                        int first = propertyValue.ToString().IndexOf('"');
                        int last = propertyValue.ToString().LastIndexOf('"');
                        // If the first quote is at index 4 and the last at index 15, the 10
                        // characters between them are parsed; DateTime.Parse uses the current
                        // culture and throws on text it cannot read.
                        prop.SetValue(instance, DateTime.Parse(propertyValue.ToString().Substring(first + 1, last - first - 1)));
                        return true;
                    }
                    else if (instance is InputNumber)
                    {
                        // For InputNumber, Min sets Min, Value sets Value and every other listed name
                        // sets Max; the cast throws unless the value is already a boxed double.
                        if (property.Name.Equals("Min"))
                        {
                            ((InputNumber)instance).Min = (double)propertyValue;
                        }
                        else if (property.Name.Equals("Value"))
                        {
                            ((InputNumber)instance).Value = (double)propertyValue;
                        }
                        else
                        {
                            ((InputNumber)instance).Max = (double)propertyValue;
                        }
                        return true;
                    }
                    // Any other instance type still reports these five names as handled, without
                    // setting anything.
                    return true;
                default:
                    // Names outside the five are left unhandled.
                    return false;
            }
        }

        protected override bool IsRequireBindComplex(PropertyInfo property, object propertyValue)
        {
            return property.Name.Equals("Min") || property.Name.Equals("Max")
                || property.Name.Equals("TimeMin") || property.Name.Equals("TimeMax") || property.Name.Equals("Value") || base.IsRequireBindComplex(property, propertyValue);
        }
    }
}
