/*
 * A PropertyGrid with a context menu offering Reset for the selected property and a toggle for the
 * description pane. The constructor builds a ContextMenuStrip on OS major versions below 6 and a
 * legacy ContextMenu otherwise. Before either menu shows, PrepareMenu enables Reset from the
 * property descriptor's CanResetValue and checks Description to match HelpVisible. Reset resolves
 * the owning object the same way, wraps the reset in component-change notifications when the Site
 * supplies a change service, then raises PropertyValueChanged and refreshes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.C1SuperTooltip.Design
{
	/// <summary>
	/// Extension of PropertyGrid WinForms class. It provides handlers for context menu so
	/// user can reset property value or view description for keyboard.
	/// </summary>
	internal class PropertyGridWithContextMenu : PropertyGrid
	{
		/// <summary>
		/// Each instance creates only one pair of these fields, the strip pair or the legacy pair;
		/// the other pair stays null.
		/// </summary>
		private ToolStripMenuItem _resetMenuItem;
		private ToolStripMenuItem _descriptionMenuItem;
		private MenuItem _resetMenuItem2;
		private MenuItem _descriptionMenuItem2;

		/// <summary>
		/// Initializes new instance of the PropertyGridWithContextMenu class.
		/// </summary>
		public PropertyGridWithContextMenu()
		{
			// The major version decides the menu type; for example, version 10 takes the legacy
			// ContextMenu branch.
			if (Environment.OSVersion.Version.Major < 6)
			{
				ContextMenuStrip = CreateMenuStrip();
			}
			else
			{
				ContextMenu = CreateMenu();
			}
		}

		#region Private Methods

		private ContextMenuStrip CreateMenuStrip()
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			ToolStripSeparator separator = new ToolStripSeparator();
			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();

			menu.Items.AddRange(new ToolStripItem[] 
				{ _resetMenuItem, separator, _descriptionMenuItem });

			_resetMenuItem.Text = Util.Localization.StringsManager.GetString("&Reset");
			_descriptionMenuItem.Text = Util.Localization.StringsManager.GetString("&Description");

			menu.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
			_resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
			_descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);
			return menu;
		}

		private ContextMenu CreateMenu()
		{
			ContextMenu menu = new ContextMenu();
			_resetMenuItem2 = new MenuItem();
			_descriptionMenuItem2 = new MenuItem();
			MenuItem separator = new MenuItem();

			menu.MenuItems.AddRange(new MenuItem[] 
				{ _resetMenuItem2, separator, _descriptionMenuItem2 });

			_resetMenuItem2.Text = Util.Localization.StringsManager.GetString("&Reset");
			_descriptionMenuItem2.Text = Util.Localization.StringsManager.GetString("&Description");
			// A "-" caption makes this legacy MenuItem render as a separator line.
			separator.Text = "-";

			menu.Popup += new EventHandler(contextMenu2_Popup);
			_resetMenuItem2.Click += new EventHandler(resetMenuItem_Click);
			_descriptionMenuItem2.Click += new EventHandler(descriptionMenuItem_Click);
			return menu;
		}

		/// <summary>
		/// vistaMode must match the menu the constructor created, because the other pair of item
		/// fields is null.
		/// </summary>
		private void PrepareMenu(bool vistaMode)
		{
			bool reset = false;
			GridItem item = SelectedGridItem;
			// Reset stays disabled for category rows and any other non-property rows.
			if (item != null && item.GridItemType == GridItemType.Property)
			{
				GridItem parent = item.Parent;
				PropertyDescriptor descriptor = item.PropertyDescriptor;
				// A top-level property belongs to the selected objects. With several selected, the
				// whole array is passed so CanResetValue judges all of them.
				if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
				{
					object[] array = SelectedObjects;
					if (array.Length == 1)
					{
						reset = descriptor.CanResetValue(array[0]);
					}
					else
					{
						reset = descriptor.CanResetValue(array);
					}
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					reset = descriptor.CanResetValue(parent.Value);
				}
			}

			if (!vistaMode)
			{
				_resetMenuItem.Enabled = reset;
				// The check mark mirrors whether the description pane is currently shown.
				_descriptionMenuItem.Checked = HelpVisible;
			}
			else
			{
				_resetMenuItem2.Enabled = reset;
				_descriptionMenuItem2.Checked = HelpVisible;
			}
		}

		#endregion

		#region Event Handlers

		private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			PrepareMenu(false);
		}

		private void contextMenu2_Popup(object sender, EventArgs e)
		{
			PrepareMenu(true);
		}

		/// <summary>
		/// Resolves the holder with the same rules PrepareMenu uses, so Reset acts on what it was
		/// enabled for.
		/// </summary>
		private void resetMenuItem_Click(object sender, EventArgs e)
		{
			GridItem item = SelectedGridItem;
			if (item != null && item.GridItemType == GridItemType.Property)
			{
				GridItem parent = item.Parent;
				PropertyDescriptor descriptor = item.PropertyDescriptor;
				object holder = null;
				if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
				{
					object[] array = SelectedObjects;
					if (array.Length == 1)
					{
						holder = array[0];
					}
					else
					{
						holder = array;
					}
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					holder = parent.Value;
				}

				// When the parent row is neither root, category nor property, holder stays null
				// and only Refresh runs.
				if (holder != null)
				{
					System.ComponentModel.Design.IComponentChangeService changeSvc = null;
					// Without a Site there is no change service; the value is still reset, but
					// with no changing or changed notifications.
					if (Site != null)
					{
						changeSvc = (System.ComponentModel.Design.IComponentChangeService)Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
					}
					if (changeSvc != null)
					{
						changeSvc.OnComponentChanging(holder, descriptor);
					}
					// The old value is read before ResetValue, so both the change notification and
					// the event arguments can report it.
					object oldValue = descriptor.GetValue(holder);
					descriptor.ResetValue(holder);
					if (changeSvc != null)
					{
						changeSvc.OnComponentChanged(holder, descriptor, oldValue, descriptor.GetValue(holder));
					}
					// Raised by hand so PropertyValueChanged subscribers also see resets made from
					// the menu.
					OnPropertyValueChanged(new PropertyValueChangedEventArgs(item, oldValue));
				}
				Refresh();
			}
		}

		private void descriptionMenuItem_Click(object sender, EventArgs e)
		{
			// Shows or hides the description pane; PrepareMenu then shows this state as the item's
			// check mark.
			HelpVisible = !HelpVisible;
		}
		#endregion
	}
}
