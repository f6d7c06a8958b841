/*
 * Routes a save-XML call, made of a component and a target file name, under the name Tile/SaveXml,
 * and expects an empty reply. The Create methods rebuild the request and the response from a data
 * pipe reader when they arrive. The nested Sender binds this endpoint to an IRequestSender, so a
 * caller passes the component and the file name and receives a SaveXmlResponse.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Tile
{
    [Shared, ExportEndpoint]
    public class SaveXmlEndpoint : Endpoint<SaveXmlRequest, SaveXmlResponse>
    {
        public override string Name => "Tile/SaveXml";

        protected override SaveXmlRequest CreateRequest(IDataPipeReader reader)
        {
            return new SaveXmlRequest(reader);
        }

        protected override SaveXmlResponse CreateResponse(IDataPipeReader reader)
        {
            return new SaveXmlResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly SaveXmlEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SaveXmlEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public SaveXmlResponse SendRequest(object component, string fileName)
            {
                // The request constructor runs before the send, so null arguments fail locally
                // with ArgumentNullException.
                return _requestSender.SendRequest<SaveXmlRequest, SaveXmlResponse>(_endpoint.Name, new SaveXmlRequest(component, fileName));
            }
        }
    }
}
