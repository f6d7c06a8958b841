/*
 * Registers the InputPanel/MoveItem endpoint for export and binds it to MoveItemRequest and
 * MoveItemResponse. The Create methods rebuild messages from a pipe reader. The nested Sender
 * holds the endpoint and an IRequestSender, rejects a null for either, and sends two indices plus
 * an instance under the endpoint's Name, getting back a reply with no fields.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
	[Shared, ExportEndpoint]
	public class MoveItemEndpoint : Endpoint<MoveItemRequest, MoveItemResponse>
	{
		public override string Name => "InputPanel/MoveItem";

		protected override MoveItemRequest CreateRequest(IDataPipeReader reader)
		{
			return new MoveItemRequest(reader);
		}

		protected override MoveItemResponse CreateResponse(IDataPipeReader reader)
		{
			return new MoveItemResponse(reader);
		}

		public Sender GetSender(IRequestSender requestSender)
		{
			return new Sender(this, requestSender);
		}

		public readonly struct Sender
		{
			readonly MoveItemEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(MoveItemEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// The indices are passed on unchecked; only a null instance throws.
			/// </summary>
			public MoveItemResponse SendRequest(int removeAtIndex, int insertToIndex, object instance)
			{
				return _requestSender.SendRequest<MoveItemRequest, MoveItemResponse>(_endpoint.Name, new MoveItemRequest(removeAtIndex, insertToIndex, instance));
			}
		}
	}
}
