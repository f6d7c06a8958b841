// Written from the callers (443's Attributes' Offsets.Convert, C1Page's margins): four lengths in one unit type, as
// doubles (266's C1.Framework.Thickness holds ints, too coarse for document units).
namespace C1.Win.Interop
{
    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public Thickness(double all) : this(all, all, all, all) { }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }
}
