// The corner radii of a border. No Android part declares it: written from its callers (006's C1TextBox, which reads
// each corner's horizontal and vertical radius, and 196's XCornerRadius, which makes one from four pixel values).
namespace C1.Android.Core
{
    /// <summary>A corner's radius along the horizontal and the vertical side.</summary>
    public struct C1CornerValue
    {
        public C1CornerValue(double horizontal, double vertical) { Horizontal = horizontal; Vertical = vertical; }
        public double Horizontal { get; }
        public double Vertical { get; }
        /// <summary>A round corner: the same radius along both sides.</summary>
        public static explicit operator C1CornerValue(double radius) => new C1CornerValue(radius, radius);
    }

    /// <summary>The radii of the four corners.</summary>
    public struct C1CornerRadius
    {
        public C1CornerRadius(C1CornerValue topLeft, C1CornerValue topRight, C1CornerValue bottomRight, C1CornerValue bottomLeft)
        {
            TopLeft = topLeft; TopRight = topRight; BottomRight = bottomRight; BottomLeft = bottomLeft;
        }
        public C1CornerValue TopLeft { get; set; }
        public C1CornerValue TopRight { get; set; }
        public C1CornerValue BottomRight { get; set; }
        public C1CornerValue BottomLeft { get; set; }
    }
}
