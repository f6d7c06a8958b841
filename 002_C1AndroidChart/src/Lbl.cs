/*
 * Holds one chart label: two points, an optional rectangle, its text and the data point it belongs
 * to.
 */
namespace C1.Android.Chart
{
    internal class Lbl
    {
        public _Point Point0
        {
            get;
            set;
        }

        public _Point Point1
        {
            get;
            set;
        }

        public _Rect? Rect
        {
            get;
            set;
        }

        public string Text
        {
            get;
            set;
        }

        public ChartDataPoint DataPoint
        {
            get;
            set;
        }
    }
}
