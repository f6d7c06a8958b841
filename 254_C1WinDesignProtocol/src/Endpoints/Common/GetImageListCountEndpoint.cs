/*
 * Declares the design-time protocol endpoint named Common/GetImageListCount, which sends an image
 * list object and receives an integer count. The base Endpoint class uses CreateRequest and
 * CreateResponse to rebuild messages from a pipe reader, and the nested Sender lets callers send
 * the typed request through an IRequestSender. [Shared] and [ExportEndpoint] let composition
 * discover the endpoint and share one instance.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    [Shared]
    [ExportEndpoint]
    public class GetImageListCountEndpoint : Endpoint<GetImageListCountRequest, GetImageListCountResponse>
    {
        public override string Name => "Common/GetImageListCount";

        protected override GetImageListCountRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetImageListCountRequest(reader);
        }

        protected override GetImageListCountResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetImageListCountResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetImageListCountEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetImageListCountEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetImageListCountResponse SendRequest(object imageList)
            {
                // The parameter is typed as object, so any non-null object is accepted here; null
                // makes the request constructor throw ArgumentNullException before sending.
                return _requestSender.SendRequest<GetImageListCountRequest, GetImageListCountResponse>(_endpoint.Name, new GetImageListCountRequest(imageList));
            }
        }
    }
}
