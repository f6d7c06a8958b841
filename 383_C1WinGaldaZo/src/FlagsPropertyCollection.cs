/*
 * Builds and holds the boolean sub-properties for one flags enum property of one instance, and
 * decides whether a change to that property should be applied. The constructor makes one
 * FlagPropertyDescriptor per enum member. CleanUpPropertyCollection, run by the converter once
 * valueInfo is assigned, drops hidden members, sets labels, descriptions and complements, and
 * orders the rest. The descriptors share checkIsNeeded and prevValue with NeedsUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.GaldaZo
{
	internal static class EnumExt
	{
		public static bool HasFlag(Enum variable, Enum value)
		{
			return variable.HasFlag(value);
		}
	}

	internal class FlagsPropertyCollection : IFlagsUpdateValidator
	{
		internal bool initialized;
		internal PropertyDescriptorCollection pdc;
		internal object[,] valueInfo;
		internal bool checkIsNeeded;
		internal object prevValue;
		PropertyDescriptor _hostProperty;
		object _instance;
		internal FlagsPropertyCollection(object instance, PropertyDescriptor hostProperty)
		{
			_hostProperty = hostProperty;
			_instance = instance;
			object defaultValue = null;
			Type propertyType = hostProperty.PropertyType;
			//Keep Browsable, Category, CLSCompliant and Mergable attributes
			ArrayList attList = new ArrayList();
			foreach (Attribute att in hostProperty.Attributes)
			{
				// Only these attributes pass to the sub-properties. A DefaultValueAttribute counts
				// only when its value has exactly the enum type, so a numeric default is ignored.
				if (att is BrowsableAttribute || att is CategoryAttribute || 
					att is CLSCompliantAttribute || att is MergablePropertyAttribute) 
					attList.Add(att);
				else if (att is DefaultValueAttribute)
				{
					DefaultValueAttribute dv = (DefaultValueAttribute)att;
					if (dv.Value != null && dv.Value.GetType() == propertyType)
						defaultValue = dv.Value;
				}
			}
			// Repaint refresh makes the grid redraw after a flag changes, so the parent value and
			// the sibling flags show the new state.
			attList.Add(new RefreshPropertiesAttribute(RefreshProperties.Repaint));
			Attribute[] baseAttributes = new Attribute[attList.Count];
			attList.CopyTo(baseAttributes, 0);
			string[] names = Enum.GetNames(propertyType);
			Array values = Enum.GetValues(propertyType);
			PropertyDescriptor[] propertyDescriptors = new PropertyDescriptor[values.Length];
			//Make enums as boolean items.
			for (int kk = 0; kk < values.Length; kk++)
			{
				propertyDescriptors[kk] = new FlagPropertyDescriptor(instance, hostProperty, names[kk], values.GetValue(kk),
					defaultValue, baseAttributes, this);
			}
			
			pdc = new PropertyDescriptorCollection(propertyDescriptors);
		}

		internal void CleanUpPropertyCollection()
		{
			int ccnt = pdc.Count;
			ArrayList paList = new ArrayList(ccnt);
			bool[] usedArr = new bool[ccnt];
			int[] ii = new int[ccnt];

			int outerLength = valueInfo.GetLength(0);
			for (int kk = 0; kk < pdc.Count; kk++)
			{
				bool accepted = true;
				ccnt = paList.Count;
				// The sort key defaults to 1000 plus the enum position, so members without a
				// valueInfo row fall after listed rows and keep their enum order among themselves.
				ii[ccnt] = 1000 + kk;
				
				usedArr[ccnt] = false;
				FlagPropertyDescriptor fd = (FlagPropertyDescriptor)pdc[kk];
				for (int cc = 0; cc < outerLength; cc++)
				{
					if (fd._value.Equals(valueInfo[cc, 0]))
					{
						FlagsItem dli = (FlagsItem)valueInfo[cc, 1];
						// DropDownList and Hide members get no sub-property.
						if (dli == FlagsItem.DropDownList || dli == FlagsItem.Hide)
						{
							accepted = false;
							break;
						}
						else
							ii[ccnt] = cc;
						// Column 2 marks members shown in parentheses and sorted ahead of the
						// rest; column 3 holds the description.
						if ((bool)valueInfo[cc, 2])
						{
							usedArr[ccnt] = true;
							fd._displayName = string.Format(CultureInfo.InvariantCulture, "({0})", fd._name);
						}
						fd._description = (string)valueInfo[cc, 3];
						// The IsNone member takes the IsAll member's value as its complement,
						// which it writes when switched off.
						if (GetFlagsSpecial(cc) == FlagsSpecial.IsNone)
						{
							for (int dd = 0; dd < outerLength; dd++)
							{
								if (GetFlagsSpecial(dd) == FlagsSpecial.IsAll)// There could be only one item which IsAll is true.
								{
									fd._complement = valueInfo[dd, 0];
									break;
								}
							}
						}
						break;
					}
				}
				if (accepted)
					paList.Add(fd);
			}
			//Do sort
			ccnt = paList.Count;
			PropertyDescriptor[] pdArr = new PropertyDescriptor[ccnt];
			paList.CopyTo(pdArr);
			string[] namesArr = new string[ccnt];
			for (int kk = 0; kk < ccnt; kk++)
			{
				namesArr[kk] = pdArr[kk].Name;
			}

			// Orders the names with marked members first and then by row key, using passes of
			// shrinking gap. The sorted name list then decides the descriptor order.
			for (int gap = ccnt / 2; gap > 0; gap--)
			{
				int jj = 0;
				bool swapped = false;
				for (int kk = gap; kk < ccnt; kk++)
				{
					if (!usedArr[jj] && usedArr[kk] ||
						usedArr[jj] == usedArr[kk] && ii[jj] > ii[kk])
					{
						swapped = true;
						bool bb = usedArr[jj];
						int iii = ii[jj];
						string ss = namesArr[jj];
						usedArr[jj] = usedArr[kk];
						ii[jj] = ii[kk];
						namesArr[jj] = namesArr[kk];
						usedArr[kk] = bb;
						ii[kk] = iii;
						namesArr[kk] = ss;
					}
					jj++;
				}
				// The adjacent pass is repeated until nothing moves.
				if (gap == 1 && swapped)
					gap++;
			}
			
			pdc = new PropertyDescriptorCollection(pdArr)
				.Sort(namesArr);
		}
		/// <summary>
		/// Returns false when the value is the same reference, or, just after a flag write, when
		/// the new value equals the value from before that write. The one-shot check is cleared on
		/// every call.
		/// </summary>
		bool IFlagsUpdateValidator.NeedsUpdate(object oldValue, object newValue)
		{
			bool result = true;
			if (newValue == oldValue || (checkIsNeeded && newValue.Equals(prevValue)))
				result = false;
			checkIsNeeded = false;
			return result;
		}
		/// <summary>
		/// Column 4 is optional; a four-column table or a null cell means no special role.
		/// </summary>
		FlagsSpecial GetFlagsSpecial(int idx)
		{
			if (valueInfo.GetLength(1) <= 4 || valueInfo[idx, 4] == null)
				return FlagsSpecial.None;
			return (FlagsSpecial)valueInfo[idx, 4];
		}
	}
}
