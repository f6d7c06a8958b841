/*
 * Extends PropertyGrid with a right-click menu that holds a reset item and a description toggle.
 * The constructor builds a ContextMenuStrip when the OS major version is below 6 and a classic
 * ContextMenu otherwise, and both menus share the same click handlers. Each time either menu
 * opens, UpdateMenu enables reset only if the selected property's descriptor can reset its owner,
 * and checks the description item to match HelpVisible. Reset finds the owner the same way, wraps
 * the reset in component change notifications when a site offers them, raises PropertyValueChanged
 * and refreshes the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.VisualStyles;
using C1.Win.GaldaZoPanel.Localization;
namespace C1.Win.GaldaZoPanel.Design
{
	#region ** PropertyGrid with reset and description menu

	internal class ResetPropertyGrid : PropertyGrid
	{
		#region Data
		//
		private ToolStripMenuItem	_vResetToolStrip;
		/// <summary>
		/// Only one pair of item fields is ever set, depending on which menu the constructor built,
		/// and the other pair stays null.
		/// </summary>
		private ToolStripMenuItem	_vHelpToolStrip;
		//
		private MenuItem			_vResetMenu;
		private MenuItem			_vHelpMenu;
		#endregion

		#region Constructors

		public ResetPropertyGrid()
		{
			// Version 6 and above takes the classic ContextMenu path, so UpdateMenu must be told
			// which pair of items to touch.
			if( Environment.OSVersion.Version.Major < 6 )
				ContextMenuStrip = MakeContextMenuStrip();
			else
				ContextMenu = MakeContextMenu();
		}

		#endregion

		#region Private members

		private ContextMenuStrip MakeContextMenuStrip()
		{
			// menu
			ContextMenuStrip cm = new ContextMenuStrip();
			ToolStripSeparator _vSeparator1 = new ToolStripSeparator();
			_vResetToolStrip = new ToolStripMenuItem();
			_vHelpToolStrip = new ToolStripMenuItem();
			//
			cm.Items.AddRange( new ToolStripItem[] {
				_vResetToolStrip,
				_vSeparator1,
				_vHelpToolStrip
			} );
			// texts
			_vResetToolStrip.Text = Strings.Misc.Reset;
			_vHelpToolStrip.Text = Strings.Misc.Description;
			// event handlers
			cm.Opening += new CancelEventHandler(On_PropertyGrid_ContextMenu_Popup);
			_vResetToolStrip.Click += new EventHandler(On_PropertyGrid_contextMenuResetProperty_Click);
			_vHelpToolStrip.Click += new EventHandler(On_PropertyGrid_contextMenuHelp_Click);
			//
			return cm;
		}

		private ContextMenu MakeContextMenu()
		{
			// menu
			ContextMenu cm = new ContextMenu();
			//
			_vResetMenu = new MenuItem();
			_vHelpMenu = new MenuItem();
			MenuItem _vSeparator1 = new MenuItem();
			//
			cm.MenuItems.AddRange( new MenuItem[] {
				_vResetMenu,
				_vSeparator1,
				_vHelpMenu
			} );
			// texts
			_vResetMenu.Text = Strings.Misc.Reset;
			_vHelpMenu.Text = Strings.Misc.Description;
			// A classic MenuItem whose text is "-" is drawn as a separator line.
			_vSeparator1.Text = "-";
			// event handlers
			cm.Popup += new EventHandler(On_PropertyGrid_ContextMenu_PopupClassic);
			_vResetMenu.Click += new EventHandler(On_PropertyGrid_contextMenuResetProperty_Click);
			_vHelpMenu.Click += new EventHandler(On_PropertyGrid_contextMenuHelp_Click);
			//
			return cm;
		}

		/// <summary>
		/// A true fContextMenu updates the classic items, and false updates the strip items.
		/// </summary>
		private void UpdateMenu( bool fContextMenu )
		{
			bool enable = false;
			GridItem gi = SelectedGridItem;

			if( gi != null && gi.GridItemType == GridItemType.Property )
			{
				GridItem gip = gi.Parent;
				PropertyDescriptor pd = gi.PropertyDescriptor;

				// A top-level property belongs to the selected objects: one selection is passed as
				// the object itself, and several are passed as the whole array.
				if( gip.GridItemType == GridItemType.Root || gip.GridItemType == GridItemType.Category )
				{
					object[] comps = SelectedObjects;
					if( comps.Length == 1 )
						enable = pd.CanResetValue( comps[0] );
					else
						enable = pd.CanResetValue( comps );
				}
				else if( gip.GridItemType == GridItemType.Property )
				{
					// A nested property, such as a member of an expanded value, belongs to its
					// parent property's value.
					enable = pd.CanResetValue( gip.Value );
				}
			}
			//
			if( fContextMenu == false )
			{
				_vResetToolStrip.Enabled = enable;
				_vHelpToolStrip.Checked = this.HelpVisible;
			}
			else
			{
				_vResetMenu.Enabled = enable;
				_vHelpMenu.Checked = this.HelpVisible;
			}
		}

		#endregion

		#region Event handlers
		//
		private void On_PropertyGrid_ContextMenu_Popup( object sender, CancelEventArgs e )
		{
			UpdateMenu( false );
		}

		private void On_PropertyGrid_ContextMenu_PopupClassic( object sender, EventArgs e )
		{
			UpdateMenu( true );
		}

		private void On_PropertyGrid_contextMenuResetProperty_Click( object sender, EventArgs e )
		{
			GridItem gi = SelectedGridItem;
			if( gi != null && gi.GridItemType == GridItemType.Property )
			{
				GridItem gip = gi.Parent;
				PropertyDescriptor pd = gi.PropertyDescriptor;
				object comp = null;

				if( gip.GridItemType == GridItemType.Root || gip.GridItemType == GridItemType.Category )
				{
					object[] comps = SelectedObjects;
					if( comps.Length == 1 )
						comp = comps[0];
					else
						comp = comps;
				}
				else if( gip.GridItemType == GridItemType.Property )
				{
					comp = gip.Value;
				}

                // When no owner was found, nothing is reset, but the grid is still refreshed.
                if( comp != null )
				{
					IComponentChangeService cs = null;
					if( Site != null )
						cs = (IComponentChangeService)Site.GetService( typeof( IComponentChangeService ) );
					//
					if( cs != null )
						cs.OnComponentChanging( comp, pd );
					//
					object oldValue = pd.GetValue( comp );
					pd.ResetValue( comp );
					//
					if( cs != null )
						cs.OnComponentChanged( comp, pd, oldValue, pd.GetValue( comp ) );
					//
					OnPropertyValueChanged( new PropertyValueChangedEventArgs( gi, oldValue ) );
				}
				//
				Refresh();
			}
		}

		private void On_PropertyGrid_contextMenuHelp_Click( object sender, EventArgs e )
		{
			// The check mark changes on the next menu opening, when UpdateMenu reads HelpVisible
			// again.
			this.HelpVisible = !this.HelpVisible;
		}
		#endregion
	}

	#endregion
}
