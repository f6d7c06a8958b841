/*
 * Orders members for JsonWriter by JsonAttribute.Order, highest first.
 */
using System;
using System.Collections.Generic;
using C1.Web.Mvc.Serialization;

namespace C1.JsonNet
{
    internal class MemberComparer : IComparer<Object>
    {
        public int Compare(Object x, Object y)
        {
            var jx = Utility.GetAttribute<JsonAttribute>(x);
            var jy = Utility.GetAttribute<JsonAttribute>(y);
            var valX = jx != null ? jx.Order : -1;
            var valY = jy != null ? jy.Order : -1;
            // Unmarked members count as -1, so Order 2 precedes 0, which precedes an unmarked
            // member.
            return valY - valX;
        }

        public static MemberComparer CacheComparer = new MemberComparer();
    }
}
