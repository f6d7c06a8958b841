/*
 * A resolver that by default accepts every member, keeps its name and supplies no converter;
 * subclasses override the context-taking overloads or the shorter virtual ones.
 * JsonReader.ReadCustomizeObject asks CanResolve about each member and, when it returns true,
 * hands the member to Deserialize.
 */
using System;
using C1.Web.Mvc.Serialization;
using System.Runtime.CompilerServices;

namespace C1.JsonNet
{
  public class JsonResolver : BaseResolver
  {
    #region BaseResovler Implementation
    public override bool CanResolve(string name, object value, Type type, IContext context)
    {
      return true;
    }

    public override string ResolvePropertyName(string name, object value, Type type, IContext context)
    {
      return name;
    }

    public override BaseConverter ResolveConverter(string name, object value, Type type, IContext context)
    {
      return null;
    }
    #endregion
    

    /// <summary>
    /// Determines whether member can be resolved with the specified name and value.
    /// </summary>
    /// <param name="name">The name of member.</param>
    /// <param name="value">The value of member.</param>
    /// <param name="type">The type of member.</param>
    public virtual bool CanResolve(string name, object value, Type type)
    {
      return CanResolve(name, value, type, null);
    }

    /// <summary>
    /// Calls CanResolve again, this time with a null value, then reads the member under the
    /// resolved name with the resolved converter; the member's current value is still passed to
    /// ResovleJsonConverter.
    /// </summary>
    internal void Deserialize(object member, object parent, JsonReader reader)
    {
      var name = Utility.GetName(member);
      var type = Utility.GetType(member);
      var value = Utility.GetValue(member, parent);
      if (CanResolve(name, null as object, type))
      {
        var serializedName = ResolvePropertyName(name);
        var jctor = ResovleJsonConverter(name, value, type);
        JsonReader.ReadMember(reader, member, serializedName, jctor, parent);
      }
    }

    #region ResolvePropertyName
    public virtual string ResolvePropertyName(string name)
    {
      // Only the name is passed on; value, type and context are null.
      return ResolvePropertyName(name, null, null, null);
    }
    #endregion

    #region ResovleJsonConverter
    public virtual JsonConverter ResovleJsonConverter(string name, object value, Type objectType)
    {
      return this.ResolveConverter(name, value, objectType, null) as JsonConverter;
    }
    #endregion
  }
}
