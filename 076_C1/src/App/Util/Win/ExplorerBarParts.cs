/*
 * Explorer bar parts numbered 1 to 12: four header and menu parts, then normal-group and
 * special-group parts four apiece; NormalGroupHead is 8.
 */
namespace App.Util.Win
{
    internal enum ExplorerBarParts
    {
        HeaderBackground = 1,
        HeaderClose,
        HeaderPin,
        IEBarMenu,
        NormalGroupBackground,
        NormalGroupCollapse,
        NormalGroupExpand,
        NormalGroupHead,
        SpecialGroupBackground,
        SpecialGroupCollapse,
        SpecialGroupExpand,
        SpecialGroupHead
    }
}
