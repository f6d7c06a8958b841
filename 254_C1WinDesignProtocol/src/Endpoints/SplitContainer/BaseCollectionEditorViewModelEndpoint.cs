/*
 * Declares the "SplitContainer/BaseCollectionEditorViewModel" route: the request carries a
 * collection object and the response returns a BaseCollectionEditorViewModel. The endpoint is a
 * shared composition export that rebuilds both messages from a pipe reader. A caller gets a Sender
 * from GetSender and passes the collection to SendRequest. SendRequest sends it under the
 * endpoint's Name and returns the typed response. The request stores its object under
 * "Collection", and the response stores its nested object under "ViewModel".
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SplitContainer
{
    [Shared]
    [ExportEndpoint]
    public class BaseCollectionEditorViewModelEndpoint : Endpoint<BaseCollectionEditorViewModelRequest, BaseCollectionEditorViewModelResponse>
    {
        public override string Name => "SplitContainer/BaseCollectionEditorViewModel";

        protected override BaseCollectionEditorViewModelRequest CreateRequest(IDataPipeReader reader)
        {
            return new BaseCollectionEditorViewModelRequest(reader);
        }

        protected override BaseCollectionEditorViewModelResponse CreateResponse(IDataPipeReader reader)
        {
            return new BaseCollectionEditorViewModelResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// Sender is a value type, so default(Sender) has null fields; create it through GetSender
        /// or the constructor, which throws ArgumentNullException on either null argument.
        /// </summary>
        public struct Sender
        {
            private readonly BaseCollectionEditorViewModelEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(BaseCollectionEditorViewModelEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null collection throws in the request constructor, so nothing is sent for it.
            /// </summary>
            public BaseCollectionEditorViewModelResponse SendRequest(object collection)
            {
                return _requestSender.SendRequest<BaseCollectionEditorViewModelRequest, BaseCollectionEditorViewModelResponse>(_endpoint.Name,
                    new BaseCollectionEditorViewModelRequest(collection));
            }
        }
    }

    public class BaseCollectionEditorViewModelRequest : Request
    {
        public object Collection { get; private set; }

        public BaseCollectionEditorViewModelRequest()
        {
        }

        /// <summary>
        /// Rejects null, so any request built here carries a collection; the parameterless
        /// constructor leaves Collection null.
        /// </summary>
        public BaseCollectionEditorViewModelRequest(object collection)
        {
            Collection = collection ?? throw new ArgumentNullException(nameof(collection));
        }
        
        public BaseCollectionEditorViewModelRequest(IDataPipeReader reader)
            :base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {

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
        /// Rejects null, so a response built here always has ViewModel set before it is written.
        /// </summary>
        public BaseCollectionEditorViewModelResponse(BaseCollectionEditorViewModel viewModel)
        {
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        }

        public BaseCollectionEditorViewModelResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Reads the nested object under "ViewModel", the same key WriteProperties writes.
            ViewModel = reader.ReadDataPipeObject<BaseCollectionEditorViewModel>("ViewModel");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject("ViewModel", ViewModel);
        }
    }
}
