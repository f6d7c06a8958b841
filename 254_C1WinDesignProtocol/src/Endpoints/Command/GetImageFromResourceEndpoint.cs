/*
 * Registers the endpoint that takes an image name and returns a GetImageFromResourceResponse whose
 * Image may be null. The Name string routes the call, and the factory methods rebuild request and
 * response from the pipe. The nested Sender builds the request, passes it to IRequestSender and
 * returns the response it gets back.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// Shared makes the composition container hand out a single instance of this endpoint.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetImageFromResourceEndpoint : Endpoint<GetImageFromResourceRequest, GetImageFromResourceResponse>
    {
        public override string Name => "Command/GetImageFromResource";

        protected override GetImageFromResourceRequest CreateRequest(IDataPipeReader reader) => new GetImageFromResourceRequest(reader);
        protected override GetImageFromResourceResponse CreateResponse(IDataPipeReader reader) => new GetImageFromResourceResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetImageFromResourceEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetImageFromResourceEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The request constructor throws ArgumentNullException for a null name before anything
            /// is sent.
            /// </summary>
            public GetImageFromResourceResponse SendRequest(string imageName)
            {
                return _requestSender.SendRequest<GetImageFromResourceRequest, GetImageFromResourceResponse>(_endpoint.Name, new GetImageFromResourceRequest(imageName));
            }
        }
    }
}
