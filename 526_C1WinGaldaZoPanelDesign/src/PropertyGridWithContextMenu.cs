namespace C1.Win.GaldaZoPanel.Design
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;

	// Custom PropertyGrid with a context menu
	/// <summary>
	/// Provides a custom <see cref="PropertyGrid"/> control with a custom menu.
	/// </summary>
	internal class PropertyGridWithContextMenu : PropertyGrid
	{
		/// <summary>
		/// Constructor of the <see cref="PropertyGridWithContextMenu"/> class
		/// </summary>
		public PropertyGridWithContextMenu() : base()
		{
			// Systems before major version 6 get a ContextMenuStrip and later ones get a classic
			// ContextMenu; PrepareMenu's flag selects the matching item fields.
			if (Environment.OSVersion.Version.Major < 6)
				ContextMenuStrip = CreateMenuStrip();
			else
				ContextMenu = CreateMenu();
		}

		#region Menu initialization

		private ContextMenuStrip CreateMenuStrip()
		{
			// Create resources
			ContextMenuStrip contextMenu = new ContextMenuStrip();
			ToolStripSeparator separator = new ToolStripSeparator();
			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();

			// Create complex menu
			contextMenu.Items.AddRange(new ToolStripItem[] { _resetMenuItem, separator, _descriptionMenuItem });
			_resetMenuItem.Text = Localization.Strings.Misc.Reset;
			_descriptionMenuItem.Text = Localization.Strings.Misc.Description;

			// Add window event handlers
			contextMenu.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
			_resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
			_descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);
			return contextMenu;
		}

		private ContextMenu CreateMenu()
		{
			// Create resources
			MenuItem separator;
			ContextMenu contextMenu = new ContextMenu();
			_resetMenuItem2 = new MenuItem();
			_descriptionMenuItem2 = new MenuItem();

			// Create complex menu
			contextMenu.MenuItems.AddRange(new MenuItem[] { _resetMenuItem2, separator = new MenuItem(), _descriptionMenuItem2 });
			_resetMenuItem2.Text = Localization.Strings.Misc.Reset;
			_descriptionMenuItem2.Text = Localization.Strings.Misc.Description;
			// In a classic menu, a MenuItem whose text is "-" is drawn as a separator.
			separator.Text = "-";

			// Add window event handlers
			contextMenu.Popup += new EventHandler(contextMenu2_Popup);
			_resetMenuItem2.Click += new EventHandler(resetMenuItem_Click);
			_descriptionMenuItem2.Click += new EventHandler(descriptionMenuItem_Click);
			return contextMenu;
		}

		// Prepare menu item
		private void PrepareMenu(bool vistaMode)
		{
			// Check whether a Reset menu item is enabled or not
			bool enabled = false;
			GridItem selGridItem = SelectedGridItem;
			if (selGridItem != null && selGridItem.GridItemType == GridItemType.Property)
			{
				GridItem parentGridItem = selGridItem.Parent;
				PropertyDescriptor propDesc = selGridItem.PropertyDescriptor;
				// For top-level properties the reset target is the selected object, or the whole
				// array when several are selected, which resets them all.
				if (parentGridItem.GridItemType == GridItemType.Root ||
					parentGridItem.GridItemType == GridItemType.Category)
				{
					// Parent is either the root item or a category, so we can use the selected objects
					object[] objs = SelectedObjects;
					// A single selected object is passed on its own rather than as a one-element
					// array.
					if (objs.Length == 1)
						enabled = propDesc.CanResetValue(objs[0]);
					else
						enabled = propDesc.CanResetValue(objs);
				}
				else if (parentGridItem.GridItemType == GridItemType.Property)
				{
					// Seems to be a subitem so we should take the parent property value
					// The ComponentChanged will fire for the subproperty
					enabled = propDesc.CanResetValue(parentGridItem.Value);
				}
			}

			if (!vistaMode)
			{
				_resetMenuItem.Enabled = enabled;
				_descriptionMenuItem.Checked = HelpVisible;
			}
			else
			{
				_resetMenuItem2.Enabled = enabled;
				_descriptionMenuItem2.Checked = HelpVisible;
			}
		}

		#endregion

		#region ContextMenu handlers

		// Event handler of the ContextMenu opening
		private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			PrepareMenu(false);
		}

		// Event handler of the ContextMenu opening
		private void contextMenu2_Popup(object sender, EventArgs e)
		{
			PrepareMenu(true);
		}

		// Event handler of the ResetProperty menu item
		private void resetMenuItem_Click(object sender, EventArgs e)
		{
			GridItem selGridItem = SelectedGridItem;
			if (selGridItem != null && selGridItem.GridItemType == GridItemType.Property)
			{
				GridItem parentGridItem = selGridItem.Parent;
				PropertyDescriptor propDesc = selGridItem.PropertyDescriptor;

				object component = null;
				if (parentGridItem.GridItemType == GridItemType.Root ||
					parentGridItem.GridItemType == GridItemType.Category)
				{
					// Parent is either the root item or a category, so we can use the selected objects
					object[] objs = SelectedObjects;
					if (objs.Length == 1)
						component = objs[0];
					else
						component = objs;
				}
				else if (parentGridItem.GridItemType == GridItemType.Property)
				{
					// Seems to be a subitem so we should take the parent property value
					// The ComponentChanged will fire for the subproperty
					component = parentGridItem.Value;
				}

				// Change property
				if (null != component)
				{
					// Without a site no change notifications are raised, but the reset still
					// happens.
					IComponentChangeService ccs = null;
					if (null != Site)
						ccs = (IComponentChangeService)Site.GetService(typeof(IComponentChangeService));

					// Request a change for the parent owning the property
					if (null != ccs)
						ccs.OnComponentChanging(component, propDesc);

					// Remember previous property value
					object prevValue = propDesc.GetValue(component);

					// Reset property value
					propDesc.ResetValue(component);

					// Let interested parties know of the change
					if (null != ccs)
						ccs.OnComponentChanged(component, propDesc, prevValue, propDesc.GetValue(component));

					// Update the property grid display
					OnPropertyValueChanged(new PropertyValueChangedEventArgs(selGridItem, prevValue));
				}

				// Refresh UI
				this.Refresh();
			}
		}

		// Toggles the description pane
		private void descriptionMenuItem_Click(object sender, EventArgs e)
		{
			HelpVisible = !HelpVisible;
		}

		#endregion

		#region ContextMenuStrip data
		private ToolStripMenuItem _resetMenuItem;
		private ToolStripMenuItem _descriptionMenuItem;
		private MenuItem _resetMenuItem2;
		private MenuItem _descriptionMenuItem2;
		#endregion
	}
}
