/*
 * Gives AggregatingTable double addition: zero is 0.0, sums add, and Compare uses CompareTo, which
 * orders NaN below every number.
 */
using SmartAssembly.Attributes;

namespace C1.WPF
{
    [DoNotObfuscateType]
    internal struct DoubleSumAggregator : IAggregator<double>
    {
        double IAggregator<double>.Zero()
        {
            return 0.0;
        }

        double IAggregator<double>.Sum(double left, double right)
        {
            return left + right;
        }

        int IAggregator<double>.Compare(double x, double y)
        {
            return x.CompareTo(y);
        }
    }
}
