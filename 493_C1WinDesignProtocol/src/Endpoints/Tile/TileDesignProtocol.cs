/*
 * Declares four Tile endpoints together with their request and response types. One fetches a
 * BaseCollectionEditorViewModel for a collection, one asks whether a view model is canceled, one
 * sends a view model and a value under DestroyPrevItems, and one sends an item under CloneItem.
 * Each endpoint maps its route name to reader-based constructors, and its nested Sender builds the
 * request from the caller's arguments and sends it through an IRequestSender. ViewModelRequest is
 * a shared base that serializes a ViewModel object, and DestroyPrevItemsRequest calls its base
 * methods first, so ViewModel precedes Value on the pipe.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Tile
{
    [Shared, ExportEndpoint]
    public class BaseCollectionEditorViewModelEndpoint : Endpoint<BaseCollectionEditorViewModelRequest, BaseCollectionEditorViewModelResponse>
    {
        /// <summary>
        /// The nested Sender passes this string as the route, so changing it changes the wire
        /// contract for this endpoint.
        /// </summary>
        public override string Name => "Tile/BaseCollectionEditorViewModel";

        protected override BaseCollectionEditorViewModelRequest CreateRequest(IDataPipeReader reader)
        {
            return new BaseCollectionEditorViewModelRequest(reader);
        }

        protected override BaseCollectionEditorViewModelResponse CreateResponse(IDataPipeReader reader)
        {
            return new BaseCollectionEditorViewModelResponse(reader);
        }

        /// <summary>
        /// Returns a fresh struct on each call; it holds only the two references, so it can be made
        /// per call or kept.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// A value type holding the endpoint and the request sender. Both are filled by GetSender
        /// or by this constructor, whereas default(Sender) bypasses the null checks and leaves both
        /// fields null.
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
            /// The collection must be non-null; the request constructor throws otherwise, before
            /// anything is sent.
            /// </summary>
            public BaseCollectionEditorViewModelResponse SendRequest(object collection)
            {
                return _requestSender.SendRequest<BaseCollectionEditorViewModelRequest, BaseCollectionEditorViewModelResponse>(_endpoint.Name, new BaseCollectionEditorViewModelRequest(collection));
            }
        }
    }

    /// <summary>
    /// Carries one collection object under the name Collection; the response is a full view model
    /// built for it.
    /// </summary>
    public class BaseCollectionEditorViewModelRequest : Request
    {
        public object Collection { get; private set; }

        public BaseCollectionEditorViewModelRequest()
        {
        }

        public BaseCollectionEditorViewModelRequest(object collection)
        {
            Collection = collection ?? throw new ArgumentNullException(nameof(collection));
        }

        public BaseCollectionEditorViewModelRequest(IDataPipeReader reader)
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

    public class BaseCollectionEditorViewModelResponse : Response
    {
        /// <summary>
        /// A nested object rather than a primitive, so it is written with WriteDataPipeObject and
        /// read with ReadDataPipeObject. Its fields are handled by BaseCollectionEditorViewModel's
        /// own ReadProperties and WriteProperties.
        /// </summary>
        public BaseCollectionEditorViewModel ViewModel { get; private set; }

        public BaseCollectionEditorViewModelResponse()
        {
        }

        /// <summary>
        /// Responding-side constructor; a null view model throws ArgumentNullException.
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
            ViewModel = reader.ReadDataPipeObject<BaseCollectionEditorViewModel>(nameof(ViewModel));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject(nameof(ViewModel), ViewModel);
        }
    }

    [Shared, ExportEndpoint]
    public class GetIsCanceledStateEndpoint : Endpoint<GetIsCanceledStateRequest, GetIsCanceledStateResponse>
    {
        /// <summary>
        /// Used by Sender as the route for the cancel-state query.
        /// </summary>
        public override string Name => "Tile/GetIsCanceledState";

        protected override GetIsCanceledStateRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetIsCanceledStateRequest(reader);
        }

        protected override GetIsCanceledStateResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetIsCanceledStateResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetIsCanceledStateEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetIsCanceledStateEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The view model goes out as a plain object; the null check and the serialization come
            /// from ViewModelRequest.
            /// </summary>
            public GetIsCanceledStateResponse SendRequest(object viewModel)
            {
                return _requestSender.SendRequest<GetIsCanceledStateRequest, GetIsCanceledStateResponse>(_endpoint.Name, new GetIsCanceledStateRequest(viewModel));
            }
        }
    }

    /// <summary>
    /// Base for requests whose first field is a view model object. Subclasses inherit the ViewModel
    /// property and its wire name, and those that add fields must call the base read and write
    /// methods so that ViewModel still travels.
    /// </summary>
    public abstract class ViewModelRequest : Request
    {
        public object ViewModel { get; private set; }

        protected ViewModelRequest()
        {
        }

        /// <summary>
        /// Rejects null, so every subclass request built through this constructor has a ViewModel
        /// set.
        /// </summary>
        protected ViewModelRequest(object viewModel)
        {
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        }

        protected ViewModelRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Writes and reads under the single name ViewModel; subclasses append their own names
        /// after it.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            ViewModel = reader.ReadObject(nameof(ViewModel));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(ViewModel), ViewModel);
        }
    }

    /// <summary>
    /// Adds no fields; its payload is only the inherited ViewModel.
    /// </summary>
    public class GetIsCanceledStateRequest : ViewModelRequest
    {
        public GetIsCanceledStateRequest()
        {
        }

        public GetIsCanceledStateRequest(object viewModel)
            : base(viewModel)
        {
        }

        public GetIsCanceledStateRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
    }

    public class GetIsCanceledStateResponse : Response
    {
        public bool IsCanceled { get; private set; }

        public GetIsCanceledStateResponse()
        {
        }

        /// <summary>
        /// Unlike the other response constructors, this one has nothing to null-check, and false is
        /// a valid answer.
        /// </summary>
        public GetIsCanceledStateResponse(bool isCanceled)
        {
            IsCanceled = isCanceled;
        }

        public GetIsCanceledStateResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Paired with WriteIfNotFalse, so a false IsCanceled may be left off the pipe and still
        /// reads back as false. Changing one side without the other breaks that pairing.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            IsCanceled = reader.ReadBooleanOrFalse(nameof(IsCanceled));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse(nameof(IsCanceled), IsCanceled);
        }
    }

    /// <summary>
    /// Routes a view model and a value under Tile/DestroyPrevItems and expects an empty
    /// DestroyPrevItemsResponse.
    /// </summary>
    [Shared, ExportEndpoint]
    public class DestroyPrevItemsEndpoint : Endpoint<DestroyPrevItemsRequest, DestroyPrevItemsResponse>
    {
        public override string Name => "Tile/DestroyPrevItems";

        protected override DestroyPrevItemsRequest CreateRequest(IDataPipeReader reader)
        {
            return new DestroyPrevItemsRequest(reader);
        }

        protected override DestroyPrevItemsResponse CreateResponse(IDataPipeReader reader)
        {
            return new DestroyPrevItemsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly DestroyPrevItemsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(DestroyPrevItemsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Both arguments must be non-null. ViewModelRequest checks the view model, and
            /// DestroyPrevItemsRequest checks the value.
            /// </summary>
            public DestroyPrevItemsResponse SendRequest(object viewModel, object value)
            {
                return _requestSender.SendRequest<DestroyPrevItemsRequest, DestroyPrevItemsResponse>(_endpoint.Name, new DestroyPrevItemsRequest(viewModel, value));
            }
        }
    }

    public class DestroyPrevItemsRequest : ViewModelRequest
    {
        public object Value { get; private set; }

        public DestroyPrevItemsRequest()
        {

        }

        /// <summary>
        /// The base constructor runs first, so a call with (null, null) reports viewModel, not
        /// value.
        /// </summary>
        public DestroyPrevItemsRequest(object viewModel, object value)
            : base(viewModel)
        {
            Value = value ?? throw new ArgumentNullException(nameof(value));
        }

        public DestroyPrevItemsRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// The base read comes first, matching WriteProperties, which writes ViewModel before
        /// Value.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            base.ReadProperties(reader);

            Value = reader.ReadObject(nameof(Value));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            base.WriteProperties(writer);

            writer.WriteObject(nameof(Value), Value);
        }
    }

    public class DestroyPrevItemsResponse : Response
    {
        /// <summary>
        /// The only instance reachable outside the reader path, since the constructor is private;
        /// it puts nothing on the pipe.
        /// </summary>
        public static DestroyPrevItemsResponse Empty { get; } = new DestroyPrevItemsResponse();

        private DestroyPrevItemsResponse()
        {
        }

        public DestroyPrevItemsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }

    /// <summary>
    /// Routes a single item under Tile/CloneItem; the reply type is CloneItemResponse.
    /// </summary>
    [Shared, ExportEndpoint]
    public class CloneItemEndpoint : Endpoint<CloneItemRequest, CloneItemResponse>
    {
        public override string Name => "Tile/CloneItem";

        protected override CloneItemRequest CreateRequest(IDataPipeReader reader)
        {
            return new CloneItemRequest(reader);
        }

        protected override CloneItemResponse CreateResponse(IDataPipeReader reader)
        {
            return new CloneItemResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly CloneItemEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(CloneItemEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The item must be non-null; CloneItemRequest throws otherwise, before any send.
            /// </summary>
            public CloneItemResponse SendRequest(object item)
            {
                return _requestSender.SendRequest<CloneItemRequest, CloneItemResponse>(_endpoint.Name, new CloneItemRequest(item));
            }
        }
    }

    /// <summary>
    /// Carries one item object under the name Item, written and read with the object overloads.
    /// </summary>
    public class CloneItemRequest : Request
    {
        public object Item { get; private set; }

        public CloneItemRequest()
        {
        }

        public CloneItemRequest(object item)
        {
            Item = item ?? throw new ArgumentNullException(nameof(item));
        }

        public CloneItemRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Item = reader.ReadObject(nameof(Item));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Item), Item);
        }
    }
}
