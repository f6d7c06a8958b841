/*
 * Registers the endpoint "InputPanel/GetItem". Its Sender wraps one object in a GetItemRequest and
 * sends it under the endpoint's Name, returning a GetItemResponse. CreateRequest and
 * CreateResponse rebuild both messages from a pipe reader on the receiving side.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	[Shared]
    [ExportEndpoint]
	public class GetItemEndpoint : Endpoint<GetItemRequest, GetItemResponse>
	{
		public override string Name => "InputPanel/GetItem";

		protected override GetItemRequest CreateRequest(IDataPipeReader reader)
			=> new GetItemRequest(reader);

		protected override GetItemResponse CreateResponse(IDataPipeReader reader)
			=> new GetItemResponse(reader);

		public struct Sender
		{
			readonly GetItemEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(GetItemEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// Passing null throws ArgumentNullException from the GetItemRequest constructor, so no
			/// request goes out.
			/// </summary>
			public GetItemResponse SendRequest(object instance)
				=> _requestSender.SendRequest<GetItemRequest, GetItemResponse>(_endpoint.Name, new GetItemRequest(instance));
		}
		public GetItemEndpoint.Sender GetSender(IRequestSender requestSender) => new GetItemEndpoint.Sender(this, requestSender);
	}
}
