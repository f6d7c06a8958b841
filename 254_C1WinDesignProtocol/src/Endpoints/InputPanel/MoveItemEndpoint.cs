/*
 * Asks for an item to be moved, giving the index to remove it from, the index to insert it at, and
 * the designer instance, and gets back an empty response. The Sender builds a MoveItemRequest from
 * those three values and sends it under the endpoint's Name. The endpoint rebuilds incoming
 * messages from the reader. Both indices are written only when they differ from zero, and reading
 * falls back to zero, so zero survives the round trip without an entry.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared, ExportEndpoint]
    public class MoveItemEndpoint : Endpoint<MoveItemRequest, MoveItemResponse>
    {
        public override string Name => "InputPanel/MoveItem";

        protected override MoveItemRequest CreateRequest(IDataPipeReader reader)
        {
            return new MoveItemRequest(reader);
        }

        protected override MoveItemResponse CreateResponse(IDataPipeReader reader)
        {
            return new MoveItemResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly MoveItemEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(MoveItemEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Both indices come before the instance here, unlike the tooltip endpoints, which take
            /// the instance first.
            /// </summary>
            public MoveItemResponse SendRequest(int removeAtIndex, int insertToIndex, object instance)
            {
                return _requestSender.SendRequest<MoveItemRequest, MoveItemResponse>(_endpoint.Name, new MoveItemRequest(removeAtIndex, insertToIndex, instance));
            }
        }
    }

    public class MoveItemRequest : Request
    {
        public int RemoveAtIndex
        {
            get;
            private set;
        }

        public int InsertToIndex
        {
            get;
            private set;
        }

        public object Instance
        {
            get;
            private set;
        }

        public MoveItemRequest()
        {

        }

        public MoveItemRequest(int removeAtIndex, int insertToIndex, object instance)
        {
            // The indices are not range-checked, so negative or out-of-range values pass through
            // unchanged; only the instance is null-checked.
            RemoveAtIndex = removeAtIndex;
            InsertToIndex = insertToIndex;
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public MoveItemRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Example: RemoveAtIndex 0 and InsertToIndex 2 write only the InsertToIndex entry. On
            // reading, the absent RemoveAtIndex falls back to default(int), which is 0.
            RemoveAtIndex = reader.ReadInt32OrDefault("RemoveAtIndex", default(int));
            InsertToIndex = reader.ReadInt32OrDefault("InsertToIndex", default(int));
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // The default given here must equal the one in ReadProperties, or a skipped zero would
            // read back as a different value.
            writer.WriteIfNotDefault("RemoveAtIndex", RemoveAtIndex, default(int));
            writer.WriteIfNotDefault("InsertToIndex", InsertToIndex, default(int));
            writer.WriteObject("Instance", Instance);
        }
    }

    public class MoveItemResponse : Response
    {
        /// <summary>
        /// Private, so replies come from Empty or from the reader constructor that CreateResponse
        /// uses.
        /// </summary>
        private MoveItemResponse()
        {
        }

        public MoveItemResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// No fields exist, so both methods are empty and a reply only confirms completion.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
        /// <summary>
        /// Stateless, so one shared instance serves every reply to a move.
        /// </summary>
        public static MoveItemResponse Empty { get; } = new MoveItemResponse();
    }
}
