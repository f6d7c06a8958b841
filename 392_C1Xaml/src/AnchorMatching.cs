/*
 * Pairs the anchor on a fixed element with the anchor on a moveable element, and compares pairs by
 * value, so that two pairs are equal only when both anchors match.
 */
namespace C1.Xaml
{
    /// <summary>
    /// Structure to hold once-paired <see cref="Anchor"/> types.
    /// </summary>
    public struct AnchorMatching
    {
        public Anchor FixedElementAnchor { get; set; }

        public Anchor MoveableElementAnchor { get; set; }

        public override bool Equals(object obj)
        {
            // A null or any non-AnchorMatching object is never equal.
            if (!(obj is AnchorMatching))
            {
                return false;
            }

            var anchorMatching = (AnchorMatching)obj;

            return anchorMatching.FixedElementAnchor == this.FixedElementAnchor && anchorMatching.MoveableElementAnchor == this.MoveableElementAnchor;
        }

        public override int GetHashCode()
        {
            // OR-combining gives swapped anchor pairs the same hash, which is allowed because
            // Equals still tells them apart.
            return this.FixedElementAnchor.GetHashCode() | this.MoveableElementAnchor.GetHashCode();
        }

        public static bool operator ==(AnchorMatching am1, AnchorMatching am2)
        {
            return am1.Equals(am2);
        }

        public static bool operator !=(AnchorMatching am1, AnchorMatching am2)
        {
            return !am1.Equals(am2);
        }
    }
}
