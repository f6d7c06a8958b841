/*
 * Declares the "Input/GetIsCanceledState" route, which asks for the canceled state that belongs to
 * a view model object. The request inherits its single ViewModel field from ViewModelRequest, and
 * the response carries one bool, IsCanceled. A caller takes a Sender from GetSender, calls
 * SendRequest with the view model, then reads IsCanceled from the returned response.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Input
{
    [Shared]
    [ExportEndpoint]
    public class GetIsCanceledStateEndpoint : Endpoint<GetIsCanceledStateRequest, GetIsCanceledStateResponse>
    {
        public override string Name => "Input/GetIsCanceledState";

        protected override GetIsCanceledStateRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetIsCanceledStateRequest(reader);
        }

        protected override GetIsCanceledStateResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetIsCanceledStateResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetIsCanceledStateEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetIsCanceledStateEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null view model makes the ViewModelRequest constructor throw ArgumentNullException
            /// before anything is sent.
            /// </summary>
            public GetIsCanceledStateResponse SendRequest(object viewModel)
            {
                return _requestSender.SendRequest<GetIsCanceledStateRequest, GetIsCanceledStateResponse>(_endpoint.Name,
                    new GetIsCanceledStateRequest(viewModel));
            }
        }

        
    }
    
    public class GetIsCanceledStateRequest : ViewModelRequest
    {

        public GetIsCanceledStateRequest()
        {
        }

        public GetIsCanceledStateRequest(object viewModel)
            : base(viewModel)
        {
        }
        public GetIsCanceledStateRequest(IDataPipeReader reader)
            :base(reader)
        {
        }
    }

    public class GetIsCanceledStateResponse : Response
    {
        public bool IsCanceled { get; private set; }

        /// <summary>
        /// Leaves IsCanceled false, the same value a response reads back when no entry was written
        /// for it.
        /// </summary>
        public GetIsCanceledStateResponse()
        {

        }

        /// <summary>
        /// Sets the value directly, and both true and false are accepted; there is no null check to
        /// make, unlike the reference-typed responses.
        /// </summary>
        public GetIsCanceledStateResponse(bool isCanceled)
        {
            IsCanceled = isCanceled;
        }
        public GetIsCanceledStateResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Works as a pair with WriteIfNotFalse below: a false value is not written, and a
            // missing entry reads back as false, so both cases give IsCanceled == false.
            IsCanceled = reader.ReadBooleanOrFalse(nameof(IsCanceled));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse(nameof(IsCanceled), IsCanceled);
        }
    }
}
