/*
 * Routes a TypeIdentity to the "Ribbon/CheckItemType" handler and gets back a reply that carries
 * one flag, IsControlHost. The endpoint rebuilds both of its message types from a pipe reader. Its
 * Sender struct pairs the endpoint with an IRequestSender, so a caller sends with only the type.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Types;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    /// <summary>
    /// Shared gives one instance per composition container, and ExportEndpoint exports the class so
    /// it is found as an endpoint.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class CheckItemTypeEndpoint : Endpoint<CheckItemTypeRequest, CheckItemTypeResponse>
    {
        /// <summary>
        /// Sender passes this string to IRequestSender as the endpoint name, so changing it changes
        /// where the request is addressed.
        /// </summary>
        public override string Name => "Ribbon/CheckItemType";

        protected override CheckItemTypeRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new CheckItemTypeRequest(reader);
        protected override CheckItemTypeResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new CheckItemTypeResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly CheckItemTypeEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(CheckItemTypeEndpoint endpoint, IRequestSender requestSender)
            {
                // A default(Sender) skips these checks and keeps null fields, so build one through
                // GetSender or this constructor.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public CheckItemTypeResponse SendRequest(TypeIdentity itemType)
                => _requestSender.SendRequest<CheckItemTypeRequest, CheckItemTypeResponse>(
                     _endpoint.Name,
                     new CheckItemTypeRequest(itemType));
        }
    }
}
