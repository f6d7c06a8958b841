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
    public class GetColsEndpoint : Endpoint<GetColsRequest, GetColsResponse>
    {
        /// <summary>
        /// Routing key used by both designer and server; it must match on both sides.
        /// </summary>
        public override string Name => "Sizer/GetCols";

        protected override GetColsRequest CreateRequest(IDataPipeReader reader)
            => new GetColsRequest(reader);

        protected override GetColsResponse CreateResponse(IDataPipeReader reader)
            => new GetColsResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            readonly GetColsEndpoint _endpoint;
            readonly IRequestSender _requestSender;

            public Sender(GetColsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Fetches the column bands of the given sizer; a null instance throws before anything
            /// is sent.
            /// </summary>
            public GetColsResponse SendRequest(object instance)
                => _requestSender.SendRequest<
                    GetColsRequest,
                    GetColsResponse
                >(
                    _endpoint.Name,
                    new GetColsRequest(instance));
        }
    }

    /// <summary>
    /// Request identifying the sizer whose columns are read.
    /// </summary>
    public class GetColsRequest : Request
    {
        public object Instance { get; private set; }

        /// <summary>
        /// Initializes a serializer instance.
        /// </summary>
        public GetColsRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetColsRequest"/> class.
        /// </summary>
        /// <param name="instance">The object instance of the designable sizer.</param>
        public GetColsRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetColsRequest"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public GetColsRequest(IDataPipeReader reader)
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
    /// The bands arrive without Name, because Band does not serialize it.
    /// </summary>
    public class GetColsResponse : Response
    {
        public Band[] Bands { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetColsResponse"/> class.
        /// </summary>
        public GetColsResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetColsResponse"/> class.
        /// </summary>
        /// <param name="bands">The bands resulting in a call to <code>GetCols</code>.</param>
        public GetColsResponse(Band[] bands)
        {
            // A non-null array is required; an empty array is the way to report no columns.
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetColsResponse"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public GetColsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <inheritdoc />
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The element type must stay Band to match WriteDataPipeObjectArray.
            Bands = reader.ReadDataPipeObjectArray<Band>(nameof(Bands));
        }

        /// <inheritdoc />
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObjectArray(nameof(Bands), Bands);
        }
    }
}
