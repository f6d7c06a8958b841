/*
 * Gives a PropertyGrid a right-click menu and supplies a small ISite that forwards service lookups
 * to another provider. The grid builds one of two menus at construction, a ContextMenuStrip when
 * the OS major version is below 6 and a classic ContextMenu otherwise, and both wire to the same
 * click handlers. Before either menu shows, its open event calls PrepareMenu with the flag for
 * that menu, which updates the enabled and checked states from the selected grid item,
 * PropertySort and HelpVisible. Reset goes through the IComponentChangeService found on the grid's
 * Site when there is one, so the change is announced around the reset.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Web.UI.Controls.C1Gauge;
using C1.Web.UI.Design.UITypeEditors;

namespace C1.Shared.Design.C1Gauge
{
    /// <summary>
    /// Site that hands out only services: it has no container, never reports design mode, its Name
    /// is always null and assignments to Name are ignored.
    /// </summary>
    internal class PropertyGridSite : ISite
    {
        private IComponent _component;
        private IServiceProvider _sp;
        /// <summary>
        /// Set while a lookup is in progress, so a provider that asks this same site for a service
        /// during that lookup gets null instead of recursing.
        /// </summary>
        private bool _inGetService;

        internal PropertyGridSite(IServiceProvider sp, IComponent component)
        {
            _component = component;
            _sp = sp;
        }

        /// <summary>
        /// The finally block clears the guard even when the provider throws, so one failed lookup
        /// does not make every later call return null.
        /// </summary>
        public object GetService(Type t)
        {
            object result = null;
            if (!_inGetService)
            {
                try
                {
                    _inGetService = true;
                    result = _sp.GetService(t);
                }
                finally
                {
                    _inGetService = false;
                }
            }
            return result;
        }

        public IComponent Component
        {
            get { return _component; }
        }

        public IContainer Container
        {
            get { return null; }
        }

        public bool DesignMode
        {
            get { return false; }
        }

        public string Name
        {
            get { return null; }
            set { }
        }
    }

    /// <summary>
    /// Context menu offers Reset, Categorized, Alphabetical and Description; Categorized and
    /// Alphabetical set PropertySort, and Description toggles the help pane.
    /// </summary>
    internal class PropertyGridWithContextMenu : PropertyGrid
    {
        public PropertyGridWithContextMenu()
        {
            // Only one menu and its set of item fields is created; the other set stays null, which
            // is why Dispose and PrepareMenu must pick the set that matches the menu in use.
            if (Environment.OSVersion.Version.Major < 6)
            {
                _menuStrip = this.CreateMenuStrip();
                this.ContextMenuStrip = _menuStrip;
            }
            else
            {
                _menu = this.CreateMenu();
                this.ContextMenu = _menu;
            }
        }

        /// <summary>
        /// Both null checks are needed because the constructor creates only one of the two menus.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (_menuStrip != null)
                {
                    _menuStrip.Dispose();
                    _menuStrip = null;
                }
                if (_menu != null)
                {
                    _menu.Dispose();
                    _menu = null;
                }
            }
        }

        private ToolStripMenuItem _resetMenuItem;
        private ToolStripMenuItem _categorizedMenuItem;
        private ToolStripMenuItem _alphabeticMenuItem;
        private ToolStripMenuItem _descriptionMenuItem;
        private ContextMenuStrip _menuStrip;

        /// <summary>
        /// Items are ordered Reset, separator, Categorized, Alphabetical, separator, Description;
        /// the item fields are kept so PrepareMenu can change them before each opening.
        /// </summary>
        private ContextMenuStrip CreateMenuStrip()
        {
            ContextMenuStrip menuStrip = new ContextMenuStrip();
            ToolStripSeparator sep1 = new ToolStripSeparator();
            ToolStripSeparator sep2 = new ToolStripSeparator();

            this._resetMenuItem = new ToolStripMenuItem();
            this._descriptionMenuItem = new ToolStripMenuItem();
            this._categorizedMenuItem = new ToolStripMenuItem();
            this._alphabeticMenuItem = new ToolStripMenuItem();
            menuStrip.Items.AddRange(new ToolStripItem[] {this._resetMenuItem, sep1, 
                                                          this._categorizedMenuItem, this._alphabeticMenuItem, sep2,
                                                          this._descriptionMenuItem});

            this._resetMenuItem.Text = DesignConst.ResetValueMenuItemText;
            this._categorizedMenuItem.Text = DesignConst.CategorizedMenuItemText;
            this._alphabeticMenuItem.Text = DesignConst.AlphabeticMenuItemText;
            this._descriptionMenuItem.Text = DesignConst.DescriptionMenuItemText;

            // Events:
            menuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            this._resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
            this._categorizedMenuItem.Click += new EventHandler(categorizedMenuItem_Click);
            this._alphabeticMenuItem.Click += new EventHandler(alphabeticMenuItem_Click);
            this._descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);

            return menuStrip;
        }

        private MenuItem _resetMenuItem2;
        private MenuItem _categorizedMenuItem2;
        private MenuItem _alphabeticMenuItem2;
        private MenuItem _descriptionMenuItem2;
        private ContextMenu _menu;

        /// <summary>
        /// Mirrors CreateMenuStrip with classic MenuItems in the same order and with the same click
        /// handlers; a MenuItem whose text is "-" is drawn by Windows Forms as a separator line.
        /// </summary>
        private ContextMenu CreateMenu()
        {
            ContextMenu menuStrip = new ContextMenu();
            MenuItem sep1 = new MenuItem();
            MenuItem sep2 = new MenuItem();

            this._resetMenuItem2 = new MenuItem();
            this._descriptionMenuItem2 = new MenuItem();
            this._categorizedMenuItem2 = new MenuItem();
            this._alphabeticMenuItem2 = new MenuItem();

            sep1.Text = "-";    // "Separator", strange, but it's needable
            sep2.Text = "-";    // "Separator", strange, but it's needable
            menuStrip.MenuItems.AddRange(new MenuItem[] {this._resetMenuItem2, sep1, 
                                                          this._categorizedMenuItem2, this._alphabeticMenuItem2, sep2,
                                                          this._descriptionMenuItem2});

            this._resetMenuItem2.Text = DesignConst.ResetValueMenuItemText;
            this._categorizedMenuItem2.Text = DesignConst.CategorizedMenuItemText;
            this._alphabeticMenuItem2.Text = DesignConst.AlphabeticMenuItemText;
            this._descriptionMenuItem2.Text = DesignConst.DescriptionMenuItemText;

            // Events:
            menuStrip.Popup += new System.EventHandler(this.contextMenu2_Popup);
            this._resetMenuItem2.Click += new EventHandler(resetMenuItem_Click);
            this._categorizedMenuItem2.Click += new EventHandler(categorizedMenuItem_Click);
            this._alphabeticMenuItem2.Click += new EventHandler(alphabeticMenuItem_Click);
            this._descriptionMenuItem2.Click += new EventHandler(descriptionMenuItem_Click);

            return menuStrip;
        }

        /// <summary>
        /// Reset is enabled only when a property row is selected. A top-level property, or one
        /// under a category, is checked against SelectedObject; a nested property is checked
        /// against its parent row's value. A selected category row, or no selection, leaves Reset
        /// disabled. When PropertySort is anything other than CategorizedAlphabetical or
        /// Alphabetical, both sort items are left unchecked.
        /// </summary>
        private void PrepareMenu(bool vistaMode)
        {
            bool canReset = false;
            GridItem gi = this.SelectedGridItem;
            if (gi != null && gi.GridItemType == GridItemType.Property)
            {
                GridItem giParent = gi.Parent;
                PropertyDescriptor pd = gi.PropertyDescriptor;
                if (giParent.GridItemType == GridItemType.Root ||
                    giParent.GridItemType == GridItemType.Category)
                {
                    canReset = pd.CanResetValue(this.SelectedObject);
                }
                else if (giParent.GridItemType == GridItemType.Property)
                {
                    // For example, selecting a sub-property of an expanded object property asks
                    // whether it can be reset on that expanded object, not on the grid's selected
                    // object.
                    canReset = pd.CanResetValue(giParent.Value);
                }
            }

            if (!vistaMode)
            {
                _resetMenuItem.Enabled = canReset;
                _categorizedMenuItem.Checked = this.PropertySort == PropertySort.CategorizedAlphabetical;
                _alphabeticMenuItem.Checked = this.PropertySort == PropertySort.Alphabetical;
                _descriptionMenuItem.Checked = this.HelpVisible;
            }
            else
            {
                _resetMenuItem2.Enabled = canReset;
                _categorizedMenuItem2.Checked = this.PropertySort == PropertySort.CategorizedAlphabetical;
                _alphabeticMenuItem2.Checked = this.PropertySort == PropertySort.Alphabetical;
                _descriptionMenuItem2.Checked = this.HelpVisible;
            }
        }

        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            PrepareMenu(false);
        }

        private void contextMenu2_Popup(object sender, System.EventArgs e)
        {
            PrepareMenu(true);
        }

        /// <summary>
        /// Finds the object that owns the selected property in the same way PrepareMenu does. If
        /// the parent row is neither root, category nor property, obj stays null and nothing is
        /// reset, but the grid still refreshes.
        /// </summary>
        private void resetMenuItem_Click(object sender, System.EventArgs e)
        {
            GridItem gi = this.SelectedGridItem;
            if (gi != null && gi.GridItemType == GridItemType.Property)
            {
                GridItem giParent = gi.Parent;
                PropertyDescriptor pd = gi.PropertyDescriptor;
                object owner = this.SelectedObject;

                PropertyDescriptor propertyDescriptor = null;
                object obj = null;

                if (giParent.GridItemType == GridItemType.Root ||
                    giParent.GridItemType == GridItemType.Category)
                {
                    obj = owner;
                }
                else if (giParent.GridItemType == GridItemType.Property)
                {
                    propertyDescriptor = giParent.PropertyDescriptor;
                    obj = giParent.Value;
                }

                if (obj != null)
                {
                    // The service comes from the grid's own Site, not from the selected object.
                    IComponentChangeService changeSrv = this.Site == null ? null :
                        (IComponentChangeService)this.Site.GetService(typeof(IComponentChangeService));
                    if (changeSrv == null)
                        pd.ResetValue(obj);
                    else
                    {
                        // Nested property: the change is announced on the top-level selected
                        // object through the parent property's descriptor, with null old and new
                        // values, because the parent property's value is what changed from the
                        // owner's point of view.
                        if (propertyDescriptor != null)
                        {
                            changeSrv.OnComponentChanging(owner, propertyDescriptor);
                            pd.ResetValue(obj);
                            changeSrv.OnComponentChanged(owner, propertyDescriptor, null, null);
                        }
                        else
                        {
                            // Top-level property: the value is read before and after the reset, so
                            // listeners receive the real old and new values.
                            changeSrv.OnComponentChanging(obj, pd);
                            object oldValue = pd.GetValue(obj);
                            pd.ResetValue(obj);
                            changeSrv.OnComponentChanged(obj, pd, oldValue, pd.GetValue(obj));
                        }
                    }
                }

                // Without a site or change service the value is reset with no change
                // notifications; the grid refreshes in every case.
                this.Refresh();
            }
        }

        private void categorizedMenuItem_Click(object sender, System.EventArgs e)
        {
            this.PropertySort = PropertySort.CategorizedAlphabetical;
        }

        private void alphabeticMenuItem_Click(object sender, System.EventArgs e)
        {
            this.PropertySort = PropertySort.Alphabetical;
        }

        /// <summary>
        /// PrepareMenu reads HelpVisible when the menu next opens, so the Description check mark
        /// follows this toggle.
        /// </summary>
        private void descriptionMenuItem_Click(object sender, System.EventArgs e)
        {
            this.HelpVisible = !this.HelpVisible;
        }
    }
}
