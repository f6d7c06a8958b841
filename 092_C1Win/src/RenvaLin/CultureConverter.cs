/*
 * Lets a property grid edit a culture that is stored as an integer code, by showing and accepting
 * culture display names. A static constructor builds one shared list of code/name pairs: three
 * fixed entries come first, then every specific culture sorted by display name. ConvertFrom maps a
 * typed name back to its code through StringToCode, and ConvertTo maps a code to its name through
 * CodeToString. GetStandardValues offers the codes of that same list as an exclusive drop-down, so
 * each picked entry round-trips through both lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	internal class CultureConverter : TypeConverter
    {
        #region Fields
        /// <summary>
        /// Cached set of codes for the drop-down. It is filled from _cultures on the first
        /// GetStandardValues call and reused after that.
        /// </summary>
        private static StandardValuesCollection _values;
        /// <summary>
        /// Code/name pairs in display order. Both lookups scan this list from the start, so the
        /// first pair with a matching name or code wins.
        /// </summary>
        private static List<KeyValuePair<int, string>> _cultures;
        #endregion

        #region Constructors
        static CultureConverter()
        {
            CultureInfo[] cultureList = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            Array.Sort(cultureList, new CultureInfoComparer());

            // The capacity also covers the three fixed entries that are added before the sorted
            // cultures.
            _cultures = new List<KeyValuePair<int, string>>(cultureList.Length + 3);
            // The fixed entries use codes 0x0, 0xFFFF and 0x7F with localized names, and stay at
            // the top of the list ahead of the alphabetical cultures.
            _cultures.Add(new KeyValuePair<int, string>(0x0, Strings.Design.CurrentCultureName));
            _cultures.Add(new KeyValuePair<int, string>(0xFFFF, Strings.Design.CurrentUICultureName));
            _cultures.Add(new KeyValuePair<int, string>(0x7F, Strings.Design.InvariantCultureName));

            foreach (CultureInfo culture in cultureList)
                _cultures.Add(new KeyValuePair<int, string>(culture.LCID, culture.DisplayName));
        }

        /// <summary>
        /// Does a case-insensitive linear search by name under the current UI culture. A name that
        /// is not in the list gives 0x0, the same code as the first fixed entry.
        /// </summary>
        private static int StringToCode(string cultureName)
        {
            foreach (KeyValuePair<int, string> kvp in _cultures)
            {
                if (String.Compare(kvp.Value, cultureName, true, CultureInfo.CurrentUICulture) == 0)
                    return kvp.Key;
            }

            return 0x0;
        }

        /// <summary>
        /// Reverse lookup by code. An unknown code gives the name of the 0x0 entry, which matches
        /// the fallback of StringToCode.
        /// </summary>
        private static string CodeToString(int cultureCode)
        {
            foreach (KeyValuePair<int, string> kvp in _cultures)
            {
                if (kvp.Key == cultureCode)
                    return kvp.Value;
            }

            return Strings.Design.CurrentCultureName;
        }
        #endregion

        #region Overrides

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            if (type.Equals(typeof(string)))
                return true;

            return base.CanConvertFrom (context, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return StringToCode ((string)value);
            
            return base.ConvertFrom (context, culture, value);
        }

        public override object ConvertTo(
            ITypeDescriptorContext context, 
            CultureInfo culture, 
            object value, 
            Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");
        
            if (destinationType == typeof(string) && (value is int))
                return CodeToString((int)value);
            
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive, so the grid accepts only the listed codes and no free text.
            return true;
        }
    
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (_values == null)
            {
                int[] lcids = new int[_cultures.Count];
                for (int i = 0; i < _cultures.Count; i++)
                    lcids[i] = _cultures[i].Key;

                _values = new StandardValuesCollection(lcids);
            }

            return _values;
        }
        #endregion

        #region Private class

        /// <summary>
        /// Orders cultures by display name, ignoring case, under the current UI culture; this is
        /// the order the drop-down shows after the fixed entries.
        /// </summary>
        private class CultureInfoComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return String.Compare(
                    ((CultureInfo)x).DisplayName,
                    ((CultureInfo)y).DisplayName,
                    true, CultureInfo.CurrentUICulture);
            }
        }
        #endregion
    }
}
