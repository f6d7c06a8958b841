/*
 * Localizes Windows Forms UI by looking up displayed strings in hashtables keyed by the original
 * text and writing the translated value back where an entry exists. Four static tables are created
 * together on the first call to any public entry point and then passed to LocalizationLoader.a
 * with the current UI culture name. The control entry points pick a per-name table from _resx and
 * hand it to ApplyTranslations. ApplyTranslations walks the control tree, menus, tool strips,
 * tooltips and grid columns, funnelling every string through TranslateText. Text with no table
 * entry is left unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace C1.Util.Localization
{
 	internal class StringLocalizer
    {
        #region ** Initialize

        /// <summary>
        /// These four tables stay null until first use; each lookup method checks only its own
        /// table before calling _InitLocalization, which replaces all four at once.
        /// </summary>
        private static Hashtable _toLocale;
        private static Hashtable _dataGridColumns;
        private static Hashtable _extenders;
        private static Hashtable _resx;

        /// <summary>
        /// Builds fresh empty tables for the current UI culture; it runs again whenever the table a
        /// caller checks is still null.
        /// </summary>
        private static void _InitLocalization()
        {
            CultureInfo ci = System.Globalization.CultureInfo.CurrentUICulture;
            _extenders     = new Hashtable();
            _resx          = new Hashtable();
            _toLocale      = new Hashtable();
            _dataGridColumns = new Hashtable();
            // The culture name, such as "en-US", is passed together with the four new tables.
            LocalizationLoader.a(_toLocale, _extenders, _dataGridColumns, _resx, ci.Name);
        }
        #endregion

        #region ** Static members

        /// <summary>
        /// Returns the table entry for the given text, or null when no entry exists, because the
        /// Hashtable indexer yields null for a missing key.
        /// </summary>
        internal static string GetString(string text)
        {
            if (_toLocale == null)
                _InitLocalization();
            return (string)_toLocale[text];
        }

		/// <summary>
		/// Same lookup as GetString but against _extenders; it returns null when the text has no
		/// entry.
		/// </summary>
		internal static string GetAlternateString(string text)
		{
			if (_extenders == null)
				_InitLocalization();
			return (string)_extenders[text];
		}

        /// <summary>
        /// Unlike the other getters, this one never returns null for a non-null input: a missing
        /// entry returns the input itself, so "Name" with no entry returns "Name".
        /// </summary>
        internal static string GetFallbackString(string s)
        {
            if (_dataGridColumns == null)
                _InitLocalization();

            string local = (string)_dataGridColumns[s];
            return local == null ? s : local;
        }

        /// <summary>
        /// Uses only the table stored under the control's own Name, with no base-type fallback and
        /// no extra items.
        /// </summary>
        internal static void LocalizeControlByName(System.Windows.Forms.Control c, System.ComponentModel.IContainer container)
        {
            if (_resx == null)
                _InitLocalization();
            if (_resx != null)
                if (_resx.Contains(c.Name))
                {
                    Hashtable ht = (Hashtable)_resx[c.Name];
                    ApplyTranslations(c, container, ht);
                }
        }

        /// <summary>
        /// Tries several keys in turn, and every key found applies its table, including to the
        /// optional items. The control's Name is tried first, then the short name of each base type
        /// while that type still derives from Control.
        /// </summary>
        internal static void LocalizeControlHierarchy(System.Windows.Forms.Control c, System.ComponentModel.IContainer container, object[] items)
        {
            if (_resx == null)
                _InitLocalization();

            if (_resx != null)
            {
                Type type = c.GetType();
                string name = c.Name;
                while (true)
                {
                    if (_resx.Contains(name))
                    {
                        Hashtable ht = (Hashtable)_resx[name];
                        ApplyTranslations(c, container, ht);
                        if (items != null)
                        {
                            foreach (object o in items)
                            {
                                LocalizeObject(o, ht);
                            }
                        }
                    }

                    type = type.BaseType;
                    if (!typeof(System.Windows.Forms.Control).IsAssignableFrom(type))
                        break;

                    // For a control whose class A.Panel derives from UserControl, the keys are
                    // c.Name, "UserControl", "ContainerControl", "ScrollableControl" and
                    // "Control". The loop stops at Component, which is not a Control. The
                    // control's own class name is never used as a key.
                    name = type.FullName.Replace(type.Namespace + ".", string.Empty);
                }
            }
        }

        /// <summary>
        /// Same as LocalizeControlHierarchy with no extra items to translate.
        /// </summary>
        internal static void LocalizeControl(System.Windows.Forms.Control c, System.ComponentModel.IContainer container)
        {
            LocalizeControlHierarchy(c, container, (object[])null);
        } 

        /// <summary>
        /// Translates a control and then recurses into its children, passing the same container and
        /// table so child controls can reuse tooltips found on a parent.
        /// </summary>
        internal static void ApplyTranslations(System.Windows.Forms.Control c, System.ComponentModel.IContainer container, System.Collections.Hashtable ht)
        {
            string local = TranslateText(c.Text, ht);
            if (local != null)
                c.Text = local;

            if (c.ContextMenu != null)
                TranslateMenuItems(c.ContextMenu.MenuItems, ht);

            // A UserControl given no container has its ToolTip fields collected by reflection into
            // a new Container. Without that step, the tooltip pass below could not reach tooltips
            // that the control itself holds.
            if (c is System.Windows.Forms.UserControl && container == null)
            {
                FieldInfo[] fis = c.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (FieldInfo fi in fis)
                {
                    if (fi.FieldType == typeof(System.Windows.Forms.ToolTip))
                    {
                        System.Windows.Forms.ToolTip tt = fi.GetValue(c) as System.Windows.Forms.ToolTip;
                        if (container == null)
                            container = new System.ComponentModel.Container();

                        container.Add(tt);
                    }
                }
            }

            // A ToolTip keeps text per control, so each one in the container is asked for this
            // control's text and given the translation.
            if (container != null)
            {
                foreach (IComponent ctrl in container.Components)
                {
                    System.Windows.Forms.ToolTip ctrlTT = ctrl as System.Windows.Forms.ToolTip;
                    if (ctrlTT != null)
                    {
                        local = ctrlTT.GetToolTip(c);
                        local = TranslateText(local, ht);
                        if (local != null)
                            ctrlTT.SetToolTip(c, local);
                    }
                }
            }


            // Angle brackets in a LinkLabel's text mark the link span. "Click <here> now" gives
            // start 6 and end 11, and becomes "Click here now" with LinkArea(6, 4), which covers
            // "here". Without both brackets in that order, the whole text becomes the link.
            if (c is System.Windows.Forms.LinkLabel)
            {
                local = c.Text;
                System.Windows.Forms.LinkLabel llabel = null;
                if (c is System.Windows.Forms.LinkLabel)
                    llabel = (System.Windows.Forms.LinkLabel)c;

                int start = local.IndexOf('<');
                int end = local.IndexOf('>');
                if (start > -1 && end > -1 && end > start)
                {
                    local = local.Replace("<", "");
                    local = local.Replace(">", "");
                    llabel.Text = local;

                    llabel.LinkArea = new LinkArea(start, end - start - 1);
                }
                else
                    llabel.LinkArea = new LinkArea(0, local.Length);
            }

            // Each button's text, its tooltip and its drop-down menu items are translated.
            if (c is ToolBar)
            {
                foreach (ToolBarButton btn in ((ToolBar)c).Buttons)
                {
                    local = TranslateText(btn.Text, ht);
                    if (local != null)
                        btn.Text = local;

                    local = TranslateText(btn.ToolTipText, ht);
                    if (local != null)
                        btn.ToolTipText = local;

                    if (btn.DropDownMenu != null && btn.DropDownMenu.MenuItems != null)
                        TranslateMenuItems(btn.DropDownMenu.MenuItems, ht);
                }
            }

            if (c is System.Windows.Forms.ToolStrip)
                LocalizeToolStripItem(((System.Windows.Forms.ToolStrip)c).Items, ht);

            if (c is System.Windows.Forms.StatusStrip)
                LocalizeToolStripItem(((System.Windows.Forms.StatusStrip)c).Items, ht);

            if (c is System.Windows.Forms.TabPage)
            {
                System.Windows.Forms.TabPage tabPage = (System.Windows.Forms.TabPage)c;
                local = TranslateText(tabPage.ToolTipText, ht);
                if (local != null)
                    tabPage.ToolTipText = local;
            }

            System.Windows.Forms.Form frm = c as System.Windows.Forms.Form;
            if (frm != null && frm.Menu != null)
            {
                TranslateMenuItems(frm.Menu.MenuItems, ht);
            }

            System.Windows.Forms.DataGrid dg = c as System.Windows.Forms.DataGrid;
            if (dg != null)
            {
                LocalizeGridTableStyles(dg.TableStyles, ht);
            }

            // Children are visited after the parent's own properties, with the same container and
            // table.
            foreach (System.Windows.Forms.Control ctl in c.Controls)
                ApplyTranslations(ctl, container, ht);
        }

        /// <summary>
        /// Walks nested menu items depth-first, translating each caption that has an entry.
        /// </summary>
        internal static void TranslateMenuItems(System.Windows.Forms.Menu.MenuItemCollection menus, System.Collections.Hashtable idTable)
        {
			foreach (System.Windows.Forms.MenuItem mi in menus)
            {
                string local = TranslateText(mi.Text, idTable);
                if(local != null)
                    mi.Text = local;

                if(mi.MenuItems != null)
                    TranslateMenuItems(mi.MenuItems, idTable);
            }
        }

        /// <summary>
        /// ColumnHeaderCollection is tested before IList because it also implements IList. The
        /// IList path replaces only string elements, so column headers would be left untranslated.
        /// </summary>
        private static void LocalizeObject(object item, Hashtable ht)
        {
            if (item is System.Windows.Forms.ContextMenu)
            {
                TranslateMenuItems(((System.Windows.Forms.ContextMenu)item).MenuItems, ht);
            }
            else if (item is System.Windows.Forms.ListView.ColumnHeaderCollection)
            {
                LocalizeColumnHeaderCollection((System.Windows.Forms.ListView.ColumnHeaderCollection)item, ht);
            }
            else if (item is System.Windows.Forms.FileDialog)
            {
                LocalizeFileDialog((System.Windows.Forms.FileDialog)item, ht);
            }
            else if (item is System.Collections.IList)
            {
                LocalizeIList((System.Collections.IList)item, ht);
            }
        }

        private static void LocalizeColumnHeaderCollection(System.Windows.Forms.ListView.ColumnHeaderCollection cols, Hashtable ht)
        {
            if (cols != null)
                foreach (ColumnHeader ch in cols)
                {
                    string local = TranslateText(ch.Text, ht);
                    if(local != null)
                        ch.Text = local;
                }
        }

        private static void LocalizeFileDialog(System.Windows.Forms.FileDialog dlg, Hashtable ht)
        {
            if (dlg != null)
            {
                string local = TranslateText(dlg.Title, ht);
                if (local != null)
                    dlg.Title = local;

                local = TranslateText(dlg.Filter, ht);
                if (local != null)
                    dlg.Filter = local;
            }
        }

        /// <summary>
        /// Only column header text is translated; table styles themselves carry no translated text
        /// here.
        /// </summary>
        private static void LocalizeGridTableStyles(System.Windows.Forms.GridTableStylesCollection tableStyles, Hashtable ht)
        {
            if (tableStyles != null)
                foreach (DataGridTableStyle style in tableStyles)
                {
                    LocalizeGridColumnStyles(style.GridColumnStyles, ht);
                }
        }

        private static void LocalizeGridColumnStyles(System.Windows.Forms.GridColumnStylesCollection colStyles, Hashtable ht)
        {
            if (colStyles != null)
                foreach (DataGridColumnStyle colStyle in colStyles)
                {
                    string local = TranslateText(colStyle.HeaderText, ht);
                    if(local != null)
                        colStyle.HeaderText = local;
                }
        }

        /// <summary>
        /// Drop-down items recurse into their child items, and combo boxes have their string list
        /// entries translated in place.
        /// </summary>
        private static void LocalizeToolStripItem(System.Windows.Forms.ToolStripItemCollection toolStripItems, Hashtable ht)
        {
            if (toolStripItems != null)
            {
                foreach (System.Windows.Forms.ToolStripItem toolStripItem in toolStripItems)
                {
                    string local = TranslateText(toolStripItem.Text, ht);
                    if (local != null)
                        toolStripItem.Text = local;

                    local = TranslateText(toolStripItem.ToolTipText, ht);
                    if (local != null)
                        toolStripItem.ToolTipText = local;

                    if (toolStripItem is System.Windows.Forms.ToolStripDropDownItem)
                        LocalizeToolStripItem(((System.Windows.Forms.ToolStripDropDownItem)toolStripItem).DropDownItems, ht);
                    else if (toolStripItem is System.Windows.Forms.ToolStripComboBox)
                    {
                        LocalizeIList(((System.Windows.Forms.ToolStripComboBox)toolStripItem).Items, ht);
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty text returns null without a lookup, so callers treat null as "keep the
        /// current value".
        /// </summary>
        internal static string TranslateText(string s, Hashtable ht)
        {
            if (!String.IsNullOrEmpty(s))
            {
                return (string)ht[s];
            }
            return null;
        }

        /// <summary>
        /// Read-only lists are skipped. Only elements that are strings and have a table entry are
        /// replaced at their index, and other element types are left as they are.
        /// </summary>
        private static void LocalizeIList(IList list, Hashtable ht)
        {
            if (list != null && !list.IsReadOnly)
            {
                for (int i = 0; i < list.Count; ++i)
                {
                    string  s = list[i] as string;
                    if (s != null)
                    {
                        s = TranslateText(s, ht);
                        if (s != null)
                            list[i] = s;
                    }
                }
            }
        }
		#endregion
	}
	
}
