/*
 * Sends an object instance together with a byte array of stored tooltip settings under the route
 * "Ribbon/LoadTooltipSettings". The response it gets back carries no data. The Sender builds a
 * LoadTooltipSettingsRequest, which rejects a null instance or a null byte array, and forwards it
 * with the endpoint Name through the IRequestSender. The endpoint's factory overrides rebuild both
 * messages from a reader. The request's StoredSettings has the same name and type as the one
 * SaveTooltipSettingsResponse returns.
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
    public class LoadTooltipSettingsEndpoint : Endpoint<LoadTooltipSettingsRequest, LoadTooltipSettingsResponse>
    {
        public override string Name => "Ribbon/LoadTooltipSettings";

        protected override LoadTooltipSettingsRequest CreateRequest(IDataPipeReader reader) => new LoadTooltipSettingsRequest(reader);

        protected override LoadTooltipSettingsResponse CreateResponse(IDataPipeReader reader) => new LoadTooltipSettingsResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public readonly struct Sender
        {
            private readonly LoadTooltipSettingsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(LoadTooltipSettingsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Both arguments must be non-null; otherwise the request constructor throws
            /// ArgumentNullException before anything is sent.
            /// </summary>
            public LoadTooltipSettingsResponse SendRequest(object instance, byte[] storedSettings)
            {
                return _requestSender.SendRequest<LoadTooltipSettingsRequest, LoadTooltipSettingsResponse>(_endpoint.Name, new LoadTooltipSettingsRequest(instance, storedSettings));
            }
        }
    }

    public class LoadTooltipSettingsRequest : Request
    {
        public object Instance { get; private set; }
        public byte[] StoredSettings { get; private set; }

        public LoadTooltipSettingsRequest() { }

        public LoadTooltipSettingsRequest(object instance, byte[] storedSettings)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            StoredSettings = storedSettings ?? throw new ArgumentNullException(nameof(storedSettings));
        }

        public LoadTooltipSettingsRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
            // Reads under the same key the writer uses. An empty array passes the constructor's
            // null check, so zero bytes is a valid value.
            StoredSettings = reader.ReadByteArray("StoredSettings");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            writer.Write("StoredSettings", StoredSettings);
        }
    }

    public class LoadTooltipSettingsResponse : Response
    {
        /// <summary>
        /// The constructor is private, so the only instances come from Empty or from the reader
        /// constructor.
        /// </summary>
        private LoadTooltipSettingsResponse() { }

        public LoadTooltipSettingsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Both overrides are empty because the response has no fields, so nothing is exchanged
        /// beyond the message itself.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }

        /// <summary>
        /// A single instance is reused for every reply, which works because the type has no fields
        /// that could change.
        /// </summary>
        public static LoadTooltipSettingsResponse Empty { get; } = new LoadTooltipSettingsResponse();
    }
}
