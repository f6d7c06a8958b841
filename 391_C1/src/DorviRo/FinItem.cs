/*
 * Plain data holder for one point: an X position plus open, close, high and low values.
 */
namespace DorviRo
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
