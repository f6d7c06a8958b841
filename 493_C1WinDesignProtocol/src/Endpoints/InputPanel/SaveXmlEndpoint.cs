/*
 * Defines the shared endpoint routed as "InputPanel/SaveXml". When a message arrives,
 * CreateRequest and CreateResponse rebuild SaveXmlRequest and SaveXmlResponse from a pipe reader.
 * GetSender binds this endpoint to an IRequestSender, and the Sender's SendRequest packs a
 * component, a file name and a DialogResult into a new request. It sends the request under the
 * endpoint's Name and receives a reply with no fields.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;
using System.Windows.Forms;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared]
    [ExportEndpoint]
    public class SaveXmlEndpoint : Endpoint<SaveXmlRequest, SaveXmlResponse>
    {
        public override string Name
        {
            get { return "InputPanel/SaveXml"; }
        }

        protected override SaveXmlRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            return new SaveXmlRequest(reader);
        }

        protected override SaveXmlResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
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

            /// <summary>
            /// The request constructor throws ArgumentNullException for a null component or file
            /// name, so nothing is sent in either case.
            /// </summary>
            public SaveXmlResponse SendRequest(object component, string fileName, DialogResult dialogResult)
            {
                return _requestSender.SendRequest<SaveXmlRequest, SaveXmlResponse>(_endpoint.Name, new SaveXmlRequest(component, fileName, dialogResult));
            }
       }
    }
}
