using System;

namespace C1.Win.DorviRoBase
{
	#region ** TypeNameMap
    /// <summary>
    /// Maps types to names and names back to types.
    /// </summary>
	internal class TypeNameMap : ICustomSerializer
	{
		private object[,] objList;
		public TypeNameMap(object [,] objList)
		{
			this.objList = objList;
		}

		public string GetTypeName(object obj)
		{
			// Linear search over rows: column 0 holds a Type and column 1 its name; the first
			// exact type match wins and subclasses do not match. A null obj throws here.
			for (int i=objList.GetLowerBound(0); i<=objList.GetUpperBound(0); i++)
			{
				if (((Type)objList[i, 0]).Equals(obj.GetType())) return (string)objList[i, 1];
			}
			return null;
		}

		public Type GetTypeByName(string sName)
		{
			for (int i=objList.GetLowerBound(0); i<=objList.GetUpperBound(0); i++)
			{
				// Uses ordinal, case-sensitive string equality; returns null when no row matches.
				if ((string)objList[i, 1]==sName)  return (Type)objList[i, 0];
			}
			return null;
		}
	}
	#endregion

    #region ** TypeSerializationAttribute
#if REPEATED_TYPE // built from 069_C1's copy (dorviRoTypeConverter.cs)
    /// <summary>
	/// Set this attribute for property to serialize type to string.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	internal class TypeSerializationAttribute : Attribute
	{
		private TypeSerialization _TypeSerializationMode;

        /// <summary>
        /// Defines how will be serialized Type to string.
        /// </summary>
		public TypeSerializationAttribute(TypeSerialization typeSerial)
		{
			_TypeSerializationMode = typeSerial;
		}

		/// <summary>
		/// How will be serialized Type to string.
		/// </summary>
		public TypeSerialization Serialization
		{
			get { return _TypeSerializationMode; }
		}

		/// <summary>
		/// How will be serialized Type to string.
		/// </summary>
		public override string ToString()
		{
			return _TypeSerializationMode.ToString();
		}
    }
#endif
    #endregion
    #region ** SerializedTypeAttribute
    /// <summary>
    /// Specifies the type associated with a property or field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    internal class SerializedTypeAttribute : Attribute
    {
        private Type _referenceType;

        /// <summary>
        /// Creates the attribute for the given type.
        /// </summary>
        public SerializedTypeAttribute(Type referenceType)
        {
            _referenceType = referenceType;
        }

        /// <summary>
        /// The type associated with the property or field.
        /// </summary>
        public Type ReferenceType
        {
            get { return _referenceType; }
        }

    }
    #endregion
}
