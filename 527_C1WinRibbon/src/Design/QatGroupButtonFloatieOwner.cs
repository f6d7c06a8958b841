/*
 * Provides the design-time floatie for a Quick Access Toolbar button that wraps a ribbon group.
 * The floatie acts on that inner group, not on the button itself. CreateFloatie builds two pairs
 * of toolbar buttons: one pair adds or removes the group in the Qat's Items, and the other does
 * the same in its MenuItems. Each click handler changes its collection and then calls the matching
 * Update method, which shows exactly one button of the pair, based on whether the group is
 * currently in that collection.
 */
#pragma warning disable 1591 // disable warnings for missing comments.

using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Ribbon.Localization;
using C1.Util.Design.Floaties;

namespace C1.Win.Ribbon.Design
{
	internal class QatGroupButtonFloatieOwner: ItemFloatieOwner
	{
		private RibbonGroup _group;

		internal QatGroupButtonFloatieOwner(RibbonQatGroupButton gb) : base(gb)
		{
			// The group is read once, here, so every later click acts on this same group instance.
			_group = gb.InnerGroup;
		}

		/// <summary>
		/// Membership is checked with Contains on every call, so the visible button always reflects
		/// the collection's current state, however it was changed.
		/// </summary>
		internal override void UpdateQatButtonsVisibility()
		{
			if(((C1Ribbon)_sh.XView).Qat.Items.Contains(_group))
			{
				_addToQatButton.Visible = false;
				_removeFromQatButton.Visible = true;
			}
			else
			{
				_removeFromQatButton.Visible = false;
				_addToQatButton.Visible = true;
			}
		}

		internal override void UpdateHotItemsButtonsVisibility()
		{
			if(((C1Ribbon)_sh.XView).Qat.MenuItems.Contains(_group))
			{
				_addToHotItemsButton.Visible = false;
				_removeFromHotItemsButton.Visible = true;
			}
			else
			{
				_removeFromHotItemsButton.Visible = false;
				_addToHotItemsButton.Visible = true;
			}
		}

		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;
			//--------------- add to qat toolbar
			_addToQatButton = new ToolStripButton();
			_addToQatButton.Image = ImageUtil.AddToQat;
			_addToQatButton.Click += OnAddToQatButtonClick;
			_addToQatButton.ToolTipText = DesignStrings.MiscStrings.AddToQuickAccessToolbar;
			_floatie.Items.Add(_addToQatButton);
			//--------------- remove from the qat toolbar
			_removeFromQatButton = new ToolStripButton();
			_removeFromQatButton.Image = ImageUtil.RemoveFromQat;
			_removeFromQatButton.Click += OnRemoveFromQatButtonClick;
			_removeFromQatButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromQat;
			_floatie.Items.Add(_removeFromQatButton);
			//--------------- add to hot items
			_addToHotItemsButton = new ToolStripButton();
			_addToHotItemsButton.Image = ImageUtil.AddToHotItems;
			_addToHotItemsButton.Click += OnAddToHotItemsButtonClick;
			_addToHotItemsButton.ToolTipText = DesignStrings.MiscStrings.AddToHotItemList;
			_floatie.Items.Add(_addToHotItemsButton);
			//--------------- remove from hot items
			_removeFromHotItemsButton = new ToolStripButton();
			_removeFromHotItemsButton.Image = ImageUtil.RemoveFromHotItems;
			_removeFromHotItemsButton.Click += OnRemoveFromHotItemsButtonClick;
			_removeFromHotItemsButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromHot;
			_floatie.Items.Add(_removeFromHotItemsButton);
		}

		/// <summary>
		/// Refreshing right after the add hides the add button and shows the remove button.
		/// </summary>
		protected void OnAddToQatButtonClick(object sender, EventArgs e)
		{
			((C1Ribbon)_sh.XView).Qat.Items.Add(_group);
			UpdateQatButtonsVisibility();
		}

		protected void OnRemoveFromQatButtonClick(object sender, EventArgs e)
		{
			RibbonQatItemCollection items = ((C1Ribbon)_sh.XView).Qat.Items;
			// IndexOf returns -1 when the group is not in the toolbar; nothing is removed then,
			// and item stays null.
			int index = items.IndexOf(_group);
			RibbonItem item = null;
			if(index >= 0)
			{
				item = items[index];
				// The item is deselected before it is detached, removed and disposed, so the
				// designer selection never holds the disposed item.
				_sh.DeselectQatItem(item);
				item.Detach();
				items.RemoveAt(index);
				item.Dispose();
			}
			// When the removed entry is the floatie's own item, the refresh is skipped. In every
			// other case, including a miss where item is null, the pair is refreshed.
			if(item != _item)
				UpdateQatButtonsVisibility();
		}

		private void OnAddToHotItemsButtonClick(object sender, EventArgs e)
		{
			((C1Ribbon)_sh.XView).Qat.MenuItems.Add(_group);
			UpdateHotItemsButtonsVisibility();
		}

		/// <summary>
		/// Unlike the toolbar removal, nothing is deselected here, and the pair is always
		/// refreshed, even when the group was not found.
		/// </summary>
		private void OnRemoveFromHotItemsButtonClick(object sender, EventArgs e)
		{
			RibbonQatItemCollection items = ((C1Ribbon)_sh.XView).Qat.MenuItems;
			int index = items.IndexOf(_group);
			if(index >= 0)
			{
				RibbonItem item = items[index];
				item.Detach();
				items.RemoveAt(index);
				item.Dispose();
			}
			UpdateHotItemsButtonsVisibility();
		}

	}
}
