/*
 * Binds an InputColor's Value from its source text once the base input binder has declined it. A
 * leading System.Drawing.Color. or Color. prefix is removed, and the remainder is resolved as a
 * color name.
 */
using C1.Web.Mvc.Input;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace C1.Web.Mvc
{
    internal class InputColorBinder : InputBaseBinder
    {
        public override bool BindComplexProperty(PropertyInfo property, Dictionary<string, MVCProperty> settings, string realPropName, object instance)
        {
            object propertyValue = settings[realPropName].Value;
            if (base.BindComplexProperty(property, settings, realPropName, instance))
            {
                return true;
            }

            string nameProperty = property.Name;
            switch (nameProperty)
            {
                case "Value":
                    // A Value property whose reflected type is not named InputColor is left
                    // unhandled.
                    if (!property.ReflectedType.Name.Equals("InputColor"))
                    {
                        return false;
                    }
                    string colorValue = propertyValue.ToString();
                    InputColor inputColor = instance as InputColor;
                    if (colorValue.StartsWith("System.Drawing.Color."))
                    {
                        colorValue = colorValue.Replace("System.Drawing.Color.", "");
                    }
                    else if (colorValue.StartsWith("Color."))
                    {
                        colorValue = colorValue.Replace("Color.", "");
                    }
                    inputColor.Value = Color.FromName(colorValue);
                    // Success is reported only for a known color name. For example, Color.Red
                    // becomes Red, which is known; an unmatched name is still assigned but returns
                    // false.
                    return inputColor.Value.Value.IsKnownColor;
                default:
                    return false;
            }
        }
    }
}
