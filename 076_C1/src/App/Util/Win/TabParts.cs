/*
 * Tab parts numbered 1 to 10: four TabItem forms, their four TopTabItem twins, then Pane at 9 and
 * Body at 10.
 */
namespace App.Util.Win
{
    internal enum TabParts
    {
        TabItem = 1,
        TabItemLeftEdge,
        TabItemRightEdge,
        TabItemBothEdge,
        TopTabItem,
        TopTabItemLeftEdge,
        TopTabItemRightEdge,
        TopTabItemBothEdge,
        Pane,
        Body
    }
}
