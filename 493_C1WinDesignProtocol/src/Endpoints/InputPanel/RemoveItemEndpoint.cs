/*
 * Registers the InputPanel/RemoveItem endpoint for export and binds it to RemoveItemRequest and
 * RemoveItemResponse. The Create methods rebuild messages from a pipe reader. The nested Sender
 * holds the endpoint and an IRequestSender, rejects a null for either, and sends an index plus an
 * instance under the endpoint's Name, getting back a reply with no fields.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
	[Shared, ExportEndpoint]
	public class RemoveItemEndpoint : Endpoint<RemoveItemRequest, RemoveItemResponse>
	{
		public override string Name => "InputPanel/RemoveItem";

		protected override RemoveItemRequest CreateRequest(IDataPipeReader reader)
		{
			return new RemoveItemRequest(reader);
		}

		protected override RemoveItemResponse CreateResponse(IDataPipeReader reader)
		{
			return new RemoveItemResponse(reader);
		}

		public Sender GetSender(IRequestSender requestSender)
		{
			return new Sender(this, requestSender);
		}

		public readonly struct Sender
		{
			readonly RemoveItemEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(RemoveItemEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// The index is passed on unchecked; only a null instance throws.
			/// </summary>
			public RemoveItemResponse SendRequest(int removeAtIndex, object instance)
			{
				return _requestSender.SendRequest<RemoveItemRequest, RemoveItemResponse>(_endpoint.Name, new RemoveItemRequest(removeAtIndex, instance));
			}
		}
	}
}
