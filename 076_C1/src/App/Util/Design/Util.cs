/*
 * Exposes each member of a flags enum property as its own boolean sub-property in a property grid.
 * An optional table can hide, reorder, bracket or describe members, and can choose which members
 * appear in the drop-down list. FlagsConverter builds the standard values list. It also gets a
 * FlagsPropertyProvider from the host's IComparerProvider, prepares it from the table once, and
 * returns the provider's descriptors. Each FlagPropertyDescriptor reads and writes its bits
 * through the host property. After a write it stores the pre-edit host value in the shared
 * provider, so the provider's IValueComparer.Equals can refuse the next update that repeats it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;


namespace App.Util.Design
{
	#region FlagsConverter
	internal class FlagsConverter : EnumConverter
	{
		/// <summary>
		/// Table rows hold the enum value in column 0, a FlagValueKind in column 1, a bool for a
		/// bracketed display name in column 2 and a description string in column 3. An optional
		/// column 4 holds a ThemeState, read by FlagsPropertyProvider._GetFlag. When the table is
		/// null, members are shown unchanged.
		/// </summary>
		object[,] _valueInfo = null;
		/// <summary>
		/// Built on the first GetStandardValues call and reused afterwards, so it reflects the
		/// property type seen in that first context.
		/// </summary>
		StandardValuesCollection _standardValues = null;
		
		public FlagsConverter(Type type): base (type)
		{
			
		}
		public FlagsConverter(Type type, object[,] valueInfo): base (type)
		{
			_valueInfo = valueInfo;
		}
		/// <summary>
		/// Joins the instance hash code, written in the invariant culture, with the property name;
		/// a hash of 42 and a property named Style give "42Style".
		/// </summary>
		internal static string CalcHashKey(object instance, PropertyDescriptor pd)
		{
			return instance.GetHashCode().ToString
				(CultureInfo.InvariantCulture) + pd.Name;
		}

		/// <summary>
		/// Looks up the named property, case-sensitively, among the instance's properties that
		/// match FlagsAttribute and wraps it in a new FlagsPropertyProvider; when nothing matches
		/// it throws.
		/// </summary>
		internal static IValueComparer NewUpdateValidator(IComparerProvider instance, string propertyName)
		{	
			// find the flags property of the instance:
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(
				instance, new Attribute[]{new FlagsAttribute()}, false);
			PropertyDescriptor propertyDescriptor = 
				properties.Find(propertyName, false);
			if (propertyDescriptor != null)
			{
				return new FlagsPropertyProvider (instance, propertyDescriptor);
			}
			throw new Exception(string.Format(
				CultureInfo.InvariantCulture, 
				"Property {0} is not found in the control.", propertyName));			
		}
		/// <summary>
		/// Sub-properties are offered when there is no table, or when at least one row is
		/// BrowsableSubItem or Editable; without a context the answer is false.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				if (_valueInfo == null)
				{
					return true;
				}

				for (int i = 0; i < _valueInfo.GetLength(0); i++)
				{
					FlagValueKind flag = (FlagValueKind)_valueInfo[i, 1];
					if (flag == FlagValueKind.BrowsableSubItem 
						|| flag == FlagValueKind.Editable)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the provider's descriptors only for a single selected instance (a
		/// multi-selection arrives as object[]) that implements IComparerProvider and hands back a
		/// FlagsPropertyProvider for this property; otherwise the collection is empty.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(
			ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (context != null)
			{
				object instance = context.Instance;
				if (instance != null && !(instance is Object[]))
				{
					PropertyDescriptor pd = context.PropertyDescriptor;
					// Contains with an array is true only when every requested attribute matches
					// one on the property.
					if (pd.Attributes.Contains(attributes)) 
					{
						IComparerProvider ihc2 = instance as IComparerProvider;
						if (ihc2 != null)
						{
							FlagsPropertyProvider fepc = ihc2.GetComparer(pd.Name) as FlagsPropertyProvider;

							if (fepc != null)
							{
								// Preparation runs once per provider; without a table, the
								// unfiltered descriptors built by the provider's constructor are
								// returned as they are.
								if (!fepc.IsPrepared)
								{
									if (_valueInfo != null)
									{
										fepc.ValueInfo = _valueInfo;
										fepc.BuildFlagProperties();
									}
									fepc.IsPrepared = true;
								}
								return fepc.FlagProperties;
							}
						}

					}
				}
			}
			return PropertyDescriptorCollection.Empty;
		}
		
		/// <summary>
		/// The drop-down list is offered only when some row is BrowsableSubItem or Ignore, the same
		/// kinds GetStandardValues collects.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null && _valueInfo != null)
			{
				for (int i = 0; i < _valueInfo.GetLength(0); i++)
				{
					FlagValueKind flag = (FlagValueKind)_valueInfo[i, 1];
					if (flag == FlagValueKind.BrowsableSubItem 
						|| flag == FlagValueKind.Ignore)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Not exclusive, so the grid also accepts values that are not in the list, such as
		/// combined flags.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (_standardValues == null && context != null && _valueInfo != null)
			{
				Type valueType = 
					context.PropertyDescriptor.PropertyType;
				Array enumValues = Enum.GetValues(valueType);
				int enumLenght = enumValues.Length;
				ArrayList arrayList = new ArrayList(enumLenght);
				// indexes[n] holds the table row of the n-th collected value, so the list can
				// later be ordered by row position.
				int[] indexes = new int[enumLenght];
				int j = _valueInfo.GetLength(0);
				for (int i = 0; i < enumLenght; i++)
				{
					object enumValue = enumValues.GetValue(i);
					// Only the first matching row counts; members with no row are left out of the
					// list.
					for (int x = 0; x < j; x++)
					{
						// find the enum value in _valueInfo
						if (enumValue.Equals(_valueInfo[x, 0]))
						{
							// only set the flag for those flags that should be 
							// show in the enum list:
							FlagValueKind flag = (FlagValueKind)_valueInfo[x, 1];
							if (flag == FlagValueKind.BrowsableSubItem 
								|| flag == FlagValueKind.Ignore)
							{
								indexes[arrayList.Count] = x;
								arrayList.Add (enumValue);
							}
							break;
						}
					}
				}
				// sort the flag item:
				j = arrayList.Count;
				// Compare-and-swap passes with gaps from half the count down to 1 move entries
				// with a lower row index forward; for rows [2, 0, 1] the single gap-1 pass gives
				// [0, 2, 1] and then [0, 1, 2].
				for (int i = j >> 1; i > 0; i--)
					for (int k = 0, l = i; l < j; k++, l++) 
					{
						if (indexes[k] > indexes[l])
						{
							object o = arrayList[k];
							int iIndex = indexes[k];
							arrayList[k] = arrayList[l];
							indexes[k] = indexes[l];	
							arrayList[l] = o;
							indexes[l] = iIndex;	
						}
					}
				_standardValues = new StandardValuesCollection(arrayList);
			}
			return _standardValues;
		}
	}
	#endregion

	#region FlagsFieldDescriptor
	/// <summary>
	/// Boolean sub-property for one enum member of a host flags property. Every read and write goes
	/// through the host property _prop on _host, and the component argument passed by the grid is
	/// ignored.
	/// </summary>
	internal class FlagPropertyDescriptor : PropertyDescriptor
	{
		object _host;
		PropertyDescriptor _prop;
		internal string FieldName;
		internal string DisplayNameOverride;
		internal string DescriptionText;
		internal object RawValue;
		internal object ClearValue = null;
		/// <summary>
		/// The member's value as a long; zero marks a member that is true only when the host value
		/// is zero.
		/// </summary>
		long _fieldValue;
		/// <summary>
		/// _isDefault and _default come from a DefaultValueAttribute accepted by the provider;
		/// without one, reset and serialization defer entirely to the host property.
		/// </summary>
		bool _isDefault = false;
		long _default;
		FlagsPropertyProvider _fepc;

		internal FlagPropertyDescriptor(object host, PropertyDescriptor pd, string name, 
			object value, object defaultValue, Attribute[] attributes, FlagsPropertyProvider fepc)
			: base(name, attributes)
		{
			_host = host;
			_prop = pd;
			FieldName = name;
			RawValue = value;
			_fieldValue = Convert.ToInt64(value, CultureInfo.InvariantCulture);
			_fepc = fepc;
			if (defaultValue != null)
			{
				_default = Convert.ToInt64(defaultValue, CultureInfo.InvariantCulture);
				_isDefault = true;
			}
		}
		/// <summary>
		/// Null and DBNull count as 0, so bit tests never see a missing value.
		/// </summary>
		private long _ConvertValueToInt64(object value)
		{
			if (value != null && !(value is DBNull))
			{
				return Convert.ToInt64(value, CultureInfo.InvariantCulture);
			}
			return (long)0;
		}
		public override Type ComponentType
		{
			get { return _prop.ComponentType; }
		}

		public override string Description
		{
			get 
			{
				return DescriptionText;
			}
		}

		public override bool DesignTimeOnly
		{
			get
			{
				return _prop.DesignTimeOnly;
			}
		}

		public override string DisplayName
		{
			get 
			{
				if (DisplayNameOverride == null)
				{
					return FieldName;
				}
				return DisplayNameOverride;
			}
		}

		public override string Name
		{
			get
			{
				return FieldName;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				// workaround the problem that IsReadOnly value from 
				// PropertyDescript is not working:

				TypeConverter tc = TypeDescriptor.GetConverter(_host.GetType());
				// Uses the read-only state that the host type's converter reports for the
				// browsable property with the host property's name. Falls back to the host
				// descriptor's own flag when the converter offers no properties or no match.
				if (tc != null && tc.GetPropertiesSupported())
				{
					PropertyDescriptorCollection pdc = 
						tc.GetProperties(_host, new Attribute[]{BrowsableAttribute.Yes});
					PropertyDescriptor pd = pdc.Find(_prop.Name, false);
					if (pd != null)
					{
						return pd.IsReadOnly;
					}					
				}
				return _prop.IsReadOnly;
			}
		}

		public override Type PropertyType
		{
			// Always bool, so the grid shows each member as a true/false row.
			get { return typeof(bool); }
		}

		/// <summary>
		/// Returns true when this member's state differs from the default. For member 4 with
		/// default 4 and host value 1, (1 &amp; 4) is 0 while (4 &amp; 4) is 4, so it returns true.
		/// A multi-bit member that is only partly set in the host value matches neither branch and
		/// returns false.
		/// </summary>
		private bool _IsSingleValueDefault()
		{
				long value = _ConvertValueToInt64(_prop.GetValue(_host)); 
				if (_fieldValue == 0)
				{
					// if value != default && default != value
					return value != 0 && _default == 0 ||
						value == 0 && _default != 0;
				}
				return (value & _fieldValue) == 0 && (_default & _fieldValue) == _fieldValue || 
					(value & _fieldValue) == _fieldValue && (_default & _fieldValue) == 0;
				
		}

		/// <summary>
		/// Reset is allowed only when the host property allows it and, if a default is known, this
		/// member's state differs from that default.
		/// </summary>
		public override bool CanResetValue(object component)
		{
			bool b = _prop.CanResetValue(_host);
			if (b && _isDefault)
			{
				return _IsSingleValueDefault();
			}
			return b;
		}
		
		/// <summary>
		/// A nonzero member is true only when all its bits are set: with host value 5, member 4
		/// gives true and member 2 gives false.
		/// </summary>
		public override object GetValue(object component)
		{
			long value = _ConvertValueToInt64(_prop.GetValue(_host)); 
			if (_fieldValue != 0)
			{
				return (value & _fieldValue) == _fieldValue;
			}
			return value == 0;
		}
		
		/// <summary>
		/// Writes the host property by parsing the numeric string into the enum. It then stores the
		/// host's earlier value as LastSetValue and sets IsUpdating, so the provider's next
		/// IValueComparer.Equals call refuses a new value equal to that earlier one.
		/// </summary>
		private void _ResetToDefaultValue(long resetToValue, 		object hostValue)
		{
			// do not refresh the parent whenever the host value is changed rightnow:
			_fepc.IsUpdating = false;
			_prop.SetValue(_host, 
				Enum.Parse(_prop.PropertyType, 
				resetToValue.ToString(CultureInfo.InvariantCulture)));
			_fepc.LastSetValue = hostValue;
			_fepc.IsUpdating = true;
		}

		public override void ResetValue(object component)
		{
			if (_isDefault)
			{				
				object oldHostValue = _prop.GetValue(_host);
				if (_fieldValue == 0)
				{
					// reset _this_ to default value
					_ResetToDefaultValue(_default, oldHostValue);
				}
				else
				{
					// toogle _this_ to default value
					long resetToValue = _ConvertValueToInt64(oldHostValue);
					// A nonzero member has its bits flipped; after CanResetValue has returned true
					// the state differs from the default, so flipping it restores the default.
					if ((resetToValue & _fieldValue) == 0)
					{
						// enable only _this_ flag:
						resetToValue |= _fieldValue;
					}
					else
					{
						// reset only _this_ flag:
						resetToValue &= ~_fieldValue;
					}
					_ResetToDefaultValue(resetToValue, oldHostValue);
				}
			}
			else
			{
				// Without a known default, the whole host property is reset.
				_prop.ResetValue(_host);
			}		
		}
		
		/// <summary>
		/// Example: with host value 5, setting member 2 to true gives 7 and setting member 4 to
		/// false gives 1. A zero member set to true clears the host to 0. Set to false, it takes
		/// ClearValue if BuildFlagProperties assigned one, and otherwise leaves the value as it is.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			object oldHostValue = _prop.GetValue(_host);
			long oldValue = _ConvertValueToInt64(oldHostValue);
			long newValue = oldValue;
			
			if (_fieldValue != 0)
			{
				if ((bool)value)
				{
					// bitwise whether to add:
					newValue |= _fieldValue;
				}
				else
				{
					// bitwise whether to subtract:
					newValue &= ~_fieldValue;
				}
			}
			else
			{
				if ((bool)value)
				{
					newValue = 0;
				}
				else
				{	
					if (ClearValue != null)
					{
						newValue = _ConvertValueToInt64(ClearValue);
					}
				}
			}
			// refresh the parent when only the value of flag is changed
			if (newValue != oldValue)
			{
				_ResetToDefaultValue(newValue, oldHostValue);
			}
		}

		/// <summary>
		/// Serialized only when the host property would serialize and, with a known default, this
		/// member's state differs from it.
		/// </summary>
		public override bool ShouldSerializeValue(object component)
		{
			bool b = _prop.ShouldSerializeValue(_host);
			if (b && _isDefault)
			{
				return _IsSingleValueDefault();						
			}
			return b;
		}
	}
	#endregion

	#region FlagsFieldPropertyCollection
	/// <summary>
	/// Owns the FlagPropertyDescriptors for one host property and the flags they share. IsPrepared
	/// guards the one-time table processing done by FlagsConverter; IsUpdating and LastSetValue
	/// filter the update that follows a flag write.
	/// </summary>
	internal class FlagsPropertyProvider : IValueComparer
	{
		object _host;
		internal object LastSetValue;
		private PropertyDescriptor _hostProperty;
		internal bool IsPrepared = false;
		internal PropertyDescriptorCollection FlagProperties = null;
		
		internal object[,] ValueInfo = null;
		internal bool IsUpdating = false;
		/// <summary>
		/// Use for generating PropertyDescriptors for the 
		/// toggling properties of the Enum.
		/// Each PropertyDescriptor is custom multiple value per property.
		/// </summary>
		internal FlagsPropertyProvider (object instance, PropertyDescriptor hostProperty)
		{			
			_hostProperty = hostProperty;			
			_host = instance;
			object defaultValue = null;
			Type hostPropertyType = hostProperty.PropertyType;
			ArrayList attributes = new ArrayList();
			// Only these attribute kinds are copied to every sub-property. A DefaultValueAttribute
			// is used only when its value's type is exactly the enum type, so an integer default
			// is ignored.
			foreach (Attribute attr in hostProperty.Attributes)
			{
				// copy attributes to the new PropertyDescriptor
				if (attr is BrowsableAttribute 
					|| attr is CategoryAttribute 
					|| attr is CLSCompliantAttribute 
					|| attr is MergablePropertyAttribute 
					)
				{
					attributes.Add(attr);
				}					
				else if (attr is DefaultValueAttribute)
				{
					DefaultValueAttribute dvAttr = (DefaultValueAttribute)attr;
					if (dvAttr.Value != null && 
						dvAttr.Value.GetType() == hostPropertyType)
					{
						defaultValue = dvAttr.Value;
					}
				}
			}
			// always repaint the properties
			attributes.Add(new RefreshPropertiesAttribute(RefreshProperties.Repaint));
			
			Attribute[] attrs = new Attribute[attributes.Count];
			attributes.CopyTo(attrs, 0);
			// GetNames and GetValues list members in the same order, so names[i] pairs with
			// values[i].
			string[] enumNames = Enum.GetNames(hostPropertyType);
			Array enumValues = Enum.GetValues(hostPropertyType);
			PropertyDescriptor[] enumPDs = new PropertyDescriptor[enumValues.Length];
			for(int i = 0; i < enumValues.Length; i++)
			{
				enumPDs[i] = 
					new FlagPropertyDescriptor(instance, hostProperty, 
					enumNames[i], enumValues.GetValue(i), defaultValue, attrs, this);
			}
			FlagProperties = new PropertyDescriptorCollection(enumPDs);
		}
		/// <summary>
		/// Requires ValueInfo to be set. Drops members whose first matching row is Ignore or
		/// Hidden, applies bracketed names, descriptions and clear values from the rows, then
		/// orders the kept members by name sorting.
		/// </summary>
		internal void BuildFlagProperties()
		{
			int pdCount = FlagProperties.Count;
			ArrayList array = new ArrayList(pdCount);
            
			bool[] isReplacedName = new bool[pdCount];
			int[] orders = new int[pdCount];
			int l = ValueInfo.GetLength(0);
			for (int i = 0; i < FlagProperties.Count; i++)
			{
				bool include = true;
				pdCount = array.Count;
				// orders and isReplacedName are indexed by position among kept members, so a
				// dropped member's slot is overwritten by the next one. Members with no row get
				// 1000 + i and rank after any row index below 1000.
				orders[pdCount] = 1000 + i;
				isReplacedName[pdCount] = false;
				FlagPropertyDescriptor flagsFDesc = (FlagPropertyDescriptor)FlagProperties[i];
				for (int x = 0; x < l; x++)
				{
					// find the enum value in valueInfo
					if (flagsFDesc.RawValue.Equals(ValueInfo[x, 0]))
					{
						FlagValueKind flag = (FlagValueKind)ValueInfo[x, 1]; 
						if (flag == FlagValueKind.Ignore 
							|| flag == FlagValueKind.Hidden)
						{
							include = false;
							break;
						}
						orders[pdCount] = x;

						// replace name with shown name
						if ((bool)ValueInfo[x, 2])
						{
							isReplacedName[pdCount] = true;
							flagsFDesc.DisplayNameOverride 
								= string.Format(CultureInfo.InvariantCulture, "({0})", flagsFDesc.FieldName);
						}

						// thand add description:
						flagsFDesc.DescriptionText = (string)ValueInfo[x, 3];

						// check if this value is the split flag:
						ThemeState different = _GetFlag(x);
						if (different == ThemeState.Split)
						{
							// try to find the execp value in _valueInfo
							for (int k = 0; k < l; k++)
							{
								ThemeState flag2 = _GetFlag(k); 
								if (flag2 == ThemeState.Reset)
								{
									// assign the execp value to flagsFDesc
									flagsFDesc.ClearValue = ValueInfo[k, 0];
									break;
								}
							}
						}
						break;
					}
				}
				// maintain the orignal property if valueInfo does not have the value
				if (include)
				{
					array.Add(flagsFDesc);
				}
			}
			// reassign enumFDC:
			pdCount = array.Count;
			object[] pdookupList = new object[pdCount];
			array.CopyTo(pdookupList);
			string[] pdNames = new string[pdCount];
			for (int i = 0; i < pdCount; i++)
			{
				// collect its name
				pdNames[i] = ((PropertyDescriptor)pdookupList[i]).Name;
			}
			
			// sorting it follow isModified, orders
			for (int i = pdCount >> 1; i > 0; i--)
			{
				// Each pass with gap i swaps a pair when the later entry is bracketed and the
				// earlier is not, or both agree and the earlier has the larger order; only the
				// three side arrays move. With two kept members A (row 3) and C (row 0,
				// bracketed), the pass yields C, A.
				int k = 0;
				for (int j = i; j < pdCount; j++)
				{
					int r;					
					if (!isReplacedName[k] && isReplacedName[j] ||
						isReplacedName[k] == isReplacedName[j] 
						&& orders[k] > orders[j])
					{
						r = k;
					}
					else
					{
						r = j;
					}	
					if (r == k)
					{
						bool tmp = isReplacedName[k];
						isReplacedName[k] = isReplacedName[j];
						isReplacedName[j] = tmp;
						
						int tint = orders[k];
						orders[k] = orders[j];
						orders[j] = tint;
						
						string tnames = pdNames[k];
						pdNames[k] = pdNames[j];
						pdNames[j] = tnames;



					}
					k++;
				}
			}
			PropertyDescriptor[] orderlyPdCopy = 
				new PropertyDescriptor[pdCount];
			for (int i = 0; i < pdCount; i++)
			{
				orderlyPdCopy[i] = 
					(PropertyDescriptor)pdookupList[i];
			}


			// Sort(string[]) places the named descriptors first, in the order of pdNames, which is
			// how the swapped names reorder the otherwise unsorted descriptor array.
			FlagProperties = new PropertyDescriptorCollection(orderlyPdCopy).Sort(pdNames);
		}
		
		/// <summary>
		/// IValueComparer.Equals
		/// Returns false when the new value must not be applied: it is the 
		/// old value, or it repeats the value last set by a flag property.
		/// </summary>
		bool IValueComparer.Equals(object oldValue, 
			object newValue)
		{
			bool bCanUpdate = true;
			// The LastSetValue check applies only while IsUpdating is set, and every call clears
			// IsUpdating, so only the first comparison after a flag write is filtered.
			if (newValue == oldValue || IsUpdating 
				&& newValue.Equals(LastSetValue))
			{
				// do not update this value if the new value is same as the oldVlaue
				// or the new value is same as the previous of this instance.
				bCanUpdate = false;
			}
			IsUpdating = false;
			return bCanUpdate; 
		}

		private ThemeState _GetFlag(int index)
		{
			// Tables with four or fewer columns, or a null cell, read as Normal.
			if (ValueInfo.GetLength(1) > 4 && ValueInfo[index, 4] != null)
			{
				return (ThemeState)ValueInfo[index, 4];
			}
			return ThemeState.Normal;
		}
	}
	#endregion
}
