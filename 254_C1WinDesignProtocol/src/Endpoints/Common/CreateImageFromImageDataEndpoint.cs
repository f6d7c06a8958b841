/*
 * Declares the design-time protocol endpoint named Common/CreateImageFromImageData, which sends an
 * ImageData value and receives an image object in reply. The base Endpoint class uses
 * CreateRequest and CreateResponse to rebuild messages from a pipe reader, and the nested Sender
 * wraps an IRequestSender so callers can issue the request with one typed call. [Shared] and
 * [ExportEndpoint] let composition find the endpoint and share a single instance.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    [Shared]
    [ExportEndpoint]
    public class CreateImageFromImageDataEndpoint : Endpoint<CreateImageFromImageDataRequest, CreateImageFromImageDataResponse>
    {
        public override string Name => "Common/CreateImageFromImageData";

        protected override CreateImageFromImageDataRequest CreateRequest(IDataPipeReader reader)
        {
            return new CreateImageFromImageDataRequest(reader);
        }

        protected override CreateImageFromImageDataResponse CreateResponse(IDataPipeReader reader)
        {
            return new CreateImageFromImageDataResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly CreateImageFromImageDataEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(CreateImageFromImageDataEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public CreateImageFromImageDataResponse SendRequest(ImageData imageData)
            {
                // The request is addressed by the endpoint's Name; a null imageData makes the
                // request constructor throw ArgumentNullException before the sender is called.
                return _requestSender.SendRequest<CreateImageFromImageDataRequest, CreateImageFromImageDataResponse>(_endpoint.Name, new CreateImageFromImageDataRequest(imageData));
            }
        }
    }
}
