/*
 * Defines the "Ribbon/SetC1Icons" endpoint, which sends an icon set together with an array of
 * icons and gets back a response with no data. The endpoint is exported as one shared instance,
 * and its Create overrides rebuild messages from a pipe reader. GetSender returns a Sender that
 * wraps both arguments in one request.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class SetC1IconsEndpoint : Endpoint<SetC1IconsRequest, SetC1IconsResponse>
    {
        public override string Name => "Ribbon/SetC1Icons";

        protected override SetC1IconsRequest CreateRequest(IDataPipeReader reader)
        {
            return new SetC1IconsRequest(reader);
        }

        protected override SetC1IconsResponse CreateResponse(IDataPipeReader reader)
        {
            return new SetC1IconsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly SetC1IconsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SetC1IconsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public SetC1IconsResponse SendRequest(object iconSet, object[] icons)
            {
                // A null iconSet or a null icons array throws in the request constructor, but null
                // entries inside the array are not checked.
                return _requestSender.SendRequest<SetC1IconsRequest, SetC1IconsResponse>(_endpoint.Name, new SetC1IconsRequest(iconSet, icons));
            }
        }
    }
}
