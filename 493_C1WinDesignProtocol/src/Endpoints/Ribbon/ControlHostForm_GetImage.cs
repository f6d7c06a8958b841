using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Common;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
	[Shared]
	[ExportEndpoint]
	public class GetImageEndpoint : Endpoint<GetImageRequest, GetImageResponse>
	{
		public override string Name => "Ribbon/GetImage";

		protected override GetImageRequest CreateRequest(IDataPipeReader reader) => new GetImageRequest(reader);
		protected override GetImageResponse CreateResponse(IDataPipeReader reader) => new GetImageResponse(reader);

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		public struct Sender
		{
			private readonly GetImageEndpoint _endpoint;
			private readonly IRequestSender _requestSender;
			// *** BEGIN Sender Insertion Point ***
			// *** END Sender Insertion Point ***

			public Sender(GetImageEndpoint endpoint, IRequestSender requestSender
				// *** BEGIN Sender Constructor Parameters ***
				// *** END Sender Constructor Parameters ***
				)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
				_requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
				// *** BEGIN Sender Constructor Code ***
				// *** END Sender Constructor Code ***
			}

			public GetImageResponse SendRequest(object instance
				// *** BEGIN SendRequest Parameters ***
				// *** END SendRequest Parameters ***
				) => _requestSender.SendRequest<GetImageRequest, GetImageResponse>(_endpoint.Name, new GetImageRequest(instance
					// *** BEGIN SendRequest Constructor Arguments ***
					// *** END SendRequest Constructor Arguments ***
					));
		}
	}

	public class GetImageRequest : Request
	{
		public object Instance { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public GetImageRequest()
		{
		}

		public GetImageRequest(object instance
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			Instance = instance ?? throw new ArgumentNullException("instance");
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public GetImageRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			Instance = reader.ReadObject("Instance");
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("Instance", Instance);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}

	/// <summary>
	/// This is the only response in this group whose payload may be null, which lets the server
	/// report that an item has no image.
	/// </summary>
	public class GetImageResponse : Response
	{
		public object Image { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public GetImageResponse()
		{
		}

		public GetImageResponse(object image
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			// Null is accepted here, unlike the other responses, and is paired with
			// WriteObjectIfNotNull and ReadObjectOrNull.
			Image = image;
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public GetImageResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			Image = reader.ReadObjectOrNull("Image");
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			// A null image writes nothing, and ReadObjectOrNull turns the missing value back into
			// null.
			writer.WriteObjectIfNotNull("Image", Image);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}
}
