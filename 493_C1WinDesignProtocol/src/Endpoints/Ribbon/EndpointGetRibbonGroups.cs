/*
 * Defines the "Ribbon/GetRibbonGroups" exchange. A caller obtains a Sender via GetSender and
 * passes one object. The Sender builds a GetRibbonGroupsRequest around it, sends it through
 * IRequestSender under the endpoint's Name, and returns a GetRibbonGroupsResponse whose Groups
 * array may be null. Received messages are rebuilt from the data pipe by CreateRequest and
 * CreateResponse through the reader constructors. Each field is keyed by a string ("Instance",
 * "Groups"), and the read and write sides must use the same key.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class GetRibbonGroupsEndpoint : Endpoint<GetRibbonGroupsRequest, GetRibbonGroupsResponse>
    {
        public override string Name
        {
            // Sender sends this string as the request's address; renaming it changes which
            // endpoint the request goes to.
            get { return "Ribbon/GetRibbonGroups"; }
        }

        protected override GetRibbonGroupsRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetRibbonGroupsRequest(reader);
        }

        protected override GetRibbonGroupsResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetRibbonGroupsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Takes both collaborators at construction and throws ArgumentNullException if either is
        /// null.
        /// </summary>
        public struct Sender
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
                // The request constructor throws on a null instance, so a null never reaches the
                // pipe from this path.
                return _requestSender.SendRequest<GetRibbonGroupsRequest, GetRibbonGroupsResponse>(_endpoint.Name, new GetRibbonGroupsRequest(instance));
            }
        }
    }
    public class GetRibbonGroupsRequest : Request
    {
        public object Instance { get; private set; }

        public GetRibbonGroupsRequest()
        {
        }

        public GetRibbonGroupsRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetRibbonGroupsRequest(IDataPipeReader reader) : base(reader)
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
        /// <summary>
        /// May be null: WriteArrayIfNotNull skips a null array and ReadArrayOrNull returns null for
        /// it, so a null Groups array goes out and comes back as null.
        /// </summary>
        public object[] Groups { get; private set; }

        public GetRibbonGroupsResponse()
        {
        }

        public GetRibbonGroupsResponse(object[] groups)
        {
            Groups = groups;
        }

        public GetRibbonGroupsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Elements come back as plain objects through ReadObject, the counterpart of
            // WriteObject below.
            Groups = reader.ReadArrayOrNull("Groups", r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArrayIfNotNull("Groups", Groups, (w, v) =>
            {
                w.WriteObject(v);
            });
        }
    }
}
