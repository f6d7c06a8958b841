/*
 * Holds the per-member bool descriptors for one flags enum property of an instance and acts as its
 * change checker. The constructor builds one FlagPropertyDescriptor per enum member, in enum
 * order. FlagsConverter later supplies ValueInfo and calls RebuildProperties to drop, rename,
 * describe and reorder them. The descriptors write SuppressNextCheck and ExcludedValue, which the
 * next AreEqual call reads and clears.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace C1.Util.Design
{
	internal class FlagsPropertyInfo : IValueComparer
	{
		internal bool Initialized;
		internal PropertyDescriptorCollection Properties;
		internal object[,] ValueInfo;
		/// <summary>
		/// Set by FlagPropertyDescriptor after a write and lasts for one AreEqual call.
		/// </summary>
		internal bool SuppressNextCheck;
		internal object ExcludedValue;
		private PropertyDescriptor _pd;
		private object _instance;
		internal FlagsPropertyInfo(object instance, PropertyDescriptor pd)
		{
			_pd = pd;
			_instance = instance;

			// ユーザーが指定したデフォルト値を取得する。
			object defaultValue = null;
			Type type = pd.PropertyType;
			ArrayList array = new ArrayList();
			foreach (Attribute attribute in pd.Attributes)
			{
				// Only these attributes are carried over to the member descriptors; all others are
				// dropped.
				if (attribute is BrowsableAttribute ||
					attribute is CategoryAttribute ||
					attribute is CLSCompliantAttribute ||
					attribute is MergablePropertyAttribute)
				{
					array.Add(attribute);
				}
				else if (attribute is DefaultValueAttribute)
				{
					DefaultValueAttribute dva = (DefaultValueAttribute) attribute;
					// A default value is kept only when its type is exactly the enum type. It
					// becomes each descriptor's reset value; without it, reset falls back to the
					// wrapped property.
					if (dva.Value != null && dva.Value.GetType() == type)
					{
						defaultValue = dva.Value;
					}
					continue;
				}
					
			}
			// 標準値にリフレッシュするようにする。
			array.Add(new RefreshPropertiesAttribute(RefreshProperties.Repaint));

			Attribute[] attributes = new Attribute[array.Count];
			array.CopyTo(attributes);

			// GetNames and GetValues list members in the same order, so names[i] matches
			// values[i].
			string[] names = System.Enum.GetNames(type);
			Array values = System.Enum.GetValues(type);
			PropertyDescriptor[] pdArray = new PropertyDescriptor[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				pdArray[i] = new FlagPropertyDescriptor(instance, pd, names[i], values.GetValue(i), defaultValue, attributes, this);
			}
			this.Properties = new PropertyDescriptorCollection(pdArray);
		}
		
		internal void RebuildProperties()
		{
			int count = this.Properties.Count;
			ArrayList array = new ArrayList(count);
			bool[] hasNames = new bool[count];
			int[] order = new int[count];
			int geli0 = this.ValueInfo.GetLength(0);
			for (int i = 0; i < this.Properties.Count; i++)
			{
				bool isValidate = true;
				count = array.Count;
				// A member with no table row keeps 1000 plus its position, which places it after
				// matched rows (for tables under 1000 rows) in its original order.
				order[count] = 1000 + i;
				hasNames[count] = false;
				FlagPropertyDescriptor mpd = (FlagPropertyDescriptor) this.Properties[i];
				for (int j = 0; j < geli0; j++)
				{
					if (mpd.FlagValue.Equals(this.ValueInfo[j, 0]))
					{
						ExpressionKind inspector = (ExpressionKind) this.ValueInfo[j, 1];
						// A row of kind Third or Fourth removes the member from the
						// sub-properties.
						if ((inspector == ExpressionKind.Third) || (inspector == ExpressionKind.Fourth))
						{
							isValidate = false;
							break;
						}
						
						order[count] = j;
						// Column 2 marks a member to show in parentheses and to sort ahead of the
						// rest. Column 3 is its description.
						if ((bool)this.ValueInfo[j, 2])
						{
							hasNames[count] = true;
							mpd.DisplayNameOverride = string.Format(CultureInfo.InvariantCulture, "({0})", mpd.FlagName);
						}
						mpd.DescriptionText = (string)this.ValueInfo[j, 3];
						SortOrder displayInfo = GetDisplayInformation(j);
						// For a member whose column 4 is Third, the first row marked Second
						// becomes its StandardValue, which a zero member uses when set false.
						if (displayInfo != SortOrder.Third)
						{
							break;
						}
						for (int k = 0; k < geli0; k++)
						{
							SortOrder otherDisplayInfo = GetDisplayInformation(k);
							if (otherDisplayInfo == SortOrder.Second)
							{
								mpd.StandardValue = this.ValueInfo[k, 0];
								break;
							}
						}
						break;
					}
				}
				if (isValidate) array.Add(mpd);
			}
				
			// シェルソート
			count = array.Count;
			FlagPropertyDescriptor[] pdArray = new FlagPropertyDescriptor[count];
			array.CopyTo(pdArray);
			string[] names = new string[count];
			for (int i = 0; i < count; i++)
			{
				names[i] = pdArray[i].Name;
			}
			for (int size = count >> 1; size > 0; size--)
			{				
				bool swapped = false;
				for (int i = 0, j = size; j < count; i++, j++)
				{
					// Members shown in parentheses come first, and within each group the lower
					// order comes first. The sort moves names only; Sort(names) then orders the
					// descriptors by that list.
					if ((hasNames[i] == false && hasNames[j]) ||
						(hasNames[i] == hasNames[j] && order[i] > order[j]))
					{
						swapped = true;
						bool hasName = hasNames[i];
						int order0 = order[i];
						string name = names[i];
						hasNames[i] = hasNames[j];
						order[i] = order[j];
						names[i] = names[j];
						hasNames[j] = hasName;
						order[j] = order0;
						names[j] = name;
					}
				}
				// The adjacent pass is repeated until nothing moves.
				if (size == 1 && swapped)
					size++;
			}
			this.Properties = new PropertyDescriptorCollection(pdArray).Sort(names);
		}

		#region IValueComparer Members


		// 変更されたかどうかを取得する。
		bool IValueComparer.AreEqual(object instance, object value)
		{
			bool isUpdated = true;
			// Returns true (changed) unless the value is the instance itself, or suppression is
			// armed and the value equals ExcludedValue. Suppression is cleared either way, so it
			// covers one call.
			if (value == instance || this.SuppressNextCheck && value.Equals(this.ExcludedValue))
			{
				isUpdated = false;
			}
			this.SuppressNextCheck = false;
			return isUpdated;
		}

		
		private SortOrder GetDisplayInformation(int index)
		{
			// Column 4 is optional: a table with four or fewer columns, or a null cell, gives
			// SortOrder.First.
			if (this.ValueInfo.GetLength(1) <= 4 || this.ValueInfo[index, 4] == null)
			{
				return SortOrder.First;
			}
			else
			{
				return (SortOrder) this.ValueInfo[index, 4];
			}
		}
		#endregion
	}
}
