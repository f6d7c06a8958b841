// Stand-in for the client side of Visual Studio's out-of-process Windows Forms designer SDK
// (Microsoft.DotNet.DesignTools.Client), which no registry serves: the client that sends a request to the endpoint
// that reads it, the proxy through which an editor in Visual Studio names an object of the design server, and the
// service look-ups the editors use. Called members only, written from the design client's calls (067_C1).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Types;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Values;

namespace Microsoft.DotNet.DesignTools.Client
{
    /// <summary>The design client's connection to the design server.</summary>
    public interface IDesignToolsClient
    {
        TResponse SendRequest<TResponse>(Request request) where TResponse : Response;
        ValueSerialization ValueSerialization { get; }
    }

    /// <summary>
    /// A client over an <see cref="InProcessConnection"/>: a request goes to the endpoint whose request type it is.
    /// </summary>
    public sealed class InProcessClient : IDesignToolsClient
    {
        private readonly InProcessConnection _connection;
        private readonly MethodInfo _send = typeof(InProcessConnection).GetMethods()
            .Single(m => m.Name == nameof(InProcessConnection.SendRequest) && m.GetParameters().Length == 3);

        private readonly Dictionary<object, ObjectProxy> _proxies = new Dictionary<object, ObjectProxy>();
        private readonly List<ProxyAspectFactory> _aspectFactories = new List<ProxyAspectFactory>();

        /// <summary>The aspect factories are those that the client assemblies export ([ExportProxyAspectFactory]).</summary>
        public InProcessClient(InProcessConnection connection, params Assembly[] clientAssemblies)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
            Protocol.DataPipe.Serialization.ValueSerializers.Register(clientAssemblies);
            if (clientAssemblies.Length > 0)
                using (var container = new System.Composition.Hosting.ContainerConfiguration().WithParts(clientAssemblies.SelectMany(LoadableTypes)).CreateContainer())
                    _aspectFactories.AddRange(container.GetExports<ProxyAspectFactory>());
            connection.NotificationSent += OnNotification;
            Current = this;
        }

        /// <summary>
        /// The types the runtime can lay out. Visual Studio's client runs on .NET Framework, where every client type loads;
        /// on Mono a form that overrides a method Mono's Windows Forms lacks (Form.OnDpiChanged) does not, and is no part.
        /// </summary>
        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types; }
            return types.Where(t =>
            {
                try { return t != null && t.GetProperties() != null; }
                catch (TypeLoadException) { return false; }
            });
        }

        /// <summary>The client made last: the one proxies are made by where a call names no client.</summary>
        public static InProcessClient Current { get; private set; }

        /// <summary>The proxy of a server object (one per object); values (strings, structs) cross as they are.</summary>
        public object Wrap(object value)
        {
            if (value == null || value is ObjectProxy || value is string || value is Enum || value.GetType().IsPrimitive
                || value.GetType().IsValueType)
                return value;
            return GetProxy(value);
        }

        public ObjectProxy GetProxy(object target)
        {
            if (_proxies.TryGetValue(target, out ObjectProxy proxy))
                return proxy;
            proxy = target is System.Windows.Forms.Control control ? new ControlProxy(this, control)
                : target is IComponent component ? new ComponentProxy(this, component)
                : new ObjectProxy(this, target);
            _proxies[target] = proxy;
            var aspects = _aspectFactories.Select(f => f.TryCreate(proxy)).Where(a => a != null).ToList();
            if (target is System.Drawing.Image)
                aspects.Add(new Proxies.Aspects.ImageAspect(proxy));
            if (target is System.Drawing.Font)
                aspects.Add(new Proxies.Aspects.FontAspect(proxy));
            proxy.SetAspects(aspects);
            return proxy;
        }

        private void OnNotification(object target, string name, Protocol.Notifications.NotificationData data)
        {
            if (target != null && _proxies.TryGetValue(target, out ObjectProxy proxy))
                proxy.Notify(name, data);
        }

        public ValueSerialization ValueSerialization => ValueSerialization.Default;

        public TResponse SendRequest<TResponse>(Request request) where TResponse : Response
        {
            var endpoint = _connection.Endpoints.SingleOrDefault(e => e.RequestType == request.GetType())
                ?? throw new InvalidOperationException($"No endpoint takes {request.GetType().Name}.");
            try
            {
                return (TResponse)_send.MakeGenericMethod(endpoint.RequestType, endpoint.ResponseType)
                    .Invoke(_connection, new object[] { endpoint.Name, request, (Func<object, object>)Wrap });
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw e.InnerException;
            }
        }
    }

    /// <summary>The designer session Visual Studio hands its editors as a service: the client of the design server.</summary>
    public sealed class DesignerSession
    {
        public DesignerSession(IDesignToolsClient client) { Client = client; }
        public IDesignToolsClient Client { get; }
    }

    public static class ServiceProviderExtensions
    {
        public static T GetService<T>(this IServiceProvider provider) where T : class
            => provider.GetService(typeof(T)) as T;

        public static T GetRequiredService<T>(this IServiceProvider provider) where T : class
            => provider.GetService<T>() ?? throw new InvalidOperationException($"The service {typeof(T).Name} is missing.");
    }
}

namespace Microsoft.DotNet.DesignTools.Client.Proxies
{
    /// <summary>
    /// Names an object of the design server in the client. The server stands in this process, so the proxy holds the
    /// object itself, and the pipe hands the server that object. Its aspects (the client's own code for the object's
    /// type) are made by the exported aspect factories that support it.
    /// </summary>
    public class ObjectProxy : IRemoteObject
    {
        private readonly Dictionary<string, List<Delegate>> _handlers = new Dictionary<string, List<Delegate>>();
        private List<ProxyAspect> _aspects;

        public ObjectProxy(IDesignToolsClient client, object target)
        {
            Client = client;
            Target = target ?? throw new ArgumentNullException(nameof(target));
        }

        public IDesignToolsClient Client { get; }
        public object Target { get; }
        public TypeIdentity TypeIdentity => TypeIdentity.From(Target.GetType());
        public TypeIdentity GetTypeIdentity() => TypeIdentity;

        /// <summary>Whether the object is of the named type: its class, a base class or an interface.</summary>
        public bool Is(string typeFullName)
        {
            for (Type t = Target.GetType(); t != null; t = t.BaseType)
                if (t.FullName == typeFullName)
                    return true;
            return Target.GetType().GetInterfaces().Any(i => i.FullName == typeFullName);
        }

        public event EventHandler Disposed;

        public object GetPropertyValue(string name)
        {
            var property = TypeDescriptor.GetProperties(Target)[name]
                ?? throw new ArgumentException($"{Target.GetType().Name} has no property {name}.", nameof(name));
            return Wrap(property.GetValue(Target));
        }

        public T GetPropertyValue<T>(string name) => (T)GetPropertyValue(name);

        public object GetData(string name) => GetPropertyValue(name);

        private object Wrap(object value) => Client is InProcessClient c ? c.Wrap(value) : value;

        public void AddHandler(string notificationName, Delegate handler)
        {
            if (!_handlers.TryGetValue(notificationName, out List<Delegate> list))
                _handlers[notificationName] = list = new List<Delegate>();
            list.Add(handler);
        }

        public void RemoveHandler(string notificationName, Delegate handler)
        {
            if (_handlers.TryGetValue(notificationName, out List<Delegate> list))
                list.Remove(handler);
        }

        internal void Notify(string notificationName, object data)
        {
            if (_handlers.TryGetValue(notificationName, out List<Delegate> list))
                foreach (var handler in list.ToArray())
                    handler.DynamicInvoke(this, notificationName, data);
        }

        internal void SetAspects(List<ProxyAspect> aspects) => _aspects = aspects;

        public bool TryGetAspect<TAspect>(out TAspect aspect) where TAspect : class
        {
            aspect = _aspects?.OfType<TAspect>().FirstOrDefault();
            return aspect != null;
        }

        public TAspect GetAspect<TAspect>() where TAspect : class
            => TryGetAspect(out TAspect aspect) ? aspect : null;

        public void Dispose() => Disposed?.Invoke(this, EventArgs.Empty);

        public override string ToString() => Target.ToString();
    }

    public class ComponentProxy : ObjectProxy
    {
        public ComponentProxy(IDesignToolsClient client, IComponent target) : base(client, target) { }
        public ISite Site => ((IComponent)Target).Site;
    }

    public class ControlProxy : ComponentProxy
    {
        public ControlProxy(IDesignToolsClient client, System.Windows.Forms.Control target) : base(client, target) { }
    }

    public static class ObjectProxyExtensions
    {
        public static ObjectProxy ToObjectProxy(this object value)
            => value as ObjectProxy ?? (value == null ? null : InProcessClient.Current?.GetProxy(value));
        public static ComponentProxy ToComponentProxy(this object value) => value.ToObjectProxy() as ComponentProxy;
        public static ControlProxy ToControlProxy(this object value) => value.ToObjectProxy() as ControlProxy;
        public static ObjectProxy ToProxy(this object value) => value.ToObjectProxy();
    }

    /// <summary>The client's code for the proxies of some type.</summary>
    public abstract class ProxyAspect
    {
        internal abstract bool Supports(ObjectProxy proxy);
    }

    public abstract class ProxyAspect<TProxy> : ProxyAspect where TProxy : ObjectProxy
    {
        protected ProxyAspect(TProxy proxy) { Proxy = proxy; }

        public TProxy Proxy { get; }

        /// <summary>The client that the proxy talks through.</summary>
        public IDesignToolsClient Client => Proxy.Client;

        internal override bool Supports(ObjectProxy proxy) => true;

        /// <summary>Makes the aspect for the proxies it supports.</summary>
        public abstract class Factory<TAspect> : ProxyAspectFactory where TAspect : ProxyAspect<TProxy>
        {
            protected abstract TAspect CreateProxyAspect(TProxy proxy);
            protected virtual bool SupportsProxy(TProxy proxy) => true;

            internal override ProxyAspect TryCreate(ObjectProxy proxy)
                => proxy is TProxy p && SupportsProxy(p) ? CreateProxyAspect(p) : null;
        }
    }

    public abstract class ProxyAspectFactory
    {
        internal abstract ProxyAspect TryCreate(ObjectProxy proxy);
    }

    /// <summary>Exports an aspect factory, so that the client finds it through composition.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ExportProxyAspectFactoryAttribute : System.Composition.ExportAttribute
    {
        public ExportProxyAspectFactoryAttribute() : base(typeof(ProxyAspectFactory)) { }
    }
}

namespace Microsoft.DotNet.DesignTools.Client.Proxies.Aspects
{
    /// <summary>The client's view of a server image: the image itself, the server standing in this process.</summary>
    public sealed class ImageAspect : ProxyAspect<ObjectProxy>
    {
        public ImageAspect(ObjectProxy proxy) : base(proxy) { }
        public System.Drawing.Image AsImage() => Proxy.Target as System.Drawing.Image;
    }

    /// <summary>The client's view of a server font.</summary>
    public sealed class FontAspect : ProxyAspect<ObjectProxy>
    {
        public FontAspect(ObjectProxy proxy) : base(proxy) { }
        public System.Drawing.Font AsFont() => Proxy.Target as System.Drawing.Font;
    }
}

namespace Microsoft.DotNet.DesignTools.Client.Notifications
{
    public delegate void NotificationHandler<TData>(object sender, string name, TData data)
        where TData : Microsoft.DotNet.DesignTools.Protocol.Notifications.NotificationData;
}

namespace Microsoft.DotNet.DesignTools.Protocol.Endpoints
{
    /// <summary>
    /// Sends a request without naming its response type, as some of the design client's aspects do: the answer is
    /// the response of the endpoint that takes the request, read through its own members.
    /// </summary>
    public static class RequestSenderExtensions
    {
        public static dynamic SendRequest(this Client.IDesignToolsClient client, Request request)
            => client.SendRequest<Response>(request);
    }
}

namespace Microsoft.DotNet.DesignTools.Protocol
{
    /// <summary>An object of the other end of the pipe: its target is what crosses.</summary>
    public interface IRemoteObject
    {
        object Target { get; }
    }
}

namespace System.Runtime.Versioning
{
    /// <summary>The .NET 5 attribute that marks code unsupported on a platform; net48 lacks it. It changes nothing.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class UnsupportedOSPlatformAttribute : Attribute
    {
        public UnsupportedOSPlatformAttribute(string platformName) { PlatformName = platformName; }
        public string PlatformName { get; }
    }
}
