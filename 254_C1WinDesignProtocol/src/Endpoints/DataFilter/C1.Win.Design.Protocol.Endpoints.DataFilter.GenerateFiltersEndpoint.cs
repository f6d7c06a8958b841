/*
 * Defines the "DataFilter/GenerateFilters" endpoint, which sends one component object and receives
 * a response with no content. Sender builds a GenerateFiltersRequest from the component and sends
 * it under the endpoint Name. The request writes the component with WriteObject and reads it back
 * under the same key.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;


namespace C1.Win.Design.Protocol.Endpoints.DataFilter
{
    [Shared]
    [ExportEndpoint]
    public class GenerateFiltersEndpoint : Endpoint<
        GenerateFiltersRequest,
        GenerateFiltersResponse>
    {
        public override string Name => "DataFilter/GenerateFilters";
        
        protected override GenerateFiltersRequest CreateRequest(IDataPipeReader reader)
            => new GenerateFiltersRequest(reader);
        
        protected override GenerateFiltersResponse CreateResponse(IDataPipeReader reader)
            => new GenerateFiltersResponse(reader);

        public Sender GetSender(IRequestSender requestSender)
            => new Sender(this, requestSender);
        
        public readonly struct Sender
        {
            private readonly GenerateFiltersEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GenerateFiltersEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null component throws ArgumentNullException in the request constructor, so nothing
            /// is sent.
            /// </summary>
            public GenerateFiltersResponse SendRequest(object component)
                => _requestSender.SendRequest<GenerateFiltersRequest, GenerateFiltersResponse>(_endpoint.Name, new GenerateFiltersRequest(component));
        }
    }

    public class GenerateFiltersRequest : Request
    {
        public object Component { get; private set; }

        public GenerateFiltersRequest()
        {
        }
        
        public GenerateFiltersRequest(
            object component)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
        }

        public GenerateFiltersRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject("Component");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Component", Component);
        }
    }

    /// <summary>
    /// The response carries no data, so only its arrival matters to the caller. Its private
    /// constructor means outside code gets instances only through Empty or the reader constructor.
    /// </summary>
    public class GenerateFiltersResponse : Response
    {
        private GenerateFiltersResponse()
        {
        }
        
        public GenerateFiltersResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        /// <summary>
        /// There is nothing to read or write, so the body is empty on both sides.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
        
        /// <summary>
        /// A single shared instance is enough because the object has no state that could differ
        /// between replies.
        /// </summary>
        public static GenerateFiltersResponse Empty { get; } = new GenerateFiltersResponse();
    }
}
