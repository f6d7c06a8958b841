// Joined into C1.WPF from 464_C1WPFInput/src/AnchorMatching.cs (namespace C1.WPF.Input): no C1.WPF part holds it.
namespace C1.WPF
{
    /// <summary>
    /// Pairs the anchor of a fixed element with the anchor of a moveable element.
    /// </summary>
    public struct AnchorMatching
    {
        public Anchor FixedElementAnchor { get; set; }

        public Anchor MoveableElementAnchor { get; set; }

        public override bool Equals(object obj)
        {
            // The direct cast makes a null or non-AnchorMatching argument throw instead of
            // returning false.
            var other = (AnchorMatching)obj;
            return other.FixedElementAnchor == FixedElementAnchor && other.MoveableElementAnchor == MoveableElementAnchor;
        }

        public override int GetHashCode()
        {
            // OR-ing the two hashes keeps equal pairs at equal hashes; swapped anchors collide.
            return FixedElementAnchor.GetHashCode() | MoveableElementAnchor.GetHashCode();
        }

        /// <summary>
        /// Both operators route through Equals.
        /// </summary>
        public static bool operator ==(AnchorMatching am1, AnchorMatching am2)
        {
            return am1.Equals(am2);
        }

        public static bool operator !=(AnchorMatching am1, AnchorMatching am2)
        {
            return !(am1 == am2);
        }
    }
}
