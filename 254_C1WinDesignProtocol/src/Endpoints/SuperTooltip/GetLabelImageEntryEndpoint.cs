/*
 * Declares the endpoint that fetches one image entry, made of a key and an image object, from an
 * object instance by position. GetSender binds an IRequestSender. SendRequest builds a
 * GetLabelImageEntryRequest from the instance and an index and sends it under Name. The
 * GetLabelImageEntryResponse that comes back carries a Key string and an Image object, and its
 * constructor rejects null for either.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    [System.Composition.Shared]
    [ExportEndpoint]
    public class GetLabelImageEntryEndpoint : Endpoint<GetLabelImageEntryRequest, GetLabelImageEntryResponse>
    {
        /// <summary>
        /// Requests are addressed by this string.
        /// </summary>
        public override string Name => "SuperTooltip/GetLabelImageEntry";

        protected override GetLabelImageEntryRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetLabelImageEntryRequest(reader);

        protected override GetLabelImageEntryResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetLabelImageEntryResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetLabelImageEntryEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetLabelImageEntryEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The index is sent as given, and no range check is made on this side. Index 0 is left
            /// out of the pipe by WriteIfNotDefault and restored by ReadInt32OrDefault, so it still
            /// arrives as 0. A null instance throws ArgumentNullException in the request
            /// constructor.
            /// </summary>
            public GetLabelImageEntryResponse SendRequest(object instance, int index)
            {
                return _requestSender.SendRequest<GetLabelImageEntryRequest, GetLabelImageEntryResponse>(_endpoint.Name, new GetLabelImageEntryRequest(instance, index));
            }
        }
    }
}
