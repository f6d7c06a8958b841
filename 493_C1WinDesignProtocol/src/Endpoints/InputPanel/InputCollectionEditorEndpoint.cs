/*
 * Registers "InputPanel/InputCollectionEditor". Unlike the other senders, its SendRequest takes no
 * arguments and always sends the shared InputCollectionEditorRequest.Empty. It returns an
 * InputCollectionEditorResponse carrying a form view model and two strings. The endpoint rebuilds
 * both messages from a pipe reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	[Shared]
    [ExportEndpoint]
	public class InputCollectionEditorEndpoint : Endpoint<InputCollectionEditorRequest, InputCollectionEditorResponse>
	{
		public override string Name => "InputPanel/InputCollectionEditor";

		protected override InputCollectionEditorRequest CreateRequest(IDataPipeReader reader)
			=> new InputCollectionEditorRequest(reader);

		protected override InputCollectionEditorResponse CreateResponse(IDataPipeReader reader)
			=> new InputCollectionEditorResponse(reader);

		public struct Sender
		{
			readonly InputCollectionEditorEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(InputCollectionEditorEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// Every call reuses the same Empty request object, which has no fields that could
			/// differ between calls.
			/// </summary>
			public InputCollectionEditorResponse SendRequest()
				=> _requestSender.SendRequest<InputCollectionEditorRequest, InputCollectionEditorResponse>(_endpoint.Name, InputCollectionEditorRequest.Empty);
		}
		public InputCollectionEditorEndpoint.Sender GetSender(IRequestSender requestSender) => new InputCollectionEditorEndpoint.Sender(this, requestSender);
	}
}
