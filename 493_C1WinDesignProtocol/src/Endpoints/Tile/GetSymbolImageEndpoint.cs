using System;

using System.Drawing;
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
    public class GetSymbolImageEndpoint : Endpoint<GetSymbolImageRequest, GetSymbolImageResponse>
    {
        /// <summary>
        /// Routing key used by both designer and server; it must match on both sides.
        /// </summary>
        public override string Name => "Tile/GetSymbolImage";

        protected override GetSymbolImageRequest CreateRequest(IDataPipeReader reader)
            => new GetSymbolImageRequest(reader);

        protected override GetSymbolImageResponse CreateResponse(IDataPipeReader reader)
            => new GetSymbolImageResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            readonly GetSymbolImageEndpoint _endpoint;
            readonly IRequestSender _requestSender;

            public Sender(GetSymbolImageEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Asks the server to render the symbol in the given color; the returned Image may be
            /// null.
            /// </summary>
            public GetSymbolImageResponse SendRequest(int symbol, Color color)
                => _requestSender.SendRequest<
                    GetSymbolImageRequest,
                    GetSymbolImageResponse
                >(
                    _endpoint.Name,
                    new GetSymbolImageRequest(symbol, color));
        }
    }

    /// <summary>
    /// Symbol and Color travel as default-omitted fields, so the reader and writer must pair
    /// OrDefault with IfNotDefault.
    /// </summary>
    public class GetSymbolImageRequest : Request
    {
        public int Symbol { get; private set; }
        public Color Color { get; private set; }

        /// <summary>
        /// Initializes a serializer instance.
        /// </summary>
        public GetSymbolImageRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetSymbolImageRequest"/> class.
        /// </summary>
        public GetSymbolImageRequest(int symbol, Color color)
        {
            Symbol = symbol;
            Color = color;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetSymbolImageRequest"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public GetSymbolImageRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <inheritdoc />
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // A missing field reads back as the default value, which is exactly what the writer
            // omitted: symbol 0 and the empty Color round-trip as absent.
            Symbol = reader.ReadInt32OrDefault(nameof(Symbol));
            Color = reader.ReadColorOrDefault(nameof(Color));
        }

        /// <inheritdoc />
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Default values are skipped on the wire and restored by the OrDefault reads.
            writer.WriteIfNotDefault(nameof(Symbol), Symbol);
            writer.WriteIfNotDefault(nameof(Color), Color);
        }
    }

    /// <summary>
    /// Carries the rendered image as an untyped object; it may be null.
    /// </summary>
    public class GetSymbolImageResponse : Response
    {
        public object Image { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetSymbolImageResponse"/> class.
        /// </summary>
        public GetSymbolImageResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetSymbolImageResponse"/> class.
        /// </summary>
        /// <param name="image">The image being responded.</param>
        public GetSymbolImageResponse(object image)
        {
            Image = image;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetSymbolImageResponse"/> class from a serialized datapipe.
        /// </summary>
        /// <param name="reader">The reader instance used to deserialize the class.</param>
        public GetSymbolImageResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <inheritdoc />
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // A missing Image field reads as null, matching the writer below.
            Image = reader.ReadObjectOrNull(nameof(Image));
        }

        /// <inheritdoc />
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObjectIfNotNull(nameof(Image), Image);
        }
    }
}
