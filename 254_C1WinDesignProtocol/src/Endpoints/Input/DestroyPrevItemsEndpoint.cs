/*
 * Declares the "Input/DestroyPrevItems" route, whose request carries only a view model object and
 * whose response carries no data. The request inherits its single ViewModel field and its
 * serialization from ViewModelRequest, so only constructors appear here. A caller takes a Sender
 * from GetSender and calls SendRequest with the view model. The returned response has no
 * properties to read.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Input
{
    [Shared]
    [ExportEndpoint]
    public class DestroyPrevItemsEndpoint : Endpoint<DestroyPrevItemsRequest, DestroyPrevItemsResponse>
    {
        public override string Name => "Input/DestroyPrevItems";

        protected override DestroyPrevItemsRequest CreateRequest(IDataPipeReader reader)
        {
            return new DestroyPrevItemsRequest(reader);
        }

        protected override DestroyPrevItemsResponse CreateResponse(IDataPipeReader reader)
        {
            return new DestroyPrevItemsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly DestroyPrevItemsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(DestroyPrevItemsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null view model makes the ViewModelRequest constructor throw ArgumentNullException
            /// before anything is sent.
            /// </summary>
            public DestroyPrevItemsResponse SendRequest(object viewModel)
            {
                return _requestSender.SendRequest<DestroyPrevItemsRequest, DestroyPrevItemsResponse>(_endpoint.Name,
                    new DestroyPrevItemsRequest(viewModel));
            }
        }

        
    }
    
    public class DestroyPrevItemsRequest : ViewModelRequest
    {

        public DestroyPrevItemsRequest()
        {
        }

        public DestroyPrevItemsRequest(object viewModel)
            : base(viewModel)
        {
        }
        public DestroyPrevItemsRequest(IDataPipeReader reader)
            :base(reader)
        {
        }
    }

    public class DestroyPrevItemsResponse : Response
    {
        /// <summary>
        /// The constructor is private, so apart from Empty, instances come only from the pipe
        /// reader constructor.
        /// </summary>
        private DestroyPrevItemsResponse()
        {

        }

        public DestroyPrevItemsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Provides one shared instance for code that must hand back a response of this type; it
        /// can be reused because the class holds no state.
        /// </summary>
        public static DestroyPrevItemsResponse Empty { get; } = new DestroyPrevItemsResponse();
        /// <summary>
        /// Both methods are empty, so no fields cross the pipe in either direction.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
