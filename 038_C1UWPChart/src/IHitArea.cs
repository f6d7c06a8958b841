/*
 * Declares a hit region: point containment, distance to a point, and a tag.
 */
using C1.UWP;
namespace C1.UWP.Chart
{
    partial interface IHitArea
    {
        bool Contains(_Point pt);
        double Distance(_Point pt);
        object Tag { get; set; }
    }
}
