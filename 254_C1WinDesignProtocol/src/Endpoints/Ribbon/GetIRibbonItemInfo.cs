/*
 * Asks about an object instance under the route "Ribbon/GetIRibbonItemInfo" and gets back a
 * response of two flags, IsIRibbonItem and HasRibbonControl. The Sender wraps the instance in a
 * request and passes it, with the endpoint Name, to the IRequestSender, which returns the typed
 * response. Both messages serialize through matching ReadProperties and WriteProperties overrides.
 * The endpoint's factory overrides rebuild both messages from a reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class GetIRibbonItemInfoEndpoint : Endpoint<GetIRibbonItemInfoRequest, GetIRibbonItemInfoResponse>
    {
        public override string Name => "Ribbon/GetIRibbonItemInfo";

        protected override GetIRibbonItemInfoRequest CreateRequest(IDataPipeReader reader) => new GetIRibbonItemInfoRequest(reader);

        protected override GetIRibbonItemInfoResponse CreateResponse(IDataPipeReader reader) => new GetIRibbonItemInfoResponse(reader);

        /// <summary>
        /// Builds a new small struct on each call that holds only this endpoint and the sender. It
        /// throws ArgumentNullException if requestSender is null.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public readonly struct Sender
        {
            private readonly GetIRibbonItemInfoEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetIRibbonItemInfoEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetIRibbonItemInfoResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<GetIRibbonItemInfoRequest, GetIRibbonItemInfoResponse>(_endpoint.Name, new GetIRibbonItemInfoRequest(instance));
            }
        }
    }

    public class GetIRibbonItemInfoRequest : Request
    {
        public object Instance { get; private set; }

        public GetIRibbonItemInfoRequest() { }

        public GetIRibbonItemInfoRequest(object instance)
        {
            // Only this constructor rejects null; the reader path accepts whatever value was
            // written.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetIRibbonItemInfoRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
    }

    public class GetIRibbonItemInfoResponse : Response
    {
        public bool IsIRibbonItem { get; private set; }

        public bool HasRibbonControl { get; private set; }

        public GetIRibbonItemInfoResponse() { }

        /// <summary>
        /// Sets both flags with no checks. With the parameterless constructor, both flags keep
        /// their default of false.
        /// </summary>
        public GetIRibbonItemInfoResponse(bool isIRibbonItem, bool hasRibbonControl)
        {
            IsIRibbonItem = isIRibbonItem;
            HasRibbonControl = hasRibbonControl;
        }

        public GetIRibbonItemInfoResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // These readers pair with the WriteIfNotFalse calls below, so a flag left out of the
            // stream when false still reads back as false. For example, a response built with
            // (true, false) reads back as (true, false).
            IsIRibbonItem = reader.ReadBooleanOrFalse("IsIRibbonItem");
            HasRibbonControl = reader.ReadBooleanOrFalse("HasRibbonControl");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse("IsIRibbonItem", IsIRibbonItem);
            writer.WriteIfNotFalse("HasRibbonControl", HasRibbonControl);
        }
    }
}
