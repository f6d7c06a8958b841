/*
 * Defines eight design-time protocol endpoints for command operations, each pairing one request
 * type with one response type under a fixed route string. CreateRequest and CreateResponse rebuild
 * the typed request or response from an IDataPipeReader by calling that type's reader constructor.
 * On the calling side, GetSender binds an endpoint to an IRequestSender in a small Sender struct.
 * Its SendRequest builds the request from plain arguments, sends it under the endpoint's Name, and
 * returns the typed response. The route string is the only link between a Sender and its endpoint,
 * so each Name must stay unique within the set.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// Shared makes the composition container hand out a single instance of this endpoint, and
    /// ExportEndpoint marks it for export. Every endpoint below carries the same pair.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class CreateCommandNameEndpoint : Endpoint<CreateCommandNameRequest, CreateCommandNameResponse>
    {
        /// <summary>
        /// Route key for this endpoint. Sender.SendRequest passes this exact string with each
        /// request, so renaming it changes where requests go. It must also stay distinct from the
        /// other Command/ routes in this set.
        /// </summary>
        public override string Name
        {
            get { return "Command/CreateCommandName"; }
        }

        /// <summary>
        /// Rebuilds an incoming request from pipe data through the reader constructor, which hands
        /// the reader straight to the Request base.
        /// </summary>
        protected override CreateCommandNameRequest CreateRequest(IDataPipeReader reader)
        {
            return new CreateCommandNameRequest(reader);
        }

        /// <summary>
        /// Same pattern for the reply: the reader constructor turns the pipe data back into a
        /// CreateCommandNameResponse whose Name is read as a required string.
        /// </summary>
        protected override CreateCommandNameResponse CreateResponse(IDataPipeReader reader)
        {
            return new CreateCommandNameResponse(reader);
        }

        /// <summary>
        /// Returns a new Sender by value. If requestSender is null, the Sender constructor throws
        /// at this point rather than later at send time.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Value type holding only two references, so creating one per call costs no heap
        /// allocation. A default(Sender) skips the constructor checks and leaves both fields null.
        /// </summary>
        public struct Sender
        {
            private readonly CreateCommandNameEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// <summary>
            /// Both arguments are required. Checking them here means SendRequest can use the fields
            /// without further tests.
            /// </summary>
            public Sender(CreateCommandNameEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Wraps the three arguments in a CreateCommandNameRequest and returns the typed
            /// response for the Command/CreateCommandName route. A null instance throws
            /// ArgumentNullException before anything is sent. commandLink and commandTypeName may
            /// be null, and in that case they are left out of the written data.
            /// </summary>
            public CreateCommandNameResponse SendRequest(object instance, object commandLink, string commandTypeName)
            {
                return _requestSender.SendRequest<CreateCommandNameRequest, CreateCommandNameResponse>(
                    _endpoint.Name, new CreateCommandNameRequest(instance, commandLink, commandTypeName));
            }
        }
    }

    /// <summary>
    /// Same shape as the endpoint above, routed as Command/DeleteLink. Its request carries only an
    /// instance, and its response has no fields.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class DeleteLinkEndpoint : Endpoint<DeleteLinkRequest, DeleteLinkResponse>
    {
        public override string Name
        {
            get { return "Command/DeleteLink"; }
        }

        /// <summary>
        /// Reads a DeleteLinkRequest, whose only field is the required Instance object.
        /// </summary>
        protected override DeleteLinkRequest CreateRequest(IDataPipeReader reader)
        {
            return new DeleteLinkRequest(reader);
        }

        /// <summary>
        /// The response type has no properties to read, so this only produces an empty
        /// DeleteLinkResponse through its reader constructor.
        /// </summary>
        protected override DeleteLinkResponse CreateResponse(IDataPipeReader reader)
        {
            return new DeleteLinkResponse(reader);
        }

        /// <summary>
        /// Binds this endpoint to the given transport. The returned struct stays valid only as long
        /// as the caller keeps the transport usable.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly DeleteLinkEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(DeleteLinkEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The result carries no data, so the caller learns only that the call returned. A null
            /// instance throws before the request is sent.
            /// </summary>
            public DeleteLinkResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<DeleteLinkRequest, DeleteLinkResponse>(_endpoint.Name,
                    new DeleteLinkRequest(instance));
            }
        }
    }

    /// <summary>
    /// Routed as Command/GetCommandHolder. It sends one instance and gets back a Holder that the
    /// response reads and writes as optional.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetCommandHolderEndpoint : Endpoint<GetCommandHolderRequest, GetCommandHolderResponse>
    {
        public override string Name
        {
            get { return "Command/GetCommandHolder"; }
        }

        /// <summary>
        /// Builds a GetCommandHolderRequest from pipe data through its reader constructor.
        /// </summary>
        protected override GetCommandHolderRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetCommandHolderRequest(reader);
        }

        /// <summary>
        /// The resulting response may hold a null Holder, because its ReadProperties uses
        /// ReadObjectOrNull.
        /// </summary>
        protected override GetCommandHolderResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetCommandHolderResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetCommandHolderEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetCommandHolderEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Callers must be ready for a null Holder in the result. Only instance is checked for
            /// null here, through the request constructor.
            /// </summary>
            public GetCommandHolderResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<GetCommandHolderRequest, GetCommandHolderResponse>(
                    _endpoint.Name, new GetCommandHolderRequest(instance));
            }
        }
    }

    /// <summary>
    /// Routed as Command/GetCommands. The response carries an object array that is read and written
    /// element by element.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetCommandsEndpoint : Endpoint<GetCommandsRequest, GetCommandsResponse>
    {
        public override string Name
        {
            get { return "Command/GetCommands"; }
        }

        /// <summary>
        /// Builds a GetCommandsRequest from pipe data; its Instance is read as a required object.
        /// </summary>
        protected override GetCommandsRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetCommandsRequest(reader);
        }

        /// <summary>
        /// Reads the Commands array through the response's reader constructor.
        /// </summary>
        protected override GetCommandsResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetCommandsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetCommandsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetCommandsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Sends the single instance and returns the response holding the Commands array. The
            /// array order is the order in which the elements were written.
            /// </summary>
            public GetCommandsResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<GetCommandsRequest, GetCommandsResponse>(
                    _endpoint.Name, new GetCommandsRequest(instance));
            }
        }
    }

    /// <summary>
    /// Routed as Command/GetCommandTypeName. It sends one instance and gets one required type-name
    /// string back.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetCommandTypeNameEndpoint : Endpoint<GetCommandTypeNameRequest, GetCommandTypeNameResponse>
    {
        public override string Name
        {
            get { return "Command/GetCommandTypeName"; }
        }

        /// <summary>
        /// Builds a GetCommandTypeNameRequest from pipe data.
        /// </summary>
        protected override GetCommandTypeNameRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetCommandTypeNameRequest(reader);
        }

        /// <summary>
        /// Builds a GetCommandTypeNameResponse, whose TypeName is read with ReadString rather than
        /// an OrDefault variant.
        /// </summary>
        protected override GetCommandTypeNameResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetCommandTypeNameResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetCommandTypeNameEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetCommandTypeNameEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null instance throws in the request constructor before the request reaches the
            /// sender.
            /// </summary>
            public GetCommandTypeNameResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<GetCommandTypeNameRequest, GetCommandTypeNameResponse>(
                    _endpoint.Name, new GetCommandTypeNameRequest(instance));
            }
        }
    }

    /// <summary>
    /// The only endpoint in this set whose request takes no arguments. Its response is an array of
    /// type-name strings.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetCommandTypeNamesEndpoint : Endpoint<GetCommandTypeNamesRequest, GetCommandTypeNamesResponse>
    {
        public override string Name
        {
            get { return "Command/GetCommandTypeNames"; }
        }

        /// <summary>
        /// The request has no fields, so this only produces an empty GetCommandTypeNamesRequest
        /// through its reader constructor.
        /// </summary>
        protected override GetCommandTypeNamesRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetCommandTypeNamesRequest(reader);
        }

        /// <summary>
        /// Reads the TypeNames string array.
        /// </summary>
        protected override GetCommandTypeNamesResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetCommandTypeNamesResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetCommandTypeNamesEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetCommandTypeNamesEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// No parameters are needed, because the request itself carries nothing.
            /// </summary>
            public GetCommandTypeNamesResponse SendRequest()
            {
                // Reuses the single static Empty request instead of creating a new one. This works
                // because the request has no fields that could differ between calls.
                return _requestSender.SendRequest<GetCommandTypeNamesRequest, GetCommandTypeNamesResponse>(
                    _endpoint.Name, GetCommandTypeNamesRequest.Empty);
            }
        }
    }

    /// <summary>
    /// Routed as Command/GetCommandTypeDescription. It sends an instance plus an optional new type
    /// name and gets back one description string.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetCommandTypeDescriptionEndpoint
        : Endpoint<GetCommandTypeDescriptionRequest, GetCommandTypeDescriptionResponse>
    {
        public override string Name
        {
            get { return "Command/GetCommandTypeDescription"; }
        }

        /// <summary>
        /// Builds a GetCommandTypeDescriptionRequest. NewTypeName comes back as null when the
        /// sender omitted it.
        /// </summary>
        protected override GetCommandTypeDescriptionRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetCommandTypeDescriptionRequest(reader);
        }

        /// <summary>
        /// Reads the Description string as a required field.
        /// </summary>
        protected override GetCommandTypeDescriptionResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetCommandTypeDescriptionResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetCommandTypeDescriptionEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetCommandTypeDescriptionEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// instance must not be null, but newTypeName may be; a null name is then left out of
            /// the written data. Returns the response read back on this endpoint's route.
            /// </summary>
            public GetCommandTypeDescriptionResponse SendRequest(object instance, string newTypeName)
            {
                return _requestSender.SendRequest<GetCommandTypeDescriptionRequest, GetCommandTypeDescriptionResponse>(
                    _endpoint.Name, new GetCommandTypeDescriptionRequest(instance, newTypeName));
            }
        }
    }

    /// <summary>
    /// Takes the same instance and newTypeName pair as the description endpoint, but sends it on
    /// its own route with its own request and response types.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetCommandTextEndpoint : Endpoint<GetCommandTextRequest, GetCommandTextResponse>
    {
        public override string Name
        {
            get { return "Command/GetCommandText"; }
        }

        /// <summary>
        /// Builds a GetCommandTextRequest from pipe data through its reader constructor.
        /// </summary>
        protected override GetCommandTextRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetCommandTextRequest(reader);
        }

        /// <summary>
        /// Builds a GetCommandTextResponse from pipe data through its reader constructor.
        /// </summary>
        protected override GetCommandTextResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetCommandTextResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetCommandTextEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetCommandTextEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Packs both arguments into a GetCommandTextRequest and returns the response read back
            /// on the Command/GetCommandText route.
            /// </summary>
            public GetCommandTextResponse SendRequest(object instance, string newTypeName)
            {
                return _requestSender.SendRequest<GetCommandTextRequest, GetCommandTextResponse>(
                    _endpoint.Name, new GetCommandTextRequest(instance, newTypeName));
            }
        }
    }
}
