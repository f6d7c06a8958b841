using System;

using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Tile
{
    /// <summary>
    /// Shared export: one endpoint instance serves every request, so it must hold no per-call
    /// state.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class SetInCollectionEditorEndpoint : Endpoint<SetInCollectionEditorRequest, SetInCollectionEditorResponse>
    {
        /// <summary>
        /// The name is the routing key between designer and server; both sides must use the same
        /// string.
        /// </summary>
        public override string Name => "Tile/SetInCollectionEditor";

        protected override SetInCollectionEditorRequest CreateRequest(IDataPipeReader reader)
            => new SetInCollectionEditorRequest(reader);

        protected override SetInCollectionEditorResponse CreateResponse(IDataPipeReader reader)
            => new SetInCollectionEditorResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        /// <summary>
        /// Binds the endpoint to a request sender; both are required, so a null for either throws
        /// at construction.
        /// </summary>
        public struct Sender
        {
            readonly SetInCollectionEditorEndpoint _endpoint;
            readonly IRequestSender _requestSender;

            public Sender(SetInCollectionEditorEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Sends the request synchronously and returns the server's response; a null collection
            /// throws before anything is sent.
            /// </summary>
            public SetInCollectionEditorResponse SendRequest(object viewModel, object collection)
                => _requestSender.SendRequest<
                    SetInCollectionEditorRequest,
                    SetInCollectionEditorResponse
                >(
                    _endpoint.Name,
                    new SetInCollectionEditorRequest(viewModel, collection));
        }
    }

    /// <summary>
    /// Request that tells the server which collection the given view model's editor is working on.
    /// </summary>
    public class SetInCollectionEditorRequest : ViewModelRequest
    {
        public object Collection { get; private set; }

        /// <summary>
        /// Initializes a serializer instance.
        /// </summary>
        public SetInCollectionEditorRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetInCollectionEditorRequest"/> class.
        /// </summary>
        /// <param name="viewModel">The view model originating the execution of the <code>InCollectionEditor</code> command.</param>
        /// <param name="collection">The collection being edited.</param>
        public SetInCollectionEditorRequest(object viewModel, object collection)
            : base(viewModel)
        {
            // Collection is required here; only the reader constructor can leave it unset until
            // ReadProperties runs.
            Collection = collection ?? throw new ArgumentNullException(nameof(collection));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetInCollectionEditorRequest"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public SetInCollectionEditorRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <inheritdoc />
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Base view-model fields are read first, matching the order WriteProperties uses;
            // changing one order without the other breaks deserialization.
            base.ReadProperties(reader);
            // Read without a null fallback, since the writer always writes the field.
            Collection = reader.ReadObject(nameof(Collection));
        }

        /// <inheritdoc />
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            base.WriteProperties(writer);
            writer.WriteObject(nameof(Collection), Collection);
        }
    }

    /// <summary>
    /// Acknowledgement with no payload; the server returns the shared Empty instance instead of
    /// allocating one.
    /// </summary>
    public class SetInCollectionEditorResponse : Response
    {
        /// <summary>
        /// Shared because it carries no state, so reusing one instance is harmless.
        /// </summary>
        public static SetInCollectionEditorResponse Empty { get; } = new SetInCollectionEditorResponse();

        /// <summary>
        /// Initializes a new instance of the <see cref="SetInCollectionEditorResponse"/> class.
        /// </summary>
        private SetInCollectionEditorResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetInCollectionEditorResponse"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public SetInCollectionEditorResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <inheritdoc />
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        /// <inheritdoc />
        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
