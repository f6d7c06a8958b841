/*
 * Defines the "Ribbon/GetQatMenuItems" exchange. GetSender binds the endpoint to an
 * IRequestSender. Sender.SendRequest wraps the given object in a GetQatMenuItemsRequest, addresses
 * it with the endpoint's Name and returns the GetQatMenuItemsResponse. That response carries an
 * object array that may be null. When messages arrive, CreateRequest and CreateResponse rebuild
 * them from the data pipe through their reader constructors. Fields travel under string keys, so
 * the keys written in WriteProperties must match those read in ReadProperties.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class GetQatMenuItemsEndpoint : Endpoint<GetQatMenuItemsRequest, GetQatMenuItemsResponse>
    {
        public override string Name
        {
            // This name is what Sender hands to SendRequest, so it must stay in step with the
            // endpoint that serves the request.
            get { return "Ribbon/GetQatMenuItems"; }
        }

        protected override GetQatMenuItemsRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetQatMenuItemsRequest(reader);
        }

        protected override GetQatMenuItemsResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetQatMenuItemsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Holds the endpoint only to read its Name, and holds the request sender to do the send;
        /// the constructor throws ArgumentNullException for a null argument.
        /// </summary>
        public struct Sender
        {
            private readonly GetQatMenuItemsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetQatMenuItemsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetQatMenuItemsResponse SendRequest(object instance)
            {
                // A null instance is rejected by the request constructor, so nothing is sent for
                // it.
                return _requestSender.SendRequest<GetQatMenuItemsRequest, GetQatMenuItemsResponse>(_endpoint.Name, new GetQatMenuItemsRequest(instance));
            }
        }
    }
    public class GetQatMenuItemsRequest : Request
    {
        public object Instance { get; private set; }

        public GetQatMenuItemsRequest()
        {
        }

        /// <summary>
        /// Only this constructor checks for null; ReadProperties assigns whatever ReadObject
        /// returns.
        /// </summary>
        public GetQatMenuItemsRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetQatMenuItemsRequest(IDataPipeReader reader) : base(reader)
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
    public class GetQatMenuItemsResponse : Response
    {
        /// <summary>
        /// A null array is allowed: WriteArrayIfNotNull writes nothing for it and ReadArrayOrNull
        /// returns null when reading.
        /// </summary>
        public object[] Items { get; private set; }

        public GetQatMenuItemsResponse()
        {
        }

        public GetQatMenuItemsResponse(object[] items)
        {
            Items = items;
        }

        public GetQatMenuItemsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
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
