/*
 * Sends a designer instance together with a byte array of stored tooltip settings and receives a
 * response with no payload. When built by a caller, the request requires both values and writes
 * them under the keys Instance and StoredSettings. The reader constructor gets them back through
 * ReadProperties. The response has empty read and write methods and a private parameterless
 * constructor. Code that answers the request therefore uses the shared Empty instance, while
 * CreateResponse builds one from the reader.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    [Shared, ExportEndpoint]
    public class LoadTooltipSettingsEndpoint : Endpoint<LoadTooltipSettingsRequest, LoadTooltipSettingsResponse>
    {
        public override string Name => "InputPanel/LoadTooltipSettings";

        protected override LoadTooltipSettingsRequest CreateRequest(IDataPipeReader reader)
        {
            return new LoadTooltipSettingsRequest(reader);
        }

        protected override LoadTooltipSettingsResponse CreateResponse(IDataPipeReader reader)
        {
            return new LoadTooltipSettingsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly LoadTooltipSettingsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(LoadTooltipSettingsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Both arguments are null-checked by the request constructor; an empty array passes.
            /// </summary>
            public LoadTooltipSettingsResponse SendRequest(object instance, byte[] storedSettings)
            {
                return _requestSender.SendRequest<LoadTooltipSettingsRequest, LoadTooltipSettingsResponse>(_endpoint.Name, new LoadTooltipSettingsRequest(instance, storedSettings));
            }
        }
    }

    public class LoadTooltipSettingsRequest : Request
    {
        public object Instance
        {
            get;
            private set;
        }

        public byte[] StoredSettings
        {
            get;
            private set;
        }

        public LoadTooltipSettingsRequest()
        {

        }

        public LoadTooltipSettingsRequest(object instance, byte[] storedSettings)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            // Only null is rejected. The property holds the caller's array reference as given.
            StoredSettings = storedSettings ?? throw new ArgumentNullException(nameof(storedSettings));
        }

        public LoadTooltipSettingsRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
            StoredSettings = reader.ReadByteArray("StoredSettings");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            // The array uses the plain Write call rather than a default-skipping one like the int
            // and bool fields in the other endpoints. ReadByteArray above must use the same key.
            writer.Write("StoredSettings", StoredSettings);
        }
    }

    public class LoadTooltipSettingsResponse : Response
    {
        /// <summary>
        /// Private, so outside code gets a data-free response only through Empty or the reader
        /// constructor.
        /// </summary>
        private LoadTooltipSettingsResponse()
        {
        }

        public LoadTooltipSettingsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Nothing is read or written because the response has no fields; it only signals that a
        /// reply came back.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
        /// <summary>
        /// One shared instance is enough because the object has no state that could change.
        /// </summary>
        public static LoadTooltipSettingsResponse Empty { get; } = new LoadTooltipSettingsResponse();
    }
}
