/*
 * Defines the "Map/LoadVectorFile" endpoint. The caller sends a component object and a file name,
 * and the reply reports the outcome as a message, a caption and a success flag. Sender builds a
 * LoadVectorFileRequest, whose constructor rejects a null component or file name, and sends it
 * under the endpoint Name. Both message types serialize through paired WriteProperties and
 * ReadProperties overrides keyed by property name, and CreateRequest and CreateResponse rebuild
 * them from a data pipe reader.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;


namespace C1.Win.Design.Protocol.Endpoints.Map
{
    [Shared]
    [ExportEndpoint]
    public class LoadVectorFileEndpoint : Endpoint<
        LoadVectorFileRequest,
        LoadVectorFileResponse>
    {
        public override string Name => "Map/LoadVectorFile";
        
        protected override LoadVectorFileRequest CreateRequest(IDataPipeReader reader)
            => new LoadVectorFileRequest(reader);
        
        protected override LoadVectorFileResponse CreateResponse(IDataPipeReader reader)
            => new LoadVectorFileResponse(reader);

        public Sender GetSender(IRequestSender requestSender)
            => new Sender(this, requestSender);
        
        public readonly struct Sender
        {
            private readonly LoadVectorFileEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(LoadVectorFileEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Argument checks happen in the request constructor, so a null fileName throws before
            /// anything is sent. The file name is passed on exactly as given, with no path handling
            /// here.
            /// </summary>
            public LoadVectorFileResponse SendRequest(object component, System.String fileName)
                => _requestSender.SendRequest<LoadVectorFileRequest, LoadVectorFileResponse>(_endpoint.Name, new LoadVectorFileRequest(component, fileName));
        }
    }

    public class LoadVectorFileRequest : Request
    {
        public object Component { get; private set; }
        
        public System.String FileName { get; private set; }

        public LoadVectorFileRequest()
        {
        }
        
        public LoadVectorFileRequest(
            object component,
            System.String fileName)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
        }

        public LoadVectorFileRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject("Component");
            // The component goes through ReadObject and the file name through plain ReadString,
            // matching WriteObject and Write in WriteProperties.
            FileName = reader.ReadString("FileName");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Component", Component);
            writer.Write("FileName", FileName);
        }
    }

    public class LoadVectorFileResponse : Response
    {
        public System.String Message { get; private set; }
        
        public System.String Caption { get; private set; }
        
        public System.Boolean Success { get; private set; }

        public LoadVectorFileResponse()
        {
        }
        
        /// <summary>
        /// Message and caption must be non-null even when success is false. Only the flag may take
        /// its default.
        /// </summary>
        public LoadVectorFileResponse(
            System.String message,
            System.String caption,
            System.Boolean success)
        {
            Message = message ?? throw new ArgumentNullException(nameof(message));
            Caption = caption ?? throw new ArgumentNullException(nameof(caption));
            Success = success;
        }

        public LoadVectorFileResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        /// <summary>
        /// Success uses the OrFalse read because WriteProperties omits it when it is false. A
        /// failed load therefore writes only Message and Caption, and the missing Success field
        /// reads back as false.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Message = reader.ReadString("Message");
            Caption = reader.ReadString("Caption");
            Success = reader.ReadBooleanOrFalse("Success");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Message and Caption are written unconditionally to match the plain ReadString calls
            // above. Only Success is optional on the pipe.
            writer.Write("Message", Message);
            writer.Write("Caption", Caption);
            writer.WriteIfNotFalse("Success", Success);
        }
    }
}
