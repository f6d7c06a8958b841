using C1.Util;
using C1.Util.Licensing;
using C1.Util.Styles;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Forms;

namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Maps types to names through a two-column array: column 0 holds a Type and column 1 its
    /// string. Both lookups scan linearly, the first match wins on duplicates, and a miss returns
    /// null.
    /// </summary>
    internal class MemberTypeEncoderHelper : IMemberTypeEncoder
    {
        object[,] _namedTypes;

        public MemberTypeEncoderHelper(object[,] namedTypes)
        {
            _namedTypes = namedTypes;
        }
        /// <summary>
        /// TypeToString returns the given object type string name.
        /// </summary>
        /// <param name="o">Type name that will match one provided in the Hashtable
        /// at this.NamedTypesStringMapper instance.</param>
        /// <returns>String friend encoding of the given object o.</returns>
        public string TypeToString(object o)
        {
            string oname;
            for (int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); i++)
            {
                // Exact runtime type match, so a subclass does not match its base entry. A null o
                // throws.
                if (((Type)_namedTypes[i, 0]).Equals(o.GetType()))
                {
                    oname = (string)_namedTypes[i, 1];
                    return oname;
                }
            }
            return null; // Not found.
        }
        /// <summary>
        /// StringToType returns a valid Type for the given string name 
        /// str typed by the user.
        /// </summary>
        /// <param name="str">String that must match a Type name into 
        /// a pair on the this.NamedTypesStringMapper HastTable instance.</param>
        /// <returns>Type that corresponds to value of the string in str.</returns>
        public Type StringToType(string str)
        {
            for (int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); i++)
            {
                // Ordinal, case-sensitive comparison.
                if (((string)_namedTypes[i, 1]) == str)
                {
                    return (Type)(_namedTypes[i, 0]);
                }
            }
            return null;
        }
    }
}
