/*
 * Routes a load-XML call, made of a component and a file name, under the name Tile/LoadXml, and
 * gets back a reply that carries no data. The two Create methods rebuild the request and the
 * response from a data pipe reader. The nested Sender wraps an IRequestSender, so a caller
 * supplies the component and the file name and receives a LoadXmlResponse.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Tile
{
    [Shared, ExportEndpoint]
    public class LoadXmlEndpoint : Endpoint<LoadXmlRequest, LoadXmlResponse>
    {
        public override string Name => "Tile/LoadXml";

        protected override LoadXmlRequest CreateRequest(IDataPipeReader reader)
        {
            return new LoadXmlRequest(reader);
        }

        protected override LoadXmlResponse CreateResponse(IDataPipeReader reader)
        {
            return new LoadXmlResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly LoadXmlEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(LoadXmlEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// LoadXmlRequest is built first, so a null component or file name throws before any
            /// send.
            /// </summary>
            public LoadXmlResponse SendRequest(object component, string fileName)
            {
                return _requestSender.SendRequest<LoadXmlRequest, LoadXmlResponse>(_endpoint.Name, new LoadXmlRequest(component, fileName));
            }
        }
    }
}
