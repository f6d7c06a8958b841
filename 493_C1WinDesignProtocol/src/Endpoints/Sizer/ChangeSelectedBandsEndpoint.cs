/*
 * Defines the "Sizer/UpdateSelectedBands" endpoint, whose request sends an object instance, a
 * property name and a value, and whose response carries no data. The endpoint class maps the route
 * name to reader-based constructors for both message types, and the nested Sender builds and sends
 * the request in one call. The request serializes its three values under fixed keys. The response
 * has no readable or writable properties and offers a shared Empty instance for code that needs to
 * return one.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Sizer
{
    [Shared]
    [ExportEndpoint]
    public class UpdateSelectedBandsEndpoint : Endpoint<UpdateSelectedBandsRequest, UpdateSelectedBandsResponse>
    {
        /// <summary>
        /// This string, not the class or file name, is the route Sender uses, so both sides must
        /// agree on it exactly.
        /// </summary>
        public override string Name => "Sizer/UpdateSelectedBands";
        protected override UpdateSelectedBandsRequest CreateRequest(IDataPipeReader reader) => new(reader);

        protected override UpdateSelectedBandsResponse CreateResponse(IDataPipeReader reader) => new(reader);

        public Sender GetSender(IRequestSender requestSender) => new(this, requestSender);

        public struct Sender
        {
            private readonly UpdateSelectedBandsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(UpdateSelectedBandsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// All three arguments are checked in the request constructor, so a null instance,
            /// propertyName or value throws before anything is sent.
            /// </summary>
            public UpdateSelectedBandsResponse SendRequest(object instance, string propertyName, object value) =>
                _requestSender.SendRequest<UpdateSelectedBandsRequest, UpdateSelectedBandsResponse>(_endpoint.Name, new UpdateSelectedBandsRequest(instance, propertyName, value));
        }
    }

    public class UpdateSelectedBandsRequest : Request
    {
        public object Instance { get; private set; }
        public string PropertyName { get; private set; }
        public object Value { get; private set; }

        public UpdateSelectedBandsRequest()
        {
        }

        /// <summary>
        /// Value is also required to be non-null, so a request built here can never carry a null
        /// value.
        /// </summary>
        public UpdateSelectedBandsRequest(object instance, string propertyName, object value)
        {
            Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
            PropertyName = propertyName ?? throw new System.ArgumentNullException(nameof(propertyName));
            Value = value ?? throw new System.ArgumentNullException(nameof(value));
        }

        public UpdateSelectedBandsRequest(IDataPipeReader reader) : base(reader) { }

        /// <summary>
        /// Keys and kinds must match WriteProperties: the two objects use the object reader and
        /// PropertyName uses the string reader.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
            PropertyName = reader.ReadString("PropertyName");
            Value = reader.ReadObject("Value");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            writer.Write("PropertyName", PropertyName);
            writer.WriteObject("Value", Value);
        }
    }

    public class UpdateSelectedBandsResponse : Response
    {
        /// <summary>
        /// Being private, this constructor can only be reached through Empty, so code outside the
        /// class gets a response either from the reader or from that shared instance.
        /// </summary>
        private UpdateSelectedBandsResponse()
        {
        }

        public UpdateSelectedBandsResponse(IDataPipeReader reader) : base(reader) { }

        /// <summary>
        /// Both serialization methods are empty because the response has no properties; only the
        /// fact that a reply arrived carries meaning.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }

        /// <summary>
        /// The instance is created once and reused for every caller; it holds no state, so sharing
        /// it has no effect on other callers.
        /// </summary>
        public static UpdateSelectedBandsResponse Empty { get; } = new UpdateSelectedBandsResponse();
    }
}
