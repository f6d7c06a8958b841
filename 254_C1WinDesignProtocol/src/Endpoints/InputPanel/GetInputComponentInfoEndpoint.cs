/*
 * Carries a query about a designer instance and answers with two flags: whether it counts as an
 * input control and whether it has an input panel. The endpoint rebuilds messages from the reader
 * through CreateRequest and CreateResponse. The nested Sender builds the request from the instance
 * and hands it to an IRequestSender under the endpoint's Name. The response uses false-skipping
 * write and false-defaulting read calls for its flags, so a false value needs no entry on the
 * wire.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared, ExportEndpoint]
    public class GetInputComponentInfoEndpoint : Endpoint<GetInputComponentInfoRequest, GetInputComponentInfoResponse>
    {
        public override string Name => "InputPanel/GetInputComponentInfo";

        protected override GetInputComponentInfoRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetInputComponentInfoRequest(reader);
        }

        protected override GetInputComponentInfoResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetInputComponentInfoResponse(reader);
        }

        /// <summary>
        /// Returns a value-type Sender that only holds this endpoint and the given request sender.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetInputComponentInfoEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetInputComponentInfoEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetInputComponentInfoResponse SendRequest(object instance)
            {
                // A null instance makes the request constructor throw before the request sender is
                // called.
                return _requestSender.SendRequest<GetInputComponentInfoRequest, GetInputComponentInfoResponse>(_endpoint.Name, new GetInputComponentInfoRequest(instance));
            }
        }
    }

    public class GetInputComponentInfoRequest : Request
    {
        public object Instance
        {
            get;
            private set;
        }

        public GetInputComponentInfoRequest()
        {

        }

        public GetInputComponentInfoRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetInputComponentInfoRequest(IDataPipeReader reader)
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

    public class GetInputComponentInfoResponse : Response
    {
        public bool IsInputControl
        {
            get;
            private set;
        }

        public bool HasInputPanel
        {
            get;
            private set;
        }

        public GetInputComponentInfoResponse()
        {

        }

        /// <summary>
        /// No validation is done here: any combination of the two flags is accepted, including both
        /// false.
        /// </summary>
        public GetInputComponentInfoResponse(bool isInputControl, bool hasInputPanel)
        {
            IsInputControl = isInputControl;
            HasInputPanel = hasInputPanel;
        }

        public GetInputComponentInfoResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ReadBooleanOrFalse pairs with WriteIfNotFalse below. For example, IsInputControl
            // true and HasInputPanel false writes only the IsInputControl entry, and reading gives
            // true and false again.
            IsInputControl = reader.ReadBooleanOrFalse("IsInputControl");
            HasInputPanel = reader.ReadBooleanOrFalse("HasInputPanel");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // False values are skipped, so these keys must match the ones read above; otherwise a
            // true flag would come back as the false fallback.
            writer.WriteIfNotFalse("IsInputControl", IsInputControl);
            writer.WriteIfNotFalse("HasInputPanel", HasInputPanel);
        }
    }
}
