/*
 * Defines the "ExpressionEditor/ResetCategories" message: an object is sent and an empty response
 * is returned. A caller gets a Sender from the endpoint. Its SendRequest builds a
 * ResetCategoriesRequest, which throws on a null instance, and passes it with the endpoint's Name
 * to the IRequestSender. On receipt, CreateRequest and CreateResponse rebuild the messages from a
 * data pipe reader. The request serializes Instance under its property name. The response has
 * nothing to serialize.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.ExpressionEditor
{
	/// <summary>
	/// Endpoint for the ResetCategories message.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class ResetCategoriesEndpoint : Endpoint<ResetCategoriesRequest, ResetCategoriesResponse>
	{
		/// <summary>
		/// This is the name requests travel under via SendRequest, so it must stay identical on
		/// every side that handles it.
		/// </summary>
		public override string Name => "ExpressionEditor/ResetCategories";

		protected override ResetCategoriesRequest CreateRequest(IDataPipeReader reader) => new ResetCategoriesRequest(reader);

		protected override ResetCategoriesResponse CreateResponse(IDataPipeReader reader) => new ResetCategoriesResponse(reader);

		/// <summary>
		/// Gets the sender for this endpoint.
		/// </summary>
		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		/// <summary>
		/// Sender used to send requests for this endpoint.
		/// </summary>
		public struct Sender
		{
			readonly ResetCategoriesEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(ResetCategoriesEndpoint endpoint, IRequestSender requestSender)
			{
				this._endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				this._requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public ResetCategoriesResponse SendRequest(object instance)
				=> this._requestSender.SendRequest<ResetCategoriesRequest, ResetCategoriesResponse>(this._endpoint.Name, new ResetCategoriesRequest(instance));
		}
	}
	/// <summary>
	/// Request for the ResetCategories message.
	/// </summary>
	public class ResetCategoriesRequest : Request
	{
		public object Instance { get; private set; }

		public ResetCategoriesRequest()
		{
		}

		public ResetCategoriesRequest(object instance)
		{
			this.Instance = instance ?? throw new ArgumentNullException(nameof(instance));
		}

		public ResetCategoriesRequest(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			this.Instance = reader.ReadObject(nameof(Instance));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject(nameof(Instance), this.Instance);
		}
	}
	/// <summary>
	/// Response for the ResetCategories message.
	/// </summary>
	public class ResetCategoriesResponse : Response
	{
		/// <summary>
		/// Singleton value that represents an empty response.
		/// </summary>
		public static ResetCategoriesResponse Empty { get; } = new ResetCategoriesResponse();

		/// <summary>
		/// Private, so responses are obtained only through Empty or the reader constructor.
		/// </summary>
		private ResetCategoriesResponse()
		{
		}

		public ResetCategoriesResponse(IDataPipeReader reader) : base(reader)
		{
		}

		/// <summary>
		/// Nothing to read, in step with WriteProperties, which writes nothing.
		/// </summary>
		protected override void ReadProperties(IDataPipeReader reader)
		{
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}
	}
}
