/*
 * Defines the shared endpoint routed as "InputPanel/LoadXml". When a message arrives,
 * CreateRequest and CreateResponse rebuild LoadXmlRequest and LoadXmlResponse from a pipe reader.
 * GetSender binds this endpoint to an IRequestSender, and the Sender's SendRequest packs a
 * component, a file name and a DialogResult into a new request. It sends the request under the
 * endpoint's Name and gets back a reply with no fields.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;
using System.Windows.Forms;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared]
    [ExportEndpoint]
    public class LoadXmlEndpoint : Endpoint<LoadXmlRequest, LoadXmlResponse>
    {
        public override string Name
        {
            get { return "InputPanel/LoadXml"; }
        }

        protected override LoadXmlRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new LoadXmlRequest(reader);
        }

        protected override LoadXmlResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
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
            /// Both the component and the file name must be non-null, because the request
            /// constructor throws ArgumentNullException for either before anything is sent.
            /// </summary>
            public LoadXmlResponse SendRequest(object component, string fileName, DialogResult dialogResult)
            {
                return _requestSender.SendRequest<LoadXmlRequest, LoadXmlResponse>(_endpoint.Name, new LoadXmlRequest(component, fileName, dialogResult));
            }
       }
    }
}
