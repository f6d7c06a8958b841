/*
 * Extends the WinForms property grid with a right-click menu that offers Reset, categorized or
 * alphabetical sorting, and a toggle for the description pane. The constructor builds either a
 * ContextMenuStrip or a classic ContextMenu, depending on the OS major version, and both menus
 * share the same click handlers. Just before either menu opens, its items are refreshed from the
 * selected grid item and from the grid's current sort and help settings. Reset acts on the
 * selected property and reports the change through the site's IComponentChangeService when one is
 * available.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Shared.Design.C1Gauge
{
  internal class GaugePropertyGrid : System.Windows.Forms.PropertyGrid
  {
    /// <summary>
    /// Each instance builds only one menu family, so the fields of the other family stay null. Each
    /// menu's open handler passes the flag that makes UpdateMenuItems write only to the set that
    /// exists.
    /// </summary>
    private ContextMenuStrip stripMenu;
    private ContextMenu classicMenu;
    private ToolStripMenuItem resetStripItem;
    private ToolStripMenuItem categorizedStripItem;
    private ToolStripMenuItem alphabeticalStripItem;
    private ToolStripMenuItem descriptionStripItem;
    private MenuItem resetMenuItem;
    private MenuItem categorizedMenuItem;
    private MenuItem alphabeticalMenuItem;
    private MenuItem descriptionMenuItem;

    public GaugePropertyGrid()
    {
      // A major version below 6 selects the ToolStrip-based menu, and 6 or above selects the
      // classic one. For example, a reported version of 6.1 takes the ContextMenu branch.
      if (Environment.OSVersion.Version.Major < 6)
      {
        this.stripMenu = this.CreateContextMenuStrip();
        this.ContextMenuStrip = this.stripMenu;
      }
      else
      {
        this.classicMenu = this.CreateContextMenu();
        this.ContextMenu = this.classicMenu;
      }
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      // The base grid is disposed first. The menus are released only on an explicit Dispose, not
      // during finalization, and each field is nulled so that a repeated call does nothing more.
      if (!disposing)
        return;
      if (this.stripMenu != null)
      {
        this.stripMenu.Dispose();
        this.stripMenu = null;
      }
      if (this.classicMenu == null)
        return;
      this.classicMenu.Dispose();
      this.classicMenu = null;
    }

    private ContextMenuStrip CreateContextMenuStrip()
    {
      ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
      ToolStripSeparator toolStripSeparator1 = new ToolStripSeparator();
      ToolStripSeparator toolStripSeparator2 = new ToolStripSeparator();
      this.resetStripItem = new ToolStripMenuItem();
      this.descriptionStripItem = new ToolStripMenuItem();
      this.categorizedStripItem = new ToolStripMenuItem();
      this.alphabeticalStripItem = new ToolStripMenuItem();
      // The item order fixes the menu layout: Reset, a separator, the two sort items, a separator,
      // then the description toggle.
      contextMenuStrip.Items.AddRange(new ToolStripItem[6]
      {
        this.resetStripItem,
        toolStripSeparator1,
        this.categorizedStripItem,
        this.alphabeticalStripItem,
        toolStripSeparator2,
        this.descriptionStripItem
      });
      this.resetStripItem.Text = GaugeDesignStrings.ResetLabel;
      this.categorizedStripItem.Text = GaugeDesignStrings.CategorizedLabel;
      this.alphabeticalStripItem.Text = GaugeDesignStrings.AlphabeticLabel;
      this.descriptionStripItem.Text = GaugeDesignStrings.DescriptionLabel;
      // Opening fires before the menu is shown, so the enabled and check states are current every
      // time it appears.
      contextMenuStrip.Opening += new CancelEventHandler(this.OnContextMenuStripOpening);
      this.resetStripItem.Click += new System.EventHandler(this.OnResetClick);
      this.categorizedStripItem.Click += new System.EventHandler(this.OnCategorizedClick);
      this.alphabeticalStripItem.Click += new System.EventHandler(this.OnAlphabeticalClick);
      this.descriptionStripItem.Click += new System.EventHandler(this.OnDescriptionClick);
      return contextMenuStrip;
    }

    private ContextMenu CreateContextMenu()
    {
      ContextMenu contextMenu = new ContextMenu();
      MenuItem menuItem1 = new MenuItem();
      MenuItem menuItem2 = new MenuItem();
      this.resetMenuItem = new MenuItem();
      this.descriptionMenuItem = new MenuItem();
      this.categorizedMenuItem = new MenuItem();
      this.alphabeticalMenuItem = new MenuItem();
      // A classic MenuItem whose text is "-" is drawn as a separator, the counterpart of the
      // ToolStripSeparator entries.
      menuItem1.Text = "-";
      menuItem2.Text = "-";
      contextMenu.MenuItems.AddRange(new MenuItem[6]
      {
        this.resetMenuItem,
        menuItem1,
        this.categorizedMenuItem,
        this.alphabeticalMenuItem,
        menuItem2,
        this.descriptionMenuItem
      });
      this.resetMenuItem.Text = GaugeDesignStrings.ResetLabel;
      this.categorizedMenuItem.Text = GaugeDesignStrings.CategorizedLabel;
      this.alphabeticalMenuItem.Text = GaugeDesignStrings.AlphabeticLabel;
      this.descriptionMenuItem.Text = GaugeDesignStrings.DescriptionLabel;
      contextMenu.Popup += new System.EventHandler(this.OnContextMenuPopup);
      this.resetMenuItem.Click += new System.EventHandler(this.OnResetClick);
      this.categorizedMenuItem.Click += new System.EventHandler(this.OnCategorizedClick);
      this.alphabeticalMenuItem.Click += new System.EventHandler(this.OnAlphabeticalClick);
      this.descriptionMenuItem.Click += new System.EventHandler(this.OnDescriptionClick);
      return contextMenu;
    }

    private void UpdateMenuItems(bool classic)
    {
      // Reset stays disabled unless a property row is selected; a category header or an empty
      // selection leaves it off.
      bool enabled = false;
      GridItem selectedGridItem = this.SelectedGridItem;
      if (selectedGridItem != null && selectedGridItem.GridItemType == GridItemType.Property)
      {
        GridItem parent = selectedGridItem.Parent;
        PropertyDescriptor propertyDescriptor = selectedGridItem.PropertyDescriptor;
        // A top-level property, under the root or a category, is tested against the selected
        // object. A nested property, such as a field of an expanded sub-object, is tested against
        // its parent row's value, which is the object that owns it.
        if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
          enabled = propertyDescriptor.CanResetValue(this.SelectedObject);
        else if (parent.GridItemType == GridItemType.Property)
          enabled = propertyDescriptor.CanResetValue(parent.Value);
      }
      if (!classic)
      {
        this.resetStripItem.Enabled = enabled;
        // Only CategorizedAlphabetical checks the categorized item. A plain Categorized or NoSort
        // setting leaves both sort items unchecked.
        this.categorizedStripItem.Checked = this.PropertySort == PropertySort.CategorizedAlphabetical;
        this.alphabeticalStripItem.Checked = this.PropertySort == PropertySort.Alphabetical;
        this.descriptionStripItem.Checked = this.HelpVisible;
      }
      else
      {
        this.resetMenuItem.Enabled = enabled;
        this.categorizedMenuItem.Checked = this.PropertySort == PropertySort.CategorizedAlphabetical;
        this.alphabeticalMenuItem.Checked = this.PropertySort == PropertySort.Alphabetical;
        this.descriptionMenuItem.Checked = this.HelpVisible;
      }
    }

    private void OnContextMenuStripOpening(object sender, CancelEventArgs e)
    {
      this.UpdateMenuItems(false);
    }

    private void OnContextMenuPopup(object sender, System.EventArgs e)
    {
      this.UpdateMenuItems(true);
    }

    private void OnResetClick(object sender, System.EventArgs e)
    {
      GridItem selectedGridItem = this.SelectedGridItem;
      if (selectedGridItem != null && selectedGridItem.GridItemType == GridItemType.Property)
      {
        GridItem parent = selectedGridItem.Parent;
        PropertyDescriptor pd = selectedGridItem.PropertyDescriptor;
        object component = this.SelectedObject;
        PropertyDescriptor propDesc = null;
        object obj = null;
        // obj becomes the owner of the property. That is the selected object for a top-level row,
        // or the parent row's value for a nested row, in which case propDesc holds the parent
        // property.
        if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
          obj = component;
        else if (parent.GridItemType == GridItemType.Property)
        {
          propDesc = parent.PropertyDescriptor;
          obj = parent.Value;
        }
        // Without a site or change service the value is reset with no change notifications.
        if (obj != null && this.Site != null)
        {
          IComponentChangeService service = (IComponentChangeService) this.Site.GetService(typeof (IComponentChangeService));
          if (service != null)
          {
            // A nested reset is reported against the selected component through its parent
            // property, with null old and new values. A top-level reset reports the values read
            // before and after the reset.
            if (propDesc != null)
            {
              service.OnComponentChanging(component, propDesc);
              pd.ResetValue(obj);
              service.OnComponentChanged(component, propDesc, null, null);
            }
            else
            {
              service.OnComponentChanging(obj, pd);
              object oldValue = pd.GetValue(obj);
              pd.ResetValue(obj);
              service.OnComponentChanged(obj, pd, oldValue, pd.GetValue(obj));
            }
          }
          else
            pd.ResetValue(obj);
        }
        else if (obj != null)
          pd.ResetValue(obj);
        // Refresh redraws the grid so the reset value is shown.
        this.Refresh();
      }
    }

    /// <summary>
    /// Setting PropertySort re-sorts the grid at once, and the check marks follow the next time the
    /// menu opens.
    /// </summary>
    private void OnCategorizedClick(object sender, System.EventArgs e)
    {
      this.PropertySort = PropertySort.CategorizedAlphabetical;
    }

    private void OnAlphabeticalClick(object sender, System.EventArgs e)
    {
      this.PropertySort = PropertySort.Alphabetical;
    }

    /// <summary>
    /// Flips the description pane; its check mark follows HelpVisible when the menu next opens.
    /// </summary>
    private void OnDescriptionClick(object sender, System.EventArgs e)
    {
      this.HelpVisible = !this.HelpVisible;
    }
  }
}
