// In no part: the names 019's native type serializers (TalleRenSerializers.cs) give members of the collections and
// helpers they fill: a fragment list's AddToInnerList (015's RenderFragmentCollection keeps fragments as they are
// read, in their saved order), a sorted list's AddItem (017's FastList), and GraphicsUtils.GetRadian (a gradient
// brush's angle from its saved transform).
using System;
using System.Collections;
using C1.FenleVel.Util;

namespace C1.FenleVel
{
    internal static class SerializerCollectionNames
    {
        /// <summary>Appends a fragment read back at the end, without the Z-order placing or notices of Add.</summary>
        public static void AddToInnerList(this RenderFragmentCollection fragments, RenderFragment fragment)
        {
            fragments.Insert(fragments.Count, fragment);
        }

        public static void AddToInnerList(this RenderFragmentCollection fragments, object fragment)
        {
            fragments.Insert(fragments.Count, (RenderFragment)fragment);
        }

        /// <summary>Adds a read item to a sorted list, at its place in the order.</summary>
        public static int AddItem(this FastList list, object item)
        {
            return ((IList)list).Add(item);
        }
    }

    internal static partial class GraphicsUtils
    {
        /// <summary>
        /// The rotation, in radians, of a transform given by its elements after the first (m12, m21, m22, dx,
        /// dy): the angle whose sine and cosine the second and fourth elements are, the scale aside; the
        /// translation does not turn it.
        /// </summary>
        public static double GetRadian(float m12, float m21, float m22, float dx, float dy)
        {
            if (m12 == 0f && m22 == 0f)
                return m21 > 0f ? -Math.PI / 2 : Math.PI / 2;
            return Math.Atan2(m12, m22);
        }
    }
}
