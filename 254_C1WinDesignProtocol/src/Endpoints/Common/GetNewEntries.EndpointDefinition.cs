/*
 * Sends file names and gets entries back. CreateRequest and CreateResponse rebuild the messages
 * from a data pipe reader. The nested Sender sends a string array through an IRequestSender and
 * returns a GetNewEntriesResponse holding an object array.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    [Shared]
    [ExportEndpoint]
    public class GetNewEntriesEndpoint : Endpoint<GetNewEntriesRequest, GetNewEntriesResponse>
    {
        /// <summary>
        /// Route key sent with each request.
        /// </summary>
        public override string Name => "Common/GetNewEntries";

        protected override GetNewEntriesRequest CreateRequest(IDataPipeReader reader) => new GetNewEntriesRequest(reader);

        protected override GetNewEntriesResponse CreateResponse(IDataPipeReader reader) => new GetNewEntriesResponse(reader);


        public GetNewEntriesEndpoint.Sender GetSender(IRequestSender requestSender) => new GetNewEntriesEndpoint.Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetNewEntriesEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetNewEntriesEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null array throws in the request constructor, while an empty array is accepted.
            /// </summary>
            public GetNewEntriesResponse SendRequest(string[] fileNames)
            => _requestSender.SendRequest<GetNewEntriesRequest, GetNewEntriesResponse>(
                _endpoint.Name,
                new GetNewEntriesRequest(fileNames));
        }
    }
}
