/*
 * Defines the "Command/GetCommand" message and a Sender that issues it. A caller gets a Sender
 * from the endpoint and passes it a non-null object. The Sender wraps that object in a
 * GetCommandRequest and hands it, with the endpoint's Name, to an IRequestSender, returning the
 * GetCommandResponse it gets back. The receiving side rebuilds both messages from a data pipe
 * reader through CreateRequest and CreateResponse. Each message writes and reads its one property
 * under the same name. The response's Command may be null, and is then left out of the stream.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
	/// <summary>
	/// Endpoint for the GetCommand message.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class GetCommandEndpoint : Endpoint<GetCommandRequest, GetCommandResponse>
	{
		/// <summary>
		/// SendRequest passes this string as the message name, so every side that matches on it
		/// must use exactly this value.
		/// </summary>
		public override string Name => "Command/GetCommand";

		protected override GetCommandRequest CreateRequest(IDataPipeReader reader) => new GetCommandRequest(reader);

		protected override GetCommandResponse CreateResponse(IDataPipeReader reader) => new GetCommandResponse(reader);

		/// <summary>
		/// Gets the sender for this endpoint.
		/// </summary>
		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		/// <summary>
		/// Sender used to send requests for this endpoint.
		/// </summary>
		public struct Sender
		{
			readonly GetCommandEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(GetCommandEndpoint endpoint, IRequestSender requestSender)
			{
				this._endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				this._requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public GetCommandResponse SendRequest(object instance)
				=> this._requestSender.SendRequest<GetCommandRequest, GetCommandResponse>(this._endpoint.Name, new GetCommandRequest(instance));
		}
	}
	/// <summary>
	/// Request for the GetCommand message.
	/// </summary>
	public class GetCommandRequest : Request
	{
		public object Instance { get; private set; }

		public GetCommandRequest()
		{
		}

		/// <summary>
		/// Rejects null, so a request built through this constructor or the Sender always carries
		/// an object.
		/// </summary>
		public GetCommandRequest(object instance)
		{
			this.Instance = instance ?? throw new ArgumentNullException(nameof(instance));
		}

		public GetCommandRequest(IDataPipeReader reader) : base(reader)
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
	/// Response for the GetCommand message.
	/// </summary>
	public class GetCommandResponse : Response
	{
		public object Command { get; private set; }

		public GetCommandResponse()
		{
		}

		/// <summary>
		/// Unlike the request, this accepts null, since a response with no command is a valid
		/// outcome.
		/// </summary>
		public GetCommandResponse(object command)
		{
			this.Command = command;
		}

		public GetCommandResponse(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			this.Command = reader.ReadObjectOrNull(nameof(Command));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			// Paired with ReadObjectOrNull above: a null Command writes nothing, and the reader
			// then yields null, so null survives the round trip.
			writer.WriteObjectIfNotNull(nameof(Command), this.Command);
		}
	}
}
