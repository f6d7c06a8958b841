/*
 * Defines evaluated font and padding records whose hash codes XOR their fields and skip null or
 * empty members.
 */
namespace C1.FendaRio.Rdl2008
{
    internal struct FontRec
    {
        public string Family;
        public FontStyle Style;
        public float Size;
        public FontWeight Weight;
        public TextDecoration Decoration;
        public TextEffect Effect;

        public override int GetHashCode()
        {
            // Size is truncated to int, so 10.2 and 10.7 both contribute 10.
            return (string.IsNullOrEmpty(Family) ? 0 : Family.GetHashCode())
                ^ (int)Style ^ (int)Size ^ (int)Weight ^ (int)Decoration ^ (int)Effect;
        }
    }

    internal struct PaddingRec
    {
        public ReportSize Left;
        public ReportSize Top;
        public ReportSize Right;
        public ReportSize Bottom;

        /// <summary>
        /// XOR ignores which side holds a value, so swapping the Left and Right objects leaves the
        /// hash unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            if (Left != null)
                hash ^= Left.GetHashCode();
            if (Top != null)
                hash ^= Top.GetHashCode();
            if (Right != null)
                hash ^= Right.GetHashCode();
            if (Bottom != null)
                hash ^= Bottom.GetHashCode();
            return hash;
        }
    }
}
