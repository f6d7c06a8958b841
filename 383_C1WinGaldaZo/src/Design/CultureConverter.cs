/*
 * Edits a culture setting as an integer code in the property grid and shows culture display names
 * in a closed drop-down list. A static table, built once, pairs each code with a name. Code 0 is
 * the current culture and code 127 is the invariant culture, followed by every specific culture
 * sorted by display name. Conversions in both directions and the list of standard values all read
 * that table, and the comparer supplies the sort order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.GaldaZo.Design
{
	/// <summary>
	/// Orders CultureInfo objects by DisplayName, ignoring case and using the current culture's
	/// rules; both arguments must be CultureInfo or the cast throws.
	/// </summary>
	internal class CultureInfoComparer : IComparer
	{
		#region "Constructor"
		public CultureInfoComparer() : base()
		{}
		#endregion

		#region "IComparer implementation"
		public int Compare(object x, object y)
		{
			return string.Compare(((CultureInfo)x).DisplayName, ((CultureInfo)y).DisplayName, true, CultureInfo.CurrentCulture);
		}
		#endregion
	}

	internal class CultureConverter : TypeConverter
	{
		#region "Static fields"
		/// <summary>
		/// List of distinct codes, built on the first GetStandardValues call and then shared by
		/// every instance.
		/// </summary>
		private static StandardValuesCollection _values;
		/// <summary>
		/// Two columns per row: column 0 holds a boxed int code and column 1 the display text.
		/// </summary>
		private static object[,] _cultureNames;
		#endregion

		#region "Static ctor"
		static CultureConverter()
		{
			CultureInfo[] cultureInfos = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
			Array.Sort(cultureInfos, new CultureInfoComparer());
			// Two extra rows in front hold the current and invariant entries, so culture i goes to
			// row i+2.
			int sz = cultureInfos.Length + 2;
			_cultureNames = new object[sz,2];
			_cultureNames[0,0] = 0; _cultureNames[0,1] = C1.Win.GaldaZo.GaldaZoStrings.strCurrentCultureName;
			_cultureNames[1,0] = 127; _cultureNames[1,1] = C1.Win.GaldaZo.GaldaZoStrings.strInvariantCultureName;
			CultureInfo ci;
			for (int i=2; i<sz; i++)
			{
				ci = cultureInfos[i-2];
				_cultureNames[i,0] = ci.LCID; _cultureNames[i,1] = ci.DisplayName;
			}
		}
		#endregion
		
		#region "Utility functions"
		/// <summary>
		/// Finds the first row whose text matches case-insensitively; an unknown name maps to 0,
		/// the current-culture code.
		/// </summary>
		internal static int StringToCode(string cultureName)
		{
			// Length counts the cells in both columns, so halving it gives the rows: 102 rows hold
			// 204 cells, and 204 >> 1 is 102.
			int namesCount = _cultureNames.Length >> 1;
			for (int i=0; i<namesCount; i++)
				if (string.Compare((string)_cultureNames[i,1], cultureName, true, CultureInfo.CurrentCulture) == 0)
					return (int)(_cultureNames[i,0]);
			return 0;
		}

		/// <summary>
		/// Compares the code with each boxed int; an unknown code shows as the current-culture
		/// name, which is the same row StringToCode falls back to.
		/// </summary>
		internal static string CodeToString(int cultureCode)
		{
			int namesCount = _cultureNames.Length >> 1;
			for (int i=0; i<namesCount; i++)
				if (_cultureNames[i,0].Equals(cultureCode))
					return (string)(_cultureNames[i,1]);
			return C1.Win.GaldaZo.GaldaZoStrings.strCurrentCultureName;
		}
		#endregion

		#region "Overrider methods"
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
				return true;
			return base.CanConvertFrom (context, type);
		}

		/// <summary>
		/// Text becomes an int code, not a CultureInfo.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return StringToCode((string)value);
			return base.ConvertFrom (context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if (destinationType == typeof(string) && value is int)
				return CodeToString((int)value);

			return base.ConvertTo (context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returning true makes the list closed, so the grid offers only the listed codes.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (_values == null)
			{
				int namesCount = _cultureNames.Length >> 1;
				List<int> lst = new List<int>();
				for (int i=0; i<namesCount; i++)
				{
					int nm = (int)(_cultureNames[i,0]);
					// The Contains check keeps each code once, in table order, and code 4096 is
					// left out of the list.
					if (!lst.Contains(nm) && nm != 4096)
						lst.Add(nm);
				}
				_values = new StandardValuesCollection(lst);
			}
			return _values;
		}
		#endregion
	}
}
