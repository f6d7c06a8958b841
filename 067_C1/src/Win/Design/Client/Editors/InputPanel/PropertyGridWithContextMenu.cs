/*
 * PropertyGrid with a context menu holding Reset and Description entries, whose texts stay empty
 * until LocalizeMenuStrip assigns them. Each time the menu opens, PrepareMenu enables Reset only
 * when the selected property can be reset on its target and checks Description to match
 * HelpVisible. Reset finds the target object the same way and resets the property through its
 * descriptor. It announces the change to the site's change service when one exists, then raises
 * PropertyValueChanged and refreshes the grid. Description toggles the help pane.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.InputPanel
{
	internal class PropertyGridWithContextMenu : PropertyGrid
	{
		private ToolStripMenuItem _resetMenuItem;
		private ToolStripMenuItem _descriptionMenuItem;

		public PropertyGridWithContextMenu()
		{
			ContextMenuStrip = CreateMenuStrip();
		}

		/// <summary>
		/// The dictionary must contain both the "Reset" and "Description" keys; otherwise its
		/// indexer throws KeyNotFoundException.
		/// </summary>
		public void LocalizeMenuStrip(Dictionary<string, string> localizedStrings)
		{
			_resetMenuItem.Text = localizedStrings["Reset"];
			_descriptionMenuItem.Text = localizedStrings["Description"];
		}

		private ContextMenuStrip CreateMenuStrip()
		{
			var menu = new ContextMenuStrip();
			var separator = new ToolStripSeparator();
			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();

			menu.Items.AddRange(new ToolStripItem[] { _resetMenuItem, separator, _descriptionMenuItem });

			menu.Opening += ContextMenu_Opening;
			_resetMenuItem.Click += ResetMenuItem_Click;
			_descriptionMenuItem.Click += DescriptionMenuItem_Click;

			return menu;
		}

		private void PrepareMenu()
		{
			var resetEnabled = false;
			var gridItem = SelectedGridItem;
			// Properties directly under a category or array value target the selection, a single
			// object if one is selected and the whole array if several are. A property nested
			// inside another targets its parent's value.
			if (gridItem != null && gridItem.GridItemType == GridItemType.Property)
			{
				var parent = gridItem.Parent;
				var propertyDescriptor = gridItem.PropertyDescriptor;
				if (parent.GridItemType == GridItemType.ArrayValue || parent.GridItemType == GridItemType.Category)
				{
					var selectedObjects = SelectedObjects;
					if (selectedObjects.Length == 1)
					{
						resetEnabled = propertyDescriptor.CanResetValue(selectedObjects[0]);
					}
					else
					{
						resetEnabled = propertyDescriptor.CanResetValue(selectedObjects);
					}
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					resetEnabled = propertyDescriptor.CanResetValue(parent.Value);
				}
			}
			// Stays disabled for categories, for no selection, and for parent kinds not handled
			// above.
			_resetMenuItem.Enabled = resetEnabled;

			_descriptionMenuItem.Checked = HelpVisible;
		}

		void ContextMenu_Opening(object sender, CancelEventArgs e)
		{
			PrepareMenu();
		}

		void ResetMenuItem_Click(object sender, EventArgs e)
		{
			var gridItem = SelectedGridItem;
			if (gridItem != null && gridItem.GridItemType == GridItemType.Property)
			{
				var parent = gridItem.Parent;
				var propertyDescriptor = gridItem.PropertyDescriptor;

				object component = null;
				if (parent.GridItemType == GridItemType.ArrayValue || parent.GridItemType == GridItemType.Category)
				{
					var selectedObjects = SelectedObjects;
					if (selectedObjects.Length == 1)
					{
						component = selectedObjects[0];
					}
					else
					{
						component = selectedObjects;
					}
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					component = parent.Value;
				}

				if (component != null)
				{
					// Without a site the reset still happens, only without change notifications.
					System.ComponentModel.Design.IComponentChangeService changeService = null;
					if (Site != null)
					{
						changeService = (System.ComponentModel.Design.IComponentChangeService)Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
					}

					if (changeService != null)
					{
						changeService.OnComponentChanging(component, propertyDescriptor);
					}

					// The old value is read before the reset so it can be reported to both the
					// change service and the PropertyValueChanged event.
					var oldValue = propertyDescriptor.GetValue(component);
					propertyDescriptor.ResetValue(component);

					if (changeService != null)
					{
						changeService.OnComponentChanged(component, propertyDescriptor, oldValue, propertyDescriptor.GetValue(component));
					}

					// Raised so the grid's PropertyValueChanged subscribers learn of the reset.
					OnPropertyValueChanged(new PropertyValueChangedEventArgs(gridItem, oldValue));
				}

				// Runs even when no target was found, redrawing the grid with the current values.
				Refresh();
			}
		}

		void DescriptionMenuItem_Click(object sender, EventArgs e)
		{
			HelpVisible = !HelpVisible;
		}
	}
}
