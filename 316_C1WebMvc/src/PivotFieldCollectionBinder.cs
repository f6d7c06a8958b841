/*
 * Binds parsed settings onto a PivotFieldCollection and adds handling for the Items call.
 * IsRequireBindComplex routes Items to BindComplexProperty, which sets the field names when the
 * collection is a ViewFieldCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using C1.Web.Mvc.Olap;

namespace C1.Web.Mvc
{
    internal class PivotFieldCollectionBinder : BaseControlBinder
    {
        protected override bool IsRequireBindComplex(PropertyInfo property, object propertyValue)
        {
            return base.IsRequireBindComplex(property, propertyValue) ||
                   "Items".Equals(property.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override bool BindComplexProperty(PropertyInfo property, Dictionary<string, MVCProperty> settings,
            string realPropName, object instance)
        {
            // The base binder is tried first. Other properties, and instances that are not a
            // PivotFieldCollection, return false here.
            var value = settings[realPropName].Value;
            if (base.BindComplexProperty(property, settings, realPropName, instance))
            {
                return true;
            }

            if (!(instance is PivotFieldCollection fieldCollection))
            {
                return false;
            }

            if ("Items".Equals(property.Name, StringComparison.OrdinalIgnoreCase))
            {
                string[] items = null;
                if (value is string)
                {
                    // A single quoted list such as "A, B" is split at commas. Several arguments
                    // arrive as an object[] and give one name each. In both cases quotes are
                    // removed and names are trimmed.
                    items = ((string)value).Replace("\"", "").Split(',').Select(f => f.Trim()).ToArray();
                }
                else if (value is object[])
                {
                    items = ((object[])value).Select(i => ((string)i).Replace("\"", "").Trim()).ToArray();
                }

                if (items == null)
                {
                    return false;
                }
                // Other PivotFieldCollection types leave Items unbound and return false.
                if (fieldCollection is ViewFieldCollection viewFieldCollection)
                {
                    viewFieldCollection.SetItems(items);
                    return true;
                }
            }

            return false;
        }
    }
}
