/*
 * Callback that takes the IRadialItem reported as changed.
 */
namespace C1.Win.CalviNix.RadialMenu
{
    internal interface IRadialItemVisitor
    {
        void OnItemChanged(IRadialItem item);
    }
}
