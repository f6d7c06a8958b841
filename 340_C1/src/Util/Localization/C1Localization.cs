using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;


#pragma warning disable 1591


namespace C1.Util.Localization
{

    /// <summary>
    /// Description attribute with ability to localize descriptions.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Holds the lookup key until the first read of Description. It is then set to null so the
        /// table is consulted only once per attribute instance.
        /// </summary>
        private string _key;

        /// <summary>
        /// Initialize a new instance of the C1DescriptionAttribute class.
        /// </summary>
        /// <param name="key">Resource ID.</param>
        public C1DescriptionAttribute(string key)
        {
            this._key = key;
            // With this overload the key itself is the fallback description, so an untranslated
            // property shows the key text.
            DescriptionValue = key;
        }
        /// <summary>
        /// Initialize a new instance of the C1DescriptionAttribute class.
        /// </summary>
        /// <param name="key">Resource ID.</param>
        /// <param name="description">Description.</param>
        public C1DescriptionAttribute(string key, string description)
        {
            this._key = key;
            DescriptionValue = description;
        }
        /// <summary>
        /// Get localized description.
        /// </summary>
        public override string Description
        {
            get
            {
                if (_key != null) {
                    // If the key has no entry, the DescriptionValue passed to the constructor
                    // stays in place.
                    string localDesc = C1Localizer.GetStringDescription(_key);
                    if (localDesc != null) {
                        DescriptionValue = localDesc;
                    }
                    // This is cleared even when the lookup misses, so a later change of culture
                    // never affects an attribute that has already been read.
                    _key = null;
                }
                return base.Description;
            }
        }
    }

    /// <summary>
    /// Category attribute to localize categories.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : CategoryAttribute
    {
        ///<inheritdoc />
        public C1CategoryAttribute(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Get localized string.
        /// </summary>
        /// <param name="value">Base string.</param>
        /// <returns>Localized string.</returns>
        protected override string GetLocalizedString(string value)
        {
            // CategoryAttribute calls this once per instance and caches the result. A null return
            // would be treated as no localization, so the original name is returned instead.
            string locCat = C1Localizer.GetStringCategory(value);
            if (locCat == null) {
                return value;
            }
            return locCat;
        }

    }

    /// <summary>
    /// Class to localize hard-coded strings.
    /// </summary>
    internal class C1Localizer
    {
        #region const

        // Hash tables for C1DescriptionAttribute.
        private static Hashtable _htDesc = null;
        // Hash tables for C1CategoryAttribute.
        private static Hashtable _htCat = null;
        // Hash tables for hard-coded strings.
        private static Hashtable _htGetStr = null;
        // Hash tables for form controls.
        private static Hashtable _htForms = null;

        #endregion const

        /// <summary>
        /// Initialize tables.
        /// </summary>
        private static void InitTables()
        {
            // The culture is captured once, on first use. All four tables are built together, so a
            // culture change later in the process has no effect.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            _htDesc = new Hashtable();
            _htCat = new Hashtable();
            _htGetStr = new Hashtable();
            _htForms = new Hashtable();
            // The tables are created empty before they are filled, which keeps StringTables' Add
            // calls clear of duplicate-key failures.
            C1.Util.Localization.StringTables.InitTables(_htDesc, _htCat, _htGetStr, _htForms, culture.Name);
            return;
        }

        /// <summary>
        /// Return localized string from DescriptionAttribute.
        /// </summary>
        /// <param name="key">Resource ID.</param>
        /// <returns>Localized string.</returns>
        internal static string GetStringDescription(string key)
        {
            // The tables are initialized lazily without locking. Two threads arriving at the same
            // time could each build a full set of tables, and one set would replace the other.
            if (_htDesc == null){
                InitTables();
            }
            // Returns null on a miss, and C1DescriptionAttribute relies on that to keep its
            // default text.
            return (string)_htDesc[key];
        }

        /// <summary>
        /// Return localized string for CategoryAttribute.
        /// </summary>
        /// <param name="key">Resource ID.</param>
        /// <returns>Localized string.</returns>
        internal static string GetStringCategory(string key)
        {
            if (_htCat == null){
                InitTables();
            }
            // Returns null on a miss, and C1CategoryAttribute then falls back to the original
            // name.
            return (string)_htCat[key];
        }

        /// <summary>
        /// Return string.
        /// </summary>
        /// <param name="key">Resource ID.</param>
        /// <returns>Localized string.</returns>
        internal static string GetString(string key)
        {
            if (_htGetStr == null){
                InitTables();
            }
            string locStr = (string)_htGetStr[key];
            if (locStr == null) {
                // Unlike the attribute lookups, this one never returns null: a miss returns the
                // key, so English source strings work as their own fallback.
                return key;
            }
            return locStr;
        }

        /// <summary>
        /// Localize controls in the Winodws Forms.
        /// </summary>
        /// <param name="frm">Control.</param>
        /// <param name="components">Components container.</param>
        internal static void LocalizeForm(System.Windows.Forms.Control frm, System.ComponentModel.IContainer components)
        {
            if (_htForms == null) {
                InitTables();
            }
            // Forms with no table under their Name are left unchanged.
            if (_htForms != null && _htForms.Contains(frm.Name)) {
                Hashtable htCurForm = (Hashtable)_htForms[frm.Name];
                LocalizeControl(frm, components, htCurForm);
            }
        }

        /// <summary>
        /// Localize controls in the Winodws Forms.
        /// </summary>
        /// <param name="frm">Control.</param>
        /// <param name="components">Components container.</param>
        /// <param name="miscObjects">Misc. objects contained in the form.</param>
        internal static void LocalizeInheritedForm(System.Windows.Forms.Control frm, System.ComponentModel.IContainer components, object[] miscObjects)
        {
            if (_htForms == null) {
                InitTables();
            }
            if (_htForms != null) {
                Type type = frm.GetType();
                // The first pass uses the instance Name. Later passes use each base type's name
                // without its namespace (for example "GridEditor"), so tables defined for a base
                // form also apply to derived forms.
                string typeName = frm.Name;
                while (true) {
                    if (_htForms.Contains(typeName)) {
                        Hashtable htCurForm = (Hashtable)_htForms[typeName];
                        LocalizeControl(frm, components, htCurForm);
                        if (miscObjects != null) {
                            foreach (object obj in miscObjects) {
                                LocalizeMiscObject(obj, htCurForm);
                            }
                        }
                    }
                    // The walk climbs the type hierarchy until it reaches a type that is not a
                    // Control. Every matching level is applied, starting with the most derived, so
                    // a base table can overwrite a translation made by a derived one.
                    type = type.BaseType;
                    if (typeof(System.Windows.Forms.Control).IsAssignableFrom(type)) {
                        // Replacing the namespace prefix keeps the outer class name for nested
                        // types (for example "Outer+Inner").
                        typeName = type.FullName.Replace(type.Namespace + ".", string.Empty);
                    }
                    else {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Localize controls in the Winodws Forms.
        /// </summary>
        /// <param name="frm">Control.</param>
        /// <param name="components">Components container.</param>
        internal static void LocalizeInheritedForm(System.Windows.Forms.Control frm, System.ComponentModel.IContainer components)
        {
            LocalizeInheritedForm(frm, components, null);
        }

        /// <summary>
        /// Localize controls rescursively.
        /// </summary>
        /// <param name="ctl">Control.</param>
        /// <param name="ht">Hash tabel contains original, localized string.</param>
        internal static void LocalizeControl(Control ctl, IContainer components, Hashtable ht)
        {
            // Lookup returns null for empty text or a missing key, so controls with no entry keep
            // their current text.
            var str = Lookup(ctl.Text, ht);
            if (str != null)
            {
                ctl.Text = str;
            }
            if (ctl.ContextMenu != null)
            {
                LocalizeContextMenuItems(ctl.ContextMenu.MenuItems, ht);
            }
            // A UserControl has no components container passed in. Its private ToolTip fields are
            // collected into a new Container so their tooltips are localized as well.
            if (ctl is UserControl && components == null)
            {
                foreach (FieldInfo fi in ctl.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    if (fi.FieldType == typeof(ToolTip))
                    {
                        var ctip = fi.GetValue(ctl) as ToolTip;
                        if (components == null) components = new Container();
                        // The new container is kept only for this call and its recursion. Child
                        // controls then receive it as their components.
                        components.Add(ctip);
                    }
                }
            }

            if (components != null)
            {
                foreach (var Comp in components.Components)
                {
                    var ctip = Comp as ToolTip;
                    if (ctip != null)
                    {
                        // The tooltip text is looked up by its current value, so a tooltip that
                        // has already been translated is not looked up again.
                        str = ctip.GetToolTip(ctl);
                        str = Lookup(str, ht);
                        if (str != null)
                        {
                            ctip.SetToolTip(ctl, str);
                        }
                    }
                }
            }

            // Text marked with angle brackets, for example "see <help>", becomes "see help" with
            // the link covering only "help". The start index stays the same and the length is end
            // minus start minus one, which accounts for the removed '<'.
            if (ctl is LinkLabel)
            {
                // Apply the LinkArea.
                str = ctl.Text;
                LinkLabel link = null;
                if (ctl is LinkLabel)
                {
                    link = ((LinkLabel)ctl);
                }
                int nBlacketStart = str.IndexOf('<');
                int nBlacketEnd = str.IndexOf('>');
                if (nBlacketStart > -1 && nBlacketEnd > -1 && nBlacketEnd > nBlacketStart)
                {
                    str = str.Replace("<", "");
                    str = str.Replace(">", "");
                    link.Text = str;
                    link.LinkArea = new LinkArea(nBlacketStart, nBlacketEnd - nBlacketStart - 1);
                }
                else
                {
                    // Without brackets, the whole text becomes the link.
                    link.LinkArea = new LinkArea(0, str.Length);
                }
            }

            // Localize menu, toolbar, etc.
            if (ctl is ToolBar)
            {
                foreach (ToolBarButton tbtn in ((ToolBar)ctl).Buttons)
                {
                    str = Lookup(tbtn.Text, ht);
                    if (str != null)
                    {
                        tbtn.Text = str;
                    }
                    str = Lookup(tbtn.ToolTipText, ht);
                    if (str != null)
                    {
                        tbtn.ToolTipText = str;
                    }
                    if (tbtn.DropDownMenu != null && tbtn.DropDownMenu.MenuItems != null)
                    {
                        LocalizeContextMenuItems(tbtn.DropDownMenu.MenuItems, ht);
                    }
                }
            }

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
                TabPage tp = (TabPage)ctl;
                str = Lookup(tp.ToolTipText, ht);
                if (str != null)
                {
                    tp.ToolTipText = str;
                }
            }

            // Localize Menu item.
            Form frmBase = ctl as Form;
            if (frmBase != null && frmBase.Menu != null) {
                LocalizeContextMenuItems(frmBase.Menu.MenuItems, ht);
            }

            // Localize DataGrid header.
            DataGrid dg = ctl as DataGrid;
            if (dg != null) {
                LocalizeDataGridTableStyles(dg.TableStyles, ht);
            }

            // The recursion passes the same table and components container to every descendant, so
            // every control on the form is covered.
            foreach (Control childCtl in ctl.Controls) {
                LocalizeControl(childCtl, components, ht);
            }
        }

        /// <summary>
        /// Localize items of ContextMenu.
        /// </summary>
        /// <param name="items">Context menu items.</param>
        /// <param name="ht">Hash table contains original, localized string.</param>
        internal static void LocalizeContextMenuItems(Menu.MenuItemCollection items, Hashtable ht) {
            string str;
            // Submenus are handled recursively, so every menu level is translated.
            foreach (MenuItem mi in items) {
                str = Lookup(mi.Text, ht);
                if (str != null) {
                    mi.Text = str;
                }
                if (mi.MenuItems != null) {
                    LocalizeContextMenuItems(mi.MenuItems, ht);
                }
            }
        }

        /// <summary>
        /// Localize other objects in the form.
        /// </summary>
        /// <param name="obj">Object may contain localizable string.</param>
        /// <param name="ht">Hash tabel contains original, localized string.</param>
        private static void LocalizeMiscObject(object obj, Hashtable ht) {
            // Each object is handled as one kind only. The IList check comes last, because the
            // more specific collections above it would also match IList.
            if (obj is ContextMenu) {
                LocalizeContextMenuItems(((ContextMenu)obj).MenuItems, ht);
                return;
            }

            if (obj is ListView.ColumnHeaderCollection) {
                LocalizeListViewColumnHeaders((ListView.ColumnHeaderCollection)obj, ht);
                return;
            }

            if (obj is FileDialog) {
                LocalizeFileDialog((FileDialog)obj, ht);
                return;
            }

            if (obj is IList) {
                LocalizeStringIList((IList)obj, ht);
            }
        }

        /// <summary>
        /// Localize column headers of ListView.
        /// </summary>
        /// <param name="headers">Headers to be localized.</param>
        /// <param name="ht">Hash table contains original, localized string.</param>
        private static void LocalizeListViewColumnHeaders(ListView.ColumnHeaderCollection headers, Hashtable ht) {
            if (headers != null) {
                foreach (ColumnHeader header in headers) {
                    string str = Lookup(header.Text, ht);
                    if (str != null) {
                        header.Text = str;
                    }
                }
            }
        }

        /// <summary>
        /// Localize title and filter of FileDialog.
        /// </summary>
        /// <param name="dialog">Dialog to be localized.</param>
        /// <param name="ht">Hash table contains original, localized string.</param>
        private static void LocalizeFileDialog(FileDialog dialog, Hashtable ht) {
            if (dialog != null) {
                string str = Lookup(dialog.Title, ht);
                if (str != null) {
                    dialog.Title = str;
                }
                // The Filter is replaced as a whole, so the key must be the complete filter
                // string, including the "|" separators.
                str = Lookup(dialog.Filter, ht);
                if (str != null) {
                    dialog.Filter = str;
                }
            }
        }

        /// <summary>
        /// Localize TableStyles of DataGrid.
        /// </summary>
        /// <param name="tableStyles">Hash table contains original, localized string.</param>
        /// <param name="ht"></param>
        private static void LocalizeDataGridTableStyles(GridTableStylesCollection tableStyles, Hashtable ht) {
            if (tableStyles != null) {
                foreach (DataGridTableStyle style in tableStyles) {
                    LocalizeDataGridColumnStyles(style.GridColumnStyles, ht);
                }

            }
        }

        /// <summary>
        /// Localize ColumnStyles of DataGrid.
        /// </summary>
        /// <param name="columnStyles">Column style collection to be localized.</param>
        /// <param name="ht">Hash table contains original, localized string.</param>
        private static void LocalizeDataGridColumnStyles(GridColumnStylesCollection columnStyles, Hashtable ht) {
            if (columnStyles != null) {
                foreach (DataGridColumnStyle dgcs in columnStyles) {
                    string str = Lookup(dgcs.HeaderText, ht);
                    if (str != null) {
                        dgcs.HeaderText = str;
                    }
                }
            }
        }

        /// <summary>
        /// Localize ToolStrip items.
        /// </summary>
        /// <param name="tsic">ToolStrip items.</param>
        /// <param name="ht">Hash table contains original, localized string.</param>
        private static void LocalizeToolStripItems(ToolStripItemCollection tsic, Hashtable ht) {
            if (tsic != null) {
                foreach (ToolStripItem tsi in tsic) {
                    string str = Lookup(tsi.Text, ht);
                    if (str != null) {
                        tsi.Text = str;
                    }
                    str = Lookup(tsi.ToolTipText, ht);
                    if (str != null) {
                        tsi.ToolTipText = str;
                    }
                    // Drop-down items are handled recursively. Combo box entries are translated
                    // only where they are strings.
                    if (tsi is ToolStripDropDownItem) {
                        LocalizeToolStripItems(((ToolStripDropDownItem)tsi).DropDownItems, ht);
                    } else if (tsi is ToolStripComboBox) {
                        LocalizeStringIList(((ToolStripComboBox)tsi).Items, ht);
                    }
                }
            }
        }

        /// <summary>
        /// Look up hash table.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="ht">Hash table.</param>
        /// <returns>Value.</returns>
        internal static string Lookup(string key, Hashtable ht) {
            // A null or empty key returns null before the table is read, so untitled items are
            // never looked up.
            return string.IsNullOrEmpty(key) ? null : (string)ht[key];
        }

        /// <summary>
        /// Localize IList may have string as items.
        /// </summary>
        /// <param name="list">IList object.</param>
        /// <param name="ht">Hash table contains original, localized string.</param>
        private static void LocalizeStringIList(IList list, Hashtable ht) {
            // Read-only lists are skipped, because writing to them would throw. Items are replaced
            // by index, so the list keeps its size and order.
            if (list != null && list.IsReadOnly == false) {
                for (int i = 0; i < list.Count; i++) {
                    string str = list[i] as string;
                    if (str != null) {
                        str = Lookup(str, ht);
                        if (str != null) {
                            list[i] = str;
                        }
                    }
                }
            }
        }
    }
}
