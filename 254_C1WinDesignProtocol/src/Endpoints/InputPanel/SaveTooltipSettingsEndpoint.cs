/*
 * Sends a designer instance and gets back tooltip settings as a byte array. The Sender builds a
 * SaveTooltipSettingsRequest from the instance and sends it under the endpoint's Name, and the
 * endpoint rebuilds both messages from the reader. The returned StoredSettings has the same byte[]
 * type as the StoredSettings that LoadTooltipSettingsRequest carries. Both use the key name
 * StoredSettings, are written with Write and are read with ReadByteArray.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared, ExportEndpoint]
    public class SaveTooltipSettingsEndpoint : Endpoint<SaveTooltipSettingsRequest, SaveTooltipSettingsResponse>
    {
        public override string Name => "InputPanel/SaveTooltipSettings";

        protected override SaveTooltipSettingsRequest CreateRequest(IDataPipeReader reader)
        {
            return new SaveTooltipSettingsRequest(reader);
        }

        protected override SaveTooltipSettingsResponse CreateResponse(IDataPipeReader reader)
        {
            return new SaveTooltipSettingsResponse(reader);
        }

        /// <summary>
        /// Returns a Sender that captures this endpoint; a null requestSender throws in the Sender
        /// constructor.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly SaveTooltipSettingsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SaveTooltipSettingsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Returns the response as produced by the request sender; its StoredSettings is the
            /// value ReadProperties read.
            /// </summary>
            public SaveTooltipSettingsResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<SaveTooltipSettingsRequest, SaveTooltipSettingsResponse>(_endpoint.Name, new SaveTooltipSettingsRequest(instance));
            }
        }
    }

    public class SaveTooltipSettingsRequest : Request
    {
        public object Instance
        {
            get;
            private set;
        }

        public SaveTooltipSettingsRequest()
        {

        }

        public SaveTooltipSettingsRequest(object instance)
        {
            // Only the constructor that callers use checks for null; the reader path relies on
            // ReadProperties.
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
        public byte[] StoredSettings
        {
            get;
            private set;
        }

        /// <summary>
        /// Leaves StoredSettings null. The byte-array constructor below is the path that rejects a
        /// null value.
        /// </summary>
        public SaveTooltipSettingsResponse()
        {

        }

        public SaveTooltipSettingsResponse(byte[] storedSettings)
        {
            // An empty array is accepted; only null throws ArgumentNullException.
            StoredSettings = storedSettings ?? throw new ArgumentNullException(nameof(storedSettings));
        }

        public SaveTooltipSettingsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key must match the one WriteProperties uses, or the settings are not found on
            // reading.
            StoredSettings = reader.ReadByteArray("StoredSettings");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // The plain Write call is used for the array, as in LoadTooltipSettingsRequest.
            writer.Write("StoredSettings", StoredSettings);
        }
    }
}
