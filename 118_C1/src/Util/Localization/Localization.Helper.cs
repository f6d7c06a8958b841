/*
 * Looks up translated strings and rewrites the visible texts of WinForms controls using tables
 * keyed by the original text. Four static Hashtables are filled together for the current culture
 * by LocalizationTables on first use. Three serve plain string lookups. The fourth maps a control
 * or type name to its own table of original text to translation. The tree methods pick that table,
 * and LocalizeControlProperties walks the control and its children, passing menus, tool strips,
 * grids, tool tips and extra objects to the Localize overloads. All of these go through
 * TranslateText, so a text with no entry is left as it is.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace C1.Util.Localization
{
	/// <summary>
	/// Translates the texts of controls, menus and dialogs into the current culture.
	/// </summary>
	internal class ControlLocalizer
	{
		#region Fields

		/// <summary>
		/// All four tables stay null until the first lookup and are then filled together by
		/// InitializeLocator.
		/// </summary>
		static Hashtable statics;
		static Hashtable cldrs;
        static Hashtable cldr_inverses;
        /// <summary>
        /// Key is a control name or a Control type name without its namespace; value is a Hashtable
        /// from original text to translated text.
        /// </summary>
        static Hashtable controls;
        #endregion

        #region Static Implementation
        /// <summary>
        /// Replaces all four tables at once, so a null check on any single table is enough. The
        /// culture name is read only here, so changing CurrentCulture later does not reload the
        /// tables.
        /// </summary>
        private static void InitializeLocator()
		{
			CultureInfo cur = System.Globalization.CultureInfo.CurrentCulture;
			statics = new Hashtable();
			cldrs = new Hashtable();
			cldr_inverses = new Hashtable();
			controls = new Hashtable();
            
            LocalizationTables.Static(statics, cldrs, cldr_inverses, controls, cur.Name);
		}

		internal static string GetLabel(string value)
		{
			if ( statics == null )
				InitializeLocator();
			
			// Yields null when the key has no entry.
			return( (string)statics[value] );
		}

		internal static string GetTitle(string value)
		{
			if ( cldrs == null )
				InitializeLocator();
			
			return( (string)cldrs[value] );
		}

		internal static string GetMessage( string value)
		{
			if ( cldr_inverses == null )
				InitializeLocator();

			// Unlike GetLabel and GetTitle, a missing entry falls back to the key itself.
			string s = (string)cldr_inverses[value];
			if ( s == null )
				return value;

			return s ;
		}

		internal static void LocalizeControl(Control control, IContainer components)
		{
			if (controls == null)
				InitializeLocator();
			// Only a control whose Name has a table is localized, and its children are translated
			// with that same table.
			if (controls != null && controls.Contains(control.Name))
			{
				Hashtable dict = (Hashtable)controls[control.Name];
				LocalizeControlProperties( control, components, dict);
			}
		}

		internal static void LocalizeControlTreeWithParts(Control control, IContainer components, object[] additionalStrings)
		{
			if (controls == null)
				InitializeLocator();
			if (controls != null)
			{
				Type tt = control.GetType();
				string controlName = control.Name;
				// Tries control.Name first, then the short name of each base type. Example: a
				// control named "panel1" whose type derives from UserControl tries "panel1",
				// "UserControl", "ContainerControl", "ScrollableControl" and "Control". It stops
				// when the base type is Component.
				while(true)
				{
					if (controls.Contains(controlName)) 
					{
						Hashtable dict = (Hashtable)controls[controlName];
						LocalizeControlProperties( control, components, dict);
						if (additionalStrings != null)
						{
							// Every matching table in the chain is applied to the extra objects in
							// turn.
							foreach(object o in additionalStrings)
								LocalizeObject(o, dict);
						}
					}
					tt = tt.BaseType;
					if (!typeof(Control).IsAssignableFrom(tt)) break;
					// Only the namespace prefix is removed, so a nested type keeps its outer type
					// in the name.
					controlName = tt.FullName.Replace(tt.Namespace + ".", string.Empty);
				}
			}
		}

		internal static void LocalizeControlTree(Control control, IContainer components)
		{
			LocalizeControlTreeWithParts(control, components, null);
		}

		internal static void LocalizeControlProperties( Control control, IContainer components, 
			Hashtable table )
		{
			// Text is translated first; the LinkLabel step below reads the translated text.
			string s = TranslateText( control.Text, table );
			if ( s != null )
				control.Text = s;

			if (control.ContextMenu != null)
				LocalizeMenuItems(control.ContextMenu.MenuItems, table);

			// A UserControl given no container has its private ToolTip fields gathered into a new
			// Container. That container is then passed to the child recursion, so the children's
			// tool tips are translated as well.
			if ((control is UserControl) && (components == null))
			{
				FieldInfo [] fi = control.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
				foreach ( FieldInfo f in fi )
					if (f.FieldType == typeof(ToolTip))
					{
						object o = f.GetValue(control);
						ToolTip tt = o as ToolTip;
						if (components == null)
							components = new Container();
						components.Add(tt);
					}
			}

			if ( components != null )
			{
				ICollection tools = components.Components;
				foreach (IComponent comp in tools) // tools can contain components also
				{
					ToolTip tt = comp as ToolTip;
					if (tt != null)
					{
						// A control without a tool tip gives an empty string, which TranslateText
						// turns into null, so nothing is set.
						s = tt.GetToolTip(control);
						s = TranslateText( s, table );
						if ( s != null )
							tt.SetToolTip(control, s);	
					}
				}
			}

			if ( control is LinkLabel )
			{
				s = control.Text;
				LinkLabel ll = null;
				if ( control is LinkLabel )
					ll = (LinkLabel)control;

				// Angle brackets mark the link. Example: "Click <here> now" gives start 6 and end
				// 11; the text becomes "Click here now" with LinkArea(6, 4), which covers "here".
				// Without both markers in that order, the whole text is the link.
				int start = s.IndexOf('<');
				int end = s.IndexOf('>');
				if ( start > -1 && end > -1 
					&& end > start )
				{
					s = s.Replace("<", "");
					s = s.Replace(">", "");
					ll.Text = s;	
					ll.LinkArea = 
						new LinkArea(start, end - start - 1);
				}
				else
					ll.LinkArea = 
						new LinkArea(0, s.Length);
			}

			if (control is ToolBar)
			{
				foreach (ToolBarButton tb in ((ToolBar)control).Buttons)
				{
					s = TranslateText(tb.Text, table);
					if (s != null)
						tb.Text = s;
					
					s = TranslateText(tb.ToolTipText, table);
					if (s != null)
						tb.ToolTipText = s;

					if (tb.DropDownMenu != null && tb.DropDownMenu.MenuItems != null)
						LocalizeMenuItems(tb.DropDownMenu.MenuItems, table);
				}
			}
			
			// localize ToolStrip
			if (control is ToolStrip)
				Localize(((ToolStrip)control).Items, table);
			// localize StatusStrip
			if (control is StatusStrip)
				Localize(((StatusStrip)control).Items, table);

			if (control is TabPage)
			{
				TabPage tabPage = (TabPage)control;
				s = TranslateText( tabPage.ToolTipText, table );
				if (s != null)
					tabPage.ToolTipText = s;
			}

			{
				Form frm = control as Form;

				if (frm != null && frm.Menu != null)
					LocalizeMenuItems(frm.Menu.MenuItems, table);
			}
			{
				DataGrid dg = control as DataGrid;
				if (dg != null)
					Localize(dg.TableStyles, table);
			}

			// Children use the same table and the same components, including any container built
			// above.
			foreach( Control localControl in control.Controls )
				LocalizeControlProperties( localControl, components, table );
		}

		internal static void LocalizeMenuItems( Menu.MenuItemCollection menu, Hashtable table )
		{
			foreach ( MenuItem item in menu )
			{
				string s = TranslateText( item.Text, table );
				if ( s != null )
					item.Text = s;
				if (item.MenuItems != null)
					LocalizeMenuItems(item.MenuItems, table);
			}
		}

		private static void LocalizeObject(object o, Hashtable table)
		{
			// ColumnHeaderCollection is also an IList whose items are not strings, so it must be
			// tested before the IList case.
			if (o is ContextMenu)
				LocalizeMenuItems(((ContextMenu)o).MenuItems, table);
			else if (o is ListView.ColumnHeaderCollection)
				Localize((ListView.ColumnHeaderCollection)o, table);
			else if (o is FileDialog)
				Localize((FileDialog)o, table);
			else if (o is IList)
				Localize((IList)o, table);
		}

		private static void Localize(ListView.ColumnHeaderCollection columns, Hashtable table)
		{
			if (columns != null)
				foreach (ColumnHeader ch in columns)
				{
					string str = TranslateText(ch.Text, table);
					if (str != null)
						ch.Text = str;
				}
		}

		private static void Localize(FileDialog fileDialog, Hashtable table)
		{
			if (fileDialog != null)
			{
				string str = TranslateText(fileDialog.Title, table);
				if (str != null)
					fileDialog.Title = str;
				// The filter is looked up as one whole string, so the table needs the complete
				// filter text as its key.
				str = TranslateText(fileDialog.Filter, table);
				if (str != null)
					fileDialog.Filter = str;
			}
		}

		private static void Localize(GridTableStylesCollection tableStyles, Hashtable table)
		{
			if (tableStyles != null)
				foreach (DataGridTableStyle ts in tableStyles)
					Localize(ts.GridColumnStyles, table);
		}
		private static void Localize(GridColumnStylesCollection columnStyles, Hashtable table)
		{
			if (columnStyles != null)
				foreach (DataGridColumnStyle cs in columnStyles)
				{
					string str = TranslateText(cs.HeaderText, table);
					if (str != null)
						cs.HeaderText = str;
				}
		}

		private static void Localize(ToolStripItemCollection items, Hashtable table)
		{
			if (items == null) return;
			foreach (ToolStripItem tsItem in items)
			{
				string str = TranslateText(tsItem.Text, table);
				if (str != null)
					tsItem.Text = str;
				str = TranslateText(tsItem.ToolTipText, table);
				if (str != null)
					tsItem.ToolTipText = str;

				// Drop-down items recurse into this method; a combo box's item list goes to the
				// IList overload instead.
				ToolStripDropDownItem tsDropDownItem = tsItem as ToolStripDropDownItem;
				if (tsDropDownItem != null)
					Localize(tsDropDownItem.DropDownItems, table);
				else
				{
					// localize ToolStripComboBoxes
					ToolStripComboBox tsComboBox = tsItem as ToolStripComboBox;
					if (tsComboBox != null)
						Localize((IList)tsComboBox.Items, table);
				}
			}
		}
		
		internal static string TranslateText(string text, Hashtable table)
		{
			// Null or empty text and a missing key both yield null, which callers treat as "keep
			// the current text".
			if (!String.IsNullOrEmpty(text))
				return (string)table[text] ;
			return null;
		}

		private static void Localize(IList list, Hashtable table)
		{
			// Read-only lists are skipped, and only items that are strings are replaced; other
			// item types are left untouched.
			if (list == null || list.IsReadOnly)
				return;
			for (int i = 0; i < list.Count; i++)
			{
				string s = list[i] as string;
				if (s != null)
				{
					s = TranslateText(s, table);
					if (s != null)
						list[i] = s;
				}
			}
		}
		#endregion
	}
}
