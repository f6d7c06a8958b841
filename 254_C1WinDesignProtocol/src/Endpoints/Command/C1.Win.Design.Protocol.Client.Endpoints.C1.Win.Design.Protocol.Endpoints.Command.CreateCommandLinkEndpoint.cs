/*
 * Defines the "Command/CreateCommandLink" endpoint with its request and response types. A caller
 * gets a Sender from the endpoint, and its SendRequest packs a session, a bar component, an
 * optional existing link and the link's type name, name, text and image into a
 * CreateCommandLinkRequest. The request goes out under the endpoint Name, and the reply is a
 * CreateCommandLinkResponse carrying at most one component. Both message types serialize through
 * paired WriteProperties and ReadProperties overrides, and CreateRequest and CreateResponse
 * rebuild them from a data pipe reader.
 */
using System;
using System.Composition;
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Common;


namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// Shared makes the composition container hand out a single instance, and ExportEndpoint
    /// exports the class so it can be discovered as an endpoint.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class CreateCommandLinkEndpoint : Endpoint<
        CreateCommandLinkRequest,
        CreateCommandLinkResponse>
    {
        /// <summary>
        /// The routing key for this request and response pair. Sender passes it with every request,
        /// so changing it breaks any peer that still uses the old string.
        /// </summary>
        public override string Name => "Command/CreateCommandLink";
        
        protected override CreateCommandLinkRequest CreateRequest(IDataPipeReader reader)
            => new CreateCommandLinkRequest(reader);
        
        protected override CreateCommandLinkResponse CreateResponse(IDataPipeReader reader)
            => new CreateCommandLinkResponse(reader);

        public Sender GetSender(IRequestSender requestSender)
            => new Sender(this, requestSender);
        
        /// <summary>
        /// A readonly struct that only pairs this endpoint with a request sender and keeps no other
        /// state.
        /// </summary>
        public readonly struct Sender
        {
            private readonly CreateCommandLinkEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// <summary>
            /// Both arguments are checked here, so a null endpoint or sender fails when the Sender
            /// is built rather than on the first send.
            /// </summary>
            public Sender(CreateCommandLinkEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Builds the request through the validating constructor, so a null sessionId or bar
            /// throws before anything is sent. It returns whatever response the request sender
            /// yields.
            /// </summary>
            public CreateCommandLinkResponse SendRequest(
                SessionId sessionId,
                IComponent bar,
                IComponent commandLink,
                System.Boolean newCommandLink,
                System.String typeName,
                System.String name,
                System.String text,
                ImageData image)
                => _requestSender.SendRequest<CreateCommandLinkRequest, CreateCommandLinkResponse>(_endpoint.Name, new CreateCommandLinkRequest(sessionId, bar, commandLink, newCommandLink, typeName, name, text, image));
        }
    }

    public class CreateCommandLinkRequest : Request
    {
        public SessionId SessionId { get; private set; }
        
        public IComponent Bar { get; private set; }
        
        // nullable
        public IComponent CommandLink { get; private set; }
        
        public System.Boolean NewCommandLink { get; private set; }
        
        // nullable
        public System.String TypeName { get; private set; }
        
        // nullable
        public System.String Name { get; private set; }
        
        // nullable
        public System.String Text { get; private set; }
        
        // nullable
        public ImageData Image { get; private set; }

        public CreateCommandLinkRequest()
        {
        }
        
        public CreateCommandLinkRequest(
            SessionId sessionId,
            IComponent bar,
            IComponent commandLink,
            System.Boolean newCommandLink,
            System.String typeName,
            System.String name,
            System.String text,
            ImageData image)
        {
            // Only SessionId and Bar are required, and an IsNull session id throws
            // ArgumentNullException just as a null reference would. The other six values may be
            // null or false.
            SessionId = !sessionId.IsNull ? sessionId : throw new ArgumentNullException(nameof(sessionId));
            Bar = bar ?? throw new ArgumentNullException(nameof(bar));
            CommandLink = commandLink;
            NewCommandLink = newCommandLink;
            TypeName = typeName;
            Name = name;
            Text = text;
            Image = image;
        }

        /// <summary>
        /// This deserializing path skips the checks of the constructor above and leaves the
        /// properties to ReadProperties.
        /// </summary>
        public CreateCommandLinkRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        /// <summary>
        /// Keys must match those written in WriteProperties. The OrNull, OrFalse and OrDefault
        /// reads cover fields the writer may skip. For example, a request built with newCommandLink
        /// false writes no NewCommandLink field, and that field reads back as false.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            SessionId = reader.ReadSessionId("SessionId");
            Bar = reader.ReadComponent("Bar");
            CommandLink = reader.ReadComponentOrNull("CommandLink");
            NewCommandLink = reader.ReadBooleanOrFalse("NewCommandLink");
            TypeName = reader.ReadStringOrDefault("TypeName");
            Name = reader.ReadStringOrDefault("Name");
            Text = reader.ReadStringOrDefault("Text");
            Image = reader.ReadDataPipeObjectOrNull<ImageData>("Image");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("SessionId", SessionId);
            writer.Write("Bar", Bar);
            writer.WriteIfNotNull("CommandLink", CommandLink);
            writer.WriteIfNotFalse("NewCommandLink", NewCommandLink);
            writer.WriteIfNotDefault("TypeName", TypeName);
            writer.WriteIfNotDefault("Name", Name);
            writer.WriteIfNotDefault("Text", Text);
            writer.WriteDataPipeObjectIfNotNull("Image", Image);
        }
    }

    public class CreateCommandLinkResponse : Response
    {
        // nullable
        public IComponent CommandLink { get; private set; }

        public CreateCommandLinkResponse()
        {
        }
        
        public CreateCommandLinkResponse(
            IComponent commandLink)
        {
            CommandLink = commandLink;
        }

        public CreateCommandLinkResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        /// <summary>
        /// Paired with WriteIfNotNull below, a null CommandLink writes nothing, and the absent
        /// field reads back as null.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            CommandLink = reader.ReadComponentOrNull("CommandLink");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotNull("CommandLink", CommandLink);
        }
    }
}
