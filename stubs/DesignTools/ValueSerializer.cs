// Stand-in, part of the designer SDK's data pipe (see DataPipe.cs): value serializers. A type whose values cross the
// pipe by value (not as an object handle) has a serializer exported with [ExportValueSerializer]; the pipe's
// WriteObject/ReadObject use it for such a value. Both ends stand in one process here, so one registry serves them;
// the connection and the client register the serializers of the assemblies they load. Written from the design
// client's serializer (067's ThicknessValueSerializer).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.DotNet.DesignTools.Protocol.DataPipe.Serialization
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ExportValueSerializerAttribute : Attribute
    {
    }

    public interface IValueSerializer
    {
        Type ValueType { get; }
        void Serialize(object value, IDataPipeWriter writer);
        object Deserialize(IDataPipeReader reader);
    }

    public abstract class ValueSerializer<T> : IValueSerializer
    {
        public Type ValueType => typeof(T);
        protected abstract T Deserialize(IDataPipeReader reader);
        protected abstract void Serialize(T value, IDataPipeWriter writer);
        void IValueSerializer.Serialize(object value, IDataPipeWriter writer) => Serialize((T)value, writer);
        object IValueSerializer.Deserialize(IDataPipeReader reader) => Deserialize(reader);
    }

    /// <summary>The exported serializers of the assemblies loaded, by the full name of the type they serialize.</summary>
    public static class ValueSerializers
    {
        private static readonly Dictionary<string, IValueSerializer> _byType = new Dictionary<string, IValueSerializer>();

        public static void Register(IEnumerable<Assembly> assemblies)
        {
            foreach (var type in assemblies.SelectMany(Types))
            {
                if (type == null || type.IsAbstract || !typeof(IValueSerializer).IsAssignableFrom(type)
                    || type.GetCustomAttribute<ExportValueSerializerAttribute>() == null)
                    continue;
                var serializer = (IValueSerializer)Activator.CreateInstance(type, true);
                lock (_byType)
                    _byType[serializer.ValueType.FullName] = serializer;
            }
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types; }
        }

        public static IValueSerializer Find(string typeName)
        {
            lock (_byType)
                return _byType.TryGetValue(typeName, out IValueSerializer serializer) ? serializer : null;
        }
    }
}
