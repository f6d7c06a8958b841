/*
 * Defines the GanttView/CloneItem request-response pair: the caller sends an item object and
 * receives its clone as an object, or null. The exported endpoint rebuilds both messages from
 * readers. The Sender struct from GetSender sends a new CloneItemRequest under the endpoint's
 * Name.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    [Shared, ExportEndpoint]
    public class CloneItemEndpoint : Endpoint<CloneItemRequest, CloneItemResponse>
    {
        #region Implementation of Endpoint

        public override String Name
        {
            get { return "GanttView/CloneItem"; }
        }

        protected override CloneItemRequest CreateRequest(IDataPipeReader reader)
        {
            return new CloneItemRequest(reader);
        }

        protected override CloneItemResponse CreateResponse(IDataPipeReader reader)
        {
            return new CloneItemResponse(reader);
        }

        #endregion

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly CloneItemEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(CloneItemEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
                _requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
            }

            /// <summary>
            /// A null item is rejected by CloneItemRequest's constructor before any request goes
            /// out.
            /// </summary>
            public CloneItemResponse SendRequest(Object item)
            {
                return _requestSender.SendRequest<CloneItemRequest, CloneItemResponse>
                (
                    _endpoint.Name,
                    new CloneItemRequest(item)
                );
            }
        }
    }

    public class CloneItemRequest : Request
    {
        public Object Item { get; private set; }

        public CloneItemRequest()
        {
        }

        public CloneItemRequest(Object item)
        {
            // Unlike the response, a request built this way never holds null.
            Item = item ?? throw new ArgumentNullException("item");
        }

        public CloneItemRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The item travels as a plain object under the key Item, matching WriteProperties.
            Item = reader.ReadObject("Item");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Item", Item);
        }
    }

    public class CloneItemResponse : Response
    {
        public Object Clone { get; private set; }

        public CloneItemResponse()
        {
        }

        /// <summary>
        /// Accepts null, so a reply that has no clone is still a valid response.
        /// </summary>
        public CloneItemResponse(Object clone)
        {
            Clone = clone;
        }

        public CloneItemResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Pairs with WriteObjectIfNotNull: when the writer omits a null Clone, this read gives
            // null. Callers of SendRequest must therefore check Clone for null.
            Clone = reader.ReadObjectOrNull("Clone");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Skips the key when Clone is null, and the OrNull read in ReadProperties is what
            // handles the missing key.
            writer.WriteObjectIfNotNull("Clone", Clone);
        }
    }
}
