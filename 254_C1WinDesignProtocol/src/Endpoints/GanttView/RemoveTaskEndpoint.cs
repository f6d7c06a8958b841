/*
 * Asks the other side to remove a selected task from a view model, given the current items, and
 * returns the items that were deleted. The request serializes ViewModel first through
 * ViewModelRequest, then SelectedTask, then Items as an array of objects; the reply holds an
 * optional object array. Reading mirrors writing step for step, so any new entry must go into both
 * overrides at the same position.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    [Shared, ExportEndpoint]
    public class RemoveTaskEndpoint : Endpoint<RemoveTaskRequest, RemoveTaskResponse>
    {
        public override string Name => "GanttView/RemoveTask";

        protected override RemoveTaskRequest CreateRequest(IDataPipeReader reader) => new RemoveTaskRequest(reader);
        protected override RemoveTaskResponse CreateResponse(IDataPipeReader reader) => new RemoveTaskResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly RemoveTaskEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(
                RemoveTaskEndpoint endpoint,
                IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// All three arguments must be non-null, or the request constructor throws
            /// ArgumentNullException; an empty items array is allowed.
            /// </summary>
            public RemoveTaskResponse SendRequest(
                object viewModel,
                object selectedTask,
                object[] items)
            {
                return _requestSender.SendRequest<RemoveTaskRequest, RemoveTaskResponse>(
                    _endpoint.Name,
                    new RemoveTaskRequest(viewModel, selectedTask, items));
            }
        }
    }

    public class RemoveTaskRequest : ViewModelRequest
    {
        public object SelectedTask { get; private set; }

        public object[] Items { get; private set; }

        public RemoveTaskRequest()
        {
        }

        public RemoveTaskRequest(
            object viewModel,
            object selectedTask,
            object[] items)
                : base(viewModel)
        {
            SelectedTask = selectedTask ?? throw new ArgumentNullException(nameof(selectedTask));
            Items = items ?? throw new ArgumentNullException(nameof(items));
        }

        public RemoveTaskRequest(
            IDataPipeReader reader)
                : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Called first so ViewModel is read before this class's own entries, the same order
            // WriteProperties uses.
            base.ReadProperties(reader);
            SelectedTask = reader.ReadObject(nameof(SelectedTask));
            // Each element is read with ReadObject, matching the WriteObject callback on the write
            // side. The write side always writes this array, unlike the reply's pair of
            // null-tolerant calls.
            Items = reader.ReadArray(
                nameof(Items),
                r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            base.WriteProperties(writer);
            writer.WriteObject(nameof(SelectedTask), SelectedTask);
            writer.WriteArray(
                nameof(Items),
                Items,
                (w, v) => w.WriteObject(v));
        }
    }

    public class RemoveTaskResponse : Response
    {
        /// <summary>
        /// Can be null, because the single-argument constructor stores its argument without a
        /// check.
        /// </summary>
        public object[] DeletedItems { get; private set; }

        public RemoveTaskResponse()
        {
        }

        public RemoveTaskResponse(
            object[] deletedItems)
        {
            DeletedItems = deletedItems;
        }

        public RemoveTaskResponse(
            IDataPipeReader reader)
                : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Paired with WriteArrayIfNotNull: a null array is not written and reads back as null,
            // while an empty array is written and reads back empty.
            DeletedItems = reader.ReadArrayOrNull(
                nameof(DeletedItems),
                r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArrayIfNotNull(
                nameof(DeletedItems),
                DeletedItems,
                (w, v) => w.WriteObject(v));
        }
    }
}
