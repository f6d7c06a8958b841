using System;

namespace C1.Web.Mvc.Serialization
{
    // The serialization attributes that the output-specific ones (JsonAttribute, IgnoreAttribute,
    // JsonConverterAttribute, CollectionItemTypeAttribute) derive from; written from their callers.

    /// <summary>
    /// Gives a member the name it is written under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class C1NameAttribute : Attribute
    {
        public C1NameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; protected internal set; }
    }

    /// <summary>
    /// Keeps a member out of the serialized output.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class C1IgnoreAttribute : Attribute
    {
    }

    /// <summary>
    /// Names the converter that writes a member or a type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Property
        | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Parameter)]
    public class C1ConverterAttribute : Attribute
    {
        public C1ConverterAttribute(Type converterType)
            : this(converterType, null)
        {
        }

        public C1ConverterAttribute(Type converterType, params object[] converterParameters)
        {
            ConverterType = converterType;
            ConverterParameters = converterParameters;
        }

        public Type ConverterType { get; private set; }

        public object[] ConverterParameters { get; private set; }
    }

    /// <summary>
    /// Names the converter that writes each item of a collection member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
    public class C1CollectionItemConverterAttribute : Attribute
    {
        public C1CollectionItemConverterAttribute(Type converterType, params object[] converterParameters)
        {
            ConverterType = converterType;
            ConverterParameters = converterParameters;
        }

        public Type ConverterType { get; private set; }

        public object[] ConverterParameters { get; private set; }
    }

    /// <summary>
    /// Marks a class whose instances are the items of a control's collection (columns, menu items, nodes).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class C1ItemAttribute : Attribute
    {
    }
}
