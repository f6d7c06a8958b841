using System;

using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Sizer
{
    /// <summary>
    /// Shared export: one endpoint instance serves every request, so it must hold no per-call
    /// state.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GridEditorEndpoint : Endpoint<GridEditorRequest, GridEditorResponse>
    {
        /// <summary>
        /// Routing key used by both designer and server; it must match on both sides.
        /// </summary>
        public override string Name => "Sizer/GridEditor";

        protected override GridEditorRequest CreateRequest(IDataPipeReader reader)
            => new GridEditorRequest(reader);

        protected override GridEditorResponse CreateResponse(IDataPipeReader reader)
            => new GridEditorResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            readonly GridEditorEndpoint _endpoint;
            readonly IRequestSender _requestSender;

            public Sender(GridEditorEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Fetches the editor captions for the given sizer; a null instance throws before
            /// anything is sent.
            /// </summary>
            public GridEditorResponse SendRequest(object instance)
                => _requestSender.SendRequest<
                    GridEditorRequest,
                    GridEditorResponse
                >(
                    _endpoint.Name,
                    new GridEditorRequest(instance));
        }
    }

    /// <summary>
    /// Request identifying the sizer whose grid editor is opened.
    /// </summary>
    public class GridEditorRequest : Request
    {
        public object Instance { get; private set; }

        /// <summary>
        /// Initializes a serializer instance.
        /// </summary>
        public GridEditorRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEditorRequest"/> class.
        /// </summary>
        /// <param name="instance">The object instance of the designable sizer.</param>
        public GridEditorRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEditorRequest"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public GridEditorRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <inheritdoc />
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Read without a null fallback, since the writer always writes the field.
            Instance = reader.ReadObject(nameof(Instance));
        }

        /// <inheritdoc />
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }

    /// <summary>
    /// Carries the editor's captions from the server to the designer.
    /// </summary>
    public class GridEditorResponse : Response
    {
        public GridEditorFormViewModel GridEditorForm { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEditorResponse"/> class.
        /// </summary>
        public GridEditorResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEditorResponse"/> class.
        /// </summary>
        /// <param name="gridEditorForm">The form containing captions for the grid editor.</param>
        public GridEditorResponse(GridEditorFormViewModel gridEditorForm)
        {
            // The form is required when the server builds the response.
            GridEditorForm = gridEditorForm ?? throw new ArgumentNullException(nameof(gridEditorForm));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEditorResponse"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public GridEditorResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <inheritdoc />
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Deserialized through GridEditorFormViewModel's explicit IDataPipeObject
            // implementation.
            GridEditorForm = reader.ReadDataPipeObject<GridEditorFormViewModel>(nameof(GridEditorForm));
        }

        /// <inheritdoc />
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject(nameof(GridEditorForm), GridEditorForm);
        }
    }
}
