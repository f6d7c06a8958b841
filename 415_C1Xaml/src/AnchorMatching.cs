using System;
#if !(WINDOWS_PHONE || SILVERLIGHT)
using Windows.UI.Xaml;
#endif

namespace C1.Xaml
{
    /// <summary>
    /// AnchorMatching structure
    /// </summary>
    public struct AnchorMatching
    {
        /// <summary>
        /// Element with fixed offsets from anchor
        /// </summary>
        public Anchor FixedElementAnchor { get; set; }

        /// <summary>
        /// Associate element
        /// </summary>
        public Anchor MoveableElementAnchor { get; set; }

        /// <summary>
        /// Return true if AnchorMatching instance
        /// equals to the obj object
        /// </summary>
        /// <param name="obj">The object to compare</param>
        public override bool Equals(object obj)
        {
            if (!(obj is AnchorMatching))
                return false;
            AnchorMatching am = (AnchorMatching)obj;
            return (am.FixedElementAnchor == this.FixedElementAnchor && am.MoveableElementAnchor == this.MoveableElementAnchor);
        }

        /// <summary>
        /// Returns hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return FixedElementAnchor.GetHashCode() | MoveableElementAnchor.GetHashCode();
        }

        /// <summary>
        /// Return true if two structures are same, false if not
        /// </summary>
        /// <param name="am1">First structure</param>
        /// <param name="am2">Second structure</param>
        public static bool operator ==(AnchorMatching am1, AnchorMatching am2)
        {
            return am1.Equals(am2);
        }

        /// <summary>
        /// Return true if two structures are different, false if not
        /// </summary>
        /// <param name="am1">First structure</param>
        /// <param name="am2">Second structure</param>
        public static bool operator !=(AnchorMatching am1, AnchorMatching am2)
        {
            return !(am1 == am2);
        }
    }
}
