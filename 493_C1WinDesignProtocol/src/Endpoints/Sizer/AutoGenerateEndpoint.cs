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
    public class AutoGenerateEndpoint : Endpoint<AutoGenerateRequest, AutoGenerateResponse>
    {
        /// <summary>
        /// Routing key used by both designer and server; it must match on both sides.
        /// </summary>
        public override string Name => "Sizer/AutoGenerate";

        protected override AutoGenerateRequest CreateRequest(IDataPipeReader reader)
            => new AutoGenerateRequest(reader);

        protected override AutoGenerateResponse CreateResponse(IDataPipeReader reader)
            => new AutoGenerateResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            readonly AutoGenerateEndpoint _endpoint;
            readonly IRequestSender _requestSender;

            public Sender(AutoGenerateEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Asks the server to auto-generate the bands of the given sizer; a null instance
            /// throws before anything is sent.
            /// </summary>
            public AutoGenerateResponse SendRequest(object instance)
                => _requestSender.SendRequest<
                    AutoGenerateRequest,
                    AutoGenerateResponse
                >(
                    _endpoint.Name,
                    new AutoGenerateRequest(instance));
        }
    }

    /// <summary>
    /// Request identifying the sizer to auto-generate.
    /// </summary>
    public class AutoGenerateRequest : Request
    {
        public object Instance { get; private set; }

        /// <summary>
        /// Initializes a serializer instance.
        /// </summary>
        public AutoGenerateRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoGenerateRequest"/> class.
        /// </summary>
        /// <param name="instance">The object instance of the designable sizer.</param>
        public AutoGenerateRequest(object instance)
        {
            // Instance is required here; only the reader constructor leaves it unset until
            // ReadProperties runs.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoGenerateRequest"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public AutoGenerateRequest(IDataPipeReader reader)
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
    public class AutoGenerateResponse : Response
    {
        public static AutoGenerateResponse Empty { get; } = new AutoGenerateResponse();

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoGenerateResponse"/> class.
        /// </summary>
        private AutoGenerateResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoGenerateResponse"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public AutoGenerateResponse(IDataPipeReader reader)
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
