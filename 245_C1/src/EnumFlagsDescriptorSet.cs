/*
 * Builds and owns the boolean sub-property descriptors for one flags enum property of one object,
 * one per enum value, and serves as that object's change comparer for the property.
 * SortDescriptors uses the valueInfo table to drop, relabel, describe and reorder those
 * descriptors, so valueInfo must be assigned before it runs. The descriptors write through
 * ApplyValue, which sets lastValue and ignoreNextChange here so that Compare treats the resulting
 * change as internal once.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design;
using System.Globalization;

internal class EnumFlagsDescriptorSet : IValueComparer
{
    #region private vars/methods.

    private Object instance;
    private PropertyDescriptor pd;

    /// <summary>
    /// Set by FlagsConverter after its first load, so it does not reapply the table.
    /// </summary>
    internal bool valuesLoaded;
    internal PropertyDescriptorCollection flagDescriptors;
    internal object[,] valueInfo;

    /// <summary>
    /// Written by FlagEnumPropertyDescriptor.ApplyValue, then read and cleared by Compare.
    /// </summary>
    internal bool ignoreNextChange;
    internal object lastValue;

    internal EnumFlagsDescriptorSet(Object instance, PropertyDescriptor pd)
    {
        this.pd = pd;
        this.instance = instance;

        // get base class stuff, this will be used in the update method.

        Object defValue = null;
        Type pdType = pd.PropertyType;
        ArrayList arryAttr = new ArrayList();
        // Only browsable, category, CLS and mergable attributes are copied to the sub-properties.
        // A DefaultValueAttribute is kept only if its value has exactly the property's enum type,
        // and it becomes each sub-property's clear value.
        foreach (Attribute a in pd.Attributes)
        {
            if (a is BrowsableAttribute ||
                a is CategoryAttribute ||
                a is System.CLSCompliantAttribute ||
                a is MergablePropertyAttribute)
            {
                arryAttr.Add(a);
                continue;
            }
            if (a is DefaultValueAttribute)
            {
                DefaultValueAttribute dva = (DefaultValueAttribute)a;
                if ((dva.Value != null) && (dva.Value.GetType() == pdType))
                    defValue = dva.Value;
                continue;
            }
        }

        // Repaint makes the grid redraw when a checkbox changes.
        arryAttr.Add(new RefreshPropertiesAttribute(RefreshProperties.Repaint));
        Attribute[] aAll = new Attribute[arryAttr.Count];
        arryAttr.CopyTo(aAll, 0);

        // Create array of PropertyDescriptor objects -- one for each
        // value in the enum.
        string[] names = Enum.GetNames(pdType);
        // Enum.GetNames and Enum.GetValues list entries in the same order, so names[i] labels
        // values[i].
        Array values = Enum.GetValues(pdType);

        PropertyDescriptor[] pdArray = new PropertyDescriptor[values.Length];
        for (int i = 0; i < values.Length; i++)
            pdArray[i] = new FlagEnumPropertyDescriptor(instance, pd, names[i], values.GetValue(i),
                                                    defValue, aAll, this);


        flagDescriptors = new PropertyDescriptorCollection(pdArray);
    }


    /// <summary>
    /// Rows with state Left or Right remove their value. Rows with the default marker get a
    /// parenthesized label (Bold becomes (Bold)) and sort first. Every matched row supplies the
    /// description from column 3.
    /// </summary>
    internal void SortDescriptors()
    {
        // reorder flagDescriptors and update attributes.
        int n = flagDescriptors.Count;

        ArrayList oProp = new ArrayList(n);
        bool[] bDefine = new bool[n];
        int[] v = new int[n];
        int nSpecified = valueInfo.GetLength(0);
        for (int i = 0; i < n; i++)
        {
            bool toAdd = true;
            bDefine[oProp.Count] = false;
            // Unmatched values get 1000 plus their enum index, which sorts them after matched ones
            // while the table has fewer than 1000 rows. Both slots are reset here because a
            // dropped descriptor does not advance oProp.Count and leaves its entries behind.
            v[oProp.Count] = 1000 + i; // outside set of value indexes
            FlagEnumPropertyDescriptor sub = (FlagEnumPropertyDescriptor)flagDescriptors[i];
            for (int j = 0; j < nSpecified; j++)
            {
                // find match in info array
                if (sub.enumValue.Equals(valueInfo[j, 0]))
                {
                    PopupPlacement state = (PopupPlacement)(valueInfo[j, 1]);
                    if (state == PopupPlacement.Left || state == PopupPlacement.Right)
                    {
                        toAdd = false;
                        break;
                    }
                    // browsable, yes; include
                    v[oProp.Count] = j;
                    if ((bool)(valueInfo[j, 2]))
                    {
                        // show default value as checked
                        bDefine[oProp.Count] = true;
                        sub.displayName = string.Format(CultureInfo.InvariantCulture, "({0})", sub.valueName);
                    }

                    // change description if available.
                    sub.descriptionText = (string)(valueInfo[j, 3]);
                    
                    // setup default value, only apply to SpinDirection.Down
                    if(GetState(j) != SpinDirection.Down)
                        break;

                    // find state == SpinDirection.Up
                    for(int k = 0; k < nSpecified; k++)
                    {
                        if (GetState(k) == SpinDirection.Up)
                        {
                            // SetValue(false) restores this value on a zero-mask descriptor.
                            sub.defaultValue = valueInfo[k,0];
                            break;
                        }
                    }
                    break;
                }
            }
            if (toAdd)
                oProp.Add(sub);
        } // for (pd)

        // shrink the array so that value outside the set are removed.
        n = oProp.Count;
        object[] pda = new object[n];
        oProp.CopyTo(pda);
        PropertyDescriptor[] p = new PropertyDescriptor[n];
        for(int i = 0; i < n; i++)
            p[i] = (PropertyDescriptor)pda[i];

        // Enum.GetValues() doesnot support getting the order of the defined values.
        // Order the properties the way they defined with blanks inserted.
        string[] pn = new String[n];
        for (int i = 0; i < n; i++)
        {
            pn[i] = p[i].Name;
        }
        // Compare-and-swap passes with gaps from n/2 down to 1 move marked entries ahead of
        // unmarked ones and, among equals, lower keys first; pn carries the names along. No pass
        // runs when n is 1.
        for (int k = (n >> 1); k > 0; k--)
        {
            for (int i = 0, j = k; j < n; j++)
            {
                if ((!bDefine[i] && bDefine[j])
                    || (bDefine[i] == bDefine[j] && v[i] > v[j]))
                {
                    bool d = bDefine[i];
                    int ii32 = v[i];
                    string s = pn[i];

                    bDefine[i] = bDefine[j];
                    v[i] = v[j];
                    pn[i] = pn[j];

                    bDefine[j] = d;
                    v[j] = ii32;
                    pn[j] = s;
                }
                i++;
            }
        }
        // PropertyDescriptorCollection.Sort(string[]) orders the descriptors by the given names.
        flagDescriptors = (new PropertyDescriptorCollection(p)).Sort(pn);
    }

    /// <summary>
    /// Returns false, treating the change as internal, when the new value is the instance itself or
    /// when it equals lastValue right after ApplyValue. Every call clears ignoreNextChange, so the
    /// skip applies only once.
    /// </summary>
    bool IValueComparer.Compare(Object instance, Object val)
    {
        bool bret = true;
        if ((val == instance) ||
            (ignoreNextChange && val.Equals(lastValue)))  // important for remote object!
        {
            // ignore internal update.
            bret = false;
        }
        ignoreNextChange = false;  // reset status.
        return bret;
    }

    private SpinDirection GetState(int index)
    {
        // Column 4 is optional: tables with four or fewer columns, or a null cell, give
        // SpinDirection.None.
        if ((valueInfo.GetLength(1) <= 4) || valueInfo[index, 4] == null)
            return SpinDirection.None; // default value
        return (SpinDirection)valueInfo[index, 4];
    }
    #endregion
}
