/*
 * Returns a Point's coordinates as ints by truncating toward zero, so 2.7 becomes 2 and -2.7
 * becomes -2.
 */
using System.Linq.Expressions;
using Windows.Foundation;

namespace C1.Xaml.Extended
{
    static class Helpers
    {
        internal static int X(this Point p)
        {
            return (int)p.X;
        }

        internal static int Y(this Point p)
        {
            return (int)p.Y;
        }
    }
}
