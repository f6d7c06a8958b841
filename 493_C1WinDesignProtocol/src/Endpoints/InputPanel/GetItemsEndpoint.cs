/*
 * Registers "InputPanel/GetItems". A Sender wraps one object in a GetItemsRequest, sends it under
 * the endpoint's Name and returns a GetItemsResponse whose Components array comes back from the
 * other side. The endpoint's two factory overrides rebuild each message from a pipe reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	[Shared]
    [ExportEndpoint]
	public class GetItemsEndpoint : Endpoint<GetItemsRequest, GetItemsResponse>
	{
		public override string Name => "InputPanel/GetItems";

		protected override GetItemsRequest CreateRequest(IDataPipeReader reader)
			=> new GetItemsRequest(reader);

		protected override GetItemsResponse CreateResponse(IDataPipeReader reader)
			=> new GetItemsResponse(reader);

		public struct Sender
		{
			readonly GetItemsEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(GetItemsEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public GetItemsResponse SendRequest(object instance)
				=> _requestSender.SendRequest<GetItemsRequest, GetItemsResponse>(_endpoint.Name, new GetItemsRequest(instance));
		}
		/// <summary>
		/// Each call makes a new Sender value tied to this endpoint and the given IRequestSender; a
		/// null IRequestSender throws here.
		/// </summary>
		public GetItemsEndpoint.Sender GetSender(IRequestSender requestSender) => new GetItemsEndpoint.Sender(this, requestSender);
	}
}
