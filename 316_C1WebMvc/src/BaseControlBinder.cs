/*
 * Copies parsed markup settings onto a control instance through reflection. BindControlProperties
 * walks each setting, finds a public property with the same name or with a name from
 * MappedProperties, and hands it to BindAProperty. BindAProperty either passes collection, array
 * and event values to the virtual BindComplexProperty, or converts the value for enum, nullable,
 * float, bool and other property types and sets it. A setting no path binds is flagged IsIgnored,
 * and a failed conversion sets NeedTextEditor. The instance then receives the whole parsed
 * settings, the control value and the model binding data, each only if it implements the matching
 * interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The BaseControlBinder class supports bind setting for the C1MVC control object.
    /// </summary>
    public class BaseControlBinder
    {
        /// <summary>
        /// Contains mapping property in the MVC control to the client control.
        /// </summary>
        private Dictionary<string, string> mappedProperties;

        /// <summary>
        /// When creates a new property binder, you need to override this method to bind a setting collection to the object.
        /// </summary>
        /// <param name="property">The property in the control object.</param>
        /// <param name="settings">The settings in the tag helper.</param>
        /// <param name="realPropName">The name of the property.</param>
        /// <param name="instance">The control instance.</param>
        /// <returns><c>true</c> if success binding; Otherwise, <c>false</c>.</returns>
        public virtual bool BindComplexProperty(PropertyInfo property, Dictionary<string, MVCProperty> settings, string realPropName, object instance)
        {
            // The base version binds only client event properties. Any other complex property
            // returns false, so the setting counts as unbound.
            return BindClientEventProperties(property, instance);
        }

        /// <summary>
        /// Binds the client event properties.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>
        ///   <c>true</c> if a matching client event was handled, <c>false</c> otherwise.
        /// </returns>
        protected bool BindClientEventProperties(PropertyInfo property, object instance)
        {
            // Only property names starting with "OnClient" are treated as client events. Other
            // names fall straight through to false.
            if (property.Name.StartsWith("OnClient"))
            {
                var component = instance as Component;
                if (component == null)
                {
                    // Event handlers live on Component.ClientEvents, so other instance types can't
                    // bind them.
                    return false;
                }

                // The first event with this name that is not yet handled is marked and used. For
                // example, with two ClientEvents named OnClientClick, the first call marks the
                // first one, the second call marks the second, and a third call returns false.
                foreach (ClientEvent c in component.ClientEvents)
                {
                    if (!c.Handled && c.Name.Equals(property.Name))
                    {
                        c.Handled = true;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Contains mapping property in the MVC control to the client control.
        /// </summary>
        public virtual Dictionary<string, string> MappedProperties
        {
            get
            {
                // The map is built lazily on first read and then reused. By default both "Bind"
                // and "Sources" in markup resolve to the ItemsSource property.
                if (this.mappedProperties == null)
                {
                    this.mappedProperties = new Dictionary<string, string>();
                    this.mappedProperties.Add("Bind", "ItemsSource");
                    this.mappedProperties.Add("Sources", "ItemsSource");
                }

                return this.mappedProperties;
            }

            // The setter is private and empty, so any value assigned to it is discarded.
            private set { }
        }

        /// <summary>
        /// Binds the control settings to the control instance.
        /// </summary>
        /// <param name="ctrlSettings">The control settings.</param>
        /// <param name="instance">The control instance.</param>
        public void BindControlProperties(MVCControl ctrlSettings, object instance)
        {
            var ownerType = instance.GetType();
            // Only public instance properties take part, so non-public or static members are never
            // bound.
            PropertyInfo[] controlProperties = ownerType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            var settings = ctrlSettings.Properties;

            // Primitive, string and other non-Object type codes skip binding entirely, and their
            // settings are neither bound nor flagged.
            if (Type.GetTypeCode(ownerType) == TypeCode.Object)
            {
                // handle properties
                for (int i = 0; i < settings.Count; i++)
                {
                    var propName = settings.Keys.ElementAt(i);
                    var value = settings[propName].Value;

                    bool isPropHandled = false;
                    // Lookup is by exact, case-sensitive name.
                    PropertyInfo p = controlProperties.FirstOrDefault(p0 => p0.Name.Equals(propName));
                    bool isOriginalPropName = false;

                    // A property marked with C1IgnoreAttribute, inherited attributes included, is
                    // not bound directly. Its setting then falls through to the mapping step.
                    if (p != null && !this.IsIgnoreProperty(p))
                    {
                        isPropHandled = this.BindAProperty(settings, propName, instance, p);
                        isOriginalPropName = true;
                    }

                    // handle property mapping in case the property name in razor markup is different from property name in client object
                    if (!isPropHandled)
                    {
                        string mappedPropName = GetMappedPropertyName(propName);
                        // The mapped lookup is skipped only when a direct property existed and the
                        // map returns the same name, since that would repeat the same failed bind.
                        // For example, "Bind" has no property of its own, so it maps to
                        // "ItemsSource" and binds there.
                        if (!isOriginalPropName || !mappedPropName.Equals(propName))
                        {
                            p = controlProperties.FirstOrDefault(p0 => p0.Name.Equals(mappedPropName));
                            if (p != null)
                            {
                                // The original markup name is passed so the value is still read
                                // from settings under that key.
                                isPropHandled = this.BindAProperty(settings, propName, instance, p);
                            }
                            else
                            {
                                // This fallback runs only for instances assignable to
                                // FlexChartBase<object>, and only when no mapped property was
                                // found.
                                if (instance is FlexChartBase<object>)
                                {
                                    switch (propName)
                                    {
                                        // A single Axis setting is bound to both AxisX and AxisY.
                                        // When AxisY exists, the result of its bind overwrites the
                                        // AxisX result.
                                        case "Axis":
                                            p = controlProperties.FirstOrDefault(p0 => p0.Name.Equals("AxisX"));
                                            if (p != null)
                                            {
                                                isPropHandled = this.BindAProperty(settings, propName, instance, p);
                                            }

                                            p = controlProperties.FirstOrDefault(p0 => p0.Name.Equals("AxisY"));
                                            if (p != null)
                                            {
                                                isPropHandled = this.BindAProperty(settings, propName, instance, p);
                                            }

                                            break;
                                        case "Styles":
                                            // Each style item that has a "Property" entry is sent
                                            // to HandleStyles, with 0 for HeaderStyle and 1 for
                                            // FooterStyle. Any item with a Property entry marks
                                            // the setting handled, even when its value is neither
                                            // of those.
                                            foreach (var v in (settings["Styles"].Value as MVCControlCollection).Items)
                                            {
                                                if (v.Properties.ContainsKey("Property"))
                                                {
                                                    if (v.Properties["Property"].Value.ToString().Equals("HeaderStyle"))
                                                    {
                                                        (this as FlexChartBinder).HandleStyles(v, instance, 0);
                                                    }
                                                    else if (v.Properties["Property"].Value.ToString().Equals("FooterStyle"))
                                                    {
                                                        (this as FlexChartBinder).HandleStyles(v, instance, 1);
                                                    }

                                                    isPropHandled = true;
                                                }
                                            }

                                            break;
                                    }
                                }
                            }
                        }
                    }

                    if (!isPropHandled)
                    {
                        // The flag marks settings that no binding path consumed.
                        settings[propName].IsIgnored = true;
                    }
                }

                // This runs after the loop, so the updater receives settings whose IsIgnored and
                // NeedTextEditor flags are already final.
                if (instance is ISupportUpdater)
                {
                    ISupportUpdater iupdater = (ISupportUpdater)instance;
                    iupdater.ParsedSetting = ctrlSettings;
                }

                if (instance is IControlValue)
                {
                    // A null ControlValue leaves the instance's existing value unchanged.
                    if (ctrlSettings.ControlValue != null)
                    {
                        (instance as IControlValue).ControlValue = ctrlSettings.ControlValue;
                    }
                }

                if (ctrlSettings.Binding != null)
                {
                    var input = instance as IInputValueBindingHolder;
                    if (input != null)
                    {
                        // A markup binding turns on model binding and copies its name, with the
                        // binding value's text used as the value path.
                        input.ValueBinding.BindToModel = true;
                        input.ValueBinding.Enabled = true;
                        input.ValueBinding.BindingName = ctrlSettings.Binding.Name;
                        input.ValueBinding.ValuePath = ctrlSettings.Binding.Value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the specified property require use MVCProperty as a complex setting to bind object.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <returns><c>true</c> if the specified property is require bind using the settings (complex) instead using property value; otherwise, <c>false</c>.</returns>
        protected virtual bool IsRequireBindComplex(PropertyInfo property, object propertyValue)
        {
            // A value needs complex binding when it is a collection or an array, or when the
            // property is ItemsSource, ScrollPosition, an InputColor's Value, or a client event.
            // The InputColor case is matched by the reflected type's name.
            bool isQuickBind = propertyValue is MVCControlCollection ||
                    propertyValue is Array ||
                    property.Name.Equals("ItemsSource") ||
                    property.Name.Equals("ScrollPosition") ||
                    (property.Name.Equals("Value") && property.ReflectedType.Name.Equals("InputColor")) ||
                    property.Name.StartsWith("OnClient");
            return isQuickBind;
        }

        /// <summary>
        /// Gets the URL action.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The url.</returns>
        protected string GetUrlAction(object value)
        {
            // The Url.Action wrapper is stripped textually. For example, @Url.Action("Read")
            // becomes Read. The "@" form is checked first so the @ is removed too. Text without
            // either marker returns null.
            string attempt = value.ToString();
            if (attempt.Contains("@Url.Action"))
            {
                return attempt.Replace("@Url.Action(\"", "").Replace("\")", "");
            }

            if (attempt.Contains("Url.Action"))
            {
                return attempt.Replace("Url.Action(\"", "").Replace("\")", "");
            }

            return null;
        }

        private bool BindAProperty(Dictionary<string, MVCProperty> settings, string realPropName, object instance, PropertyInfo property)
        {
            // The caller always passes a key taken from settings, so this indexer lookup finds an
            // entry.
            var mvcProp = settings[realPropName];
            bool valueHandled = false;
            var value = mvcProp.Value;
            if (property != null)
            {
                // The property starts as handled, and only the specific failure paths below clear
                // the flag.
                valueHandled = true;
                object convertedValue = null;
                if (this.IsRequireBindComplex(property, value))
                {
                    // Complex properties return the derived binder's result directly and skip all
                    // conversion below.
                    return this.BindComplexProperty(property, settings, realPropName, instance);
                }

                if (value is string)
                {
                    if (property.PropertyType.IsEnum)
                    {
                        // Qualified enum text keeps only the part after the last dot, so
                        // "Position.Left" becomes "Left". Enum.IsDefined is case-sensitive, and an
                        // undefined name leaves convertedValue null.
                        string val = value.ToString().Split('.').Last();
                        if (Enum.IsDefined(property.PropertyType, val))
                        {
                            convertedValue = Enum.Parse(property.PropertyType, val);
                        }
                        else
                        {
                            mvcProp.NeedTextEditor = true;
                            valueHandled = false;
                        }
                    }
                    else
                    {
                        convertedValue = value;
                    }
                }
                else
                {
                    convertedValue = value;
                }

                try
                {
                    var type = property.PropertyType;
                    switch (type.Name)
                    {
                        case "String":
                            // One pair of matching outer quotes is removed, so 'abc' becomes abc.
                            // A lone quote character makes Substring throw, and the catch then
                            // reports the setting as unbound.
                            var strVal = convertedValue.ToString();
                            if ((strVal.StartsWith("\"") && strVal.EndsWith("\"")) ||
                                    (strVal.StartsWith("'") && strVal.EndsWith("'")))
                            {
                                strVal = strVal.Substring(1, strVal.Length - 2);
                            }

                            // Any string is accepted as-is, so a NeedTextEditor flag set earlier
                            // for this setting is cleared.
                            mvcProp.NeedTextEditor = false;
                            property.SetValue(instance, strVal);
                            break;
                        case "Nullable`1":
                            // Nullable float values go through TryGetSingleValue, which also
                            // accepts an "f" suffix. If parsing fails, the property is left unset,
                            // yet the setting still counts as handled.
                            if (type.GenericTypeArguments[0] == typeof(float))
                            {
                                if (TryGetSingleValue(convertedValue, out float singleVal))
                                {
                                    property.SetValue(instance, singleVal);
                                }
                            }
                            else if (type.GenericTypeArguments[0].IsEnum)
                            {
                                // Nullable enums parse the raw value text with the same
                                // last-segment rule as plain enums.
                                var val = value.ToString().Split('.').Last();
                                if (Enum.IsDefined(property.PropertyType.GenericTypeArguments[0], val))
                                {
                                    convertedValue = Enum.Parse(property.PropertyType.GenericTypeArguments[0], val);
                                    property.SetValue(instance, convertedValue);
                                }
                                else
                                {
                                    mvcProp.NeedTextEditor = true;
                                    valueHandled = false;
                                }
                            }
                            else
                            {
                                // Other nullable types convert the value to the underlying type. A
                                // failed conversion lands in the catch.
                                property.SetValue(instance, Convert.ChangeType(convertedValue, type.GenericTypeArguments[0]));
                            }

                            break;
                        case "Single":
                            // A plain float is parsed only from string values, with no suffix
                            // handling. Non-string values and unparsable text leave the property
                            // unset but still report it as handled.
                            if (float.TryParse(convertedValue as string, out float v))
                            {
                                property.SetValue(instance, v);
                            }

                            break;
                        case "Boolean":
                            string boolVale = null;
                            // A string boolean is never assigned and always reports unhandled, so
                            // the caller marks it IsIgnored. NeedTextEditor is set only when the
                            // text is neither "true" nor "false", compared case-insensitively.
                            if (convertedValue is string)
                            {
                                boolVale = (convertedValue as string).ToLower();
                                if (!(boolVale.Equals("true") || boolVale.Equals("false")))
                                {
                                    mvcProp.NeedTextEditor = true;
                                }

                                valueHandled = false;
                            }
                            else
                            {
                                // Non-string booleans are assigned as they are, and a wrong type
                                // throws into the catch.
                                property.SetValue(instance, convertedValue);
                            }

                            break;
                        default:
                            // Every other type relies on Convert.ChangeType. Values that cannot
                            // convert throw into the catch below.
                            property.SetValue(instance, Convert.ChangeType(convertedValue, type));
                            break;
                    }
                }
                catch (Exception)
                {
                    // Any conversion or SetValue exception turns the setting into an unbound one
                    // that needs a text editor.
                    mvcProp.NeedTextEditor = true;
                    valueHandled = false;
                }
            }

            return valueHandled;
        }

        private bool TryGetSingleValue(object value, out float singleValue)
        {
            try
            {
                // The text is lowercased and then loses every "f", which strips a float suffix.
                // For example, "1.5F" becomes "1.5" and parses to 1.5.
                var s = value.ToString().ToLowerInvariant();
                if (s.EndsWith("f"))
                {
                    s = s.Replace("f", "");
                }

                if (float.TryParse(s, out float v))
                {
                    singleValue = v;
                    return true;
                }
            }
            catch (ArgumentException e)
            {
                throw e;
            }

            // On failure the out value is 0 and the caller leaves the property unset.
            singleValue = 0f;
            return false;
        }

        /// <summary>
        /// Gets the name of the mapped property if <see cref="MappedProperties"/> contains propName as key.
        /// </summary>
        /// <param name="propName">Name of the property.</param>
        /// <returns>The mapped property name if possible; Otherwise, return the same value.</returns>
        protected virtual string GetMappedPropertyName(string propName)
        {
            // The virtual MappedProperties is read here, so an override of either member changes
            // the lookup. Unmapped names come back unchanged.
            if (this.MappedProperties != null && this.MappedProperties.ContainsKey(propName))
            {
                return this.MappedProperties[propName];
            }

            return propName;
        }

        private bool IsIgnoreProperty(PropertyInfo property)
        {
            // The attribute is searched with inherit set to true, so a C1IgnoreAttribute on an
            // overridden base property also counts.
            return property.GetCustomAttributes(typeof(C1IgnoreAttribute), true).OfType<C1IgnoreAttribute>().FirstOrDefault() != null;
        }

        internal static string[] ConvertToArray(object value)
        {
            string[] arrValue = null;
            // Only arrays and strings convert, and any other value returns null.
            if (value is Array || value is string)
            {
                if (value is Array)
                {
                    // Each array element is turned to text, trimmed, and stripped of double
                    // quotes.
                    arrValue = Array.ConvertAll<object, string>(value as object[], x => x.ToString().Trim().Replace("\"", ""));
                }
                else if (value is string)
                {
                    // Double quotes are removed before splitting on commas. For example, "\"a,
                    // b\"" becomes ["a", "b"], while text without a comma becomes a one-element
                    // array.
                    var str = value.ToString().Trim().Replace("\"", "");
                    if (str.Contains(','))
                    {
                        arrValue = str.Split(',').Select(v => v.Trim()).ToArray();
                    }
                    else
                    {
                        arrValue = new string[] { str };
                    }
                }
            }

            return arrValue;
        }
    }
}
