using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using C1.Win.C1Tile.Localization;
using System.Windows.Forms.Design;

namespace C1.Win.C1Tile.Design
{
    /// <summary>
    /// Base collection editor class.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class BaseCollectionEditor : CollectionEditor
    {
        #region Constants

        private static readonly string CategorizedMenuItemText = DesignStrings.Categorized;
        private static readonly string AlphabeticMenuItemText = DesignStrings.Alphabetic;
        private static readonly string ResetValueMenuItemText = DesignStrings.Reset;
        private static readonly string DescriptionMenuItemText = DesignStrings.Description;

        #endregion

        #region Fields

        private CollectionForm _cf;
        private ToolStripMenuItem _resetMenuItem;
        private ToolStripMenuItem _categorizedMenuItem;
        private ToolStripMenuItem _alphabeticMenuItem;
        private ToolStripMenuItem _descriptionMenuItem;
        private ContextMenuStrip _menuStrip;
        private PropertyGrid _pg;
        private Button _duplicateButton;
        private ListBox _listBox;
        private static Image _duplicateButtonImage;
        private static PropertySort _lastUsedPropertySort = PropertySort.CategorizedAlphabetical;
        private static bool _lastUsedHelpVisible = true;
        private ICloneable _itemToClone;

        #endregion

        #region Constructor

        static BaseCollectionEditor()
        {
            // load bitmaps
            Assembly asm = Assembly.GetExecutingAssembly();
            foreach (string name in asm.GetManifestResourceNames())
            {
                // The first resource whose name ends with this suffix is used. If none matches,
                // the image stays null and the button has no image.
                if (name.EndsWith(".DuplicateButtonImage.png"))
                {
                     _duplicateButtonImage = new Bitmap(asm.GetManifestResourceStream(name));
                     break;
                }
            }
        }

        public BaseCollectionEditor(Type type)
            : base(type)
        {
        }

        #endregion

        #region Editor Overrides

        /// <summary>
        /// Handle the design-mode editing of the tile collection.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional contextual
        /// information about the context in which the editing is occurring.</param>
        /// <param name="provider">An IServiceProvider implementation that this editor can use
        /// to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // the base method may be called recursively,
            // store the values used in the base method
            CollectionForm cf_bak = _cf;
            // Nested editors reuse this same instance, and CreateCollectionForm overwrites these
            // fields. Restoring them afterwards gives the outer dialog back its own form and
            // controls.
            ToolStripMenuItem resetMenuItem_bak = _resetMenuItem;
            ToolStripMenuItem categorizedMenuItem_bak = _categorizedMenuItem;
            ToolStripMenuItem alphabeticMenuItem_bak = _alphabeticMenuItem;
            ToolStripMenuItem descriptionMenuItem_bak = _descriptionMenuItem;
            ContextMenuStrip menuStrip_bak = _menuStrip;
            PropertyGrid pg_bak = _pg;
            Button duplicateButton_bak = _duplicateButton;
            ListBox listBox_bak = _listBox;

            object result = base.EditValue(context, provider, value);

            // restore values
            _cf = cf_bak;
            _resetMenuItem = resetMenuItem_bak;
            _categorizedMenuItem = categorizedMenuItem_bak;
            _alphabeticMenuItem = alphabeticMenuItem_bak;
            _descriptionMenuItem = descriptionMenuItem_bak;
            _menuStrip = menuStrip_bak;
            _pg = pg_bak;
            _duplicateButton = duplicateButton_bak;
            _listBox = listBox_bak;
            return result;
        }

        /// <summary>
        /// Create an instance of the CollectionEditor's collection form.
        /// </summary>
        /// <returns>A CollectionForm to use as the collection editor's form.</returns>
        protected override CollectionForm CreateCollectionForm()
        {
            _cf = base.CreateCollectionForm();
            // The dialog is enlarged to 560x405 to leave room for the added button and menu.
            _cf.Size = new Size(560, 405);

            // dialogfont fix
            // http://support.microsoft.com/kb/954715
            _cf.Font = new Font(SystemFonts.DialogFont.Name, _cf.Font.Size, _cf.Font.Style);

            UpdateControls();
            UpdateFormCaption(_cf);

            //  workaround for a memory leak in the base classes
            _cf.VisibleChanged += new EventHandler(FormVisibleChanged);

            return _cf;
        }

        private void FormVisibleChanged(object sender, EventArgs e)
        {
            // The menu is disposed only once and then set to null, so repeated visibility changes
            // do nothing further.
            if (!((Form)sender).Visible && _menuStrip != null)
            {
                _menuStrip.Dispose();
                _menuStrip = null;
            }
        }

        private void UpdateControls()
        {
            // create the duplicate button
            Button dupButton = null;
            if (SupportsItemDuplication())
            {
                dupButton = new Button();
                _duplicateButton = dupButton;
                dupButton.Image = _duplicateButtonImage;
                dupButton.Enabled = false;
                dupButton.Size = new Size(24, 23);
                dupButton.Margin = new Padding(3, 6, 0, 0);
                dupButton.Name = "duplicateButton";
                dupButton.TabIndex = 5;
                dupButton.Click += DuplicateButtonClick;
            }

            // find controls in the form
            Button upButton = null;
            Button downButton = null;
            TableLayoutPanel addRemoveTLP = null;
            _pg = null;
            _listBox = null;
            foreach (Control c in _cf.Controls)
            {
                TableLayoutPanel tlp = c as TableLayoutPanel;
                // The controls are found by their internal names in the base dialog's layout. If a
                // name is not found, the matching feature (tooltip, grid settings, duplicate
                // button) is simply skipped.
                if (tlp != null && tlp.Name == "overArchingTableLayoutPanel")
                {
                    foreach (Control control in tlp.Controls)
                    {
                        if (control.Name == "upButton")
                        {
                            upButton = (Button)control;
                        }
                        else if (control.Name == "downButton")
                        {
                            downButton = (Button)control;
                        }
                        else if (control.Name == "propertyBrowser")
                        {
                            _pg = (PropertyGrid)control;
                        }
                        else if (control.Name == "listbox")
                        {
                            _listBox = (ListBox)control;
                        }
                        else if (control.Name == "addRemoveTableLayoutPanel")
                        {
                            addRemoveTLP = (TableLayoutPanel)control;
                        }
                    }

                    // Without duplication support the scan stops here and no cell of the layout is
                    // changed.
                    if (dupButton == null)
                    {
                        break;
                    }

                    // add the duplicate button
                    tlp.Controls.Add(dupButton, 1, 3);
                    break;
                }
            }

            // tooltips
            ToolTip toolTip = null;

            if (_pg != null)
            {
                // property grid context menu
                _menuStrip = CreateMenuStrip();
                _pg.ContextMenuStrip = _menuStrip;

                // last used settings for the property grid
                _pg.PropertySort = _lastUsedPropertySort;
                _pg.HelpVisible = _lastUsedHelpVisible;
                _pg.ToolbarVisible = false;

                // find property grid's tooltip
                FieldInfo toolStripFi = typeof(PropertyGrid).GetField("toolStrip", BindingFlags.Instance | BindingFlags.NonPublic);
                if (toolStripFi != null)
                {
                    ToolStrip toolStrip = (ToolStrip)toolStripFi.GetValue(_pg);
                    if (toolStrip != null)
                    {
                        PropertyInfo toolTipPropInfo = toolStrip.GetType().GetProperty("ToolTip", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (toolTipPropInfo != null)
                        {
                            toolTip = (ToolTip)toolTipPropInfo.GetValue(toolStrip, null);
                        }
                    }
                }
            }

            // set up tooltips
            if (toolTip != null)
            {
                if (upButton != null)
                {
                    toolTip.SetToolTip(upButton, DesignStrings.MoveItemUp);
                }
                if (downButton != null)
                {
                    toolTip.SetToolTip(downButton, DesignStrings.MoveItemDown);
                }
                if (dupButton != null)
                {
                    toolTip.SetToolTip(dupButton, DesignStrings.DuplicateItem);
                }
            }

            if (dupButton != null)
            {
                // match size and margins with the other buttons
                if (addRemoveTLP != null)
                {
                    int margin = addRemoveTLP.Margin.Top;
                    // Example: a top margin of 3 gives a button margin of (3, 6, 0, 0), and with a
                    // panel height of 29 the button is 23 high.
                    dupButton.Margin = new Padding(margin, margin + margin, 0, 0);
                    if (upButton != null)
                    {
                        dupButton.Size = new Size(upButton.Width, addRemoveTLP.Height - margin - margin);
                    }
                }

                if (_listBox != null)
                {
                    // hook the selection event
                    _listBox.SelectedIndexChanged += new EventHandler(ListBox_SelectedIndexChanged);
                }
            }
        }

        void ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The button is enabled only while an item is selected; an index of -1 disables it.
            _duplicateButton.Enabled = _listBox.SelectedIndex >= 0;
        }

        void DuplicateButtonClick(object sender, EventArgs e)
        {
            int i = _listBox != null ? _listBox.SelectedIndex : -1;
            // Duplication only runs while the form is alive and a row is selected; an index of -1
            // means no selection, and the list box may not have been found in the form.
            if (i >= 0 && !_cf.IsDisposed)
            {
                object obj = _listBox.Items[i];
                // Each list box row wraps the real collection item, which is read back through its
                // "Value" property.
                PropertyInfo pi = obj.GetType().GetProperty("Value");
                if (pi != null)
                {
                    object val = pi.GetValue(obj, null);
                    // The form's non-public CreateAndAddInstance runs the normal add path, so the
                    // copy is created, added and selected just as if the Add button had been
                    // pressed.
                    MethodInfo mi = _cf.GetType().GetMethod("CreateAndAddInstance", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (val is ICloneable && mi != null)
                    {
                        // The field is set only for the duration of the call so that
                        // CreateInstance returns a clone instead of a new object; it is cleared
                        // straight after so later Add clicks create fresh items again.
                        _itemToClone = (ICloneable)val;
                        // trigger the dialog
                        mi.Invoke(_cf, new object[] { typeof(string) });
                        _itemToClone = null;
                    }
                }
            }
        }

        /// <summary>
        /// Called by CreateInstance methods. Creates an instance of the specified type.
        /// </summary>
        /// <param name="itemType">The Type of item to create.</param>
        /// <returns></returns>
        protected override object CreateInstance(Type itemType)
        {
            // clone items created by the Duplicate button
            if (_itemToClone != null)
            {
                // The clone is returned as is, without calling the base class.
                return _itemToClone.Clone();
            }
            return base.CreateInstance(itemType);
        }

        /// <summary>
        /// Gets the object or objects represented by editValue.
        /// </summary>
        /// <param name="instance">The collection being edited. This will be the
        /// instance previously passed into EditValue.</param>
        /// <returns>An array of objects to display in the collection editor.</returns>
        protected override IList GetObjectsFromInstance(object instance)
        {
            // Returns null for a null instance; otherwise a single-item list, because only one
            // instance is edited at a time.
            ArrayList list = null;
            if (instance != null)
            {
                list = new ArrayList();
                list.Add(instance);
            }
            return list;
        }

        /// <summary>
        /// Create the context menu for CollectionEditor's property grid.
        /// </summary>
        /// <returns>The menu, so it can be disposed when the form is hidden.</returns>
        private ContextMenuStrip CreateMenuStrip()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            ToolStripSeparator separator1 = new ToolStripSeparator();
            ToolStripSeparator separator2 = new ToolStripSeparator();

            _resetMenuItem = new ToolStripMenuItem();
            _descriptionMenuItem = new ToolStripMenuItem();
            _categorizedMenuItem = new ToolStripMenuItem();
            _alphabeticMenuItem = new ToolStripMenuItem();

            menu.Items.AddRange(new ToolStripItem[] { _resetMenuItem, separator1, _categorizedMenuItem, _alphabeticMenuItem, separator2, _descriptionMenuItem });

            _resetMenuItem.Text = ResetValueMenuItemText;
            _categorizedMenuItem.Text = CategorizedMenuItemText;
            _alphabeticMenuItem.Text = AlphabeticMenuItemText;
            _descriptionMenuItem.Text = DescriptionMenuItemText;

            // hook the events
            menu.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
            _resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
            _categorizedMenuItem.Click += new EventHandler(categorizedMenuItem_Click);
            _alphabeticMenuItem.Click += new EventHandler(alphabeticMenuItem_Click);
            _descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);

            return menu;
        }

        /// <summary>
        /// Prepare the context menu for the property grid with the appropriate checked radio button.
        /// </summary>
        private void PrepareMenu()
        {
            //  update the state of menu items depending on the state of the _pg
            bool resetEnabled = false;
            GridItem selectedItem = _pg.SelectedGridItem;
            if (selectedItem != null && selectedItem.GridItemType == GridItemType.Property)
            {
                GridItem parent = selectedItem.Parent;
                PropertyDescriptor descriptor = selectedItem.PropertyDescriptor;
                // A property directly under the root or a category belongs to the selected object;
                // a property nested under another property belongs to that parent's value.
                if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
                {
                    resetEnabled = descriptor.CanResetValue(_pg.SelectedObject);
                }
                else if (parent.GridItemType == GridItemType.Property)
                {
                    resetEnabled = descriptor.CanResetValue(parent.Value);
                }
            }

            _resetMenuItem.Enabled = resetEnabled;
            _categorizedMenuItem.Checked = _pg.PropertySort == PropertySort.CategorizedAlphabetical;
            _alphabeticMenuItem.Checked = _pg.PropertySort == PropertySort.Alphabetical;
            _descriptionMenuItem.Checked = _pg.HelpVisible;
        }

        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            PrepareMenu();
        }

        private void resetMenuItem_Click(object sender, EventArgs e)
        {
            GridItem selectedItem = _pg.SelectedGridItem;
            if (selectedItem != null && selectedItem.GridItemType == GridItemType.Property)
            {
                GridItem parent = selectedItem.Parent;
                PropertyDescriptor descriptor = selectedItem.PropertyDescriptor;
                object owner = _pg.SelectedObject;

                PropertyDescriptor ownerDescriptor = null;
                object component = null;
                // parent maybe root or category item
                if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
                {
                    component = owner;
                }
                else if (parent.GridItemType == GridItemType.Property)
                {
                    ownerDescriptor = parent.PropertyDescriptor;
                    component = parent.Value;
                }
                if (component != null)
                {
                    IComponentChangeService cs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                    if (cs != null)
                    {
                        // inform the change service of the change
                        if (ownerDescriptor != null)
                        {
                            cs.OnComponentChanging(owner, ownerDescriptor);
                            descriptor.ResetValue(component);
                            cs.OnComponentChanged(owner, ownerDescriptor, null, null);
                        }
                        else
                        {
                            // A top-level property is reported with its value before and after the
                            // reset, taken around ResetValue.
                            cs.OnComponentChanging(component, descriptor);
                            object oldValue = descriptor.GetValue(component);
                            descriptor.ResetValue(component);
                            cs.OnComponentChanged(component, descriptor, oldValue, descriptor.GetValue(component));
                        }
                    }
                }

                // refresh the property grid
                _pg.Refresh();
            }
        }

        private void categorizedMenuItem_Click(object sender, EventArgs e)
        {
            _pg.PropertySort = PropertySort.CategorizedAlphabetical;
            _lastUsedPropertySort = _pg.PropertySort;
        }

        private void alphabeticMenuItem_Click(object sender, EventArgs e)
        {
            _pg.PropertySort = PropertySort.Alphabetical;
            _lastUsedPropertySort = _pg.PropertySort;
        }

        private void descriptionMenuItem_Click(object sender, EventArgs e)
        {
            _pg.HelpVisible = !_pg.HelpVisible;
            _lastUsedHelpVisible = _pg.HelpVisible;
        }

        protected override bool CanSelectMultipleInstances()
        {
            return false;
        }

        /// <summary>
        /// Modify the caption of the editor form to include the collection name and owner
        /// </summary>
        /// <param name="cf">The editor form</param>
        protected virtual void UpdateFormCaption(Form cf)
        {
            if (Context != null)
            {
                object obj = Context.Instance;
                PropertyDescriptor pd = Context.PropertyDescriptor;
                if (obj != null && pd != null)
                {
                    string owner = obj.GetType().ToString();
                    // Only the type name after the last '.' is kept, for example
                    // "C1.Win.C1Tile.Template" becomes "Template".
                    owner = owner.Substring(owner.LastIndexOf('.') + 1);
                    cf.Text = string.Format(DesignStrings.CollectionEditor, owner, pd.Name);
                }
            }
        }

        /// <summary>
        /// Gets a text representation for a collection item.
        /// </summary>
        /// <param name="value">An item of the collection</param>
        /// <returns>text representation</returns>
        protected override string GetDisplayText(object value)
        {
            if (value != null)
            {
                string name = value.GetType().ToString();
                name = name.Substring(name.LastIndexOf('.') + 1);
                // Items that have a non-empty Name property show it in brackets after the short
                // type name.
                PropertyDescriptor pd = TypeDescriptor.GetProperties(value)["Name"];
                if (pd != null)
                {
                    string val = (string)pd.GetValue(value);
                    if (!string.IsNullOrEmpty(val))
                    {
                        name = string.Format("{0} [{1}]", name, val);
                    }
                }
                return name;
            }
            return base.GetDisplayText(value);
        }

        /// <summary>
        /// Return true if duplicate buttons should be added to the collection forms.
        /// </summary>
        protected virtual bool SupportsItemDuplication()
        {
            return false;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Extracts a suffix number from a given string. If there is no suffix a default value is returned.
        /// </summary>
        /// <param name="s">The string that may contain a number.</param>
        /// <returns>The number in 's' or "" if 's' has no suffix number.</returns>
        protected static string ExtractNumber(string s)
        {
            if (s != null)
            {
                // locate number suffix
                int i = s.Length;
                int l = 0;
                // Digits are scanned from the end of the string. For example, "Group12" gives i=5
                // and l=2, so "12" is returned; "Group" and an empty string give "".
                while (i > 0)
                {
                    char c = s[i - 1];
                    if (c < '0' || c > '9')
                    {
                        break;
                    }
                    --i;
                    ++l;
                }
                if (l > 0)
                {
                    s = s.Substring(i, l);
                    // Japanese UI cultures show the suffix in fullwidth digits.
                    if (DesignStrings.UICulture.Name.StartsWith("ja"))
                    {
                        s = ToFullwidthDigits(s);
                    }
                    return s;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Convert a string containing halfwidth digits to a string containing fullwidth digits.
        /// </summary>
        /// <param name="s">the string to convert</param>
        /// <returns>converted string</returns>
        private static string ToFullwidthDigits(string s)
        {
            char[] chars = s.ToCharArray();
            for (int i = 0; i < chars.Length; ++i)
            {
                // Adding 0xFEE0 moves an ASCII digit to its fullwidth form, for example '1' (0x31)
                // becomes 0xFF11. Only the digits '0' to '9' reach this method.
                chars[i] = (char)((int)chars[i] + 0xfee0);
            }
            return new string(chars);
        }

        #endregion
    }

    /// <summary>
    /// Group items collection editor class.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class GroupCollectionEditor : BaseCollectionEditor
    {
        public GroupCollectionEditor(Type type)
            : base(type)
        {
        }

        #region Editor Overrides

        /// <summary>
        /// Indicates which types of item can be created for the collection being edited.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(C1.Win.C1Tile.Group) };
        }

        /// <summary>
        /// Handle the design-mode editing of the group item collection.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional contextual
        /// information about the context in which the editing is occurring.</param>
        /// <param name="provider">An IServiceProvider implementation that this editor can use
        /// to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object result = base.EditValue(context, provider, value);

            // The groups are taken out of editing mode after the dialog closes, whether it was
            // confirmed or cancelled.
            GroupCollection coll = result as GroupCollection;
            if (coll != null)
            {
                foreach (Group group in coll)
                {
                    group.InCollectionEditor = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the items of the edited collection and marks the groups as being edited.
        /// </summary>
        /// <param name="editValue">The collection being edited.</param>
        /// <returns>An array of the items of the collection.</returns>
        protected override object[] GetItems(object editValue)
        {
            GroupCollection coll = editValue as GroupCollection;
            if (coll != null)
            {
                foreach (Group group in coll)
                {
                    group.InCollectionEditor = true;
                }
            }
            return base.GetItems(editValue);
        }

        /// <summary>
        /// Save the changes to the items.
        /// </summary>
        /// <param name="editValue">The collection being edited.</param>
        /// <param name="value">An array of the new items.</param>
        /// <returns>The new collection object.</returns>
        protected override object SetItems(object editValue, object[] value)
        {
            // New and reordered groups are also flagged, because they may not have gone through
            // GetItems. Every item must be a Group, otherwise this cast throws.
            foreach (object obj in value)
            {
                Group group = (Group)obj;
                group.InCollectionEditor = true;
            }
            return base.SetItems(editValue, value);
        }

        /// <summary>
        /// Creates an Group instance.
        /// </summary>
        /// <param name="itemType">The Type of item to create.</param>
        /// <returns>A new group item instance.</returns>
        protected override object CreateInstance(Type itemType)
        {
            Group group = (Group)base.CreateInstance(itemType);
            if (group != null)
            {
                // A numeric suffix of the generated name gives the text, for example a group named
                // "group3" gets the text formatted with "3"; with no suffix the default new-group
                // text is used.
                string s = ExtractNumber(group.Name);
                if (s.Length > 0)
                {
                    group.Text = string.Format(DesignStrings.GroupX, s);
                }
                else
                {
                    group.Text = DesignStrings.NewGroup;
                }
            }
            return group;
        }

        /// <summary>
        /// Gets a text representation for a group item.
        /// </summary>
        /// <param name="value">An item of the collection</param>
        /// <returns>text representation</returns>
        protected override string GetDisplayText(object value)
        {
            if (value != null)
            {
                Group group = (Group)value;
                return string.Format("{0} [{1}]", group.Name, group.Text);
            }
            return base.GetDisplayText(value);
        }

        #endregion
    }

    /// <summary>
    /// Element items collection editor class.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ElementCollectionEditor : BaseCollectionEditor
    {
        #region Fields

        private Dictionary<ElementCollection, object[]> _prevItems = new Dictionary<ElementCollection, object[]>();
        private bool _canceled;

        #endregion

        #region Constructor

        public ElementCollectionEditor(Type type)
            : base(type)
        {
        }

        #endregion

        #region Editor Overrides

        /// <summary>
        /// Indicates which types of item can be created for the collection being edited.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { 
                typeof(TextElement), 
                typeof(ImageElement), 
                typeof(PanelElement)
            };
        }

        /// <summary>
        /// Called when an item of the collection is being destroyed or updated.
        /// </summary>
        /// <param name="instance">The instance to destroy.</param>
        protected override void DestroyInstance(object instance)
        {
            BaseElement element = instance as BaseElement;
            if (element != null)
            {
                // Elements that are removed or replaced are disposed. Items that are not
                // BaseElement are left as they are.
                element.Dispose();
            }
        }

        /// <summary>
        /// Handle the design-mode editing of the element item collection.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional contextual
        /// information about the context in which the editing is occurring.</param>
        /// <param name="provider">An IServiceProvider implementation that this editor can use
        /// to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object result = base.EditValue(context, provider, value);

            // show changes in the properties grid,
            // but only for the collection editor invoked from there
            if (!_canceled && context is GridItem)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(context)["OwnerGrid"];
                if (pd != null)
                {
                    PropertyGrid pg = pd.GetValue(context) as PropertyGrid;
                    if (pg != null)
                    {
                        PropertyValueChangedEventArgs e = new PropertyValueChangedEventArgs((GridItem)context, null);
                        MethodInfo mi = pg.GetType().GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (mi != null)
                        {
                            mi.Invoke(pg, new object[] { e });
                        }
                    }
                }
            }
            // The flag is reset before the next EditValue so that a cancel in one session does not
            // affect the next one.
            _canceled = false;

            // destroy potential duplicate items stored in _prevItems
            ElementCollection ec = value as ElementCollection;
            object[] oldItems;
            if (ec != null && _prevItems.TryGetValue(ec, out oldItems))
            {
                for (int i = 0; i < oldItems.Length; i++)
                {
                    DestroyInstance(oldItems[i]);
                }
                _prevItems.Remove(ec);
            }

            return result;
        }

        /// <summary>
        /// Gets the items of the edited collection and stores copies of them to allow undo.
        /// </summary>
        /// <param name="editValue">The collection being edited.</param>
        /// <returns>An array of the items of the collection.</returns>
        protected override object[] GetItems(object editValue)
        {
            object[] ar;
            ElementCollection ec = editValue as ElementCollection;
            if (ec == null)
            {
                ar = base.GetItems(editValue);
            }
            else
            {
                ar = new object[ec.Count];
                for (int i = 0; i < ec.Count; i++)
                {
                    ar[i] = ec[i];
                }
                // are we opening the editor?
                object[] oldItems;
                // Copies are taken only on the first call for this collection while the editor is
                // not cancelled; later calls during the same session find an entry and keep the
                // original snapshot.
                if (!_canceled && !_prevItems.TryGetValue(ec, out oldItems))
                {
                    // make copies to allow undo
                    oldItems = new object[ar.Length];
                    for (int i = 0; i < ar.Length; i++)
                    {
                        // Every item must implement ICloneable, otherwise this cast throws when
                        // the editor opens.
                        oldItems[i] = ((ICloneable)ar[i]).Clone();
                    }
                    _prevItems[ec] = oldItems;
                }
            }
            return ar;
        }

        protected override void CancelChanges()
        {
            _canceled = true;
            base.CancelChanges();
        }

        protected override object SetItems(object editValue, object[] value)
        {
            object result = null;
            // On cancel the snapshot replaces the edited items. The collection is cleared first so
            // the live items are not kept next to the restored copies, and the entry is removed so
            // EditValue does not dispose the copies that are now in use.
            if (_canceled)
            {
                ElementCollection ec = editValue as ElementCollection;
                // are we in the element collection editor?
                object[] oldItems;
                if (ec != null && _prevItems.TryGetValue(ec, out oldItems))
                {
                    // remove original values to avoid duplication
                    ec.Clear(true);
                    _prevItems.Remove(ec);

                    // revert to previous values
                    value = oldItems;
                }
            }

            // When the edited elements belong to the default template, the change is reported
            // against the tile control's DefaultTemplate property so that the designer sees the
            // control as modified.
            if (Context != null)
            {
                Template template = Context.Instance as Template;
                if (template != null && template.IsDefault)
                {
                    C1TileControl tc = template.TileControl;
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(tc)["DefaultTemplate"];
                    IComponentChangeService changeService = null;
                    ISite site = tc.Site;
                    if (site != null && site.DesignMode)
                    {
                        changeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
                    }
                    if (pd != null && changeService != null)
                    {
                        // If OnComponentChanging throws, for example because the change is
                        // refused, the error is shown and the items are not set inside the change
                        // notification. result stays null, so the plain SetItems below still
                        // applies them.
                        bool error = false;
                        try
                        {
                            changeService.OnComponentChanging(tc, pd);
                        }
                        catch (Exception ex)
                        {
                            error = true;
                            IUIService srv = (IUIService)site.GetService(typeof(IUIService));
                            if (srv != null)
                            {
                                srv.ShowError(ex);
                            }
                        }
                        if (!error)
                        {
                            result = base.SetItems(editValue, value);
                            changeService.OnComponentChanged(tc, pd, null, null);
                        }
                    }
                }
            }
            // This runs when there is no default template context, when no change service is
            // available, or when OnComponentChanging failed.
            if (result == null)
            {
                result = base.SetItems(editValue, value);
            }
            return result;
        }

        /// <summary>
        /// Gets a text representation for a element item.
        /// </summary>
        /// <param name="value">An item of the collection</param>
        /// <returns>text representation</returns>
        protected override string GetDisplayText(object value)
        {
            BaseElement be = value as BaseElement;
            if (be != null)
            {
                string name = be.GetType().ToString();
                name = name.Substring(name.LastIndexOf('.') + 1);
                if (!string.IsNullOrEmpty(be.Description))
                {
                    name = string.Format("{0} [{1}]", name, be.Description);
                }
                return name;
            }
            return base.GetDisplayText(value);
        }

        protected override bool SupportsItemDuplication()
        {
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Slide items collection editor class.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class SlideCollectionEditor : BaseCollectionEditor
    {
        #region Members

        private Dictionary<SlideCollection, object[]> _prevItems = new Dictionary<SlideCollection, object[]>();
        private bool _canceled;

        #endregion

        #region Constructor

        public SlideCollectionEditor(Type type)
            : base(type)
        {
        }

        #endregion

        #region Editor Overrides

        /// <summary>
        /// Indicates which types of item can be created for the collection being edited.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(Slide) };
        }

        /// <summary>
        /// Called when an item of the collection is being destroyed or updated.
        /// </summary>
        /// <param name="instance">The instance to destroy.</param>
        protected override void DestroyInstance(object instance)
        {
            Slide slide = instance as Slide;
            if (slide != null)
            {
                // Slides that are removed or replaced are disposed. Items that are not Slide are
                // left as they are.
                slide.Dispose();
            }
        }

        /// <summary>
        /// Handle the design-mode editing of the slide item collection.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional contextual
        /// information about the context in which the editing is occurring.</param>
        /// <param name="provider">An IServiceProvider implementation that this editor can use
        /// to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object result = base.EditValue(context, provider, value);

            // show changes in the properties grid,
            // but only for the collection editor invoked from there
            if (!_canceled && context is GridItem)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(context)["OwnerGrid"];
                if (pd != null)
                {
                    PropertyGrid pg = pd.GetValue(context) as PropertyGrid;
                    if (pg != null)
                    {
                        PropertyValueChangedEventArgs e = new PropertyValueChangedEventArgs((GridItem)context, null);
                        MethodInfo mi = pg.GetType().GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (mi != null)
                        {
                            mi.Invoke(pg, new object[] { e });
                        }
                    }
                }
            }
            // The flag is reset before the next EditValue so that a cancel in one session does not
            // affect the next one.
            _canceled = false;

            // destroy potential duplicate items stored in _prevItems
            SlideCollection sc = value as SlideCollection;
            object[] oldItems;
            if (sc != null && _prevItems.TryGetValue(sc, out oldItems))
            {
                for (int i = 0; i < oldItems.Length; i++)
                {
                    DestroyInstance(oldItems[i]);
                }
                _prevItems.Remove(sc);
            }

            return result;
        }

        /// <summary>
        /// Gets the items of the edited collection and stores copies of them to allow undo.
        /// </summary>
        /// <param name="editValue">The collection being edited.</param>
        /// <returns>An array of the items of the collection.</returns>
        protected override object[] GetItems(object editValue)
        {
            object[] ar;
            SlideCollection sc = editValue as SlideCollection;
            if (sc == null)
            {
                ar = base.GetItems(editValue);
            }
            else
            {
                ar = new object[sc.Count];
                for (int i = 0; i < sc.Count; i++)
                {
                    ar[i] = sc[i];
                }
                // are we opening the editor?
                object[] oldItems;
                // Copies are taken only on the first call for this collection while the editor is
                // not cancelled; later calls during the same session find an entry and keep the
                // original snapshot.
                if (!_canceled && !_prevItems.TryGetValue(sc, out oldItems))
                {
                    // make copies to allow undo
                    oldItems = new object[ar.Length];
                    for (int i = 0; i < ar.Length; i++)
                    {
                        // Every slide must implement ICloneable, otherwise this cast throws when
                        // the editor opens.
                        oldItems[i] = ((ICloneable)ar[i]).Clone();
                    }
                    _prevItems[sc] = oldItems;
                }
            }
            return ar;
        }

        protected override void CancelChanges()
        {
            _canceled = true;
            base.CancelChanges();
        }

        protected override object SetItems(object editValue, object[] value)
        {
            object result = null;
            // On cancel the snapshot replaces the edited slides. The collection is cleared first
            // so the live slides are not kept next to the restored copies, and the entry is
            // removed so EditValue does not dispose the copies that are now in use.
            if (_canceled)
            {
                SlideCollection sc = editValue as SlideCollection;
                // are we in the slide collection editor?
                object[] oldItems;
                if (sc != null && _prevItems.TryGetValue(sc, out oldItems))
                {
                    // remove original values to avoid duplication
                    sc.Clear(true);
                    _prevItems.Remove(sc);

                    // revert to previous values
                    value = oldItems;
                }
            }

            // notify the change service about the change of the default template
            if (Context != null)
            {
                Template template = Context.Instance as Template;
                if (template != null && template.IsDefault)
                {
                    C1TileControl tc = template.TileControl;
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(tc)["DefaultTemplate"];
                    IComponentChangeService changeService = null;
                    ISite site = tc.Site;
                    if (site != null && site.DesignMode)
                    {
                        changeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
                    }
                    if (pd != null && changeService != null)
                    {
                        // If OnComponentChanging throws, the error is shown and the items are not
                        // set inside the change notification. result stays null, so the plain
                        // SetItems below still applies them.
                        bool error = false;
                        try
                        {
                            changeService.OnComponentChanging(tc, pd);
                        }
                        catch (Exception ex)
                        {
                            error = true;
                            IUIService srv = (IUIService)site.GetService(typeof(IUIService));
                            if (srv != null)
                            {
                                srv.ShowError(ex);
                            }
                        }
                        if (!error)
                        {
                            result = base.SetItems(editValue, value);
                            changeService.OnComponentChanged(tc, pd, null, null);
                        }
                    }
                }
            }
            // This runs when there is no default template context, when no change service is
            // available, or when OnComponentChanging failed.
            if (result == null)
            {
                result = base.SetItems(editValue, value);
            }
            return result;
        }

        /// <summary>
        /// Gets a text representation for a slide item.
        /// </summary>
        /// <param name="value">An item of the collection</param>
        /// <returns>text representation</returns>
        protected override string GetDisplayText(object value)
        {
            Slide be = value as Slide;
            if (be != null)
            {
                string name = be.GetType().ToString();
                name = name.Substring(name.LastIndexOf('.') + 1);
                if (!string.IsNullOrEmpty(be.Description))
                {
                    name = string.Format("{0} [{1}]", name, be.Description);
                }
                return name;
            }
            return base.GetDisplayText(value);
        }

        protected override bool SupportsItemDuplication()
        {
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Data mapping collection editor class.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class MappingCollectionEditor : BaseCollectionEditor
    {
        public MappingCollectionEditor(Type type)
            : base(type)
        {
        }

        #region Editor Overrides

        /// <summary>
        /// Indicates which types of item can be created for the collection being edited.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(PropertyMapping) };
        }

        /// <summary>
        /// Gets a text representation for a data mapping item.
        /// </summary>
        /// <param name="value">An item of the collection</param>
        /// <returns>text representation</returns>
        protected override string GetDisplayText(object value)
        {
            if (value != null)
            {
                PropertyMapping m = (PropertyMapping)value;
                // An empty DataField is shown as "*". DataField must not be null, because its
                // Length is read here.
                return string.Format("[{0}] -> [{1}]", (m.DataField.Length > 0 ? m.DataField : "*"), m.TileProperty);
            }
            return base.GetDisplayText(value);
        }

        protected override bool SupportsItemDuplication()
        {
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Template collection editor class.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class TemplateCollectionEditor : BaseCollectionEditor
    {
        public TemplateCollectionEditor(Type type)
            : base(type)
        {
        }

        #region Editor Overrides

        /// <summary>
        /// Indicates which types of item can be created for the collection being edited.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(Template) };
        }

        /// <summary>
        /// Creates a Template instance.
        /// </summary>
        /// <param name="itemType">The Type of item to create.</param>
        /// <returns>A new Template instance.</returns>
        protected override object CreateInstance(Type itemType)
        {
            Template template = (Template)base.CreateInstance(itemType);
            if (template != null)
            {
                // A numeric suffix of the template name gives the description, for example
                // "template2" uses "2"; with no suffix the default new-template text is used.
                string s = ExtractNumber(template.Name);
                if (s.Length > 0)
                {
                    template.Description = string.Format(DesignStrings.TemplateX, s);
                }
                else
                {
                    template.Description = DesignStrings.NewTemplate;
                }
            }
            return template;
        }

        /// <summary>
        /// Gets a text representation for a template item.
        /// </summary>
        /// <param name="value">An item of the collection</param>
        /// <returns>text representation</returns>
        protected override string GetDisplayText(object value)
        {
            if (value != null)
            {
                Template p = (Template)value;
                return string.Format("{0} [{1}]", p.Name, p.Description);
            }
            return base.GetDisplayText(value);
        }

        protected override bool SupportsItemDuplication()
        {
            return true;
        }

        #endregion
    }
}
