/*
 * Defines the message pairs and exported endpoints of a design-time protocol built on the
 * Microsoft.DotNet.DesignTools data pipe. The messages cover super tooltips, their base settings
 * (font, background image and a keyed image list) and an editing-options session. Each endpoint
 * class names its route, rebuilds its request and response from an IDataPipeReader, and offers a
 * Sender struct that wraps an IRequestSender, so a caller passes plain arguments and gets the
 * typed response back. Each message writes its properties under fixed names in WriteProperties and
 * reads them back under the same names in ReadProperties. Value constructors throw
 * ArgumentNullException for the arguments that must not be null.
 */
using System;
using System.Composition;
using System.Drawing;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
/// <summary>
/// Carries a target instance, a key and image data, all three required by the value constructor.
/// Image is typed as ImageData and travels as a nested data-pipe object, unlike the untyped image
/// in the response.
/// </summary>
public class TryAddImageToToolTipRequest : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Request
{
        public object Instance { get; private set; }
        public string Key { get; private set; }
        public C1.Win.Design.Protocol.Endpoints.Common.ImageData Image { get; private set; }
        /// <summary>
        /// Leaves Instance, Key and Image null; only the value constructor and ReadProperties
        /// assign them.
        /// </summary>
        public TryAddImageToToolTipRequest()
        {
        }
        public TryAddImageToToolTipRequest(object instance, string key, C1.Win.Design.Protocol.Endpoints.Common.ImageData image)
        {
            Instance = instance ?? throw new System.ArgumentNullException("instance");
            Key = key ?? throw new System.ArgumentNullException("key");
            Image = image ?? throw new System.ArgumentNullException("image");
        }
        /// <summary>
        /// Hands the reader to the base Request; the properties themselves are assigned in
        /// ReadProperties, not in this body.
        /// </summary>
        public TryAddImageToToolTipRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        /// <summary>
        /// Reads the same three names that WriteProperties writes, in the same order, so renaming a
        /// key on one side means renaming it on the other.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
            Key = reader.ReadString("Key");
            // ReadDataPipeObject of ImageData pairs with WriteDataPipeObject below; switching
            // either side to the plain object methods would break that pairing.
            Image = reader.ReadDataPipeObject<C1.Win.Design.Protocol.Endpoints.Common.ImageData>("Image");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            writer.Write("Key", Key);
            writer.WriteDataPipeObject("Image", Image);
        }
}
/// <summary>
/// Returns a key and an image, with the image held as a plain object rather than as ImageData, so
/// it uses WriteObject and ReadObject.
/// </summary>
public class TryAddImageToToolTipResponse : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Response
{
        public string Key { get; private set; }
        public object Image { get; private set; }
        public TryAddImageToToolTipResponse()
        {
        }
        /// <summary>
        /// Both values are required; a null key or image throws before the response exists.
        /// </summary>
        public TryAddImageToToolTipResponse(string key, object image)
        {
            Key = key ?? throw new System.ArgumentNullException("key");
            Image = image ?? throw new System.ArgumentNullException("image");
        }
        public TryAddImageToToolTipResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Key = reader.ReadString("Key");
            Image = reader.ReadObject("Image");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("Key", Key);
            writer.WriteObject("Image", Image);
        }
}
/// <summary>
/// [Shared] makes the System.Composition container reuse one instance, and [ExportEndpoint]
/// registers the class as an endpoint. The Name below is the route.
/// </summary>
[Shared]
[ExportEndpoint]
public class GetSuperTooltipEndpoint : Endpoint<GetSuperTooltipRequest, GetSuperTooltipResponse>
{
        /// <summary>
        /// Sender passes this string to IRequestSender with every request, so it is the route the
        /// caller and the handler must agree on.
        /// </summary>
        public override string Name => "SuperTooltip/GetSuperTooltip";
        /// <summary>
        /// These two factories rebuild incoming messages through the reader constructors of the
        /// request and response types.
        /// </summary>
        protected override GetSuperTooltipRequest CreateRequest(IDataPipeReader reader) => new GetSuperTooltipRequest(reader);
        protected override GetSuperTooltipResponse CreateResponse(IDataPipeReader reader) => new GetSuperTooltipResponse(reader);
        /// <summary>
        /// Bundles this endpoint with a request sender; the Sender constructor throws if either of
        /// them is null.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
        /// <summary>
        /// Holds only two references, so copying this readonly struct is cheap and never changes
        /// what it sends.
        /// </summary>
        public readonly struct Sender
        {
            private readonly GetSuperTooltipEndpoint _endpoint;
            private readonly IRequestSender _requestSender;
            public Sender(GetSuperTooltipEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }
            /// <summary>
            /// Unlike the other senders in this file, this one accepts a null tooltip, because the
            /// GetSuperTooltipRequest constructor doesn't check its argument.
            /// </summary>
            public GetSuperTooltipResponse SendRequest(object superTooltip) =>
                _requestSender.SendRequest<GetSuperTooltipRequest, GetSuperTooltipResponse>(_endpoint.Name, new GetSuperTooltipRequest(superTooltip));
        }
}
public class GetSuperTooltipRequest : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Request
{
        public object SuperTooltip { get; private set; }
        public GetSuperTooltipRequest()
        {
        }
        /// <summary>
        /// No null check here. The reading and writing methods below use the OrNull and IfNotNull
        /// variants so that a null tooltip can be handled.
        /// </summary>
        public GetSuperTooltipRequest(object superTooltip)
        {
            SuperTooltip = superTooltip;
        }
        public GetSuperTooltipRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ReadObjectOrNull pairs with WriteObjectIfNotNull under the same name, matching the
            // fact that SuperTooltip may be null.
            SuperTooltip = reader.ReadObjectOrNull("SuperTooltip");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObjectIfNotNull("SuperTooltip", SuperTooltip);
        }
}
/// <summary>
/// Returns a required property name and an optional tooltip object.
/// </summary>
public class GetSuperTooltipResponse : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Response
{
        public string PropertyName { get; private set; }
        public object SuperTooltip { get; private set; }
        public GetSuperTooltipResponse()
        {
        }
        /// <summary>
        /// PropertyName is checked for null but superTooltip is not, so a response can name a
        /// property while carrying no tooltip.
        /// </summary>
        public GetSuperTooltipResponse(string propertyName, object superTooltip)
        {
            PropertyName = propertyName ?? throw new System.ArgumentNullException("propertyName");
            SuperTooltip = superTooltip;
        }
        public GetSuperTooltipResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // PropertyName uses the plain ReadString with no null variant, in line with the
            // constructor requiring it. SuperTooltip keeps the OrNull pairing.
            PropertyName = reader.ReadString("PropertyName");
            SuperTooltip = reader.ReadObjectOrNull("SuperTooltip");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("PropertyName", PropertyName);
            writer.WriteObjectIfNotNull("SuperTooltip", SuperTooltip);
        }
}
}
namespace C1.Win.Design.Protocol.Endpoints.SuperTooltipBase
{
/// <summary>
/// Same endpoint pattern as GetSuperTooltipEndpoint, routed under the SuperTooltipBase prefix and
/// returning a font for a given instance.
/// </summary>
[Shared]
[ExportEndpoint]
public class GetFontEndpoint : Endpoint<GetFontRequest, GetFontResponse>
{
        public override string Name => "SuperTooltipBase/GetFont";
        protected override GetFontRequest CreateRequest(IDataPipeReader reader) => new GetFontRequest(reader);
        protected override GetFontResponse CreateResponse(IDataPipeReader reader) => new GetFontResponse(reader);
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
        public readonly struct Sender
        {
            private readonly GetFontEndpoint _endpoint;
            private readonly IRequestSender _requestSender;
            public Sender(GetFontEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }
            /// <summary>
            /// A null instance throws ArgumentNullException from the GetFontRequest constructor,
            /// before anything reaches the request sender.
            /// </summary>
            public GetFontResponse SendRequest(object instance) =>
                _requestSender.SendRequest<GetFontRequest, GetFontResponse>(_endpoint.Name, new GetFontRequest(instance));
        }
}
public class GetFontRequest : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Request
{
        public object Instance { get; private set; }
        public GetFontRequest()
        {
        }
        public GetFontRequest(object instance)
        {
            // Instance is required, which is why ReadProperties and WriteProperties use the plain
            // ReadObject and WriteObject rather than the null-tolerant variants.
            Instance = instance ?? throw new System.ArgumentNullException("instance");
        }
        public GetFontRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
}
/// <summary>
/// Carries the font as an untyped object that may be null, since the constructor doesn't check it.
/// </summary>
public class GetFontResponse : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Response
{
        public object Font { get; private set; }
        public GetFontResponse()
        {
        }
        public GetFontResponse(object font)
        {
            Font = font;
        }
        public GetFontResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The OrNull read pairs with the IfNotNull write below under the name "Font", matching
            // a font that may be null.
            Font = reader.ReadObjectOrNull("Font");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObjectIfNotNull("Font", Font);
        }
}
/// <summary>
/// Same pattern again, routed as "SuperTooltipBase/GetBackgroundImage". It takes a required
/// instance and returns an optional background image.
/// </summary>
[Shared]
[ExportEndpoint]
public class GetBackgroundImageEndpoint : Endpoint<GetBackgroundImageRequest, GetBackgroundImageResponse>
{
        public override string Name => "SuperTooltipBase/GetBackgroundImage";
        protected override GetBackgroundImageRequest CreateRequest(IDataPipeReader reader) => new GetBackgroundImageRequest(reader);
        protected override GetBackgroundImageResponse CreateResponse(IDataPipeReader reader) => new GetBackgroundImageResponse(reader);
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
        public readonly struct Sender
        {
            private readonly GetBackgroundImageEndpoint _endpoint;
            private readonly IRequestSender _requestSender;
            public Sender(GetBackgroundImageEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }
            public GetBackgroundImageResponse SendRequest(object instance) =>
                _requestSender.SendRequest<GetBackgroundImageRequest, GetBackgroundImageResponse>(_endpoint.Name, new GetBackgroundImageRequest(instance));
        }
}
public class GetBackgroundImageRequest : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Request
{
        public object Instance { get; private set; }
        public GetBackgroundImageRequest()
        {
        }
        public GetBackgroundImageRequest(object instance)
        {
            // A null instance is rejected here, so
            // GetBackgroundImageEndpoint.Sender.SendRequest(null) throws before sending.
            Instance = instance ?? throw new System.ArgumentNullException("instance");
        }
        public GetBackgroundImageRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
}
/// <summary>
/// BackgroundImage may be null because the constructor accepts null, and it is serialized with the
/// null-tolerant read and write pair.
/// </summary>
public class GetBackgroundImageResponse : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Response
{
        public object BackgroundImage { get; private set; }
        public GetBackgroundImageResponse()
        {
        }
        public GetBackgroundImageResponse(object backgroundImage)
        {
            BackgroundImage = backgroundImage;
        }
        public GetBackgroundImageResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            BackgroundImage = reader.ReadObjectOrNull("BackgroundImage");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObjectIfNotNull("BackgroundImage", BackgroundImage);
        }
}
/// <summary>
/// Routed as "SuperTooltipBase/GetImagesCount". It takes a required instance and answers with an
/// int count.
/// </summary>
[Shared]
[ExportEndpoint]
public class GetImagesCountEndpoint : Endpoint<GetImagesCountRequest, GetImagesCountResponse>
{
        public override string Name => "SuperTooltipBase/GetImagesCount";
        protected override GetImagesCountRequest CreateRequest(IDataPipeReader reader) => new GetImagesCountRequest(reader);
        protected override GetImagesCountResponse CreateResponse(IDataPipeReader reader) => new GetImagesCountResponse(reader);
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
        public readonly struct Sender
        {
            private readonly GetImagesCountEndpoint _endpoint;
            private readonly IRequestSender _requestSender;
            public Sender(GetImagesCountEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }
            public GetImagesCountResponse SendRequest(object instance) =>
                _requestSender.SendRequest<GetImagesCountRequest, GetImagesCountResponse>(_endpoint.Name, new GetImagesCountRequest(instance));
        }
}
public class GetImagesCountRequest : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Request
{
        public object Instance { get; private set; }
        public GetImagesCountRequest()
        {
        }
        public GetImagesCountRequest(object instance)
        {
            // Instance is required here as well, so the count request always carries a target
            // object.
            Instance = instance ?? throw new System.ArgumentNullException("instance");
        }
        public GetImagesCountRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
}
/// <summary>
/// Carries the count as an int, with no range check in this class; the constructor stores whatever
/// it is given, including negative values.
/// </summary>
public class GetImagesCountResponse : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Response
{
        public int Count { get; private set; }
        public GetImagesCountResponse()
        {
        }
        public GetImagesCountResponse(int count)
        {
            Count = count;
        }
        public GetImagesCountResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ReadInt32OrDefault pairs with WriteIfNotDefault under the name "Count". Keep both
            // sides on the same name and the same int type when changing either.
            Count = reader.ReadInt32OrDefault("Count");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotDefault("Count", Count);
        }
}
/// <summary>
/// Routed as "SuperTooltipBase/GetImageEntry". It takes an instance plus an int index and returns
/// one keyed image.
/// </summary>
[Shared]
[ExportEndpoint]
public class GetImageEntryEndpoint : Endpoint<GetImageEntryRequest, GetImageEntryResponse>
{
        public override string Name => "SuperTooltipBase/GetImageEntry";
        protected override GetImageEntryRequest CreateRequest(IDataPipeReader reader) => new GetImageEntryRequest(reader);
        protected override GetImageEntryResponse CreateResponse(IDataPipeReader reader) => new GetImageEntryResponse(reader);
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
        public readonly struct Sender
        {
            private readonly GetImageEntryEndpoint _endpoint;
            private readonly IRequestSender _requestSender;
            public Sender(GetImageEntryEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }
            /// <summary>
            /// The index is forwarded unchanged. Neither this method nor the request constructor
            /// checks it against any count, so any int, including a negative one, is sent as given.
            /// </summary>
            public GetImageEntryResponse SendRequest(object instance, int index) =>
                _requestSender.SendRequest<GetImageEntryRequest, GetImageEntryResponse>(_endpoint.Name, new GetImageEntryRequest(instance, index));
        }
}
public class GetImageEntryRequest : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Request
{
        public object Instance { get; private set; }
        public int Index { get; private set; }
        public GetImageEntryRequest()
        {
        }
        public GetImageEntryRequest(object instance, int index)
        {
            Instance = instance ?? throw new System.ArgumentNullException("instance");
            // Stored as given, for example 0, 5 or -1. Only Instance is checked.
            Index = index;
        }
        public GetImageEntryRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
            // Index uses the OrDefault read, which pairs with the IfNotDefault write below.
            // Instance uses the plain pair because it cannot be null.
            Index = reader.ReadInt32OrDefault("Index");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            // Index is written with WriteIfNotDefault, pairing with ReadInt32OrDefault above,
            // while Instance is always written with WriteObject.
            writer.WriteIfNotDefault("Index", Index);
        }
}
/// <summary>
/// Returns the key and image of one entry. Both are required, so this response type cannot describe
/// an entry with no key or no image.
/// </summary>
public class GetImageEntryResponse : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Response
{
        public string Key { get; private set; }
        public object Image { get; private set; }
        public GetImageEntryResponse()
        {
        }
        public GetImageEntryResponse(string key, object image)
        {
            // Null checks on both values match the plain ReadString and ReadObject calls in
            // ReadProperties, which have no null-tolerant variant.
            Key = key ?? throw new System.ArgumentNullException("key");
            Image = image ?? throw new System.ArgumentNullException("image");
        }
        public GetImageEntryResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Key = reader.ReadString("Key");
            Image = reader.ReadObject("Image");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("Key", Key);
            writer.WriteObject("Image", Image);
        }
}
}
namespace C1.Win.Design.Protocol.Endpoints.Editor
{
/// <summary>
/// Routed as "Editor/StartEditingOptions". It sends a required instance and gets back a response
/// that holds no data.
/// </summary>
[Shared]
[ExportEndpoint]
public class StartEditingOptionsEndpoint : Endpoint<StartEditingOptionsRequest, StartEditingOptionsResponse>
{
        public override string Name => "Editor/StartEditingOptions";
        protected override StartEditingOptionsRequest CreateRequest(IDataPipeReader reader) => new StartEditingOptionsRequest(reader);
        protected override StartEditingOptionsResponse CreateResponse(IDataPipeReader reader) => new StartEditingOptionsResponse(reader);
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
        public readonly struct Sender
        {
            private readonly StartEditingOptionsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;
            public Sender(StartEditingOptionsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }
            public StartEditingOptionsResponse SendRequest(object instance) =>
                _requestSender.SendRequest<StartEditingOptionsRequest, StartEditingOptionsResponse>(_endpoint.Name, new StartEditingOptionsRequest(instance));
        }
}
public class StartEditingOptionsRequest : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Request
{
        public object Instance { get; private set; }
        public StartEditingOptionsRequest()
        {
        }
        public StartEditingOptionsRequest(object instance)
        {
            // Instance is required, so StartEditingOptionsEndpoint.Sender.SendRequest(null) throws
            // ArgumentNullException before sending.
            Instance = instance ?? throw new System.ArgumentNullException("instance");
        }
        public StartEditingOptionsRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
}
/// <summary>
/// Carries no data. The private parameterless constructor means code outside this class obtains a
/// value through Empty or through the reader constructor.
/// </summary>
public class StartEditingOptionsResponse : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Response
{
        /// <summary>
        /// A single shared instance serves every reply, because the type has no properties to vary.
        /// </summary>
        public static StartEditingOptionsResponse Empty { get; } = new StartEditingOptionsResponse();
        private StartEditingOptionsResponse()
        {
        }
        public StartEditingOptionsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        /// <summary>
        /// Both methods are empty because the type has no properties to read or write.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
}
/// <summary>
/// Routed as "Editor/EndEditingOptions". It sends an instance and a cancel flag and gets back a
/// response that holds no data.
/// </summary>
[Shared]
[ExportEndpoint]
public class EndEditingOptionsEndpoint : Endpoint<EndEditingOptionsRequest, EndEditingOptionsResponse>
{
        public override string Name => "Editor/EndEditingOptions";
        protected override EndEditingOptionsRequest CreateRequest(IDataPipeReader reader) => new EndEditingOptionsRequest(reader);
        protected override EndEditingOptionsResponse CreateResponse(IDataPipeReader reader) => new EndEditingOptionsResponse(reader);
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
        public readonly struct Sender
        {
            private readonly EndEditingOptionsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;
            public Sender(EndEditingOptionsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }
            /// <summary>
            /// Passes cancel through unchanged; instance is checked for null in the request
            /// constructor.
            /// </summary>
            public EndEditingOptionsResponse SendRequest(object instance, bool cancel) =>
                _requestSender.SendRequest<EndEditingOptionsRequest, EndEditingOptionsResponse>(_endpoint.Name, new EndEditingOptionsRequest(instance, cancel));
        }
}
public class EndEditingOptionsRequest : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Request
{
        public object Instance { get; private set; }
        /// <summary>
        /// A bool flag with no further checks; the public parameterless constructor leaves it
        /// false.
        /// </summary>
        public bool Cancel { get; private set; }
        public EndEditingOptionsRequest()
        {
        }
        public EndEditingOptionsRequest(object instance, bool cancel)
        {
            Instance = instance ?? throw new System.ArgumentNullException("instance");
            Cancel = cancel;
        }
        public EndEditingOptionsRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
            // ReadBooleanOrFalse pairs with WriteIfNotFalse under the name "Cancel". Renaming it
            // on only one side would break that pairing.
            Cancel = reader.ReadBooleanOrFalse("Cancel");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            writer.WriteIfNotFalse("Cancel", Cancel);
        }
}
/// <summary>
/// Same shape as StartEditingOptionsResponse: a shared Empty instance, a private parameterless
/// constructor, and no properties.
/// </summary>
public class EndEditingOptionsResponse : Microsoft.DotNet.DesignTools.Protocol.Endpoints.Response
{
        public static EndEditingOptionsResponse Empty { get; } = new EndEditingOptionsResponse();
        private EndEditingOptionsResponse()
        {
        }
        public EndEditingOptionsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        /// <summary>
        /// Nothing to read or write; the type carries no properties.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
}
}
