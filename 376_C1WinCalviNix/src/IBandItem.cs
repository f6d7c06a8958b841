/*
 * Lets a band item's location be set, with notifications before and after the change.
 */
using System.Drawing;

namespace C1.Win.CalviNix
{
    internal interface IBandItem
    {
        void LocationChanging();
        void SetLocation(Point location);
        void LocationChanged();
    }
}
