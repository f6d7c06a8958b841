using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Common;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
	[Shared]
	[ExportEndpoint]
	public class GetPresetImageNamesEndpoint : Endpoint<GetPresetImageNamesRequest, GetPresetImageNamesResponse>
	{
		public override string Name => "Ribbon/GetPresetImageNames";

		protected override GetPresetImageNamesRequest CreateRequest(IDataPipeReader reader) => new GetPresetImageNamesRequest(reader);
		protected override GetPresetImageNamesResponse CreateResponse(IDataPipeReader reader) => new GetPresetImageNamesResponse(reader);

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		public struct Sender
		{
			private readonly GetPresetImageNamesEndpoint _endpoint;
			private readonly IRequestSender _requestSender;
			// *** BEGIN Sender Insertion Point ***
			// *** END Sender Insertion Point ***

			public Sender(GetPresetImageNamesEndpoint endpoint, IRequestSender requestSender
				// *** BEGIN Sender Constructor Parameters ***
				// *** END Sender Constructor Parameters ***
				)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
				_requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
				// *** BEGIN Sender Constructor Code ***
				// *** END Sender Constructor Code ***
			}

			public GetPresetImageNamesResponse SendRequest(string iconTypeName, int startIndex, int count, int size
				// *** BEGIN SendRequest Parameters ***
				// *** END SendRequest Parameters ***
				) => _requestSender.SendRequest<GetPresetImageNamesRequest, GetPresetImageNamesResponse>(_endpoint.Name, new GetPresetImageNamesRequest(iconTypeName, startIndex, count, size
					// *** BEGIN SendRequest Constructor Arguments ***
					// *** END SendRequest Constructor Arguments ***
					));
		}
	}

	/// <summary>
	/// Requests one page of preset names: Count names starting at StartIndex, for a given icon type
	/// and Size.
	/// </summary>
	public class GetPresetImageNamesRequest : Request
	{
		public string IconTypeName { get; private set; }
		public int StartIndex { get; private set; }
		public int Count { get; private set; }
		public int Size { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public GetPresetImageNamesRequest()
		{
		}

		public GetPresetImageNamesRequest(string iconTypeName, int startIndex, int count, int size
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			IconTypeName = iconTypeName ?? throw new ArgumentNullException("iconTypeName");
			// StartIndex, Count and Size are not range-checked here; negative or oversized values
			// are passed through unchanged.
			StartIndex = startIndex;
			Count = count;
			Size = size;
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public GetPresetImageNamesRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			IconTypeName = reader.ReadString("IconTypeName");
			// Each omitted integer reads back as 0; for example, StartIndex 0 and Count 0 cross
			// the pipe as no fields at all.
			StartIndex = reader.ReadInt32OrDefault("StartIndex", 0);
			Count = reader.ReadInt32OrDefault("Count", 0);
			Size = reader.ReadInt32OrDefault("Size", 0);
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.Write("IconTypeName", IconTypeName);
			writer.WriteIfNotDefault("StartIndex", StartIndex, 0);
			writer.WriteIfNotDefault("Count", Count, 0);
			writer.WriteIfNotDefault("Size", Size, 0);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}

	/// <summary>
	/// ImageNames holds one page of names, while TotalCount gives the size of the whole set so the
	/// caller can work out further pages; for example, 20 names with TotalCount 95 leaves 75 more.
	/// </summary>
	public class GetPresetImageNamesResponse : Response
	{
		public string[] ImageNames { get; private set; }
		public int TotalCount { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public GetPresetImageNamesResponse()
		{
		}

		public GetPresetImageNamesResponse(string[] imageNames, int totalCount
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			// The page may be empty but not null; TotalCount 0 is not written and reads back as 0.
			ImageNames = imageNames ?? throw new ArgumentNullException("imageNames");
			TotalCount = totalCount;
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public GetPresetImageNamesResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			ImageNames = reader.ReadArray<string>("ImageNames", (r) => r.ReadString());
			TotalCount = reader.ReadInt32OrDefault("TotalCount", 0);
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteArray("ImageNames", ImageNames, (w, v) => w.Write(v));
			writer.WriteIfNotDefault("TotalCount", TotalCount, 0);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}
}
