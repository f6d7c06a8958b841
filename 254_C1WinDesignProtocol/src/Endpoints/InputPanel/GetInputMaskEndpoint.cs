/*
 * Requests an input mask configuration for an object. SendRequest wraps the instance, the request
 * serializes it as a single object entry, and the reply returns an InputMaskedTextBoxSettings read
 * as a nested data-pipe object. The instance and the settings are checked for null only in their
 * value constructors. The reader constructors have empty bodies and rely on ReadProperties, which
 * does no check.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    /// <summary>
    /// Shared keeps one instance in the composition container, and ExportEndpoint exports it; Name
    /// below is the routing key that both sides must agree on.
    /// </summary>
    [Shared, ExportEndpoint]
    public class GetInputMaskEndpoint : Endpoint<GetInputMaskRequest, GetInputMaskResponse>
    {

        public override string Name => "InputPanel/GetInputMask";

        protected override GetInputMaskRequest CreateRequest(IDataPipeReader reader) => new GetInputMaskRequest(reader);

        protected override GetInputMaskResponse CreateResponse(IDataPipeReader reader) => new GetInputMaskResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {

            private readonly GetInputMaskEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(
                GetInputMaskEndpoint endpoint,
                IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null instance throws ArgumentNullException from the request constructor before any
            /// call is made.
            /// </summary>
            public GetInputMaskResponse SendRequest(
                object instance)
            {
                return _requestSender.SendRequest<GetInputMaskRequest, GetInputMaskResponse>(
                    _endpoint.Name,
                    new GetInputMaskRequest(instance));
            }
        }
    }

    public class GetInputMaskRequest : Request
    {
        public object Instance { get; private set; }

        public GetInputMaskRequest()
        {
        }

        public GetInputMaskRequest(
            object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetInputMaskRequest(
            IDataPipeReader reader)
                : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }

    public class GetInputMaskResponse : Response
    {
        /// <summary>
        /// Null after the parameterless constructor; set by the checking constructor or by
        /// ReadProperties.
        /// </summary>
        public InputMaskedTextBoxSettings Settings { get; private set; }

        public GetInputMaskResponse()
        {
        }

        public GetInputMaskResponse(
            InputMaskedTextBoxSettings settings)
        {
            Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public GetInputMaskResponse(
            IDataPipeReader reader)
                : base(reader)
        {
        }


        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The settings object reads its own entries; the key here is only the outer name,
            // Settings, which both sides use.
            Settings = reader.ReadDataPipeObject<InputMaskedTextBoxSettings>(nameof(Settings));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject(nameof(Settings), Settings);
        }
    }
}
