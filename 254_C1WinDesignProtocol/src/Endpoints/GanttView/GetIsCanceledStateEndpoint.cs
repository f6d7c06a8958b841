/*
 * Asks over the pipe whether a given view model is in a canceled state. SendRequest wraps the view
 * model in a GetIsCanceledStateRequest, which serializes only ViewModel through its base class,
 * and the reply carries a single Boolean.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    [Shared, ExportEndpoint]
    public class GetIsCanceledStateEndpoint : Endpoint<GetIsCanceledStateRequest, GetIsCanceledStateResponse>
    {

        public override string Name => "GanttView/GetIsCanceledState";

        protected override GetIsCanceledStateRequest CreateRequest(IDataPipeReader reader) => new GetIsCanceledStateRequest(reader);

        protected override GetIsCanceledStateResponse CreateResponse(IDataPipeReader reader) => new GetIsCanceledStateResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {

            private readonly GetIsCanceledStateEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(
                GetIsCanceledStateEndpoint endpoint,
                IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null viewModel throws ArgumentNullException from the request constructor before
            /// the call reaches the request sender.
            /// </summary>
            public GetIsCanceledStateResponse SendRequest(
                object viewModel)
            {
                return _requestSender.SendRequest<GetIsCanceledStateRequest, GetIsCanceledStateResponse>(
                    _endpoint.Name,
                    new GetIsCanceledStateRequest(viewModel));
            }
        }
    }

    public class GetIsCanceledStateRequest : ViewModelRequest
    {
        public GetIsCanceledStateRequest()
        {
        }

        public GetIsCanceledStateRequest(
            object viewModel)
                : base(viewModel)
        {
        }

        public GetIsCanceledStateRequest(
            IDataPipeReader reader)
                : base(reader)
        {
        }
    }

    public class GetIsCanceledStateResponse : Response
    {
        /// <summary>
        /// Defaults to false; the parameterless and reader constructors leave it false unless the
        /// pipe holds a true value.
        /// </summary>
        public bool IsCanceled { get; private set; }

        public GetIsCanceledStateResponse()
        {
        }

        public GetIsCanceledStateResponse(
            bool isCanceled)
        {
            IsCanceled = isCanceled;
        }

        public GetIsCanceledStateResponse(
            IDataPipeReader reader)
                : base(reader)
        {
        }

        /// <summary>
        /// An absent entry reads as false, which pairs with WriteProperties skipping false values.
        /// For example, a reply built with false writes nothing and still reads back as false.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            IsCanceled = reader.ReadBooleanOrFalse(nameof(IsCanceled));
        }

        /// <summary>
        /// Only true is written, so replacing either this call or the reader call with an
        /// unconditional one breaks the pairing above.
        /// </summary>
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse(nameof(IsCanceled), IsCanceled);
        }
    }
}
