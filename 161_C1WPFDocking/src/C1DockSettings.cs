/*
 * Converts a dock control's layout into an XML tree and rebuilds a layout from such a tree. Save
 * walks the control's groups, tab controls and tab items recursively. It writes one element per
 * object, stores that object's declared dependency properties as attributes, and records each
 * object–element pair in Items. Load does the reverse: it creates objects from the elements and
 * sets their properties from the attributes. One per-type Attributes list drives both directions
 * through a writer subclass and a reader subclass, so a property listed there is both saved and
 * restored. SavePreserve adds names, headers and floating window positions on top of a save, and
 * Load reads them back.
 */
namespace C1.WPF.Docking
{
    using System;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Xml.Linq;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Collections.ObjectModel;
    using C1.WPF.Core;

    /// <summary>
    /// The DockSettings stores the settings of a dock control.
    /// </summary>
    public class C1DockSettings
    {
        /// <summary>
        /// Element names for the four levels of the tree. Save writes exactly these local names and
        /// Load matches exactly these, so changing one stops previously saved layouts from loading.
        /// </summary>
        const string XElementName_DockControl = "dockControl";
        const string XElementName_DockGroup = "dockGroup";
        const string XElementName_DockTabControl = "dockTabControl";
        const string XElementName_DockTabItem = "dockTabItem";

        /// <summary>
        /// Set by each Load call and read by SetFloatingWindowPosition during that load. Because
        /// the field is static, all instances share it, and it holds the control from the most
        /// recent Load.
        /// </summary>
        static C1DockControl loadedDockControl;

        /// <summary>
        /// Object–element pairs in the order they were recorded. The dock control comes first.
        /// After that, each object comes after all of its descendants, because the recursive call
        /// runs before the object's pair is added.
        /// </summary>
        readonly List<DockSettingsItem> _items = new List<DockSettingsItem>();
        /// <summary>
        /// Private, so instances come only from Save and Load. Items wraps this same list rather
        /// than copying it, so pairs added later through _items also appear in Items.
        /// </summary>
        private C1DockSettings()
        {
            Items = new ReadOnlyCollection<DockSettingsItem>(_items);
        }
        /// <summary>
        /// Gets the items associated in this <see cref="C1DockSettings"/>.
        /// </summary>
        public ReadOnlyCollection<DockSettingsItem> Items
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the root element of the XML tree that can be used by XM serializer.
        /// </summary>
        public XElement Root
        {
            get;
            private set;
        }
        /// <summary>
        /// Builds a fresh tree whose root is a dockControl element. The root is paired with the
        /// control itself as the first item, and the tree is then filled from the control's
        /// top-level items.
        /// </summary>
        internal static C1DockSettings Save(C1DockControl dockControl)
        {
            var settings = new C1DockSettings();
            settings.Root = new XElement(XElementName_DockControl);
            settings._items.Add(new DockSettingsItem
            {
                Object = dockControl,
                Element = settings.Root,
            });
            settings.SaveItems(dockControl.Items, settings.Root);
            return settings;
        }

        /// <summary>
        /// Starts from the settings returned by dockControl.Save() and adds attributes to each
        /// recorded element that the Attributes lists don't cover. Groups, tab controls and tab
        /// items get Name. Tab items with a string header get Header. A tab control hosted in a
        /// floating window gets FloatingWindowLocation. LoadItems reads all of these back.
        /// </summary>
        internal static C1DockSettings SavePreserve(C1DockControl dockControl)
        {
            var settings = dockControl.Save();
            foreach (var item in settings.Items)
            {
                // Preserve supported attributes
                C1DockGroup group = item.Object as C1DockGroup;
                if (group != null)
                {
                    // preserve x:Name attribute
                    if (!string.IsNullOrEmpty(group.Name))
                    {
                        XAttribute attr = new XAttribute("Name", group.Name);
                        item.Element.Add(attr);
                    }
                }

                C1DockTabControl tabControl = item.Object as C1DockTabControl;
                if (tabControl != null)
                {
                    // preserve x:Name attribute
                    if (!string.IsNullOrEmpty(tabControl.Name))
                    {
                        XAttribute attr = new XAttribute("Name", tabControl.Name);
                        item.Element.Add(attr);
                    }
                    // A tab control is matched to its floating window through the window adapter's
                    // control, and that window's Left and Top become the stored point.
                    for (int i = 0; i < dockControl.FloatingWindows.Count; i++)
                    {
                        IWindow w = dockControl.FloatingWindows[i];
                        if (w.Adapter.Control == tabControl)
                        {
                            // Point's string form separates X and Y with a comma, or with a
                            // semicolon under cultures whose decimal separator is a comma. This is
                            // why LoadItems accepts either separator.
                            XAttribute attr = new XAttribute("FloatingWindowLocation", new Point(w.Left, w.Top));
                            item.Element.Add(attr);
                        }
                    }
                }

                C1DockTabItem tabItem = item.Object as C1DockTabItem;
                if (tabItem != null)
                {
                    // preserve Header attribute
                    if (!string.IsNullOrEmpty(tabItem.Header as string))
                    {
                        XAttribute attr = new XAttribute("Header", tabItem.Header as string);
                        item.Element.Add(attr);
                    }
                    // preserve x:Name attribute
                    if (!string.IsNullOrEmpty(tabItem.Name))
                    {
                        XAttribute attr = new XAttribute("Name", tabItem.Name);
                        item.Element.Add(attr);
                    }
                }

            }

            return settings;
        }

        /// <summary>
        /// Writes one child element under parent for each item. It recurses into a group's or tab
        /// control's children before appending the element, so each subtree is complete when it is
        /// attached. Anything that is not a group or a tab control is cast to a tab item, so any
        /// other item type throws InvalidCastException.
        /// </summary>
        void SaveItems(ItemCollection items, XElement parent)
        {
            foreach (object item in items)
            {
                XElement elem;
                if (item is C1DockGroup)
                {
                    C1DockGroup group = (C1DockGroup)item;
                    elem = new XElement(XElementName_DockGroup);
                    // The Attributes overload is chosen by the generic type argument, and it
                    // writes this object's declared properties onto elem.
                    Attributes(new AttributeWriter<C1DockGroup>
                    {
                        elem = elem,
                        obj = group,
                    });
                    SaveItems(group.Items, elem);
                }
                else if (item is C1DockTabControl)
                {
                    C1DockTabControl tabControl = (C1DockTabControl)item;
                    elem = new XElement(XElementName_DockTabControl);
                    Attributes(new AttributeWriter<C1DockTabControl>
                    {
                        elem = elem,
                        obj = tabControl,
                    });
                    SaveItems(tabControl.Items, elem);
                }
                else // C1DockTabItem
                {
                    C1DockTabItem tabItem = (C1DockTabItem)item;
                    elem = new XElement(XElementName_DockTabItem);
                    Attributes(new AttributeWriter<C1DockTabItem>
                    {
                        elem = elem,
                        obj = tabItem
                    });
                }

                _items.Add(new DockSettingsItem
                {
                    Object = item,
                    Element = elem,
                });

                parent.Add(elem);
            }
        }

        /// <summary>
        /// Rebuilds items from a dockControl element, and Trace.Assert checks the root's local
        /// name. With preserveTabItems, the control's current items are cleared first and existing
        /// tab items are reused by name. Without it, the loaded items are appended to whatever the
        /// control already holds, and every tab item is created new.
        /// </summary>
        internal static C1DockSettings Load(C1DockControl dockControl, XElement elem, bool preserveTabItems)
        {
            loadedDockControl = dockControl;
            Trace.Assert(elem.Name.LocalName.Equals(XElementName_DockControl));
            C1DockSettings settings = new C1DockSettings();
            settings.Root = elem;
            settings._items.Add(new DockSettingsItem
            {
                Object = dockControl,
                Element = settings.Root,
            });

            if (preserveTabItems) dockControl.Items.Clear();
            settings.LoadItems(dockControl.Items, elem, preserveTabItems);
            return settings;
        }

        /// <summary>
        /// Mirrors SaveItems. For each child element it creates the matching object, applies the
        /// declared attributes, recurses into the element's children, adds the object to items, and
        /// then records the pair. Elements with any other name are skipped without adding anything.
        /// </summary>
        void LoadItems(ItemCollection items, XElement parent, bool preserveItems)
        {

            foreach (XElement elem in parent.Elements())
            {
                object item;

                if (elem.Name.LocalName.Equals(XElementName_DockGroup))
                {
                    C1DockGroup group = new C1DockGroup();
                    item = group;
                    // The saved Name is applied before the declared attributes and before any
                    // children are loaded.
                    if (elem.Attribute("Name") != null)
                    {
                        // preserve x:Name attribute
                        (group as FrameworkElement).Name = elem.Attribute("Name").Value;
                    }
                    Attributes(new AttributeReader<C1DockGroup>
                    {
                        elem = elem,
                        obj = group,
                    });
                    LoadItems(group.Items, elem, preserveItems);
                }
                else if (elem.Name.LocalName.Equals(XElementName_DockTabControl))
                {
                    C1DockTabControl tabControl = new C1DockTabControl();
                    item = tabControl;
                    if (elem.Attribute("Name") != null)
                    {
                        // preserve x:Name attribute
                        (tabControl as FrameworkElement).Name = elem.Attribute("Name").Value;
                    }
                    Attributes(new AttributeReader<C1DockTabControl>
                    {
                        elem = elem,
                        obj = tabControl,
                    });

                    // For example, "120,80" splits on the comma into two parts, giving left 120
                    // and top 80. A value with no separator, or one that does not split into
                    // exactly two parts, leaves FloatingWindowLocation unchanged. A part that
                    // fails to parse becomes 0. Parsing uses the current culture, the same culture
                    // Point used when it was written.
                    if (elem.Attribute("FloatingWindowLocation") != null)
                    {
                        char splitChar = '\0';
                        string value = elem.Attribute("FloatingWindowLocation").Value;
                        if (value.Contains(";"))
                        {
                            splitChar = ';';
                        }
                        else if (value.Contains(","))
                        {
                            splitChar = ',';
                        }
                        if (splitChar != '\0')
                        {
                            string[] str = value.Split(splitChar);
                            if (str.Length == 2)
                            {
                                double left;
                                Double.TryParse(str[0], out left);
                                double top;
                                Double.TryParse(str[1], out top);
                                tabControl.FloatingWindowLocation = new Point(left, top);
                            }
                        }
                    }
                    // prevent from paint while load DockTabControl.
                    tabControl.BeginUpdate();
                    LoadItems(tabControl.Items, elem, preserveItems);

                    tabControl.EndUpdate();
                }
                else if (elem.Name.LocalName.Equals(XElementName_DockTabItem))
                {
                    C1DockTabItem tabItem = new C1DockTabItem();

                    // The dock control is always _items[0] here because Load adds it first.
                    // FindName on it looks for an existing tab item with the saved name, and that
                    // item is reused so its content survives. If no item is found, the new tab
                    // item takes that name instead.
                    if (preserveItems)
                    {
                        try
                        {
                            if (elem.Attribute("Name") != null)
                            {
                                var object1 = _items[0];
                                var dock1 = object1.Object as C1DockControl;
                                var dock2 = dock1.FindName(elem.Attribute("Name").Value) as C1DockTabItem;
                                if (dock2 != null)
                                {
                                    tabItem = dock2;
                                }
                                else
                                {
                                    // preserve x:Name attribute
                                    tabItem.Name = elem.Attribute("Name").Value;
                                }
                            }
                            if (elem.Attribute("Header") != null)
                            {
                                tabItem.Header = elem.Attribute("Header").Value;
                            }

                            // A reused tab item is removed from its current tab control so it can
                            // be added to the new one, because a WPF element can have only one
                            // logical parent.
                            var tabControl = tabItem.Parent as C1DockTabControl;
                            if (tabControl != null)
                            {
                                tabControl.Items.Remove(tabItem);
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception raised during the name lookup, header assignment or
                            // detach is replaced by an InvalidOperationException that reports the
                            // saved name.
                            throw new InvalidOperationException(string.Format("There is no element can match this name in the list, maybe the element has been removed or closed. (Name:{0})", elem.Attribute("Name").Value)); 
                        }
                    }

                    item = tabItem;
                    Attributes(new AttributeReader<C1DockTabItem>
                    {
                        elem = elem,
                        obj = tabItem
                    });
                    
                }
                else
                {
                    continue;
                }
                // The object is added only after its attributes and children are set, so it enters
                // the tree fully configured.
                items.Add(item);
                // After the object is added, floating windows are positioned. Any window whose
                // adapter control is this tab control, or a tab control nested anywhere in this
                // group, is moved to that tab control's FloatingWindowLocation.
                if (item is C1DockTabControl)
                {
                    SetFloatingWindowPosition(item as C1DockTabControl);
                }
                if (item is C1DockGroup)
                {
                    SetFloatingWindowPosition(item as C1DockGroup);
                }
                _items.Add(new DockSettingsItem
                {
                    Object = item,
                    Element = elem,
                });
            }
        }

        /// <summary>
        /// Searches the FloatingWindows of the static loadedDockControl for windows whose adapter
        /// control is this tab control. Every matching window is moved; if none match, nothing
        /// changes.
        /// </summary>
        void SetFloatingWindowPosition(C1DockTabControl tabControl)
        {
            for (int i = 0; i < loadedDockControl.FloatingWindows.Count; i++)
            {
                if (loadedDockControl.FloatingWindows[i].Adapter.Control == tabControl)
                {
                    loadedDockControl.FloatingWindows[i].Left = tabControl.FloatingWindowLocation.X;
                    loadedDockControl.FloatingWindows[i].Top = tabControl.FloatingWindowLocation.Y;
                }
            }
        }

        /// <summary>
        /// Recurses through nested groups so that tab controls at any depth get their windows
        /// positioned.
        /// </summary>
        void SetFloatingWindowPosition(C1DockGroup group)
        {
            foreach (var item in group.Items)
            {
                if (item is C1DockTabControl) SetFloatingWindowPosition(item as C1DockTabControl);
                if (item is C1DockGroup) SetFloatingWindowPosition(item as C1DockGroup);
            }
        }

        static void ClearItems(System.Windows.Controls.ItemCollection dockItems, C1DockControl dockControl)
        {
            int count = dockItems.Count;
            for (var i = count - 1; i >= 0; i--)
            {
                C1DockGroup group = dockItems[i] as C1DockGroup;
                C1DockTabControl tabControl = dockItems[i] as C1DockTabControl;
                if (group != null)
                {
                    if (!group.Items.IsEmpty) ClearItems(group.Items, dockControl);
                    if (group.Items.IsEmpty) dockItems.Remove(group);
                }
                else if (tabControl != null)
                {
                    if(tabControl.Items.IsEmpty)
                    {
                        dockItems.RemoveAt(i);
                        if (tabControl.DockMode == DockMode.Floating)
                        {
                            for (var k = dockControl.FloatingWindows.Count - 1; k >= 0; k--)
                            {
                                var window = dockControl.FloatingWindows[k];
                                if (window.Adapter.Control.Equals(tabControl))
                                {
                                    window.Adapter.Window = null;
                                    window.Adapter = null;
                                    window.Close();
                                    dockControl.FloatingWindows.Remove(window);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each type has one property list, shared by save and load: the same method writes through
        /// AttributeWriter and reads through AttributeReader. A property added here needs a public
        /// static field named after it plus "Property", which may be inherited. It also needs a
        /// public settable CLR property of the same name. Its type must be an enum, int, double or
        /// bool for it to be read back.
        /// </summary>
        static void Attributes(AttributeDeclarer<C1DockTabControl> d)
        {
            d.Declare(x => x.CanUserDock);
            d.Declare(x => x.CanUserFloat);
            d.Declare(x => x.CanUserHide);
            d.Declare(x => x.CanUserReorder);
            d.Declare(x => x.CanUserSlide);
            d.Declare(x => x.Dock);
            d.Declare(x => x.DockHeight);
            d.Declare(x => x.DockMinHeight);
            d.Declare(x => x.DockMinWidth);
            d.Declare(x => x.DockMode);
            d.Declare(x => x.DockWidth);
            d.Declare(x => x.HorizontalFill);
            d.Declare(x => x.SelectedIndex);
            d.Declare(x => x.ShowHeader);
            d.Declare(x => x.ShowMenu);
            d.Declare(x => x.ShowSingleTab);
            d.Declare(x => x.TabItemClose);
            d.Declare(x => x.TabItemShape);
            d.Declare(x => x.TabStripHorizontalAlignment);
            d.Declare(x => x.TabStripMenuVisibility);
            d.Declare(x => x.TabStripOverlapDirection);
            d.Declare(x => x.TabStripOverlap);
            d.Declare(x => x.TabStripPlacement);
            d.Declare(x => x.TabStripVerticalAlignment);
            d.Declare(x => x.VerticalFill);
        }
        /// <summary>
        /// Groups store only their placement and size; their children come from the recursion in
        /// SaveItems and LoadItems.
        /// </summary>
        static void Attributes(AttributeDeclarer<C1DockGroup> d)
        {
            d.Declare(x => x.Dock);
            d.Declare(x => x.DockMode);
            d.Declare(x => x.DockWidth);
            d.Declare(x => x.DockHeight);
        }
        static void Attributes(AttributeDeclarer<C1DockTabItem> d)
        {
            d.Declare(x => x.CanUserClose);
            d.Declare(x => x.IsSelectable);
            d.Declare(x => x.IsSelected);
        }

        #region internal utils
        /// <summary>
        /// Returns the member name from a lambda such as x =&gt; x.DockWidth, which gives
        /// "DockWidth". If the body is a conversion wrapping the member access, its operand is used
        /// instead. Any other body shape throws InvalidCastException.
        /// </summary>
        static string GetMemberName<T, Y>(Expression<Func<T, Y>> expr)
        {
            System.Linq.Expressions.Expression e = expr.Body;
            MemberExpression m = e as MemberExpression;
            if (m == null)
            {
                m = (MemberExpression)((UnaryExpression)e).Operand; // for value types
            }
            return m.Member.Name;
        }

        /// <summary>
        /// elem and obj must be set before Declare is called. The public generic Declare turns the
        /// lambda into a name and a type, then passes both to the subclass override.
        /// </summary>
        abstract class AttributeDeclarer<TObj> where TObj : DependencyObject
        {
            public XElement elem;
            public TObj obj;

            protected abstract void Declare(string propertyName, Type propertyType);

            public void Declare<TProp>(Expression<Func<TObj, TProp>> expr)
            {
                string propName = GetMemberName<TObj, TProp>(expr);
                Declare(propName, typeof(TProp));
            }
        }

        class AttributeWriter<TObj> : AttributeDeclarer<TObj> where TObj : DependencyObject
        {
            protected override void Declare(string propertyName, Type propertyType)
            {
                // Finds the dependency property by convention, through the static field named
                // after the property plus "Property", including fields declared on base classes.
                // If no such field exists, this call throws.
                DependencyProperty prop = (DependencyProperty)typeof(TObj).GetField(propertyName + "Property", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy).GetValue(null);
                // ReadLocalValue returns UnsetValue when the property has no local value, so
                // default and style values are not written. Only properties that are set locally
                // or bound appear in the XML.
                object value = obj.ReadLocalValue(prop);
                BindingExpression binding = value as BindingExpression;
                if (binding != null)
                {
                    // For a bound property, the value saved is the property's current value.
                    value = obj.GetValue(prop);
                }
                // Numbers and booleans are written in the invariant culture: 0.5 becomes "0.5" and
                // true becomes "True" under any culture, matching the invariant parsing in
                // AttributeReader. Enums are written by name.
                if (value != DependencyProperty.UnsetValue) // local value exists
                {
                    string str;
                    if (propertyType.IsEnum)
                    {
                        str = value.ToString();
                    }
                    else if (propertyType == typeof(int))
                    {
                        str = ((int)value).ToString(CultureInfo.InvariantCulture);
                    }
                    else if (propertyType == typeof(double))
                    {
                        str = ((double)value).ToString(CultureInfo.InvariantCulture);
                    }
                    else if (propertyType == typeof(bool))
                    {
                        str = ((bool)value).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        str = value.ToString();
                    }
                    XAttribute attr = new XAttribute(propertyName, str);
                    elem.Add(attr);
                }
            }
        }

        class AttributeReader<TObj> : AttributeDeclarer<TObj> where TObj : DependencyObject
        {
            /// <summary>
            /// An absent attribute leaves the property unchanged. Otherwise the value is set
            /// through the CLR property found by name on the object's runtime type. Enum names are
            /// matched ignoring case. Types other than enum, int, double and bool are skipped, and
            /// a malformed value makes the Parse call throw.
            /// </summary>
            protected override void Declare(string propertyName, Type propertyType)
            {
                XAttribute attr = elem.Attribute(propertyName);
                if (attr == null) return;
                PropertyInfo prop = this.obj.GetType().GetProperty(propertyName);
                object value;
                if (propertyType.IsEnum)
                {
                    value = Enum.Parse(propertyType, attr.Value, true);
                }
                else if (propertyType == typeof(int))
                {
                    value = int.Parse(attr.Value, CultureInfo.InvariantCulture);
                }
                else if (propertyType == typeof(double))
                {
                    value = double.Parse(attr.Value, CultureInfo.InvariantCulture);
                }
                else if (propertyType == typeof(bool))
                {
                    value = bool.Parse(attr.Value);
                }
                else
                {
                    return;
                }
                prop.SetValue(obj, value, null);
            }
        }
        #endregion
    }
}
