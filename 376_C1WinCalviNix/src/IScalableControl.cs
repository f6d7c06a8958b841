/*
 * A control whose drawing and layout scale by a settable factor.
 */
namespace C1.Win.CalviNix
{
    internal interface IScalableControl
    {
        float ScaleFactor { get; set; }
    }
}
