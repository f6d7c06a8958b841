/*
 * Defines the "Ribbon/FloatieAddControlHost" endpoint, which sends a floatie service object, a
 * name and a type name over the data pipe and gets back one Hide flag. A caller gets a Sender from
 * the exported endpoint, and Sender.SendRequest builds the request and passes it to the request
 * sender under the endpoint's Name. On the receiving side, CreateRequest and CreateResponse
 * rebuild each message from a pipe reader. Request and response write their fields under fixed
 * keys and read them back under the same keys, so both sides must agree on those strings.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    /// <summary>
    /// Shared makes the composition container hand out one endpoint instance, and ExportEndpoint
    /// exports it so it can be found as an endpoint.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class FloatieAddControlHostEndpoint : Endpoint<FloatieAddControlHostRequest, FloatieAddControlHostResponse>
    {
        /// <summary>
        /// Routing key sent with every request; both sides must use exactly this string.
        /// </summary>
        public override string Name => "Ribbon/FloatieAddControlHost";

        protected override FloatieAddControlHostRequest CreateRequest(IDataPipeReader reader) 
            => new FloatieAddControlHostRequest(reader);

        protected override FloatieAddControlHostResponse CreateResponse(IDataPipeReader reader) 
            => new FloatieAddControlHostResponse(reader);

        public Sender GetSender(IRequestSender requestSender) 
            => new Sender(this, requestSender);

        /// <summary>
        /// Holds the endpoint and the request sender; its constructor throws ArgumentNullException
        /// if either is null.
        /// </summary>
        public struct Sender
        {
            private readonly FloatieAddControlHostEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(FloatieAddControlHostEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
                _requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
            }

            /// <summary>
            /// The request is built first, so its constructor's null checks run before anything is
            /// sent; the response comes back as the return value.
            /// </summary>
            public FloatieAddControlHostResponse SendRequest(
                object floatieService,
                string name,
                string typeName
            ) => _requestSender.SendRequest<FloatieAddControlHostRequest, FloatieAddControlHostResponse>(
                _endpoint.Name, new FloatieAddControlHostRequest(
                    floatieService,
                    name,
                    typeName
                )
            );
        }
    }

    /// <summary>
    /// The parameterless constructor leaves all three properties null.
    /// </summary>
    public class FloatieAddControlHostRequest : Request
    {
        public object FloatieService { get; private set; }

        public string Name { get; private set; }

        public string TypeName { get; private set; }

        public FloatieAddControlHostRequest()
        { }

        public FloatieAddControlHostRequest(
            object floatieService,
            string name,
            string typeName
        ) : base()
        {
            // All three arguments are required and a null throws, though an empty name or type
            // name passes.
            this.FloatieService = floatieService ?? throw new ArgumentNullException("floatieService");
            this.Name = name ?? throw new ArgumentNullException("name");
            this.TypeName = typeName ?? throw new ArgumentNullException("typeName");
        }

        /// <summary>
        /// Used by CreateRequest to rebuild a request from the pipe.
        /// </summary>
        public FloatieAddControlHostRequest(IDataPipeReader reader) : base(reader)
        { }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Keys must match WriteProperties exactly; FloatieService is an arbitrary object, so
            // it goes through ReadObject and WriteObject rather than the string calls.
            this.FloatieService = reader.ReadObject("FloatieService");
            this.Name = reader.ReadString("Name");
            this.TypeName = reader.ReadString("TypeName");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("FloatieService", this.FloatieService);
            writer.Write("Name", this.Name);
            writer.Write("TypeName", this.TypeName);
        }
    }
    public class FloatieAddControlHostResponse : Response
    {
        /// <summary>
        /// False unless the replying side sets it.
        /// </summary>
        public bool Hide { get; private set; }

        public FloatieAddControlHostResponse()
        { }

        public FloatieAddControlHostResponse(
            bool hide
        ) : base()
        {
            this.Hide = hide;
        }


        public FloatieAddControlHostResponse(IDataPipeReader reader) : base(reader) { }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Paired with WriteIfNotFalse below: a false Hide is left off the pipe and the missing
            // key reads back as false, so both values round-trip.
            this.Hide = reader.ReadBooleanOrFalse("Hide");
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse("Hide", this.Hide);
        }
    }
}
