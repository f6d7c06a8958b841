/*
 * Supplies localized text for designer attributes and Windows Forms controls from four lookup
 * tables. All four tables are built together, for the current UI culture, on the first lookup of
 * any kind. The two attribute classes resolve their description and category through LocalizedText
 * and keep the original string when no translation exists. For forms, LocalizeControlHierarchy
 * picks a per-form table by the control's name and then by each Control-derived base type name.
 * LocalizeControlProperties then walks the control tree, replacing Text, tooltips, menu items,
 * column headers and similar strings whose current value is a key in that table; unmatched strings
 * stay as they are.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
namespace C1.Util.Localization
{
    #region Attributes

    /// <summary>
    /// Holds a lookup key and swaps in the localized description the first time Description is
    /// read.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class C1DescriptionAttribute : DescriptionAttribute
    {
        public C1DescriptionAttribute(string key)
        {
            // With only a key, the key itself serves as the description until a translation is
            // found.
            _key = key;
            DescriptionValue = key;
        }

        /// <summary>
        /// The given description is the fallback shown when the key has no translation.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
        {
            _key = key;
            DescriptionValue = description;
        }

        public override string Description
        {
            get
            {
                // Lookup happens once: clearing _key afterwards makes later reads return
                // DescriptionValue directly, even when no translation was found.
                if (_key != null)
                {
                    string localizedDescription = LocalizedText.GetDescription(_key);
                    if (localizedDescription != null)
                        DescriptionValue = localizedDescription;
                    _key = null;
                }
                return base.Description;
            }
        }

        /// <summary>
        /// Non-null only while the translation lookup is still pending.
        /// </summary>
        private string _key;
    }

    [AttributeUsage(AttributeTargets.All)]
    internal sealed class C1CategoryAttribute : CategoryAttribute
    {
        public C1CategoryAttribute(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Returning the name unchanged keeps the untranslated category when the table has no entry
        /// for it.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            string localizedCategory = LocalizedText.GetCategory(value);
            return (localizedCategory == null) ? value : localizedCategory;
        }
    }

    #endregion Attributes

    //
    // This is a static class that provides utilities for the localization of .NET controls.
    //
    internal class LocalizedText
    {
        #region Attributes localization

        /// <summary>
        /// Returns null rather than the key when there is no entry; the first call of any lookup
        /// builds all tables through InitTables.
        /// </summary>
        internal static string GetDescription(string value)
        {
            if (_descriptionTable == null)
                InitTables();
            return (string)_descriptionTable[value];
        }

        internal static string GetCategory(string value)
        {
            if (_categoryTable == null)
                InitTables();
            return (string)_categoryTable[value];
        }

        #endregion Attributes localization

        #region Resources localization

        /// <summary>
        /// Unlike the description and category lookups, this falls back to the input itself, so
        /// GetText("Open") returns "Open" when no entry exists.
        /// </summary>
        internal static string GetText(string value)
        {
            if (_stringTable == null)
                InitTables();
            string localizedText = (string)_stringTable[value];
            return (localizedText == null) ? value : localizedText;
        }

        /// <summary>
        /// Applies only the table keyed exactly by target.Name; base types are not searched, and
        /// nothing happens without an entry.
        /// </summary>
        internal static void LocalizeNamedControl(Control target, System.ComponentModel.IContainer components)
        {
            if (_formsHashtable == null)
                InitTables();
            if (_formsHashtable != null && _formsHashtable.Contains(target.Name))
            {
                Hashtable localizationTable = (Hashtable)_formsHashtable[target.Name];
                LocalizeControlProperties(target, components, localizationTable);
            }
        }

        /// <summary>
        /// Tries target.Name first, then the namespace-less name of each Control-derived base type.
        /// For Ns.MyPanel : Ns.BasePanel : UserControl the keys are the control's name,
        /// "BasePanel", "UserControl", "ContainerControl", "ScrollableControl" and "Control". Every
        /// matching table is applied in that order.
        /// </summary>
        internal static void LocalizeControlHierarchy(Control target, System.ComponentModel.IContainer components, params object[] collections)
        {
            if (_formsHashtable == null)
                InitTables();
            if (_formsHashtable != null)
            {
                Type t = target.GetType();
                string key = target.Name;

                while (true)
                {
                    if (_formsHashtable.Contains(key))
                    {
                        Hashtable localizationTable = (Hashtable)_formsHashtable[key];
                        LocalizeControlProperties(target, components, localizationTable);

                        // extra string collections
                        if (collections != null)
                        {
                            // Extra objects such as context menus, list column headers, file
                            // dialogs or string lists are translated with each matching table as
                            // well.
                            foreach (object obj in collections)
                                LocalizeExtra(obj, localizationTable);
                        }
                    }

                    // The walk ends once the base type is no longer a Control, e.g. after Control
                    // comes Component.
                    t = t.BaseType;

                    if (!typeof(Control).IsAssignableFrom(t))
                        break;

                    // "System.Windows.Forms.UserControl" with namespace "System.Windows.Forms"
                    // yields the key "UserControl".
                    key = t.FullName.Replace(t.Namespace + ".", string.Empty);
                }
            }
        }

        /// <summary>
        /// Passes null for the extra collections, which the loop above skips.
        /// </summary>
        internal static void LocalizeControlAndChildren(Control target, System.ComponentModel.IContainer components)
        {
            LocalizeControlHierarchy(target, components, null);
        }

        /// <summary>
        /// Every translation matches on the current text: TranslateText looks the displayed string
        /// up in the table, so a property changes only when its value equals a key. The same table
        /// and container are passed down to all child controls.
        /// </summary>
        internal static void LocalizeControlProperties(Control target, System.ComponentModel.IContainer components, Hashtable localizationTable)
        {
            // control.Text
            string localizedText = TranslateText(target.Text, localizationTable);

            if (localizedText != null)
                target.Text = localizedText;

            // control's contextmenu items
            if (target.ContextMenuStrip != null)
                LocalizeToolStripItems(target.ContextMenuStrip.Items, localizationTable);

            // get tooltip added to usercontrol components
            if (target is System.Windows.Forms.UserControl && components == null)
            {
                // For a UserControl with no container supplied, ToolTip fields are found by
                // reflection over its non-public instance fields and gathered into a new
                // Container, so that the tooltip loop below can process them.
                FieldInfo[] fields = target.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (FieldInfo fi in fields)
                {
                    if (fi.FieldType == typeof(System.Windows.Forms.ToolTip))
                    {
                        System.Windows.Forms.ToolTip tooltip = fi.GetValue(target) as System.Windows.Forms.ToolTip;
                        // The container is created on the first ToolTip field found, so components
                        // stays null when there is none.
                        if (components == null)
                            components = new System.ComponentModel.Container();

                        components.Add(tooltip);
                    }
                }
            }

            // component (for tooltips)
            if (components != null)
            {
                // Each ToolTip in the container holds a per-control text, which is read for this
                // target, translated and written back.
                foreach (System.ComponentModel.IComponent comp in components.Components)
                {
                    System.Windows.Forms.ToolTip tooltip = comp as System.Windows.Forms.ToolTip;
                    if (tooltip != null)
                    {
                        localizedText = tooltip.GetToolTip(target);
                        localizedText = TranslateText(localizedText, localizationTable);
                        if (localizedText != null)
                            tooltip.SetToolTip(target, localizedText);
                    }
                }
            }

            // Angle brackets in the already translated text mark the link part of a LinkLabel.
            if (target is System.Windows.Forms.LinkLabel)
            {
                localizedText = target.Text;

                System.Windows.Forms.LinkLabel label = null;
                if (target is System.Windows.Forms.LinkLabel)
                    label = (System.Windows.Forms.LinkLabel)target;

                // Only the first '<' and first '>' count. For "Visit <site> now" they are at 6 and
                // 11; after removing both, the text is "Visit site now" and LinkArea(6, 4) covers
                // "site".
                int linkAreaIndex1 = localizedText.IndexOf('<');
                int linkAreaIndex2 = localizedText.IndexOf('>');
                if ((linkAreaIndex1 > -1) && linkAreaIndex2 > -1 && linkAreaIndex2 > linkAreaIndex1)
                {
                    localizedText = localizedText.Replace("<", "");
                    localizedText = localizedText.Replace(">", "");
                    label.Text = localizedText;
                    label.LinkArea = new LinkArea(linkAreaIndex1, linkAreaIndex2 - linkAreaIndex1 - 1);
                }
                else
                {
                    // Without a valid bracket pair, the whole text becomes the link.
                    label.LinkArea = new LinkArea(0, localizedText.Length);
                }
            }

            // ToolStrip
            if (target is System.Windows.Forms.ToolStrip)
            {
                // Top-level items get Text and ToolTipText translated, while their drop-down
                // children get Text only, through LocalizeToolStripItems.
                foreach (ToolStripItem item in ((System.Windows.Forms.ToolStrip)target).Items)
                {
                    // text
                    localizedText = TranslateText(item.Text, localizationTable);
                    if (localizedText != null)
                        item.Text = localizedText;

                    // tooltiptext
                    localizedText = TranslateText(item.ToolTipText, localizationTable);
                    if (localizedText != null)
                        item.ToolTipText = localizedText;

                    // subitem
                    ToolStripDropDownItem drop = item as ToolStripDropDownItem;
                    if (drop != null)
                        LocalizeToolStripItems(drop.DropDownItems, localizationTable);
                }
            }

            // The static type ToolStripItemCollection selects that overload, which also reaches
            // tooltips of nested items and string entries of ToolStripComboBox items.
            if (target is System.Windows.Forms.ToolStrip)
                LocalizeExtra(((System.Windows.Forms.ToolStrip)target).Items, localizationTable);

            if (target is System.Windows.Forms.StatusStrip)
                LocalizeExtra(((System.Windows.Forms.StatusStrip)target).Items, localizationTable);

            // TabPage
            if (target is System.Windows.Forms.TabPage)
            {
                System.Windows.Forms.TabPage tmp = (System.Windows.Forms.TabPage)target;
                localizedText = TranslateText(tmp.ToolTipText, localizationTable);
                if (localizedText != null)
                    tmp.ToolTipText = localizedText;
            }

            // MainMenuStrip
            if (target is System.Windows.Forms.Form)
            {
                // A form's main menu is reached through MainMenuStrip.
                if (((System.Windows.Forms.Form)target).MainMenuStrip != null)
                    LocalizeToolStripItems(((System.Windows.Forms.Form)target).MainMenuStrip.Items, localizationTable);
            }

            // The cast selects the DataGridView overload, which translates column header text.
            if (target is System.Windows.Forms.DataGridView)
                LocalizeExtra(target as System.Windows.Forms.DataGridView, localizationTable);

            // Children are localized from this same table; tables keyed by a child's own name are
            // not consulted here.
            foreach (Control ctrl in target.Controls)
                LocalizeControlProperties(ctrl, components, localizationTable);
        }

        /// <summary>
        /// Translates Text only, recursing through drop-down items; tooltips are left unchanged.
        /// </summary>
        internal static void LocalizeToolStripItems(ToolStripItemCollection items, Hashtable localizationTable)
        {
            foreach (ToolStripItem item in items)
            {
                // text
                string localizedText = TranslateText(item.Text, localizationTable);
                if (localizedText != null)
                    item.Text = localizedText;

                // subitem
                ToolStripItemCollection subItem = (item as ToolStripDropDownItem) == null ? null : ((ToolStripDropDownItem)item).DropDownItems;
                if (subItem != null)
                    LocalizeToolStripItems(subItem, localizationTable);
            }
        }

        /// <summary>
        /// Dispatches an untyped extra object to the matching overload. An object can match several
        /// branches: a ColumnHeaderCollection is also an IList, but the IList pass changes only
        /// entries that are strings.
        /// </summary>
        private static void LocalizeExtra(object target, Hashtable localizationTable)
        {
            if (target is System.Windows.Forms.ContextMenuStrip)
                LocalizeToolStripItems(((System.Windows.Forms.ContextMenuStrip)target).Items, localizationTable);

            if (target is System.Windows.Forms.ListView.ColumnHeaderCollection)
                LocalizeExtra((System.Windows.Forms.ListView.ColumnHeaderCollection)target, localizationTable);

            if (target is System.Windows.Forms.FileDialog)
                LocalizeExtra((System.Windows.Forms.FileDialog)target, localizationTable);

            if (target is IList)
                LocalizeExtra((IList)target, localizationTable);
        }

        /// <summary>
        /// Only the Text of each column header is translated.
        /// </summary>
        private static void LocalizeExtra(System.Windows.Forms.ListView.ColumnHeaderCollection items, Hashtable localizationTable)
        {
            if (items != null)
            {
                foreach (ColumnHeader item in items)
                {
                    // localize text
                    string localizedString = TranslateText(item.Text, localizationTable);
                    if (localizedString != null)
                        item.Text = localizedString;
                }
            }
        }

        /// <summary>
        /// Title and Filter are each looked up as whole strings, so a filter such as "Text
        /// files|*.txt" must appear in the table exactly.
        /// </summary>
        private static void LocalizeExtra(System.Windows.Forms.FileDialog dlg, Hashtable localizationTable)
        {
            if (dlg != null)
            {
                // localize Title
                string localizedString = TranslateText(dlg.Title, localizationTable);
                if (localizedString != null)
                    dlg.Title = localizedString;

                // localize Filter
                localizedString = TranslateText(dlg.Filter, localizationTable);
                if (localizedString != null)
                    dlg.Filter = localizedString;
            }
        }

        /// <summary>
        /// Only HeaderText is translated; other column properties are left alone.
        /// </summary>
        private static void LocalizeExtra(System.Windows.Forms.DataGridView dgv, Hashtable localizationTable)
        {
            if (dgv != null && dgv.Columns != null)
            {
                foreach (System.Windows.Forms.DataGridViewColumn dc in dgv.Columns)
                {
                    // localize HeaderText
                    string localizedString = TranslateText(dc.HeaderText, localizationTable);
                    if (localizedString != null)
                        dc.HeaderText = localizedString;
                }
            }
        }

        /// <summary>
        /// Covers Text, ToolTipText, nested drop-down items and the string items of
        /// ToolStripComboBox.
        /// </summary>
        private static void LocalizeExtra(ToolStripItemCollection items, Hashtable localizationTable)
        {
            if (items != null)
            {
                foreach (ToolStripItem item in items)
                {
                    // text
                    string localizedText = TranslateText(item.Text, localizationTable);
                    if (localizedText != null)
                        item.Text = localizedText;

                    // tooltiptext
                    localizedText = TranslateText(item.ToolTipText, localizationTable);
                    if (localizedText != null)
                        item.ToolTipText = localizedText;

                    // subitem
                    if (item is ToolStripDropDownItem)
                        LocalizeExtra(((ToolStripDropDownItem)item).DropDownItems, localizationTable);
                    else if (item is ToolStripComboBox)
                        LocalizeExtra(((ToolStripComboBox)item).Items, localizationTable); // adopt for string list
                }
            }
        }

        /// <summary>
        /// A null or empty text returns null without touching the table, which also keeps a null
        /// key away from the Hashtable indexer. A missing key returns null, and every caller treats
        /// null as "keep the current value".
        /// </summary>
        internal static string TranslateText(string text, Hashtable localizationTable)
        {
            return string.IsNullOrEmpty(text) ? null : (string)localizationTable[text];
        }

        /// <summary>
        /// Replaces string entries in place by index; non-string entries and read-only lists are
        /// left unchanged.
        /// </summary>
        private static void LocalizeExtra(IList items, Hashtable localizationTable)
        {
            if (items != null && !items.IsReadOnly)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    string s = items[i] as string;
                    if (s != null)
                    {
                        s = TranslateText(s, localizationTable);
                        if (s != null)
                            items[i] = s;
                    }
                }
            }
        }

        #endregion Localization

        #region private methods
        /// <summary>
        /// Builds all four tables for the culture name, e.g. "de-DE". Nothing in this class resets
        /// the tables, so a later change of CurrentUICulture is not picked up.
        /// </summary>
        private static void InitTables()
        {
            CultureInfo uiculture = System.Globalization.CultureInfo.CurrentUICulture;
            _descriptionTable = new Hashtable();
            _categoryTable = new Hashtable();
            _stringTable = new Hashtable();
            _formsHashtable = new Hashtable();
            LocalizationTables.PopulateStrings(_descriptionTable, _categoryTable, _stringTable, _formsHashtable, uiculture.Name);
        }
        #endregion

        #region Attributes localization

        /// <summary>
        /// Hashtable for Description Attribute key and localized values
        /// </summary>
        private static Hashtable _descriptionTable;

        /// <summary>
        /// Hashtable for Category Attribute key and localized values
        /// </summary>
        private static Hashtable _categoryTable;

        #endregion Attributes localization

        #region Resources localization

        /// <summary>
        /// Hashtable for general string resources key and localized values
        /// </summary>
        private static Hashtable _stringTable;

        /// <summary>
        /// Hashtable for resource string key and localized values
        /// </summary>
        private static Hashtable _formsHashtable;

        #endregion Localization
    }

}
