/*
 * Registers the GanttView/LoadXml endpoint for export and links it to LoadXmlRequest and
 * LoadXmlResponse. The Create methods rebuild each message from a pipe reader. The nested Sender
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
	public class LoadXmlEndpoint : Endpoint<LoadXmlRequest, LoadXmlResponse>
	{
		public override string Name => "GanttView/LoadXml";

		protected override LoadXmlRequest CreateRequest(IDataPipeReader reader)
		{
			return new LoadXmlRequest(reader);
		}

		protected override LoadXmlResponse CreateResponse(IDataPipeReader reader)
		{
			return new LoadXmlResponse(reader);
		}

		public Sender GetSender(IRequestSender requestSender)
		{
			return new Sender(this, requestSender);
		}

		public readonly struct Sender
		{
			readonly LoadXmlEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(LoadXmlEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public LoadXmlResponse SendRequest(object component, string fileName)
			{
				return _requestSender.SendRequest<LoadXmlRequest, LoadXmlResponse>(_endpoint.Name, new LoadXmlRequest(component, fileName));
			}
		}
	}
}
