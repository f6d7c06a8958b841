/*
 * Defines the "Editor/StartEditingOptions" message, which hands one object to the receiving side
 * and expects an empty reply. The endpoint's Sender turns the object into a
 * StartEditingOptionsRequest, which refuses null. It then sends the request under the endpoint's
 * Name through the IRequestSender. CreateRequest and CreateResponse rebuild incoming messages from
 * a data pipe reader. The request writes and reads Instance under one property name. The response
 * has no properties, so it only signals completion.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Editor
{
	/// <summary>
	/// Endpoint for the StartEditingOptions message.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class StartEditingOptionsEndpoint : Endpoint<StartEditingOptionsRequest, StartEditingOptionsResponse>
	{
		/// <summary>
		/// SendRequest passes this as the message name, so the exact string must match on both
		/// ends.
		/// </summary>
		public override string Name => "Editor/StartEditingOptions";

		protected override StartEditingOptionsRequest CreateRequest(IDataPipeReader reader) => new StartEditingOptionsRequest(reader);

		protected override StartEditingOptionsResponse CreateResponse(IDataPipeReader reader) => new StartEditingOptionsResponse(reader);

		/// <summary>
		/// Gets the sender for this endpoint.
		/// </summary>
		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		/// <summary>
		/// Sender used to send requests for this endpoint.
		/// </summary>
		public struct Sender
		{
			readonly StartEditingOptionsEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(StartEditingOptionsEndpoint endpoint, IRequestSender requestSender)
			{
				this._endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				this._requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public StartEditingOptionsResponse SendRequest(object instance)
				=> this._requestSender.SendRequest<StartEditingOptionsRequest, StartEditingOptionsResponse>(this._endpoint.Name, new StartEditingOptionsRequest(instance));
		}
	}
	/// <summary>
	/// Request for the StartEditingOptions message.
	/// </summary>
	public class StartEditingOptionsRequest : Request
	{
		public object Instance { get; private set; }

		public StartEditingOptionsRequest()
		{
		}

		public StartEditingOptionsRequest(object instance)
		{
			// The non-null check means a request built here always carries an object. One made
			// with the parameterless constructor has Instance null until ReadProperties sets it.
			this.Instance = instance ?? throw new ArgumentNullException(nameof(instance));
		}

		public StartEditingOptionsRequest(IDataPipeReader reader) : base(reader)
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
	/// Response for the StartEditingOptions message.
	/// </summary>
	public class StartEditingOptionsResponse : Response
	{
		/// <summary>
		/// Singleton value that represents an empty response.
		/// </summary>
		public static StartEditingOptionsResponse Empty { get; } = new StartEditingOptionsResponse();

		/// <summary>
		/// Private, so responses come only from the shared Empty value or from a reader.
		/// </summary>
		private StartEditingOptionsResponse()
		{
		}

		public StartEditingOptionsResponse(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}
	}
}
