/*
 * Defines the "Map/LoadVectorFile" message: a component and a file name go out, and a message
 * text, a caption and a success flag come back. The Sender builds a LoadVectorFileRequest, which
 * refuses a null component or file name. It sends the request under the endpoint's Name through
 * the IRequestSender. Each message serializes its properties by name, reading them back in the
 * order it writes them. The response's Success flag is written only when true and read as false
 * when absent, so it round-trips either way.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Map
{
	/// <summary>
	/// Endpoint for the LoadVectorFile message.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class LoadVectorFileEndpoint : Endpoint<LoadVectorFileRequest, LoadVectorFileResponse>
	{
		/// <summary>
		/// SendRequest passes this string as the message name, so both ends must use exactly this
		/// value.
		/// </summary>
		public override string Name => "Map/LoadVectorFile";

		protected override LoadVectorFileRequest CreateRequest(IDataPipeReader reader) => new LoadVectorFileRequest(reader);

		protected override LoadVectorFileResponse CreateResponse(IDataPipeReader reader) => new LoadVectorFileResponse(reader);

		/// <summary>
		/// Gets the sender for this endpoint.
		/// </summary>
		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		/// <summary>
		/// Sender used to send requests for this endpoint.
		/// </summary>
		public struct Sender
		{
			readonly LoadVectorFileEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(LoadVectorFileEndpoint endpoint, IRequestSender requestSender)
			{
				this._endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				this._requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			public LoadVectorFileResponse SendRequest(object component, string fileName)
				=> this._requestSender.SendRequest<LoadVectorFileRequest, LoadVectorFileResponse>(this._endpoint.Name, new LoadVectorFileRequest(component, fileName));
		}
	}
	/// <summary>
	/// Request for the LoadVectorFile message.
	/// </summary>
	public class LoadVectorFileRequest : Request
	{
		public object Component { get; private set; }

		public string FileName { get; private set; }

		public LoadVectorFileRequest()
		{
		}

		public LoadVectorFileRequest(object component, string fileName)
		{
			this.Component = component ?? throw new ArgumentNullException(nameof(component));
			this.FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
		}

		public LoadVectorFileRequest(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			this.Component = reader.ReadObject(nameof(Component));
			// FileName is read as a plain string after Component, mirroring the write order below.
			this.FileName = reader.ReadString(nameof(FileName));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject(nameof(Component), this.Component);
			writer.Write(nameof(FileName), this.FileName);
		}
	}
	/// <summary>
	/// Response for the LoadVectorFile message.
	/// </summary>
	public class LoadVectorFileResponse : Response
	{
		public string Message { get; private set; }

		public string Caption { get; private set; }

		public bool Success { get; private set; }

		public LoadVectorFileResponse()
		{
		}

		/// <summary>
		/// Message and Caption must be non-null, while Success may take either value.
		/// </summary>
		public LoadVectorFileResponse(string message, string caption, bool success)
		{
			this.Message = message ?? throw new ArgumentNullException(nameof(message));
			this.Caption = caption ?? throw new ArgumentNullException(nameof(caption));
			this.Success = success;
		}

		public LoadVectorFileResponse(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			this.Message = reader.ReadString(nameof(Message));
			this.Caption = reader.ReadString(nameof(Caption));
			// This field is absent when the writer had Success=false, so ReadBooleanOrFalse turns
			// the missing field into false.
			this.Success = reader.ReadBooleanOrFalse(nameof(Success));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.Write(nameof(Message), this.Message);
			writer.Write(nameof(Caption), this.Caption);
			// Omits the field when Success is false; the ReadBooleanOrFalse call above restores
			// that value.
			writer.WriteIfNotFalse(nameof(Success), this.Success);
		}
	}
}
