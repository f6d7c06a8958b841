/*
 * Registers "InputPanel/InsertItem". Its Sender packs an index, a collection and an instance into
 * an InsertItemRequest, sends it under the endpoint's Name and returns an InsertItemResponse,
 * which carries no data. The endpoint rebuilds both messages from a pipe reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	[Shared]
    [ExportEndpoint]
	public class InsertItemEndpoint : Endpoint<InsertItemRequest, InsertItemResponse>
	{
		public override string Name => "InputPanel/InsertItem";

		protected override InsertItemRequest CreateRequest(IDataPipeReader reader)
			=> new InsertItemRequest(reader);

		protected override InsertItemResponse CreateResponse(IDataPipeReader reader)
			=> new InsertItemResponse(reader);

		public struct Sender
		{
			readonly InsertItemEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(InsertItemEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// The index is passed through unchecked; only the two objects are tested for null, by
			/// the request constructor.
			/// </summary>
			public InsertItemResponse SendRequest(int insertToIndex, object collection, object instance)
				=> _requestSender.SendRequest<InsertItemRequest, InsertItemResponse>(_endpoint.Name, new InsertItemRequest(insertToIndex, collection, instance));
		}
		public InsertItemEndpoint.Sender GetSender(IRequestSender requestSender) => new InsertItemEndpoint.Sender(this, requestSender);
	}
}
