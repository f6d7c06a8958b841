/*
 * Converts a dock control's tree of groups, tab controls and tab items into nested XML elements,
 * and rebuilds that tree from such XML. Save and SaveItems walk the ItemCollections recursively,
 * writing one element per object. Load and LoadItems create objects from elements and can reuse
 * existing named tab items, then prune containers left empty. Both directions record each object
 * with its element in Items. Each type lists its persisted properties once in an Attributes
 * overload, and an AttributeWriter or AttributeReader applies that list, so saving and loading
 * stay in step. SavePreserve adds the Name, Header and floating-position attributes that
 * preserving loads look up.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml.Linq;
using System.Xml.Schema;

namespace C1.WPF.Docking
{
	public class C1DockSettings
	{
		/// <summary>
		/// Load and LoadItems match on these local names, so changing one stops previously saved
		/// XML from being recognised.
		/// </summary>
		const string XElementName_DockControl = "dockControl";
		const string XElementName_DockGroup = "dockGroup";
		const string XElementName_DockTabControl = "dockTabControl";
		const string XElementName_DockTabItem = "dockTabItem";

        // temporory store the loaded dockControl
        // use this when it the window needs to be moved for reloading.
        static C1DockControl loadedDockControl;

		/// <summary>
		/// The root dock control comes first, and each item follows its own descendants, because
		/// the recursive call runs before the add. The preserving load depends on _items[0] being
		/// the dock control.
		/// </summary>
		readonly List<DockSettingsItem> _items = new List<DockSettingsItem>();

		public ReadOnlyCollection<DockSettingsItem> Items { get; private set; }
		public XElement Root { get; private set; }

		/// <summary>
		/// Instances come only from Save and Load, which fill Root and _items.
		/// </summary>
		private C1DockSettings()
		{
			Items = new ReadOnlyCollection<DockSettingsItem>(_items);
		}

        /// <summary>
        /// The root element gets no property attributes; only its descendants are written, by
        /// SaveItems.
        /// </summary>
        internal static C1DockSettings Save(C1DockControl dockControl)
		{
            C1DockSettings dockSettings = new C1DockSettings();

			dockSettings.Root = new XElement(XElementName_DockControl);
			dockSettings._items.Add(new DockSettingsItem { Object = dockControl, Element = dockSettings.Root });

			dockSettings.SaveItems(dockControl.Items, dockSettings.Root);
			return dockSettings;
		}

        /// <summary>
        /// The root entry's Object is the dock control, which matches none of the casts below, so
        /// it gains no attributes.
        /// </summary>
        internal static C1DockSettings SavePreserve(C1DockControl dockControl)
        {
			// basic save
			C1DockSettings dockSettings = dockControl.Save();
			foreach (DockSettingsItem item in dockSettings.Items)
			{
				// add name attribute of dockGroup and dockTabControl
				C1DockGroup group = item.Object as C1DockGroup;
				if (group != null && !String.IsNullOrEmpty(group.Name))
				{
					XAttribute groupNameAttribute = new XAttribute("Name", group.Name);
					item.Element.Add(groupNameAttribute);
				}

				C1DockTabControl td = item.Object as C1DockTabControl;
				if (td != null)
				{
					if (!String.IsNullOrEmpty(td.Name))
					{
						XAttribute dockTabControlNameAttribute = new XAttribute("Name", td.Name);
						item.Element.Add(dockTabControlNameAttribute);
					}

                    // The point is written in invariant culture as "X,Y", so Left 10.5 and Top 20
                    // give "10.5,20", which LoadItems splits on the comma.
                    for (int i = 0; i < dockControl.FloatingWindows.Count; i++)
                    {
                        IWindow floatingWindow = dockControl.FloatingWindows[i];
            			if (floatingWindow.Adapter.Control == td)
            			{
            				XAttribute flattingWindowLocationAttribute = new XAttribute("FloatingWindowLocation", new Point(floatingWindow.Left, floatingWindow.Top).ToString(System.Globalization.CultureInfo.InvariantCulture));
            				item.Element.Add(flattingWindowLocationAttribute);
            			}
                    }
				}

				// add header and name attribute of C1DockTabItem
				C1DockTabItem ti = item.Object as C1DockTabItem;
				if (ti != null)
				{
					// The header is saved only when it is a non-empty string; any other header
					// content gives null from the as cast and is skipped.
					if (!String.IsNullOrEmpty(ti.Header as string))
					{
						XAttribute headerAttribute = new XAttribute("Header", ti.Header as string);
						item.Element.Add(headerAttribute);
					}
					if (!String.IsNullOrEmpty(ti.Name))
					{
						XAttribute nameAttribute = new XAttribute("Name", ti.Name);
						item.Element.Add(nameAttribute);
					}
				}
			}

            return dockSettings;
        }

		/// <summary>
		/// Any item that is neither a group nor a tab control is cast to C1DockTabItem, so another
		/// item type throws InvalidCastException.
		/// </summary>
		void SaveItems(ItemCollection items, XElement parent)
		{
			foreach (object obj in items)
			{
				XElement elem;
				if (obj is C1DockGroup)
				{
					C1DockGroup group = (C1DockGroup) obj;

					elem = new XElement(XElementName_DockGroup);
					Attributes(new AttributeWriter<C1DockGroup>()
					{
						elem = elem,
						obj = group
					});
					SaveItems(group.Items, elem);
				}
				else if (obj is C1DockTabControl)
				{
					C1DockTabControl td = (C1DockTabControl) obj;

					elem = new XElement(XElementName_DockTabControl);
					Attributes(new AttributeWriter<C1DockTabControl>()
					{
						elem = elem,
						obj = td
					});
					SaveItems(td.Items, elem);
				}
				else
				{
					C1DockTabItem ti = (C1DockTabItem) obj;

					elem = new XElement(XElementName_DockTabItem);
					Attributes(new AttributeWriter<C1DockTabItem>()
					{
						elem = elem,
						obj = ti
					});
				}

				_items.Add(new DockSettingsItem { Object = obj, Element = elem });
				parent.Add(elem);
			}
		}


		internal static C1DockSettings Load(C1DockControl dockControl, XElement elem, bool preserveTabItems)
		{
			loadedDockControl = dockControl;

			// On a mismatch this only reports through trace listeners; loading continues.
			Trace.Assert(elem.Name.LocalName == XElementName_DockControl);

			C1DockSettings dockSettings = new C1DockSettings();
			dockSettings.Root = elem;
			dockSettings._items.Add(new DockSettingsItem { Object = dockControl, Element = dockSettings.Root });
			// LoadItems appends to whatever the control already holds; nothing here clears the
			// existing items first.
			dockSettings.LoadItems(dockControl.Items, elem, preserveTabItems);

			if (preserveTabItems)
			{
				// Removes groups and tab controls that lost all their tab items when preserved
				// items were moved into the new tree.
				ClearItems(dockControl.Items, dockControl);
			}

			return dockSettings;
		}

		/// <summary>
		/// Elements with unknown names are skipped. Each container gets its attributes and its
		/// whole subtree before it is added to items.
		/// </summary>
		void LoadItems(ItemCollection items, XElement parent, bool preserveItems)
		{
			foreach (XElement elem in parent.Elements())
			{
				Object newObj = null;
				if (elem.Name.LocalName == XElementName_DockGroup)
				{
					C1DockGroup group = new C1DockGroup();
					newObj = group;
					// Name is not in any declared attribute list, so it is applied here directly.
					if (elem.Attribute("Name") != null)
					{
						group.Name = elem.Attribute("Name").Value;
					}
					Attributes(new AttributeReader<C1DockGroup>()
					{
						elem = elem,
						obj = group
					});
					LoadItems(group.Items, elem, preserveItems);
				}
				else if (elem.Name.LocalName == XElementName_DockTabControl)
				{
					C1DockTabControl td = new C1DockTabControl();
					newObj = td;
					if (elem.Attribute("Name") != null)
					{
						td.Name = elem.Attribute("Name").Value;
					}
					Attributes(new AttributeReader<C1DockTabControl>()
					{
						elem = elem,
						obj = td
					});
					// The attribute is only written by SavePreserve. If a part does not parse,
					// TryParse leaves it at 0, so "abc,5" gives the point (0,5).
					if (elem.Attribute("FloatingWindowLocation") != null && elem.Attribute("FloatingWindowLocation").Value.Contains(","))
					{
						string[] pointArr = elem.Attribute("FloatingWindowLocation").Value.Split(new char[1] { ',' });
						if (pointArr.Length == 2)
						{
							double top;
							double left;
							double.TryParse(pointArr[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out left);
							double.TryParse(pointArr[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out top);
							td.FloatingWindowLocation = new Point(left, top);
						}
					}
					LoadItems(td.Items, elem, preserveItems);
				}
				else if (elem.Name.LocalName == XElementName_DockTabItem)
				{
					C1DockTabItem ti = new C1DockTabItem();
					// The existing tab item is found through FindName on the dock control held in
					// _items[0]. It is detached from its current tab control so that it can be
					// added under the new one; if no item is found, the fresh item created above
					// is used.
					if (preserveItems)
					{
						// find the item with name in the list, replace it into the tree
						try
						{
							if (elem.Attribute("Name") != null)
							{
								C1DockTabItem ti2 = (_items[0].Object as C1DockControl).FindName(elem.Attribute("Name").Value) as C1DockTabItem;
								if (ti2 != null)
								{
									ti = ti2;
								}
							}
							if (elem.Attribute("Header") != null)
							{
                                ti.Header = elem.Attribute("Header").Value;
							}

							// remove it from the list to avoid the conflict
							C1DockTabControl tabControl = ti.Parent as C1DockTabControl;
							if (tabControl != null)
							{
								tabControl.Items.Remove(ti);
							}
						}
						catch (Exception)
						{
							// Any failure in the block is rethrown as InvalidOperationException
							// naming the element, without the original exception as its inner
							// exception.
							throw new InvalidOperationException(String.Format("There is no element can match this name in the list, maybe the element has been removed or closed. (Name:{0})", elem.Attribute("Name").Value));
						}
					}

					newObj = ti;
					Attributes(new AttributeReader<C1DockTabItem>()
					{
						elem = elem,
						obj = ti
					});
				}
				else
				{
					continue;
				}

				items.Add(newObj);

				// reload the tabControl if it's in one of the floatingWindow
				if (newObj is C1DockTabControl)
				{
                    var tabControl = newObj as C1DockTabControl;
                    for (int i = 0; i < loadedDockControl.FloatingWindows.Count; i++)
                    {
						if(loadedDockControl.FloatingWindows[i].Adapter.Control == tabControl)
						{
							loadedDockControl.FloatingWindows[i].Left = tabControl.FloatingWindowLocation.X;
							loadedDockControl.FloatingWindows[i].Top = tabControl.FloatingWindowLocation.Y;
						}
                    }
				}

				_items.Add(new DockSettingsItem { Object = newObj, Element = elem });
			}
		}

		/// <summary>
		/// Walks backwards so that removing by index does not skip entries. A group is cleared
		/// recursively before its own emptiness is checked, so a group holding only empty tab
		/// controls is removed as well. Tab items are never removed.
		/// </summary>
		static void ClearItems(ItemCollection dockItems, C1DockControl dockControl)
		{
			int count = dockItems.Count;
			for (int i = count - 1; i >= 0; i--)
			{
				C1DockGroup group = dockItems[i] as C1DockGroup;
				C1DockTabControl td = dockItems[i] as C1DockTabControl;
				if (group != null)
				{
					if (group.Items.Count > 0)
					{
						ClearItems(group.Items, dockControl);
					}

					if (group.Items.Count == 0)
					{
						dockItems.Remove(group);
					}
				}
				else if (td != null && td.Items.Count == 0)
				{
					// A floating tab control also owns a window, which is unlinked from its
					// adapter, closed and dropped from FloatingWindows; break stops after the
					// first matching window.
					dockItems.RemoveAt(i);
					if (td.DockMode == DockMode.Floating)
					{
						for (int j = dockControl.FloatingWindows.Count - 1; j >= 0; j--)
						{
							IWindow window = dockControl.FloatingWindows[j];
							if (window.Adapter.Control.Equals(td))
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



		/// <summary>
		/// One list serves both directions, so adding a property here changes saving and loading
		/// together. Every name needs a public static "&lt;Name&gt;Property" field for the writer
		/// and a public property for the reader.
		/// </summary>
		private static void Attributes(AttributeDeclarer<C1DockTabControl> d)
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

		private static void Attributes(AttributeDeclarer<C1DockGroup> d)
		{
			d.Declare(x => x.Dock);
			d.Declare(x => x.DockMode);
		}

		private static void Attributes(AttributeDeclarer<C1DockTabItem> d)
		{
			d.Declare(x => x.CanUserClose);
			d.Declare(x => x.IsSelectable);
			d.Declare(x => x.IsSelected);
		}


		/// <summary>
		/// Callers fill elem and obj through an object initializer before passing the declarer to
		/// an Attributes overload.
		/// </summary>
		abstract class AttributeDeclarer<TObj> where TObj : DependencyObject
		{
			public XElement elem;
			public TObj obj;

			protected abstract void Declare(string propertyName, Type propertyType);

			/// <summary>
			/// The lambda supplies both the property name and its static type. For example, x =&gt;
			/// x.DockMode yields "DockMode" with the property's enum type.
			/// </summary>
			public void Declare<TProp>(Expression<Func<TObj, TProp>> expr)
			{
				string propName = GetMemberName(expr);
				Declare(propName, typeof(TProp));
			}
		}


		class AttributeWriter<TObj> : AttributeDeclarer<TObj> where TObj : DependencyObject
		{
			protected override void Declare(string propertyName, Type propertyType)
			{
				// The DependencyProperty is found by naming convention, and FlattenHierarchy lets
				// fields declared on base classes match.
				FieldInfo fieldInfo = typeof(TObj).GetField(propertyName + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
				DependencyProperty prop = (DependencyProperty)fieldInfo.GetValue(null);

				// Only values set locally are written; a property left at its default or supplied
				// by a style produces no attribute.
				object propVal = obj.ReadLocalValue(prop);
				if (propVal != DependencyProperty.UnsetValue)
				{
					string s;
					// Enums are written by name. Numbers use invariant culture, so 150.5 becomes
					// "150.5". Booleans become "True" or "False", which bool.Parse accepts back.
					if (propertyType.IsEnum)
					{
						s = propVal.ToString();
					}
					else if (propertyType == typeof(int))
					{
						s = ((int)propVal).ToString(System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (propertyType == typeof(double))
					{
						s = ((double)propVal).ToString(System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (propertyType == typeof(bool))
					{
						s = ((bool)propVal).ToString(System.Globalization.CultureInfo.InvariantCulture);
					}
					else
					{
						s = propVal.ToString();
					}

					XAttribute attr = new XAttribute(propertyName, s);
					elem.Add(attr);
				}
			}
		}

		class AttributeReader<TObj> : AttributeDeclarer<TObj> where TObj : DependencyObject
		{
			protected override void Declare(string propertyName, Type propertyType)
			{
				// A missing attribute leaves the property untouched, and types other than enum,
				// int, double and bool are skipped. Malformed text throws from the Parse call, and
				// enum names match without regard to case.
				XAttribute attr = elem.Attribute(propertyName);
				if (attr == null)
				{
					return;
				}

				PropertyInfo propInfo = obj.GetType().GetProperty(propertyName);

				object val;

				if (propertyType.IsEnum)
				{
					val = Enum.Parse(propertyType, attr.Value, true);
				}
				else if (propertyType == typeof(int))
				{
					val = int.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (propertyType == typeof(double))
				{
					val = double.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (propertyType == typeof(bool))
				{
					val = bool.Parse(attr.Value);
				}
				else
				{
					return;
				}

				propInfo.SetValue(obj, val, null);
			}
		}

        /// <summary>
        /// Also accepts a body wrapped in a conversion node, such as a value-type property
        /// converted to another type, by unwrapping the operand.
        /// </summary>
        private static string GetMemberName<T, Y>(Expression<Func<T, Y>> expr)
		{
            System.Linq.Expressions.Expression bodyExpr = expr.Body;
            MemberExpression me = bodyExpr as MemberExpression;
			if (me == null)
			{
				me = (MemberExpression)((UnaryExpression)bodyExpr).Operand;
			}
			return me.Member.Name;
		}
	}
}
