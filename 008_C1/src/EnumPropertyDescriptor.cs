/*
 * Turns one enum-typed property into child property descriptors, one EnumValueDescriptor per enum
 * member, each bound to the same target and source descriptor and holding a reference back to this
 * object. Reorder reads ValueMap, which must be assigned first, to drop members marked Hidden or
 * ReadOnly, set display names, descriptions and link targets, and sort the rest with highlighted
 * members first. The FlagsValidator check rejects unchanged values and, through IgnoreNextValue
 * and IgnoredValue, one matching value a single time.
 */
using System;
using System.Collections;
using System.ComponentModel;
using C1.Util.Design;

/// <summary>
/// Each ValueMap row describes one enum member: column 0 holds the member value, 1 its
/// InheritModes, 2 a highlight flag, 3 a description, and an optional column 4 a ValueKind.
/// </summary>
internal class EnumPropertyDescriptor : FlagsValidator
{
    // Fields
    internal object[,] ValueMap;
    internal bool ForceRefresh;
    internal PropertyDescriptorCollection Descriptors;
    private PropertyDescriptor propertyDescriptor;
    private object target;
    /// <summary>
    /// The next Validating call clears this flag whether or not the value matched IgnoredValue.
    /// </summary>
    internal bool IgnoreNextValue;
    internal object IgnoredValue;

    // Methods
    internal EnumPropertyDescriptor(object target, PropertyDescriptor propertyDescriptor)
    {
        this.propertyDescriptor = propertyDescriptor;
        this.target = target;
        object defaultValue = null;
        Type propertyType = propertyDescriptor.PropertyType;
        ArrayList attributes = new ArrayList();
        // Only browsing, category, compliance and merge attributes are passed on to the member
        // descriptors; a DefaultValueAttribute is read for its value but not copied.
        foreach (Attribute attribute in propertyDescriptor.Attributes)
        {
            if (((attribute is BrowsableAttribute) || (attribute is CategoryAttribute)) 
                || ((attribute is CLSCompliantAttribute) || (attribute is MergablePropertyAttribute)))
            {
                attributes.Add(attribute);
                continue;
            }
            if (attribute is DefaultValueAttribute)
            {
                DefaultValueAttribute attribute2 = (DefaultValueAttribute)attribute;
                // The default is used only when its runtime type is exactly the enum type, so an
                // integer default is ignored.
                if ((attribute2.Value != null) && (attribute2.Value.GetType() == propertyType))
                {
                    defaultValue = attribute2.Value;
                }
            }
        }
        // Repaint tells a property grid to redraw after a member value changes.
        attributes.Add(new RefreshPropertiesAttribute(RefreshProperties.Repaint));
        Attribute[] valueAttributes = new Attribute[attributes.Count];
        attributes.CopyTo(valueAttributes, 0);
        // Enum.GetNames and Enum.GetValues list members in the same order, so names[i] labels
        // values.GetValue(i).
        string[] names = Enum.GetNames(propertyType);
        Array values = Enum.GetValues(propertyType);
        PropertyDescriptor[] propertyDescriptors = new PropertyDescriptor[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            propertyDescriptors[i] = new EnumValueDescriptor(target, propertyDescriptor, names[i], values.GetValue(i), defaultValue, valueAttributes, this);
        }
        this.Descriptors = new PropertyDescriptorCollection(propertyDescriptors);
    }

    /// <summary>
    /// Rebuilds Descriptors from the current ValueMap; each descriptor uses only the first map row
    /// whose value equals its member.
    /// </summary>
    internal void Reorder()
    {
        int count = this.Descriptors.Count;
        ArrayList list = new ArrayList(count);
        bool[] highlighted = new bool[count];
        int[] ranks = new int[count];
        int length = this.ValueMap.GetLength(0);
        for (int i = 0; i < this.Descriptors.Count; i++)
        {
            bool keep = true;
            // ranks and highlighted are indexed by the slot the descriptor will take among the
            // kept ones, so a dropped descriptor's entries are overwritten by the next.
            count = list.Count;
            // Members absent from the map rank 1000 plus their position, placing them after mapped
            // members, whose rank is their map row, as long as the map has fewer than 1000 rows.
            ranks[count] = 0x3e8 + i;
            highlighted[count] = false;
            var objBinding = (EnumValueDescriptor)this.Descriptors[i];
            for (int j = 0; j < length; j++)
            {
                if (!objBinding.Member.Equals(this.ValueMap[j, 0]))
                {
                    continue;
                }
                InheritModes option = (InheritModes)this.ValueMap[j, 1];
                if ((option == InheritModes.Hidden) || (option == InheritModes.ReadOnly))
                {
                    keep = false;
                    break;
                }
                ranks[count] = j;
                if ((bool)this.ValueMap[j, 2])
                {
                    highlighted[count] = true;
                    objBinding.DisplayName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0})", new object[] { objBinding.Value });
                }
                objBinding.Description = (string)this.ValueMap[j, 3];

                // Only a Linked member gets a target: the member value of the first map row whose
                // state is Root.
                ValueKind state = this.GetMemberState(j);
                if (state != ValueKind.Linked)
                {
                    break;
                }
                for (int k = 0; k < length; k++)
                {
                    ValueKind state2 = this.GetMemberState(k);
                    if (state2 == ValueKind.Root)
                    {
                        objBinding.TargetObject = this.ValueMap[k, 0];
                        break;
                    }
                }
                break;
            }
            if (keep)
            {
                list.Add(objBinding);
            }
        }
        count = list.Count;
        PropertyDescriptor[] kept = new PropertyDescriptor[count];
        list.CopyTo(kept);
        string[] names = new string[count];
        for (int m = 0; m < count; m++)
        {
            names[m] = kept[m].Name;
        }
        // Gap sort over the parallel arrays: gaps run from half the count down to 1, and a pair
        // swaps when only the later one is highlighted or both share highlight and the earlier has
        // the higher rank. A gap-1 pass that swapped is repeated until one makes no swap. Example:
        // ranks {5, 1003, 2}, none highlighted, start at gap 1; the first pass gives {5, 2, 1003},
        // the second {2, 5, 1003}, the third swaps nothing.
        for (int n = count >> 1; n > 0; n--)
        {
            int index = 0;
            bool swapped = false;
            for (int other = n; other < count; index++, other++)
            {
                if ((!highlighted[index] && highlighted[other]) || ((highlighted[index] == highlighted[other]) && (ranks[index] > ranks[other])))
                {
                    swapped = true;
                    bool highlight = highlighted[index];
                    int rank = ranks[index];
                    string str = names[index];
                    highlighted[index] = highlighted[other];
                    ranks[index] = ranks[other];
                    names[index] = names[other];
                    highlighted[other] = highlight;
                    ranks[other] = rank;
                    names[other] = str;
                }
            }
            if ((n == 1) && swapped)
            {
                n++;
            }
        }
        // Sorting by the ordered name list puts the kept descriptors in the computed order.
        this.Descriptors = new PropertyDescriptorCollection(kept).Sort(names);
    }

    /// <summary>
    /// Rejects a value that is the same reference as oldValue, or one equal to IgnoredValue while
    /// IgnoreNextValue is set; the flag is cleared on every call.
    /// </summary>
    bool FlagsValidator.Validating(object oldValue, object value)
    {
        bool valid = true;
        if (!((value != oldValue) && (!this.IgnoreNextValue || !value.Equals(this.IgnoredValue))))
        {
            valid = false;
        }
        this.IgnoreNextValue = false;
        return valid;
    }

    /// <summary>
    /// Column 4 is optional: a map with four or fewer columns, or a null cell, reads as Normal.
    /// </summary>
    private ValueKind GetMemberState(int index)
    {
        if ((this.ValueMap.GetLength(1) <= 4) || (this.ValueMap[index, 4] == null))
        {
            return ValueKind.Normal;
        }
        return (ValueKind) this.ValueMap[index, 4];
    }
}
