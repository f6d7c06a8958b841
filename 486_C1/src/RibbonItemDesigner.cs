// Written from its callers (RibbonSeparatorFloatie.cs, QatGroupFloatie.cs, ToggleGroupDesigner.cs,
// RibbonToolBarAddItemFloatie.cs and RibbonDesigners.cs' ControlHostFloatie): the floatie owner of one item in the
// src/ version of the design hub (over RibbonDesignSupport), which stood in no part. It holds the item, shows its
// floatie under the item while the item is the one selected, and keeps the toolbar's add/remove buttons (those its
// subclasses make) in step with the quick access toolbar and its menu, as the other hub's ItemFloatieOwner does.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

internal abstract class RibbonItemDesigner : RibbonFloatieBase
{
    private readonly RibbonItem _item;

    protected ToolStripButton addToQatButton;
    protected ToolStripButton removeFromQatButton;
    protected ToolStripButton addToHotItemsButton;
    protected ToolStripButton removeFromHotItemsButton;

    internal RibbonItemDesigner(RibbonItem item)
    {
        _item = item;
    }

    /// <summary>The item the floatie is for.</summary>
    internal RibbonItem Item
    {
        get { return _item; }
    }

    internal override Element RibbonElement
    {
        get { return _item.XRibbonElement; }
    }

    /// <summary>The floatie shows while its item is the one selected and the designer holds it.</summary>
    internal override bool CanShowFloatie()
    {
        return !_item.IsDisposed && designer.SelectedItem == _item && designer.ContainsOriginalItem(_item);
    }

    /// <summary>Under the item's element, in screen coordinates.</summary>
    internal override Point GetFloatieLocation()
    {
        Rectangle r = designer.DesignSurface.GetBounds(_item.XRibbonElement);
        return designer.DesignSurface.PointToScreen(new Point(r.X, r.Bottom));
    }

    /// <summary>Once the floatie is made, its toolbar buttons show the item's state.</summary>
    internal override void Attach(RibbonDesignSupport designSupport)
    {
        base.Attach(designSupport);
        UpdateQatButtons();
        UpdateHotItemsButtons();
    }

    private RibbonQat Qat
    {
        get
        {
            C1Ribbon ribbon = designer.DesignSurface as C1Ribbon;
            return ribbon == null ? null : ribbon.Qat;
        }
    }

    /// <summary>Shows the add or the remove button, as the item is on the quick access toolbar or not.</summary>
    internal virtual void UpdateQatButtons()
    {
        if (addToQatButton == null || Qat == null)
            return;
        bool onQat = Qat.Items.Contains(_item);
        addToQatButton.Visible = !onQat;
        removeFromQatButton.Visible = onQat;
    }

    /// <summary>Shows the add or the remove button, as the item is on the toolbar's menu (its hot items) or not.</summary>
    internal virtual void UpdateHotItemsButtons()
    {
        if (addToHotItemsButton == null || Qat == null)
            return;
        bool hot = Qat.MenuItems.Contains(_item);
        addToHotItemsButton.Visible = !hot;
        removeFromHotItemsButton.Visible = hot;
    }

    protected void AddToQatClick(object sender, EventArgs e)
    {
        if (Qat == null)
            return;
        var tx = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToQuickAccessToolbar);
        Qat.Items.Add(_item);
        tx.Commit();
        UpdateQatButtons();
    }

    /// <summary>Takes the item's entry off the toolbar: the designer first swaps the entry for its replacement.</summary>
    protected void RemoveFromQatClick(object sender, EventArgs e)
    {
        if (Qat == null)
            return;
        RibbonQatItemCollection items = Qat.Items;
        int index = items.IndexOf(_item);
        if (index < 0)
            return;
        var tx = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.RemoveFromQat);
        RibbonItem entry = items[index];
        designer.SwapWithReplacement(entry);
        entry.Detach();
        items.RemoveAt(index);
        entry.Dispose();
        tx.Commit();
        if (entry != _item)
            UpdateQatButtons();
    }
}
