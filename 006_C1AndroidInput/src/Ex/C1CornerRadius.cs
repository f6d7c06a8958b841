// The corner radii of the text box's border. No Android part declares it: written from its caller (C1TextBox), which
// reads each corner's horizontal and vertical radius.
namespace C1.Android.Core
{
    /// <summary>A corner's radius along the horizontal and the vertical side.</summary>
    public struct C1CornerSize
    {
        public C1CornerSize(double horizontal, double vertical) { Horizontal = horizontal; Vertical = vertical; }
        public double Horizontal { get; }
        public double Vertical { get; }
    }

    /// <summary>The radii of the four corners.</summary>
    public struct C1CornerRadius
    {
        public C1CornerSize TopLeft { get; set; }
        public C1CornerSize TopRight { get; set; }
        public C1CornerSize BottomRight { get; set; }
        public C1CornerSize BottomLeft { get; set; }
    }
}
