/*
 * Extends the PropertyGrid with a context menu holding a Reset command and a Description toggle.
 * When the menu opens, Reset is enabled only if the selected property's descriptor can reset its
 * value on the owning object. Clicking Reset finds that same owner and resets the value, raising
 * component-change notifications when the site offers an IComponentChangeService. It then fires
 * PropertyValueChanged and refreshes the grid.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

internal class ContextMenuPropertyGrid : PropertyGrid
{
	#region fields

	ToolStripMenuItem _itemReSet, _itemDsc;

	#endregion fields

	// constructor
	public ContextMenuPropertyGrid()
	{
		ContextMenuStrip = InitContextMenu();
	}

	#region ContextMenuStrip

	private ContextMenuStrip InitContextMenu()
	{
		ContextMenuStrip menu = new ContextMenuStrip();
		ToolStripSeparator sep = new ToolStripSeparator();

		_itemReSet = new ToolStripMenuItem();
		_itemDsc = new ToolStripMenuItem();

		menu.Items.AddRange(new ToolStripItem[] { _itemReSet, sep, _itemDsc });

		_itemReSet.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AmpReset;
		_itemDsc.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AmpDescription;

		// Opening fires before every display, so the enabled and checked states always follow the
		// current selection and help pane.
		menu.Opening += (s, e) => MenuOpening();
		_itemReSet.Click += ReSetClicked;
		_itemDsc.Click += DescriptionClicked;

		return menu;
	}

	private void MenuOpening()
	{
		bool bReset = false;
		GridItem itm = SelectedGridItem;
		if (itm != null && itm.GridItemType == GridItemType.Property)
		{
			GridItem itmParent = itm.Parent;
			PropertyDescriptor propDesc = itm.PropertyDescriptor;
			// A top-level property, under the root or a category, belongs to the selected object.
			// With several objects selected, the whole SelectedObjects array is passed instead.
			if (itmParent.GridItemType == GridItemType.Root || itmParent.GridItemType == GridItemType.Category)
			{
				object[] vObjs = SelectedObjects;
				if (vObjs.Length == 1)
				{
					bReset = propDesc.CanResetValue(vObjs[0]);
				}
				else
				{
					bReset = propDesc.CanResetValue(vObjs);
				}
			}
			else if (itmParent.GridItemType == GridItemType.Property)
			{
				bReset = propDesc.CanResetValue(itmParent.Value);
			}
		}

		_itemReSet.Enabled = bReset;
		_itemDsc.Checked = HelpVisible;
	}

	private void ReSetClicked(object sender, EventArgs e)
	{
		GridItem itm = SelectedGridItem;
		if (itm != null && itm.GridItemType == GridItemType.Property)
		{
			GridItem itmParent = itm.Parent;
			PropertyDescriptor propDesc = itm.PropertyDescriptor;

			object objValue = null;
			if (itmParent.GridItemType == GridItemType.Root || itmParent.GridItemType == GridItemType.Category)
			{
				object[] vObjs = SelectedObjects;
				if (vObjs.Length == 1)
				{
					objValue = vObjs[0];
				}
				else
				{
					objValue = vObjs;
				}
			}
			else if (itmParent.GridItemType == GridItemType.Property)
			{
				objValue = itmParent.Value;
			}

			// objValue stays null for any other parent kind, in which case only Refresh runs.
			if (objValue != null)
			{
				IComponentChangeService ccs = null;
				if (Site != null)
				{
					ccs = (IComponentChangeService)Site.GetService(typeof(IComponentChangeService));
				}

				if (ccs != null)
				{
					// Changing is raised before the reset and Changed after it, carrying both the
					// old and new values read through the descriptor.
					ccs.OnComponentChanging(objValue, propDesc);
				}

				object objOldValue = propDesc.GetValue(objValue);
				propDesc.ResetValue(objValue);

				if (ccs != null)
				{
					ccs.OnComponentChanged(objValue, propDesc, objOldValue, propDesc.GetValue(objValue));
				}

				// The old value is passed so PropertyValueChanged handlers see what the reset
				// replaced.
				OnPropertyValueChanged(new PropertyValueChangedEventArgs(itm, objOldValue));
			}

			Refresh();
		}
	}

	private void DescriptionClicked(object sender, EventArgs e)
	{
		HelpVisible = !HelpVisible;
	}

	#endregion ContextMenuStrip
} // class ContextMenuPropertyGrid
