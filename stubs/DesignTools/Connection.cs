// Stand-in for the connection between the design client (in Visual Studio) and the design server (the process that
// hosts the controls) of Visual Studio's out-of-process Windows Forms designer SDK, which no registry serves. Here both
// ends stand in one process: a request is written to bytes, read back through the endpoint found by its name among
// the exported endpoints, handed to the server's handler, and its response crosses back the same way.
using System;
using System.Collections.Generic;
using System.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Microsoft.DotNet.DesignTools.Protocol
{
    public sealed class InProcessConnection : IRequestSender
    {
        private readonly Dictionary<string, Endpoint> _endpoints = new Dictionary<string, Endpoint>();
        private readonly Dictionary<string, Func<Request, Response>> _handlers = new Dictionary<string, Func<Request, Response>>();
        private readonly ObjectTable _objects;

        /// <summary>Finds the endpoints that the assemblies export ([ExportEndpoint]).</summary>
        public InProcessConnection(IEnumerable<Assembly> protocolAssemblies, ObjectTable objects = null)
        {
            _objects = objects ?? ObjectTable.Shared;
            DataPipe.Serialization.ValueSerializers.Register(protocolAssemblies);
            using (var container = new ContainerConfiguration().WithAssemblies(protocolAssemblies).CreateContainer())
            {
                foreach (var endpoint in container.GetExports<Endpoint>())
                {
                    if (_endpoints.ContainsKey(endpoint.Name))
                        throw new InvalidOperationException($"Two endpoints are named '{endpoint.Name}'.");
                    _endpoints.Add(endpoint.Name, endpoint);
                }
            }
        }

        public IReadOnlyCollection<string> EndpointNames => _endpoints.Keys;

        public IEnumerable<Endpoint> Endpoints => _endpoints.Values;

        public TEndpoint GetEndpoint<TEndpoint>() where TEndpoint : Endpoint
            => _endpoints.Values.OfType<TEndpoint>().Single();

        /// <summary>The server's side of an endpoint: it answers the requests sent to that name.</summary>
        public void RegisterHandler<TRequest, TResponse>(string endpointName, Func<TRequest, TResponse> handler)
            where TRequest : Request
            where TResponse : Response
        {
            if (!_endpoints.ContainsKey(endpointName))
                throw new ArgumentException($"No endpoint is named '{endpointName}'.", nameof(endpointName));
            _handlers[endpointName] = request => handler((TRequest)request);
        }

        public TResponse SendRequest<TRequest, TResponse>(string endpointName, TRequest request)
            where TRequest : Request
            where TResponse : Response
            => SendRequest<TRequest, TResponse>(endpointName, request, null);

        /// <summary>Sends a request; the client sees the objects of the answer through <paramref name="wrapObject"/>.</summary>
        public TResponse SendRequest<TRequest, TResponse>(string endpointName, TRequest request, Func<object, object> wrapObject)
            where TRequest : Request
            where TResponse : Response
        {
            if (!_endpoints.TryGetValue(endpointName, out Endpoint endpoint))
                throw new InvalidOperationException($"No endpoint is named '{endpointName}'.");
            if (!_handlers.TryGetValue(endpointName, out Func<Request, Response> handler))
                throw new InvalidOperationException($"The server does not handle '{endpointName}'.");

            var received = endpoint.ReadRequest(new DataPipeReader(DataPipeWriter.Serialize(request, _objects), _objects));
            var response = handler(received);
            return (TResponse)endpoint.ReadResponse(new DataPipeReader(DataPipeWriter.Serialize(response, _objects), _objects, wrapObject));
        }

        /// <summary>Raised when the server sends a notification, with the object it concerns and the data as read back.</summary>
        public event Action<object, string, Notifications.NotificationData> NotificationSent;

        /// <summary>The server's side of a notification: its data crosses the pipe to the client's handlers.</summary>
        public void SendNotification(object target, Notifications.Notification notification, Notifications.NotificationData data)
        {
            var read = notification.ReadData(new DataPipeReader(DataPipeWriter.Serialize(data, _objects), _objects));
            NotificationSent?.Invoke(target, notification.Name, read);
        }
    }
}
