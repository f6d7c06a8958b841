// Stand-in for the client side of Visual Studio's out-of-process Windows Forms designer SDK
// (Microsoft.DotNet.DesignTools.Client), which no registry serves: the client that sends a request to the endpoint
// that reads it, the proxy through which an editor in Visual Studio names an object of the design server, and the
// service look-ups the editors use. Called members only, written from the design client's calls (067_C1).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Protocol;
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
        private readonly MethodInfo _send = typeof(InProcessConnection).GetMethod(nameof(InProcessConnection.SendRequest));

        public InProcessClient(InProcessConnection connection)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        public ValueSerialization ValueSerialization => ValueSerialization.Default;

        public TResponse SendRequest<TResponse>(Request request) where TResponse : Response
        {
            var endpoint = _connection.Endpoints.SingleOrDefault(e => e.RequestType == request.GetType())
                ?? throw new InvalidOperationException($"No endpoint takes {request.GetType().Name}.");
            try
            {
                return (TResponse)_send.MakeGenericMethod(endpoint.RequestType, endpoint.ResponseType)
                    .Invoke(_connection, new object[] { endpoint.Name, request });
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw e.InnerException;
            }
        }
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
    /// object itself, and the pipe hands the server that object.
    /// </summary>
    public class ObjectProxy : IRemoteObject
    {
        public ObjectProxy(IDesignToolsClient client, object target)
        {
            Client = client;
            Target = target ?? throw new ArgumentNullException(nameof(target));
        }

        public IDesignToolsClient Client { get; }
        public object Target { get; }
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
