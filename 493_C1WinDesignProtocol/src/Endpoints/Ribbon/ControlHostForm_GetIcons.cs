using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Common;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
	/// <summary>
	/// Asks the server for a copy of an icon object, so the designer can change the copy without
	/// touching the icon it passed in.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class GetC1IconCloneEndpoint : Endpoint<GetC1IconCloneRequest, GetC1IconCloneResponse>
	{
		public override string Name => "Ribbon/GetC1IconClone";

		protected override GetC1IconCloneRequest CreateRequest(IDataPipeReader reader) => new GetC1IconCloneRequest(reader);
		protected override GetC1IconCloneResponse CreateResponse(IDataPipeReader reader) => new GetC1IconCloneResponse(reader);

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		public struct Sender
		{
			private readonly GetC1IconCloneEndpoint _endpoint;
			private readonly IRequestSender _requestSender;
			// *** BEGIN Sender Insertion Point ***
			// *** END Sender Insertion Point ***

			public Sender(GetC1IconCloneEndpoint endpoint, IRequestSender requestSender
				// *** BEGIN Sender Constructor Parameters ***
				// *** END Sender Constructor Parameters ***
				)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
				_requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
				// *** BEGIN Sender Constructor Code ***
				// *** END Sender Constructor Code ***
			}

			public GetC1IconCloneResponse SendRequest(object icon
				// *** BEGIN SendRequest Parameters ***
				// *** END SendRequest Parameters ***
				) => _requestSender.SendRequest<GetC1IconCloneRequest, GetC1IconCloneResponse>(_endpoint.Name, new GetC1IconCloneRequest(icon
					// *** BEGIN SendRequest Constructor Arguments ***
					// *** END SendRequest Constructor Arguments ***
					));
		}
	}

	public class GetC1IconCloneRequest : Request
	{
		public object Icon { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public GetC1IconCloneRequest()
		{
		}

		public GetC1IconCloneRequest(object icon
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			// The icon is required in both directions, because WriteObject and ReadObject are used
			// here rather than the null-tolerant variants.
			Icon = icon ?? throw new ArgumentNullException("icon");
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public GetC1IconCloneRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			Icon = reader.ReadObject("Icon");
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("Icon", Icon);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}

	public class GetC1IconCloneResponse : Response
	{
		public object Icon { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public GetC1IconCloneResponse()
		{
		}

		public GetC1IconCloneResponse(object icon
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			Icon = icon ?? throw new ArgumentNullException("icon");
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public GetC1IconCloneResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			Icon = reader.ReadObject("Icon");
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("Icon", Icon);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}

	[Shared]
	[ExportEndpoint]
	public class GetC1IconEndpoint : Endpoint<GetC1IconRequest, GetC1IconResponse>
	{
		public override string Name => "Ribbon/GetC1Icon";

		protected override GetC1IconRequest CreateRequest(IDataPipeReader reader) => new GetC1IconRequest(reader);
		protected override GetC1IconResponse CreateResponse(IDataPipeReader reader) => new GetC1IconResponse(reader);

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		public struct Sender
		{
			private readonly GetC1IconEndpoint _endpoint;
			private readonly IRequestSender _requestSender;
			// *** BEGIN Sender Insertion Point ***
			// *** END Sender Insertion Point ***

			public Sender(GetC1IconEndpoint endpoint, IRequestSender requestSender
				// *** BEGIN Sender Constructor Parameters ***
				// *** END Sender Constructor Parameters ***
				)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
				_requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
				// *** BEGIN Sender Constructor Code ***
				// *** END Sender Constructor Code ***
			}

			/// <summary>
			/// All four strings must be non-null; an empty string is accepted and travels as-is.
			/// </summary>
			public GetC1IconResponse SendRequest(int size, string key, string iconTypeName, string text, string data, bool isEmptyImageList
				// *** BEGIN SendRequest Parameters ***
				// *** END SendRequest Parameters ***
				) => _requestSender.SendRequest<GetC1IconRequest, GetC1IconResponse>(_endpoint.Name, new GetC1IconRequest(size, key, iconTypeName, text, data, isEmptyImageList
					// *** BEGIN SendRequest Constructor Arguments ***
					// *** END SendRequest Constructor Arguments ***
					));
		}
	}

	public class GetC1IconRequest : Request
	{
		public int Size { get; private set; }
		public string Key { get; private set; }
		public string IconTypeName { get; private set; }
		public string Text { get; private set; }
		public string Data { get; private set; }
		public bool IsEmptyImageList { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public GetC1IconRequest()
		{
		}

		/// <summary>
		/// Size and IsEmptyImageList may take their default values, but the strings may not be
		/// null, because they are written unconditionally.
		/// </summary>
		public GetC1IconRequest(int size, string key, string iconTypeName, string text, string data, bool isEmptyImageList
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			Size = size;
			Key = key ?? throw new ArgumentNullException("key");
			IconTypeName = iconTypeName ?? throw new ArgumentNullException("iconTypeName");
			Text = text ?? throw new ArgumentNullException("text");
			Data = data ?? throw new ArgumentNullException("data");
			IsEmptyImageList = isEmptyImageList;
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public GetC1IconRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			// A missing Size reads as 0, matching WriteIfNotDefault, which omits the value when it
			// is 0; for example, Size 0 is never written and still comes back as 0.
			Size = reader.ReadInt32OrDefault("Size", 0);
			Key = reader.ReadString("Key");
			IconTypeName = reader.ReadString("IconTypeName");
			Text = reader.ReadString("Text");
			Data = reader.ReadString("Data");
			// A false flag is omitted on write and restored as false here, so absence and false
			// mean the same thing.
			IsEmptyImageList = reader.ReadBooleanOrFalse("IsEmptyImageList");
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			// Each key written here needs a matching read with the same default, or an omitted
			// value will decode differently on the other side.
			writer.WriteIfNotDefault("Size", Size, 0);
			writer.Write("Key", Key);
			writer.Write("IconTypeName", IconTypeName);
			writer.Write("Text", Text);
			writer.Write("Data", Data);
			writer.WriteIfNotFalse("IsEmptyImageList", IsEmptyImageList);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}

	public class GetC1IconResponse : Response
	{
		public object Icon { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public GetC1IconResponse()
		{
		}

		public GetC1IconResponse(object icon
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			Icon = icon ?? throw new ArgumentNullException("icon");
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public GetC1IconResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			Icon = reader.ReadObject("Icon");
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("Icon", Icon);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}

	[Shared]
	[ExportEndpoint]
	public class GetC1IconsEndpoint : Endpoint<GetC1IconsRequest, GetC1IconsResponse>
	{
		public override string Name => "Ribbon/GetC1Icons";

		protected override GetC1IconsRequest CreateRequest(IDataPipeReader reader) => new GetC1IconsRequest(reader);
		protected override GetC1IconsResponse CreateResponse(IDataPipeReader reader) => new GetC1IconsResponse(reader);

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		public struct Sender
		{
			private readonly GetC1IconsEndpoint _endpoint;
			private readonly IRequestSender _requestSender;
			// *** BEGIN Sender Insertion Point ***
			// *** END Sender Insertion Point ***

			public Sender(GetC1IconsEndpoint endpoint, IRequestSender requestSender
				// *** BEGIN Sender Constructor Parameters ***
				// *** END Sender Constructor Parameters ***
				)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
				_requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
				// *** BEGIN Sender Constructor Code ***
				// *** END Sender Constructor Code ***
			}

			/// <summary>
			/// When useClone is false the flag is not written at all, and the receiver reads its
			/// absence as false.
			/// </summary>
			public GetC1IconsResponse SendRequest(bool useClone, object instance
				// *** BEGIN SendRequest Parameters ***
				// *** END SendRequest Parameters ***
				) => _requestSender.SendRequest<GetC1IconsRequest, GetC1IconsResponse>(_endpoint.Name, new GetC1IconsRequest(useClone, instance
					// *** BEGIN SendRequest Constructor Arguments ***
					// *** END SendRequest Constructor Arguments ***
					));
		}
	}

	public class GetC1IconsRequest : Request
	{
		public bool UseClone { get; private set; }
		public object Instance { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public GetC1IconsRequest()
		{
		}

		public GetC1IconsRequest(bool useClone, object instance
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			UseClone = useClone;
			Instance = instance ?? throw new ArgumentNullException("instance");
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public GetC1IconsRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			UseClone = reader.ReadBooleanOrFalse("UseClone");
			// The instance is required, because ReadObject has no default for a missing value.
			Instance = reader.ReadObject("Instance");
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteIfNotFalse("UseClone", UseClone);
			writer.WriteObject("Instance", Instance);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}

	public class GetC1IconsResponse : Response
	{
		public object[] Icons { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public GetC1IconsResponse()
		{
		}

		public GetC1IconsResponse(object[] icons
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			// The array must be non-null, but it may be empty; each element is written with
			// WriteObject.
			Icons = icons ?? throw new ArgumentNullException("icons");
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public GetC1IconsResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			Icons = reader.ReadArray<object>("Icons", (r) => r.ReadObject());
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			// Every element goes through WriteObject, so the elements must be types the pipe can
			// serialize.
			writer.WriteArray("Icons", Icons, (w, v) => w.WriteObject(v));
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}
}
