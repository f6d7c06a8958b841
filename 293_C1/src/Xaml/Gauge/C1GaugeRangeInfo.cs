/*
 * Decorator info for a range. GaugeRange returns Decorator as a C1GaugeRange, or null if it is not
 * one.
 */
namespace C1.Xaml.Gauge
{
    public class C1GaugeRangeInfo : C1GaugeDecoratorInfo
    {
        public C1GaugeRangeInfo(C1GaugeRange range)
            : base(range)
        {
            Decorator = range;
        }

        public C1GaugeRange GaugeRange
        {
            get { return Decorator as C1GaugeRange; }
        }
    }
}
