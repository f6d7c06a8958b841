/*
 * Defines the "ExpressionEditor/GetExpressionItemCategoriesCollectionEditorStrings" message, which
 * asks for two pieces of text and takes no input. The Sender's SendRequest has no parameters and
 * sends the shared Empty request under the endpoint's Name through the IRequestSender. The
 * response holds ResetCategoriesText and FormText. Its two-argument constructor refuses null for
 * either one. Both strings are written and read by property name in the same order. The request,
 * having no properties, writes and reads nothing.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.ExpressionEditor
{
	/// <summary>
	/// Endpoint for the GetExpressionItemCategoriesCollectionEditorStrings message.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class GetExpressionItemCategoriesCollectionEditorStringsEndpoint : Endpoint<GetExpressionItemCategoriesCollectionEditorStringsRequest, GetExpressionItemCategoriesCollectionEditorStringsResponse>
	{
		/// <summary>
		/// SendRequest sends under this name, so it must match exactly wherever the message is
		/// recognised.
		/// </summary>
		public override string Name => "ExpressionEditor/GetExpressionItemCategoriesCollectionEditorStrings";

		protected override GetExpressionItemCategoriesCollectionEditorStringsRequest CreateRequest(IDataPipeReader reader) => new GetExpressionItemCategoriesCollectionEditorStringsRequest(reader);

		protected override GetExpressionItemCategoriesCollectionEditorStringsResponse CreateResponse(IDataPipeReader reader) => new GetExpressionItemCategoriesCollectionEditorStringsResponse(reader);

		/// <summary>
		/// Gets the sender for this endpoint.
		/// </summary>
		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		/// <summary>
		/// Sender used to send requests for this endpoint.
		/// </summary>
		public struct Sender
		{
			readonly GetExpressionItemCategoriesCollectionEditorStringsEndpoint _endpoint;
			readonly IRequestSender _requestSender;

			public Sender(GetExpressionItemCategoriesCollectionEditorStringsEndpoint endpoint, IRequestSender requestSender)
			{
				this._endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				this._requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// Reusing the single Empty instance works because the request has no state that could
			/// differ between calls.
			/// </summary>
			public GetExpressionItemCategoriesCollectionEditorStringsResponse SendRequest()
				=> this._requestSender.SendRequest<GetExpressionItemCategoriesCollectionEditorStringsRequest, GetExpressionItemCategoriesCollectionEditorStringsResponse>(this._endpoint.Name, GetExpressionItemCategoriesCollectionEditorStringsRequest.Empty);
		}
	}
	/// <summary>
	/// Request for the GetExpressionItemCategoriesCollectionEditorStrings message.
	/// </summary>
	public class GetExpressionItemCategoriesCollectionEditorStringsRequest : Request
	{
		/// <summary>
		/// Singleton value that represents an empty request.
		/// </summary>
		public static GetExpressionItemCategoriesCollectionEditorStringsRequest Empty { get; } = new GetExpressionItemCategoriesCollectionEditorStringsRequest();

		/// <summary>
		/// Private, so requests exist only as Empty or as instances rebuilt from a data pipe
		/// reader.
		/// </summary>
		private GetExpressionItemCategoriesCollectionEditorStringsRequest()
		{
		}

		public GetExpressionItemCategoriesCollectionEditorStringsRequest(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}
	}
	/// <summary>
	/// Response for the GetExpressionItemCategoriesCollectionEditorStrings message.
	/// </summary>
	public class GetExpressionItemCategoriesCollectionEditorStringsResponse : Response
	{
		public string ResetCategoriesText { get; private set; }

		public string FormText { get; private set; }

		public GetExpressionItemCategoriesCollectionEditorStringsResponse()
		{
		}

		/// <summary>
		/// Both strings are required here, whereas the parameterless constructor leaves them null.
		/// </summary>
		public GetExpressionItemCategoriesCollectionEditorStringsResponse(string resetCategoriesText, string formText)
		{
			this.ResetCategoriesText = resetCategoriesText ?? throw new ArgumentNullException(nameof(resetCategoriesText));
			this.FormText = formText ?? throw new ArgumentNullException(nameof(formText));
		}

		public GetExpressionItemCategoriesCollectionEditorStringsResponse(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			// Reads in the order WriteProperties writes: ResetCategoriesText first, then FormText.
			this.ResetCategoriesText = reader.ReadString(nameof(ResetCategoriesText));
			this.FormText = reader.ReadString(nameof(FormText));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			// Both strings are written unconditionally, unlike the optional fields elsewhere, so
			// ReadString expects each of them to be present.
			writer.Write(nameof(ResetCategoriesText), this.ResetCategoriesText);
			writer.Write(nameof(FormText), this.FormText);
		}
	}
}
