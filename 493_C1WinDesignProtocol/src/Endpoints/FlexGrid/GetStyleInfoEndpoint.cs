namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    using System;
    using System.Composition;
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

    /// <summary>
    /// Contains information about 'FlexGrid/GetStyleInfo' request.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetStyleInfoEndpoint : Endpoint<GetStyleInfoRequest, GetStyleInfoResponse>
    {
        /// <summary>
        /// Typed wrapper that binds this endpoint's name to a request sender, so callers never pass
        /// the name string by hand.
        /// </summary>
        public struct Sender
        {
            private readonly GetStyleInfoEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            /// <summary>
            /// Initializes a new instance of the <see cref="Sender"/> struct.
            /// </summary>
            /// <param name="endpoint">An instance of <see cref="GetStyleInfoEndpoint"/> to call.</param>
            /// <param name="requestSender">An implementation of <see cref="IRequestSender"/> that performs actual request.</param>
            public Sender(GetStyleInfoEndpoint endpoint, IRequestSender requestSender)
            {
                // Both fields are required because a default-constructed struct leaves them null
                // and SendRequest would then fail on a null reference.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Sends a request to the server.
            /// </summary>
            public GetStyleInfoResponse SendRequest(object instanse)
            {
                // The request constructor rejects a null instance, so a null argument throws here
                // before anything is sent.
                var request = new GetStyleInfoRequest(instanse); 
                // The endpoint name is the routing key and must match Name exactly on both sides
                // of the pipe.
                return _requestSender.SendRequest<GetStyleInfoRequest, GetStyleInfoResponse>(_endpoint.Name, request);
            }
        }

        /// <inheritdoc/>
        public override string Name => "FlexGrid/GetStyleInfo";

        /// <inheritdoc/>
        protected override GetStyleInfoRequest CreateRequest(IDataPipeReader reader) => new GetStyleInfoRequest(reader);

        /// <inheritdoc/>
        protected override GetStyleInfoResponse CreateResponse(IDataPipeReader reader) => new GetStyleInfoResponse(reader);

        /// <summary>
        /// Gets a fluent interface object to call the endpoint.
        /// </summary>
        /// <param name="requestSender">An implementation of <see cref="IRequestSender"/> that performs actual request.</param>
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
    }
}
