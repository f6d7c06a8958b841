/*
 * Sends a designer instance, an owner tooltip object, a string key and an ImageData value, and
 * gets back a key and an image object. The Sender packs the four arguments into a
 * TryAddImageToToolTipRequest, which throws if any of them is null, and sends it under the
 * endpoint's Name. The endpoint rebuilds messages from the reader. The image travels differently
 * in each direction: the request writes it as a typed data-pipe object of ImageData, while the
 * response carries it as a plain object through WriteObject and ReadObject.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared, ExportEndpoint]
    public class TryAddImageToToolTipEndpoint : Endpoint<TryAddImageToToolTipRequest, TryAddImageToToolTipResponse>
    {
        public override string Name => "InputPanel/TryAddImageToToolTip";

        protected override TryAddImageToToolTipRequest CreateRequest(IDataPipeReader reader)
        {
            return new TryAddImageToToolTipRequest(reader);
        }

        protected override TryAddImageToToolTipResponse CreateResponse(IDataPipeReader reader)
        {
            return new TryAddImageToToolTipResponse(reader);
        }

        /// <summary>
        /// Returns a Sender for this endpoint; construction fails on a null request sender.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly TryAddImageToToolTipEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(TryAddImageToToolTipEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The argument order matches the request constructor: instance, ownerToolTip, key,
            /// image.
            /// </summary>
            public TryAddImageToToolTipResponse SendRequest(object instance, object ownerToolTip, string key, ImageData image)
            {
                return _requestSender.SendRequest<TryAddImageToToolTipRequest, TryAddImageToToolTipResponse>(_endpoint.Name, new TryAddImageToToolTipRequest(instance, ownerToolTip, key, image));
            }
        }
    }

    public class TryAddImageToToolTipRequest : Request
    {
        public object Instance
        {
            get;
            private set;
        }

        public object OwnerToolTip
        {
            get;
            private set;
        }

        public string Key
        {
            get;
            private set;
        }

        public ImageData Image
        {
            get;
            private set;
        }

        public TryAddImageToToolTipRequest()
        {

        }

        public TryAddImageToToolTipRequest(object instance, object ownerToolTip, string key, ImageData image)
        {
            // All four are required, and the first null in this order is the one reported. For
            // example, a null key together with a null image throws for key.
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
            // The generic argument must be ImageData both here and in WriteDataPipeObject below,
            // so the typed object is rebuilt from the same shape it was written in.
            Image = reader.ReadDataPipeObject<ImageData>("Image");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            writer.WriteObject("OwnerToolTip", OwnerToolTip);
            // Key uses the string Write overload and is read back with ReadString under the same
            // key name.
            writer.Write("Key", Key);
            writer.WriteDataPipeObject<ImageData>("Image", Image);
        }
    }

    public class TryAddImageToToolTipResponse : Response
    {
        public string Key
        {
            get;
            private set;
        }

        /// <summary>
        /// Typed as object, unlike the request's ImageData, so the reply's image goes through
        /// WriteObject and ReadObject rather than the data-pipe object calls.
        /// </summary>
        public object Image
        {
            get;
            private set;
        }

        public TryAddImageToToolTipResponse()
        {

        }

        /// <summary>
        /// Both values must be non-null, so this constructor cannot build a reply without a key or
        /// image; the parameterless one leaves both null.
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
            // ReadObject pairs with WriteObject below; the key names Key and Image must stay the
            // same on both sides.
            Image = reader.ReadObject("Image");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("Key", Key);
            writer.WriteObject("Image", Image);
        }
    }
}
