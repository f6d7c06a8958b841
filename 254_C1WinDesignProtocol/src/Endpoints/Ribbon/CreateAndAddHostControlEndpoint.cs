/*
 * Exposes the "Ribbon/CreateAndAddHostControl" call, which sends a type name plus an object
 * instance and receives an object back in RibbonControlHost. The endpoint class supplies
 * reader-based factories for both messages. The nested Sender binds the endpoint to an
 * IRequestSender, so callers pass only the two arguments.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    /// <summary>
    /// Shared keeps one composed instance, and ExportEndpoint exports the class as an endpoint
    /// alongside the other Ribbon endpoints.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class CreateAndAddHostControlEndpoint : 
        Endpoint<CreateAndAddHostControlRequest, CreateAndAddHostControlResponse>
    {
        public override string Name => "Ribbon/CreateAndAddHostControl";

        protected override CreateAndAddHostControlRequest CreateRequest(
            Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new CreateAndAddHostControlRequest(reader);
        protected override CreateAndAddHostControlResponse CreateResponse(
            Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new CreateAndAddHostControlResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly CreateAndAddHostControlEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(CreateAndAddHostControlEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The request constructor checks both arguments, so a null typeName or instance throws
            /// ArgumentNullException here, before any call reaches _requestSender.
            /// </summary>
            public CreateAndAddHostControlResponse SendRequest(string typeName, object instance)
                => _requestSender.SendRequest<CreateAndAddHostControlRequest, CreateAndAddHostControlResponse>(
                      _endpoint.Name,
                      new CreateAndAddHostControlRequest(typeName, instance));
        }
    }
}
