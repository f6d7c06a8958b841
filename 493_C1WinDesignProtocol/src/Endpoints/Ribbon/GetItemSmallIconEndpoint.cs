/*
 * Defines the "Ribbon/GetItemSmallIcon" endpoint, which pairs GetItemSmallIconRequest with
 * GetItemSmallIconResponse and is exported as one shared instance for discovery. The two Create
 * overrides rebuild either message from a pipe reader. Callers use GetSender to bind the endpoint
 * to an IRequestSender, then send a request that carries a single object.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class GetItemSmallIconEndpoint : Endpoint<GetItemSmallIconRequest, GetItemSmallIconResponse>
    {
        /// <summary>
        /// The name is the routing key passed to SendRequest, so both ends of the pipe must agree
        /// on it.
        /// </summary>
        public override string Name => "Ribbon/GetItemSmallIcon";

        protected override GetItemSmallIconRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetItemSmallIconRequest(reader);
        }

        protected override GetItemSmallIconResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetItemSmallIconResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetItemSmallIconEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetItemSmallIconEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetItemSmallIconResponse SendRequest(object instance)
            {
                // Wraps the instance in a new request, whose constructor throws on null before
                // anything is sent.
                return _requestSender.SendRequest<GetItemSmallIconRequest, GetItemSmallIconResponse>(_endpoint.Name, new GetItemSmallIconRequest(instance));
            }
        }
    }
}
