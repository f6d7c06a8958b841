/*
 * Supplies zero, addition and ordering for doubles as a stateless struct aggregator, the kind
 * AggregatingTable takes for summing lengths.
 */
using System;

namespace C1.WPF
{
    internal struct DoubleSumAggregator : IAggregator<double>
    {
        double IAggregator<double>.Zero()
        {
            return 0;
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
