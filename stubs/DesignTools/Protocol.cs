// Stand-in for the message layer of Visual Studio's out-of-process Windows Forms designer SDK
// (Microsoft.DotNet.DesignTools.Protocol.*), which no registry serves: requests, responses and notifications that
// write and read their properties through the data pipe, endpoints that name an exchange and read its messages,
// the composition attributes that export them, and the values that cross the pipe (sessions, type identities, named
// values). Written from the calls of the design protocol (254/493_C1WinDesignProtocol).
using System;
using System.Collections.Generic;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace Microsoft.DotNet.DesignTools.Protocol
{
    /// <summary>Names a design session; zero is no session.</summary>
    public struct SessionId : IEquatable<SessionId>
    {
        public SessionId(int value) { Value = value; }
        public int Value { get; }
        public bool IsNull => Value == 0;
        public static readonly SessionId Null = default(SessionId);
        public bool Equals(SessionId other) => Value == other.Value;
        public override bool Equals(object obj) => obj is SessionId s && Equals(s);
        public override int GetHashCode() => Value;
        public override string ToString() => Value.ToString();
    }
}

namespace Microsoft.DotNet.DesignTools.Protocol.Types
{
    /// <summary>A type named across processes: its full name and its assembly.</summary>
    public sealed class TypeIdentity : IEquatable<TypeIdentity>
    {
        public TypeIdentity(string fullName, string assemblyName = null)
        {
            FullName = fullName ?? throw new ArgumentNullException(nameof(fullName));
            AssemblyName = assemblyName;
        }
        public string FullName { get; }
        /// <summary>The type's name without its namespace.</summary>
        public string Name => FullName.Substring(FullName.LastIndexOfAny(new[] { '.', '+' }) + 1);
        public string AssemblyName { get; }
        public static TypeIdentity From(Type type) => new TypeIdentity(type.FullName, type.Assembly.GetName().Name);
        public bool Equals(TypeIdentity other) => other != null && other.FullName == FullName && other.AssemblyName == AssemblyName;
        public override bool Equals(object obj) => Equals(obj as TypeIdentity);
        public override int GetHashCode() => FullName.GetHashCode();
        public override string ToString() => AssemblyName == null ? FullName : FullName + ", " + AssemblyName;
    }
}

namespace Microsoft.DotNet.DesignTools.Protocol.Values
{
    /// <summary>
    /// Turns the values of named properties into text and back (through their type converters), so that they cross
    /// the pipe by value.
    /// </summary>
    public class ValueSerialization
    {
        public static readonly ValueSerialization Default = new ValueSerialization();

        public virtual string Serialize(object value, out string typeName)
        {
            typeName = value?.GetType().AssemblyQualifiedName;
            if (value == null)
                return null;
            var converter = System.ComponentModel.TypeDescriptor.GetConverter(value.GetType());
            return converter.ConvertToInvariantString(value);
        }

        public virtual object Deserialize(string text, string typeName)
        {
            if (typeName == null)
                return null;
            var type = Type.GetType(typeName, throwOnError: true);
            var converter = System.ComponentModel.TypeDescriptor.GetConverter(type);
            return converter.ConvertFromInvariantString(text);
        }
    }

    /// <summary>Named values that cross the pipe by value.</summary>
    public sealed class NameValuePairs : IDataPipeObject
    {
        private string[] _names = new string[0];
        private string[] _types = new string[0];
        private string[] _texts = new string[0];

        public static NameValuePairs From(IDictionary<string, object> values, ValueSerialization serialization)
        {
            serialization = serialization ?? ValueSerialization.Default;
            var pairs = new NameValuePairs();
            var names = new List<string>(); var types = new List<string>(); var texts = new List<string>();
            foreach (var pair in values)
            {
                names.Add(pair.Key);
                texts.Add(serialization.Serialize(pair.Value, out string typeName));
                types.Add(typeName);
            }
            pairs._names = names.ToArray(); pairs._types = types.ToArray(); pairs._texts = texts.ToArray();
            return pairs;
        }

        public IDictionary<string, object> ToDictionary(ValueSerialization serialization = null)
        {
            serialization = serialization ?? ValueSerialization.Default;
            var values = new Dictionary<string, object>();
            for (int i = 0; i < _names.Length; i++)
                values[_names[i]] = serialization.Deserialize(_texts[i], _types[i]);
            return values;
        }

        public void ReadProperties(IDataPipeReader reader)
        {
            _names = reader.ReadArray("Names", r => r.ReadString());
            _types = reader.ReadArray("Types", r => r.ReadString());
            _texts = reader.ReadArray("Values", r => r.ReadString());
        }

        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray("Names", _names, (w, v) => w.Write(v));
            writer.WriteArray("Types", _types, (w, v) => w.Write(v));
            writer.WriteArray("Values", _texts, (w, v) => w.Write(v));
        }
    }
}

namespace Microsoft.DotNet.DesignTools.Protocol.Endpoints
{
    /// <summary>A message that writes its properties to the pipe and is read back from it by its constructor.</summary>
    public abstract class Message : IDataPipeObject
    {
        protected Message() { }
        protected Message(IDataPipeReader reader) { ReadProperties(reader); }

        protected virtual void ReadProperties(IDataPipeReader reader) { }
        protected virtual void WriteProperties(IDataPipeWriter writer) { }

        void IDataPipeObject.ReadProperties(IDataPipeReader reader) => ReadProperties(reader);
        void IDataPipeObject.WriteProperties(IDataPipeWriter writer) => WriteProperties(writer);
    }

    public abstract class Request : Message
    {
        protected Request() { }
        protected Request(IDataPipeReader reader) : base(reader) { }
    }

    public abstract class Response : Message
    {
        protected Response() { }
        protected Response(IDataPipeReader reader) : base(reader) { }
    }

    /// <summary>One exchange of the protocol, found by its name on both ends.</summary>
    public abstract class Endpoint
    {
        public abstract string Name { get; }
        public abstract Type RequestType { get; }
        public abstract Type ResponseType { get; }
        public abstract Request ReadRequest(IDataPipeReader reader);
        public abstract Response ReadResponse(IDataPipeReader reader);
    }

    public abstract class Endpoint<TRequest, TResponse> : Endpoint
        where TRequest : Request
        where TResponse : Response
    {
        public override Type RequestType => typeof(TRequest);
        public override Type ResponseType => typeof(TResponse);
        protected abstract TRequest CreateRequest(IDataPipeReader reader);
        protected abstract TResponse CreateResponse(IDataPipeReader reader);
        public override Request ReadRequest(IDataPipeReader reader) => CreateRequest(reader);
        public override Response ReadResponse(IDataPipeReader reader) => CreateResponse(reader);
    }

    /// <summary>Sends a request to the endpoint of that name and returns its response.</summary>
    public interface IRequestSender
    {
        TResponse SendRequest<TRequest, TResponse>(string endpointName, TRequest request)
            where TRequest : Request
            where TResponse : Response;
    }

    /// <summary>Exports an endpoint, so that the protocol's host finds it through composition.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ExportEndpointAttribute : ExportAttribute
    {
        public ExportEndpointAttribute() : base(typeof(Endpoint)) { }
    }
}

namespace Microsoft.DotNet.DesignTools.Protocol.Notifications
{
    /// <summary>The payload of a notification; written and read like a message.</summary>
    public abstract class NotificationData : Endpoints.Message
    {
        protected NotificationData() { }
        protected NotificationData(IDataPipeReader reader) : base(reader) { }
    }

    /// <summary>A one-way message from the design server to the client, found by its name.</summary>
    public abstract class Notification
    {
        public abstract string Name { get; }
        public abstract NotificationData ReadData(IDataPipeReader reader);
    }

    public abstract class Notification<TData> : Notification where TData : NotificationData
    {
        protected abstract TData CreateNotificationData(IDataPipeReader reader);
        public override NotificationData ReadData(IDataPipeReader reader) => CreateNotificationData(reader);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ExportNotificationAttribute : ExportAttribute
    {
        public ExportNotificationAttribute() : base(typeof(Notification)) { }
    }
}
