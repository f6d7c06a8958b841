/*
 * Receives clicks on menu items from the radial menu root.
 */
namespace C1.Win.CalviNix.RadialMenu
{
    internal interface IRootMenu
    {
        void HandleItemClick(IMenuProvider item);
    }
}
