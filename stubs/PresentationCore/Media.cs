// Stand-in for PresentationCore's System.Windows.Media.Color, Colors and LinearGradientBrush: the members the report
// engine C1.TalleRen.4 calls (an sRGB colour by its four bytes; the named colours it reads; a two-colour gradient).
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    public struct Color : IEquatable<Color>
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };
        public static Color FromRgb(byte r, byte g, byte b) => FromArgb(255, r, g, b);

        public bool Equals(Color other) => A == other.A && R == other.R && G == other.G && B == other.B;
        public override bool Equals(object o) => o is Color c && Equals(c);
        public override int GetHashCode() => (A << 24) | (R << 16) | (G << 8) | B;
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override string ToString() => string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
    }

    public static class Colors
    {
        public static Color Black => Color.FromArgb(255, 0, 0, 0);
        public static Color White => Color.FromArgb(255, 255, 255, 255);
        public static Color Transparent => Color.FromArgb(0, 255, 255, 255);
    }

    public class GradientStop
    {
        public GradientStop(Color color, double offset) { Color = color; Offset = offset; }
        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    public class LinearGradientBrush
    {
        public LinearGradientBrush(Color startColor, Color endColor, double angle)
        {
            GradientStops = new Collections.Generic.List<GradientStop> { new GradientStop(startColor, 0), new GradientStop(endColor, 1) };
            Angle = angle;
        }
        public Collections.Generic.List<GradientStop> GradientStops { get; }
        public double Angle { get; }
    }
}
