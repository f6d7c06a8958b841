/*
 * Caches localized strings for the current UI culture in four static hashtables (descriptions,
 * categories, code strings and per-form tables), filled by StringTables.InitTables and rebuilt
 * whenever the UI culture name differs from the one last loaded. The lookup methods read these
 * tables directly. LocalizeForm and LocalizeInheritedForm walk a control tree and replace text,
 * tooltips, menu and toolstrip items, column headers, file dialog strings and list strings with
 * entries from a form's table. That table is keyed by each item's current text. Every entry point
 * checks the cache first, so no setup call is needed.
 */
namespace C1.Util.Localization.Legacy
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Globalization;
	using System.Windows.Forms;

	internal class C1Localizer
	{
		static Hashtable _descStringTable = null;
		static Hashtable _catStringTable = null;
		static Hashtable _codeStringTable = null;
		/// <summary>
		/// Maps a form or base class name to its own Hashtable, which maps original text to
		/// localized text.
		/// </summary>
		static Hashtable _frmStringTables = null;
		/// <summary>
		/// Culture name the tables were last built for; IsInvalid compares it with
		/// CurrentUICulture.Name.
		/// </summary>
		static string _currentCultureName = "";

		/// <summary>
		/// Replaces all four tables with new ones before loading, so entries from a previous
		/// culture cannot linger.
		/// </summary>
		private static void SetTables()
		{
			CultureInfo ci = CultureInfo.CurrentUICulture;
			_descStringTable = new Hashtable();
			_catStringTable = new Hashtable();
			_codeStringTable = new Hashtable();
			_frmStringTables = new Hashtable();

			// this will make sure that we've sync'd _currentCultureName with the current ui culture
			_currentCultureName = ci.Name;
			
			// load resources
			StringTables.InitTables(_descStringTable, _catStringTable, _codeStringTable, _frmStringTables, ci.Name);
		}
		/// <summary>
		/// True when the UI culture changed since the last load or when any table has not been
		/// built yet, as on first use.
		/// </summary>
		private static bool IsInvalid()
		{
			CultureInfo ci = CultureInfo.CurrentUICulture;
			return _currentCultureName != ci.Name ||
				_descStringTable == null ||
				_catStringTable == null ||
				_codeStringTable == null ||
				_frmStringTables == null;
		}

		#region ** internal Lookup routines

		internal static string GetStringDescription(string key)
		{
			if (IsInvalid())
			{
				SetTables();
			}

			// A missing key yields null from the Hashtable indexer; the calling attribute then
			// keeps its own text.
			return (string)_descStringTable[key];
		}

		internal static string GetStringCategory(string key)
		{
			if (IsInvalid())
			{
				SetTables();
			}

			return (string)_catStringTable[key];
		}

		internal static string GetString(string key)
		{
			if (IsInvalid())
			{
				SetTables();
			}

			string value = (string)_codeStringTable[key];
			// Unlike the attribute lookups, a missing code string falls back to the key itself, so
			// GetString("Cancel") returns "Cancel" when there is no entry.
			if (value == null)
			{
				return key;
			}
			return value;
		}
		// Used in the case where an event changes the strings
		// on a form (such as menuitems) and the text must be 
		// reloaded based on the new values
		internal static string GetString(string newkey, string key)
		{
			if (IsInvalid())
			{
				SetTables();
			}

			string value = (string)_codeStringTable[key];
			if (value == null)
			{
				return key;
			}
			return value;
		}
		#endregion

		#region ** LocalizeForm

		internal static void LocalizeForm(Control frm, IContainer components)
		{
			if (IsInvalid())
			{
				SetTables();
			}

			// Only the form's own name is tried here; a form with no table is left untouched.
			if (_frmStringTables != null && _frmStringTables.Contains(frm.Name))
			{
				Hashtable ht = (Hashtable)_frmStringTables[frm.Name];

				LocalizeControl(frm, components, ht);
			}
		}

		/// <summary>
		/// Applies the table for the form's name and then the table for each Control base class, so
		/// strings defined for a base form are localized too.
		/// </summary>
		internal static void LocalizeInheritedForm(Control frm, IContainer components, object[] miscObjects)
		{
			if (IsInvalid())
			{
				SetTables();
			}

			if (_frmStringTables != null)
			{
				Type type = frm.GetType();
				string name = frm.Name;
				while (true)
				{
					if (_frmStringTables.Contains(name))
					{
						Hashtable ht = (Hashtable)_frmStringTables[name];

						LocalizeControl(frm, components, ht);

						// Each matching table is also applied to the extra objects, which lets
						// menus or dialogs outside the control tree be localized.
						if (miscObjects != null)
						{
							foreach (object o in miscObjects)
							{
								DoMiscObject(o,ht);
							}
						}
					}

					type = type.BaseType;
					// Stops when the base type is no longer a Control; after Form,
					// ContainerControl, ScrollableControl and Control have been checked, the next
					// base, Component, ends the loop.
					if (!typeof(Control).IsAssignableFrom(type)) break;
					// The base name is the full type name with its namespace removed, matching the
					// way the table is looked up by form name.
					name = type.FullName.Replace(type.Namespace + ".",string.Empty);
				}
			}
		}
		internal static void LocalizeInheritedForm(Control frm, IContainer components)
		{
			LocalizeInheritedForm(frm, components, null);
		}
		/// <summary>
		/// Localizes one control and then recurses into its children with the same table and
		/// components container.
		/// </summary>
		internal static void LocalizeControl(Control ctl, IContainer components, Hashtable ht)
		{
			string localizedValue = Lookup(ctl.Text, ht);
			if (localizedValue != null)
			{ ctl.Text = localizedValue; }

			if (ctl.ContextMenuStrip != null)
			{
				DoMiscObject(ctl.ContextMenuStrip.Items, ht);
			}

			// Check to see if it's a UserControl
			// 
			if ((ctl is UserControl) && components == null)
			{
				System.Reflection.FieldInfo[] fi = ctl.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				foreach (System.Reflection.FieldInfo f in fi)
				{
					if (f.FieldType == typeof(ToolTip))
					{
						ToolTip t = f.GetValue(ctl) as ToolTip;
						if (components == null)
						{
							components = new Container();
						}
						components.Add(t);
					}
				}
			}

			if (components != null)
			{
				foreach (object o in components.Components)
				{
					ToolTip tt = o as ToolTip;
					if (tt != null)
					{
						// The control's current tooltip text serves as the lookup key.
						localizedValue = tt.GetToolTip(ctl);
						localizedValue = Lookup(localizedValue, ht);
						if (localizedValue != null)
						{ tt.SetToolTip(ctl, localizedValue); }
					}

				}
			}

			// Check to see what type of control
			if (ctl is LinkLabel)
			{
				// Runs after the text has been replaced, so the link markers are read from the
				// localized string.
				ProcessLinkLabel(ctl, ht);
			}
			if (ctl is ToolStrip)
			{
				DoMiscObject(((ToolStrip)ctl).Items, ht);
			}
			if (ctl is StatusStrip)
			{
				DoMiscObject(((StatusStrip)ctl).Items, ht);
			}
			if (ctl is TabPage)
			{
				TabPage tp = (TabPage)ctl;
				localizedValue = Lookup(tp.ToolTipText, ht);
				if (localizedValue != null)
				{ tp.ToolTipText = localizedValue; }
			}

			Form frm = ctl as Form;
			if (frm != null && frm.MainMenuStrip != null)
			{ 
				DoMiscObject(frm.MainMenuStrip.Items, ht);
			}

			DataGridView dgv = ctl as DataGridView;
			if (dgv != null)
			{
				DoColumnHeaders(dgv.Columns, ht);
			}

			// Loop through all of the child controls and process them recursively
			//
			foreach (object child in ctl.Controls)
			{
				// Children reuse the same components container, including one built above for a
				// UserControl.
				LocalizeControl((Control)child, components, ht);
			}

		}
		/// <summary>
		/// ListView column headers implement IList, so they must match before the IList branch,
		/// which would replace only plain string elements.
		/// </summary>
		static void DoMiscObject(object obj, Hashtable ht)
		{
			if (obj is ContextMenuStrip)
			{
				DoMiscObject(((ContextMenuStrip)obj).Items, ht);

			}
			else if (obj is ListView.ColumnHeaderCollection)
			{
				DoColumnHeaders((ListView.ColumnHeaderCollection)obj, ht);
			}
			else if (obj is FileDialog)
			{ DoFileDialog((FileDialog)obj, ht); }
			else if (obj is IList)
			{
				DoList((IList)obj, ht);
			}
		}
		static void DoColumnHeaders(ListView.ColumnHeaderCollection headers, Hashtable ht)
		{
			if (headers != null)
			{
				foreach (ColumnHeader header in headers)
				{
					string localizedValue = Lookup(header.Text, ht);
					if (localizedValue != null)
					{
						header.Text = localizedValue;
					}
				}
			}
		}
		static void DoFileDialog(FileDialog dlg, Hashtable ht)
		{
			if (dlg != null)
			{
				string localizedValue = Lookup(dlg.Title, ht);
				if (localizedValue != null)
				{
					dlg.Title = localizedValue;
				}
				localizedValue = Lookup(dlg.Filter, ht);
				if (localizedValue != null)
				{
					dlg.Filter = localizedValue;
				}
			}
		}
		static void DoColumnHeaders(DataGridViewColumnCollection headers, Hashtable ht)
		{

			foreach (DataGridViewColumn header in headers)
			{
				string localizedValue = Lookup(header.HeaderText, ht);
				if (localizedValue != null)
				{
					header.HeaderText = localizedValue;
				}
			}
		}

		/// <summary>
		/// Overload resolution picks this method only when the static type is
		/// ToolStripItemCollection, as it is at every call site here.
		/// </summary>
		static void DoMiscObject(ToolStripItemCollection items, Hashtable ht)
		{
			if (items != null)
			{
				foreach (ToolStripItem item in items)
				{
					string localizedValue;
					localizedValue = Lookup(item.Text, ht);
					if (localizedValue != null)
					{
						item.Text = localizedValue;
					}

					localizedValue = Lookup(item.ToolTipText, ht);
					if (localizedValue != null)
					{
						item.ToolTipText = localizedValue;
					}

					if (item is ToolStripDropDownItem)
					{
						DoMiscObject(((ToolStripDropDownItem)item).DropDownItems, ht);
					}
					else if (item is ToolStripComboBox)
					{
						// ComboBox items are an object collection, so they reach DoList through
						// the object overload.
						DoMiscObject(((ToolStripComboBox)item).Items, ht);
					}
					else if (item is ToolStripMenuItem)
					{
						DoMiscObject(((ToolStripMenuItem)item).DropDownItems, ht);
					}
				}
			}
		}

		#endregion

		#region ** LinkLabel

		/// <summary>
		/// Treats the first '&lt;' and '&gt;' as link markers and removes every '&lt;' and '&gt;'.
		/// For "See &lt;help&gt; now", istart is 4 and iend is 9, so the text becomes "See help
		/// now" with LinkArea(4, 4) covering "help". Without a valid pair, the whole text becomes
		/// the link.
		/// </summary>
		static void ProcessLinkLabel(Control c1, Hashtable ht)
		{
			System.Diagnostics.Debug.Assert(c1 is LinkLabel);
			LinkLabel ll = (LinkLabel)c1;

			string val = ll.Text;

			int istart = val.IndexOf('<');
			int iend = val.IndexOf('>');

			if (istart > -1 && iend > -1 && iend > istart)
			{
				val = val.Replace("<", "");
				val = val.Replace(">", "");
				ll.Text = val;
				ll.LinkArea = new LinkArea(istart, iend - istart - 1);
			}
			else
			{
				ll.LinkArea = new LinkArea(0, val.Length);
			}
		}
		#endregion

		#region ** Lookup utilities

		/// <summary>
		/// Null or empty text yields null, so callers leave the value unchanged; otherwise the
		/// result is the table entry, or null when there is none.
		/// </summary>
		internal static string Lookup(string key, Hashtable ht)
		{
			if (key != null && key != "")
			{
				return (string)ht[key];
			}
			return null;

		}



		/// <summary>
		/// Only string elements are replaced, in place by index; read-only lists and non-string
		/// elements are left as they are.
		/// </summary>
		static void DoList(IList list, Hashtable ht)
		{
			if (list != null && !list.IsReadOnly)
			{
				for (int n = 0; n < list.Count; n++)
				{
					object o = list[n];
					string s = o as string;
					if (s != null)
					{
						s = Lookup(s, ht);
						if (s != null)
						{
							list[n] = s;
						}
					}
				}
			}
		}

		#endregion
	}
}
