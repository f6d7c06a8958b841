using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// The type converter for any flags enumeration.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]  
    internal class FlagsConverter : EnumConverter
	{
		/// <summary>
		/// Each row of the table describes one enum value: column 0 is the value, column 1 its
		/// FlagsItem, column 2 a bool for shown-in-parentheses, column 3 the description and an
		/// optional column 4 a FlagsSpecial.
		/// </summary>
		private object[,]                        _valueInfo;
		private TypeConverter.StandardValuesCollection   _standardValues;

        public FlagsConverter(Type type) : base(type) {}
        public FlagsConverter(Type type, object[,] valueInfo) : base(type) 
		{
            _valueInfo = valueInfo;
        }

		/// <summary>
		/// The key combines the instance's hash code with the property name, so two properties on
		/// one object get distinct keys, but two instances with equal hash codes share one.
		/// </summary>
		internal static string CalcHashKey(object instance, PropertyDescriptor pd)
		{
			return	instance.GetHashCode().ToString(CultureInfo.InvariantCulture) + pd.Name;
		}

        internal static IFlagsUpdateValidator NewUpdateValidator(IFlagsUpdateValidatorHost instance, string propertyName)
        {
            // Only properties carrying FlagsAttribute are searched; a property without it makes
            // this method throw even though it exists on the control.
            PropertyDescriptor pd = TypeDescriptor.GetProperties(instance, new Attribute[]{new FlagsAttribute()}, false).Find(propertyName, false);
            if (pd != null) 
			{
                return new FlagsPropertyCollection(instance, pd);
            }
            throw new Exception(string.Format(CultureInfo.InvariantCulture, "Property {0} is not found in the control.", propertyName));
        }
        
		// Summary:
        //		Checks whether this object supports properties.
        //
        // Parameters:
        // context:
        //		An ITypeDescriptorContext that provides a format context.
        //
        // Returns:
        //      This method returns true if the GetProperties method of this converter can be used; otherwise false.
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				// Without a value table every enum value is shown as a sub-property.
				if (_valueInfo == null)
				{
					return true;
				}

				// Enumeration values should be in the list of UIItems
				for (int i = _valueInfo.GetLength(0) - 1; i >= 0; i--)
				{
					FlagsItem fi = (FlagsItem)_valueInfo[i, 1];

					// Sub-properties are offered only if at least one value is meant for the
					// expandable list, either only there (ExpandableList) or in both places
					// (None).
					if (fi == FlagsItem.Everywhere || fi == FlagsItem.ExpandableList)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Overrides the GetProperties method to return the properties from our PropertyCollection
		/// </summary>
		/// <param name="context">
		/// Describes the context of a type. A container provides information on the container that encapsulates the property.
		/// </param> 
		/// <param name="value">
		/// </param> 
		/// <param name="attributes">
		/// An array of System.Attribute that describes the properties.
		/// </param> 
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (context != null)
			{
				object instance = context.Instance;
          		// An object array means several components are selected at once; in that case no
          		// per-flag children are given.
          		if ((instance != null) && !(instance is object[]))
				{
					PropertyDescriptor pd = context.PropertyDescriptor;
                    if (pd.Attributes.Contains(attributes))
					{
						IFlagsUpdateValidatorHost host = instance as IFlagsUpdateValidatorHost;
						if (host != null)
						{
                            FlagsPropertyCollection pdc = host.GetValidator(pd.Name) as FlagsPropertyCollection;
							if (pdc != null) 
							{
								// The collection is trimmed and reordered once, on first use, and
								// then reused for later calls.
								if (!pdc.initialized)
								{
                                    if (_valueInfo != null)
                                    {
                                        pdc.valueInfo = _valueInfo;
                                        pdc.CleanUpPropertyCollection();
                                    }
                                    
                                    pdc.initialized = true;
								}

								return pdc.pdc;
							}
						}
					}
				}
			}
			return PropertyDescriptorCollection.Empty;
		}

		/// <summary>
		/// Checks whether this object supports a standard set of values.
		/// </summary>
		/// <param name="context">
		/// An ITypeDescriptorContext that provides a format context.
		/// </param> 
		/// <returns>
		/// This method returns true if the GetStandardValues method of this converter can be used; otherwise false.
		/// </returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null && _valueInfo != null)
			{
				// Enumeration values should be in the list of UIItems
				for (int i = _valueInfo.GetLength(0) - 1; i >= 0; i--)
				{
					FlagsItem fi = (FlagsItem)_valueInfo[i, 1];

					// A drop-down is offered only if at least one value is meant for it, either
					// only there (DropDownList) or in both places (Everywhere).
					if (fi == FlagsItem.Everywhere || fi == FlagsItem.DropDownList)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets a value indicating whether the list of standard values returned from GetStandardValues is an exclusive list.
		/// </summary>
		/// <param name="context">
		/// An ITypeDescriptorContext that provides a format context.
		/// </param> 
		/// <returns>
		/// This method returns true if the GetStandardValues collection is an exhaustive list of possible values; otherwise false if other values are possible.
		/// </returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Returning false lets the user type combinations that are not in the list.
			return false;
		}

		/// <summary>
		/// Returns the possible values of the standard values array 
		/// </summary>
		/// <param name="context">
		/// An ITypeDescriptorContext that provides a format context.
		/// </param> 
		/// <returns>
		/// A TypeConverter.StandardValuesCollection that holds a standard set of valid values.
		/// </returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The list is built once and cached for the lifetime of the converter, so a later call
			// with a different property type still returns the first list.
			if (_standardValues == null && context != null && _valueInfo != null)
			{
				Array values  = Enum.GetValues(context.PropertyDescriptor.PropertyType);
				int   count   = values.Length;
				ArrayList ar  = new ArrayList(count);
				int[] orders  = new int[count];

				int ViSize = _valueInfo.GetLength(0);
				for (int i = 0; i < count; i++)
				{
					object value = values.GetValue(i);

					// Enumeration values should be in the list of UIItems
					for (int j = 0; j < ViSize; j++)
					{
						if (value.Equals(_valueInfo[j, 0]))
						{
							FlagsItem fi = (FlagsItem)_valueInfo[j, 1];

							if (fi == FlagsItem.Everywhere || fi == FlagsItem.DropDownList)
							{
								// orders keeps each value's row in the table so the list can
								// follow the table's order rather than the enum's declaration
								// order.
								orders[ar.Count] = j;
								ar.Add(value);
							}
							// Only the first matching row counts. Values with no row are left out
							// of the drop-down.
							break;
						}
					}
				}

				ViSize = ar.Count;
				// This is a gap-based exchange sort, with the gap shrinking by one, so it ends
				// with adjacent swaps. For example, with 5 items the gaps are 2 and then 1.
				for (int inc = ViSize >> 1; inc > 0; inc--)
				{
					int k = 0;
					bool swapped = false;
					for (int i = inc; i < ViSize; i++)
					{
						if (orders[k] > orders[i])
						{
							object   t1 = ar[k];
							int      t2 = orders[k];
							ar[k]       = ar[i];
							orders[k]   = orders[i];
							ar[i]       = t1;
							orders[i]   = t2;
							swapped     = true;
						}
						k++;
					}
					// The adjacent pass is repeated until nothing moves.
					if (inc == 1 && swapped)
					{
						inc++;
					}
				}

				_standardValues = new TypeConverter.StandardValuesCollection(ar);
			}

			return _standardValues;
		}
	}
}
