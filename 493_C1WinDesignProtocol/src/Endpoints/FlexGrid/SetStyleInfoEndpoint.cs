namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    using System;
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

    /// <summary>
    /// Contains information about 'FlexGrid/SetStyleInfo' request.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class SetStyleInfoEndpoint : Endpoint<SetStyleInfoRequest, SetStyleInfoResponse>
    {
        /// <summary>
        /// Typed wrapper that binds this endpoint's name to a request sender, so callers never pass
        /// the name string by hand.
        /// </summary>
        public struct Sender
        {
            private readonly SetStyleInfoEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// <summary>
            /// Initializes a new instance of the <see cref="Sender"/> struct.
            /// </summary>
            /// <param name="endpoint">An instance of <see cref="SetStyleInfoEndpoint"/> to call.</param>
            /// <param name="requestSender">An implementation of <see cref="IRequestSender"/> that performs actual request.</param>
            public Sender(SetStyleInfoEndpoint endpoint, IRequestSender requestSender)
            {
                // Both fields are required because a default-constructed struct leaves them null
                // and SendRequest would then fail on a null reference.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Sends a request to the server.
            /// </summary>
            public SetStyleInfoResponse SendRequest(object instanse, string styleInfo)
            {
                // Null checks on both arguments happen in the request constructor, so a bad
                // argument throws before anything is sent.
                var request = new SetStyleInfoRequest(instanse, styleInfo);
                // The endpoint name is the routing key and must match Name exactly on both sides
                // of the pipe.
                return _requestSender.SendRequest<SetStyleInfoRequest, SetStyleInfoResponse>(_endpoint.Name, request);
            }
        }

        /// <inheritdoc/>
        public override string Name => "FlexGrid/SetStyleInfo";

        /// <inheritdoc/>
        protected override SetStyleInfoRequest CreateRequest(IDataPipeReader reader) => new SetStyleInfoRequest(reader);

        /// <inheritdoc/>
        protected override SetStyleInfoResponse CreateResponse(IDataPipeReader reader) => new SetStyleInfoResponse(reader);

        /// <summary>
        /// Gets a fluent interface object to call the endpoint.
        /// </summary>
        /// <param name="requestSender">An implementation of <see cref="IRequestSender"/> that performs actual request.</param>
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
    }
}
