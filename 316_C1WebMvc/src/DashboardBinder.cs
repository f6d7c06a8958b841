/*
 * Binds parsed dashboard markup onto dashboard model objects, turning markup names into model
 * property names through MappedProperties and building nested layout items by reflection.
 * BindComplexProperty first lets the base binder try. If that fails, it sets the layout type for
 * layout settings, makes sure the target property has a value, and fills it from either a single
 * control or a collection of child controls. A list used as a stack records whether each split
 * item being bound is a group. GetMappedPropertyName reads that stack, so SplitTiles map to
 * Children under a group and to Items otherwise.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace C1.Web.Mvc
{
    internal class DashboardBinder : BaseControlBinder
    {
        /// <summary>
        /// Stack of flags with the newest at index 0. An entry is true while a SplitGroup is being
        /// bound and false for a SplitTile; BindComplexProperty pushes one before binding each
        /// split item and pops it afterwards.
        /// </summary>
        List<bool> stackBindingChildOfGroup;

        string defaultSplitMappedValue = "Items";

        public DashboardBinder()
        {
            MappedProperties.Add("AttachAutoGridLayout", "Layout");
            MappedProperties.Add("AttachSplitLayout", "Layout");
            MappedProperties.Add("AttachFlowLayout", "Layout");
            MappedProperties.Add("AttachManualGridLayout", "Layout");
            MappedProperties.Add("Layouts", "Layout");

            MappedProperties.Add("Groups", "Items");
            MappedProperties.Add("Tiles", "Children");
            MappedProperties.Add("FlowTiles", "Items");

            // Both split entries start as Items; GetMappedPropertyName rewrites them during
            // binding.
            MappedProperties.Add("SplitTiles", defaultSplitMappedValue);

            MappedProperties.Add("SplitGroups", defaultSplitMappedValue);

            stackBindingChildOfGroup = new List<bool>();

            MappedProperties.Add("FormatTile", "OnClientFormatTile");
            MappedProperties.Add("TileSizeChanged", "OnClientTileSizeChanged");
            MappedProperties.Add("TileActivated", "OnClientTileActivated");
        }

        public override bool BindComplexProperty(PropertyInfo property, Dictionary<string, MVCProperty> settings, string realPropName, object instance)
        {
            if (base.BindComplexProperty(property, settings, realPropName, instance))
                return true;

            object setValue = settings[realPropName].Value;
            MVCControlCollection collection = setValue as MVCControlCollection;

            if (property.Name.Equals("Layout"))
            {
                DashboardLayout layout = instance as DashboardLayout;

                // For a Layouts collection, the variable name of the collection, such as
                // c1-split-layout, selects the layout type in the switch below.
                if (realPropName == "Layouts" && collection != null)
                {
                    realPropName = collection.VarialbeName;
                }

                // Names outside these cases leave LayoutType unchanged.
                switch (realPropName)
                {
                    case "AttachAutoGridLayout":
                    case "c1-auto-grid-layout":
                        layout.LayoutType = LayoutType.Auto;
                        break;
                    case "AttachSplitLayout":
                    case "c1-split-layout":
                        layout.LayoutType = LayoutType.Split;
                        break;
                    case "AttachFlowLayout":
                    case "c1-flow-layout":
                        layout.LayoutType = LayoutType.Flow;
                        break;
                    case "AttachManualGridLayout":
                    case "c1-manual-grid-layout":
                        layout.LayoutType = LayoutType.Manual;
                        break;
                }
            }

            // The property is looked up on the runtime type of instance, so a property declared on
            // a derived type is found. A missing property reports the setting as unbound.
            PropertyInfo itemProperty = instance.GetType().GetProperty(property.Name);
            if (itemProperty == null)
                return false;
            object itemValue = itemProperty.GetValue(instance, null);
            if (itemValue == null)
            {
                // A null target is filled with a new instance. Types without a parameterless
                // constructor fall back to an uninitialized object whose constructor never runs. A
                // read-only property is not assigned, so what is bound below is not stored on
                // instance.
                try
                {
                    // This creates an instance of the property's value type.
                    itemValue = Activator.CreateInstance(itemProperty.PropertyType);
                }
                catch (MissingMethodException)
                {
                    itemValue = FormatterServices.GetUninitializedObject(itemProperty.PropertyType);
                }
                if (itemProperty.CanWrite)
                    itemProperty.SetValue(instance, itemValue, null);
            }

            try
            {
                if (collection != null)
                {
                    MethodInfo addMethod = itemValue.GetType().GetMethod("Add");

                    // A target without an Add method takes the properties of a lone child
                    // directly, for example a single layout control bound onto the Layout object.
                    if (addMethod == null && collection.Items.Count == 1)
                    {
                        BindControlProperties(collection.Items[0], itemValue);
                    }
                    else
                    {
                        // The item type is the collection's single generic argument. Single throws
                        // for zero or several arguments, and the catch below turns that into
                        // false.
                        var itemType = itemValue.GetType().GetGenericArguments().Single();                        
                        if (itemType.Name.Equals("ISplitLayoutItem"))
                        {
                            foreach (var item in collection.Items)
                            {
                                ISplitLayoutItem split;
                                bool childOfGroup = true;

                                // A child counts as a tile when it is named SplitTile or its first
                                // property is AddTile; anything else becomes a group. The marker
                                // property is removed so it is not bound as an ordinary property.
                                if (item.Name == "SplitTile" || (item.Properties.Count > 0 && item.Properties.ElementAt(0).Key == "AddTile"))
                                {
                                    split = new SplitTile();
                                    item.Properties.Remove("AddTile");

                                    childOfGroup = false;
                                }
                                else
                                {
                                    split = new SplitGroup();
                                    item.Properties.Remove("AddGroup");
                                    childOfGroup = true;
                                }

                                // The flag is pushed before binding so that SplitTiles lookups
                                // inside this item can see whether their parent is a group. The
                                // Remove after Add pops this same entry, because nested bindings
                                // pop their own entries first.
                                stackBindingChildOfGroup.Insert(0, childOfGroup);

                                BindControlProperties(item, split);
                                addMethod.Invoke(itemValue, new object[] { split });

                                stackBindingChildOfGroup.Remove(childOfGroup);

                                split = null;
                            }
                        }
                        else
                        {
                            foreach (var item in collection.Items)
                            {
                                // Non-split items are created from the generic argument with its
                                // parameterless constructor, bound, then added in markup order.
                                var value = Activator.CreateInstance(itemType);
                                BindControlProperties(item, value);
                                addMethod.Invoke(itemValue, new object[] { value });
                                value = null;
                            }
                        }

                        addMethod = null;
                        itemType = null;
                    }
                }
                else if (setValue is MVCControl) // Bind class setting.
                {
                    // A single control setting binds its properties onto the existing or newly
                    // created value.
                    BindControlProperties(setValue as MVCControl, itemValue);
                }
                else
                {
                    // Settings that are neither a collection nor a control are reported as
                    // unbound.
                    itemValue = null;
                    return false;
                }
                itemValue = null;
                return true;
            }
            catch
            {
                // Any exception during binding, including one from Add or from a child binding, is
                // reported as unbound rather than thrown. Children already added stay in the
                // collection.
                return false;
            }
        }

        protected override string GetMappedPropertyName(string propName)
        {
            // With an empty stack the flag defaults to false, so top-level SplitTiles map to
            // Items. Inside a SplitGroup they map to Children.
            if (propName == "SplitTiles")
            {
                MappedProperties["SplitTiles"] = (stackBindingChildOfGroup.Count > 0 ? stackBindingChildOfGroup[0] : false) ? "Children" : defaultSplitMappedValue;
            }

            string result = base.GetMappedPropertyName(propName);

            // The mapping is changed after the lookup. So the first SplitGroups lookup in this
            // binder's life returns Items, and every later one returns Children.
            if (propName == "SplitGroups")
            {
                MappedProperties[propName] = "Children";
            }

            return result;
        }

        protected override bool IsRequireBindComplex(PropertyInfo property, object propertyValue)
        {
            // Complex binding is chosen by property name alone; the value is not examined.
            return
                property.Name.StartsWith("OnClient") ||
                property.Name.Equals("Layout") ||
                property.Name.Equals("Items") ||
                property.Name.Equals("Children") ||
                property.Name.Equals("LayoutItems");
        }
    }
}
