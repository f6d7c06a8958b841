/*
 * Defines the "Ribbon/UpdateQatMenuItems" exchange, which sends an object together with an array
 * of menu item objects and gets no data back. GetSender pairs the endpoint with an IRequestSender.
 * Sender.SendRequest builds an UpdateQatMenuItemsRequest from its two arguments and sends it under
 * the endpoint's Name. Unlike the nullable arrays in the response messages, QatMenuItems is
 * required: the constructor rejects null, and the array is written and read with WriteArray and
 * ReadArray. The response has no fields, and instances come only from Empty or from the data pipe.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class UpdateQatMenuItemsEndpoint : Endpoint<UpdateQatMenuItemsRequest, UpdateQatMenuItemsResponse>
    {
        public override string Name
        {
            // Sender sends this string as the request's address, so it must stay in step with the
            // endpoint that serves it.
            get { return "Ribbon/UpdateQatMenuItems"; }
        }

        protected override UpdateQatMenuItemsRequest CreateRequest(IDataPipeReader reader)
        {
            return new UpdateQatMenuItemsRequest(reader);
        }

        protected override UpdateQatMenuItemsResponse CreateResponse(IDataPipeReader reader)
        {
            return new UpdateQatMenuItemsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Both the endpoint and the request sender are required; the constructor throws
        /// ArgumentNullException for a null argument.
        /// </summary>
        public struct Sender
        {
            private readonly UpdateQatMenuItemsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(UpdateQatMenuItemsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public UpdateQatMenuItemsResponse SendRequest(object instance, object[] qatMenuItems)
            {
                // Both arguments are checked in the request constructor, which throws for a null
                // instance or a null array before sending.
                return _requestSender.SendRequest<UpdateQatMenuItemsRequest, UpdateQatMenuItemsResponse>(_endpoint.Name, new UpdateQatMenuItemsRequest(instance, qatMenuItems));
            }
        }
    }
    public class UpdateQatMenuItemsRequest : Request
    {
        public object Instance { get; private set; }

        public object[] QatMenuItems { get; private set; }

        public UpdateQatMenuItemsRequest()
        {
        }

        public UpdateQatMenuItemsRequest(object instance, object[] qatMenuItems)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            // Required because WriteArray and ReadArray below use the plain form, unlike the
            // nullable arrays in the response messages.
            QatMenuItems = qatMenuItems ?? throw new ArgumentNullException(nameof(qatMenuItems));
        }

        public UpdateQatMenuItemsRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
            // Each element is read as a plain object, matching the per-element WriteObject in
            // WriteProperties.
            QatMenuItems = reader.ReadArray("QatMenuItems", r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            writer.WriteArray("QatMenuItems", QatMenuItems, (w, v) =>
            {
                w.WriteObject(v);
            });
        }
    }

    public class UpdateQatMenuItemsResponse : Response
    {
        /// <summary>
        /// Shared instance for replies; the private constructor leaves this property and the reader
        /// constructor as the only ways to get a response.
        /// </summary>
        public static UpdateQatMenuItemsResponse Empty { get; } = new UpdateQatMenuItemsResponse();

        private UpdateQatMenuItemsResponse()
        {
        }

        public UpdateQatMenuItemsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// <summary>
        /// No fields to read or write, so the response carries only the base message data.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
