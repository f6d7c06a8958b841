/*
 * Registers the endpoint named "InputPanel/CreateItem" and gives callers a Sender that wraps it.
 * The endpoint rebuilds CreateItemRequest and CreateItemResponse from a pipe reader. Sender builds
 * a request from four arguments and passes it, with the endpoint's Name, to
 * IRequestSender.SendRequest, returning the typed response.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	/// <summary>
	/// Shared makes the composition container hand out a single instance of the endpoint;
	/// ExportEndpoint marks the class for discovery as an endpoint.
	/// </summary>
	[Shared]
    [ExportEndpoint]
	public class CreateItemEndpoint : Endpoint<CreateItemRequest, CreateItemResponse>
	{
		public override string Name => "InputPanel/CreateItem";

		protected override CreateItemRequest CreateRequest(IDataPipeReader reader)
			=> new CreateItemRequest(reader);

		protected override CreateItemResponse CreateResponse(IDataPipeReader reader)
			=> new CreateItemResponse(reader);

		public struct Sender
		{
			readonly CreateItemEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(CreateItemEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// A null instance or typeName makes the CreateItemRequest constructor throw
			/// ArgumentNullException before anything is sent.
			/// </summary>
			public CreateItemResponse SendRequest(object instance, string typeName, bool useCtor, bool useClassName)
				=> _requestSender.SendRequest<CreateItemRequest, CreateItemResponse>(_endpoint.Name, new CreateItemRequest(instance, typeName, useCtor, useClassName));
		}
		public CreateItemEndpoint.Sender GetSender(IRequestSender requestSender) => new CreateItemEndpoint.Sender(this, requestSender);
	}
}
