/*
 * Defines the "FlexGrid/AddBand" request and response messages for a design-time protocol. A
 * caller gets a Sender from the endpoint and passes a parent object, a name and a caption. The
 * Sender wraps them in an AddBandRequest and hands it to an IRequestSender under the endpoint's
 * Name. The AddBandResponse that comes back carries a single band object. Each message writes its
 * own fields to the data pipe, and CreateRequest and CreateResponse rebuild them from a reader on
 * the other side.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    /// <summary>
    /// [Shared] makes the composition container give out one shared instance of this endpoint, and
    /// [ExportEndpoint] exports it so it can be found.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class AddBandEndpoint : Endpoint<AddBandRequest, AddBandResponse>
    {
        /// <summary>
        /// The Sender sends every request under this route string, so changing it changes the route
        /// for every caller.
        /// </summary>
        public override string Name => "FlexGrid/AddBand";

        protected override AddBandRequest CreateRequest(IDataPipeReader reader)
        {
            return new AddBandRequest(reader);
        }

        protected override AddBandResponse CreateResponse(IDataPipeReader reader)
        {
            return new AddBandResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        /// <summary>
        /// Pairs this endpoint with a request sender so that callers supply only the payload. The
        /// constructor throws ArgumentNullException if either one is null.
        /// </summary>
        public struct Sender
        {
            private readonly AddBandEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(AddBandEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// For example, SendRequest(grid, "Band1", "Band 1") builds a request holding those
            /// three values and sends it under "FlexGrid/AddBand". A null argument throws in the
            /// request constructor before anything is sent.
            /// </summary>
            public AddBandResponse SendRequest(object parent, string name, string caption)
            {
                return _requestSender.SendRequest<AddBandRequest, AddBandResponse>(
                    _endpoint.Name,
                    new AddBandRequest(parent, name, caption));
            }
        }
    }

    public class AddBandRequest : Request
    {
        public object Parent { get; private set; }

        public string Name { get; private set; }

        public string Caption { get; private set; }

        /// <summary>
        /// Leaves Parent, Name and Caption null, because only the reading constructor and
        /// ReadProperties fill them.
        /// </summary>
        public AddBandRequest()
        {
        }

        public AddBandRequest(object parent, string name, string caption)
        {
            // The checks run in parameter order, so if several arguments are null the exception
            // names parent first. Only null is rejected.
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Caption = caption ?? throw new ArgumentNullException(nameof(caption));
        }

        public AddBandRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// <summary>
        /// Reads the three fields under the same names and in the same order that WriteProperties
        /// writes them, so the two methods must be changed together.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Parent = reader.ReadObject(nameof(Parent));
            Name = reader.ReadString(nameof(Name));
            Caption = reader.ReadString(nameof(Caption));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Parent), Parent);
            writer.Write(nameof(Name), Name);
            writer.Write(nameof(Caption), Caption);
        }
    }

    public class AddBandResponse : Response
    {
        public object Band { get; private set; }

        public AddBandResponse()
        {
        }

        /// <summary>
        /// A response built through this constructor always carries a non-null band; only the other
        /// two constructors can leave Band null.
        /// </summary>
        public AddBandResponse(object band)
        {
            Band = band ?? throw new ArgumentNullException(nameof(band));
        }

        public AddBandResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Band = reader.ReadObject(nameof(Band));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Band), Band);
        }
    }
}
