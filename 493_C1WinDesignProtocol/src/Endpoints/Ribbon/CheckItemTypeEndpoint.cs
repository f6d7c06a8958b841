/*
 * Defines the "Ribbon/CheckItemType" endpoint: a client passes a TypeIdentity and gets back a
 * single flag, IsControlHost, for that item type. The endpoint class supplies the routing name and
 * rebuilds the request and response from an IDataPipeReader, while its nested Sender struct lets a
 * caller send a request without building the message objects. The request carries one serialized
 * property and the response another, each written and read under the same fixed key.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Types;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class CheckItemTypeEndpoint : Endpoint<CheckItemTypeRequest, CheckItemTypeResponse>
    {
        /// <summary>
        /// Sender passes this string as the route for every request, so the value must be the same
        /// on both ends of the pipe.
        /// </summary>
        public override string Name => "Ribbon/CheckItemType";
        /// <summary>
        /// The reader-taking constructors pass the reader to the base class, so CreateRequest and
        /// CreateResponse never set properties themselves.
        /// </summary>
        protected override CheckItemTypeRequest CreateRequest(IDataPipeReader reader) => new(reader);

        protected override CheckItemTypeResponse CreateResponse(IDataPipeReader reader) => new(reader);

        public Sender GetSender(IRequestSender requestSender) => new(this, requestSender);

        public struct Sender
        {
            private readonly CheckItemTypeEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// <summary>
            /// Both dependencies are checked here, so SendRequest can use them without null checks.
            /// </summary>
            public Sender(CheckItemTypeEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// If itemType is null, the request constructor throws before anything is sent.
            /// </summary>
            public CheckItemTypeResponse SendRequest(TypeIdentity itemType) =>
                _requestSender.SendRequest<CheckItemTypeRequest, CheckItemTypeResponse>(_endpoint.Name, new CheckItemTypeRequest(itemType));
        }
    }

    public class CheckItemTypeRequest : Request
    {
        /// <summary>
        /// A type of item to check.
        /// </summary>
        public TypeIdentity ItemType { get; private set; }

        /// <summary>
        /// This constructor leaves ItemType null; only the TypeIdentity overload enforces a
        /// non-null value.
        /// </summary>
        public CheckItemTypeRequest()
        {
        }

        public CheckItemTypeRequest(TypeIdentity itemType)
        {
            ItemType = itemType ?? throw new System.ArgumentNullException(nameof(itemType));
        }

        public CheckItemTypeRequest(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key must match the one in WriteProperties, or the value reads back empty on the
            // other side.
            ItemType = reader.ReadTypeIdentity("ItemType");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("ItemType", ItemType);
        }
    }

    public class CheckItemTypeResponse : Response
    {
        public bool IsControlHost { get; private set; }

        public CheckItemTypeResponse()
        {
        }

        public CheckItemTypeResponse(bool isControlHost)
        {
            IsControlHost = isControlHost;
        }

        public CheckItemTypeResponse(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // A missing key reads as false, which pairs with WriteIfNotFalse below: false is
            // carried by leaving the key out, and true is written explicitly.
            IsControlHost = reader.ReadBooleanOrFalse("IsControlHost");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse("IsControlHost", IsControlHost);
        }
    }
}
