/*
 * Declares a field-or-property attribute that stores two flags and an optional list of name and
 * type pairs, which its getter methods read back. The pairs arrive as one flat argument array that
 * alternates a string and a Type. The main constructor splits that array into two parallel arrays
 * of equal length, so index i of each belongs to the same pair.
 */
using System;
using System.ComponentModel;

namespace Reporting.Serialization.Pairs
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    sealed class SerializationMapAttribute : Attribute
    {
        bool isRequired;
        bool isOptional;
        string[] mappedNames;
        Type[] mappedTypes;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SerializationMapAttribute(bool localized, bool encrypted) :
            this(localized, encrypted, null)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SerializationMapAttribute(bool localized, bool encrypted, params object[] convertersTypeList) :
            base()
        {
            isRequired = localized;
            isOptional = encrypted;

            // With no pairs, both arrays stay null, so GetMappedNames and GetMappedTypes return
            // null rather than empty arrays.
            if (convertersTypeList != null && convertersTypeList.Length > 0)
            {
                // An odd count cannot form whole pairs; four arguments give two names and two
                // types, while three throw ArgumentException.
                if (convertersTypeList.Length % 2 != 0)
                {
                    throw new ArgumentException();
                }

                mappedNames = new string[convertersTypeList.Length / 2];
                mappedTypes = new Type[convertersTypeList.Length / 2];

                for (int i = 0; i < mappedNames.Length; i++)
                {
                    // Even positions must be strings and odd positions Types, or the casts throw
                    // InvalidCastException.
                    mappedNames[i] = (string)convertersTypeList[i * 2];
                    mappedTypes[i] = (Type)convertersTypeList[i * 2 + 1];
                }
            }
        }
        /// <summary>
        /// Forwards one name and type as a single pair, with both flags false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SerializationMapAttribute(string typeFullName, Type assemblyMetadata) :
            this(false, false, typeFullName, assemblyMetadata)
        {
        }

        public bool IsRequired()
        {
            return isRequired;
        }
        public bool IsOptional()
        {
            return isOptional;
        }
        public string[] GetMappedNames()
        {
            return mappedNames;
        }
        public Type[] GetMappedTypes()
        {
            return mappedTypes;
        }
    }
}
