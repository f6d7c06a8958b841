/*
 * Defines the "Editor/EndEditingOptions" message, which sends an object together with a cancel
 * flag and receives an empty response. The Sender builds an EndEditingOptionsRequest from its two
 * arguments, rejecting a null instance. It then sends the request under the endpoint's Name
 * through the IRequestSender. The request serializes Instance and Cancel by name, reading them
 * back in the order it writes them. The response carries no data. Its only instances are the
 * shared Empty value and those rebuilt from a reader.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Editor
{
	/// <summary>
	/// Endpoint for the EndEditingOptions message.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class EndEditingOptionsEndpoint : Endpoint<EndEditingOptionsRequest, EndEditingOptionsResponse>
	{
		/// <summary>
		/// SendRequest uses this string as the message name, so all parties must agree on exactly
		/// this value.
		/// </summary>
		public override string Name => "Editor/EndEditingOptions";

		protected override EndEditingOptionsRequest CreateRequest(IDataPipeReader reader) => new EndEditingOptionsRequest(reader);

		protected override EndEditingOptionsResponse CreateResponse(IDataPipeReader reader) => new EndEditingOptionsResponse(reader);

		/// <summary>
		/// Gets the sender for this endpoint.
		/// </summary>
		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		/// <summary>
		/// Sender used to send requests for this endpoint.
		/// </summary>
		public struct Sender
		{
			readonly EndEditingOptionsEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(EndEditingOptionsEndpoint endpoint, IRequestSender requestSender)
			{
				this._endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				this._requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public EndEditingOptionsResponse SendRequest(object instance, bool cancel)
				=> this._requestSender.SendRequest<EndEditingOptionsRequest, EndEditingOptionsResponse>(this._endpoint.Name, new EndEditingOptionsRequest(instance, cancel));
		}
	}
	/// <summary>
	/// Request for the EndEditingOptions message.
	/// </summary>
	public class EndEditingOptionsRequest : Request
	{
		public object Instance { get; private set; }

		public bool Cancel { get; private set; }

		public EndEditingOptionsRequest()
		{
		}

		public EndEditingOptionsRequest(object instance, bool cancel)
		{
			this.Instance = instance ?? throw new ArgumentNullException(nameof(instance));
			// No check is needed for the flag: both true and false are valid and travel the same
			// way.
			this.Cancel = cancel;
		}

		public EndEditingOptionsRequest(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			this.Instance = reader.ReadObject(nameof(Instance));
			// A missing Cancel field reads as false here, which is how a false flag comes back
			// after WriteIfNotFalse skipped it.
			this.Cancel = reader.ReadBooleanOrFalse(nameof(Cancel));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject(nameof(Instance), this.Instance);
			// Writes Cancel only when it is true. For example, cancel=false puts just Instance in
			// the stream, and ReadProperties then sets Cancel to false.
			writer.WriteIfNotFalse(nameof(Cancel), this.Cancel);
		}
	}
	/// <summary>
	/// Response for the EndEditingOptions message.
	/// </summary>
	public class EndEditingOptionsResponse : Response
	{
		/// <summary>
		/// Singleton value that represents an empty response.
		/// </summary>
		public static EndEditingOptionsResponse Empty { get; } = new EndEditingOptionsResponse();

		private EndEditingOptionsResponse()
		{
		}

		public EndEditingOptionsResponse(IDataPipeReader reader) : base(reader)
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
