/*
 * Declares the design-time protocol endpoint named Common/CreateFontFromProperties, which sends a
 * set of name/value pairs and gets a font object back. The base Endpoint class calls CreateRequest
 * and CreateResponse to rebuild each message from a pipe reader. The nested Sender gives callers a
 * typed way to issue the request through an IRequestSender. [Shared] and [ExportEndpoint] let
 * composition discover the endpoint and share one instance of it.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Values;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    [Shared]
    [ExportEndpoint]
    public class CreateFontFromPropertiesEndpoint : Endpoint<CreateFontFromPropertiesRequest, CreateFontFromPropertiesResponse>
    {
        public override string Name => "Common/CreateFontFromProperties";

        protected override CreateFontFromPropertiesRequest CreateRequest(IDataPipeReader reader)
        {
            return new CreateFontFromPropertiesRequest(reader);
        }

        protected override CreateFontFromPropertiesResponse CreateResponse(IDataPipeReader reader)
        {
            return new CreateFontFromPropertiesResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly CreateFontFromPropertiesEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(CreateFontFromPropertiesEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public CreateFontFromPropertiesResponse SendRequest(NameValuePairs properties)
            {
                // The endpoint's Name is the routing key for the call, and the request constructor
                // throws ArgumentNullException for null properties before anything is sent.
                return _requestSender.SendRequest<CreateFontFromPropertiesRequest, CreateFontFromPropertiesResponse>(_endpoint.Name, new CreateFontFromPropertiesRequest(properties));
            }
        }
    }
}
