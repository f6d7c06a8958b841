/*
 * Registers the GanttView/DestroyPrevItems endpoint through the Shared and ExportEndpoint
 * attributes and pairs it with its request and response types. CreateRequest and CreateResponse
 * rebuild each message from a pipe reader, while the nested Sender wraps a view model in a request
 * and dispatches it under the endpoint's Name.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	[Shared, ExportEndpoint]
	public class DestroyPrevItemsEndpoint : Endpoint<DestroyPrevItemsRequest, DestroyPrevItemsResponse>
	{
		/// <summary>
		/// Both ends look the endpoint up by this string, so it must match exactly wherever the
		/// endpoint is handled.
		/// </summary>
		public override string Name => "GanttView/DestroyPrevItems";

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

		public readonly struct Sender
		{
			readonly DestroyPrevItemsEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(DestroyPrevItemsEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public DestroyPrevItemsResponse SendRequest(object viewModel)
			{
				return _requestSender.SendRequest<DestroyPrevItemsRequest, DestroyPrevItemsResponse>(_endpoint.Name, new DestroyPrevItemsRequest(viewModel));
			}
		}
	}
}
