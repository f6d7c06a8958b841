/*
 * Registers "InputPanel/InitializeNewItem". Its Sender packs two objects into an
 * InitializeNewItemRequest, sends it under the endpoint's Name and gets back an
 * InitializeNewItemResponse, which carries no data. The endpoint rebuilds both messages from a
 * pipe reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	[Shared]
    [ExportEndpoint]
	public class InitializeNewItemEndpoint : Endpoint<InitializeNewItemRequest, InitializeNewItemResponse>
	{
		public override string Name => "InputPanel/InitializeNewItem";

		protected override InitializeNewItemRequest CreateRequest(IDataPipeReader reader)
			=> new InitializeNewItemRequest(reader);

		protected override InitializeNewItemResponse CreateResponse(IDataPipeReader reader)
			=> new InitializeNewItemResponse(reader);

		public struct Sender
		{
			readonly InitializeNewItemEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(InitializeNewItemEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// Both arguments are plain objects, so swapping them still compiles. Here the order is
			/// instance then collection, while InsertItemEndpoint takes collection before instance.
			/// If either argument is null, an exception is thrown before sending.
			/// </summary>
			public InitializeNewItemResponse SendRequest(object instance, object collection)
				=> _requestSender.SendRequest<InitializeNewItemRequest, InitializeNewItemResponse>(_endpoint.Name, new InitializeNewItemRequest(instance, collection));
		}
		public InitializeNewItemEndpoint.Sender GetSender(IRequestSender requestSender) => new InitializeNewItemEndpoint.Sender(this, requestSender);
	}
}
