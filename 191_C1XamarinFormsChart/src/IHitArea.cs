/*
 * Internal hit-test region with a containment check, a distance to a point, and an attached tag.
 */
namespace C1.Xamarin.Forms.Chart
{
    interface IHitArea
    {
        bool Contains(_Point pt);

        double Distance(_Point pt);

        object Tag { get; set; }
    }
}
