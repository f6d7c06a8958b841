/*
 * Type converter for flags enum properties that lets a property grid show the value both as
 * expandable boolean sub-properties and as a drop-down of standard values. An optional
 * two-dimensional valueInfo table has one row per enum member: column 0 holds the member, and
 * column 1 holds a FlagsItem saying where it appears. The sub-properties come from the
 * FlagsPropertyCollection that the host returns from GetValidator, which is configured from
 * valueInfo on first use.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;
using System.Collections;
using System.Globalization;

namespace C1.Win.GaldaZo
{
	[DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FlagsConverter : EnumConverter
	{
		private object[,] _valueInfo;
		private StandardValuesCollection _standardValues;

		public FlagsConverter(Type type) : base(type)
		{
			
		}
		public FlagsConverter(Type type, object[,] valueInfo):base(type)
		{
			_valueInfo = valueInfo;
		}

		/// <summary>
		/// Joins the instance's hash code and the property name; for example, hash 42 and property
		/// Style give "42Style".
		/// </summary>
		internal static string CalcHashKey(object instance, PropertyDescriptor pd)
		{
			return instance.GetHashCode().ToString(CultureInfo.InvariantCulture) + pd.Name;

		}
		/// <summary>
		/// Finds the named property among the host's properties that match a FlagsAttribute filter
		/// and wraps it in a new FlagsPropertyCollection. Throws when no such property is found.
		/// </summary>
		internal static IFlagsUpdateValidator NewUpdateValidator(IFlagsUpdateValidatorHost instance, string propertyName)
		{
			PropertyDescriptorCollection pdcs = TypeDescriptor.GetProperties(instance, new Attribute[] { new System.FlagsAttribute()}, false);
			PropertyDescriptor pd = pdcs.Find(propertyName, false);
			if (pd == null)
				throw new Exception(string.Format(CultureInfo.InvariantCulture, "Property {0} is not found in the control.", propertyName));    
			return new FlagsPropertyCollection(instance, pd);
		}

		/// <summary>
		/// Without valueInfo every member may expand. Otherwise expansion is offered only when at
		/// least one row is Everywhere or ExpandableList.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context == null)
				return false;
			if (_valueInfo == null)
				return true;
			int dim0Length = _valueInfo.GetLength(0);
			for (int cc = 0; cc < dim0Length; cc++)
			{
				FlagsItem dli = (FlagsItem)_valueInfo[cc, 1];
				if (dli == FlagsItem.Everywhere || dli == FlagsItem.ExpandableList)
					return true;
			}

			return false ;
		}
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (context == null)
				 return PropertyDescriptorCollection.Empty;

			object instance = context.Instance;
			if (instance == null || instance is object[])
				return PropertyDescriptorCollection.Empty;
			
			PropertyDescriptor pd = context.PropertyDescriptor;
			// Attributes.Contains with an array is true only when the property carries every
			// requested attribute.
			if (!pd.Attributes.Contains(attributes)) 
				return PropertyDescriptorCollection.Empty;

			IFlagsUpdateValidatorHost hostIPD = instance as IFlagsUpdateValidatorHost;
			if (hostIPD == null)
				return PropertyDescriptorCollection.Empty;

            FlagsPropertyCollection fpdc = hostIPD.GetValidator(pd.Name) as FlagsPropertyCollection;
            if (fpdc == null)
            {
                return PropertyDescriptorCollection.Empty;
            }
            // Configuration happens once per collection: valueInfo filters, relabels and reorders
            // the sub-properties, and the initialized flag stops it from running again.
            if (!fpdc.initialized)
            {
                if (_valueInfo != null)
                {
                    fpdc.valueInfo = _valueInfo;
                    fpdc.CleanUpPropertyCollection();
                }
                fpdc.initialized = true;
            }
            return fpdc.pdc;
		}
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context == null || _valueInfo == null)
				return false;
			int dim0Length = _valueInfo.GetLength(0);
			for (int cc = 0; cc < dim0Length; cc++)
			{
				FlagsItem dli = (FlagsItem)_valueInfo[cc, 1];
				if (dli == FlagsItem.Everywhere || dli == FlagsItem.DropDownList)
					return true;
			}
			return false;  
		}
		
		/// <summary>
		/// Non-exclusive, so values not in the list, such as other flag combinations, can still be
		/// entered.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}
		/// <summary>
		/// The list is cached after the first successful build. Without a context or valueInfo,
		/// null is returned and nothing is cached.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (_standardValues == null)
			{
				if (context == null || _valueInfo == null)
				{
					return _standardValues;
				}
				Type t = context.PropertyDescriptor.PropertyType;
				Array inValues = Enum.GetValues(t);
				int inLength = inValues.Length;
				//We have to sort the values in the same order as they are in the valueInfo
				ArrayList acceptedValues = new ArrayList(inLength);
				int [] sortKey = new int[inLength];
				int outerLength = _valueInfo.GetLength(0);
				for (int kk = 0; kk < inLength; kk++)
				{ 
					object vv = inValues.GetValue(kk);
					for (int cc = 0; cc < outerLength; cc++)
					{
						if (vv.Equals(_valueInfo[cc, 0]))
						{
							FlagsItem dli = (FlagsItem)_valueInfo[cc, 1];
							if (dli == FlagsItem.Everywhere || dli == FlagsItem.DropDownList)
							{
								// sortKey pairs each accepted value with its valueInfo row, so the
								// Array.Sort below orders the list by table row rather than by
								// enum value. For example, members 1, 2 and 4 found in rows 2, 0
								// and 1 come out as 2, 4, 1.
								sortKey[acceptedValues.Count] = cc;
								acceptedValues.Add(vv);
							}
							break;
						}
					}
				}
				//Sort vv elements by sortKey, their valueInfo row
				object[] sorted = acceptedValues.ToArray();
				Array.Sort(sortKey, sorted, 0, sorted.Length);
				_standardValues = new StandardValuesCollection(sorted);
			}
			return _standardValues;
		}
	}
}
