/*
 * Requests the groups of a given object under the route "Ribbon/GetRibbonGroups" and returns them
 * as an object array. A caller gets a Sender from the endpoint and calls SendRequest with the
 * instance. The Sender builds a GetRibbonGroupsRequest, which throws on a null instance, and
 * passes it with the endpoint Name to the IRequestSender. The endpoint's CreateRequest and
 * CreateResponse rebuild each message from a data pipe reader. This relies on the keys "Instance"
 * and "Groups" matching between the read and write overrides.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    /// <summary>
    /// Shared makes the composition container reuse one instance of this endpoint, which keeps no
    /// mutable state.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetRibbonGroupsEndpoint : Endpoint<GetRibbonGroupsRequest, GetRibbonGroupsResponse>
    {
        public override string Name => "Ribbon/GetRibbonGroups";

        protected override GetRibbonGroupsRequest CreateRequest(IDataPipeReader reader) => new GetRibbonGroupsRequest(reader);

        protected override GetRibbonGroupsResponse CreateResponse(IDataPipeReader reader) => new GetRibbonGroupsResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public readonly struct Sender
        {
            private readonly GetRibbonGroupsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetRibbonGroupsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetRibbonGroupsResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<GetRibbonGroupsRequest, GetRibbonGroupsResponse>(_endpoint.Name, new GetRibbonGroupsRequest(instance));
            }
        }
    }

    public class GetRibbonGroupsRequest : Request
    {
        public object Instance { get; private set; }

        public GetRibbonGroupsRequest() { }

        public GetRibbonGroupsRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// The body is empty, so Instance is filled only by the base constructor, reading through
        /// ReadProperties.
        /// </summary>
        public GetRibbonGroupsRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
    }

    public class GetRibbonGroupsResponse : Response
    {
        public object[] Groups { get; private set; }

        public GetRibbonGroupsResponse() { }

        public GetRibbonGroupsResponse(object[] groups)
        {
            // There is no null check here. A null array is allowed, is left out by
            // WriteArrayIfNotNull, and reads back as null.
            Groups = groups;
        }

        public GetRibbonGroupsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Each element is read as a plain object, so the array length carries over. For
            // example, three groups written come back as a three-element array, and an empty array
            // stays empty.
            Groups = reader.ReadArrayOrNull<object>("Groups", r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArrayIfNotNull("Groups", Groups, (w, v) => w.WriteObject(v));
        }
    }
}
