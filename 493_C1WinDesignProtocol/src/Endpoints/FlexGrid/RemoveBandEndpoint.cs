/*
 * Defines the "FlexGrid/RemoveBand" messages. The request names a parent and the band to remove
 * from it, and the response carries no fields. The Sender builds the request from both objects and
 * sends it under the endpoint's Name through an IRequestSender. Because the response is empty, the
 * code keeps one shared Empty instance and a reader constructor, and exposes no public way to
 * build another.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    /// <summary>
    /// [Shared] makes the container share one instance, and [ExportEndpoint] exports it.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class RemoveBandEndpoint : Endpoint<RemoveBandRequest, RemoveBandResponse>
    {
        /// <summary>
        /// The Sender passes this route with each RemoveBand request.
        /// </summary>
        public override string Name => "FlexGrid/RemoveBand";

        protected override RemoveBandRequest CreateRequest(IDataPipeReader reader)
        {
            return new RemoveBandRequest(reader);
        }

        protected override RemoveBandResponse CreateResponse(IDataPipeReader reader)
        {
            return new RemoveBandResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        /// <summary>
        /// Wraps this endpoint and a request sender, and rejects a null for either.
        /// </summary>
        public struct Sender
        {
            private readonly RemoveBandEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(RemoveBandEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// For example, SendRequest(grid, band) sends a RemoveBandRequest holding both objects
            /// under "FlexGrid/RemoveBand". If either argument is null, the constructor throws
            /// before anything is sent.
            /// </summary>
            public RemoveBandResponse SendRequest(object parent, object band)
            {
                return _requestSender.SendRequest<RemoveBandRequest, RemoveBandResponse>(
                    _endpoint.Name,
                    new RemoveBandRequest(parent, band));
            }
        }
    }

    public class RemoveBandRequest : Request
    {
        public object Parent { get; private set; }

        public object Band { get; private set; }

        public RemoveBandRequest()
        {
        }

        /// <summary>
        /// parent is checked before band, so if both are null the exception names parent.
        /// </summary>
        public RemoveBandRequest(object parent, object band)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            Band = band ?? throw new ArgumentNullException(nameof(band));
        }

        public RemoveBandRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// <summary>
        /// Reads Parent and then Band, in the same order and under the same names that
        /// WriteProperties writes them.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Parent = reader.ReadObject(nameof(Parent));
            Band = reader.ReadObject(nameof(Band));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Parent), Parent);
            writer.WriteObject(nameof(Band), Band);
        }
    }

    public class RemoveBandResponse : Response
    {
        /// <summary>
        /// A single reusable instance, which works because the response has no fields that could
        /// differ between replies.
        /// </summary>
        public static RemoveBandResponse Empty { get; } = new RemoveBandResponse();

        /// <summary>
        /// Because this constructor is private, code outside the class can only use Empty or the
        /// reader constructor.
        /// </summary>
        private RemoveBandResponse()
        {
        }

        public RemoveBandResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// <summary>
        /// The body is empty to match the empty WriteProperties, so the pipe neither writes nor
        /// reads any field for this response.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
