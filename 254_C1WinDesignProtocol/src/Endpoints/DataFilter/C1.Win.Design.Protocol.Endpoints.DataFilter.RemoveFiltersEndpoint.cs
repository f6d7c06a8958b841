/*
 * Defines the "DataFilter/RemoveFilters" endpoint, which has the same shape as GenerateFilters but
 * a different routing name. A component object goes out in a RemoveFiltersRequest, and an empty
 * RemoveFiltersResponse comes back. Sender is the usual entry point: it validates the component
 * and sends it under the endpoint Name.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;


namespace C1.Win.Design.Protocol.Endpoints.DataFilter
{
    [Shared]
    [ExportEndpoint]
    public class RemoveFiltersEndpoint : Endpoint<
        RemoveFiltersRequest,
        RemoveFiltersResponse>
    {
        /// <summary>
        /// Only this string tells the receiver to treat the message as a removal rather than a
        /// generation, because both request types carry the same single Component field.
        /// </summary>
        public override string Name => "DataFilter/RemoveFilters";
        
        protected override RemoveFiltersRequest CreateRequest(IDataPipeReader reader)
            => new RemoveFiltersRequest(reader);
        
        protected override RemoveFiltersResponse CreateResponse(IDataPipeReader reader)
            => new RemoveFiltersResponse(reader);

        public Sender GetSender(IRequestSender requestSender)
            => new Sender(this, requestSender);
        
        public readonly struct Sender
        {
            private readonly RemoveFiltersEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(RemoveFiltersEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null component throws in the RemoveFiltersRequest constructor before the request
            /// sender is reached.
            /// </summary>
            public RemoveFiltersResponse SendRequest(object component)
                => _requestSender.SendRequest<RemoveFiltersRequest, RemoveFiltersResponse>(_endpoint.Name, new RemoveFiltersRequest(component));
        }
    }

    public class RemoveFiltersRequest : Request
    {
        public object Component { get; private set; }

        public RemoveFiltersRequest()
        {
        }
        
        public RemoveFiltersRequest(
            object component)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
        }

        public RemoveFiltersRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Reads the component under the same "Component" key that WriteProperties uses.
            Component = reader.ReadObject("Component");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Component", Component);
        }
    }

    /// <summary>
    /// A data-free reply whose only instances come from Empty or the reader constructor, since the
    /// parameterless constructor is private.
    /// </summary>
    public class RemoveFiltersResponse : Response
    {
        private RemoveFiltersResponse()
        {
        }
        
        public RemoveFiltersResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
        
        /// <summary>
        /// A shared instance for callers that need to return this reply without allocating.
        /// </summary>
        public static RemoveFiltersResponse Empty { get; } = new RemoveFiltersResponse();
    }
}
