/*
 * Defines the "FlexGrid/SetBands" messages. The request sends an instance together with an array
 * of band objects, and the response has no fields. The Sender builds the request and sends it
 * under the endpoint's Name through an IRequestSender. The bands array is written one element at a
 * time as plain objects and read back the same way.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    /// <summary>
    /// [Shared] gives one container-wide instance of this endpoint, and [ExportEndpoint] exports
    /// it.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class SetBandsEndpoint : Endpoint<SetBandsRequest, SetBandsResponse>
    {
        /// <summary>
        /// This is the route string the Sender uses for SetBands requests.
        /// </summary>
        public override string Name => "FlexGrid/SetBands";

        protected override SetBandsRequest CreateRequest(IDataPipeReader reader)
        {
            return new SetBandsRequest(reader);
        }

        protected override SetBandsResponse CreateResponse(IDataPipeReader reader)
        {
            return new SetBandsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        /// <summary>
        /// Stores the endpoint and the request sender. The constructor throws on a null for either.
        /// </summary>
        public struct Sender
        {
            private readonly SetBandsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SetBandsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// For example, SendRequest(grid, new object[] { b1, b2 }) sends an instance and a
            /// two-element array under "FlexGrid/SetBands". A null instance or a null array throws
            /// before the send.
            /// </summary>
            public SetBandsResponse SendRequest(object instance, object[] bands)
            {
                return _requestSender.SendRequest<SetBandsRequest, SetBandsResponse>(
                    _endpoint.Name,
                    new SetBandsRequest(instance, bands));
            }
        }
    }

    public class SetBandsRequest : Request
    {
        public object Instance { get; private set; }

        public object[] Bands { get; private set; }

        public SetBandsRequest()
        {
        }

        /// <summary>
        /// Both arguments are checked for null, instance first. An empty array passes.
        /// </summary>
        public SetBandsRequest(object instance, object[] bands)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
        }

        public SetBandsRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// <summary>
        /// Reads Instance and then Bands, matching the order and names that WriteProperties writes
        /// them.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // Each element is read with ReadObject, which pairs with the WriteObject lambda in
            // WriteProperties.
            Bands = reader.ReadArray(nameof(Bands), (r) => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            writer.WriteArray(nameof(Bands), Bands, (w, v) => w.WriteObject(v));
        }
    }

    public class SetBandsResponse : Response
    {
        /// <summary>
        /// A shared instance is enough because the response carries no data.
        /// </summary>
        public static SetBandsResponse Empty { get; } = new SetBandsResponse();

        /// <summary>
        /// Being private, this constructor leaves Empty and the reader constructor as the only ways
        /// to get an instance.
        /// </summary>
        private SetBandsResponse()
        {
        }

        public SetBandsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
}
