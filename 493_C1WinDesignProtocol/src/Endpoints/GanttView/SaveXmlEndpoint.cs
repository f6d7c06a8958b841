/*
 * Registers the GanttView/SaveXml endpoint for export and links it to SaveXmlRequest and
 * SaveXmlResponse. The Create methods rebuild each message from a pipe reader. The nested Sender
 * packs a component and a file name into a request and sends it under the endpoint's Name; the
 * response it returns has no fields of its own.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	[Shared, ExportEndpoint]
	public class SaveXmlEndpoint : Endpoint<SaveXmlRequest, SaveXmlResponse>
	{
		public override string Name => "GanttView/SaveXml";

		protected override SaveXmlRequest CreateRequest(IDataPipeReader reader)
		{
			return new SaveXmlRequest(reader);
		}

		protected override SaveXmlResponse CreateResponse(IDataPipeReader reader)
		{
			return new SaveXmlResponse(reader);
		}

		public Sender GetSender(IRequestSender requestSender)
		{
			return new Sender(this, requestSender);
		}

		public readonly struct Sender
		{
			readonly SaveXmlEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(SaveXmlEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public SaveXmlResponse SendRequest(object component, string fileName)
			{
				return _requestSender.SendRequest<SaveXmlRequest, SaveXmlResponse>(_endpoint.Name, new SaveXmlRequest(component, fileName));
			}
		}
	}
}
