/*
 * Binds parsed PivotPanel settings onto a PivotPanel. Engine settings written inside the panel are
 * sent to PivotEngineBinder, so the same engine rules apply to the panel's Engine instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using C1.Web.Mvc.Olap;

namespace C1.Web.Mvc
{
    internal class PivotPanelBinder : BaseControlBinder
    {
        public PivotPanelBinder()
        {
            // BindEngine and Engines are both paired with Engine, the property name tested in
            // BindComplexProperty.
            this.MappedProperties.Add("BindEngine", "Engine");
            this.MappedProperties.Add("Engines", "Engine");
            this.MappedProperties.Add("ItemsSourceChanged", "OnClientItemsSourceChanged");
            this.MappedProperties.Add("ViewDefinitionChanged", "OnClientViewDefinitionChanged");
            this.MappedProperties.Add("UpdatingView", "OnClientUpdatingView");
            this.MappedProperties.Add("UpdatedView", "OnClientUpdatedView");
        }
        public override bool BindComplexProperty(PropertyInfo property, Dictionary<string, MVCProperty> settingsFromBase,
            string realPropName, object instance)
        {
            var value = settingsFromBase[realPropName].Value;
            if (base.BindComplexProperty(property, settingsFromBase, realPropName, instance))
            {
                return true;
            }

            if (!(instance is PivotPanel panel))
            {
                return false;
            }

            if ("Engine".Equals(property.Name, StringComparison.OrdinalIgnoreCase))
            {
                // The value is taken as a lambda collection. Its first item's settings are bound
                // into the panel's existing Engine instance rather than a new one.
                var collectionItem = value as MVCControlCollection;
                var binder = new PivotEngineBinder();
                binder.BindControlProperties(collectionItem.Items[0], panel.Engine);
                return true;
            }

            return false;
        }

        protected override bool IsRequireBindComplex(PropertyInfo property, object propertyValue)
        {
            // Adds Engine to what the base binder treats as complex, so it reaches
            // BindComplexProperty.
            return base.IsRequireBindComplex(property, propertyValue) ||
                   "Engine".Equals(property.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
