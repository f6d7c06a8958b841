/*
 * Builds and drives the design-time popup for a quick-access-toolbar group button. It works on the
 * button's inner group rather than on the button itself. Its four buttons add the group to, or
 * remove it from, the toolbar's Items and its MenuItems (hot items) collections. After each
 * change, the matching Update…Visibility method shows just one button of each add/remove pair,
 * depending on whether the group is now in that collection.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;

using C1.Util.Design.Floaties;

namespace C1.Win.Ribbon.Design
{
	internal class QatGroupButtonFloatieOwner : ItemFloatieOwner
	{
		/// <summary>
		/// Captured from InnerGroup at construction; all membership tests and edits use this group,
		/// not _item.
		/// </summary>
		private RibbonGroup _group;

		internal QatGroupButtonFloatieOwner(RibbonQatGroupButton gb)
			: base(gb)
		{
			_group = gb.InnerGroup;
		}

		/// <summary>
		/// Casts the view to C1Ribbon and shows remove when Qat.Items already holds the group, add
		/// otherwise.
		/// </summary>
		internal override void UpdateQatButtonsVisibility()
		{
			C1Ribbon ribbon = (C1Ribbon)_sh.XView;

			if (ribbon.Qat.Items.Contains(_group))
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

        /// <summary>
        /// No clipboard commands are added here, only the four QAT and hot-item buttons, in this
        /// order.
        /// </summary>
        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

            _addToQatButton = new ToolStripButton();
            _addToQatButton.Image = ImageUtil.AddToQat;
            _addToQatButton.Click += new EventHandler(OnAddToQatButtonClick);
            _addToQatButton.ToolTipText = Localization.DesignStrings.MiscStrings.AddToQuickAccessToolbar;
            _floatie.Items.Add(_addToQatButton);

            _removeFromQatButton = new ToolStripButton();
            _removeFromQatButton.Image = ImageUtil.RemoveFromQat;
            _removeFromQatButton.Click += new EventHandler(OnRemoveFromQatButtonClick);
            _removeFromQatButton.ToolTipText = Localization.DesignStrings.MiscStrings.RemoveFromQat;
            _floatie.Items.Add(_removeFromQatButton);

            _addToHotItemsButton = new ToolStripButton();
            _addToHotItemsButton.Image = ImageUtil.AddToHotItems;
            _addToHotItemsButton.Click += new EventHandler(OnAddToHotItemsButtonClick);
            _addToHotItemsButton.ToolTipText = Localization.DesignStrings.MiscStrings.AddToHotItemList;
            _floatie.Items.Add(_addToHotItemsButton);

            _removeFromHotItemsButton = new ToolStripButton();
            _removeFromHotItemsButton.Image = ImageUtil.RemoveFromHotItems;
            _removeFromHotItemsButton.Click += new EventHandler(OnRemoveFromHotItemsButtonClick);
            _removeFromHotItemsButton.ToolTipText = Localization.DesignStrings.MiscStrings.RemoveFromHot;
            _floatie.Items.Add(_removeFromHotItemsButton);
        }

		#region qat buttons events

		protected void OnAddToQatButtonClick(object sender, EventArgs e)
		{
			C1Ribbon ribbon = (C1Ribbon)_sh.XView;

			// Appends without a membership check; this button is shown only while the group is
			// absent from Items.
			ribbon.Qat.Items.Add(_group);
			UpdateQatButtonsVisibility();
		}

		protected void OnRemoveFromQatButtonClick(object sender, EventArgs e)
		{
			C1Ribbon ribbon = (C1Ribbon)_sh.XView;

			RibbonQatItemCollection items = ribbon.Qat.Items;
			int index = items.IndexOf(_group);
			RibbonItem item = null;

			// IndexOf returns -1 when the group is not in the toolbar, leaving item null and the
			// collection untouched.
			if (index >= 0)
			{
				item = items[index];
				// Removal order: deselect the entry, detach it, remove it by index, then dispose
				// it.
				_sh.DeselectQatItem(item);

				item.Detach();
				items.RemoveAt(index);
				item.Dispose();
			}

			// The refresh is skipped only when the removed entry is this owner's own _item. When
			// nothing was removed, item stays null and the refresh runs.
			if (item != _item)
			{
				UpdateQatButtonsVisibility();
			}
		}

		private void OnAddToHotItemsButtonClick(object sender, EventArgs e)
		{
			C1Ribbon ribbon = (C1Ribbon)_sh.XView;

			ribbon.Qat.MenuItems.Add(_group);
			UpdateHotItemsButtonsVisibility();
		}

		/// <summary>
		/// Same removal sequence as the toolbar case, applied to MenuItems, but without a deselect
		/// step.
		/// </summary>
		private void OnRemoveFromHotItemsButtonClick(object sender, EventArgs e)
		{
			C1Ribbon ribbon = (C1Ribbon)_sh.XView;
			RibbonQatItemCollection items = ribbon.Qat.MenuItems;

			int index = items.IndexOf(_group);
			if (index >= 0)
			{
				RibbonItem item = items[index];

				item.Detach();
				items.RemoveAt(index);
				item.Dispose();
			}

			UpdateHotItemsButtonsVisibility();
		}

        internal override void UpdateHotItemsButtonsVisibility()
        {
            C1Ribbon ribbon = (C1Ribbon)_sh.XView;

            if (ribbon.Qat.MenuItems.Contains(_group))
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

        #endregion

    }
}
