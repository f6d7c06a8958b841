/*
 * Defines the GanttView/BaseCollectionEditorViewModel request-response pair: a caller sends any
 * collection object and gets back a BaseCollectionEditorViewModel built for it. The endpoint is
 * exported for composition as a shared instance and rebuilds requests and responses from incoming
 * readers. Its Sender struct, obtained through GetSender, wraps a request sender and addresses
 * each call by the endpoint's Name. The request carries the collection as a generic object, while
 * the response carries the view model as a typed data-pipe object.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    [Shared, ExportEndpoint]
    public class BaseCollectionEditorViewModelEndpoint : Endpoint<BaseCollectionEditorViewModelRequest, BaseCollectionEditorViewModelResponse>
    {
        #region Implementation of Endpoint

        /// <summary>
        /// Sender.SendRequest addresses requests with this exact string, so both sides depend on it
        /// staying unchanged.
        /// </summary>
        public override String Name
        {
            get { return "GanttView/BaseCollectionEditorViewModel"; }
        }

        protected override BaseCollectionEditorViewModelRequest CreateRequest(IDataPipeReader reader)
        {
            return new BaseCollectionEditorViewModelRequest(reader);
        }

        protected override BaseCollectionEditorViewModelResponse CreateResponse(IDataPipeReader reader)
        {
            return new BaseCollectionEditorViewModelResponse(reader);
        }

        #endregion

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly BaseCollectionEditorViewModelEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(BaseCollectionEditorViewModelEndpoint endpoint, IRequestSender requestSender)
            {
                // Both references are checked here, so a Sender built through this constructor
                // fails at creation rather than later in SendRequest.
                _endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
                _requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
            }

            /// <summary>
            /// Wraps the collection in a new request, which throws ArgumentNullException for a null
            /// collection before anything is sent.
            /// </summary>
            public BaseCollectionEditorViewModelResponse SendRequest(Object collection)
            {
                return _requestSender.SendRequest<BaseCollectionEditorViewModelRequest, BaseCollectionEditorViewModelResponse>
                (
                    _endpoint.Name,
                    new BaseCollectionEditorViewModelRequest(collection)
                );
            }
        }
    }

    public class BaseCollectionEditorViewModelRequest : Request
    {
        public Object Collection { get; private set; }

        public BaseCollectionEditorViewModelRequest()
        {
        }

        public BaseCollectionEditorViewModelRequest(Object collection)
        {
            Collection = collection ?? throw new ArgumentNullException("collection");
        }

        /// <summary>
        /// CreateRequest uses this constructor. Its body is empty, so Collection can only be set by
        /// the base constructor's handling of the reader.
        /// </summary>
        public BaseCollectionEditorViewModelRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The collection travels as a plain object under the key Collection, which must match
            // WriteProperties.
            Collection = reader.ReadObject("Collection");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Collection", Collection);
        }
    }

    public class BaseCollectionEditorViewModelResponse : Response
    {
        public BaseCollectionEditorViewModel ViewModel { get; private set; }

        public BaseCollectionEditorViewModelResponse()
        {
        }

        /// <summary>
        /// Rejects null, unlike the parameterless constructor, which leaves ViewModel null.
        /// </summary>
        public BaseCollectionEditorViewModelResponse(BaseCollectionEditorViewModel viewModel)
        {
            ViewModel = viewModel ?? throw new ArgumentNullException("viewModel");
        }

        public BaseCollectionEditorViewModelResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Unlike the request's object, the view model is read as a typed
            // BaseCollectionEditorViewModel under the key ViewModel.
            ViewModel = reader.ReadDataPipeObject<BaseCollectionEditorViewModel>("ViewModel");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject("ViewModel", ViewModel);
        }
    }
}
