/*
 * Base for JSON converters: the reader calls Read, which goes through ReadJson to ConvertFrom on
 * the parsed value, and the writer calls Write, which goes through WriteJson to ConvertTo;
 * subclasses override whichever layer they need.
 */
using System;

namespace C1.JsonNet
{
  /// <summary>
  /// Provides an abstract base class for converters that convert object to Json string
  /// and convert Json string to object.
  /// </summary>
  public abstract class JsonConverter : C1.Web.Mvc.Serialization.BaseConverter
  {
    internal object Read(JsonReader reader, Type objectType, object existedValue)
    {
      return ReadJson(reader, objectType, existedValue);
    }

    protected virtual void WriteJson(JsonWriter writer, object value)
    {
      writer.WriteRawValue(this.ConvertTo(value));
    }

    protected virtual string ConvertTo(object value)
    {
      return string.Empty;
    }

    protected virtual object ReadJson(JsonReader reader, Type objectType, object existedValue)
    {
      return this.ConvertFrom(reader.Current, existedValue);
    }

    /// <summary>
    /// Returning existedValue means a converter that overrides nothing leaves the member as it was.
    /// </summary>
    protected virtual object ConvertFrom(object value, object existedValue)
    {
      return existedValue;
    }

    public virtual bool CanConvert(Type objectType)
    {
      return true;
    }

    /// <summary>
    /// The writer is cast with as, so WriteJson gets it only when it is a JsonWriter.
    /// </summary>
    protected override void Write(C1.Web.Mvc.Serialization.BaseWriter writer, object value, C1.Web.Mvc.Serialization.IContext context)
    {
      WriteJson(writer as JsonWriter, value);
    }

    protected internal override bool CanConvert(Type objectType, C1.Web.Mvc.Serialization.IContext context)
    {
      return CanConvert(objectType);
    }
  }
}
