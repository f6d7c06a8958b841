/*
 * Provides value-equality keys that group cells by recycling key and style, so keys built from
 * equal parts compare and hash alike and can share a dictionary slot. CellRecyclingKey combines a
 * presenter part and a content part, each a key with a style, while TwoMembersRecyclingKey holds
 * one key and style pair.
 */
using System.Windows;
using System;

namespace C1.WPF.DataGrid
{
    internal sealed class CellRecyclingKey 
    {
        private object presenterRecyclingKey;
        private Style presenterStyle;
        private object contentRecyclingKey;
        private Style contentStyle;

        public CellRecyclingKey(object presenterRecyclingKey, Style presenterStyle, object contentRecyclingKey, Style contentStyle) {
            this.presenterRecyclingKey = presenterRecyclingKey;
            this.presenterStyle = presenterStyle;
            this.contentRecyclingKey = contentRecyclingKey;
            this.contentStyle = contentStyle;
        }

        /// <summary>
        /// Recycling keys are compared through their own Equals, so they must be non-null; styles
        /// go through object.Equals, so two null styles match.
        /// </summary>
        public override bool Equals(object obj) {
            var other = (obj as CellRecyclingKey);
            return other != null
                && presenterRecyclingKey.Equals(other.presenterRecyclingKey)
                && object.Equals(presenterStyle, other.presenterStyle)
                && contentRecyclingKey.Equals(other.contentRecyclingKey)
                && object.Equals(contentStyle, other.contentStyle);
        }

        /// <summary>
        /// XOR of the parts, skipping null styles so that equal keys with null styles still hash
        /// alike; swapping the presenter and content keys gives the same hash, and Equals then
        /// tells the two apart.
        /// </summary>
        public override int GetHashCode() {
            int hash = 0;
            hash ^= presenterRecyclingKey.GetHashCode();
            if (presenterStyle != null) {
                hash ^= presenterStyle.GetHashCode();
            }
            hash ^= contentRecyclingKey.GetHashCode();
            if (contentStyle != null) {
                hash ^= contentStyle.GetHashCode();
            }
            return hash;
        }
    }
    internal sealed class TwoMembersRecyclingKey
    {
        private object firstRecyclingKey;
        private Style firstStyle;
        public TwoMembersRecyclingKey(object firstRecyclingKey, Style firstStyle)
        {
            this.firstRecyclingKey = firstRecyclingKey;
            this.firstStyle = firstStyle;
        }
        public override bool Equals(object obj)
        {
            var other = (obj as TwoMembersRecyclingKey);
            return other != null
                && firstRecyclingKey.Equals(other.firstRecyclingKey)
                && object.Equals(firstStyle, other.firstStyle);
        }
        /// <summary>
        /// Same rule as in CellRecyclingKey: the key must be non-null, and a null style adds
        /// nothing to the hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = firstRecyclingKey.GetHashCode();
            if (firstStyle != null)
            {
                hash ^= firstStyle.GetHashCode();
            }
            return hash;
        }

    }
}
