/*
 * Supplies zero, addition and ordering for ints as a stateless struct aggregator, the kind
 * AggregatingTable takes for summing.
 */
using System;

namespace C1.WPF
{
    internal struct IntSumAggregator : IAggregator<int>
    {
        int IAggregator<int>.Zero()
        {
            return 0;
        }

        int IAggregator<int>.Sum(int left, int right)
        {
            return left + right;
        }

        int IAggregator<int>.Compare(int x, int y)
        {
            return x.CompareTo(y);
        }
    }
}
