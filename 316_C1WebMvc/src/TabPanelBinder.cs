/*
 * Binds parsed TabPanel settings onto a TabPanel instance. The "SelectedIndexChanged" setting is
 * mapped to the OnClientSelectedIndexChanged property. The Id setting is routed through complex
 * binding so it can be applied specially.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace C1.Web.Mvc
{
    internal class TabPanelBinder : BaseControlBinder
    {
        public TabPanelBinder()
        {
            MappedProperties.Add("SelectedIndexChanged", "OnClientSelectedIndexChanged");
        }

        public override bool BindComplexProperty(PropertyInfo property, Dictionary<string, MVCProperty> settings, string realPropName, object instance)
        {
            var propValue = settings[realPropName].Value;
            if (property.Name.Equals("Id"))
            {
                TabPanel panel = instance as TabPanel;
                // For Id, the setting's text sets both the panel's Id and its ControlValue, and
                // the text editor is turned off for that setting; every other property falls back
                // to the base binder.
                settings[realPropName].NeedTextEditor = false;
                panel.ControlValue = panel.Id = propValue.ToString();
                return true;
            }

            if (base.BindComplexProperty(property, settings, realPropName, instance))
            {
                return true;
            }

            return false;
        }

        protected override bool IsRequireBindComplex(PropertyInfo property, object propertyValue)
        {
            return base.IsRequireBindComplex(property, propertyValue) || property.Name.Equals("Id");
        }
    }
}
