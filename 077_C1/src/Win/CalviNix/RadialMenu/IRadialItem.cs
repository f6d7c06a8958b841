/*
 * Node of a radial menu item tree: the parent is set through Parent and children are read by index
 * with ChildAt, alongside caption, enabled and visible flags, index, tag and ApplyLayout, which
 * takes and returns a MenuItemStyle.
 */
using System;

namespace C1.Win.CalviNix.RadialMenu
{
    internal interface IRadialItem
    {
        void Parent(IRadialItem parent);
        string Caption();
        bool IsEnabled();
        int Index();
        IRadialItem ChildAt(int index);
        bool IsVisible();
        MenuItemStyle ApplyLayout(MenuItemStyle style);
        object Tag();
    }
}
