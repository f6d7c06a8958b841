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
    public class ClearEndpoint : Endpoint<ClearRequest, ClearResponse>
    {
        /// <summary>
        /// Routing key used by both designer and server; it must match on both sides.
        /// </summary>
        public override string Name => "Sizer/Clear";

        protected override ClearRequest CreateRequest(IDataPipeReader reader)
            => new ClearRequest(reader);

        protected override ClearResponse CreateResponse(IDataPipeReader reader)
            => new ClearResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            readonly ClearEndpoint _endpoint;
            readonly IRequestSender _requestSender;

            public Sender(ClearEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Asks the server to clear the given sizer; a null instance throws before anything is
            /// sent.
            /// </summary>
            public ClearResponse SendRequest(object instance)
                => _requestSender.SendRequest<
                    ClearRequest,
                    ClearResponse
                >(
                    _endpoint.Name,
                    new ClearRequest(instance));
        }
    }

    /// <summary>
    /// Request identifying the sizer to clear.
    /// </summary>
    public class ClearRequest : Request
    {
        public object Instance { get; private set; }

        /// <summary>
        /// Initializes a serializer instance.
        /// </summary>
        public ClearRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClearRequest"/> class.
        /// </summary>
        /// <param name="instance">The object instance of the designable sizer.</param>
        public ClearRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClearRequest"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public ClearRequest(IDataPipeReader reader)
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
    /// Acknowledgement with no payload; the server returns the shared Empty instance.
    /// </summary>
    public class ClearResponse : Response
    {
        public static ClearResponse Empty { get; } = new ClearResponse();

        /// <summary>
        /// Initializes a new instance of the <see cref="ClearResponse"/> class.
        /// </summary>
        private ClearResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClearResponse"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public ClearResponse(IDataPipeReader reader)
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
