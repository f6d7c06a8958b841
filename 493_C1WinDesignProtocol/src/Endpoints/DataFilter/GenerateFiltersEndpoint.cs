/*
 * Defines the "DataFilter/GenerateFilters" message, which carries one component object to the
 * receiving side and gets back a response with no content. The endpoint's Sender wraps the
 * component in a GenerateFiltersRequest, which refuses null. It then sends the request under the
 * endpoint's Name through the supplied IRequestSender. On the other side, CreateRequest and
 * CreateResponse rebuild the messages from a data pipe reader. The request writes and reads
 * Component under the same property name. The response has no properties, so only its arrival
 * carries meaning.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.DataFilter
{
	/// <summary>
	/// Endpoint for the GenerateFilters message.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class GenerateFiltersEndpoint : Endpoint<GenerateFiltersRequest, GenerateFiltersResponse>
	{
		/// <summary>
		/// Sender.SendRequest sends requests under this name, so anything matching on it must use
		/// this exact string.
		/// </summary>
		public override string Name => "DataFilter/GenerateFilters";

		protected override GenerateFiltersRequest CreateRequest(IDataPipeReader reader) => new GenerateFiltersRequest(reader);

		protected override GenerateFiltersResponse CreateResponse(IDataPipeReader reader) => new GenerateFiltersResponse(reader);

		/// <summary>
		/// Gets the sender for this endpoint.
		/// </summary>
		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		/// <summary>
		/// Sender used to send requests for this endpoint.
		/// </summary>
		public struct Sender
		{
			readonly GenerateFiltersEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(GenerateFiltersEndpoint endpoint, IRequestSender requestSender)
			{
				this._endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				this._requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public GenerateFiltersResponse SendRequest(object component)
				=> this._requestSender.SendRequest<GenerateFiltersRequest, GenerateFiltersResponse>(this._endpoint.Name, new GenerateFiltersRequest(component));
		}
	}
	/// <summary>
	/// Request for the GenerateFilters message.
	/// </summary>
	public class GenerateFiltersRequest : Request
	{
		public object Component { get; private set; }

		public GenerateFiltersRequest()
		{
		}

		public GenerateFiltersRequest(object component)
		{
			this.Component = component ?? throw new ArgumentNullException(nameof(component));
		}

		public GenerateFiltersRequest(IDataPipeReader reader) : base(reader)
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
	/// Response for the GenerateFilters message.
	/// </summary>
	public class GenerateFiltersResponse : Response
	{
		/// <summary>
		/// Singleton value that represents an empty response.
		/// </summary>
		public static GenerateFiltersResponse Empty { get; } = new GenerateFiltersResponse();

		/// <summary>
		/// Private, so code outside the class gets instances only from Empty or from a data pipe
		/// reader.
		/// </summary>
		private GenerateFiltersResponse()
		{
		}

		public GenerateFiltersResponse(IDataPipeReader reader) : base(reader)
		{
		}

		/// <summary>
		/// Reads nothing, matching WriteProperties below, which writes nothing.
		/// </summary>
		protected override void ReadProperties(IDataPipeReader reader)
		{
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}
	}
}
