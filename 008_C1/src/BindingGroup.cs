/*
 * Gathers extender items under a required owner and a view model, then answers group-wide
 * questions about them. The constructor wraps the given items in a TableBindingCollection, or
 * makes an empty one when none are given, and each query loops over that collection through
 * GetItems.
 */
using System;
using System.Collections.Generic;
using C1.C1DataExtender;

internal class BindingGroup
{
    private readonly TableBindingCollection items;
    private readonly object owner;
    private readonly C1ViewModel viewModel;
    public BindingGroup(object owner, C1ViewModel viewModel, IEnumerable<ExtenderItem> items)
    {
        if (owner == null)
        {
            throw new ArgumentNullException();
        }
        this.owner = owner;
        this.viewModel = viewModel;
        // A null sequence gives an empty collection, so the loops below never meet a null
        // collection.
        if (items != null)
        {
            this.items = new TableBindingCollection(items);
            return;
        }
        this.items = new TableBindingCollection();
    }

    public object GetOwner() => this.owner;

    public C1ViewModel GetViewModel() => this.viewModel;

    public TableBindingCollection GetItems() => this.items;

    /// <summary>
    /// Stops at the first disabled item; an empty group counts as all enabled and returns true.
    /// </summary>
    public bool AreAllEnabled()
    {
        foreach (ExtenderItem item in this.GetItems())
        {
            if (!item.GetEnabled())
            {
                return false;
            }
        }
        return true;
    }

    public void SetAllEnabled(bool enabled)
    {
        foreach (ExtenderItem item in this.GetItems())
        {
            item.SetEnabled(enabled);
        }
    }

    /// <summary>
    /// Returns at the first KeySet item; an empty group returns false.
    /// </summary>
    public bool HasKeySetMode()
    {
        foreach (ExtenderItem item in this.GetItems())
        {
            if (item.GetVirtualMode() == VirtualModeEnum.KeySet)
            {
                return true;
            }
        }
        return false;
    }
}
