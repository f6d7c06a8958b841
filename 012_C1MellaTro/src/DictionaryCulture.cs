/*
 * Describes a dictionary culture by name, native name and extra info. Two values are equal when
 * Name and ExtendedInfo match ignoring case, whatever their NativeName.
 */
using System;
using System.Globalization;

namespace C1.MellaTro
{
	struct DictionaryCulture
    {
        #region ** fields

        public string ExtendedInfo;
        public string Name;
        public string NativeName;

        #endregion

        #region ** ctor

		// Contructor to set properties
		public DictionaryCulture(String name, String nativeName, string extendedInfo)
		{
            ExtendedInfo = extendedInfo;
            Name = name;
			NativeName = nativeName;
        }

        /// <summary>
        /// Leaves ExtendedInfo empty, so this compares equal only to cultures whose extra info is
        /// also empty.
        /// </summary>
        public DictionaryCulture(String name, String nativeName)
            :this(name, nativeName, string.Empty)
        {
        }

		#endregion

        #region ** equality

        /// <summary>
        /// Hashes only the lowercased Name, so values equal under the case-insensitive comparison
        /// hash alike; Name must not be null here.
        /// </summary>
        public override int GetHashCode()
        {
            return Name.ToLowerInvariant().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is DictionaryCulture))
                return false;
            return this == (DictionaryCulture)obj;
        }

        public static bool operator ==(DictionaryCulture a, DictionaryCulture b)
        {
            return string.Compare(a.Name, b.Name, true, CultureInfo.InvariantCulture) == 0 &&
                string.Compare(a.ExtendedInfo, b.ExtendedInfo, true, CultureInfo.InvariantCulture) == 0;
        }

        public static bool operator !=(DictionaryCulture a, DictionaryCulture b)
        {
            return !(a == b);
        }

        #endregion
    }
}
