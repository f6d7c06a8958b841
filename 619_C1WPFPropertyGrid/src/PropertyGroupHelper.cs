/*
 * Groups properties from several selected objects so that one editor can show the properties they
 * all share. CreateGroupsbyProperties puts each property into the first group it matches by
 * IsBelongtoGroup, or starts a new group. It then drops every group with fewer members than
 * objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace C1.WPF.PropertyGrid
{
    internal static class PropertyGroupHelper
    {
        internal static bool IsBelongtoGroup(this PropertyAttribute prop, PropertyGroup group)
        {
            if (group.MemberName != prop.MemberName ||
                group.DisplayName != prop.DisplayName ||
                group.PropertyInfoType != prop.PropertyInfo.PropertyType ||
                group.Category != prop.Category ||
                group.Browsable != prop.Browsable ||
                group.Format != prop.Format)
                return false;
            // A NaN limit on the property is not compared, so a property without a maximum or
            // minimum can join a group whatever the group's limit.
            if (!double.IsNaN(prop.MaximumValue))
            {
                if (group.MaximumValue != prop.MaximumValue)
                    return false;
            }
            if (!double.IsNaN(prop.MinimumValue))
            {
                if (group.MinimumValue != prop.MinimumValue)
                    return false;
            }
            // A group holds at most one property per selected object, so a second match from the
            // same object is rejected.
            if (group.Properties.FirstOrDefault(x => x.SelectedObject == prop.SelectedObject) != null)
                return false;

            return true;
        }
        internal static PropertyGroup InitGroupbyPropertyAttribute(PropertyGroup group, PropertyAttribute pa)
        {
            // A null group starts a new one from pa. A pa that does not match is ignored, and the
            // group is returned unchanged.
            if (group == null)
                group = new PropertyGroup(pa);
            else if (IsBelongtoGroup(pa, group))
                group.Properties.Add(pa);

            return group;
        }
        internal static PropertyGroup[] CreateGroupsbyProperties(IEnumerable<PropertyAttribute> listprop, int objCount)
        {
            List<PropertyGroup> groups = new List<PropertyGroup>();

            foreach (var prop in listprop)
            {
                PropertyGroup group = groups.FirstOrDefault(x =>
                {
                    return IsBelongtoGroup(prop, x);
                });
                // A property that fits no existing group starts its own group, so every property
                // lands in exactly one group.
                if (group != null)
                {
                    group.Properties.Add(prop);
                }
                else
                {
                    group = new PropertyGroup(prop);
                    groups.Add(group);
                }
            }

            // The loop runs backward so that RemoveAt does not shift indexes still to be visited.
            // For example, with objCount 3, a group holding 2 properties is removed.
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                if (groups[i].Properties.Count < objCount)
                {
                    groups.RemoveAt(i);
                }
            }
            PropertyGroup[] retVal = groups.ToArray();
            return retVal;
        }
    }
}
