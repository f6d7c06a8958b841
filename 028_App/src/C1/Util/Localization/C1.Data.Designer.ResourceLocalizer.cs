/*
 * Localizes design-time UI: four translation tables for the current UI culture are loaded together
 * on first use, and lookups either return a single string or walk a control tree replacing texts.
 * A control's translation table is found under its Name and then under the short type names of its
 * Control base classes. Within a table, the current text of a control, menu item, tooltip, column
 * header or list entry is itself the key, and text with no entry is left unchanged.
 * ApplyTranslations recurses into child controls with the same table and container.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.ComponentModel.Design;
using mshtml;
using C1.Util.Localization;
using C1.Data;
using C1.Data.SchemaObjects;
using C1.Data.Design;

namespace C1.Util.Localization {
    /// <summary>
    /// Applies localized texts, tooltips and design time properties to controls.
    /// </summary>
    internal class ResourceLocalizer {
        /// <summary>
        /// Message texts by key, read by GetMessage.
        /// </summary>
        private static Hashtable uiNameValues;
        /// <summary>
        /// Title texts by key, read by GetTitle.
        /// </summary>
        private static Hashtable uiNameTooltips;
        /// <summary>
        /// Replacement strings by key, read by GetStringOrSelf.
        /// </summary>
        private static Hashtable uiHTMLTextValues;
        /// <summary>
        /// Per-control tables: the key is a control name or short type name, and the value is a
        /// Hashtable mapping original text to translated text.
        /// </summary>
        private static Hashtable uiDesignTimeProperties;

        #region Private methods

        /// <summary>
        /// Loads localization values, tooltips, html values and design time properties to Hashtables.
        /// </summary>
        private static void InitDictionaries () {
             // Rebuilds all four tables at once for the current UI culture name, so whichever
             // getter runs first fills them all and later null checks pass.
             CultureInfo ci = CultureInfo.CurrentUICulture;

             uiNameValues        = new Hashtable();
             uiNameTooltips      = new Hashtable();
             uiHTMLTextValues    = new Hashtable();
             uiDesignTimeProperties     = new Hashtable();

             LocalizationTables.loadCacheStructures(uiNameValues, uiNameTooltips, uiHTMLTextValues,
                 uiDesignTimeProperties, ci.Name);
        }

        #endregion

        #region Internal

        internal static string GetMessage(string nameKey) {
            if (uiNameValues == null) InitDictionaries();

            // A missing key returns null here, unlike GetStringOrSelf.
            return (string) uiNameValues[nameKey];
        }

        internal static string GetTitle(string nameKey) {
            if (uiNameTooltips == null) InitDictionaries();

            return (string) uiNameTooltips[nameKey];
        }

        /// <summary>
        /// Returns the key itself when no replacement exists, so a caller can always display the
        /// result.
        /// </summary>
        internal static string GetStringOrSelf(string nameKey) {
            if (uiHTMLTextValues == null) InitDictionaries();

            string newStr = (string) uiHTMLTextValues[nameKey];

            //if not found, then return original string
            if (newStr == null) return nameKey;

            else return newStr;
        }

        /// <summary>
        /// Localizes whole designtime container.
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="container"></param>
        internal static void LocalizeControlByName(Control ctrl, System.ComponentModel.IContainer container) {
            //if not initialized
            if (uiDesignTimeProperties == null) InitDictionaries();

            // Only the table under the control's own Name is applied; base type names are not
            // tried, unlike in LocalizeControlTree.
            if (uiDesignTimeProperties != null && uiDesignTimeProperties.Contains(ctrl.Name)) {
                Hashtable ht = (Hashtable) uiDesignTimeProperties[ctrl.Name];
                ApplyTranslations(ctrl, container, ht);
            }
        }
        /// <summary>
        /// Localizes whole designtime container.
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="container"></param>
        internal static void LocalizeControlTree(Control ctrl, System.ComponentModel.IContainer container, object[] dataObjects) {
            //if not initialized
            if (uiDesignTimeProperties == null) InitDictionaries();

            if (uiDesignTimeProperties != null) {
                Type type = ctrl.GetType();
                string controlName = ctrl.Name;
                // Tries the control's Name and then each Control base type's short name, applying
                // every table found. For a SelectSqlEditorForm named SelectSqlEditorForm, the keys
                // are SelectSqlEditorForm, Form, ContainerControl, ScrollableControl and Control;
                // Component is not a Control, so the loop stops there.
                while (true)
                {
                    if (uiDesignTimeProperties.Contains(controlName))
                    {
                        Hashtable hashTable = (Hashtable)uiDesignTimeProperties[controlName];
                        ApplyTranslations(ctrl, container, hashTable);

                        // Objects that are not controls, such as menus, column headers or file
                        // dialogs, are translated with each table found.
                        if (dataObjects != null)
                        {
                            foreach (object obj in dataObjects)
                                LocalizeDataObject(obj, hashTable);
                        }
                    }

                    type = type.BaseType;

                    if (!typeof(Control).IsAssignableFrom(type))
                        break;

                    // Only the namespace prefix is removed from the full name, so a nested type
                    // keeps its outer type name in the key.
                    controlName = type.FullName.Replace(type.Namespace + ".", string.Empty);
                }
            }
        }

        internal static void LocalizeControl(Control ctrl, System.ComponentModel.IContainer container)
        {
            LocalizeControlTree(ctrl, container, null);
        }
        /// <summary>
        /// Localizes whole designtime container.
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="container"></param>
        internal static void ApplyTranslations(Control ctrl, System.ComponentModel.IContainer container, Hashtable ht) {

            //localize text
            string newStr = TranslateText(ctrl.Text, ht);
            // The current text is the lookup key; missing or empty text, or text with no entry,
            // leaves it unchanged.
            if (newStr != null) {
                ctrl.Text = newStr;
            }

            //localize context menu
            if (ctrl.ContextMenu != null) {
                TranslateMenuItems(ctrl.ContextMenu.MenuItems, ht);
            }

            // A UserControl passed no container has its private ToolTip fields gathered into a new
            // Container. Its tooltips, and those of its children, which receive this container,
            // are then translated below.
            if (ctrl is UserControl && container == null) {
                FieldInfo[] fields = ctrl.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (FieldInfo fieldInfo in fields) {
                    if (fieldInfo.FieldType == typeof(ToolTip)) {
                        ToolTip toolTip = fieldInfo.GetValue(ctrl) as ToolTip;
                        if (container == null)
                            container = new Container();
                        container.Add(toolTip);
                    }
                }
            }
            //localize tooltip
            if (container != null) {
                // Each ToolTip's text for this control is looked up and replaced only when a
                // translation exists.
                foreach (IComponent component in container.Components) {
                    ToolTip toolTip = component as ToolTip;
                    if (toolTip != null) {
                        newStr = toolTip.GetToolTip(ctrl);
                        newStr = TranslateText(newStr, ht);
                        if (newStr != null) {
                            toolTip.SetToolTip(ctrl, newStr);
                        }
                    }
                }
            }

            //LinkLabels
            if (ctrl is LinkLabel) {
                // Runs after the text is translated, so the markup can come from the translated
                // string. Example: in Click <here> now the start is 6 and the end 11; removing the
                // brackets gives Click here now, and LinkArea(6, 11 - 6 - 1 = 4) covers here.
                // Without a '<' before the first '>', the whole text becomes the link.
                string testString = ctrl.Text;
                LinkLabel labelCtrl = null;
                if (ctrl is LinkLabel)
                    labelCtrl = (LinkLabel) ctrl;

                //parsing out tags
                int startTagIndex = testString.IndexOf('<');
                int endTagIndex = testString.IndexOf('>');

                if (startTagIndex > -1 && endTagIndex > -1 && endTagIndex > startTagIndex) {
                    testString = testString.Replace("<", "");
                    testString = testString.Replace(">", "");
                    labelCtrl.Text = testString;
                    labelCtrl.LinkArea = new LinkArea(startTagIndex, endTagIndex - startTagIndex - 1);
                } else {
                    labelCtrl.LinkArea = new LinkArea(0, testString.Length);
                }
            }
            //localize toolbars
            if (ctrl is ToolBar) {
                // Each ToolBar button has its text, tooltip text and drop-down menu items
                // translated.
                foreach (ToolBarButton tbb in ((ToolBar)ctrl).Buttons) {

                    newStr = TranslateText(tbb.Text, ht);
                    if (newStr != null) {
                        tbb.Text = newStr;
                    }
                    newStr = TranslateText(tbb.ToolTipText, ht);
                    if (newStr != null) {
                        tbb.ToolTipText = newStr;
                    }
                    if (tbb.DropDownMenu != null && tbb.DropDownMenu.MenuItems != null) {
                        TranslateMenuItems(tbb.DropDownMenu.MenuItems, ht);
                    }
                }
            }

            //ToolStrip
            if (ctrl is ToolStrip) {
                LocalizeToolStripItems(((ToolStrip) ctrl).Items, ht);
            }

            //StatusStrip
            if (ctrl is StatusStrip) {
                LocalizeToolStripItems(((StatusStrip) ctrl).Items, ht);
            }
            //localize tab pages
            if (ctrl is TabPage) {
                TabPage tabPage = (TabPage) ctrl;

                newStr = TranslateText(tabPage.ToolTipText, ht);
                if (newStr != null) {
                    tabPage.ToolTipText = newStr;
                }
            }

            //localize menu
            if (ctrl as Form != null && ((Form) ctrl).Menu != null) {
                // The form's main menu is translated through TranslateMenuItems, down to every
                // submenu.
                TranslateMenuItems(((Form) ctrl).Menu.MenuItems, ht);
            }

            //DataGrid
            if (ctrl as DataGrid != null) {
                LocalizeGridLayouts(((DataGrid)ctrl).TableStyles, ht);
            }

            // Children get the same table and the container possibly created above, so they are
            // translated with the parent's keys rather than under their own names.
            foreach (Control innerCtrl in ctrl.Controls) {
                ApplyTranslations(innerCtrl, container, ht);
            }

        }

        /// <summary>
        /// Localizes menu items. Called in recursive loop for deep localization.
        /// </summary>
        /// <param name="menu"></param>
        /// <param name="ht"></param>
        internal static void TranslateMenuItems(Menu.MenuItemCollection menu, Hashtable ht) {
            string newStr;
            //foreach menuitem...
            foreach (MenuItem mitem in menu) {

                newStr = TranslateText(mitem.Text, ht);
                if (newStr != null) {
                    mitem.Text = newStr;
                }

                //...we are calling function recursively if it has submenu
                if (mitem.MenuItems != null) {
                    TranslateMenuItems(mitem.MenuItems, ht);
                }
            }
        }

        /// <summary>
        /// The checks run in this order because a ColumnHeaderCollection is also an IList whose
        /// items are ColumnHeader objects, which LocalizeIList would skip. Any other IList falls
        /// through to string replacement, and other objects are ignored.
        /// </summary>
        private static void LocalizeDataObject(object dataObject, Hashtable hashTable)
        {
            if (dataObject is ContextMenu)
            {
                TranslateMenuItems(((ContextMenu)dataObject).MenuItems, hashTable);
                return;
            }

            if (dataObject is ListView.ColumnHeaderCollection)
            {
                LocalizeColumnHeaderCollection((ListView.ColumnHeaderCollection)dataObject, hashTable);
                return;
            }

            if (dataObject is FileDialog)
            {
                LocalizeFileDialog((FileDialog)dataObject, hashTable);
                return;
            }

            if (dataObject is IList)
                LocalizeIList((IList)dataObject, hashTable);
        }
        private static void LocalizeColumnHeaderCollection(ListView.ColumnHeaderCollection headerCollection, Hashtable hashTable)
        {
            if (headerCollection != null)
            {
                foreach (ColumnHeader header in headerCollection)
                {
                    string newString = TranslateText(header.Text, hashTable);
                    if (newString != null)
                    {
                        header.Text = newString;
                    }
                }
            }
        }
        /// <summary>
        /// Title and the whole Filter string are each looked up as one key, so the filter is
        /// translated only if its full text is in the table.
        /// </summary>
        private static void LocalizeFileDialog(FileDialog fileDialog, Hashtable hashTable)
        {
            if (fileDialog != null)
            {
                string newString = TranslateText(fileDialog.Title, hashTable);
                if (newString != null)
                {
                    fileDialog.Title = newString;
                }
                newString = TranslateText(fileDialog.Filter, hashTable);
                if (newString != null)
                {
                    fileDialog.Filter = newString;
                }
            }
        }

        /// <summary>
        /// Localizes all column headers in grid layouts
        /// </summary>
        /// <param name="layouts">Grid Layout collection object</param>
        private static void LocalizeGridLayouts(GridTableStylesCollection layouts, Hashtable hashTable) {
            // Translates every column header of every table style in a DataGrid.
            if (layouts != null) {
                foreach (DataGridTableStyle layout in layouts) {
                    LocalizeGridColumnCollection(layout.GridColumnStyles, hashTable); 
                }
            }
        }
        private static void LocalizeGridColumnCollection(GridColumnStylesCollection columnCollection, Hashtable hashTable)
        {
            if (columnCollection != null)
            {
                foreach (DataGridColumnStyle columnStyle in columnCollection)
                {
                    string newString = TranslateText(columnStyle.HeaderText, hashTable);
                    if (newString != null)
                    {
                        columnStyle.HeaderText = newString;
                    }
                }
            }
        }

        /// <summary>
        /// Localizes all ToolStripItems
        /// </summary>
        /// <param name="col"></param>
        private static void LocalizeToolStripItems(ToolStripItemCollection col, Hashtable hashTable) {
            // Recurses into drop-down items and translates the string entries of combo boxes;
            // other item kinds get only their text and tooltip translated.
            if (col != null) {
                foreach (ToolStripItem ToolStripItem in col) {
                    string newString = TranslateText(ToolStripItem.Text, hashTable);
                    if (newString != null) {
                        ToolStripItem.Text = newString;
                    }
                    newString = TranslateText(ToolStripItem.ToolTipText, hashTable);
                    if (newString != null) {
                        ToolStripItem.ToolTipText = newString;
                    }

                    if (ToolStripItem is ToolStripDropDownItem) 
                    {
                        LocalizeToolStripItems(((ToolStripDropDownItem)ToolStripItem).DropDownItems, hashTable);
                    } else if (ToolStripItem is ToolStripComboBox) 
                    {
                        LocalizeIList(((ToolStripComboBox)ToolStripItem).Items, hashTable);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for null or empty text and for text with no entry, which every caller
        /// treats as leaving the value unchanged.
        /// </summary>
        internal static string TranslateText(string name, Hashtable hashTable) {
            if (!string.IsNullOrEmpty(name)) {
                return (string)hashTable[name];
            } else {
                return null;
            }
        }

        /// <summary>
        /// Read-only lists are left alone; only string entries that have a translation are replaced
        /// in place, so other objects and untranslated strings keep their positions and values.
        /// </summary>
        private static void LocalizeIList(IList list, Hashtable hashTable)
        {
            if (list != null && !list.IsReadOnly)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    string item = list[i] as string;
                    if (item != null)
                    {
                        item = TranslateText(item, hashTable);
                        if (item != null)
                            list[i] = item;
                    }
                }
            }
        }
        #endregion
   }
}
