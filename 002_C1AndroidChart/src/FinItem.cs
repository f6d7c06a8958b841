/*
 * Plain data holder for one point: an X value with its Open, Close, High and Low values.
 */
namespace C1.Android.Chart
{
    internal class FinItem
    {
        public double X { get; set; }
        public double Open { get; set; }
        public double Close { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
    }
}
