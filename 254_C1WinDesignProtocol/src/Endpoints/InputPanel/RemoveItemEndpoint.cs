/*
 * Asks for the item at one index of a designer instance to be removed and gets back an empty
 * response. The nested Sender turns the index and the instance into a RemoveItemRequest and passes
 * it to an IRequestSender under the endpoint's Name. The endpoint rebuilds messages from the
 * reader through CreateRequest and CreateResponse. RemoveItemResponse holds no data and offers a
 * single Empty instance for replies.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared, ExportEndpoint]
    public class RemoveItemEndpoint : Endpoint<RemoveItemRequest, RemoveItemResponse>
    {
        public override string Name => "InputPanel/RemoveItem";

        protected override RemoveItemRequest CreateRequest(IDataPipeReader reader)
        {
            return new RemoveItemRequest(reader);
        }

        protected override RemoveItemResponse CreateResponse(IDataPipeReader reader)
        {
            return new RemoveItemResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly RemoveItemEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(RemoveItemEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The index is passed on unchecked; only a null instance throws, inside the request
            /// constructor.
            /// </summary>
            public RemoveItemResponse SendRequest(int removeAtIndex, object instance)
            {
                return _requestSender.SendRequest<RemoveItemRequest, RemoveItemResponse>(_endpoint.Name, new RemoveItemRequest(removeAtIndex, instance));
            }
        }
    }

    public class RemoveItemRequest : Request
    {
        public int RemoveAtIndex
        {
            get;
            private set;
        }

        public object Instance
        {
            get;
            private set;
        }

        public RemoveItemRequest()
        {

        }

        public RemoveItemRequest(int removeAtIndex, object instance)
        {
            RemoveAtIndex = removeAtIndex;
            // Only the instance must be non-null; any int, including negatives, is accepted as the
            // index.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public RemoveItemRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // An absent RemoveAtIndex entry reads as default(int), which is 0. This matches
            // WriteProperties, which omits the entry when the index is 0.
            RemoveAtIndex = reader.ReadInt32OrDefault("RemoveAtIndex", default(int));
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotDefault("RemoveAtIndex", RemoveAtIndex, default(int));
            // Instance goes through WriteObject with no default skipping, unlike the index above.
            writer.WriteObject("Instance", Instance);
        }
    }

    public class RemoveItemResponse : Response
    {
        /// <summary>
        /// Private, so new responses come only from Empty or the reader constructor.
        /// </summary>
        private RemoveItemResponse()
        {
        }

        public RemoveItemResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// The response has no fields, so there is nothing to read or write.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
        /// <summary>
        /// One shared instance suffices since the response never holds state.
        /// </summary>
        public static RemoveItemResponse Empty { get; } = new RemoveItemResponse();
    }
}
