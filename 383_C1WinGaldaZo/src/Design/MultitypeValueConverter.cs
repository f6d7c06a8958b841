/*
 * String converter that becomes a closed true/false drop-down when the single edited object has a
 * DataType property holding typeof(bool). The check reads DataType by reflection. The exclusive
 * flag simply repeats that check, so other data types keep free text entry.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace C1.Win.GaldaZo.Design
{
	internal class MultitypeValueConverter : StringConverter
	{
		#region "Overrider methods"
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object obj = context.Instance;

				if ((obj != null) && (!(obj is object[])))
				{
					PropertyInfo info = obj.GetType().GetProperty("DataType");

					if (info != null)
					{
						object val = info.GetValue(obj, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
						
						if (val != null)
							return val.Equals(typeof(bool));
					}
				}
			}

			// A missing context, a multi-selection, no DataType property or a null value gives
			// false rather than the base result.
			return false;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return this.GetStandardValuesSupported(context);
		}

		/// <summary>
		/// Retrieves an object that can be used as a member of a standard list 
		/// of acceptable values.
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return TypeDescriptor.GetConverter(typeof(bool)).GetStandardValues(context);
		}
		#endregion
	}
}
