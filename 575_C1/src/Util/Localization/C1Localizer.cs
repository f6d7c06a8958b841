/*
 * Supplies localized text for designer attributes and Windows Forms UI, and applies it to live
 * controls. C1DescriptionAttribute and C1CategoryAttribute resolve their text through C1Localizer,
 * which fills four static hashtables from StringTables on first use, keyed by the current
 * culture's name. GetString falls back to the key itself when no translation exists, while the
 * description and category lookups fall back to the attribute's own text. The form helpers pick a
 * per-form table out of the forms table by name, then walk the control tree, menus, tooltips, tool
 * strips and similar sub-objects recursively, replacing each text that has an entry in that table.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Util.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : DescriptionAttribute
	{
		/// <summary>
		/// Key into the description table; set to null after the first lookup so the lookup runs at
		/// most once per attribute instance.
		/// </summary>
		private string _key;

		public C1DescriptionAttribute(string key)
		{
			this._key = key;
			// Until a translation is found, the key itself doubles as the description text.
			this.DescriptionValue = key;
		}

		/// <summary>
		/// The given description is kept whenever the table has no entry for the key.
		/// </summary>
		public C1DescriptionAttribute(string key, string description)
		{
			this._key = key;
			this.DescriptionValue = description;
		}

		public override string Description	// attribute property
		{
			get
			{
				// The first read looks up the key and, if found, overwrites DescriptionValue;
				// later reads skip straight to the stored value, whether or not a translation was
				// found.
				if (_key != null)
				{
					string str = C1Localizer.GetStringDescription(this._key);
					if (str != null)
					{
						DescriptionValue = str;
					}
					_key = null;
				}
				return base.Description;
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : CategoryAttribute
	{
		public C1CategoryAttribute(string name) : base(name){}

		/// <summary>
		/// Returns the category table's entry for the name, or the name unchanged when the table
		/// has none.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			string cat = C1Localizer.GetStringCategory(value);

			if (cat == null)
			{
				return value;
			}
			else
			{
				return cat;
			}
		}
	}

	internal class C1Localizer
	{
		/// <summary>
		/// Description table, keyed by property name.
		/// </summary>
		private static Hashtable _htDesc;
		private static Hashtable _htCat;
		/// <summary>
		/// Message table used by GetString, keyed by the untranslated message text.
		/// </summary>
		private static Hashtable _htGetStr;
		/// <summary>
		/// Maps a form or type name to its own Hashtable of original text to translated text.
		/// </summary>
		private static Hashtable _htForms;

		#region Helper functions
		/// <summary>
		/// Initializes the hashtables that hold the localizable
		/// strings, with the localized values for this platform and locale.
		/// </summary>
		private static void InitTables()
		{
			// The culture name, for example "ja-JP", is what StringTables uses to choose which
			// strings to add.
			CultureInfo ci =  CultureInfo.CurrentCulture;

			_htDesc = new Hashtable();
			_htCat = new Hashtable();
			_htGetStr = new Hashtable();
			_htForms = new Hashtable();
			// All four tables are created in one call, so the first getter to run initializes the
			// tables for every other getter as well.
			StringTables.InitTables(_htDesc, _htCat, _htGetStr, _htForms, ci.Name);
		}

		internal static string GetStringDescription(string key)
		{
			if (_htDesc == null)
			{
				InitTables();
			}
			return (string)_htDesc[key];
		}

		internal static string GetStringCategory(string key)
		{
			if (_htCat == null)
			{
				InitTables();
			}
			return (string)_htCat[key];
		}

		internal static string GetString(string key)
		{
			if (_htGetStr == null)
			{
				InitTables();
			}
			string str = (string)_htGetStr[key];
			if (str == null)
			{
				// Untranslated messages come back unchanged; for example, under an "en" culture
				// "About TorveRexDocument..." has no entry and is returned as is.
				return key;
			}
			else
			{
				return str;
			}
		}
		#endregion

		#region Utilities
		/// <summary>
		/// Localize a form.
		/// </summary>
		/// <param name="frm">The form.</param>
		internal static void LocalizeForm(Control frm, IContainer components)
		{
			// init cached tables
			if (_htForms == null)
			{
				InitTables();
			}

			// get hashtable for this form
			if (_htForms != null && _htForms.Contains(frm.Name))
			{
				Hashtable ht = (Hashtable)_htForms[frm.Name];
				LocalizeControl(frm, components, ht);
			}
		}

		// for inherited forms: localize the base class first, then the derived one
		internal static void LocalizeInheritedForm(Control frm, IContainer components, object[]	miscObjects)
		{
			// init cached tables
			if (_htForms == null)
			{
				InitTables();
			}

			// iterate to localize the base class first, then the derived one
			if (_htForms != null)
			{
				// The first pass uses the form instance's Name; later passes use each base type's
				// name, and every table found is applied to the same form instance, along with the
				// extra objects.
				Type frmType = frm.GetType();
				string formName = frm.Name;

				// get all types up to Control
				while (true) 
				{
					// If required, localize it
					if (_htForms.Contains(formName))
					{
						Hashtable ht = (Hashtable)_htForms[formName];
						LocalizeControl(frm, components, ht);
						if (miscObjects != null)
						{
							foreach (object mo in miscObjects)
							{
								LocalizeMiscObject(mo, ht);
							}
						}
					}

					// move up the inheritance tree
					frmType = frmType.BaseType;
					// Stops once the base type is no longer a Control; for a Form the walk passes
					// through ContainerControl, ScrollableControl and Control itself, then ends at
					// Component.
					if (!typeof(Control).IsAssignableFrom(frmType))
					{
						// exit: passed the control type
						break;
					}
					// get the base type's name
					formName = frmType.FullName.Replace(frmType.Namespace + ".", string.Empty);
				}
			}
		}

		internal static void LocalizeInheritedForm(Control frm, IContainer components)
		{
			LocalizeInheritedForm(frm, components, null);
		}

		internal static void LocalizeControl(Control ctl, IContainer components, Hashtable ht)
		{
			// Lookup returns null for empty text or a missing entry, so only text that has a
			// translation is replaced.
			string s = Lookup(ctl.Text, ht);
			if (s != null)
			{
				ctl.Text = s;
			}

			// localize context menu items
			if (ctl.ContextMenu != null)
			{
				LocalizeContextMenuItems(ctl.ContextMenu.MenuItems, ht);
			}

			// localize user control's tooltips
			// Note: this can't be done from the parent container because components is only 'visible'
			// inside the user control
			if (ctl is UserControl && components == null)
			{
				// When a UserControl is reached without a container, its non-public instance
				// fields whose declared type is exactly ToolTip are collected into a new
				// Container, so the tooltip loop below handles them.
				FieldInfo[] fields = ctl.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
				foreach (FieldInfo fi in fields)
				{
					if (fi.FieldType == typeof(ToolTip))
					{
						ToolTip tt = fi.GetValue(ctl) as ToolTip;
						if (components == null)
						{
							// The container is only a local parameter, so it is passed down to
							// this control's children but never back to the caller.
							components = new Container(); // create a container
						}
						components.Add(tt); // add it to the container so it gets treated normally
					}
				}
			}

			// localize all ToolTips
			if (components != null)
			{
				foreach (IComponent comp in components.Components)
				{
					ToolTip tt = comp as ToolTip;
					if (tt != null)
					{
						// The control's current tooltip text is the lookup key.
						s = tt.GetToolTip(ctl);
						s = Lookup(s, ht);
						if (s != null)
						{
							tt.SetToolTip(ctl, s);
						}
					}
				}
			}

			// control-specific fix-ups
			{
				// LinkLabel: need to fix up the LinkArea, too
				if (ctl is LinkLabel)
				{
					s = ctl.Text;

					LinkLabel link	= null;
					if (ctl is LinkLabel)
					{
						link = (LinkLabel)ctl;
					}

					// A translated LinkLabel text can mark its link with angle brackets: in "Click
					// <here> now", st=6 and en=11; removing the brackets gives "Click here now",
					// and LinkArea(6, 4) covers "here".
					int st = s.IndexOf('<');
					int en = s.IndexOf('>');
					if (st > -1 && en > -1 && en > st)
					{
						s = s.Replace("<", "");
						s = s.Replace(">", "");
						link.Text = s;
						link.LinkArea = new LinkArea(st, en - st - 1);
					}
					else
					{
						// Without a bracketed pair, the whole text becomes the link.
						link.LinkArea = new LinkArea(0, s.Length);
					}
				}

				// ToolBar: buttons need to be localized separately
				if (ctl is ToolBar)
				{
					// ToolBar buttons are not in Controls, so they and their drop-down menus are
					// translated here.
					foreach (ToolBarButton tbb in ((ToolBar)ctl).Buttons)
					{
						s = Lookup(tbb.Text, ht);
						if (s != null) tbb.Text = s;

						s = Lookup(tbb.ToolTipText, ht);
						if (s != null) tbb.ToolTipText = s;

						if (tbb.DropDownMenu != null && tbb.DropDownMenu.MenuItems != null)
						{
							LocalizeContextMenuItems(tbb.DropDownMenu.MenuItems, ht);
						}
					}
				}

				if (ctl is ToolStrip)
					LocalizeToolStripItems(((ToolStrip)ctl).Items, ht);

				if (ctl is StatusStrip)
					LocalizeToolStripItems(((StatusStrip)ctl).Items, ht);

				// TabPage: don't forget the tooltip
				if (ctl is TabPage)
				{
					TabPage page = (TabPage)ctl;
					s = Lookup(page.ToolTipText, ht);
					if (s != null) page.ToolTipText = s;
				}

				if (ctl is Form)
				{
					// menus are not really controls, they're standalone classes
					Form form = ctl as Form;
					if (form != null && form.Menu != null)
						LocalizeContextMenuItems(form.Menu.MenuItems, ht);
				}

				if (ctl is DataGrid)
				{
					// DataGrids' TableStyles
					DataGrid dataGrid = ctl as DataGrid;
					if (dataGrid != null)
						LocalizeDataGridTableStyles(dataGrid.TableStyles, ht);
				}
				// iterate over children control
				foreach (Control child in ctl.Controls)
				{
					// Each child gets the same table and container, which carries the translation
					// through the whole control tree.
					LocalizeControl(child, components, ht);
				}
			}
		}

		internal static void LocalizeContextMenuItems(Menu.MenuItemCollection items, Hashtable ht)
		{
			// Recurses into submenus to any depth.
			foreach (MenuItem mi in items)
			{
				string s = Lookup(mi.Text, ht);
				if (s != null) mi.Text = s;

				if (mi.MenuItems != null)
				{
					LocalizeContextMenuItems(mi.MenuItems, ht);
				}
			}
		}

		private static void LocalizeMiscObject(object obj, Hashtable ht)
		{
			// ListView.ColumnHeaderCollection also implements IList, so it has to be matched
			// before the generic IList branch; objects of any other type are ignored.
			if (obj is ContextMenu)
			{
				LocalizeContextMenuItems(((ContextMenu)obj).MenuItems, ht);
			}
			else if (obj is ListView.ColumnHeaderCollection)
			{
				LocalizeListViewColumnHeaders((ListView.ColumnHeaderCollection)obj, ht);
			}
			else if (obj is System.Windows.Forms.FileDialog)
			{
				LocalizeFileDialog((System.Windows.Forms.FileDialog)obj, ht);
			}
			else if (obj is IList)
			{
				LocalizeStringIList((IList)obj, ht);
			}
		}

		private static void LocalizeListViewColumnHeaders(ListView.ColumnHeaderCollection headers, Hashtable ht)
		{
			if (headers != null)
			{
				foreach (ColumnHeader ch in headers)
				{
					string s = Lookup(ch.Text, ht);
					if (s != null) ch.Text = s;
				}
			}
		}

		private static void LocalizeFileDialog(System.Windows.Forms.FileDialog dialog, Hashtable ht)
		{
			if (dialog != null)
			{
				string s = Lookup(dialog.Title, ht);
				if (s != null) dialog.Title = s;

				// The filter is looked up as one whole string, so its translation must be a
				// complete filter string.
				s = Lookup(dialog.Filter, ht);
				if (s != null) dialog.Filter = s;
			}
		}

		private static void LocalizeDataGridTableStyles(GridTableStylesCollection styles, Hashtable ht)
		{
			if (styles != null)
			{
				foreach (DataGridTableStyle dgts in styles)
				{
					LocalizeDataGridColumnStyles(dgts.GridColumnStyles, ht);
				}
			}
		}

		private static void LocalizeDataGridColumnStyles(GridColumnStylesCollection styles, Hashtable ht)
		{
			if (styles != null)
			{
				foreach (DataGridColumnStyle dgcs in styles)
				{
					string s = Lookup(dgcs.HeaderText, ht);
					if (s != null) dgcs.HeaderText = s;
				}
			}
		}

		private static void LocalizeToolStripItems(ToolStripItemCollection tsic, Hashtable ht)
		{
			if (tsic != null)
			{
				foreach (ToolStripItem item in tsic)
				{
					string s = Lookup(item.Text, ht);
					if (s != null) item.Text = s;

					s = Lookup(item.ToolTipText, ht);
					if (s != null) item.ToolTipText = s;

					// Drop-down items such as menu items recurse into their own items; combo box
					// entries are translated as a string list.
					if (item is ToolStripDropDownItem)
						LocalizeToolStripItems(((ToolStripDropDownItem)item).DropDownItems, ht);
					else if (item is ToolStripComboBox)
						LocalizeStringIList(((ToolStripComboBox)item).Items, ht);
				}
			}
		}

		internal static string Lookup(string key, Hashtable ht)
		{
			// Null or empty keys return null without reaching the table, so a null key is never
			// used to index it.
			if (string.IsNullOrEmpty(key))
			{
				return null;
			}
			return (string)ht[key];
		}

		private static void LocalizeStringIList(IList list, Hashtable ht)
		{
			// Read-only lists are skipped, and items that are not strings are left as they are.
			if (list != null && !list.IsReadOnly)
			{
				for (int i = 0; i < list.Count; i++)
				{
					string strItem = list[i] as string;
					if (strItem != null)
					{
						// try to localize it
						strItem = C1Localizer.Lookup(strItem, ht);
						if (strItem != null)
						{
							// set only if we have a proper value
							list[i] = strItem;
						}
					}
				}
			}
		}
		#endregion
	}
}
