/*
 * Translates Windows Forms text through static string tables that are loaded the first time a
 * lookup finds its table null. OnLoadResource builds all four tables together from the culture in
 * Culture and has CultureStringProvider fill them. GetText, GetCategory and Translate look up
 * single words. LocalizeByName and LocalizeHierarchy choose a per-name table from Selectors and
 * pass it to ApplyLocalization. That method rewrites the text, font, menus, tooltips and item
 * collections of a control and then recurses into its children. The tables are never cleared
 * afterwards, so Culture has to be set before the first lookup.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Util.Localization
{
	/// <summary>
	/// Contains some utility functions for localization.
	/// </summary>
	internal class FormLocalizer
	{
		/// <summary>
		/// Null until the first lookup; OnLoadResource then replaces all four tables at once.
		/// </summary>
		private static Hashtable GenericNames;
		private static Hashtable TypeNames;
		private static Hashtable Nouns;
		/// <summary>
		/// Maps a control name or a type name to a nested Hashtable that maps English text to
		/// translated text.
		/// </summary>
		private static Hashtable Selectors;
		/// <summary>
		/// Cached result of IsWindows2000: 0 means not yet checked, 1 means Windows 2000, and -1
		/// means any other system.
		/// </summary>
		private static int fIsWin2000;

		static FormLocalizer()
		{
			Culture  = CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// Gets a translated singular noun for the specified English text.
		/// </summary>
		/// <param name="word">English singular noun.</param>
		/// <returns>Translated singular noun.</returns>
		internal static string GetText(string word)
		{
			if(GenericNames == null)
			{
				OnLoadResource();
			}

			if(GenericNames != null)
			{
				if(GenericNames.Contains(word))
				{
					return (string)GenericNames[word];
				}
			}

			// An unknown word gives null here, while Translate returns the word itself.
			return null;
		}

		/// <summary>
		/// Gets a translated category noun for the English text.
		/// </summary>
		/// <param name="word">English noun.</param>
		/// <returns>Translated noun.</returns>
		internal static string GetCategory(string word)
		{
			if(TypeNames == null)
			{
				OnLoadResource();
			}

			if(TypeNames != null)
			{
				if(TypeNames.Contains(word))
				{
					return (string)TypeNames[word];
				}
			}

			return null;
		}

		/// <summary>
		/// Gets a translated noun for the specified English text.
		/// </summary>
		/// <param name="word">English noun.</param>
		/// <returns>Translated noun.</returns>
		internal static string Translate(string word)
		{
			if(Nouns == null)
			{
				OnLoadResource();
			}

			if(Nouns != null)
			{
				if(Nouns.Contains(word))
				{
					return (string)Nouns[word];
				}
			}
			// Falls back to the English input, so a missing entry still leaves displayable text.
			return word;
		}

		/// <summary>
		/// Applies localized text to the specified control.
		/// </summary>
		/// <param name="control">Control.</param>
		/// <param name="components">IContainer.</param>
		internal static void LocalizeByName(Control control, IContainer components)
		{
			if(Selectors == null)
			{
				OnLoadResource();
			}

			if(Selectors != null)
			{
				// Only the control's own Name is tried here; base type names are not, unlike in
				// LocalizeHierarchy.
				if(Selectors.Contains(control.Name))
				{
					Hashtable hash = (Hashtable)Selectors[control.Name];
					ApplyLocalization(control, components, hash);
				}
			}
		}

		/// <summary>
		/// Applies localized text to the specified control.
		/// </summary>
		/// <param name="control">Control.</param>
		/// <param name="components">IContainer.</param>
		/// <param name="userPropertyNames">List of property names which is to be evaluated.</param>
		internal static void LocalizeHierarchy(Control control, IContainer components, object[] userPropertyNames)
		{
			if(Selectors == null)
			{
				OnLoadResource();
			}

			if(Selectors != null)
			{
				Type type;
				string name;

				type = control.GetType();
				name = control.Name;

				// Applies every table found, first for the control's Name and then for each base
				// type up to Control. Example: for a control named "form1" of type App.MyButton
				// deriving from Test.C1Button, the keys tried are "form1", "C1Button", "Button",
				// "ButtonBase" and "Control". The control's own type name is never tried.
				while(true)
				{
					if(Selectors.Contains(name))
					{
						Hashtable hash = (Hashtable)Selectors[name];
						ApplyLocalization(control, components, hash);
						// Each element is passed to ApplyLanguage, which acts by runtime type and
						// ignores any type it does not handle.
						if(userPropertyNames != null)
						{
							foreach(object prop in userPropertyNames)
							{
								ApplyLanguage(prop, hash);
							}
						}
					}

					type = type.BaseType;

					//if it is not a Control(Button etc.), exit a loop.
					if(!typeof(Control).IsAssignableFrom(type))
						break;

					//"Test.C1Button" -> "C1Button"
					name = type.FullName.Replace(type.Namespace+".", "");
				}
			}
		}

		internal static void LocalizeControl(Control control, IContainer components)
		{
			// Passing null applies only the selector tables, with no extra values to translate.
			LocalizeHierarchy(control, components, null);
		}

		internal static bool IsWindows2000()
		{
			if(fIsWin2000 == 0)
			{
				fIsWin2000 = -1;
				OperatingSystem os = Environment.OSVersion;
				// Windows 2000 reports itself as NT version 5.0.
				if(os.Platform == PlatformID.Win32NT && os.Version.Minor == 0 && os.Version.Major == 5) 
				{
					fIsWin2000 = 1;
				}
			}

			return (fIsWin2000 == 1);
		}

		internal static void ApplyLocalization(Control control, IContainer components, Hashtable fields)
		{
			// A null result means there is no entry, so the current text is kept.
			string text = TranslateString(control.Text, fields);
			if(text != null)
			{
				control.Text = text;
			}

			// Check for a localized font.
			Font defFont;
			// On Windows 2000, a font that differs from the default in face or character set is
			// replaced by the default face and charset. The new font keeps the old style and unit
			// and is half a unit larger, so 8.25 becomes 8.75. After one pass the face and charset
			// match the default, so a later pass leaves the font alone.
			if(IsWindows2000())
			{
				defFont = Control.DefaultFont;
				if(control.Font.Name != defFont.Name || control.Font.GdiCharSet != defFont.GdiCharSet)
				{
					Font fnt = control.Font;
					control.Font = new Font(defFont.Name, fnt.Size + 0.5F, fnt.Style, fnt.Unit, defFont.GdiCharSet);
				}
			}

			if(control.ContextMenu != null)
			{
				TranslateMenuItems(control.ContextMenu.MenuItems, fields);
			}

			// Apply localization to tooltips
			if(control is UserControl && components == null)
			{
				FieldInfo[] fieldInfos = control.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
				foreach(FieldInfo fieldInfo in fieldInfos)
				{
					if(fieldInfo.FieldType == typeof(System.Windows.Forms.ToolTip))
					{
						ToolTip tp = fieldInfo.GetValue(control) as ToolTip;
						if(components == null)
						{
							components = new Container();
						}
						components.Add(tp);
					}
				}
			}

			// Each ToolTip is asked for its text on this particular control, and only that text is
			// translated.
			if(components != null)
			{
				foreach(IComponent component in components.Components)
				{
					ToolTip tp = component as ToolTip;
					if(tp != null)
					{
						text = tp.GetToolTip(control);
						text = TranslateString(text, fields);
						if(text != null)
						{
							tp.SetToolTip(control, text);
						}
					}
				}
			}

			// Apply localization special cases.
			if(control is LinkLabel)
			{
				text = control.Text;
				LinkLabel link = null;
				if(control is LinkLabel) link = (LinkLabel)control;

				int start = text.IndexOf('<');
				int end = text.IndexOf('>');

				if(start > -1 && end > -1 && end > start)
				{
					text  = text.Replace("<", "");
					text  = text.Replace(">", "");

					link.Text = text;
					link.LinkArea = new LinkArea( start, end - start - 1 );
				}
				else
				{
					link.LinkArea = new LinkArea(0, text.Length);
				}
			}

			// Translates each button's text and tooltip, plus the items of its drop-down menu.
			if(control is ToolBar)
			{
				foreach(ToolBarButton btn in ((ToolBar)control).Buttons)
				{
					text = TranslateString(btn.Text, fields);
					if(text != null)
					{
						btn.Text = text;
					}

					text = TranslateString(btn.ToolTipText, fields);
					if(text != null)
					{
						btn.ToolTipText = text;
					}

					if(btn.DropDownMenu != null && btn.DropDownMenu.MenuItems != null)
					{
						TranslateMenuItems(btn.DropDownMenu.MenuItems, fields);
					}
				}
			}

			if(control is ToolStrip)
			{
				ApplyLanguages(((ToolStrip)control).Items, fields);
			}

			if(control is StatusStrip)
			{
				ApplyLanguages(((StatusStrip)control).Items, fields);
			}

			if(control is TabPage)
			{
				TabPage tab = (TabPage)control;
				text = TranslateString(tab.ToolTipText, fields);
				if(text != null)
				{
					tab.ToolTipText = text;
				}
			}

			Form frm = control as Form;
			if(frm != null && frm.Menu != null)
			{
				TranslateMenuItems(frm.Menu.MenuItems, fields);
			}

			// Only column header text is translated, for every table style.
			DataGrid dataGrid = control as DataGrid;
			if(dataGrid != null)
			{
				// For top level columns
				ApplyLanguages(dataGrid.TableStyles, fields);
			}

			// Every child uses the same table and the same tooltip container.
			foreach(Control ctrl in control.Controls)
			{
				ApplyLocalization(ctrl, components, fields);
			}
		}

		/// <summary>
		/// Apply localized text to the specified componest.
		/// </summary>
		/// <param name="items">Context Menu Items.</param>
		/// <param name="fields">Localization table of the context menu.</param>
		internal static void TranslateMenuItems(Menu.MenuItemCollection items, Hashtable fields)
		{
			// Recurses so that submenus at any depth are translated.
			foreach(MenuItem item in items)
			{
				string val = TranslateString(item.Text, fields);
				if(val != null)
				{
					item.Text = val;
				}

				if(item.MenuItems != null)
				{
					TranslateMenuItems(item.MenuItems, fields);
				}
			}
		}

		/// <summary>
		/// Gets localized text from the localization table.
		/// </summary>
		/// <param name="text">Original text (English).</param>
		/// <param name="fields">Localization table.</param>
		/// <returns>Localized text.  Null will be returned when the localized text is not found.</returns>
		internal static string TranslateString(string text, Hashtable fields)
		{
			// Empty text is treated like a missing key; the Hashtable indexer also returns null
			// for a key it lacks.
			if(text == null || text.Length == 0)
			{
				return null;
			}
			else
			{
				return (string)fields[text];
			}
		}

		/// <summary>
		/// The column header check must come before IList, because that collection is also an IList
		/// and the IList path only replaces string elements.
		/// </summary>
		private static void ApplyLanguage(object propVal, Hashtable fields)
		{
			if(propVal is ContextMenu)
			{
				TranslateMenuItems(((ContextMenu)propVal).MenuItems, fields);
			}
			else if(propVal is ListView.ColumnHeaderCollection)
			{
				ApplyLanguages((ListView.ColumnHeaderCollection)propVal, fields);
			}
			else if(propVal is FileDialog)
			{
				ApplyLanguages((FileDialog)propVal, fields);
			}
			else if(propVal is IList)
			{
				ApplyLanguages((IList)propVal, fields);
			}
		}

		/// <summary>
		/// Replaces string elements in place and leaves any non-string element unchanged; read-only
		/// lists are skipped.
		/// </summary>
		private static void ApplyLanguages(IList list, Hashtable fields)
		{
			if(list != null && !list.IsReadOnly)
			{
				for(int i = 0; i < list.Count; i++)
				{
					string str = list[i] as string;

					if(str != null)
					{
						string res = TranslateString(str, fields);
						if(res != null)
						{
							list[i] = res;
						}
					}
				}
			}
		}

		private static void ApplyLanguages(ListView.ColumnHeaderCollection cols, Hashtable fields)
		{
			if(cols != null)
			{
				foreach(ColumnHeader col in cols)
				{
					String val = TranslateString(col.Text, fields);
					if(val != null)
					{
						col.Text = val;
					}
				}
			}
		}

		private static void ApplyLanguages(FileDialog dlg, Hashtable fields)
		{
			if(dlg != null)
			{
				String val = TranslateString(dlg.Title, fields);
				if(val != null)
				{
					dlg.Title = val;
				}

				// The filter is looked up as one whole string, so the table key must be the
				// complete filter text.
				val = TranslateString(dlg.Filter, fields);
				if(val != null)
				{
					dlg.Filter = val;
				}

			}
		}

		private static void ApplyLanguages(GridTableStylesCollection tableStyles, Hashtable fields)
		{
			if(tableStyles != null)
			{
				foreach(DataGridTableStyle tableStyle in tableStyles)
				{
					ApplyLanguages(tableStyle.GridColumnStyles, fields);
				}
			}
		}

		private static void ApplyLanguages(GridColumnStylesCollection columnStyles, Hashtable fields)
		{
			if(columnStyles != null)
			{
				foreach(DataGridColumnStyle columnStyle in columnStyles)
				{
					string val = TranslateString(columnStyle.HeaderText, fields);
					if(val != null)
					{
						columnStyle.HeaderText = val;
					}
				}
			}
		}

		/// <summary>
		/// Apply localized text to the specified Toolstrip and its sub Toolstripitems.
		/// </summary>
		/// <param name="items"></param>
		/// <param name="fields"></param>
		private static void ApplyLanguages(ToolStripItemCollection items, Hashtable fields)
		{
			if(items != null)
			{
				foreach(ToolStripItem item in items)
				{
					string val = TranslateString(item.Text, fields);
					if(val != null)
					{
						item.Text = val;
					}

					val = TranslateString(item.ToolTipText, fields);
					if(val != null)
					{
						item.ToolTipText = val;
					}
					if(item is ToolStripDropDownItem)
					{
						FormLocalizer.ApplyLanguages(((ToolStripDropDownItem)item).DropDownItems, fields);
					}
					else if(item is ToolStripComboBox)
					{
						FormLocalizer.ApplyLanguages((IList)((ToolStripComboBox)item).Items, fields);
					}
				}
			}
		}

		/// <summary>
		/// Creates fresh tables before filling them, so Add never meets keys from an earlier load.
		/// For cultures that add no entries, the tables stay empty and every lookup falls back.
		/// </summary>
		private static void OnLoadResource()
		{
			GenericNames = new Hashtable();
			TypeNames = new Hashtable();
			Nouns = new Hashtable();
			Selectors = new Hashtable();

			string cultureName = Culture.Name;
			CultureStringProvider.PopulateTablesForCulture(GenericNames, TypeNames, Nouns, Selectors, cultureName);
		}

		/// <summary>
		/// Set to the current culture when the type is initialized, and read only when the tables
		/// are first loaded.
		/// </summary>
		internal static CultureInfo Culture;
	}
}
