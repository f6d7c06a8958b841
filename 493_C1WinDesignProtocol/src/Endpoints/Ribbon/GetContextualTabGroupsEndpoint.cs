/*
 * Defines the "Ribbon/GetContextualTabGroups" endpoint, whose request carries one object instance
 * to the other side of the design-time pipe. The endpoint class gives the route name and builds
 * both message types from an IDataPipeReader, and the nested Sender turns an instance into a
 * request and sends it through an IRequestSender. The request serializes its single value as an
 * object under the key "Instance".
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class GetContextualTabGroupsEndpoint : Endpoint<GetContextualTabGroupsRequest, GetContextualTabGroupsResponse>
    {
        /// <summary>
        /// This name routes every request made by Sender, so it must match the name used at the
        /// receiving end.
        /// </summary>
        public override string Name => "Ribbon/GetContextualTabGroups";
        protected override GetContextualTabGroupsRequest CreateRequest(IDataPipeReader reader) => new(reader);

        protected override GetContextualTabGroupsResponse CreateResponse(IDataPipeReader reader) => new(reader);

        public Sender GetSender(IRequestSender requestSender) => new(this, requestSender);

        public struct Sender
        {
            private readonly GetContextualTabGroupsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetContextualTabGroupsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null instance makes the request constructor throw, so nothing is sent.
            /// </summary>
            public GetContextualTabGroupsResponse SendRequest(object instance) =>
                _requestSender.SendRequest<GetContextualTabGroupsRequest, GetContextualTabGroupsResponse>(_endpoint.Name, new GetContextualTabGroupsRequest(instance));
        }
    }

    public class GetContextualTabGroupsRequest : Request
    {
        public object Instance { get; private set; }

        public GetContextualTabGroupsRequest()
        {
        }

        public GetContextualTabGroupsRequest(object instance)
        {
            // Only this constructor rejects null; the parameterless one leaves Instance null.
            Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
        }

        public GetContextualTabGroupsRequest(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ReadObject and the key "Instance" mirror the WriteObject call in WriteProperties.
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
    }
}
