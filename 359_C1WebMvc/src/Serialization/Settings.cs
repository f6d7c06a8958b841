using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Serialization
{
    // The settings, context, resolver and converter bases of the serializers (JsonWriter, JsonReader); written from
    // their callers.

    /// <summary>
    /// The converters and resolvers a serialization uses.
    /// </summary>
    public class BaseSetting : ISetting
    {
        private readonly List<BaseConverter> _converters = new List<BaseConverter>();
        private readonly List<BaseResolver> _resolvers = new List<BaseResolver>();

        public IList<BaseConverter> Converters
        {
            get { return _converters; }
        }

        public IList<BaseResolver> Resolvers
        {
            get { return _resolvers; }
        }
    }

    /// <summary>
    /// A serialization's setting and the services it may ask for.
    /// </summary>
    public class BaseContext : IContext
    {
        public BaseContext(ISetting setting, IServiceProvider serviceProvider = null)
        {
            Setting = setting;
            ServiceProvider = serviceProvider;
        }

        public ISetting Setting { get; private set; }

        public IServiceProvider ServiceProvider { get; private set; }
    }

    /// <summary>
    /// Decides the name and the converter of a member.
    /// </summary>
    public abstract class BaseResolver
    {
        public abstract bool CanResolve(string name, object value, Type type, IContext context);

        public abstract string ResolvePropertyName(string name, object value, Type type, IContext context);

        public abstract BaseConverter ResolveConverter(string name, object value, Type type, IContext context);
    }

    /// <summary>
    /// Writes a value in its own form.
    /// </summary>
    public abstract class BaseConverter
    {
        protected abstract void Write(BaseWriter writer, object value, IContext context);

        protected internal virtual bool CanConvert(Type objectType, IContext context)
        {
            return true;
        }

        internal void WriteValue(BaseWriter writer, object value, IContext context)
        {
            Write(writer, value, context);
        }
    }

    /// <summary>
    /// Finds the attributes that name, convert or ignore a member, for one kind of output.
    /// </summary>
    public abstract class AttributeHelper
    {
        public abstract C1ConverterAttribute GetConverterAttribute(object memberInfo, object value);

        public abstract C1CollectionItemConverterAttribute GetCollectionItemConverterAttribute(object memberInfo, object collection);

        public abstract C1NameAttribute GetNameAttribute(object memberInfo, object value);

        public virtual C1IgnoreAttribute GetIgnoreAttribute(object memberInfo, object value)
        {
            return Utility.GetAttribute<C1IgnoreAttribute>(memberInfo);
        }
    }
}
