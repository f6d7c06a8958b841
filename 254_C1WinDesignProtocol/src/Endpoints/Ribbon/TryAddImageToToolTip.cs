/*
 * Sends an owning instance, a tooltip object, a string key and an ImageData under the route
 * "Ribbon/TryAddImageToToolTip", and gets back a key and an image object. The Sender wraps the
 * four arguments in a TryAddImageToToolTipRequest, which throws if any of them is null, and
 * forwards it with the endpoint Name through the IRequestSender. The image goes out as a nested
 * data pipe object of type ImageData but comes back as a plain object, so the two Image properties
 * differ in type. The endpoint's factory overrides rebuild both messages from a reader, and each
 * message's read and write overrides must keep the same keys.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    /// <summary>
    /// Shared makes the composition container reuse one endpoint instance.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class TryAddImageToToolTipEndpoint : Endpoint<TryAddImageToToolTipRequest, TryAddImageToToolTipResponse>
    {
        public override string Name => "Ribbon/TryAddImageToToolTip";

        protected override TryAddImageToToolTipRequest CreateRequest(IDataPipeReader reader) => new TryAddImageToToolTipRequest(reader);

        protected override TryAddImageToToolTipResponse CreateResponse(IDataPipeReader reader) => new TryAddImageToToolTipResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public readonly struct Sender
        {
            private readonly TryAddImageToToolTipEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(TryAddImageToToolTipEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// All four arguments must be non-null. The request constructor checks them in order,
            /// so the exception names the first null argument.
            /// </summary>
            public TryAddImageToToolTipResponse SendRequest(object instance, object ownerToolTip, string key, ImageData image)
            {
                return _requestSender.SendRequest<TryAddImageToToolTipRequest, TryAddImageToToolTipResponse>(_endpoint.Name, new TryAddImageToToolTipRequest(instance, ownerToolTip, key, image));
            }
        }
    }

    public class TryAddImageToToolTipRequest : Request
    {
        public object Instance { get; private set; }
        public object OwnerToolTip { get; private set; }
        public string Key { get; private set; }
        public ImageData Image { get; private set; }

        public TryAddImageToToolTipRequest() { }

        public TryAddImageToToolTipRequest(object instance, object ownerToolTip, string key, ImageData image)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            OwnerToolTip = ownerToolTip ?? throw new ArgumentNullException(nameof(ownerToolTip));
            Key = key ?? throw new ArgumentNullException(nameof(key));
            Image = image ?? throw new ArgumentNullException(nameof(image));
        }

        public TryAddImageToToolTipRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
            OwnerToolTip = reader.ReadObject("OwnerToolTip");
            Key = reader.ReadString("Key");
            // Reads through the typed data pipe object reader, which pairs with
            // WriteDataPipeObject below, so the request gets an ImageData rather than an untyped
            // object.
            Image = reader.ReadDataPipeObject<ImageData>("Image");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            writer.WriteObject("OwnerToolTip", OwnerToolTip);
            writer.Write("Key", Key);
            writer.WriteDataPipeObject("Image", Image);
        }
    }

    public class TryAddImageToToolTipResponse : Response
    {
        public string Key { get; private set; }
        public object Image { get; private set; }

        public TryAddImageToToolTipResponse() { }

        /// <summary>
        /// Both values must be non-null or the constructor throws; the reader path makes no such
        /// check.
        /// </summary>
        public TryAddImageToToolTipResponse(string key, object image)
        {
            Key = key ?? throw new ArgumentNullException(nameof(key));
            Image = image ?? throw new ArgumentNullException(nameof(image));
        }

        public TryAddImageToToolTipResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Key = reader.ReadString("Key");
            // Unlike the request, the image comes back through the untyped object reader, which
            // pairs with WriteObject below.
            Image = reader.ReadObject("Image");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("Key", Key);
            writer.WriteObject("Image", Image);
        }
    }
}
