/*
 * Defines the single TreeView design-time endpoint, registered under "TreeView/GetTreeInfo",
 * together with its request. A Sender wraps an IRequestSender and sends a given instance under
 * that name, and the request carries the instance as an untyped object written and read by field
 * name.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.TreeView
{
	/// <summary>
	/// Shared gives one instance per composition container, and ExportEndpoint marks the class as
	/// an exported endpoint.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class GetTreeInfoEndpoint : Endpoint<GetTreeInfoRequest, GetTreeInfoResponse>
	{
		public override string Name => "TreeView/GetTreeInfo";

		protected override GetTreeInfoRequest CreateRequest(IDataPipeReader reader) => new GetTreeInfoRequest(reader);
		protected override GetTreeInfoResponse CreateResponse(IDataPipeReader reader) => new GetTreeInfoResponse(reader);

		public struct Sender
		{
			private readonly GetTreeInfoEndpoint _endpoint;
			private readonly IRequestSender _requestSender;

			public Sender(GetTreeInfoEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// A null instance makes the request constructor throw ArgumentNullException before
			/// anything goes on the pipe.
			/// </summary>
			public GetTreeInfoResponse SendRequest(object instance) =>
				_requestSender.SendRequest<GetTreeInfoRequest, GetTreeInfoResponse>(_endpoint.Name, new GetTreeInfoRequest(instance));
		}

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
	}

	public class GetTreeInfoRequest : Request
	{
		public object Instance { get; private set; }

		public GetTreeInfoRequest() {; }
		public GetTreeInfoRequest(object instance)
		{
			Instance = instance ?? throw new ArgumentNullException(nameof(instance));
		}
		public GetTreeInfoRequest(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
			// Read with ReadObject rather than the OrNull form used for the optional GanttView
			// response objects, matching the unconditional WriteObject below.
			Instance = reader.ReadObject("Instance");
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("Instance", Instance);
		}
	}
}
