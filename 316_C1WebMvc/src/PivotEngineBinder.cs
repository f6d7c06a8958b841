/*
 * Binds parsed PivotEngine settings onto a PivotEngine instance, adding rules for properties the
 * base binder does not handle. The constructor adds name pairs to MappedProperties.
 * IsRequireBindComplex marks the field collections as needing complex binding. BindComplexProperty
 * then fills the data source URL, the field collections and the four field lists, passing each
 * collection's own settings to PivotFieldCollectionBinder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using C1.Web.Mvc.Olap;

namespace C1.Web.Mvc
{
    internal class PivotEngineBinder : BaseControlBinder
    {
        public PivotEngineBinder()
        {
            // Collections is paired with FieldsCollections, the property name tested in
            // BindComplexProperty. The other pairs link event names to OnClient names.
            this.MappedProperties.Add("Collections", "FieldsCollections");
            this.MappedProperties.Add("Error", "OnClientError");
            this.MappedProperties.Add("ItemsSourceChanged", "OnClientItemsSourceChanged");
            this.MappedProperties.Add("UpdatingView", "OnClientUpdatingView");
            this.MappedProperties.Add("UpdatedView", "OnClientUpdatedView");
            this.MappedProperties.Add("ViewDefinitionChanged", "OnClientViewDefinitionChanged");
        }

        /// <summary>
        /// The four field lists of a pivot view, matched against property names without regard to
        /// case.
        /// </summary>
        private static string[] FieldsName = new string[] { "RowFields", "ColumnFields", "ValueFields", "FilterFields" };

        public override bool BindComplexProperty(PropertyInfo property, Dictionary<string, MVCProperty> settingsFromBase, string realPropName,
            object instance)
        {
            // The base binder gets the first chance. The rules below run only if it declines and
            // the instance is a PivotEngine.
            var value = settingsFromBase[realPropName].Value;
            if (base.BindComplexProperty(property, settingsFromBase, realPropName, instance))
            {
                return true;
            }

            if (!(instance is PivotEngine pivot))
            {
                return false;
            }

            MVCControlCollection collection = value as MVCControlCollection;

            if ("ItemsSource".Equals(property.Name, StringComparison.OrdinalIgnoreCase))
            {
                if (collection == null)
                {
                    return false;
                }

                var ctrl = collection.Items[0];
                // Bind takes precedence over ReadActionUrl, and the chosen value goes through
                // GetUrlAction. An item with neither setting leaves the property unbound.
                var urlAction = ctrl.Properties.ContainsKey("Bind")
                    ? ctrl.Properties["Bind"].Value.ToString()
                    : ctrl.Properties.ContainsKey("ReadActionUrl")
                        ? ctrl.Properties["ReadActionUrl"].Value.ToString()
                        : string.Empty;

                if (!string.IsNullOrEmpty(urlAction))
                {
                    pivot.ItemsSource.ReadActionUrl = GetUrlAction(urlAction);
                    return true;
                }

                return false;
            }

            if ("FieldsCollections".Equals(property.Name, StringComparison.OrdinalIgnoreCase))
            {

                var set = value as MVCControlCollection;
                var fieldBinder = new PivotFieldCollectionBinder();
                foreach (var ctrl in set.Items)
                {
                    // Each item names its target through a setting called Property. That name is
                    // looked up on the PivotEngine by reflection, which is case-sensitive, and
                    // PivotFieldCollectionBinder fills the existing collection found there. Items
                    // without the setting, or naming no such property, are skipped, and true is
                    // returned either way.
                    var pro = ctrl.Properties.Values.FirstOrDefault(name => "Property".Equals(name.Name, StringComparison.OrdinalIgnoreCase));

                    if (pro == null)
                    {
                        continue;
                    }

                    var refProperty = pivot.GetType().GetProperty(pro.Value.ToString());
                    if (refProperty == null)
                    {
                        continue;
                    }

                    var refInstance = refProperty.GetValue(pivot, null);
                    fieldBinder.BindControlProperties(ctrl, refInstance);
                }
                return true;
            }

            if (FieldsName.Any(name => name.Equals(property.Name, StringComparison.OrdinalIgnoreCase)))
            {
                if (value is MVCControlCollection valueCollection)
                {

                    // A lambda argument binds its first item onto the existing field collection
                    // with the same name.
                    var controlItem = valueCollection.Items[0];
                    var viewRef = pivot.GetType().GetProperty(property.Name);
                    if (viewRef != null)
                    {
                        var viewInstance = viewRef.GetValue(pivot, null);
                        var fieldBinder = new PivotFieldCollectionBinder();
                        fieldBinder.BindControlProperties(controlItem, viewInstance);
                        return true;
                    }
                }
                else
                {
                    string[] items = null;
                    if (value is string)
                    {
                        // A single argument such as "Country, Product", quotes included, has its
                        // quotes removed and is split at commas, giving Country and Product.
                        // Several quoted arguments arrive as an object[] and give one trimmed name
                        // each.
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

                    var viewInstance = pivot.GetType().GetProperty(property.Name)
                        .GetValue(pivot, null);
                    // The names replace the collection's items through SetItems only when the
                    // collection is a ViewFieldCollection.
                    if (viewInstance is ViewFieldCollection viewFieldCollection)
                    {
                            viewFieldCollection.SetItems(items);
                            return true;
                    }
                }
            }

            return false;
        }

        protected override bool IsRequireBindComplex(PropertyInfo property, object propertyValue)
        {
            // Adds FieldsCollections and the four field lists to what the base binder already
            // treats as complex, so they reach BindComplexProperty.
            return base.IsRequireBindComplex(property, propertyValue) ||
                   "FieldsCollections".Equals(property.Name, StringComparison.OrdinalIgnoreCase) || FieldsName.Any(name => name.Equals(property.Name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
