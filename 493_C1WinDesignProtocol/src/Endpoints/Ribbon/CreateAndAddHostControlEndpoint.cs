/*
 * Defines the "Ribbon/CreateAndAddHostControl" endpoint, which sends a type name and an object
 * instance and receives one object back as RibbonControlHost. The endpoint class maps its name to
 * reader-based constructors for both message types. The Sender struct wraps an IRequestSender and
 * builds the request in one call. Both message types serialize plain object values through
 * WriteObject and ReadObject, alongside the string type name.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class CreateAndAddHostControlEndpoint : Endpoint<CreateAndAddHostControlRequest, CreateAndAddHostControlResponse>
    {
        /// <summary>
        /// Sender uses this string as the route for every request, so both ends must agree on it.
        /// </summary>
        public override string Name => "Ribbon/CreateAndAddHostControl";
        protected override CreateAndAddHostControlRequest CreateRequest(IDataPipeReader reader) => new(reader);

        protected override CreateAndAddHostControlResponse CreateResponse(IDataPipeReader reader) => new(reader);

        public Sender GetSender(IRequestSender requestSender) => new(this, requestSender);

        public struct Sender
        {
            private readonly CreateAndAddHostControlEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(CreateAndAddHostControlEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Both arguments go through the request constructor, so a null typeName or instance
            /// throws before the call reaches the request sender.
            /// </summary>
            public CreateAndAddHostControlResponse SendRequest(string typeName, object instance) =>
                _requestSender.SendRequest<CreateAndAddHostControlRequest, CreateAndAddHostControlResponse>(_endpoint.Name, new CreateAndAddHostControlRequest(typeName, instance));
        }
    }

    public class CreateAndAddHostControlRequest : Request
    {
        public string TypeName { get; private set; }
        public object Instance { get; private set; }

        /// <summary>
        /// This constructor is the only one that leaves TypeName and Instance unset, because
        /// neither property is assigned here.
        /// </summary>
        public CreateAndAddHostControlRequest()
        {
        }

        public CreateAndAddHostControlRequest(string typeName, object instance)
        {
            TypeName = typeName ?? throw new System.ArgumentNullException(nameof(typeName));
            Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
        }

        public CreateAndAddHostControlRequest(IDataPipeReader reader) : base(reader) { }

        /// <summary>
        /// Keys and kinds must match WriteProperties: TypeName goes through the string reader and
        /// Instance through the object reader.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            TypeName = reader.ReadString("TypeName");
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("TypeName", TypeName);
            writer.WriteObject("Instance", Instance);
        }
    }

    public class CreateAndAddHostControlResponse : Response
    {
        public object RibbonControlHost { get; private set; }

        public CreateAndAddHostControlResponse()
        {
        }

        /// <summary>
        /// The null check makes sure any response built in code carries a host object; a response
        /// read from the pipe gets whatever ReadObject returns.
        /// </summary>
        public CreateAndAddHostControlResponse(object ribbonControlHost)
        {
            RibbonControlHost = ribbonControlHost ?? throw new System.ArgumentNullException(nameof(ribbonControlHost));
        }

        public CreateAndAddHostControlResponse(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            RibbonControlHost = reader.ReadObject("RibbonControlHost");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // The value is written with WriteObject, not Write, because it is typed as object.
            writer.WriteObject("RibbonControlHost", RibbonControlHost);
        }
    }
}
