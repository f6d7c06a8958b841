/*
 * Declares the "Input/GenericCollectionEditorViewModel" route. The request carries a collection
 * object, and the response returns a GenericCollectionEditorViewModel holding the editor's
 * strings. The endpoint is a shared composition export that rebuilds both messages from a pipe
 * reader. A caller gets a Sender from GetSender, passes the collection to SendRequest and gets
 * back the typed response. That response's ViewModel is a nested data pipe object stored under the
 * "ViewModel" key.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Input
{
    [Shared]
    [ExportEndpoint]
    public class GenericCollectionEditorViewModelEndpoint : Endpoint<GenericCollectionEditorViewModelRequest, GenericCollectionEditorViewModelResponse>
    {
        public override string Name => "Input/GenericCollectionEditorViewModel";

        protected override GenericCollectionEditorViewModelRequest CreateRequest(IDataPipeReader reader)
        {
            return new GenericCollectionEditorViewModelRequest(reader);
        }

        protected override GenericCollectionEditorViewModelResponse CreateResponse(IDataPipeReader reader)
        {
            return new GenericCollectionEditorViewModelResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GenericCollectionEditorViewModelEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GenericCollectionEditorViewModelEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null collection makes the request constructor throw ArgumentNullException, so it
            /// is never sent.
            /// </summary>
            public GenericCollectionEditorViewModelResponse SendRequest(object collection)
            {
                return _requestSender.SendRequest<GenericCollectionEditorViewModelRequest, GenericCollectionEditorViewModelResponse>(_endpoint.Name,
                    new GenericCollectionEditorViewModelRequest(collection));
            }
        }
    }

    public class GenericCollectionEditorViewModelRequest : Request
    {
        /// <summary>
        /// Set by the object constructor or by ReadProperties; the parameterless constructor leaves
        /// it null.
        /// </summary>
        public object Collection { get; private set; }

        public GenericCollectionEditorViewModelRequest()
        {
        }

        public GenericCollectionEditorViewModelRequest(object collection)
        {
            Collection = collection ?? throw new ArgumentNullException(nameof(collection));
        }
        
        public GenericCollectionEditorViewModelRequest(IDataPipeReader reader)
            :base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {

            // The key "Collection" must match the one WriteProperties uses.
            Collection = reader.ReadObject("Collection");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Collection", Collection);
        }
    }

    public class GenericCollectionEditorViewModelResponse : Response
    {
        public GenericCollectionEditorViewModel ViewModel { get; private set; }

        /// <summary>
        /// Leaves ViewModel null.
        /// </summary>
        public GenericCollectionEditorViewModelResponse()
        {
        }

        /// <summary>
        /// Rejects a null view model, so a response built here always has ViewModel set before it
        /// is written.
        /// </summary>
        public GenericCollectionEditorViewModelResponse(GenericCollectionEditorViewModel viewModel)
        {
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        }

        public GenericCollectionEditorViewModelResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Reads the nested object under the same key that WriteProperties writes.
            ViewModel = reader.ReadDataPipeObject<GenericCollectionEditorViewModel>("ViewModel");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject("ViewModel", ViewModel);
        }
    }
}
