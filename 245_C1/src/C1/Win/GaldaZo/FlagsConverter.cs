/*
 * Shows a flags enum property in a property grid as boolean sub-properties, one per enum value,
 * and can also offer a drop-down of standard values. An optional table decides which values appear
 * where and in what order. Its rows hold an enum value, a PopupPlacement state, a bool default
 * marker, a description and an optional SpinDirection. GetProperties finds the
 * EnumFlagsDescriptorSet that the edited object returns from GetComparer for the property name,
 * passes it the table once, and returns its descriptors. Each FlagEnumPropertyDescriptor reads and
 * writes its bits through the parent enum property and marks its own writes, so that the set's
 * Compare can skip the matching change.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design;
using System.Globalization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// A converter so we'll see checkboxes and gray the appropriate settings
	/// </summary>
	internal class FlagsConverter : EnumConverter
	{
		/// <summary>
		/// One row per listed enum value: column 0 is the value and column 1 a PopupPlacement
		/// state. When this is null, sub-properties are still offered but standard values are not.
		/// </summary>
		private object[,] _valueInfo;
		/// <summary>
		/// Computed on the first call that has both a context and a table, then returned as is.
		/// </summary>
		private System.ComponentModel.TypeConverter.StandardValuesCollection _standardValues;

		public FlagsConverter(Type type) : base(type)
		{
		}

		public FlagsConverter(Type type, object[,] valueInfo) : base(type)
		{
			_valueInfo = valueInfo;
		}

		/// <summary>
		/// The key is the instance hash code in invariant digits followed by the property name; for
		/// example, hash 42 and property Style give 42Style.
		/// </summary>
		internal static string CalcHashKey(object instance, PropertyDescriptor pd)
		{
			return instance.GetHashCode().ToString(CultureInfo.InvariantCulture) + pd.Name;
		}

		/// <summary>
		/// Looks the named property up among the instance's properties filtered by FlagsAttribute
		/// and wraps it in a new EnumFlagsDescriptorSet; throws when no property matches.
		/// </summary>
		internal static IValueComparer NewUpdateValidator(IComparerProvider instance, String propertyName)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(instance, new Attribute[] { new FlagsAttribute() }, false).Find(propertyName, false);
			if (pd == null)
				throw new Exception(String.Format(CultureInfo.InvariantCulture, "Property {0} is not found in the control.", propertyName));
			return new EnumFlagsDescriptorSet(instance, pd);
		}

		/// <summary>
		/// With a context, sub-properties are offered when there is no table or when any row's
		/// state is Below or Above; without a context, they are not.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				if (_valueInfo == null)
					return true;
				for (int i = 0, n = _valueInfo.GetLength(0); i < n; i++)
				{
					PopupPlacement state = (PopupPlacement)(_valueInfo[i, 1]);
					if (state == PopupPlacement.Below || state == PopupPlacement.Above)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the set's boolean sub-properties only when the context has a non-array instance,
		/// the property carries all requested attributes, and the instance returns an
		/// EnumFlagsDescriptorSet from GetComparer; otherwise it returns an empty collection.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
		{
			if (context != null)
			{
				Object instance = context.Instance;
				if (instance != null && !(instance is Object[]))
				{
					PropertyDescriptor pd = context.PropertyDescriptor;
					if (pd.Attributes.Contains(attributes))
					{
						IComparerProvider h = instance as IComparerProvider;
						if (h != null)
						{
							EnumFlagsDescriptorSet updatehandler = h.GetComparer(pd.Name) as EnumFlagsDescriptorSet;
							if (updatehandler != null)
							{
								// The table is applied and the descriptors sorted once per set;
								// valuesLoaded is set even when there is no table.
								if (!updatehandler.valuesLoaded)
								{
									if (_valueInfo != null)
									{
										updatehandler.valueInfo = _valueInfo;
										updatehandler.SortDescriptors();
									}
									updatehandler.valuesLoaded = true;
								}
								return updatehandler.flagDescriptors;
							}
						}
					}
				}
			}
			return PropertyDescriptorCollection.Empty;
		}



		/// <summary>
		/// Standard values are offered only when a context and a table exist and at least one row's
		/// state is Below or Left.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null && _valueInfo != null)
			{
				for (int i = 0, n = _valueInfo.GetLength(0); i < n; i++)
				{
					PopupPlacement state = (PopupPlacement)(_valueInfo[i, 1]);
					if (state == PopupPlacement.Below || state == PopupPlacement.Left)
						return true;
				}
			}
			return false;
		}

		public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
		{
			// this will stop the user from being able to type into the control, tough that just restricts standard values to the provided ones. 
			// if false user can type and whatever he/she typed goes in.  
			return false;
		}

		/// <summary>
		/// Lists the enum values whose table row has state Below or Left, ordered by row position
		/// in the table rather than by enum value; values with no row are left out.
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (_standardValues == null && context != null && _valueInfo != null)
			{
				Array enumTypeValues = Enum.GetValues(context.PropertyDescriptor.PropertyType);
				int n = enumTypeValues.Length;
				// make room for all values
				ArrayList items = new ArrayList(n);
				int[] v = new int[n];
				int nSpecified = _valueInfo.GetLength(0);
				for (int i = 0; i < n; i++)
				{
					object value = enumTypeValues.GetValue(i);
					// search for value in the specified values array
					for (int j = 0; j < nSpecified; j++)
					{
						if (value.Equals(_valueInfo[j, 0]))
						{
							// check whether we need to show this value in the drop down
							PopupPlacement state = (PopupPlacement)(_valueInfo[j, 1]);
							if (state != PopupPlacement.Below && state != PopupPlacement.Left)
								break;
							// add value to valid list
							v[items.Count] = j;
							items.Add(value);
							break;
						}
					}
				}
				// sort items based on specified order: v holds each item's valueInfo row
				object[] sorted = items.ToArray();
				// Sorts the kept values by their row index, using only the first items.Count keys;
				// for example, values A on row 2 and B on row 0 come out as B, A.
				Array.Sort(v, sorted, 0, sorted.Length);
				_standardValues = new TypeConverter.StandardValuesCollection(sorted);
			}
			return _standardValues;
		}
	}
}


/// <summary>
/// Exposes one enum value of a parent flags property as a bool property, always acting on the
/// instance captured at construction rather than on the component argument. A nonzero mask reads
/// true when all of its bits are set; a zero mask reads true when the whole value is zero.
/// </summary>
internal class FlagEnumPropertyDescriptor : PropertyDescriptor
{
    private Object instance;
    private PropertyDescriptor parent;
    internal String valueName;
    internal String displayName;
    internal String descriptionText;
    internal Object enumValue;
    internal Object defaultValue;
    /// <summary>
    /// The enum value as a number; zero is treated separately in every read and write.
    /// </summary>
    private long mask;
    /// <summary>
    /// Set when a non-null default was passed in; enables the reset and serialization checks
    /// against clearValue.
    /// </summary>
    private bool hasClearValue;
    private long clearValue;
    private EnumFlagsDescriptorSet _updatevalue;

    internal FlagEnumPropertyDescriptor(Object instance, PropertyDescriptor parent, String label, Object enumvalue, Object defvalue, Attribute[] aAll, EnumFlagsDescriptorSet update)
        : base(label, aAll)
    {
        this.instance = instance;
        this.parent = parent;
        this.valueName = label;
        this.enumValue = enumvalue;
        mask = Convert.ToInt64(enumvalue, CultureInfo.InvariantCulture);
        _updatevalue = update;

        if (defvalue != null)
        {
            clearValue = Convert.ToInt64(defvalue, CultureInfo.InvariantCulture);
            hasClearValue = true;
        }
    }

    private long ToInt64Value(Object o)
    {
        if (o != null && !(o is DBNull))
            return Convert.ToInt64(o, CultureInfo.InvariantCulture);
        return 0;
    }

    #region implementation of abstract base.
    public override Type ComponentType { get { return parent.ComponentType; } }
    public override String Description { get { return this.descriptionText; } }
    public override bool DesignTimeOnly { get { return parent.DesignTimeOnly; } }
    /// <summary>
    /// The display name for the sub-property.
    /// </summary>
    public override String DisplayName
    {
        get
        {
            if (displayName == null)
                return valueName;
            return displayName;
        }
    }
    public override String Name { get { return valueName; } }
    /// <summary>
    /// Asks the instance type's converter, without context, for its browsable properties and uses
    /// the read-only flag of the one named like the parent; otherwise it defers to the parent.
    /// </summary>
    public override bool IsReadOnly
    {
        get
        {
            // Find out if the original property is browsable and read-only.
            TypeConverter tc = TypeDescriptor.GetConverter(instance.GetType());
            if (tc != null && tc.GetPropertiesSupported(null))
            {
                PropertyDescriptor pd = tc.GetProperties(null, instance, new Attribute[] { BrowsableAttribute.Yes })
                                                   .Find(parent.Name, false);
                if (pd != null)
                    return pd.IsReadOnly;
            }
            return parent.IsReadOnly;
        }
    }
    public override Type PropertyType { get { return typeof(bool); } }


    /// <summary>
    /// Determine if sub-property's value is different with the default value.
    /// Typically, default value is from DefaultValueAttribute(0).
    /// </summary>
    /// <returns>Different default that the sub-property can be set back to its defaults.</returns>
    private bool valueNeedReset()
    {
        long lgvalue = ToInt64Value(parent.GetValue(instance));
        if (mask == 0)
        {
            // reset to completely set bits to zero
            return ((lgvalue != 0) && (clearValue == 0)) || ((lgvalue == 0) && (clearValue != 0));
        }
        else
        {
            return ((lgvalue & mask) == 0) && ((clearValue & mask) == mask)
                || ((lgvalue & mask) == mask) && ((clearValue & mask) == 0);
        }
    }

    /// <summary>
    /// Resettable only if the parent is, and, when a default exists, only if this bit differs from
    /// it.
    /// </summary>
    public override bool CanResetValue(Object component)
    {
        bool b = parent.CanResetValue(instance);
        if (b && hasClearValue)
            b = valueNeedReset();
        return b;
    }

    /// <summary>
    /// For example, parent value 5 gives true with mask 4 and false with mask 2; a zero mask gives
    /// true only for 0.
    /// </summary>
    public override Object GetValue(Object component)
    {
        long lgvalue = ToInt64Value(parent.GetValue(instance));
        if (mask != 0)
            return ((lgvalue & mask) == mask);
        return (lgvalue == 0);

    }

    /// <summary>
    /// Writes the parent through Enum.Parse of the decimal number, then records the pre-change
    /// value and sets ignoreNextChange, so the set's next Compare that sees that old value returns
    /// false. The flag is cleared first, so Compare calls made during the write itself are not
    /// skipped.
    /// </summary>
    private void ApplyValue(long value, object prevValue)
    {
        _updatevalue.ignoreNextChange = false;
        parent.SetValue(instance, Enum.Parse(parent.PropertyType, value.ToString(CultureInfo.InvariantCulture)));
        _updatevalue.lastValue = prevValue;
        _updatevalue.ignoreNextChange = true;
    }
    public override void ResetValue(Object component)
    {
        // With a default, a zero mask writes the default back, while a nonzero mask flips its
        // bits: if none are set they all become set, otherwise all are cleared.
        if (hasClearValue)
        {
            object o = parent.GetValue(instance);
            if (mask == 0)
            {
                ApplyValue(clearValue, o);
            }
            else
            {
                long lgvalue = ToInt64Value(o);
                if ((lgvalue & mask) == 0)
                    lgvalue |= mask;
                else
                    lgvalue &= ~mask;
                ApplyValue(lgvalue, o);
            }
        }
        else
        {
            parent.ResetValue(instance);
        }
    }

    /// <summary>
    /// A nonzero mask sets or clears its bits. For a zero mask, true clears every bit, and false
    /// restores defaultValue when one was assigned and otherwise changes nothing. The parent is
    /// written only if the number changed.
    /// </summary>
    public override void SetValue(Object component, Object value)
    {
        // Get the underlying current value.
        object o = parent.GetValue(instance);
        long lgvalue = ToInt64Value(o);
        long lgOldValue = lgvalue;
        if (mask != 0)
        {
            if ((bool)value)
            {
                lgvalue |= mask;
            }
            else
            {
                lgvalue &= ~mask;
            }
        }
        else if ((bool)value)
        {
            lgvalue = 0;
        }
        else if (defaultValue != null)
        {
            lgvalue = ToInt64Value(defaultValue);
        }
        if (lgOldValue != lgvalue)
        {
            ApplyValue(lgvalue, o);
        }
    }

    /// <summary>
    /// Uses the same rule as CanResetValue.
    /// </summary>
    public override bool ShouldSerializeValue(Object component)
    {
        bool b = parent.ShouldSerializeValue(instance);
        if (b && hasClearValue)
            b = valueNeedReset();
        return b;
    }
    #endregion
}
