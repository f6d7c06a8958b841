/*
 * Pairs a depth with two Triangle references. CompareTo puts the larger Depth first, so sorting
 * gives a far-to-near order.
 */
namespace C1.Win.VeldeRix
{
    using C1.Win.DorviRoBase;
    using System;

    internal class DepthEntry : IComparable
    {
        public double Depth = -3.4028234663852886E+38;
        public Triangle Neighbor;
        public Triangle Shape;

        public int CompareTo(object obj)
        {
            DepthEntry other = (DepthEntry) obj;
            if (this.Depth > other.Depth)
            {
                return -1;
            }
            if (this.Depth < other.Depth)
            {
                return 1;
            }
            return 0;
        }
    }
}
