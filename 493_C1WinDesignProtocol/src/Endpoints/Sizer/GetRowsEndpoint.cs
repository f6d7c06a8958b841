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
    public class GetRowsEndpoint : Endpoint<GetRowsRequest, GetRowsResponse>
    {
        /// <summary>
        /// Routing key used by both designer and server; it must match on both sides.
        /// </summary>
        public override string Name => "Sizer/GetRows";

        protected override GetRowsRequest CreateRequest(IDataPipeReader reader)
            => new GetRowsRequest(reader);

        protected override GetRowsResponse CreateResponse(IDataPipeReader reader)
            => new GetRowsResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            readonly GetRowsEndpoint _endpoint;
            readonly IRequestSender _requestSender;

            public Sender(GetRowsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Fetches the row bands of the given sizer; a null instance throws before anything is
            /// sent.
            /// </summary>
            public GetRowsResponse SendRequest(object instance)
                => _requestSender.SendRequest<
                    GetRowsRequest,
                    GetRowsResponse
                >(
                    _endpoint.Name,
                    new GetRowsRequest(instance));
        }
    }

    /// <summary>
    /// Request identifying the sizer whose rows are read.
    /// </summary>
    public class GetRowsRequest : Request
    {
        public object Instance { get; private set; }

        /// <summary>
        /// Initializes a serializer instance.
        /// </summary>
        public GetRowsRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetRowsRequest"/> class.
        /// </summary>
        /// <param name="instance">The object instance of the designable sizer.</param>
        public GetRowsRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetRowsRequest"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public GetRowsRequest(IDataPipeReader reader)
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
    public class GetRowsResponse : Response
    {
        public Band[] Bands { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetRowsResponse"/> class.
        /// </summary>
        public GetRowsResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetRowsResponse"/> class.
        /// </summary>
        /// <param name="bands">The bands resulting in a call to <code>GetRows</code>.</param>
        public GetRowsResponse(Band[] bands)
        {
            // A non-null array is required; an empty array is the way to report no rows.
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetRowsResponse"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public GetRowsResponse(IDataPipeReader reader)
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
