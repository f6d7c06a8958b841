/*
 * Gives AggregatingTable int addition with zero 0 and CompareTo ordering; in an unchecked context,
 * totals beyond int.MaxValue wrap to negative values.
 */
using SmartAssembly.Attributes;

namespace C1.WPF
{
    [DoNotObfuscateType]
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
