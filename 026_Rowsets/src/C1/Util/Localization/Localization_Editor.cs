/*
 * Localizes design-time UI and property-grid metadata by using each item's current text as the key
 * into tables loaded for the current UI culture. LocalizationStrings fills four static tables
 * (descriptions, categories, plain strings and per-control tables) on first use. The two
 * attributes read the first two tables and GetString reads the third. The control methods pick a
 * per-control table by control or type name, then walk the whole control tree with it, translating
 * text, tooltips, menus, tool strips, list items, grid headers and dialog titles. Where a table
 * has no entry, the original text is left in place.
 */
namespace C1.Util.Localization
{
	using System;
	using System.Collections;
	using System.Globalization;
	using System.Resources;
	using System.Windows.Forms;
	using System.ComponentModel;

	[AttributeUsage(AttributeTargets.All)]
	internal class LocDescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		/// Holds the lookup key until the first Description read, then becomes null so the lookup
		/// runs only once.
		/// </summary>
		private string _desc;
		/// <summary>
		/// With one argument the description text is also the lookup key.
		/// </summary>
		public LocDescriptionAttribute(string desc)
		{
			_desc = desc;
			base.DescriptionValue = desc;
		}

		/// <summary>
		/// The key selects the localized text; desc is the fallback shown when the tables have no
		/// entry for it.
		/// </summary>
		public LocDescriptionAttribute(string key, string desc) 
		{
			_desc = key;
			base.DescriptionValue = desc;
		}

		public override string Description 
		{
			get 
			{
				if (_desc != null) 
				{
					string localized = LocalizationStrings.GetDescription(_desc);
					if (localized != null) 
					{
						// Overwrites the fallback only when a translation exists.
						DescriptionValue = localized;
					}
					_desc = null;
				}
				return base.Description;
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string category) : base(category) {
		}

		protected override string GetLocalizedString(string value)
		{
			// CategoryAttribute calls this on the first Category read; an untranslated category
			// keeps its original name.
			string localized = LocalizationStrings.GetCategory(value);
			if (localized == null) 
			{
				return value;
			}
			return localized;
		}
	}

	internal class LocalizationStrings
	{
		/// <summary>
		/// All four tables are filled together by Initialize, so any one being null means loading
		/// has not happened; the culture is captured at that first call and not rechecked.
		/// </summary>
		static Hashtable descs;
		static Hashtable cats;
		static Hashtable strs;
		static Hashtable ctrls;

		private static void Initialize()
		{
			//Populate hash tables
			CultureInfo ci = System.Globalization.CultureInfo.CurrentUICulture;
			descs = new Hashtable();
			cats = new Hashtable();
			strs = new Hashtable();
			ctrls = new Hashtable();

			#region Load resources, depending of current culture
			C1.Resources.ResourceDispenser.ResourceCollection.FillHashTablesByCulture(descs, cats, strs, ctrls, ci.Name);
			#endregion
		}


		internal static string GetDescription(string key) 
		{
			if (descs == null) 
			{
				Initialize();
			}
			// Returns null when there is no entry, unlike GetString, which returns the key.
			return (string)descs[key];
		}

		internal static string GetCategory(string key) 
		{
			if (cats == null) 
			{
				Initialize();
			}
			return (string)cats[key];
		}

		internal static string GetString(string key) 
		{
			if (strs == null) 
			{
				Initialize();	
			}

			string value = (string)strs[key];
			if (value == null)
			{
				return key;//no localization for value, return original key.
			}
			return value;

		}

		internal static void LocalizeDesignControl(Control owner, IContainer container)
		{
			if (ctrls == null)
			{
				Initialize();
			}

			// Looks up only the control's own Name, without the base-type walk of
			// LocalizeControlTree and without subcontrols.
			if (ctrls != null && ctrls.Contains(owner.Name))
			{
				Hashtable t = (Hashtable)ctrls[owner.Name];
				LocalizeControlTable(owner, container, t);
			}
		}

		internal static void LocalizeControlTree(Control owner, IContainer container, object[] subcontrols) 
		{

			if (ctrls == null) 
			{
				Initialize();	
			}

			if (ctrls != null) 
			{
				Type type = owner.GetType();
				string name = owner.Name;
				
				// Tries the control's Name first, then the short name of each base type while it
				// is still a Control. For a control named "panel1" whose type derives from
				// UserControl, the keys tried are "panel1", "UserControl", "ContainerControl",
				// "ScrollableControl" and "Control"; Control's base, Component, ends the loop.
				while (true)
				{
					if (ctrls.Contains(name)) 
					{
						Hashtable t = (Hashtable)ctrls[name];
						// Every matching table is applied in turn; since keys are the current
						// text, a later table sees text that an earlier one has already
						// translated.
						LocalizeControlTable(owner, container, t);
						if (subcontrols != null)
						{
							foreach (object o in subcontrols)
							{
								Localize(o, t);
							}
						}
					}
					//BaseType...
					type = type.BaseType;
					if (!typeof(Control).IsAssignableFrom(type))
					{
						break;
					}
					// Strips the namespace prefix from FullName, so a nested type keeps its
					// "Outer+Inner" form.
					name = type.FullName.Replace(type.Namespace+".", String.Empty);
				}
			}
		}

		internal static void LocalizeControl(Control owner, IContainer container)
		{
			LocalizeControlTree(owner, container, null);
		}

		//---------------------------
		internal static void LocalizeControlTable(Control owner, IContainer container, Hashtable t) 
		{
			//Localize Text
			string loc = Translate(owner.Text, t);
			if (loc != null)
			{
				owner.Text = loc;
			}

			//Localize ContextMenu
			if (owner.ContextMenu != null)
			{
				LocalizeMenuItems(owner.ContextMenu.MenuItems, t);
			}

			//Localize tooltip
			if (owner is UserControl && container == null)
			{
				// A UserControl given no container has its ToolTip components found by reflection
				// over its non-public instance fields and gathered into a new Container. That
				// container is then passed down, so child controls' tooltips from those components
				// are translated too.
				foreach (System.Reflection.FieldInfo fieldInfo in owner.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)) 
				{
					if (fieldInfo.FieldType == typeof(ToolTip)) 
					{
						ToolTip tip = fieldInfo.GetValue(owner) as ToolTip;
						if (container == null)
							container = new Container();
						container.Add(tip);
					}
				}
			}
			if (container != null) 			
			{
				foreach(IComponent o in container.Components) 
				{
					ToolTip tip = o as ToolTip;
					if (tip != null) 
					{
                        // The control's current tooltip text is the lookup key.
                        loc = tip.GetToolTip(owner);
						loc = Translate(loc, t);
						if (loc != null) 
						{
							tip.SetToolTip(owner, loc);
						}
					}
				}
			}

			//Localize Text of LinkLabel with LinkArea.
			if (owner is LinkLabel) 
			{
				string txt = owner.Text;
				LinkLabel label = null;
				if (owner is LinkLabel) 
				{
					label = (LinkLabel)owner;
				}

				// Angle brackets in the text mark the link: for "See <help> now", start is 4 and
				// end is 9; both brackets are removed, giving "See help now", and the link covers
				// 9-4-1 = 4 characters from index 4, i.e. "help". Without a pair the whole text
				// becomes the link.
				int start = txt.IndexOf('<');
				int end = txt.IndexOf('>');
				if (start > -1 && end > -1 && end > start)
				{
					// Every bracket is removed, while only the first '<' and first '>' set the
					// span.
					txt = txt.Replace("<", "");
					txt = txt.Replace(">", "");
					label.Text = txt;
					label.LinkArea = new LinkArea(start, end - start - 1);
				} 
				else 
				{
					label.LinkArea = new LinkArea(0, txt.Length);
				}
			}
				
			//Localize ToolBarButtons
			if (owner is ToolBar)
			{
				foreach (ToolBarButton button in ((ToolBar)owner).Buttons)
				{
					loc = Translate(button.Text, t);
					if (loc != null)
					{
						button.Text = loc;
					}
					loc = Translate(button.ToolTipText, t);
					if (loc != null)
					{
						button.ToolTipText = loc;
					}
					if (button.DropDownMenu != null && button.DropDownMenu.MenuItems != null)
					{
						LocalizeMenuItems(button.DropDownMenu.MenuItems, t);
					}
				}
			}

			//Localize ToolStrip
			if (owner is ToolStrip)
			{
				Localize(((ToolStrip)owner).Items, t);
			}
			//Localize StatusStrip
			if (owner is StatusStrip)
			{
				Localize(((StatusStrip)owner).Items, t);
			}

			//Localize ToolTipText of TabPage
			if (owner is TabPage)
			{
				TabPage page = (TabPage)owner;
				loc = Translate(page.ToolTipText, t);
				if (loc != null)
				{
					page.ToolTipText = loc;
				}
			}

			//Localize MenuItems for Forms
			if (owner is Form)
			{
				Form f = owner as Form;
				if (f != null && f.Menu != null)
					LocalizeMenuItems(f.Menu.MenuItems, t);
			}

			//Localize TablesStyles for DataGrid
			if (owner is DataGrid)
			{
				DataGrid grid = owner as DataGrid;
				if (grid != null)
					Localize(grid.TableStyles, t);
			}

			// Localize subcontrols
			foreach (Control c in owner.Controls) 
			{
				// Children are translated with the parent's table, not with tables of their own
				// names.
				LocalizeControlTable(c, container, t);
			}
		}
		internal static void LocalizeMenuItems(Menu.MenuItemCollection menus, Hashtable t)
		{
			foreach (MenuItem menu in menus)
			{
				string loc = Translate(menu.Text, t);
				if (loc != null)
				{
					menu.Text = loc;
				}
				if (menu.MenuItems != null)
				{
					// Recurses into submenus to any depth.
					LocalizeMenuItems(menu.MenuItems, t);
				}
			}
		}

		static void Localize(object obj, Hashtable t) 
		{
			// ColumnHeaderCollection also implements IList, so it is tested before the IList
			// branch, which would skip its non-string items.
			if (obj is ContextMenu)
			{
				LocalizeMenuItems(((ContextMenu)obj).MenuItems, t);
			} 
			else if (obj is ListView.ColumnHeaderCollection)
			{
				Localize((ListView.ColumnHeaderCollection)obj, t);
			}
			else if (obj is FileDialog)
			{
				Localize((FileDialog)obj, t);
			}
			else if (obj is IList)
			{
				Localize((IList) obj, t);
			}
		}

		static void Localize(ListView.ColumnHeaderCollection list, Hashtable t) 
		{
			if (list != null)
			{
				foreach (ColumnHeader h in list)
				{
					string loc = Translate(h.Text, t);
					if (loc != null)
					{
						h.Text = loc;
					}
				}
			}
		}

		static void Localize(FileDialog dlg, Hashtable t) 
		{
			if (dlg != null)
			{
				string loc = Translate(dlg.Title, t);
				if (loc != null)
				{
					dlg.Title = loc;
				}
				loc = Translate(dlg.Filter, t);
				if (loc != null)
				{
					dlg.Filter = loc;
				}
			}
		}

		static void Localize(GridTableStylesCollection stc, Hashtable t) 
		{
			if (stc != null) 
			{
				foreach (DataGridTableStyle st in stc)
				{
					// Localize GridColumnStyles
					Localize(st.GridColumnStyles, t);
				}
			}
		}

		static void Localize(GridColumnStylesCollection col, Hashtable t) 
		{
			if (col != null)
			{
				foreach (DataGridColumnStyle c in col)
				{
					string loc = Translate(c.HeaderText, t);
					if (loc != null)
					{
						c.HeaderText = loc;
					}
				}
			}
		}

		static void Localize(ToolStripItemCollection menus, Hashtable t)
		{
			if (menus != null)
			{
				foreach (ToolStripItem menu in menus)
				{
					string loc = Translate(menu.Text, t);
					if (loc != null)
					{
						menu.Text = loc;
					}
					loc = Translate(menu.ToolTipText, t);
					if (loc != null)
					{
						menu.ToolTipText = loc;
					}

					// sub menuItems ...
					if (menu is ToolStripDropDownItem)
					{
						// Recurses into drop-down items to any depth.
						Localize(((ToolStripDropDownItem)menu).DropDownItems, t);
					}
					else if (menu is ToolStripComboBox)
					{
						// combo items
						Localize((IList)((ToolStripComboBox)menu).Items, t);
					}
				}
			}
		}

		internal static string Translate(string s, Hashtable t)
		{
			if (! String.IsNullOrEmpty(s))
			{
				// Keys are the untranslated text; null means no entry, and null or empty text is
				// never looked up.
				return (string)t[s];
			}
			return null;
		}

		static void Localize(IList items, Hashtable t)
		{
			// Read-only lists are skipped; only string items are replaced in place, so object
			// items stay as they are.
			if (items != null && ! items.IsReadOnly)
			{
				for (int i = 0; i < items.Count; i++)
				{
					string item = items[i] as string;
					if (item != null)
					{
						string loc = Translate(item, t);
						if (loc != null)
						{
							items[i] = loc;
						}
					}
				}
			}
		}
	}
}
