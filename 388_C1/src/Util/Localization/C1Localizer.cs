using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;

#pragma warning disable 1591

namespace C1.Util.Localization
{
	/// <summary>
	/// Provides culture-specific localization.
	/// </summary>
	internal class C1Localizer
	{
		/// <summary>
		/// Tables are static and shared by all callers; they are filled once, from the culture
		/// current at the first lookup, and never rebuilt if the culture changes later.
		/// </summary>
		private static Hashtable _htDesc;
		private static Hashtable _htCat;
		private static Hashtable _htGetStr;
		private static Hashtable _htForms;

		// static table with strings
		private static void InitTables()
		{
			// Only the culture name is passed on, so every string table is picked by a name such
			// as the one CultureInfo.Name returns.
			CultureInfo ci = CultureInfo.CurrentCulture;
			_htDesc	= new Hashtable();
			_htCat = new Hashtable();
			_htGetStr = new Hashtable();
			_htForms = new Hashtable();
			// All four tables are always created together, so testing any one of them for null is
			// enough to know whether initialization has run.
			StringTables.InitTables(_htDesc, _htCat, _htGetStr, _htForms, ci.Name);
		}

		// property description
		internal static string GetStringDescription(string key)
		{
			if (_htDesc == null)
				InitTables();
			return (string)_htDesc[key];
		}

		// property category
		internal static string GetStringCategory(string key)
		{
			if (_htCat == null)
				InitTables();
			return (string)_htCat[key];
		}

		// constant value
		internal static string GetString(string key)
		{
			if (_htGetStr == null)
				InitTables();

			// A missing key falls back to the key itself, so callers always get a non-null string,
			// unlike the description and category lookups, which return null.
			string s = (string)_htGetStr[key];
			if (s == null)
				return key;
			else
				return s;
		}

		// localize a form
		internal static void LocalizeForm(Control frm, IContainer components)
		{
			if (_htForms == null)
				InitTables();
			// Forms with no entry in the table are left unchanged rather than treated as an error.
			if (_htForms != null && _htForms.Contains(frm.Name))
			{
				Hashtable ht = (Hashtable)_htForms[frm.Name];
				LocalizeControl(frm, components, ht);
			}
		}

		// localize inherited form
		internal static void LocalizeInheritedForm(Control frm, IContainer components, object[] miscObjects)
		{
			if (_htForms == null)
				InitTables();
			if (_htForms != null)
			{
				Type type = frm.GetType();
				string name = frm.Name;
				// Walks from the runtime type up through its base types, applying each ancestor's
				// table in turn, so strings from the derived form are applied first.
				while (true)
				{
					if (_htForms.Contains(name))
					{
						Hashtable ht = (Hashtable)_htForms[name];

						// localize this form with ht
						LocalizeControl(frm, components, ht);

						// localize context menus, etc with ht
						if (miscObjects != null)
						{
							foreach (object obj in miscObjects)
								LocalizeMiscObject(obj, ht);
						}
					}

					// move to inherited
					type = type.BaseType;
					// The loop stops at the first base type that is not a Control, which always
					// happens because Control itself derives from Component.
					if(!typeof(Control).IsAssignableFrom(type))
						break;		// done
					// Base types are looked up by their name without the namespace; nested types
					// keep the '+' separator from FullName.
					name = type.FullName.Replace(type.Namespace + ".", string.Empty);
				}
			}
		}

		// localize inherited form with no misc objects
		internal static void LocalizeInheritedForm(Control frm, IContainer components)
		{
			LocalizeInheritedForm(frm, components, null);
		}

		// recursive localization. Visits all controls on form.
		internal static void LocalizeControl(Control ctl, IContainer components, Hashtable ht)
		{
			// localize control text
			string s = Lookup(ctl.Text, ht);
			// A null lookup means no translation exists, so the current text is kept; the same
			// rule applies to every assignment below.
			if (s != null) { ctl.Text = s; }

			// localize context menu items
			if (ctl.ContextMenu != null)
				LocalizeContextMenuItems(ctl.ContextMenu.MenuItems, ht);

			// find tooltips on user controls
			if (ctl is UserControl && components == null)
			{
				// User controls are passed with no components container, so their private ToolTip
				// fields are found by reflection and gathered into a temporary container.
				FieldInfo[] fields = ctl.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
				foreach (FieldInfo fi in fields)
				{
					if (fi.FieldType == typeof(ToolTip))
					{
						ToolTip ttip = fi.GetValue(ctl) as ToolTip;
						if (components == null)
							components = new Container();
						// Only fields typed exactly as ToolTip are collected; fields of a derived
						// ToolTip type are skipped.
						components.Add(ttip);
					}
				}
			}

			// localize tooltips. Note that we MUST use
			// components here, so this doesn't work for
			// user controls (see above)
			if (components != null)
			{
				// A ToolTip only returns text for a control when asked, so every tooltip in the
				// container must be queried for every control visited.
				foreach (IComponent c in components.Components)
				{
					ToolTip tt = c as ToolTip;
					if (tt != null)
					{
						s = tt.GetToolTip(ctl);
						s = Lookup(s, ht);
						if (s != null) { tt.SetToolTip(ctl, s); } 
					}
				}
			}

            // handle LinkLabels
            if (ctl is LinkLabel)
            {                
                string t = ctl.Text;
                LinkLabel linkLabel = null;

                if (ctl is LinkLabel)
                    linkLabel = (LinkLabel)ctl;

                // extract area
                int s1 = t.IndexOf('<');
                int s2 = t.IndexOf('>');
                // Text such as "Visit <home> page" becomes "Visit home page" with the link
                // starting at the '<' index and spanning the characters between the brackets.
                if (s1 > -1 && s2 > -1 && s2 > s1)
                {
                    t = t.Replace("<", "");
                    t = t.Replace(">", "");
                    linkLabel.Text = t;
                    linkLabel.LinkArea = new LinkArea(s1, s2 - s1 - 1);
                }
                else
                {
                    // Without a bracket pair the whole text becomes the link.
                    linkLabel.LinkArea = new LinkArea(0, t.Length);
                }   
            }


			// localize ToolBar buttons
			if (ctl is ToolBar)
			{
				foreach (ToolBarButton b in ((ToolBar)ctl).Buttons)
				{
					// text and tooltip
					s = Lookup(b.Text, ht);
					if (s != null) { b.Text = s; }
					s = Lookup(b.ToolTipText, ht);
					if (s != null) { b.ToolTipText = s; }

					// context menus
					if (b.DropDownMenu != null)
					{
						// handles MenuItems as well
						if (b.DropDownMenu.MenuItems != null)
							LocalizeContextMenuItems(b.DropDownMenu.MenuItems, ht);
					}
				}
			}

			// localize ToolStrip items
			if (ctl is ToolStrip)
				LocalizeToolStripItems(((ToolStrip)ctl).Items, ht);

			// localize StatusStrip items
			if (ctl is StatusStrip)
				LocalizeToolStripItems(((StatusStrip)ctl).Items, ht);

			// localize TabPage tooltip
			if (ctl is TabPage)
			{
				TabPage p = (TabPage)ctl;
				s = Lookup(p.ToolTipText, ht);
				if (s != null) { p.ToolTipText = s; }
			}

			// localize form menu
			Form frm = ctl as Form;
			if (frm != null && frm.Menu != null)
				LocalizeContextMenuItems(frm.Menu.MenuItems, ht);
			
			// localize headers in the DataGrid
			DataGrid dg = ctl as DataGrid;
			if (dg != null)
				LocalizeDataGridTableStyles(dg.TableStyles, ht);

			// localize child controls
			foreach (Control child in ctl.Controls)
				LocalizeControl(child, components, ht);
		}

		// localize menu items
		internal static void LocalizeContextMenuItems(Menu.MenuItemCollection items, Hashtable ht)
		{
			foreach (MenuItem mi in items)
			{
				string s = Lookup(mi.Text, ht);
				if (s != null) { mi.Text = s; }

				// localize submenus
				if (mi.MenuItems != null)
					LocalizeContextMenuItems(mi.MenuItems, ht);
			}
		}

		// localize a miscellaneous object, such as a ContextMenu, or a column
		// header collection. Inputs an object and information about localization,
		// and performs the localization. Nothing is localized if we don't recognize
		// an object type.
		private static void LocalizeMiscObject(object obj, Hashtable ht)
		{
			// Types are tested in order, so specific types are handled before the general IList
			// case.
			if (obj is ContextMenu)
			{
				LocalizeContextMenuItems(((ContextMenu)obj).MenuItems, ht);
				return;
			}

			if (obj is ListView.ColumnHeaderCollection)
			{
				LocalizeListViewColumnHeaders((ListView.ColumnHeaderCollection)obj, ht);
				return;
			}

			if (obj is FileDialog)
			{
				LocalizeFileDialog((FileDialog)obj, ht);
				return;
			}

			if (obj is IList)
			{
				LocalizeStringIList((IList)obj, ht);
				return;
			}
		}

		// localize ListView headers
		private static void LocalizeListViewColumnHeaders(ListView.ColumnHeaderCollection headers, Hashtable ht)
		{
			if (headers == null)
				return;

			foreach (ColumnHeader ch in headers)
			{
				string s = Lookup(ch.Text, ht);
				if (s != null) { ch.Text = s; }
			}
		}

		// localize FileDialog
		private static void LocalizeFileDialog(FileDialog dialog, Hashtable ht)
		{
			if (dialog == null)
				return;

			string s = Lookup(dialog.Title, ht);
			if (s != null) { dialog.Title = s; }

			s = Lookup(dialog.Filter, ht);
			if (s != null) { dialog.Filter = s; }
		}

		// localize DataGrid table styles
		private static void LocalizeDataGridTableStyles(GridTableStylesCollection styles, Hashtable ht)
		{
			if (styles == null)
				return;

			foreach (DataGridTableStyle ts in styles)
				LocalizeDataGridColumnStyles(ts.GridColumnStyles, ht);
		}

		// localize DataGrid column styles
		private static void LocalizeDataGridColumnStyles(GridColumnStylesCollection styles, Hashtable ht)
		{
			string s;
			if (styles == null)
				return;

			foreach (DataGridColumnStyle style in styles)
			{
				s = Lookup(style.HeaderText, ht);
				if (s != null) { style.HeaderText = s; }
			}
		}

		// localize ToolStrip items, and their DropDownItems
		private static void LocalizeToolStripItems(ToolStripItemCollection tsic, Hashtable ht)
		{
			string s;
			if (tsic == null)
				return;

			foreach (ToolStripItem tsi in tsic)
			{
				// text and tooltip
				s = Lookup(tsi.Text, ht);
				if (s != null) { tsi.Text = s; }
				s = Lookup(tsi.ToolTipText, ht);
				if (s != null) { tsi.ToolTipText = s; }

				// submenu items
				if (tsi is ToolStripDropDownItem) { LocalizeToolStripItems(((ToolStripDropDownItem)tsi).DropDownItems, ht); }
                else if (tsi is ToolStripComboBox)
                {
                    LocalizeStringIList(((ToolStripComboBox)tsi).Items, ht);
                }
			}
		}

		// look for localized string in a hashtable
		internal static string Lookup(string key, Hashtable ht)
		{
			// Null or empty keys are never looked up, which also keeps a null key away from
			// Hashtable, where it would throw.
			if (!string.IsNullOrEmpty(key))
				return (string)ht[key];
			return null;
		}

		// localize a string IList
		private static void LocalizeStringIList(IList list, Hashtable ht)
		{
			// Read-only lists are skipped because item assignment would throw.
			if (list == null || list.IsReadOnly)
				return;

			for (int i = 0; i < list.Count; i++)
			{
				// Items that are not strings are left untouched, so mixed lists are only partly
				// translated.
				string s = list[i] as String;
				if (!ReferenceEquals(s, null))
				{
                    s = Lookup(s, ht);
					if (s != null) { list[i] = s; }
				}
			}
		}
	}
}
