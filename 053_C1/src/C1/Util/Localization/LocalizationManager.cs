/*
 * Translates Windows Forms user interface text using string tables built from the current UI
 * culture on first use. CreateTables fills four static tables at once: descriptions and categories
 * for the localized attributes, a general string table for GetString, and per-control tables keyed
 * by control or type name. The localize methods pick a control table, then ApplyControlStrings
 * walks the control tree, its menus, tool strips, tooltips and grid headers. It replaces each text
 * that has an entry in that table and leaves the rest unchanged.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;

namespace C1.Util.Localization
{
    internal class LocalizationManager
    {
        /// <summary>
        /// Maps a description id to its translated text; read by GetDescription.
        /// </summary>
        static Hashtable _description;
        /// <summary>
        /// Maps a category name to its translated category; read by GetCategory.
        /// </summary>
        static Hashtable _category;
        /// <summary>
        /// Maps a plain string to its translation for GetString.
        /// </summary>
        static Hashtable _localizerSG;

        // controlName - localizer (key - localizer)
        static Hashtable _localizer;

        /// <summary>
        /// Builds all four tables in one call, so whichever getter finds its table null rebuilds
        /// every table. The culture is read only here, so the tables keep the UI culture of the
        /// first lookup from then on.
        /// </summary>
        private static void CreateTables()
        {
            CultureInfo ci = CultureInfo.CurrentUICulture;
            _description = new Hashtable();
            _category = new Hashtable();
            _localizerSG = new Hashtable();
            _localizer = new Hashtable();

            ChartStringLocalizer.AddLocalizedStrings(_description, _category, _localizerSG, _localizer, ci.Name);
        }

        internal static string GetDescription(string key)
        {
            if (_description == null)
                CreateTables();
            // Returns null when the id has no entry; LocalizedDescriptionAttribute then keeps its
            // default text.
            return (string)_description[key];
        }

        internal static string GetCategory(string key)
        {
            if (_category == null)
                CreateTables();
            return (string)_category[key];
        }

        internal static string GetString(string value)
        {
            if (_localizerSG == null)
                CreateTables();
            string localized = (string)_localizerSG[value];
            // Unlike the description and category getters, this returns an untranslated string as
            // given rather than null.
            return localized ?? value;
        }

        /// <summary>
        /// Looks up only the control's own Name, not its type names, and does nothing when that
        /// name has no table.
        /// </summary>
        internal static void LocalizeNamedControl(Control root, System.ComponentModel.IContainer components)
        {
            if (_localizer == null)
                CreateTables();

            if (_localizer != null && _localizer.Contains(root.Name))
            {
                System.Collections.Hashtable hash = (System.Collections.Hashtable)_localizer[root.Name];
                ApplyControlStrings(root, components, hash);
            }
        }

        /// <summary>
        /// Walks from the control's Name through the names of its base types and applies every
        /// table it finds, so strings shared by a base control can be defined once. Each table sees
        /// the text left by the previous one, so a later table only changes text that is currently
        /// one of its keys. resStrings are translated with each matching table.
        /// </summary>
        internal static void LocalizeControlHierarchy(Control root, System.ComponentModel.IContainer components, object[] resStrings)
        {
            if (_localizer == null)
                CreateTables();

            if (_localizer != null)
            {
                Type type = root.GetType();
                string controlName = root.Name;

                // check the control name, then the names of its base types
                while (true)
                {
                    if (_localizer.Contains(controlName))
                    {
                        System.Collections.Hashtable hash = (System.Collections.Hashtable)_localizer[controlName];
                        ApplyControlStrings(root, components, hash);
                        if (resStrings != null)
                        {
                            foreach (object rs in resStrings)
                            {
                                GetResString(rs, hash);
                            }
                        }
                    }

                    // Stops at the first base type that is not a Control: for a class deriving
                    // from UserControl, the names checked are its Name, then UserControl,
                    // ContainerControl, ScrollableControl and Control, before Component ends the
                    // loop.
                    type = type.BaseType;
                    if (!typeof(Control).IsAssignableFrom(type))
                    {
                        break;
                    }
                    // Cuts the namespace prefix, so System.Windows.Forms.UserControl gives
                    // "UserControl"; a nested type keeps its outer class, as in "Outer+Inner".
                    controlName = type.FullName.Replace(type.Namespace + ".", String.Empty);
                }
            }
        }

        internal static void LocalizeControl(Control root, System.ComponentModel.IContainer components)
        {
            LocalizeControlHierarchy(root, components, null);
        }

        /// <summary>
        /// Applies one table to a control and recursively to every child, passing the same table
        /// and container down. A property is overwritten only when TranslateString finds an entry.
        /// </summary>
        internal static void ApplyControlStrings(Control control, System.ComponentModel.IContainer components, Hashtable hash)
        {
            // text
            string localizedText = TranslateString(control.Text, hash);
            if (localizedText != null)
            {
                control.Text = localizedText;
            }

            // context menu
            if (control.ContextMenu != null)
            {
                LocalizeMenuItems(control.ContextMenu.MenuItems, hash);
            }

            // tootip localization
            if (control is UserControl && components == null)
            {
                // A UserControl passed without a container has its ToolTip fields gathered into a
                // new Container, which the tooltip pass below and the child controls then use.
                // Private fields declared on base classes are not returned by this GetFields call.
                System.Reflection.FieldInfo[] fields = control.GetType().GetFields(
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                foreach (System.Reflection.FieldInfo fi in fields)
                {
                    if (fi.FieldType == typeof(ToolTip))
                    {
                        ToolTip tooltip = fi.GetValue(control) as ToolTip;
                        if (components == null)
                            components = new Container();
                        components.Add(tooltip);
                    }
                }
            }
            if (components != null)
            {
                // find tooltips and localize tooltip texts
                foreach (object component in components.Components)
                {
                    ToolTip tooltip = component as ToolTip;
                    if (tooltip != null)
                    {
                        // Each ToolTip is asked for this control's own text, so a shared tooltip
                        // is translated one control at a time as the recursion reaches each
                        // control.
                        localizedText = tooltip.GetToolTip(control);
                        localizedText = TranslateString(localizedText, hash);
                        if (localizedText != null)
                        {
                            tooltip.SetToolTip(control, localizedText);
                        }
                    }
                }
            }

            // Runs after the Text translation, so the translated text sets the link range. The
            // first '<' and first '>' mark the link, then all brackets are removed: "Click <here>
            // now" becomes "Click here now" with LinkArea(6, 4), covering "here". Without such a
            // pair the whole text becomes the link.
            if (control is LinkLabel)
            {
                localizedText = control.Text;
                LinkLabel link = null;
                if (control is LinkLabel)
                {
                    link = (LinkLabel)control;
                }

                int openBracket = localizedText.IndexOf('<');
                int closeBracket = localizedText.IndexOf('>');
                if (openBracket > -1 && closeBracket > -1 && closeBracket > openBracket)
                {
                    localizedText = localizedText.Replace("<", "");
                    localizedText = localizedText.Replace(">", "");
                    link.Text = localizedText;
                    link.LinkArea =
                        new LinkArea(openBracket, closeBracket - openBracket - 1);
                }
                else
                {
                    link.LinkArea = new LinkArea(0, localizedText.Length);
                }
            }

            // toolbar menu
            if (control is ToolBar)
            {
                foreach (ToolBarButton button in ((ToolBar)control).Buttons)
                {
                    // text
                    localizedText = TranslateString(button.Text, hash);
                    if (localizedText != null)
                    {
                        button.Text = localizedText;
                    }

                    // tooltip
                    localizedText = TranslateString(button.ToolTipText, hash);
                    if (localizedText != null)
                    {
                        button.ToolTipText = localizedText;
                    }

                    // dropdown menu
                    if (button.DropDownMenu != null && button.DropDownMenu.MenuItems != null)
                    {
                        LocalizeMenuItems(button.DropDownMenu.MenuItems, hash);
                    }
                }
            }

            // toolstrip
            if (control is ToolStrip)
            {
                // ToolStrip items, including nested drop-down items, go through UpdateItems.
                UpdateItems(((ToolStrip)control).Items, hash);
            }

            if (control is StatusStrip)
            {
                UpdateItems(((StatusStrip)control).Items, hash);
            }

            // tab page
            if (control is TabPage)
            {
                TabPage tab = (TabPage)control;

                // tooltip
                localizedText = TranslateString(tab.ToolTipText, hash);
                if (localizedText != null)
                {
                    tab.ToolTipText = localizedText;
                }
            }

            // form
            Form form = control as Form;
            if (form != null)
            {
                if (form.Menu != null)
                {
                    // Menu items are not child controls, so the form's main menu is translated
                    // here; the recursion below would not reach it.
                    LocalizeMenuItems(form.Menu.MenuItems, hash);
                }
            }

            // table
            DataGrid dataGrid = control as DataGrid;
            if (dataGrid != null)
            {
                // DataGrid column headers live in table styles rather than child controls, so they
                // are translated separately.
                UpdateTableStyles(dataGrid.TableStyles, hash);
            }

            // recursively update children
            foreach (Control child in control.Controls)
            {
                ApplyControlStrings(child, components, hash);
            }
        }

        /// <summary>
        /// Translates each item and then its submenu, depth first, covering a menu tree of any
        /// depth.
        /// </summary>
        internal static void LocalizeMenuItems(Menu.MenuItemCollection collection, Hashtable hash)
        {
            foreach (MenuItem item in collection)
            {
                // text
                string localizedText = TranslateString(item.Text, hash);
                if (localizedText != null)
                {
                    item.Text = localizedText;
                }

                // sub items
                if (item.MenuItems != null)
                {
                    LocalizeMenuItems(item.MenuItems, hash);
                }
            }
        }

        /// <summary>
        /// Ignores objects of other types. The column header check must stay ahead of the IList
        /// check, because ListView.ColumnHeaderCollection also implements IList. Its ColumnHeader
        /// entries are not strings, so UpdateList would skip them all.
        /// </summary>
        private static void GetResString(object o, Hashtable hash)
        {
            if (o is ContextMenu)
            {
                LocalizeMenuItems(((ContextMenu)o).MenuItems, hash);
            }
            else if (o is ListView.ColumnHeaderCollection)
            {
                UpdateColumnHeaders((ListView.ColumnHeaderCollection)o, hash);
            }
            else if (o is FileDialog)
            {
                UpdateFileDialog((FileDialog)o, hash);
            }
            else if (o is System.Collections.IList)
            {
                UpdateList((System.Collections.IList)o, hash);
            }
        }

        private static void UpdateColumnHeaders(ListView.ColumnHeaderCollection collection, Hashtable hash)
        {
            if (collection != null)
            {
                foreach (ColumnHeader item in collection)
                {
                    string localizedText = TranslateString(item.Text, hash);
                    if (localizedText != null)
                    {
                        item.Text = localizedText;
                    }
                }
            }
        }

        private static void UpdateFileDialog(FileDialog fileDialog, Hashtable hash)
        {
            if (fileDialog != null)
            {
                string localizedText = TranslateString(fileDialog.Title, hash);
                if (localizedText != null)
                    fileDialog.Title = localizedText;
                // The filter is looked up as a whole, so an entry must match the complete filter
                // text, separators included.
                localizedText = TranslateString(fileDialog.Filter, hash);
                if (localizedText != null)
                    fileDialog.Filter = localizedText;
            }
        }

        private static void UpdateTableStyles(GridTableStylesCollection styles, Hashtable hash)
        {
            if (styles != null)
            {
                foreach (var it in styles)
                {
                    // The collection enumerates plain objects, hence the cast.
                    UpdateColumnStyles(((DataGridTableStyle)it).GridColumnStyles, hash);
                }
            }
        }

        private static void UpdateColumnStyles(GridColumnStylesCollection styles, Hashtable hash)
        {
            if (styles != null)
            {
                foreach (DataGridColumnStyle style in styles)
                {
                    string localizedText = TranslateString(style.HeaderText, hash);
                    if (localizedText != null)
                    {
                        style.HeaderText = localizedText;
                    }
                }
            }
        }

        private static void UpdateItems(System.Windows.Forms.ToolStripItemCollection collection, Hashtable hash)
        {
            if (collection != null)
            {
                foreach (ToolStripItem item in collection)
                {
                    // text
                    string localizedText = TranslateString(item.Text, hash);
                    if (localizedText != null)
                    {
                        item.Text = localizedText;
                    }

                    // tooltip
                    localizedText = TranslateString(item.ToolTipText, hash);
                    if (localizedText != null)
                    {
                        item.ToolTipText = localizedText;
                    }

                    // sub items
                    if (item is ToolStripDropDownItem)
                    {
                        UpdateItems(((ToolStripDropDownItem)item).DropDownItems, hash);
                    }
                    else if (item is ToolStripComboBox)
                    {
                        // A ToolStripComboBox is not a drop-down item, so its string entries are
                        // translated as a list.
                        UpdateList(((ToolStripComboBox)item).Items, hash);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null both for null or empty text and for text without an entry, and callers
        /// treat null as "keep the current value". The emptiness check also keeps a null key away
        /// from the Hashtable indexer, which would throw.
        /// </summary>
        internal static string TranslateString(string text, Hashtable hash)
        {
            if (!String.IsNullOrEmpty(text))
                return (string)hash[text];
            return null;
        }

        /// <summary>
        /// Replaces string entries by index, keeping their positions; non-string entries and
        /// read-only lists are left alone. For a list holding "Open", 3 and "Close" with only
        /// "Open" in the table, just index 0 changes.
        /// </summary>
        private static void UpdateList(System.Collections.IList collection, Hashtable hash)
        {
            if (collection != null && !collection.IsReadOnly)
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    string text = collection[i] as string;
                    if (text != null)
                    {
                        text = TranslateString(text, hash);
                        if (text != null)
                        {
                            collection[i] = text;
                        }
                    }
                }
            }
        }
    }
}
