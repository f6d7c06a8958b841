/*
 * Defines the "Sizer/UpdateGrid" endpoint, whose request carries a single object instance and
 * whose response carries nothing. A caller gets a Sender from the exported endpoint and calls
 * SendRequest with the instance. The endpoint's Name is sent as the routing key and the reply is
 * returned. CreateRequest and CreateResponse rebuild both messages from a pipe reader on the
 * receiving side.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Sizer
{
    [Shared]
    [ExportEndpoint]
    public class UpdateGridEndpoint : Endpoint<UpdateGridRequest, UpdateGridResponse>
    {
        /// <summary>
        /// Both sides must use this exact string for requests to match.
        /// </summary>
        public override string Name => "Sizer/UpdateGrid";

        protected override UpdateGridRequest CreateRequest(IDataPipeReader reader) 
            => new UpdateGridRequest(reader);

        protected override UpdateGridResponse CreateResponse(IDataPipeReader reader) 
            => new UpdateGridResponse(reader);

        public Sender GetSender(IRequestSender requestSender) 
            => new Sender(this, requestSender);

        /// <summary>
        /// Its constructor throws ArgumentNullException on a null endpoint or request sender.
        /// </summary>
        public struct Sender
        {
            private readonly UpdateGridEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(UpdateGridEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
                _requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
            }

            /// <summary>
            /// The instance is wrapped in a new UpdateGridRequest, whose constructor rejects null
            /// before anything is sent.
            /// </summary>
            public UpdateGridResponse SendRequest(
                object instance
            ) => _requestSender.SendRequest<UpdateGridRequest, UpdateGridResponse>(
                _endpoint.Name, new UpdateGridRequest(
                    instance
                )
            );
        }
    }

    public class UpdateGridRequest : Request
    {
        public object Instance { get; private set; }

        public UpdateGridRequest()
        { }

        public UpdateGridRequest(
            object instance
        ) : base()
        {
            // A null throws ArgumentNullException; any other object is accepted here, and how it
            // is encoded is left to WriteObject.
            this.Instance = instance ?? throw new ArgumentNullException("instance");
        }

        public UpdateGridRequest(IDataPipeReader reader) : base(reader)
        { }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Read and written under the same key through ReadObject and WriteObject.
            this.Instance = reader.ReadObject("Instance");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", this.Instance);
        }
    }
    public class UpdateGridResponse : Response
    {
        /// <summary>
        /// Private constructor; Empty is the shared, stateless instance used for replies.
        /// </summary>
        private UpdateGridResponse() { }
        public UpdateGridResponse(IDataPipeReader reader) : base(reader) { }
        protected override void ReadProperties(IDataPipeReader reader) { }
        protected override void WriteProperties(IDataPipeWriter writer) { }

        public static UpdateGridResponse Empty { get; } = new UpdateGridResponse();
    }
}
