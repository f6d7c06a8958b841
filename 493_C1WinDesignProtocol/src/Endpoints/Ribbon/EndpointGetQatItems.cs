/*
 * Defines the "Ribbon/GetQatItems" exchange. A caller gets a Sender from the endpoint and passes
 * it one object. The Sender wraps that object in a GetQatItemsRequest and sends it through
 * IRequestSender under the endpoint's Name, getting back a GetQatItemsResponse holding an object
 * array. On receipt, CreateRequest and CreateResponse rebuild each message from the data pipe
 * through its reader constructor. Both messages serialize by string keys, so each key in
 * ReadProperties must match the one in WriteProperties.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class GetQatItemsEndpoint : Endpoint<GetQatItemsRequest, GetQatItemsResponse>
    {
        /// <summary>
        /// Sender passes this string to SendRequest as the request's address, so changing it
        /// changes which endpoint the request goes to.
        /// </summary>
        public override string Name
        {
            get { return "Ribbon/GetQatItems"; }
        }

        protected override GetQatItemsRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetQatItemsRequest(reader);
        }

        protected override GetQatItemsResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetQatItemsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Pairs the endpoint with a request sender; the constructor throws ArgumentNullException
        /// if either is null.
        /// </summary>
        public struct Sender
        {
            private readonly GetQatItemsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetQatItemsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetQatItemsResponse SendRequest(object instance)
            {
                // A null instance throws ArgumentNullException in the request constructor before
                // anything is sent.
                return _requestSender.SendRequest<GetQatItemsRequest, GetQatItemsResponse>(_endpoint.Name, new GetQatItemsRequest(instance));
            }
        }
    }
    public class GetQatItemsRequest : Request
    {
        public object Instance { get; private set; }

        public GetQatItemsRequest()
        {
        }

        public GetQatItemsRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetQatItemsRequest(IDataPipeReader reader) : base(reader)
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
    public class GetQatItemsResponse : Response
    {
        /// <summary>
        /// May be null: WriteArrayIfNotNull skips a null array and ReadArrayOrNull reads it back as
        /// null instead of failing.
        /// </summary>
        public object[] Items { get; private set; }

        public GetQatItemsResponse()
        {
        }

        public GetQatItemsResponse(object[] items)
        {
            Items = items;
        }

        public GetQatItemsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Each element is read as a plain object, matching the per-element WriteObject below.
            Items = reader.ReadArrayOrNull("Items", r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArrayIfNotNull("Items", Items, (w, v) =>
            {
                w.WriteObject(v);
            });
        }
    }
}
