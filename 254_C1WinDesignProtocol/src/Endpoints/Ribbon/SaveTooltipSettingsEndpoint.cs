/*
 * Asks for the tooltip settings of an object instance under the route "Ribbon/SaveTooltipSettings"
 * and receives them as a byte array. A caller gets a Sender from the endpoint and calls
 * SendRequest with the instance. The Sender wraps the instance in a SaveTooltipSettingsRequest and
 * sends it with the endpoint Name through the IRequestSender. The response's StoredSettings
 * matches in name and type the bytes that LoadTooltipSettingsRequest carries. Both messages use
 * matching keys in their read and write overrides, and the endpoint's factory overrides rebuild
 * them from a reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    /// <summary>
    /// Shared makes the composition container hand out one instance of this endpoint, which keeps
    /// no mutable state.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class SaveTooltipSettingsEndpoint : Endpoint<SaveTooltipSettingsRequest, SaveTooltipSettingsResponse>
    {
        public override string Name => "Ribbon/SaveTooltipSettings";

        protected override SaveTooltipSettingsRequest CreateRequest(IDataPipeReader reader) => new SaveTooltipSettingsRequest(reader);

        protected override SaveTooltipSettingsResponse CreateResponse(IDataPipeReader reader) => new SaveTooltipSettingsResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public readonly struct Sender
        {
            private readonly SaveTooltipSettingsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SaveTooltipSettingsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public SaveTooltipSettingsResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<SaveTooltipSettingsRequest, SaveTooltipSettingsResponse>(_endpoint.Name, new SaveTooltipSettingsRequest(instance));
            }
        }
    }

    public class SaveTooltipSettingsRequest : Request
    {
        public object Instance { get; private set; }

        public SaveTooltipSettingsRequest() { }

        public SaveTooltipSettingsRequest(object instance)
        {
            // Throws before sending if instance is null; the reader path makes no such check.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public SaveTooltipSettingsRequest(IDataPipeReader reader)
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

    public class SaveTooltipSettingsResponse : Response
    {
        public byte[] StoredSettings { get; private set; }

        public SaveTooltipSettingsResponse() { }

        public SaveTooltipSettingsResponse(byte[] storedSettings)
        {
            // A reply that has no settings must pass an empty array rather than null, or this
            // constructor throws.
            StoredSettings = storedSettings ?? throw new ArgumentNullException(nameof(storedSettings));
        }

        public SaveTooltipSettingsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Reads back under the key "StoredSettings", which must stay identical to the key
            // written below.
            StoredSettings = reader.ReadByteArray("StoredSettings");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("StoredSettings", StoredSettings);
        }
    }
}
