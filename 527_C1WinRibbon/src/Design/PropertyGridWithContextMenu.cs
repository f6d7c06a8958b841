/*
 * A PropertyGrid subclass with a context menu holding Reset and Description items. When the menu
 * opens, Reset is enabled only if the selected property's descriptor says it can reset the object
 * that owns the property, and Description is checked to match HelpVisible. Reset finds the owning
 * object the same way, resets the value between component change notifications, raises
 * PropertyValueChanged and refreshes the grid. Description toggles the help pane.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using C1.Win.Ribbon;
namespace C1.Win.Ribbon.Design
{
	internal class PropertyGridWithContextMenu : PropertyGrid
	{
		private ToolStripMenuItem _resetMenuItem;
		private ToolStripMenuItem _descriptionMenuItem;

		public PropertyGridWithContextMenu() : base()
		{
			this.ContextMenuStrip = this.CreateMenuStrip();
		}

		private ContextMenuStrip CreateMenuStrip( )
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			ToolStripSeparator separator = new ToolStripSeparator();

			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();

			menu.Items.AddRange( new ToolStripItem[] { _resetMenuItem, separator, _descriptionMenuItem } );

			_resetMenuItem.Text = Localization.DesignStrings.MiscStrings.AmpReset;
			_descriptionMenuItem.Text = Localization.DesignStrings.MiscStrings.AmpDescription;

			menu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
			_resetMenuItem.Click += new System.EventHandler(this.resetMenuItem_Click);
			_descriptionMenuItem.Click += new System.EventHandler(this.descriptionMenuItem_Click);
			return menu;
		}

		/// <summary>
		/// The owning object depends on the parent grid item. A root or category parent means the
		/// selected objects: the single object, or the whole array when several are selected. A
		/// property parent means that parent's value, and any other item leaves Reset disabled.
		/// </summary>
		private void PrepareMenu( )
		{
			bool canReset = false;

			GridItem	item = this.SelectedGridItem;
			if ( item != null && item.GridItemType == GridItemType.Property )
			{
				GridItem parent = item.Parent;
				PropertyDescriptor prop = item.PropertyDescriptor;

				if ( parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category )
				{
					object[] objs = this.SelectedObjects;
					if ( objs.Length == 1 )
						canReset = prop.CanResetValue( objs[0] );
					else
						canReset = prop.CanResetValue( objs );
				}
				else if ( parent.GridItemType == GridItemType.Property )
					canReset = prop.CanResetValue( parent.Value );
			}

			_resetMenuItem.Enabled = canReset;

			_descriptionMenuItem.Checked = this.HelpVisible;
		}

		private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.PrepareMenu();
		}

		/// <summary>
		/// Resolves the target object exactly as PrepareMenu does, so Reset acts on the same object
		/// the menu state was based on.
		/// </summary>
		private void resetMenuItem_Click(object sender, EventArgs e)
		{
			GridItem	item = this.SelectedGridItem;
			if ( item != null && item.GridItemType == GridItemType.Property )
			{
				GridItem parent = item.Parent;
				PropertyDescriptor prop = item.PropertyDescriptor;

				object	obj = null;
				if ( parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category )
				{
					object[] objs = this.SelectedObjects;
					if ( objs.Length == 1 )
						obj = objs[0];
					else
						obj = objs;
				}
				else if ( parent.GridItemType == GridItemType.Property )
					obj = parent.Value;

				if ( obj != null )
				{
					// The change service is looked up only when the grid is sited; without it the
					// value is reset without any change notifications.
					IComponentChangeService changeSvc = null;
					if ( this.Site != null )
						changeSvc = (IComponentChangeService)this.Site.GetService( typeof(IComponentChangeService) );

					if ( changeSvc != null )
						changeSvc.OnComponentChanging( obj, prop );
					
					// The old value is captured before the reset for both the change notification
					// and the event arguments.
					object oldValue = prop.GetValue( obj );
					prop.ResetValue( obj );
					
					if ( changeSvc != null )
						changeSvc.OnComponentChanged( obj, prop, oldValue, prop.GetValue( obj ) );

					// Raises the grid's PropertyValueChanged event, so subscribers see the reset
					// as an ordinary edit.
					OnPropertyValueChanged( new PropertyValueChangedEventArgs( item, oldValue ) );
				}

				// The grid refreshes even when no target object was found.
				this.Refresh();
			}
		}

		private void descriptionMenuItem_Click(object sender, EventArgs e)
		{
			this.HelpVisible = !this.HelpVisible;
		}
	}
}
