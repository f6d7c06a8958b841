/*
 * Exposes each member of an enum-typed property as its own boolean property, so a property grid
 * can show one checkbox per flag. EnumFlagsTypeDescriptor builds one EnumFlagPropertyDescriptor
 * per enum member, copying some of the base property's attributes and its enum-typed DefaultValue.
 * SortProperties then uses flagTable to hide, label, describe and order those descriptors, so
 * flagTable must be assigned before it is called. Each flag descriptor reads and writes the whole
 * enum value through the base property and changes only its own bits. Writes go through
 * setValueMultiple, which leaves isChanging and lastValue set on the owner for the next
 * IValueComparer.AreEqual call.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Globalization;

namespace C1.Util.Design
{
    internal class EnumFlagPropertyDescriptor : PropertyDescriptor
    {
        #region Attributes
        #region Object Model
        /// <summary>
        /// Object whose enum property is read and written; every override below ignores its obj
        /// argument and uses this instead.
        /// </summary>
        private object component;
        private PropertyDescriptor baseProperty;
        internal string memberName;
        internal string displayNameOverride;
        internal string descriptionText;
        #endregion
        #region Enum parsing
        /// <summary>
        /// Boxed enum member; SortProperties matches it with Equals against flagTable column 0.
        /// </summary>
        internal object rawFlagValue;
        /// <summary>
        /// Value written when a zero-valued member is unchecked; SortProperties sets it only for
        /// Primary rows. While null, unchecking that member leaves the value unchanged.
        /// </summary>
        internal object falseValue;
        /// <summary>
        /// Numeric bits of the member; zero marks the "no bits set" member, which every method
        /// handles as a separate case.
        /// </summary>
        private long flagValue;
        /// <summary>
        /// True only when the owner found an enum-typed DefaultValueAttribute; otherwise
        /// defaultValue stays 0 and reset and serialization defer to the base property.
        /// </summary>
        private bool hasDefault;
        private long defaultValue;
        private EnumFlagsTypeDescriptor owner;
        #endregion
        #endregion
        #region Constructor
        internal EnumFlagPropertyDescriptor(object component,
            PropertyDescriptor property, 
            string name, object value,
            object defaultObject, Attribute[] attributes,
            EnumFlagsTypeDescriptor owner)
            : base(name, attributes)
        {
            this.component = component;
            this.baseProperty = property;
            this.memberName = name;
            this.rawFlagValue = value;
            // Convert.ToInt64 on a boxed enum yields its underlying integer, so any integral
            // underlying type fits.
            this.flagValue = System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
            this.owner = owner;
            if (defaultObject != null)
            {
                this.defaultValue = System.Convert.ToInt64(defaultObject, CultureInfo.InvariantCulture);
                hasDefault = true;
            }
        }
        #endregion
        private long ToLong(object value)
        {
            // Null and DBNull read as 0, so an unset value shows every nonzero flag unchecked and
            // the zero member checked.
            if (value != null && !(value is DBNull))
            {
                return System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
            return 0;
        }
        #region Object Model
        #region PropertyDescriptor Overrides
	    public override Type  ComponentType
	    {
		    get { return this.baseProperty.ComponentType; }
	    }
	    public override string  Description
	    {
		    get { return this.descriptionText; }
	    }
	    public override bool  DesignTimeOnly
	    {
		    get { return this.baseProperty.DesignTimeOnly; }
	    }
	    public override string  DisplayName
	    {
		    get
		    {
                if (this.displayNameOverride == null)
                {
                    return this.memberName;
                }
                return this.displayNameOverride;
            }
        }
        public override string Name
        {
            get
            {
                return this.memberName;
            }
        }
	    public override bool  IsReadOnly
	    {
		    get
		    {
                // Prefers the IsReadOnly of the matching browsable property reported by the
                // component's type converter, which may differ from the base descriptor. Falls
                // back to the base descriptor when the converter has no properties or none has
                // that name.
                TypeConverter converter = TypeDescriptor.GetConverter(this.component.GetType());
                if (converter != null && converter.GetPropertiesSupported(null))
                {
                    PropertyDescriptorCollection browsableProperties = converter.GetProperties(null, this.component,
                        new Attribute[] { BrowsableAttribute.Yes });
                    PropertyDescriptor browsableProperty = browsableProperties.Find(this.baseProperty.Name, false);
                    if (browsableProperty != null)
                    {
                        return browsableProperty.IsReadOnly;
                    }
                }
                return baseProperty.IsReadOnly;
            }
	    }
	    public override Type  PropertyType
	    {
		    get { return typeof(bool); }
	    }
        #endregion
        #region Helper Methods
        /// <summary>
        /// True when this member's state differs from the default. For example, with flagValue 4,
        /// default 6 and current 2, the check is 2&amp;4 = 0 and 6&amp;4 = 4, so it is true. For
        /// the zero member, it is true when exactly one of current and default is zero.
        /// </summary>
        private bool matchBits()
        {
            long current = ToLong(this.baseProperty.GetValue(this.component));
            if (this.flagValue == 0)
            {
                return (current != 0 && this.defaultValue == 0) || (current == 0 && this.defaultValue != 0);
            }
            else
            {
                return ((current & this.flagValue) == 0 && ((this.defaultValue & this.flagValue) == this.flagValue))
                    || ((current & this.flagValue) == this.flagValue && (this.defaultValue & this.flagValue) == 0);
            }
        }
        #endregion
        #region Methods
        public override bool CanResetValue(object obj)
        {
            // With a default, the member is resettable or serialized only while it differs from
            // that default, so each checkbox is judged on its own bit.
            bool canReset = this.baseProperty.CanResetValue(this.component);
            if (canReset && this.hasDefault)
            {
                return this.matchBits();
            }
            return canReset;
        }
        public override object GetValue(object obj)
        {
            long current = ToLong(this.baseProperty.GetValue(this.component));
            if (this.flagValue != 0)
            {
                // A member covering several bits reads true only when all of them are set:
                // flagValue 3 with current 1 gives 1&3 = 1, which is not 3, so false.
                return (current & this.flagValue) == this.flagValue;
            }
            return current == 0;
        }
        private void setValueMultiple(long newValue, object oldValue)
        {
            // Cleared before the write and set again afterwards with the old value, so only the
            // first AreEqual call after the write sees isChanging set.
            this.owner.isChanging = false;
            // The long is converted back to the property's enum type through its decimal string;
            // Enum.Parse accepts numeric strings, so unnamed combinations still convert.
            this.baseProperty.SetValue(this.component, Enum.Parse(this.baseProperty.PropertyType, newValue.ToString(CultureInfo.InvariantCulture)));
            this.owner.lastValue = oldValue;
            this.owner.isChanging = true;
        }
        public override void ResetValue(object obj)
        {
            if (this.hasDefault)
            {
                object oldValue = this.baseProperty.GetValue(this.component);
                // The zero member replaces the whole value with the default, not just one bit.
                if (this.flagValue == 0)
                {
                    this.setValueMultiple(this.defaultValue, oldValue);
                    return;
                }
                long newValue = this.ToLong(oldValue);
                // Flipping restores the default bit when matchBits holds, because the bit then
                // differs from the default; every other bit is kept.
                if ((newValue & this.flagValue) == 0)
                {
                    newValue |= this.flagValue;
                }
                else
                {
                    newValue &= ~this.flagValue;
                }
                this.setValueMultiple(newValue, oldValue);
                return;
            }
            // Without an enum-typed default, the base property's own reset handles the whole
            // value.
            this.baseProperty.ResetValue(this.component);
        }
        public override void SetValue(object obj, object value)
        {
            object oldValue = this.baseProperty.GetValue(this.component);
            long oldBits = this.ToLong(oldValue);
	        long newBits = oldBits;
        	if (this.flagValue != 0)
            {
                // The value must be a bool; any other type fails the cast. Example: oldBits 5,
                // flagValue 4 and false gives 5 & ~4 = 1.
                if ((bool)value)
                {
                    newBits |= this.flagValue;
                }
                else
                {
                    newBits &= ~this.flagValue;
                }
            }
            else if ((bool)value)
            {
                // Checking the zero member clears every bit.
                newBits = 0;
            }
            else if (this.falseValue != null)
            {
                newBits = this.ToLong(this.falseValue);
            }
            // Unchanged bits skip the write, so no change or notification happens.
            if (newBits != oldBits)
            {
                this.setValueMultiple(newBits, oldValue);
            }
        }
        public override bool ShouldSerializeValue(object obj)
        {
            bool shouldSerialize = this.baseProperty.ShouldSerializeValue(this.component);
            if (shouldSerialize && this.hasDefault)
            {
                return this.matchBits();
            }
            return shouldSerialize;
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// Holds the per-member descriptors for one enum property and decides which of them a property
    /// grid shows and in what order.
    /// </summary>
    internal class EnumFlagsTypeDescriptor : IValueComparer
    {
        #region Attributes
        #region Object Model
        internal bool isExcluded;
        /// <summary>
        /// Starts with every enum member in GetValues order; SortProperties replaces it with the
        /// filtered and sorted set.
        /// </summary>
        internal PropertyDescriptorCollection flagProperties;
        #endregion
        #region Enum parsing
        /// <summary>
        /// Each row is read as value, ViewState, primary flag (bool), description (string) and an
        /// optional ParseMode in a fifth column.
        /// </summary>
        internal object[,] flagTable;
        internal bool isChanging;
        internal object lastValue;
        #endregion
        #region Helper objects
        private PropertyDescriptor property;
        private object component;
        #endregion
        #endregion
        #region Constructor
        internal EnumFlagsTypeDescriptor(object component, PropertyDescriptor property)
        {
            this.property = property;
            this.component = component;
            object defaultValue = null;
            Type enumType = property.PropertyType;
            System.Collections.ArrayList attributeList = 
                new System.Collections.ArrayList();
            foreach (System.Attribute attribute in property.Attributes)
            {
                // Only these four attribute kinds are copied to each flag descriptor; all others
                // are dropped.
                if (attribute is System.ComponentModel.BrowsableAttribute || 
                    attribute is System.ComponentModel.CategoryAttribute || 
                    attribute is System.CLSCompliantAttribute || 
                    attribute is System.ComponentModel.MergablePropertyAttribute)
                {
                    attributeList.Add(attribute);
                    continue;
                }
                if (attribute is System.ComponentModel.DefaultValueAttribute)
                {
                    DefaultValueAttribute defaultAttribute = 
                        (DefaultValueAttribute)attribute;
                    // A default whose boxed type is not exactly the enum type, such as an int, is
                    // ignored.
                    if (defaultAttribute.Value != null && defaultAttribute.Value.GetType() == enumType)
                    {
                        defaultValue = defaultAttribute.Value;
                    }
                }
            }
            // Lets the grid redraw the sibling checkboxes that share the same underlying value
            // when one flag changes.
            attributeList.Add(new System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint));
            System.Attribute[] attributes = 
                new System.Attribute[attributeList.Count];
            attributeList.CopyTo(attributes, 0);
            // GetNames and GetValues return members in matching order, so index i pairs a name
            // with its value.
            string[] names = System.Enum.GetNames(enumType);
            System.Array values = System.Enum.GetValues(enumType);
            System.ComponentModel.PropertyDescriptor[] descriptors = 
                new System.ComponentModel.PropertyDescriptor[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                descriptors[i] = new EnumFlagPropertyDescriptor(component, property, 
                    names[i], values.GetValue(i), defaultValue, attributes, this);
            }
            this.flagProperties = new System.ComponentModel.PropertyDescriptorCollection(descriptors);
        }
        #endregion
        #region Methods
        internal void SortProperties()
        {
            // count is reused later as the index of the next visible slot.
            int count = this.flagProperties.Count;
            System.Collections.ArrayList visible = new System.Collections.ArrayList(count);
            bool[] isPrimary = new bool[count];
            int[] order = new int[count];
            int tableRows = this.flagTable.GetLength(0);
            for (int i = 0; i < this.flagProperties.Count; i++)
            {
                bool show = true;
                count = visible.Count;
                // Members without a table row get 1000 plus their index, so they sort after table
                // rows, which use their row index, and keep their enum order among themselves.
                order[count] = 1000 + i;
                isPrimary[count] = false;
                EnumFlagPropertyDescriptor descriptor = (EnumFlagPropertyDescriptor)this.flagProperties[i];
                for (int j = 0; j < tableRows; j++)
                {
                    if (descriptor.rawFlagValue.Equals(this.flagTable[j, 0]))
                    {
                        ViewState state = (ViewState)this.flagTable[j, 1];
                        // Rows marked Hidden2 or Disabled remove the member. The slot's order and
                        // isPrimary entries are overwritten by the next member because visible did
                        // not grow.
                        if (state == ViewState.Hidden2 || state == ViewState.Disabled)
                        {
                            show = false;
                            break;
                        }
                        order[count] = j;
                        if ((bool)this.flagTable[j, 2])
                        {
                            isPrimary[count] = true;
                            // Primary members are shown in parentheses, for example "(None)", and
                            // sort ahead of all others.
                            descriptor.displayNameOverride = string.Format(CultureInfo.InvariantCulture, "({0})", descriptor.memberName);
                        }
                        descriptor.descriptionText = (string)this.flagTable[j, 3];
                        ParseMode mode = this.GetParseMode(j);
                        // Only Primary rows get a falseValue, taken from the first row whose
                        // ParseMode is DefaultValue2.
                        if (mode != ParseMode.Primary)
                        {
                            break;
                        }
                        for (int k = 0; k < tableRows; k++)
                        {
                            if (this.GetParseMode(k) == ParseMode.DefaultValue2)
                            {
                                descriptor.falseValue = this.flagTable[k, 0];
                                break;
                            }
                        }
                        break;
                    }
                }
                if (show)
                {
                    visible.Add(descriptor);
                }
            }
            count = visible.Count;
            PropertyDescriptor[] sorted = new PropertyDescriptor[count];
            visible.CopyTo(sorted);
            string[] sortNames = new string[count];
            for (int i = 0; i < count; i++)
            {
                sortNames[i] = sorted[i].Name;
            }
            // Comparison passes over the parallel arrays so sortNames gets primary-first, then
            // ascending order; the collection is then sorted by that name list. The gaps run from
            // count / 2 down to 2, then count passes with gap 1 follow.
            for (int k = count >> 1; k > 1; k--)
            {
                Pass(k);
            }
            for (int p = 0; p < count; p++)
            {
                Pass(1);
            }
            // Sort by a name list reorders the collection to match sortNames; enum member names
            // are unique, so each name identifies one descriptor.
            this.flagProperties = new PropertyDescriptorCollection(sorted).Sort(sortNames);

            // One pass: each item is compared with the one k places after it and swapped if out of order.
            void Pass(int k)
            {
                int j = 0;
                for (int i = k; i < count; i++)
                {
                    // Primary entries move ahead of non-primary ones; within the same group, a
                    // lower order value comes first. For example, orders 1002 and 3 swap.
                    if ((!isPrimary[j] && isPrimary[i]) || 
                        (isPrimary[j] == isPrimary[i] && order[j] > order[i]))
                    {
                        bool tempPrimary = isPrimary[j];
                        int tempOrder = order[j];
                        string tempName = sortNames[j];
                        isPrimary[j] = isPrimary[i];
                        order[j] = order[i];
                        sortNames[j] = sortNames[i];
                        isPrimary[i] = tempPrimary;
                        order[i] = tempOrder;
                        sortNames[i] = tempName;
                    }
                    j++;
                }
            }
        }
        /// <summary>
        /// Returns true unless both arguments are the same reference, or a flag write just happened
        /// and _value equals the pre-write value. It always clears isChanging, so the exception
        /// applies to a single call.
        /// </summary>
        bool IValueComparer.AreEqual(object value, object _value)
        {
            bool result = true;
            if (_value == value)
            {
                result = false;
            }
            if (this.isChanging && _value.Equals(this.lastValue))
            {
                result = false;
            }
            this.isChanging = false;
            return result;
        }
        private ParseMode GetParseMode(int row)
        {
            // Tables with only four columns, or a null fifth entry, give Unspecified.
            if (this.flagTable.GetLength(1) > 4 && this.flagTable[row, 4] != null)
            {
                return (ParseMode)this.flagTable[row, 4];
            }
            return ParseMode.Unspecified;
        }
        #endregion
    }
}
