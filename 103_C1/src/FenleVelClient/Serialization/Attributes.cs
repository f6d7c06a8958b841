using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.FenleVelClient.Serialization
{
    /// <summary>
    /// Specifies additional serialization instruction for a property or field.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    internal sealed class C1TypeSerializationAttribute : Attribute
    {
        private C1TypeSerializationEnum _type;

        /// <summary>
        /// Initializes a new instance of the C1TypeSerializationAttriubte class.
        /// </summary>
        /// <param name="type">The serialization type.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1TypeSerializationAttribute(C1TypeSerializationEnum type)
        {
            _type = type;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ToString()
        {
            return _type.ToString();
        }

        /// <summary>
        /// Gets the value of the CollectionType instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1TypeSerializationEnum Type
        {
            get
            {
                return _type;
            }
        }

    }

    /// <summary>
    /// Specifies additional serialization instruction for a property or field.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    internal sealed class C1CollectionSerializationAttribute : Attribute
    {
        private bool _itemsAreReferences;
        private bool _itemsAreReferencesDest;
        private string[] _aliases;
        private Type[] _types;

        /// <summary>
        /// Initializes a new instance of the CollectionAttriubte class.
        /// </summary>
        /// <param name="itemsAreReferences">The collection has an [C1ReferenceAttribute()].</param>
        /// <param name="itemsAreReferencesDest">The collection has an [C1ReferenceDestAttribute()].</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1CollectionSerializationAttribute(bool itemsAreReferences, bool itemsAreReferencesDest)
            : this(itemsAreReferences, itemsAreReferencesDest, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CollectionAttriubte class.
        /// </summary>
        /// <param name="itemsAreReferences">The collection has an [C1ReferenceAttribute()].</param>
        /// <param name="itemsAreReferencesDest">The collection has an [C1ReferenceDestAttribute()].</param>
        /// <param name="typesTable">A pairs of alias-class for the all possible types of the collection objects.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1CollectionSerializationAttribute(bool itemsAreReferences, bool itemsAreReferencesDest, params object[] typesTable)
        {
            _itemsAreReferences = itemsAreReferences;
            _itemsAreReferencesDest = itemsAreReferencesDest; 
            // Null or empty leaves both arrays null, so Aliases and Types return null for
            // collections with no type table.
            if (typesTable != null && typesTable.Length > 0)
            {
                // The table must hold alias-type pairs; an odd count throws ArgumentException.
                if (typesTable.Length % 2 != 0)
                    throw new ArgumentException();
                _aliases = new string[typesTable.Length / 2];
                _types = new Type[typesTable.Length / 2];
                for (int i = 0; i < _aliases.Length; i++)
                {
                    // Even positions hold aliases and odd positions types, e.g. six entries give
                    // three pairs; a wrongly typed entry throws InvalidCastException.
                    _aliases[i] = (string)typesTable[i * 2];
                    _types[i] = (Type)typesTable[i * 2 + 1];
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the CollectionAttriubte class.
        /// </summary>
        /// <param name="alias">The alias of the type.</param>
        /// <param name="type">The type.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1CollectionSerializationAttribute(string alias, Type type)
            : this(false, false, alias, type)
        {
        }

        /// <summary>
        /// Gets a value that indicates that the specified collection items are references
        /// (i.e. the collection has an [C1ReferenceAttribute()]).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ItemsAreReferences
        {
            get
            {
                return _itemsAreReferences;
            }
        }

        /// <summary>
        /// Gets a value that indicates that the specified collection items are references
        /// to the destination object (i.e. the collection has an [C1ReferenceDestAttribute()]).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ItemsAreReferencesDest
        {
            get
            {
                return _itemsAreReferencesDest;
            }
        }

        /// <summary>
        /// Gets an alias-class pair for the all possible types of the collection objects.
        /// </summary>
        public string[] Aliases
        {
            get
            {
                return _aliases;
            }
        }

        /// <summary>
        /// Gets an alias-class pair for the all possible types of the collection objects.
        /// </summary>
        public Type[] Types
        {
            get
            {
                return _types;
            }
        }

    }

    /// <summary>
    /// Specifies additional serialization instruction for a property or field.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    internal sealed class C1ParentReferenceAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the BindingReferenceAttribute class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1ParentReferenceAttribute()
        {
        }
    }

    /// <summary>
    /// Specifies additional serialization instruction for a class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class C1ClassSerializationAttribute : Attribute
    {
        private bool _defaultSerializationOff;
        private bool _ignoreTypeConverter;

        /// <summary>
        /// Initializes a new instance of the C1ClassSerialization class.
        /// </summary>
        /// <param name="defaultSerializationOff">If is true then all properties&amp;fields are serialized.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1ClassSerializationAttribute(bool defaultSerializationOff)
        {
            _defaultSerializationOff = defaultSerializationOff;
        }

        /// <summary>
        /// Initializes a new instance of the C1ClassSerialization class.
        /// </summary>
        /// <param name="defaultSerializationOff">If is true then all public properties are serialized.</param>
        /// <param name="ignoreTypeConverter">If is true then ignore the type converter attribute.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1ClassSerializationAttribute(bool defaultSerializationOff, bool ignoreTypeConverter)
        {
            _defaultSerializationOff = defaultSerializationOff;
            _ignoreTypeConverter = ignoreTypeConverter;
        }

        /// <summary>
        /// Gets a value that indicates that all public properties are serialized and deserialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DefaultSerializationOff
        {
            get
            {
                return _defaultSerializationOff;
            }
        }

        /// <summary>
        /// Gettsa a value that indicates that the type converter attribute is ignored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IgnoreTypeConverter
        {
            get
            {
                return _ignoreTypeConverter;
            }
        }
    }

    /// <summary>
    /// Specifies additional serialization instruction for a reference collection.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    internal sealed class C1ReferenceAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the CollectionAttriubte class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1ReferenceAttribute()
        {
        }
    }

    /// <summary>
    /// Specifies additional serialization instruction for a reference collection.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    internal sealed class C1ReferenceDestAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the CollectionAttriubte class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1ReferenceDestAttribute()
        {
        }
    }

    /// <summary>
    /// Specifies additional serialization instruction for a property or field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class C1CheckSerializableAttribute : Attribute
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1CheckSerializableAttribute()
        {
        }
    }

    /// <summary>
    /// Specifies additional serialization instruction for a property or field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class C1IgnoreDeserializeErrorAttribute : Attribute
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1IgnoreDeserializeErrorAttribute()
        {
        }
    }

    /// <summary>
    /// Specifies additional serialization instruction for a property or field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class C1C1dOnlySerializableAttribute : Attribute
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1C1dOnlySerializableAttribute()
        {
        }
    }

    /// <summary>
    /// Specifies additional serialization instruction for a class or subclasses.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class C1OpenXmlSerializationAttribute : Attribute
    {
        string _partName;
        bool _autoPartName;
        string _autoPartNamePath;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1OpenXmlSerializationAttribute()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1OpenXmlSerializationAttribute(string partName)
        {
            _partName = partName;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1OpenXmlSerializationAttribute(bool autoPartName, string autoPartNamePath)
        {
            _autoPartName = autoPartName;
            _autoPartNamePath = autoPartNamePath;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string PartName
        {
            get { return _partName; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AutoPartName
        {
            get { return _autoPartName; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AutoPartNamePath
        {
            get { return _autoPartNamePath; }
        }
    }

    /// <summary>
    /// Specifies additional serialization instruction for a property or field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class C1SerializeIgnoreAttribute : Attribute
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1SerializeIgnoreAttribute()
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when a ZIP file doesn't correspond to the ZIP structure.
    /// </summary>
    public class ZipStructureException : Exception
    {
        internal ZipStructureException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown for serialization exceptions.
    /// </summary>
    public abstract class SerializeExceptionBase : Exception
    {
        private List<string> _log;
        internal SerializeExceptionBase(List<string> log, string message)
            : base(message)
        {
            // The log list is kept by reference, not copied, so it may be null when the thrower
            // passes none.
            _log = log;
        }
        internal SerializeExceptionBase(List<string> log, string message, Exception innerException)
            : base(message, innerException)
        {
            _log = log;
        }

        /// <summary>
        /// Gets the serialization log.
        /// </summary>
        public List<string> Log
        {
            get
            {
                return _log;
            }
        }
    }

    /// <summary>
    /// The exception that is thrown for serialization exceptions.
    /// </summary>
    public class SerializeException : SerializeExceptionBase
    {
        internal SerializeException(List<string> log, string message)
            : base(log, message)
        {
        }

        internal SerializeException(List<string> log, string message, Exception innerException)
            : base(log, message, innerException)
        {
        }

    }

    /// <summary>
    /// The exception that is thrown for deserialization exceptions.
    /// </summary>
    public class DeserializeException : SerializeExceptionBase
    {
        private int _lineNumber;
        private int _linePosition;
        /// <summary>
        /// Without position information both line number and line position are -1.
        /// </summary>
        internal DeserializeException(List<string> log, string message)
            : this(log, -1, -1, message)
        {
        }

        internal DeserializeException(List<string> log, int lineNumber, int linePosition, string message)
            : base(log, message)
        {
            _lineNumber = lineNumber;
            _linePosition = linePosition;
        }

        internal DeserializeException(List<string> log, int lineNumber, int linePosition, string message, Exception innerException)
            : base(log, message, innerException)
        {
            _lineNumber = lineNumber;
            _linePosition = linePosition;
        }

        /// <summary>
        /// Gets the line number indicating where the error occurred.
        /// </summary>
        public int LineNumber
        {
            get
            {
                return _lineNumber;
            }
        }

        /// <summary>
        /// Gets the line position indicating where the error occurred.
        /// </summary>
        public int LinePosition
        {
            get
            {
                return _linePosition;
            }
        }
    }

}
