/*
 * Defines the "FlexGrid/GetBands" messages. The request sends a parent object, and the response
 * returns that parent's bands as an object array. The Sender builds the request and sends it
 * through an IRequestSender under the endpoint's Name. Both messages write their fields to the
 * data pipe, and the endpoint's CreateRequest and CreateResponse read them back on the receiving
 * side.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    /// <summary>
    /// [Shared] gives one endpoint instance per container, and [ExportEndpoint] exposes it.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class GetBandsEndpoint : Endpoint<GetBandsRequest, GetBandsResponse>
    {
        /// <summary>
        /// The Sender uses this route for every GetBands request.
        /// </summary>
        public override string Name => "FlexGrid/GetBands";

        protected override GetBandsRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetBandsRequest(reader);
        }

        protected override GetBandsResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetBandsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        /// <summary>
        /// Binds this endpoint to a request sender. A null for either one throws in the
        /// constructor.
        /// </summary>
        public struct Sender
        {
            private readonly GetBandsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetBandsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// For example, SendRequest(grid) sends a GetBandsRequest holding grid under
            /// "FlexGrid/GetBands". If parent is null, the request constructor throws before the
            /// send.
            /// </summary>
            public GetBandsResponse SendRequest(object parent)
            {
                return _requestSender.SendRequest<GetBandsRequest, GetBandsResponse>(
                    _endpoint.Name,
                    new GetBandsRequest(parent));
            }
        }
    }

    public class GetBandsRequest : Request
    {
        public object Parent { get; private set; }

        /// <summary>
        /// Parent remains null until the reader path fills it.
        /// </summary>
        public GetBandsRequest()
        {
        }

        public GetBandsRequest(object parent)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
        }

        public GetBandsRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Parent = reader.ReadObject(nameof(Parent));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Parent), Parent);
        }
    }

    public class GetBandsResponse : Response
    {
        public object[] Bands { get; private set; }

        public GetBandsResponse()
        {
        }

        /// <summary>
        /// A null array throws; an empty array is accepted and goes over the pipe as an array with
        /// no elements.
        /// </summary>
        public GetBandsResponse(object[] bands)
        {
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
        }

        public GetBandsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// <summary>
        /// Reads each element back with ReadObject, which matches the per-element WriteObject in
        /// WriteProperties, under the same Bands name.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Bands = reader.ReadArray(nameof(Bands), (r) => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray(nameof(Bands), Bands, (w, v) => w.WriteObject(v));
        }
    }
}
