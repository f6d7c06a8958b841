/*
 * Holds a position and size as numbers beside their length objects.
 */
using C1.FenleVel;

namespace C1.TalleRen
{
    internal class LengthCache
    {
        public double X;
        public double Width;
        public double Height;
        public LengthBase LX;
        public LengthAbs LWidth;
        public LengthAbs LHeight;
    }
}
