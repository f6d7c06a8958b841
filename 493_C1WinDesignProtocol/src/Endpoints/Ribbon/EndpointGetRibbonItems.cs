/*
 * Defines the "Ribbon/GetRibbonItems" exchange, whose request carries an object plus two flags,
 * IsRightPane and IsExtra. GetSender pairs the endpoint with an IRequestSender. Sender.SendRequest
 * packs the three values into a GetRibbonItemsRequest and sends it under the endpoint's Name,
 * returning a response with an object array that may be null. CreateRequest and CreateResponse
 * rebuild both messages from the data pipe through their reader constructors. Flags are written
 * only when true and read back as false when their key is absent, so false and missing mean the
 * same thing.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class GetRibbonItemsEndpoint : Endpoint<GetRibbonItemsRequest, GetRibbonItemsResponse>
    {
        public override string Name
        {
            // Sender sends this string as the request's address, so it must match the endpoint
            // that serves the request.
            get { return "Ribbon/GetRibbonItems"; }
        }

        protected override GetRibbonItemsRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetRibbonItemsRequest(reader);
        }

        protected override GetRibbonItemsResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetRibbonItemsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// The constructor throws ArgumentNullException if the endpoint or the request sender is
        /// null.
        /// </summary>
        public struct Sender
        {
            private readonly GetRibbonItemsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetRibbonItemsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetRibbonItemsResponse SendRequest(object instance, bool isRightPane, bool isExtra)
            {
                // Only the instance is checked for null; both flags pass through as given.
                return _requestSender.SendRequest<GetRibbonItemsRequest, GetRibbonItemsResponse>(_endpoint.Name, new GetRibbonItemsRequest(instance, isRightPane, isExtra));
            }
        }
    }
    public class GetRibbonItemsRequest : Request
    {
        public object Instance { get; private set; }

        public bool IsRightPane { get; private set; }

        public bool IsExtra { get; private set; }

        public GetRibbonItemsRequest()
        {
        }

        public GetRibbonItemsRequest(object instance, bool isRightPane, bool isExtra)
        {
            // Throws for a null instance; the flags need no check, since false is both their
            // default and the value used when they are absent.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            IsRightPane = isRightPane;
            IsExtra = isExtra;
        }

        public GetRibbonItemsRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
            // ReadBooleanOrFalse yields false when the key was never written, which is how
            // WriteIfNotFalse encodes false.
            IsRightPane = reader.ReadBooleanOrFalse("IsRightPane");
            IsExtra = reader.ReadBooleanOrFalse("IsExtra");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            // Example: IsRightPane true and IsExtra false writes only the "IsRightPane" key; on
            // reading, the missing "IsExtra" key comes back as false, so both values round-trip.
            writer.WriteIfNotFalse("IsRightPane", IsRightPane);
            writer.WriteIfNotFalse("IsExtra", IsExtra);
        }
    }
    public class GetRibbonItemsResponse : Response
    {
        /// <summary>
        /// Null is allowed: WriteArrayIfNotNull skips a null array and ReadArrayOrNull restores it
        /// as null.
        /// </summary>
        public object[] Items { get; private set; }

        public GetRibbonItemsResponse()
        {
        }

        public GetRibbonItemsResponse(object[] items)
        {
            Items = items;
        }

        public GetRibbonItemsResponse(IDataPipeReader reader) : base(reader)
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
