/*
 * A PropertyGrid with its own context menu that offers Reset value, Categorized and Alphabetical
 * sorting, and a toggle for the description pane. The constructor builds either a ToolStrip-based
 * menu (OS major version below 6) or a classic ContextMenu (6 and later), so each instance has
 * only one of them. Both menus share the same click handlers. Their opening events call
 * PrepareMenu with a flag naming which item set to update before the menu shows.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Shared.Design.C1Gauge
{
	internal class PropertyGridWithContextMenu : PropertyGrid
	{
		/// <summary>
		/// There are two parallel item sets: the ToolStrip items are used when _menuStrip exists,
		/// and the MenuItem fields ending in 2 are used when _menu exists; the other set stays
		/// null.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem _resetMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _categorizedMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _alphabeticMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _descriptionMenuItem;
		private System.Windows.Forms.ContextMenuStrip _menuStrip;
		private System.Windows.Forms.MenuItem _resetMenuItem2;
		private System.Windows.Forms.MenuItem _categorizedMenuItem2;
		private System.Windows.Forms.MenuItem _alphabeticMenuItem2;
		private System.Windows.Forms.MenuItem _descriptionMenuItem2;
		private System.Windows.Forms.ContextMenu _menu;

		public PropertyGridWithContextMenu()
			: base()
		{
			// A Version.Major below 6 selects the ToolStrip menu, and 6 or above selects the
			// classic ContextMenu; for example, major 5 gives _menuStrip and major 10 gives _menu.
			if (System.Environment.OSVersion.Version.Major < 6)
			{
				_menuStrip = CreateMenuStrip();
				ContextMenuStrip = _menuStrip;
			}
			else
			{
				_menu = CreateMenu();
				ContextMenu = _menu;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Only the menu this instance created is non-null, so at most one menu is disposed;
			// clearing the fields makes a repeated Dispose skip them.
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

		private ContextMenuStrip CreateMenuStrip()
		{
			System.Windows.Forms.ContextMenuStrip menu;
			System.Windows.Forms.ToolStripItem[] items;
			System.Windows.Forms.ToolStripSeparator separator1;
			System.Windows.Forms.ToolStripSeparator separator2;

			menu = new ContextMenuStrip();
			separator1 = new System.Windows.Forms.ToolStripSeparator();
			separator2 = new System.Windows.Forms.ToolStripSeparator();
			_resetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			_descriptionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			_categorizedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			_alphabeticMenuItem = new System.Windows.Forms.ToolStripMenuItem();

			// The array order defines the menu: reset, separator, the two sort choices, separator,
			// description toggle.
			items = new System.Windows.Forms.ToolStripItem[]{_resetMenuItem, separator1, _categorizedMenuItem, _alphabeticMenuItem, separator2, _descriptionMenuItem};
			menu.Items.AddRange(items);
			_resetMenuItem.Text = DesignConst.ResetValueMenuItemText;
			_categorizedMenuItem.Text = DesignConst.CategorizedMenuItemText;
			_alphabeticMenuItem.Text = DesignConst.AlphabeticMenuItemText;
			_descriptionMenuItem.Text = DesignConst.DescriptionMenuItemText;

			menu.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
			_resetMenuItem.Click += new System.EventHandler(resetMenuItem_Click);
			_categorizedMenuItem.Click += new System.EventHandler(categorizedMenuItem_Click);
			_alphabeticMenuItem.Click += new System.EventHandler(alphabeticMenuItem_Click);
			_descriptionMenuItem.Click += new System.EventHandler(descriptionMenuItem_Click);
			
			return menu;
		}

		private ContextMenu CreateMenu()
		{
			System.Windows.Forms.ContextMenu menu;
			System.Windows.Forms.MenuItem[] items;
			System.Windows.Forms.MenuItem separator1;
			System.Windows.Forms.MenuItem separator2;

			menu = new System.Windows.Forms.ContextMenu();
			separator1 = new System.Windows.Forms.MenuItem();
			separator2 = new System.Windows.Forms.MenuItem();
			_resetMenuItem2 = new System.Windows.Forms.MenuItem();
			_descriptionMenuItem2 = new System.Windows.Forms.MenuItem();
			_categorizedMenuItem2 = new System.Windows.Forms.MenuItem();
			_alphabeticMenuItem2 = new System.Windows.Forms.MenuItem();

			// WinForms shows a MenuItem whose text is a single dash as a separator line.
			separator1.Text = "-";
			separator2.Text = "-";

			items = new System.Windows.Forms.MenuItem[]{_resetMenuItem2, separator1, _categorizedMenuItem2, _alphabeticMenuItem2, separator2, _descriptionMenuItem2};
			menu.MenuItems.AddRange(items);
			_resetMenuItem2.Text = DesignConst.ResetValueMenuItemText;
			_categorizedMenuItem2.Text = DesignConst.CategorizedMenuItemText;
			_alphabeticMenuItem2.Text = DesignConst.AlphabeticMenuItemText;
			_descriptionMenuItem2.Text = DesignConst.DescriptionMenuItemText;

			// Popup is the classic menu's counterpart of ContextMenuStrip.Opening, and both lead
			// to PrepareMenu.
			menu.Popup += new System.EventHandler(contextMenu2_Popup);
			_resetMenuItem2.Click += new System.EventHandler(resetMenuItem_Click);
			_categorizedMenuItem2.Click += new System.EventHandler(categorizedMenuItem_Click);
			_alphabeticMenuItem2.Click += new System.EventHandler(alphabeticMenuItem_Click);
			_descriptionMenuItem2.Click += new System.EventHandler(descriptionMenuItem_Click);
			
			return menu;
		}

		private void PrepareMenu(bool vistaMode)
		{
			// Reset is enabled only for a property row. The descriptor is asked about the object
			// that owns the value: the grid's SelectedObject for a top-level row (parent is root
			// or category), or the parent row's value for a nested property. Any other parent type
			// leaves Reset disabled.
			bool resetEnabled = false;
			GridItem gridItem = SelectedGridItem;
			if (gridItem != null && gridItem.GridItemType == GridItemType.Property)
			{
				GridItem parentGridItem = gridItem.Parent;
				PropertyDescriptor propDescriptor = gridItem.PropertyDescriptor;
				if (parentGridItem.GridItemType == GridItemType.Root || parentGridItem.GridItemType == GridItemType.Category)
				{
					resetEnabled = propDescriptor.CanResetValue(this.SelectedObject);
				}
				else if (parentGridItem.GridItemType == GridItemType.Property)
				{
					resetEnabled = propDescriptor.CanResetValue(parentGridItem.Value);
				}
			}
			
			// vistaMode picks the item set that matches the menu the constructor created. The
			// check marks are rebuilt from PropertySort and HelpVisible on every opening, so they
			// always reflect the current grid state.
			if (!vistaMode)
			{
				_resetMenuItem.Enabled = resetEnabled;
				_categorizedMenuItem.Checked = this.PropertySort == PropertySort.CategorizedAlphabetical;
				_alphabeticMenuItem.Checked = this.PropertySort == PropertySort.Alphabetical;
				_descriptionMenuItem.Checked = this.HelpVisible;
			}
			else
			{
				_resetMenuItem2.Enabled = resetEnabled;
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

		private void resetMenuItem_Click(object sender, System.EventArgs e)
		{
			// Finds the object that owns the selected property the same way PrepareMenu does; for
			// a nested property it also keeps the parent row's descriptor.
			GridItem gridItem = this.SelectedGridItem;
			if (gridItem != null && gridItem.GridItemType == GridItemType.Property)
			{
				GridItem parentGridItem = gridItem.Parent;
				PropertyDescriptor propDescriptor = gridItem.PropertyDescriptor;
				object selectedObject = this.SelectedObject;
				PropertyDescriptor parentPropDecriptor = null;
				object parentObject = null;
				if (parentGridItem.GridItemType == GridItemType.Root || parentGridItem.GridItemType == GridItemType.Category)
				{
					parentObject = selectedObject;
				}
				else if (parentGridItem.GridItemType == GridItemType.Property)
				{
					parentPropDecriptor = parentGridItem.PropertyDescriptor;
					parentObject = parentGridItem.Value;
				}
				// Without a site or change service the value is reset with no change
				// notifications.
				if (parentObject != null)
				{
					IComponentChangeService componentChangeService = this.Site == null ? null : (IComponentChangeService)this.Site.GetService(typeof(IComponentChangeService));
					if (componentChangeService == null)
						propDescriptor.ResetValue(parentObject);
					else
					{
						// For a nested property, the change is reported against the selected
						// object and the parent property, since the nested value belongs to that
						// property; old and new values are not supplied.
						if (parentPropDecriptor != null)
						{
							componentChangeService.OnComponentChanging(selectedObject, parentPropDecriptor);
							propDescriptor.ResetValue(parentObject);
							componentChangeService.OnComponentChanged(selectedObject, parentPropDecriptor, null, null);
						}
						else
						{
							// For a top-level property, the change is reported on the owning
							// object, with the values read before and after the reset.
							componentChangeService.OnComponentChanging(parentObject, propDescriptor);
							// required for resetting appearance dependent properties
							object oldValue = propDescriptor.GetValue(parentObject);
							propDescriptor.ResetValue(parentObject);
							componentChangeService.OnComponentChanged(parentObject, propDescriptor, oldValue, propDescriptor.GetValue(parentObject));
						}
					}
				}
				// Refresh re-reads all values, so the grid shows the reset value even when no
				// change service was notified.
				this.Refresh();
			}
		}

		private void categorizedMenuItem_Click(object sender, System.EventArgs e)
		{
			// Setting PropertySort re-sorts the grid at once; the check marks catch up the next
			// time the menu opens, through PrepareMenu.
			PropertySort = PropertySort.CategorizedAlphabetical;
		}

		private void alphabeticMenuItem_Click(object sender, System.EventArgs e)
		{
			PropertySort = PropertySort.Alphabetical;
		}

		private void descriptionMenuItem_Click(object sender, System.EventArgs e)
		{
			// Toggles the description pane; its check mark is refreshed when the menu next opens.
			HelpVisible = !HelpVisible;
		}
	}
}
