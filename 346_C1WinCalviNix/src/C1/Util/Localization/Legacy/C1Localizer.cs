/*
 * Translates property-grid descriptions and categories, and the visible text of Windows Forms UIs,
 * using string tables for the current UI culture. The two attribute classes hand their description
 * and category lookups to C1Localizer. C1Localizer builds four hashtables through
 * StringTables.InitTables and rebuilds them whenever the name of CultureInfo.CurrentUICulture
 * changes. Form localization picks a per-form table by form name, or by the name of each Control
 * base type. It then walks the control tree recursively and replaces text, tooltips, menu items,
 * tool strip items, grid headers and list strings that appear as keys in that table. Text with no
 * entry is left unchanged.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;


namespace C1.Util.Localization.Legacy
{
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Holds the lookup key until Description is first read. Null afterwards marks the
        /// description as resolved, so the table is consulted at most once per attribute instance,
        /// even if the UI culture changes later.
        /// </summary>
        private string _key;
        public C1DescriptionAttribute(string key)
        {
            _key = key;
            // With only a key, the key itself is the text shown when the description table has no
            // entry for it.
            this.DescriptionValue = key;
        }
        public C1DescriptionAttribute(string key, string description)
        {
            _key = key;
            this.DescriptionValue = description;
        }
        public override string Description
        {
            get
            {
                // Replace _key from the stringtable
                if (_key != null)
                {
                    string desc = C1Localizer.GetStringDescription(_key);
                    if (desc != null) DescriptionValue = desc;
                    // Cleared even when the lookup found nothing, so a missing entry keeps the
                    // fallback text from then on.
                    _key = null;
                }
                return base.Description;
            }
        }

    }

    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : CategoryAttribute
    {
        public C1CategoryAttribute(string name) : base(name) {}

        /// <summary>
        /// Returns the category table's entry for the category name, or the name unchanged when the
        /// table has none.
        /// </summary>
        protected override string  GetLocalizedString(string value)
        {
            string str = C1Localizer.GetStringCategory(value);
            if (str == null) return value;
            return str;
        }
    }


    internal class C1Localizer
    {
        /// <summary>
        /// Tables for descriptions, categories, GetString texts and forms. Each entry in the forms
        /// table is itself a Hashtable mapping source text to translated text.
        /// </summary>
        static Hashtable _htDesc = null, _htCat = null, _htGetStr = null, _htForms = null;
        /// <summary>
        /// Starts empty so that, together with the null tables, the first lookup triggers
        /// InitTables.
        /// </summary>
        static string _currentCulture = "";

        /// <summary>
        /// Always allocates fresh tables and discards the previous ones. The culture name is
        /// recorded before StringTables fills them.
        /// </summary>
        static void InitTables()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            _htDesc = new Hashtable();
            _htCat = new Hashtable();
            _htGetStr = new Hashtable();
            _htForms = new Hashtable();
            _currentCulture = culture.Name;
            StringTables.InitTables(_htDesc, _htCat, _htGetStr, _htForms, culture.Name);
        }

        /// <summary>
        /// True when any table is missing or the UI culture name differs from the one recorded. For
        /// example, switching from "en-US" to "fr-FR" forces a full reload on the next lookup.
        /// </summary>
        static bool NeedInitTables()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            return (_currentCulture != culture.Name || _htDesc == null || _htCat == null || _htGetStr == null || _htForms == null);
        }

        /// <summary>
        /// Returns null when the key has no entry, so C1DescriptionAttribute keeps its fallback
        /// text.
        /// </summary>
        internal static string GetStringDescription(string key)
        {
            if (NeedInitTables()) InitTables();
            return (string)_htDesc[key];
        }

        internal static string GetStringCategory(string key)
        {
            if (NeedInitTables()) InitTables();
            return (string)_htCat[key];
        }


        /// <summary>
        /// Falls back to the key itself, so callers always get displayable text.
        /// </summary>
        internal static string GetString(string key)
        {
            if (NeedInitTables()) InitTables();
            string  str = (string)_htGetStr[key];
            if (str == null) return key;
            return str;
        }

        /// <summary>
        /// Uses the same table and fallback as the single-argument overload, looking up key.
        /// </summary>
        internal static string GetString(string newkey, string key)
        {
            if (NeedInitTables()) InitTables();
            string  str = (string)_htGetStr[key];
            if (str == null) return key;
            return str;
        }

        /// <summary>
        /// Only a table registered under the form's Name is applied. A form with no entry is left
        /// untouched.
        /// </summary>
        internal static void LocalizeForm(Control frm, System.ComponentModel.IContainer components)
        {
            if (NeedInitTables()) InitTables();
            if (_htForms != null && _htForms.Contains(frm.Name))
            {
                Hashtable ht = (Hashtable)_htForms[frm.Name];
                LocalizeControl(frm, components, ht);
            }
        }

        /// <summary>
        /// Tries the form's Name first, then the name of each base type that is still a Control,
        /// and applies every matching table in turn. Text already translated by a derived type's
        /// table is looked up again under its new text by the base tables. The misc objects are
        /// localized with each matching table.
        /// </summary>
        internal static void LocalizeInheritedForm(Control frm, System.ComponentModel.IContainer components, object[] miscObjects)
        {
            if (NeedInitTables()) InitTables();
            if (_htForms != null)
            {
                Type t = frm.GetType();
                string className = frm.Name;
                while (true) 
                {
                    if (_htForms.Contains(className))
                    {
                        Hashtable ht = (Hashtable)_htForms[className];
                        LocalizeControl(frm, components, ht);
                        if (miscObjects != null)
                        {
                            foreach (object o in miscObjects)
                            {
                                LocalizeMiscObject(o, ht);
                            }
                        }
                    }
                    // Go up the inheritance through .NET code
                    t = t.BaseType;
                    // Stops once the base type is no longer a Control, so Control itself is tried
                    // but Component is not.
                    if (!typeof(System.Windows.Forms.Control).IsAssignableFrom(t)) break;
                    // Strips the namespace prefix. For example, a type "My.App.MainForm" in
                    // namespace "My.App" yields "MainForm".
                    className = t.FullName.Replace(t.Namespace + ".", String.Empty) ;
                }
            }
        }

        internal static void LocalizeInheritedForm(Control frm, System.ComponentModel.IContainer components)
        {
            LocalizeInheritedForm(frm, components, null);
        }

        /// <summary>
        /// Lookup keys are the control's current source text. Null from Lookup means no entry, and
        /// the property is left as is. The same table and container are passed down to every child
        /// control.
        /// </summary>
        internal static void LocalizeControl(Control ctl, System.ComponentModel.IContainer components, Hashtable ht)
        {
            String str = Lookup(ctl.Text, ht);
            if (str != null)
                ctl.Text = str;

            if (ctl.ContextMenu != null)
                LocalizeContextMenuItems(ctl.ContextMenu.MenuItems, ht);

            // A UserControl given no container has its private ToolTip fields collected by
            // reflection into a new Container, so their tooltips can be translated here and in the
            // child controls.
            if (ctl is UserControl && components == null)
            {
                FieldInfo[] _fields = ctl.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (FieldInfo fiTemp in _fields)
                {
                    if (fiTemp.FieldType == typeof(ToolTip))
                    {
                        ToolTip obj1 = fiTemp.GetValue(ctl) as ToolTip;
                        if (components == null)
                        {
                            components = new System.ComponentModel.Container();
                        }
                        components.Add(obj1);
                    }
                }

            }

            if (components != null)
            {
                // Each ToolTip's text for this control is looked up and replaced when an entry
                // exists.
                foreach (object obj2 in components.Components)
                {
                    ToolTip tt = obj2 as ToolTip;
                    if (tt != null)
                    {
                        str = tt.GetToolTip(ctl);
                        str = Lookup(str, ht);
                        if (str != null)
                            tt.SetToolTip(ctl, str);
                    }
                }
            }

            // LinkLabel : the text between the '<' and '>' characters becomes the hyperlink
            if (ctl is LinkLabel)
            {
                str = ctl.Text;
                LinkLabel lnkLabel = null;
                if (ctl is LinkLabel)
                {
                    lnkLabel = (LinkLabel)ctl;
                }

                // For example, "Click <here> now" gives iTran 6 and jTran 11. The text becomes
                // "Click here now", and LinkArea(6, 4) covers "here".
                int iTran = str.IndexOf('<');
                int jTran = str.IndexOf('>');
                if (iTran > -1 && jTran > -1 && jTran > iTran)
                {
                    str = str.Replace("<", "");
                    str = str.Replace(">", "");
                    lnkLabel.Text = str;
                    lnkLabel.LinkArea = new LinkArea(iTran, jTran - iTran - 1);
                }
                else
                {
                    // Without a well-ordered pair of angle brackets, the whole text becomes the
                    // link.
                    lnkLabel.LinkArea = new LinkArea(0, str.Length);
                }
            }

            // Toolbar buttons get their text, tooltip and drop-down menu items translated.
            if (ctl is ToolBar)
            {
                foreach (ToolBarButton tb in ((ToolBar)ctl).Buttons)
                {
                    str = Lookup(tb.Text, ht);
                    if (str != null)
                        tb.Text = str;
                    str = Lookup(tb.ToolTipText, ht);
                    if (str != null)
                        tb.ToolTipText = str;
                    if (tb.DropDownMenu != null && tb.DropDownMenu.MenuItems != null)
                        LocalizeContextMenuItems(tb.DropDownMenu.MenuItems, ht);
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
                    tp.ToolTipText = str;
            }

            // A form's main menu is translated along with its submenus.
            Form frm = ctl as Form;
            if (frm != null && frm.Menu != null)
                LocalizeContextMenuItems(frm.Menu.MenuItems, ht);

            DataGrid dg = ctl as DataGrid;
            if (dg != null)
                LocalizeDataGridTableStyles(dg.TableStyles, ht);

            foreach(Control c in ctl.Controls)
            {
                LocalizeControl(c, components, ht);
            }
        }

        /// <summary>
        /// Recurses into each item's submenus, so nested menus at any depth are translated.
        /// </summary>
        internal static void LocalizeContextMenuItems(Menu.MenuItemCollection items, Hashtable ht)
        {
            foreach (MenuItem miTemp in items)
            {
                String str = Lookup(miTemp.Text, ht);
                if (str != null)
                    miTemp.Text = str;
                if (miTemp.MenuItems != null)
                    LocalizeContextMenuItems(miTemp.MenuItems, ht);
            }
        }

        /// <summary>
        /// The first matching type wins. ListView.ColumnHeaderCollection implements IList, so it
        /// must be tested before the generic IList branch. Objects of other types are ignored.
        /// </summary>
        static void LocalizeMiscObject(object obj, Hashtable ht)
        {
            if (obj is ContextMenu)
                LocalizeContextMenuItems(((ContextMenu)obj).MenuItems, ht);
            else if (obj is ListView.ColumnHeaderCollection)
                LocalizeListViewColumnHeaders((ListView.ColumnHeaderCollection)obj, ht);
            else if (obj is FileDialog)
                LocalizeFileDialog((FileDialog)obj, ht);
            else if (obj is IList)
                LocalizeStringIList((IList)obj, ht);
        }

        static void LocalizeListViewColumnHeaders(ListView.ColumnHeaderCollection headers, Hashtable ht)
        {
            if (headers != null)
            {
                foreach (ColumnHeader ch in headers)
                {
                    String str = Lookup(ch.Text, ht);
                    if (str != null)
                        ch.Text = str;
                }
            }
        }

        static void LocalizeFileDialog(FileDialog dialog, Hashtable ht)
        {
            if (dialog != null)
            {
                String str = Lookup(dialog.Title, ht);
                if (str != null)
                    dialog.Title = str;
                // The filter is looked up as one whole string, so the table key must be the
                // complete filter text.
                str = Lookup(dialog.Filter, ht);
                if (str != null)
                    dialog.Filter = str;
            }
        }

        static void LocalizeDataGridTableStyles(GridTableStylesCollection styles, Hashtable ht)
        {
            if (styles != null)
            {
                foreach (object o in styles)
                {
                    // Each table style's column header texts are translated.
                    LocalizeDataGridColumnStyles(((DataGridTableStyle)o).GridColumnStyles, ht);
                }
            }
        }

        static void LocalizeDataGridColumnStyles(GridColumnStylesCollection styles, Hashtable ht)
        {
            if (styles != null)
            {
                foreach (DataGridColumnStyle cs in styles)
                {
                    String str = Lookup(cs.HeaderText, ht);
                    if (str != null)
                        cs.HeaderText = str;
                }
            }
        }

        /// <summary>
        /// Recurses into drop-down items and translates combo box string items, so nested tool
        /// strip menus are covered.
        /// </summary>
        static void LocalizeToolStripItems(ToolStripItemCollection tsic, Hashtable ht)
        {
            if (tsic != null)
            {
                foreach (ToolStripItem tsi in tsic)
                {
                    String str = Lookup(tsi.Text, ht);
                    if (str != null)
                        tsi.Text = str;
                    str = Lookup(tsi.ToolTipText, ht);
                    if (str != null)
                        tsi.ToolTipText = str;
                    if (tsi is ToolStripDropDownItem)
                        LocalizeToolStripItems(((ToolStripDropDownItem)tsi).DropDownItems, ht);
                    else if (tsi is ToolStripComboBox)
                        LocalizeStringIList(((ToolStripComboBox)tsi).Items, ht);
                }
            }
        }

        /// <summary>
        /// Null or empty text is never looked up and yields null. A missing key also yields null,
        /// which every caller treats as "keep the current text".
        /// </summary>
        internal static String Lookup(String key, Hashtable ht)
        { 
            if (String.IsNullOrEmpty(key))
                return null;
            else
                return (String)ht[key];
        }

        /// <summary>
        /// Read-only lists are skipped. Non-string items stay as they are, and matching strings are
        /// replaced in place by index.
        /// </summary>
        static private void LocalizeStringIList(IList list, Hashtable ht)
        {
            if (list != null && !list.IsReadOnly)
            {
                for (int i = 0; i < list.Count; ++i)
                {
                    string str = list[i] as string;
                    if (str != null)
                    {
                        str = Lookup(str, ht);
                        if (str != null)
                            list[i] = str;
                    }
                }
            }
        }
    }
}
