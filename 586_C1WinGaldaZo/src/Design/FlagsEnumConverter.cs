/*
 * Extends EnumConverter for flag enums, so the property grid can expand a flags property into
 * sub-properties and offer a filtered, ordered list of standard values. An optional table passed
 * to the constructor has one row per enum value: the value, a FlagsFlags setting and a boolean
 * used for ordering. GetUpdateValidator must run for an instance and property before the grid
 * expands it, because it stores the FlagsProperties object that GetProperties later looks up in
 * the static enumHash. The table is copied onto that object the first time its properties are
 * read.
 */
using System;
using System.ComponentModel;

namespace C1.Win.GaldaZo.Design
{
	/// <summary>
	/// Summary description for FlagsEnumConverter.
	/// </summary>
	internal class FlagsEnumConverter : EnumConverter
	{
		public FlagsEnumConverter(Type type) : base(type)
		{
		}

		public FlagsEnumConverter(Type type, object[,] valueInfo) : base(type)
		{
			_valueInfo = valueInfo;
		}

		/// <summary>
		/// Shared by all converters; holds one FlagsProperties per instance and property, and
		/// nothing here removes entries.
		/// </summary>
		internal static System.Collections.Hashtable enumHash = new System.Collections.Hashtable();
		private object[,] _valueInfo = null;
		private TypeConverter.StandardValuesCollection _standardValues = null;
		internal static string CalcHashKey(object instance, PropertyDescriptor pd)
		{
			// For example, an instance whose hash code is 42 and a property named Options give the
			// key "42Options".
			return instance.GetHashCode().ToString() + pd.Name;
		}

		internal static UpdateValidator GetUpdateValidator(object instance, string propertyName)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(instance, new Attribute[] { new FlagsAttribute() }, false);
			PropertyDescriptor descriptor = properties.Find(propertyName, false);
			if (descriptor != null)
			{
				FlagsProperties flagsInstance = new FlagsProperties(instance, descriptor);
				// Hashtable.Add throws if the key is already present, so a second call for the
				// same instance and property fails here.
				enumHash.Add(CalcHashKey(instance, descriptor), flagsInstance);
				return flagsInstance;
			}
			throw new Exception(string.Format(Strings.Errors.PropertyNotFound, propertyName));
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				if (_valueInfo != null)
				{
					// With a table, expansion is supported only if some row is marked Value or
					// WontPersist; without a table it is supported whenever a context exists.
					for (int i = _valueInfo.GetLength(0), j = 0; j < i; j++)
					{
						if ((FlagsFlags)_valueInfo[j, 1] == FlagsFlags.Value || (FlagsFlags)_valueInfo[j, 1] == FlagsFlags.WontPersist)
						{
							return true;
						}
					}
				}
				else
				{
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Returns a PropertyDescriptorCollection for the 
        /// specified context, value, and filter attributes.
        /// </summary>
        /// <param name="context">
        /// An ITypeDescriptorContext that provides a format context.
        /// </param>
        /// <param name="value">
        /// The instance that exists in the specified context.
        /// </param>
        /// <param name="attributes">
        /// Any attributes that must match to be returned.
        /// </param>
        /// <returns>
        /// A PropertyDescriptorCollection that includes the default values
        /// for the requested properties.
        /// </returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
			object value, Attribute[] attributes)
		{
			if (context != null)
			{
				PropertyDescriptor descriptor = context.PropertyDescriptor;
				// Check if the context specified a filter.
				if (descriptor.Attributes.Contains(attributes))
				{
					// Finds nothing unless GetUpdateValidator ran earlier for this instance and
					// property, and in that case the empty collection is returned.
					FlagsProperties flagsInstance = enumHash[CalcHashKey(context.Instance, descriptor)] as FlagsProperties;
					if (flagsInstance != null)
					{
						// The table is copied and UpdateValues is called only once; later calls
						// return the same CachedProperties.
						if (!flagsInstance.Initialized)
						{
							if (_valueInfo != null)
							{
								flagsInstance.ValueInfo = _valueInfo;
								flagsInstance.UpdateValues();
							}

							flagsInstance.Initialized = true;
						}
						return flagsInstance.CachedProperties;
					}
				}
			}
			return PropertyDescriptorCollection.Empty;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null && _valueInfo != null)
			{
				for (int i = _valueInfo.GetLength(0), j = 0; j < i; j++)
				{
					// Only rows marked Value or Hide become standard values, so at least one must
					// exist for the list to be offered.
					if ((FlagsFlags)_valueInfo[j, 1] == FlagsFlags.Value || (FlagsFlags)_valueInfo[j, 1] == FlagsFlags.Hide)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// False lets the grid accept typed values that are not in the list.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
            return false;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Built once per converter and cached, using the property type of the first context
			// seen.
			if (_standardValues == null && context != null && _valueInfo != null)
			{
				Type type = context.PropertyDescriptor.PropertyType;
				Array array = Enum.GetValues(type);
				string[] names = Enum.GetNames(type);

				int iLength = array.Length;
				System.Collections.ArrayList valArray = new System.Collections.ArrayList(iLength);
				bool[] flags = new bool[iLength];

				int i = _valueInfo.GetLength(0);
				FlagsFlags op;

				for (int j = 0; j < iLength; j++)
				{
					object val = array.GetValue(j);

					for (int k = 0; k < i; k++)
					{
						if (val.Equals(_valueInfo[k, 0]))
						{
							op = (FlagsFlags)_valueInfo[k, 1];
							if (op == FlagsFlags.Value || op == FlagsFlags.Hide)
							{
								// Packs the kept names to the front in place; valArray.Count never
								// exceeds j, so each write lands on an entry already read.
								names[valArray.Count] = names[j];
								flags[valArray.Count] = (bool)_valueInfo[k, 2];
								valArray.Add(val);
							}
							// Stops at the first table row that matches the value; values with no
							// row, or with a WontPersist row, are left out.
							break;
						}
					}
				}

				i = valArray.Count;
				object oTmpVal;
				bool bTmpFlag;
				string sTmpName;
				// Compare-and-swap passes, with the gap halved each time, move entries whose
				// boolean is true ahead of false ones and swap equal-flag entries out of name
				// order. For example, five entries give gaps of 2 and then 1.
				for (int gap = i >> 1; gap > 0; gap >>= 1)
				{
					for (int j = 0, h = gap; h < i; j++, h++)
					{
						if ((!flags[j] && flags[h]) || ((flags[j] == flags[h]) && (string.Compare(names[j], names[h]) > 0)))
						{
							oTmpVal = valArray[j];
							sTmpName = names[j];
							bTmpFlag = flags[j];

							valArray[j] = valArray[h];
							names[j] = names[h];
							flags[j] = flags[h];

							valArray[h] = oTmpVal;
							names[h] = sTmpName;
							flags[h] = bTmpFlag;
						}
					}
				}

				_standardValues = new TypeConverter.StandardValuesCollection(valArray);
			}
			return _standardValues;
		}
	}
}
