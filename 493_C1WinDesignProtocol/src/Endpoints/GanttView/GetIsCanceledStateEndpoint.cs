/*
 * Registers the GanttView/GetIsCanceledState endpoint for export and ties it to its request and
 * response types. The two Create methods rebuild messages from a pipe reader. The nested Sender
 * holds the endpoint and an IRequestSender and rejects a null for either; it sends a view-model
 * request by the endpoint's Name and returns the reply, whose IsCanceled flag the caller reads.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	[Shared, ExportEndpoint]
	public class GetIsCanceledStateEndpoint : Endpoint<GetIsCanceledStateRequest, GetIsCanceledStateResponse>
	{
		public override string Name => "GanttView/GetIsCanceledState";

		protected override GetIsCanceledStateRequest CreateRequest(IDataPipeReader reader)
		{
			return new GetIsCanceledStateRequest(reader);
		}

		protected override GetIsCanceledStateResponse CreateResponse(IDataPipeReader reader)
		{
			return new GetIsCanceledStateResponse(reader);
		}

		public Sender GetSender(IRequestSender requestSender)
		{
			return new Sender(this, requestSender);
		}

		public readonly struct Sender
		{
			readonly GetIsCanceledStateEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(GetIsCanceledStateEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// A null viewModel throws ArgumentNullException in the request constructor, before
			/// anything is sent.
			/// </summary>
			public GetIsCanceledStateResponse SendRequest(object viewModel)
			{
				return _requestSender.SendRequest<GetIsCanceledStateRequest, GetIsCanceledStateResponse>(_endpoint.Name, new GetIsCanceledStateRequest(viewModel));
			}
		}
	}
}
