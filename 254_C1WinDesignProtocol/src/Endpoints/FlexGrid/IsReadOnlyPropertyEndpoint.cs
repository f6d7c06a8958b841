/*
 * Declares the design-time protocol endpoint named FlexGrid/IsReadOnlyProperty, which sends an
 * object and a property name and receives a boolean back. The base Endpoint class rebuilds
 * messages from a pipe reader through CreateRequest and CreateResponse, and the nested Sender
 * issues the typed request via an IRequestSender. [Shared] and [ExportEndpoint] let composition
 * discover the endpoint and share one instance.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared]
    [ExportEndpoint]
    public class IsReadOnlyPropertyEndpoint : Endpoint<IsReadOnlyPropertyRequest, IsReadOnlyPropertyResponse>
    {
        public override string Name => "FlexGrid/IsReadOnlyProperty";

        protected override IsReadOnlyPropertyRequest CreateRequest(IDataPipeReader reader)
        {
            return new IsReadOnlyPropertyRequest(reader);
        }

        protected override IsReadOnlyPropertyResponse CreateResponse(IDataPipeReader reader)
        {
            return new IsReadOnlyPropertyResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly IsReadOnlyPropertyEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(IsReadOnlyPropertyEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public IsReadOnlyPropertyResponse SendRequest(object instance, string propertyName)
            {
                // Both arguments must be non-null; the request constructor throws
                // ArgumentNullException for either before the call reaches the sender.
                return _requestSender.SendRequest<IsReadOnlyPropertyRequest, IsReadOnlyPropertyResponse>(_endpoint.Name, new IsReadOnlyPropertyRequest(instance, propertyName));
            }
        }
    }
}
