/*
 * Registers "InputPanel/GetItemIndex". Its Sender sends one object in a GetItemIndexRequest and
 * returns a GetItemIndexResponse holding an int. The endpoint itself only rebuilds those messages
 * from a pipe reader; the Sender supplies the IRequestSender that does the sending.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	[Shared]
    [ExportEndpoint]
	public class GetItemIndexEndpoint : Endpoint<GetItemIndexRequest, GetItemIndexResponse>
	{
		public override string Name => "InputPanel/GetItemIndex";

		protected override GetItemIndexRequest CreateRequest(IDataPipeReader reader)
			=> new GetItemIndexRequest(reader);

		protected override GetItemIndexResponse CreateResponse(IDataPipeReader reader)
			=> new GetItemIndexResponse(reader);

		public struct Sender
		{
			readonly GetItemIndexEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			/// <summary>
			/// Both arguments are checked here, so a Sender built through this constructor fails at
			/// creation rather than at the first SendRequest.
			/// </summary>
			public Sender(GetItemIndexEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public GetItemIndexResponse SendRequest(object instance)
				=> _requestSender.SendRequest<GetItemIndexRequest, GetItemIndexResponse>(_endpoint.Name, new GetItemIndexRequest(instance));
		}
		public GetItemIndexEndpoint.Sender GetSender(IRequestSender requestSender) => new GetItemIndexEndpoint.Sender(this, requestSender);
	}
}
