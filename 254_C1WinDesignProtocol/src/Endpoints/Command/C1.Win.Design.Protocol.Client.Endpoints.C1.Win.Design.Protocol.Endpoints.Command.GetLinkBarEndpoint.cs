/*
 * Defines the "Command/GetLinkBar" endpoint, which sends one command link object and gets back a
 * bar component. The endpoint's Sender wraps the link in a GetLinkBarRequest and sends it under
 * the endpoint Name. Request and response each serialize through paired WriteProperties and
 * ReadProperties overrides, and CreateRequest and CreateResponse rebuild them from a data pipe
 * reader.
 */
using System;
using System.Composition;
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;


namespace C1.Win.Design.Protocol.Endpoints.Command
{
    [Shared]
    [ExportEndpoint]
    public class GetLinkBarEndpoint : Endpoint<
        GetLinkBarRequest,
        GetLinkBarResponse>
    {
        public override string Name => "Command/GetLinkBar";
        
        protected override GetLinkBarRequest CreateRequest(IDataPipeReader reader)
            => new GetLinkBarRequest(reader);
        
        protected override GetLinkBarResponse CreateResponse(IDataPipeReader reader)
            => new GetLinkBarResponse(reader);

        public Sender GetSender(IRequestSender requestSender)
            => new Sender(this, requestSender);
        
        public readonly struct Sender
        {
            private readonly GetLinkBarEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetLinkBarEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// commandLink is typed as object, not IComponent, and travels through WriteObject and
            /// ReadObject. A null value throws ArgumentNullException in the request constructor
            /// before anything is sent.
            /// </summary>
            public GetLinkBarResponse SendRequest(object commandLink)
                => _requestSender.SendRequest<GetLinkBarRequest, GetLinkBarResponse>(_endpoint.Name, new GetLinkBarRequest(commandLink));
        }
    }

    public class GetLinkBarRequest : Request
    {
        public object CommandLink { get; private set; }

        public GetLinkBarRequest()
        {
        }
        
        public GetLinkBarRequest(
            object commandLink)
        {
            CommandLink = commandLink ?? throw new ArgumentNullException(nameof(commandLink));
        }

        public GetLinkBarRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key "CommandLink" must match the one used in WriteProperties below, or the value
            // reads back missing.
            CommandLink = reader.ReadObject("CommandLink");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("CommandLink", CommandLink);
        }
    }

    /// <summary>
    /// Unlike CreateCommandLinkResponse, the bar here is required. The constructor rejects null,
    /// and the field is written and read unconditionally with Write and ReadComponent, with no
    /// OrNull fallback.
    /// </summary>
    public class GetLinkBarResponse : Response
    {
        public IComponent Bar { get; private set; }

        public GetLinkBarResponse()
        {
        }
        
        public GetLinkBarResponse(
            IComponent bar)
        {
            Bar = bar ?? throw new ArgumentNullException(nameof(bar));
        }

        public GetLinkBarResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Bar = reader.ReadComponent("Bar");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("Bar", Bar);
        }
    }
}
