/*
 * A menu node for the radial menu, giving its text, image, state and child items by index. A node
 * with CanHandleClick set handles clicks itself, and MergeStyle combines its style with the style
 * given.
 */
using System.Drawing;

namespace C1.Win.CalviNix.RadialMenu
{
    internal interface IMenuProvider
    {
        IMenuProvider Parent { get; set; }
        string Name { get; }
        string Text { get; }
        string ToolTip { get; }
        Image Image { get; }
        bool Checked { get; }
        bool Enabled { get; }
        int ItemsCount { get; }
        IMenuProvider GetItem(int index);
        bool CanHandleClick { get; }
        void HandleClick();
        XItemStyle MergeStyle(XItemStyle menuItemStyle);
        object UserItem { get; }
    }
}
