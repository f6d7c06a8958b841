/*
 * Provides a design-time floatie for a group button in the quick access toolbar, and it acts on
 * the group that the button wraps, not on the button. It offers add and remove buttons for the
 * toolbar's Items collection and for its MenuItems collection. In each pair only one button is
 * visible at a time, chosen by whether the group is currently in the matching collection. Every
 * add or remove handler refreshes its pair afterwards, and the design surface is cast to C1Ribbon
 * on each access.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization.DesignStrings;

internal class QatGroupFloatie : RibbonItemDesigner
{
    /// <summary>
    /// The group is taken from source.InnerGroup, and every membership check, addition and removal
    /// uses it.
    /// </summary>
    private RibbonGroup group;
    internal QatGroupFloatie(RibbonQatGroupButton source)
        : base(source)
    {
        this.group = source.InnerGroup;
    }

    /// <summary>
    /// When the toolbar holds the group only the remove button shows; otherwise only the add button
    /// shows.
    /// </summary>
    internal override void UpdateQatButtons()
    {
        if (((C1Ribbon)this.designer.DesignSurface).Qat.Items.Contains(this.group))
        {
            this.addToQatButton.Visible = false;
            this.removeFromQatButton.Visible = true;
        }
        else
        {
            this.removeFromQatButton.Visible = false;
            this.addToQatButton.Visible = true;
        }
    }

    internal override void UpdateHotItemsButtons()
    {
        if (((C1Ribbon)this.designer.DesignSurface).Qat.MenuItems.Contains(this.group))
        {
            this.addToHotItemsButton.Visible = false;
            this.removeFromHotItemsButton.Visible = true;
        }
        else
        {
            this.removeFromHotItemsButton.Visible = false;
            this.addToHotItemsButton.Visible = true;
        }
    }

    internal override void CreateFloatie()
    {
        this.floatie = new PopupFloatie(this);
        this.floatie.HelpVisibleChanged += base.OnHelpVisibleChanged;

        this.addToQatButton = new ToolStripButton();
        this.addToQatButton.Image = ImageUtil.AddToQat;
        // The add button is wired to OnHelpVisibleChanged, which is declared below with new and
        // adds the group to the toolbar.
        this.addToQatButton.Click += this.OnHelpVisibleChanged;
        this.addToQatButton.ToolTipText = MiscStrings.AddToQuickAccessToolbar;
        this.floatie.Items.Add(this.addToQatButton);

        this.removeFromQatButton = new ToolStripButton();
        this.removeFromQatButton.Image = ImageUtil.RemoveFromQat;
        this.removeFromQatButton.Click += this.OnRemoveFromQat;
        this.removeFromQatButton.ToolTipText = MiscStrings.RemoveFromQat;
        this.floatie.Items.Add(this.removeFromQatButton);

        this.addToHotItemsButton = new ToolStripButton();
        this.addToHotItemsButton.Image = ImageUtil.AddToHotItems;
        this.addToHotItemsButton.Click += this.AddToHot;
        this.addToHotItemsButton.ToolTipText = MiscStrings.AddToHotItemList;
        this.floatie.Items.Add(this.addToHotItemsButton);

        this.removeFromHotItemsButton = new ToolStripButton();
        this.removeFromHotItemsButton.Image = ImageUtil.RemoveFromHotItems;
        this.removeFromHotItemsButton.Click += this.RemoveFromHot;
        this.removeFromHotItemsButton.ToolTipText = MiscStrings.RemoveFromHot;
        this.floatie.Items.Add(this.removeFromHotItemsButton);
    }

    /// <summary>
    /// Adds the group with no duplicate check, then switches the pair so the remove button shows.
    /// </summary>
    protected new void OnHelpVisibleChanged(object sender, EventArgs e)
    {
        ((C1Ribbon)this.designer.DesignSurface).Qat.Items.Add(this.group);
        this.UpdateQatButtons();
    }

    protected void OnRemoveFromQat(object sender, EventArgs e)
    {
        RibbonQatItemCollection qat0 = ((C1Ribbon)this.designer.DesignSurface).Qat.Items;
        // IndexOf gives -1 when the group is absent; nothing is then removed and bin stays null.
        int index = qat0.IndexOf(this.group);
        RibbonItem bin = null;

        if (index >= 0)
        {
            bin = qat0[index];
            // Steps run in order: the designer swaps the entry for a replacement, then the entry
            // is detached, removed by index and disposed.
            this.designer.SwapWithReplacement(bin);
            bin.Detach();
            qat0.RemoveAt(index);
            bin.Dispose();
        }
        // The refresh is skipped only when the removed entry is this designer's own Item, which
        // has just been disposed; a null bin always leads to a refresh.
        if (bin != this.Item)
        {
            this.UpdateQatButtons();
        }
    }

    private void AddToHot(object sender, EventArgs e)
    {
        ((C1Ribbon)this.designer.DesignSurface).Qat.MenuItems.Add(this.group);
        this.UpdateHotItemsButtons();
    }

    /// <summary>
    /// Uses the same removal sequence as OnRemoveFromQat but on MenuItems, without the designer
    /// swap, and it always refreshes.
    /// </summary>
    private void RemoveFromHot(object sender, EventArgs e)
    {
        RibbonQatItemCollection qat0 = ((C1Ribbon)this.designer.DesignSurface).Qat.MenuItems;
        int index = qat0.IndexOf(this.group);

        if (index >= 0)
        {
            RibbonItem bin = qat0[index];
            bin.Detach();
            qat0.RemoveAt(index);
            bin.Dispose();
        }
        this.UpdateHotItemsButtons();
    }
}
