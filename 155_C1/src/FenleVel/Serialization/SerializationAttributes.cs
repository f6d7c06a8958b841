// In no part: the serialization marks the engine's classes carry, written from where they stand (015, 017,
// 019, 519 and 155's object model).
using System;

namespace C1.FenleVel.Serialization
{
    /// <summary>Marks a field or property that holds a reference to an object stored elsewhere in the
    /// document (written as the object's id, resolved after load).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class C1ReferenceAttribute : Attribute
    {
    }

    /// <summary>Marks a field or property whose object other members refer to by id (it gets an id when
    /// written).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class C1ReferenceDestAttribute : Attribute
    {
    }

    /// <summary>Marks a member whose value is written as it is, not through its type converter.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class C1IgnoreTypeConverterAttribute : Attribute
    {
    }

    /// <summary>Marks a member written only by the Open XML (.c1dx) form.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class C1OpenXmlOnlySerializableAttribute : Attribute
    {
    }

    /// <summary>Marks a member written only by the .c1d form.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class C1C1dOnlySerializableAttribute : Attribute
    {
    }

    /// <summary>Names the package part an object goes to in the Open XML (.c1dx) form.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class C1OpenXmlSerializationAttribute : Attribute
    {
        private readonly bool _separatePart;
        private readonly string _name;

        /// <summary>The element name of the member within its object's part.</summary>
        public C1OpenXmlSerializationAttribute(string name)
            : this(false, name)
        {
        }

        /// <summary>With <paramref name="separatePart"/>, the member's objects go to their own part under
        /// <paramref name="name"/>.</summary>
        public C1OpenXmlSerializationAttribute(bool separatePart, string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            _separatePart = separatePart;
            _name = name;
        }

        public bool SeparatePart { get { return _separatePart; } }

        public string Name { get { return _name; } }
    }
}

namespace C1.FenleVel.Serialization
{
    /// <summary>Marks a member whose value is written only when its type can be serialized (a data source
    /// or user data of any type).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class C1CheckSerializableAttribute : Attribute
    {
    }

    /// <summary>Marks a member whose reading may fail without failing the document's load (the member keeps
    /// its value).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class C1IgnoreDeserializeErrorAttribute : Attribute
    {
    }
}
