/*
 * Defines the GanttView/GetShapeImage request-response pair: the caller sends a shape index and a
 * System.Drawing.Color and gets back an image as an object, or null. The Sender struct from
 * GetSender builds the request and sends it under the endpoint's Name, and the exported endpoint
 * rebuilds both messages from readers. Each request value is left out of the pipe when it equals
 * its default, and the image is left out when it is null.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    [Shared, ExportEndpoint]
    public class GetShapeImageEndpoint : Endpoint<GetShapeImageRequest, GetShapeImageResponse>
    {
        #region Implementation of Endpoint

        public override String Name
        {
            get { return "GanttView/GetShapeImage"; }
        }

        protected override GetShapeImageRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetShapeImageRequest(reader);
        }

        protected override GetShapeImageResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetShapeImageResponse(reader);
        }

        #endregion

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetShapeImageEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetShapeImageEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
                _requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
            }

            /// <summary>
            /// Neither argument is checked. Both are value types, so any index and color reach the
            /// other side as given.
            /// </summary>
            public GetShapeImageResponse SendRequest(Int32 index, System.Drawing.Color color)
            {
                return _requestSender.SendRequest<GetShapeImageRequest, GetShapeImageResponse>
                (
                    _endpoint.Name,
                    new GetShapeImageRequest(index, color)
                );
            }
        }
    }

    public class GetShapeImageRequest : Request
    {
        public Int32 Index { get; private set; }

        public System.Drawing.Color Color { get; private set; }

        public GetShapeImageRequest()
        {
        }

        public GetShapeImageRequest(Int32 index, System.Drawing.Color color)
        {
            // There is no range check here, so any Int32 index, including a negative one, is
            // stored and sent.
            Index = index;
            Color = color;
        }

        public GetShapeImageRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // An index of 0 and the default Color are not written, and these fallbacks restore
            // them. For example, index 0 with the default color sends no keys and reads back as 0
            // and the default color.
            Index = reader.ReadInt32OrDefault("Index", 0);
            Color = reader.ReadColorOrDefault("Color", default);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotDefault("Index", Index, 0);
            writer.WriteIfNotDefault("Color", Color, default);
        }
    }

    public class GetShapeImageResponse : Response
    {
        public Object Image { get; private set; }

        public GetShapeImageResponse()
        {
        }

        /// <summary>
        /// Accepts null, so callers of SendRequest must be ready for a null Image.
        /// </summary>
        public GetShapeImageResponse(Object image)
        {
            Image = image;
        }

        public GetShapeImageResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Gives null when WriteObjectIfNotNull skipped the key for a null image.
            Image = reader.ReadObjectOrNull("Image");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObjectIfNotNull("Image", Image);
        }
    }
}
