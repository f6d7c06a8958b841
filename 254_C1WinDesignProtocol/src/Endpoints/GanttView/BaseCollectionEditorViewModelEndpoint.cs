/*
 * Defines the request and reply that ask for a collection editor's view model. A caller passes a
 * collection object to Sender.SendRequest, which sends it under the endpoint's Name, and the reply
 * returns a BaseCollectionEditorViewModel as a nested data-pipe object. On the receiving side,
 * CreateRequest and CreateResponse rebuild each message from a reader. ViewModelRequest, also
 * declared here, is the shared base for the GanttView requests that carry a view model object.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    /// <summary>
    /// Shared makes the composition container hand out a single instance, and ExportEndpoint
    /// exports the class as an endpoint.
    /// </summary>
    [Shared, ExportEndpoint]
    public class BaseCollectionEditorViewModelEndpoint : Endpoint<BaseCollectionEditorViewModelRequest, BaseCollectionEditorViewModelResponse>
    {
        /// <summary>
        /// Routing key passed to SendRequest; both sides must use the same string.
        /// </summary>
        public override string Name => "GanttView/BaseCollectionEditorViewModel";

        protected override BaseCollectionEditorViewModelRequest CreateRequest(IDataPipeReader reader) => new BaseCollectionEditorViewModelRequest(reader);
        protected override BaseCollectionEditorViewModelResponse CreateResponse(IDataPipeReader reader) => new BaseCollectionEditorViewModelResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        /// <summary>
        /// Pairs this endpoint with a request sender so callers pass only the collection; both
        /// references are checked for null when it is built.
        /// </summary>
        public struct Sender
        {
            private readonly BaseCollectionEditorViewModelEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(
                BaseCollectionEditorViewModelEndpoint endpoint,
                IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public BaseCollectionEditorViewModelResponse SendRequest(
                object collection)
            {
                return _requestSender.SendRequest<BaseCollectionEditorViewModelRequest, BaseCollectionEditorViewModelResponse>(
                    _endpoint.Name,
                    new BaseCollectionEditorViewModelRequest(collection));
            }
        }
    }

    public class BaseCollectionEditorViewModelRequest : Request
    {
        /// <summary>
        /// Set by the checking constructor or by ReadProperties; the parameterless constructor
        /// leaves it null.
        /// </summary>
        public object Collection { get; private set; }

        public BaseCollectionEditorViewModelRequest()
        {
        }

        public BaseCollectionEditorViewModelRequest(
            object collection)
        {
            Collection = collection ?? throw new ArgumentNullException(nameof(collection));
        }

        /// <summary>
        /// The body is empty, so the Collection value can only come through ReadProperties.
        /// </summary>
        public BaseCollectionEditorViewModelRequest(
            IDataPipeReader reader)
                : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Collection = reader.ReadObject(nameof(Collection));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Collection), Collection);
        }
    }

    /// <summary>
    /// Base for requests whose first entry is a view model object. Subclasses that add entries call
    /// base.ReadProperties and base.WriteProperties first, as RemoveTaskRequest does, so ViewModel
    /// keeps its place on both sides.
    /// </summary>
    public abstract class ViewModelRequest : Request
    {
        public object ViewModel { get; private set; }

        protected ViewModelRequest()
        {
        }

        protected ViewModelRequest(
            object viewModel)
        {
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        }

        protected ViewModelRequest(
            IDataPipeReader reader)
                : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            ViewModel = reader.ReadObject(nameof(ViewModel));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(ViewModel), ViewModel);
        }
    }

    public class BaseCollectionEditorViewModelResponse : Response
    {
        /// <summary>
        /// Read with ReadDataPipeObject, so the nested object's own ReadProperties fills its
        /// strings and image.
        /// </summary>
        public BaseCollectionEditorViewModel ViewModel { get; private set; }

        public BaseCollectionEditorViewModelResponse()
        {
        }

        public BaseCollectionEditorViewModelResponse(
            BaseCollectionEditorViewModel viewModel)
        {
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        }

        public BaseCollectionEditorViewModelResponse(
            IDataPipeReader reader)
                : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            ViewModel = reader.ReadDataPipeObject<BaseCollectionEditorViewModel>(nameof(ViewModel));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject(nameof(ViewModel), ViewModel);
        }
    }
}
