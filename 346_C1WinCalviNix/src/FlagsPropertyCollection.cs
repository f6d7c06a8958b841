/*
 * Turns a flags-enum property into a set of boolean sub-properties, one FlagPropertyDescriptor per
 * enum value, and filters out repeated change notifications. The constructor builds the full
 * collection. On first use, and only when it holds a valueInfo table, FlagsConverter copies that
 * table in and calls CleanUpPropertyCollection to hide, relabel and reorder entries before it
 * exposes pdc. Each descriptor sets checkIsNeeded and prevValue around its write to the host
 * property, and NeedsUpdate uses them up once.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;

namespace C1.Win.CalviNix
{
	internal class FlagsPropertyCollection : IFlagsUpdateValidator
	{
		/// <summary>
		/// FlagsConverter sets this after the one-time cleanup so the cleanup is not run again.
		/// </summary>
		internal bool								initialized;
		internal PropertyDescriptorCollection		pdc;
		internal object[,]							valueInfo;
        internal bool                               checkIsNeeded;
        internal object                             prevValue;

        private PropertyDescriptor                  _hostProperty;
        private object                              _instance;

        internal FlagsPropertyCollection(object instance, PropertyDescriptor hostProperty)
        {
            _hostProperty      = hostProperty;
            _instance          = instance;

            object       mask = null;
            Type         type = hostProperty.PropertyType;
            ArrayList    a    = new ArrayList();

			// Only display-related attributes are passed on to the child descriptors. A
			// DefaultValueAttribute becomes the shared default mask only when its value already
			// has the enum type, so a plain integer default is ignored.
			foreach( Attribute at in hostProperty.Attributes)
			{
                if (at is BrowsableAttribute || at is CategoryAttribute ||
                    at is CLSCompliantAttribute || at is MergablePropertyAttribute) 
				{
					a.Add(at);
				}
                else if (at is DefaultValueAttribute) 
				{
                    DefaultValueAttribute dva = (DefaultValueAttribute)at;
				
					if (dva.Value != null && dva.Value.GetType() == type) 
					{
						mask = dva.Value;
					}
				}
			}

			// Repaint makes the grid redraw the sibling checkboxes after one flag changes, because
			// a single write to the host property changes what every sibling reads.
			a.Add(new RefreshPropertiesAttribute(RefreshProperties.Repaint));
         
            Attribute[] atts = new Attribute[a.Count];
            a.CopyTo(atts, 0);

            string[]    names  = Enum.GetNames(type);
            Array       values = Enum.GetValues(type);

            PropertyDescriptor[] pds = new PropertyDescriptor[values.Length];
            for (int ix = 0; ix < values.Length; ix++) 
			{
                pds[ix] = new FlagPropertyDescriptor(instance, hostProperty, names[ix], values.GetValue(ix), mask, atts, this);
            }
            
			pdc  = new PropertyDescriptorCollection(pds);
        }

        internal void CleanUpPropertyCollection()
        {
            int count = pdc.Count;
			ArrayList ar = new ArrayList(count);
			bool[] specialItems  = new bool[count];
			int[] orders= new int[count];

			int ViSize = valueInfo.GetLength(0);

			for (int i = 0; i < pdc.Count; i++)
			{
				bool flag = true;
				count = ar.Count;
				// Values missing from valueInfo keep their enum position plus 1000, so with a
				// table under 1000 rows they sort after every listed value, in enum order; e.g. an
				// unlisted third enum value gets 1002.
				orders[count] = 1000 + i;
				specialItems[count] = false;
                FlagPropertyDescriptor current = (FlagPropertyDescriptor)pdc[i];

				for (int j = 0; j < ViSize; j++)
				{
					if (current._value.Equals(valueInfo[j, 0]))
					{
						FlagsItem fi = (FlagsItem)valueInfo[j, 1];

						// DropDownList and Hide entries get no checkbox in the expanded list; they
						// remain only in the enum itself.
						if (fi == FlagsItem.DropDownList || fi == FlagsItem.Hide)
						{
							flag = false;
						}
						else
						{
							orders[count] = j;
							// Column 2 marks special items: they are shown as "(Name)" and sorted
							// ahead of all the others.
							if ((bool)valueInfo[j, 2])
							{
								specialItems[count] = true;
								current._displayName = String.Format(CultureInfo.InvariantCulture, "({0})", current._name);
							}
							current._description = (string)valueInfo[j, 3];

							// Only the special "none" item gets the first "all" value as its complement;
							// FlagPropertyDescriptor uses it only when the mask is zero.
							if (GetFlagsSpecial(j) != FlagsSpecial.IsNone)
							{
								break;
							}

							for (int h = 0; h < ViSize; h++)
							{
								if(GetFlagsSpecial(h) == FlagsSpecial.IsAll)
								{
									current._complement = valueInfo[h, 0];
									break;
								}
							}
						}
						break;
					}
				}

				if(flag)
				{
					ar.Add(current);
				}
			}

			count		= ar.Count;
			PropertyDescriptor[] pdsCleaned	= new PropertyDescriptor[count];
			ar.CopyTo(pdsCleaned);

			string[] propertyOrder = new string[count];
			for (int i = 0; i < count; i++)
			{
				propertyOrder[i] = pdsCleaned[i].Name;
			}

			// Gap sort over the three parallel arrays: the gap counts down from half the length to
			// 1, and the key is special items first, then ascending order value; e.g. 5 items
			// start with gap 2, comparing positions 0-2, 1-3 and 2-4.
			for (int inc = count >> 1; inc > 0; inc--)
			{
				int k = 0;
				bool swapped = false;
				for (int i = inc; i < count; i++)
				{
					if (!specialItems[k] && specialItems[i] || (specialItems[k] == specialItems[i] && orders[k] > orders[i]))
					{
						bool   t1 = specialItems[k];
						int    t2 = orders[k];
						string t3 = propertyOrder[k];
						specialItems[k] = specialItems[i];
						orders[k] = orders[i];
						propertyOrder[k] = propertyOrder[i];
						specialItems[i] = t1;
						orders[i] = t2;
						propertyOrder[i] = t3;
						swapped = true;
					}
					k++;
				}
				// The adjacent pass is repeated until nothing moves.
				if (inc == 1 && swapped)
				{
					inc++;
				}
			}

			// Sorting by the name list applies the computed order to the cleaned descriptors.
			pdc = new PropertyDescriptorCollection(pdsCleaned).Sort(propertyOrder);
		}

        #region IFlagsUpdateValidator Members

        /// <summary>
        /// Returns false for a reference-identical value, and, on the first call after a descriptor
        /// write, for a new value equal to the one held before that write. Every call clears
        /// checkIsNeeded, so the prevValue filter applies to one notification only.
        /// </summary>
        bool IFlagsUpdateValidator.NeedsUpdate(object oldValue, object newValue)
        {
            bool flag = true;

            if (newValue == oldValue || 
                (checkIsNeeded && newValue.Equals(prevValue)))
            {
                flag = false;
            }

            checkIsNeeded = false;
            return flag;
        }

		private FlagsSpecial GetFlagsSpecial(int idx)
		{
			// Column 4 is optional: a four-column table or a null cell means the row has no
			// special role.
			if(valueInfo.GetLength(1) <= 4 || valueInfo[idx, 4] == null)
				return FlagsSpecial.None;

			return (FlagsSpecial)valueInfo[idx, 4];
		}

        #endregion
    }
}
