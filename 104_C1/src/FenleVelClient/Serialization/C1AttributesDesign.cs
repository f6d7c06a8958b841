using System;

namespace C1.FenleVelClient.Serialization
{
    /// <summary>
    /// Serialize property as Reference destination.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class C1ReferenceDestAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ReferenceDestAttribute"/> class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public C1ReferenceDestAttribute()
        {
        }
    }

    /// <summary>
    /// Check serializable attribute. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class C1CheckSerializableAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckSerializableAttribute"/> class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public C1CheckSerializableAttribute()
        {
        }
    }

    /// <summary>
    /// If error occurred when deserialize the property, error will be ignored.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class C1IgnoreDeserializeErrorAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1IgnoreDeserializeErrorAttribute"/> class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public C1IgnoreDeserializeErrorAttribute()
        {
        }
    }

    /// <summary>
    /// Serialized only to C1D file, not serialized to other file formats.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class C1C1dOnlySerializableAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1C1dOnlySerializableAttribute"/> class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public C1C1dOnlySerializableAttribute()
        {
        }
    }

    /// <summary>
    /// C1 serialization attribute for C1 open XML format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class C1OpenXmlSerializationAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1OpenXmlSerializationAttribute"/> class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public C1OpenXmlSerializationAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OpenXmlSerializationAttribute"/> class.
        /// </summary>
        /// <param name="partName">Part name which serialized contained.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public C1OpenXmlSerializationAttribute(string partName)
        {
            // This overload leaves AutoPartName false and AutoPartNamePath null, so the member
            // goes into the one fixed part named here.
            _partName = partName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OpenXmlSerializationAttribute"/> class.
        /// </summary>
        /// <param name="autoPartName">Determines whether property is part name by itself.</param>
        /// <param name="autoPartNamePath">The part name path.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public C1OpenXmlSerializationAttribute(bool autoPartName, string autoPartNamePath)
        {
            // This overload leaves PartName null; a reader of the attribute must check
            // AutoPartName before relying on either name.
            _autoPartName = autoPartName;
            _autoPartNamePath = autoPartNamePath;
        }

        /// <summary>
        /// The three fields are set only by the constructors and exposed read-only, so an attribute
        /// instance never changes after it is built.
        /// </summary>
        private string _partName;
        /// <summary>
        /// False unless the two-argument constructor was used with true.
        /// </summary>
        bool _autoPartName;
        /// <summary>
        /// Null unless the two-argument constructor was used, even when AutoPartName is false.
        /// </summary>
        string _autoPartNamePath;

        /// <summary>
        /// Gets the part name for attribute.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string PartName
        {
            get
            {
                // Null when the attribute was built with no arguments or with the auto part name
                // overload.
                return _partName;
            }
        }

        /// <summary>
        /// Gets value indicating whether auto part name.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool AutoPartName
        {
            get
            {
                // True only when the two-argument constructor received true; the other
                // constructors always leave it false.
                return _autoPartName;
            }
        }

        /// <summary>
        /// Gets the auto part name path.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string AutoPartNamePath
        {
            get
            {
                // Kept as passed, including null or empty; nothing here checks that it forms a
                // valid part path.
                return _autoPartNamePath;
            }
        }
    }

    /// <summary>
    /// Design time serialization will ignore the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class C1SerializeIgnoreAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1SerializeIgnoreAttribute"/> class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public C1SerializeIgnoreAttribute()
        {
        }
    }
}
