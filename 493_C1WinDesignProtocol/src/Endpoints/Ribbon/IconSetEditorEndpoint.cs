using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Common;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
	/// <summary>
	/// This endpoint has no arguments and reuses the request and response types defined alongside
	/// it.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class IconSetEditorEndpoint : Endpoint<IconSetEditorRequest, IconSetEditorResponse>
	{
		public override string Name => "Ribbon/IconSetEditor";

		protected override IconSetEditorRequest CreateRequest(IDataPipeReader reader) => new IconSetEditorRequest(reader);
		protected override IconSetEditorResponse CreateResponse(IDataPipeReader reader) => new IconSetEditorResponse(reader);

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		public struct Sender
		{
			private readonly IconSetEditorEndpoint _endpoint;
			private readonly IRequestSender _requestSender;
			// *** BEGIN Sender Insertion Point ***
			// *** END Sender Insertion Point ***

			public Sender(IconSetEditorEndpoint endpoint, IRequestSender requestSender
				// *** BEGIN Sender Constructor Parameters ***
				// *** END Sender Constructor Parameters ***
				)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
				_requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
				// *** BEGIN Sender Constructor Code ***
				// *** END Sender Constructor Code ***
			}

			public IconSetEditorResponse SendRequest(
				// *** BEGIN SendRequest Parameters ***
				// *** END SendRequest Parameters ***
				) => _requestSender.SendRequest<IconSetEditorRequest, IconSetEditorResponse>(_endpoint.Name, IconSetEditorRequest.Empty
				// *** BEGIN SendRequest Constructor Arguments ***
				// *** END SendRequest Constructor Arguments ***
				);
		}
	}
}
