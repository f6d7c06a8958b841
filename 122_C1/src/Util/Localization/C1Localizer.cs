/*
 * Translates property-grid descriptions and categories, plain messages and Windows Forms UI
 * through four hashtables built lazily for the current UI culture's name. The first call to any
 * getter or form method creates all four tables at once and passes them to StringTables.InitTables
 * to fill; later calls only read them. Form localization picks a per-form table from the form
 * table by name, then walks the control tree recursively. It replaces texts, tooltips, menu items,
 * tool strip items and column headers whose current text is a key in that table, and leaves
 * everything not found as it is.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Util.Localization
{
    internal class C1Localizer
    {
        /// <summary>
        /// Description key to translated description, read by GetStringDescription; null until
        /// InitTables runs.
        /// </summary>
        private static Hashtable _descTable;
        private static Hashtable _catTable;
        private static Hashtable _strTable;
        /// <summary>
        /// Maps a form name, or a base type name, to a nested Hashtable from source text to
        /// translated text.
        /// </summary>
        private static Hashtable _formTable;

        static C1Localizer()
        {
        }

        #region Private methods

        /// <summary>
        /// Builds all four tables together, so whichever getter runs first initializes the others
        /// too. The culture name is read only here and the tables are never reset afterwards, so a
        /// later change of CurrentUICulture is not reflected.
        /// </summary>
        private static void InitTables()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            _descTable = new Hashtable();
            _catTable = new Hashtable();
            _strTable = new Hashtable();
            _formTable = new Hashtable();

            StringTables.InitTables(_descTable, _catTable, _strTable, _formTable, culture.Name);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Returns null when the key has no entry, because a Hashtable indexer yields null for
        /// missing keys; C1DescriptionAttribute and C1CategoryAttribute then keep their own text.
        /// </summary>
        internal static string GetStringDescription(string key)
        {
            if (_descTable == null)
            {
                InitTables();
            }
            return (string)_descTable[key];
        }

        internal static string GetStringCategory(string key)
        {
            if (_catTable == null)
            {
                InitTables();
            }
            return (string)_catTable[key];
        }

        /// <summary>
        /// Unlike the description and category getters, this falls back to the key itself when no
        /// translation exists.
        /// </summary>
        internal static string GetString(string key)
        {
            if (_strTable == null)
            {
                InitTables();
            }
            string value = (string)_strTable[key];
            if (value == null)
                return key;
            return value;
        }

        /// <summary>
        /// Only the form's instance Name is checked, not its base types; when no table matches,
        /// nothing changes.
        /// </summary>
        internal static void LocalizeForm(Control frm, IContainer components)
        {
            if (_formTable == null)
            {
                InitTables();
            }

            if (_formTable != null && _formTable.Contains(frm.Name))
            {
                Hashtable ht = (Hashtable)_formTable[frm.Name];
                LocalizeControl(frm, components, ht);
            }
        }

        /// <summary>
        /// Applies the table for the form's own Name first, then one for each base type still
        /// derived from Control, keyed by type name without namespace. A form named "mainForm" of
        /// type App.UI.MainForm deriving from App.UI.BaseForm is tried as "mainForm", "BaseForm",
        /// "Form", then on up to "Control". Because lookups use the current text as key, a later
        /// level sees texts already translated by an earlier one. The extra objects are localized
        /// with every matching table.
        /// </summary>
        internal static void LocalizeInheritedForm(Control frm, IContainer components, object[] miscObjects)
        {
            if (_formTable == null)
            {
                InitTables();
            }
            if (_formTable != null)
            {
                Type curType = frm.GetType();
                string name = frm.Name;
                do
                {
                    if (_formTable.Contains(name))
                    {
                        Hashtable ht = (Hashtable)_formTable[name];
                        LocalizeControl(frm, components, ht);
                        if (miscObjects != null)
                        {
                            foreach (object misc in miscObjects)
                            {
                                LocalizeMiscObject(misc, ht);
                            }
                        }
                    }

                    curType = curType.BaseType;
                    // The walk ends at the first base type outside Control, which is Component,
                    // right after Control itself has been tried.
                    if (!typeof(Control).IsAssignableFrom(curType))
                        break;

                    // Removing the namespace and its dot leaves the simple type name, or
                    // Outer+Inner for a nested type.
                    name = curType.FullName.Replace(curType.Namespace + ".", string.Empty);
                }
                while (true);
            }
        }

        internal static void LocalizeInheritedForm(Control frm, IContainer components)
        {
            LocalizeInheritedForm(frm, components, null);
        }

        /// <summary>
        /// Each property is looked up by its current text, and a null result (empty text or no
        /// entry) leaves it unchanged. The components container supplies the ToolTip providers; it
        /// is passed to every child, so tool tips collected here serve the whole subtree.
        /// </summary>
        internal static void LocalizeControl(Control ctl, IContainer components, Hashtable ht)
        {
            string text = Lookup(ctl.Text, ht);
            if (text != null) ctl.Text = text;
            if (ctl.ContextMenu != null)
            {
                LocalizeContextMenuItems(ctl.ContextMenu.MenuItems, ht);
            }
            if (ctl.ContextMenuStrip != null)
            {
                LocalizeContextMenuStipItems(ctl.ContextMenuStrip.Items, ht);
            }

            // user controls without a container: collect the tool tips from private fields
            if (ctl is UserControl && components == null)
            {
                // Only ToolTip fields declared on the runtime type are found, because GetFields
                // does not return private fields of base classes.
                foreach (FieldInfo fi in ctl.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                {
                    if (fi.FieldType == typeof(ToolTip))
                    {
                        ToolTip tooltipProvider = fi.GetValue(ctl) as ToolTip;
                        if (components == null)
                        {
                            // The container is created once, on the first ToolTip field found; the
                            // reassigned variable is what the loop below and the child recursion
                            // use.
                            components = new Container();
                        }
                        components.Add(tooltipProvider);
                    }
                }
            }
            if (components != null)
            {
                foreach (IComponent comp in components.Components)
                {
                    System.Windows.Forms.ToolTip tooltipProvider = comp as System.Windows.Forms.ToolTip;
                    if (tooltipProvider != null)
                    {
                        text = tooltipProvider.GetToolTip(ctl);
                        text = Lookup(text, ht);
                        if (text != null) tooltipProvider.SetToolTip(ctl, text);
                    }
                }
            }
            // Runs after the Text lookup, so link markers in the translated text take effect. For
            // "Click <here> now", '<' is at 6 and '>' at 11; the text becomes "Click here now" and
            // LinkArea(6, 4) covers "here". Without a valid bracket pair, the whole text becomes
            // the link.
            if (ctl is LinkLabel)
            {
                text = ctl.Text;
                LinkLabel linkLabel = null;
                if (ctl is LinkLabel)
                {
                    linkLabel = (LinkLabel)ctl;
                }
                // Only the first '<' and the first '>' define the area, but every bracket in the
                // text is removed.
                int startBracket = text.IndexOf('<');
                int endBracket = text.IndexOf('>');
                if (startBracket > -1 && endBracket > -1 && (endBracket > startBracket))
                {
                    text = text.Replace("<", "");
                    text = text.Replace(">", "");
                    linkLabel.Text = text;
                    linkLabel.LinkArea = new LinkArea(startBracket, endBracket - startBracket - 1);
                }
                else
                {
                    linkLabel.LinkArea = new LinkArea(0, text.Length);
                }
            }
            if (ctl is ToolBar)
            {
                foreach (ToolBarButton btn in ((ToolBar)ctl).Buttons)
                {
                    text = Lookup(btn.Text, ht);
                    if (text != null) btn.Text = text;

                    text = Lookup(btn.ToolTipText, ht);
                    if (text != null) btn.ToolTipText = text;

                    if (btn.DropDownMenu != null && btn.DropDownMenu.MenuItems != null)
                    {
                        LocalizeContextMenuItems(btn.DropDownMenu.MenuItems, ht);
                    }
                }
            }
            // Covers top-level items' text and tooltip, and, through LocalizeContextMenuStipItems,
            // the text of nested drop-down items.
            if (ctl is ToolStrip)
            {
                foreach (ToolStripItem item in ((ToolStrip)ctl).Items)
                {
                    text = Lookup(item.Text, ht);
                    if (text != null) item.Text = text;

                    text = Lookup(item.ToolTipText, ht);
                    if (text != null) item.ToolTipText = text;

                    ToolStripItemCollection items = (item as ToolStripDropDownItem)?.DropDownItems;
                    if (items != null)
                    {
                        LocalizeContextMenuStipItems(items, ht);
                    }
                }
            }
            // Looks each item up again by its text as it now stands, and also reaches nested
            // tooltips and ToolStripComboBox entries.
            if (ctl is ToolStrip)
            {
                LocalizeToolStripItems(((ToolStrip)ctl).Items, ht);
            }
            if (ctl is StatusStrip)
            {
                LocalizeToolStripItems(((StatusStrip)ctl).Items, ht);
            }
            if (ctl is TabPage)
            {
                TabPage page = ((TabPage)ctl);
                text = Lookup(page.ToolTipText, ht);
                if (text != null) page.ToolTipText = text;
            }
            // A form's classic MainMenu and its MainMenuStrip are localized as part of the form
            // itself.
            Form frm = ctl as Form;
            if (frm != null && frm.Menu != null)
            {
                LocalizeContextMenuItems(frm.Menu.MenuItems, ht);
            }
            if (frm != null && frm.MainMenuStrip != null)
            {
                LocalizeContextMenuStipItems(frm.MainMenuStrip.Items, ht);
            }
            DataGrid dg = ctl as DataGrid;
            if (dg != null)
            {
                LocalizeDataGridTableStyles(dg.TableStyles, ht);
            }
            DataGridView dgv = ctl as DataGridView;
            if (dgv != null)
            {
                LocalizeDataGridView(dgv, ht);
            }
            // Children get the same table and container, so the whole control tree is covered
            // depth-first.
            foreach (Control child in ctl.Controls)
            {
                LocalizeControl(child, components, ht);
            }
        }

        /// <summary>
        /// Recurses depth-first through submenus, translating only each item's Text.
        /// </summary>
        internal static void LocalizeContextMenuItems(Menu.MenuItemCollection items, Hashtable ht)
        {
            foreach (MenuItem item in items)
            {
                string text = Lookup(item.Text, ht);
                if (text != null) item.Text = text;
                if (item.MenuItems != null)
                {
                    LocalizeContextMenuItems(item.MenuItems, ht);
                }
            }
        }

        /// <summary>
        /// Translates Text only, not ToolTipText, recursing into the drop-down items of every
        /// ToolStripDropDownItem.
        /// </summary>
        internal static void LocalizeContextMenuStipItems(ToolStripItemCollection items, Hashtable ht)
        {
            foreach (ToolStripItem item in items)
            {
                string text = Lookup(item.Text, ht);
                if (text != null) item.Text = text;

                ToolStripItemCollection myitems = (item as ToolStripDropDownItem)?.DropDownItems;
                if (myitems != null)
                {
                    LocalizeContextMenuStipItems(myitems, ht);
                }
            }
        }

        /// <summary>
        /// The first check stands alone, while the rest form an else-if chain.
        /// ListView.ColumnHeaderCollection also implements IList, so it must be tested before the
        /// IList branch to reach LocalizeColumnHeaders. Objects of any other type are ignored.
        /// </summary>
        private static void LocalizeMiscObject(object obj, Hashtable ht)
        {
            if (obj is ContextMenu)
            {
                LocalizeContextMenuItems(((ContextMenu)obj).MenuItems, ht);
            }
            if (obj is ContextMenuStrip)
            {
                LocalizeContextMenuStipItems(((ContextMenuStrip)obj).Items, ht);
            }
            else if (obj is ListView.ColumnHeaderCollection)
            {
                LocalizeColumnHeaders((ListView.ColumnHeaderCollection)obj, ht);
            }
            else if (obj is FileDialog)
            {
                LocalizeFileDialog((FileDialog)obj, ht);
            }
            else if (obj is System.Collections.IList)
            {
                LocalizeObjectList((System.Collections.IList)obj, ht);
            }
        }

        private static void LocalizeColumnHeaders(ListView.ColumnHeaderCollection headers, Hashtable ht)
        {
            if (headers != null)
            {
                foreach (ColumnHeader header in headers)
                {
                    string text = Lookup(header.Text, ht);
                    if (text != null) header.Text = text;
                }
            }
        }

        private static void LocalizeFileDialog(FileDialog dialog, Hashtable ht)
        {
            if (dialog != null)
            {
                string text = Lookup(dialog.Title, ht);
                if (text != null) dialog.Title = text;
                // The whole filter string, such as "Text files|*.txt", is a single key, so the
                // table needs the full pattern.
                text = Lookup(dialog.Filter, ht);
                if (text != null) dialog.Filter = text;
            }
        }

        /// <summary>
        /// For a DataGrid only the column header texts inside each table style are translated.
        /// </summary>
        private static void LocalizeDataGridTableStyles(GridTableStylesCollection styles, Hashtable ht)
        {
            if (styles != null)
            {
                foreach (DataGridTableStyle tableStyle in styles)
                {
                    LocalizeDataGridColumStyles(tableStyle.GridColumnStyles, ht);
                }
            }
        }

        private static void LocalizeDataGridColumStyles(GridColumnStylesCollection styles, Hashtable ht)
        {
            if (styles != null)
            {
                foreach (DataGridColumnStyle style in styles)
                {
                    string text = Lookup(style.HeaderText, ht);
                    if (text != null) style.HeaderText = text;
                }
            }
        }

        private static void LocalizeDataGridView(DataGridView dgv, Hashtable ht)
        {
            if (dgv?.Columns != null)
            {
                foreach (DataGridViewColumn column in dgv.Columns)
                {
                    string text = Lookup(column.HeaderText, ht);
                    if (text != null) column.HeaderText = text;
                }
            }
        }

        private static void LocalizeToolStripItems(ToolStripItemCollection items, Hashtable ht)
        {
            if (items != null)
            {
                foreach (ToolStripItem item in items)
                {
                    string text = Lookup(item.Text, ht);
                    if (text != null) item.Text = text;
                    text = Lookup(item.ToolTipText, ht);
                    if (text != null) item.ToolTipText = text;

                    // A drop-down item's nested items are walked recursively; a combo box's item
                    // list is translated in place instead.
                    if (item is ToolStripDropDownItem)
                    {
                        LocalizeToolStripItems(((ToolStripDropDownItem)item).DropDownItems, ht);
                    }
                    else if (item is ToolStripComboBox)
                    {
                        LocalizeObjectList(((ToolStripComboBox)item).Items, ht);
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty keys return null without touching the table, so empty texts are never
        /// replaced; a missing key also yields null.
        /// </summary>
        internal static string Lookup(string key, Hashtable ht)
        {
            return string.IsNullOrEmpty(key) ? null : (string)ht[key];
        }
        /// <summary>
        /// Skips read-only lists and replaces only string elements, by index, so other objects in
        /// the list keep their own display.
        /// </summary>
        private static void LocalizeObjectList(System.Collections.IList list, Hashtable ht)
        {
            if (list != null && !list.IsReadOnly)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    string s = list[i] as string;
                    if (s != null)
                    {
                        s = Lookup(s, ht);
                        if (s != null)
                            list[i] = s;
                    }
                }
            }
        }
        #endregion
    }
}
