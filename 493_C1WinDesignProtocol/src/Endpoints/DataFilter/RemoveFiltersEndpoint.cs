/*
 * Defines the "DataFilter/RemoveFilters" message: one component object goes out and an empty
 * response comes back. A caller gets a Sender from the endpoint, and SendRequest wraps the
 * component in a RemoveFiltersRequest, which rejects null. The request is then passed with the
 * endpoint's Name to the IRequestSender. The receiving side rebuilds both message types from a
 * data pipe reader through CreateRequest and CreateResponse. The request serializes Component by
 * property name. The response serializes nothing at all.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.DataFilter
{
	/// <summary>
	/// Endpoint for the RemoveFilters message.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class RemoveFiltersEndpoint : Endpoint<RemoveFiltersRequest, RemoveFiltersResponse>
	{
		/// <summary>
		/// This is the name SendRequest sends under, so it has to match exactly wherever requests
		/// for this endpoint are recognised.
		/// </summary>
		public override string Name => "DataFilter/RemoveFilters";

		protected override RemoveFiltersRequest CreateRequest(IDataPipeReader reader) => new RemoveFiltersRequest(reader);

		protected override RemoveFiltersResponse CreateResponse(IDataPipeReader reader) => new RemoveFiltersResponse(reader);

		/// <summary>
		/// Gets the sender for this endpoint.
		/// </summary>
		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		/// <summary>
		/// Sender used to send requests for this endpoint.
		/// </summary>
		public struct Sender
		{
			readonly RemoveFiltersEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(RemoveFiltersEndpoint endpoint, IRequestSender requestSender)
			{
				this._endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				this._requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public RemoveFiltersResponse SendRequest(object component)
				=> this._requestSender.SendRequest<RemoveFiltersRequest, RemoveFiltersResponse>(this._endpoint.Name, new RemoveFiltersRequest(component));
		}
	}
	/// <summary>
	/// Request for the RemoveFilters message.
	/// </summary>
	public class RemoveFiltersRequest : Request
	{
		public object Component { get; private set; }

		public RemoveFiltersRequest()
		{
		}

		public RemoveFiltersRequest(object component)
		{
			this.Component = component ?? throw new ArgumentNullException(nameof(component));
		}

		public RemoveFiltersRequest(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			this.Component = reader.ReadObject(nameof(Component));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject(nameof(Component), this.Component);
		}
	}
	/// <summary>
	/// Response for the RemoveFilters message.
	/// </summary>
	public class RemoveFiltersResponse : Response
	{
		/// <summary>
		/// Singleton value that represents an empty response.
		/// </summary>
		public static RemoveFiltersResponse Empty { get; } = new RemoveFiltersResponse();

		/// <summary>
		/// Private, so outside code obtains responses only through Empty or the reader constructor.
		/// </summary>
		private RemoveFiltersResponse()
		{
		}

		public RemoveFiltersResponse(IDataPipeReader reader) : base(reader)
		{
		}

		/// <summary>
		/// Empty on purpose: the response has no fields, mirroring WriteProperties.
		/// </summary>
		protected override void ReadProperties(IDataPipeReader reader)
		{
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}
	}
}
