/*
 * Attributes that steer how members are mapped to JSON: a member's serialized name, order, default
 * skipping, target client and level; exclusion; a converter for a type or member; and the item
 * type and item converter for collections. Each extends a serialization base attribute that holds
 * the data the reading and writing code looks up.
 */
using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.JsonNet
{
  [AttributeUsage(AttributeTargets.Property |
                  AttributeTargets.Field)]
  public sealed class JsonAttribute : C1NameAttribute
  {
    /// <summary>
    /// Every constructor that passes null for skipIfDefault binds to the private bool? overload, so
    /// SkipIfDefault stays null, meaning the attribute made no choice; -1 marks an Order that was
    /// not given.
    /// </summary>
    public JsonAttribute()
      : this(null, -1, null)
    {
    }

    public JsonAttribute(int order)
      : this(null, order, null)
    {
    }

    public JsonAttribute(JsonMode mode)
      : this(null, -1, null)
    {
      this.Mode = mode;
    }

    public JsonAttribute(JsonConverterLevel level)
      : this(null, -1, null)
    {
      this.Level = level;
    }

    public JsonAttribute(bool skipIfDefault)
      : this(skipIfDefault, -1, null)
    {
    }

    public JsonAttribute(string propertyName)
      : this(null, -1, propertyName)
    {
    }

    /// <summary>
    /// A plain bool binds this public overload, so here SkipIfDefault is always set to true or
    /// false.
    /// </summary>
    public JsonAttribute(bool skipIfDefault, int order, string propertyName)
      : base(propertyName)
    {
      this.SkipIfDefault = skipIfDefault;
      this.Order = order;
    }

    JsonAttribute(bool? skipIfDefault, int order, string propertyName)
      : base(propertyName)
    {
      this.SkipIfDefault = skipIfDefault;
      this.Order = order;
    }

    public int Order { get; internal set; }

    public bool? SkipIfDefault { get; internal set; }

    /// <summary>
    /// Which client the member is meant for, where the attribute names one.
    /// </summary>
    public JsonMode? Mode { get; private set; }

    /// <summary>
    /// At which level of the control the member is written, where the attribute names one.
    /// </summary>
    public JsonConverterLevel? Level { get; private set; }

    /// <summary>
    /// Alias of the base Name; reading or writing it reads or writes the same value.
    /// </summary>
    [Obsolete("Use Name instead.")]
    [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public string PropertyName 
    { 
      get { return Name; }
      internal set { Name = value; }
    }
  }

  /// <summary>
  /// The client a member is written for (JsonAttribute(JsonMode)), as the controls' members name it.
  /// </summary>
  public enum JsonMode
  {
    Wijmo,
    C1WebMvc,
    Array
  }

  /// <summary>
  /// The level a member is written at (JsonAttribute(JsonConverterLevel)), as the controls' members name it.
  /// </summary>
  public enum JsonConverterLevel
  {
    Child
  }

  [AttributeUsage(AttributeTargets.Property |
                  AttributeTargets.Field)]
  public sealed class IgnoreAttribute : C1IgnoreAttribute
  {
    public IgnoreAttribute()
    {
    }
  }

  [AttributeUsage(AttributeTargets.Class |
                  AttributeTargets.Struct |
                  AttributeTargets.Enum |
                  AttributeTargets.Property |
                  AttributeTargets.Field |
                  AttributeTargets.Interface |
                  AttributeTargets.Parameter, 
                  AllowMultiple = false)]
  public sealed class JsonConverterAttribute : C1ConverterAttribute
  {
    public JsonConverterAttribute(Type converterType) 
     : base(converterType) 
    {}

    public JsonConverterAttribute(Type converterType, params object[] converterParameters) 
      : base(converterType, converterParameters) 
    {}
  }

  [AttributeUsage(AttributeTargets.Field | 
                  AttributeTargets.Property | 
                  AttributeTargets.Class)]
  public sealed class CollectionItemTypeAttribute : C1CollectionItemConverterAttribute
  {
    Type _collectionItemType;
    public Type CollectionItemType { get { return _collectionItemType; } }

    public Type ItemConverterType { get; private set; }
    public object[] ItemConverterParameters { get; private set; }

    /// <summary>
    /// The converter type and parameters also go to the base attribute; JsonReader.GetValue reads
    /// CollectionItemType and ItemConverterType from this attribute when it is placed on the list's
    /// type.
    /// </summary>
    public CollectionItemTypeAttribute(Type collectionItemType, Type itemConverterType = null, params object[] itemConverterParameters)
      : base(itemConverterType, itemConverterParameters)
    {
      _collectionItemType = collectionItemType;
      this.ItemConverterType = itemConverterType;
      this.ItemConverterParameters = itemConverterParameters;
    }

    public CollectionItemTypeAttribute(Type itemConverterType, params object[] itemConverterParameters)
      : this(null, itemConverterType, itemConverterParameters)
    { }

    /// <summary>
    /// A single Type argument binds here rather than to the optional-parameter constructor, so it
    /// names the item converter and leaves CollectionItemType null; JsonReader then takes the item
    /// type from the array element or the generic argument.
    /// </summary>
    public CollectionItemTypeAttribute(Type itemConverterType)
      : this(null, itemConverterType, Array.Empty<object>())
    { }
  }
}
