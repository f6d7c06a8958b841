/*
 * Registers the GanttView/RemoveTask endpoint for export and binds it to RemoveTaskRequest and
 * RemoveTaskResponse. The Create methods rebuild messages from a pipe reader. The nested Sender
 * bundles the endpoint with an IRequestSender and sends a view model, a selected task and an item
 * array under the endpoint's Name.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	[Shared, ExportEndpoint]
	public class RemoveTaskEndpoint : Endpoint<RemoveTaskRequest, RemoveTaskResponse>
	{
		public override string Name => "GanttView/RemoveTask";

		protected override RemoveTaskRequest CreateRequest(IDataPipeReader reader)
		{
			return new RemoveTaskRequest(reader);
		}

		protected override RemoveTaskResponse CreateResponse(IDataPipeReader reader)
		{
			return new RemoveTaskResponse(reader);
		}

		public Sender GetSender(IRequestSender requestSender)
		{
			return new Sender(this, requestSender);
		}

		public readonly struct Sender
		{
			readonly RemoveTaskEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(RemoveTaskEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// Any null argument throws in the request constructor before sending, and the
			/// DeletedItems array in the reply may still be null.
			/// </summary>
			public RemoveTaskResponse SendRequest(object viewModel, object selectedTask, object[] items)
			{
				return _requestSender.SendRequest<RemoveTaskRequest, RemoveTaskResponse>(_endpoint.Name, new RemoveTaskRequest(viewModel, selectedTask, items));
			}
		}
	}
}
