/*
 * Declares the design-time protocol route "FlexGrid/BandEditorModel" and its request type, which
 * carries one object across the data pipe. The endpoint is exported through composition as a
 * shared instance and rebuilds requests and responses from a pipe reader in CreateRequest and
 * CreateResponse. Callers get a Sender from GetSender. Its SendRequest wraps the object in a
 * BandEditorModelRequest and sends it under the endpoint's Name.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    [Shared]
    [ExportEndpoint]
    public class BandEditorModelEndpoint : Endpoint<BandEditorModelRequest, BandEditorModelResponse>
    {
        /// <summary>
        /// This is the route key that SendRequest passes, so both sides must use exactly this
        /// string.
        /// </summary>
        public override string Name => "FlexGrid/BandEditorModel";

        protected override BandEditorModelRequest CreateRequest(IDataPipeReader reader)
        {
            return new BandEditorModelRequest(reader);
        }

        protected override BandEditorModelResponse CreateResponse(IDataPipeReader reader)
        {
            return new BandEditorModelResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Sender is a value type, so default(Sender) holds null fields; build it through GetSender
        /// or the constructor, which rejects null arguments.
        /// </summary>
        public struct Sender
        {
            private readonly BandEditorModelEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(BandEditorModelEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public BandEditorModelResponse SendRequest(object instance)
            {
                // A null instance makes the request constructor throw ArgumentNullException before
                // anything is sent.
                return _requestSender.SendRequest<BandEditorModelRequest, BandEditorModelResponse>(_endpoint.Name,
                    new BandEditorModelRequest(instance));;
            }
        }
    }

    public class BandEditorModelRequest : Request
    {
        public object Instance { get; private set; }

        public BandEditorModelRequest()
        {
        }

        public BandEditorModelRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }
        
        public BandEditorModelRequest(IDataPipeReader reader)
            :base(reader)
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
}
