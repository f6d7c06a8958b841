/*
 * Extension methods returning a Point's X or Y cast to int (2.7 becomes 2).
 */
using Windows.Foundation;

namespace C1.Xaml.Extended
{
    internal static class Helpers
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
