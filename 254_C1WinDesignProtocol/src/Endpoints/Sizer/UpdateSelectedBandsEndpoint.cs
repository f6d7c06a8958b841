/*
 * Defines the "Sizer/UpdateSelectedBands" endpoint, whose request carries an object instance, a
 * property name and a value of any type, and whose response carries nothing. Sender.SendRequest
 * wraps the three arguments in a request and sends it under the endpoint's Name. The request
 * writes Instance and Value with WriteObject and PropertyName as a string, and reads them back
 * under the same keys with the matching calls. CreateRequest and CreateResponse rebuild the
 * messages from a pipe reader on the receiving side.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Sizer
{
    [Shared]
    [ExportEndpoint]
    public class UpdateSelectedBandsEndpoint : Endpoint<UpdateSelectedBandsRequest, UpdateSelectedBandsResponse>
    {
        /// <summary>
        /// Routing key; it must match on both sides.
        /// </summary>
        public override string Name => "Sizer/UpdateSelectedBands";

        protected override UpdateSelectedBandsRequest CreateRequest(IDataPipeReader reader) 
            => new UpdateSelectedBandsRequest(reader);

        protected override UpdateSelectedBandsResponse CreateResponse(IDataPipeReader reader) 
            => new UpdateSelectedBandsResponse(reader);

        public Sender GetSender(IRequestSender requestSender) 
            => new Sender(this, requestSender);

        /// <summary>
        /// Its constructor throws ArgumentNullException when given a null endpoint or request
        /// sender.
        /// </summary>
        public struct Sender
        {
            private readonly UpdateSelectedBandsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(UpdateSelectedBandsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
                _requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
            }

            /// <summary>
            /// A null instance, property name or value throws from the request constructor before
            /// anything is sent, so a null value cannot be passed along this path.
            /// </summary>
            public UpdateSelectedBandsResponse SendRequest(
                object instance,
                string propertyName,
                object value
            ) => _requestSender.SendRequest<UpdateSelectedBandsRequest, UpdateSelectedBandsResponse>(
                _endpoint.Name, new UpdateSelectedBandsRequest(
                    instance,
                    propertyName,
                    value
                )
            );
        }
    }

    public class UpdateSelectedBandsRequest : Request
    {
        public object Instance { get; private set; }

        public string PropertyName { get; private set; }

        public object Value { get; private set; }

        public UpdateSelectedBandsRequest()
        { }

        public UpdateSelectedBandsRequest(
            object instance,
            string propertyName,
            object value
        ) : base()
        {
            // All three are required, including Value; an empty propertyName string still passes
            // the check.
            this.Instance = instance ?? throw new ArgumentNullException("instance");
            this.PropertyName = propertyName ?? throw new ArgumentNullException("propertyName");
            this.Value = value ?? throw new ArgumentNullException("value");
        }

        public UpdateSelectedBandsRequest(IDataPipeReader reader) : base(reader)
        { }
        /// <summary>
        /// The string and object reads must stay in step with the Write and WriteObject calls in
        /// WriteProperties; Value is typed object, so which values it can hold depends on what
        /// WriteObject can encode.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            this.Instance = reader.ReadObject("Instance");
            this.PropertyName = reader.ReadString("PropertyName");
            this.Value = reader.ReadObject("Value");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", this.Instance);
            writer.Write("PropertyName", this.PropertyName);
            writer.WriteObject("Value", this.Value);
        }
    }
    public class UpdateSelectedBandsResponse : Response
    {
        /// <summary>
        /// Private constructor; replies use the shared Empty instance or the reader constructor
        /// called by CreateResponse.
        /// </summary>
        private UpdateSelectedBandsResponse() { }
        public UpdateSelectedBandsResponse(IDataPipeReader reader) : base(reader) { }
        protected override void ReadProperties(IDataPipeReader reader) { }
        protected override void WriteProperties(IDataPipeWriter writer) { }

        public static UpdateSelectedBandsResponse Empty { get; } = new UpdateSelectedBandsResponse();
    }
}
