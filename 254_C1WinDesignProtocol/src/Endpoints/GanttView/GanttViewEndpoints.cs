/*
 * Defines the request and response pairs for six GanttView design-time operations sent over a data
 * pipe: cloning an item, getting a scale tier's units name and a date caption, counting and
 * drawing shapes, and getting two UI strings for a nullable date editor. Each endpoint class
 * exposes a Name used as the routing key and builds its request and response from incoming pipe
 * data through CreateRequest and CreateResponse. It also hands out a Sender struct that wraps an
 * IRequestSender. Sender.SendRequest builds a request from its arguments and sends it under the
 * endpoint's name. Each request and response writes and reads its own properties by field name, so
 * the writing and reading code must use the same names.
 */
using System;
using System.Composition;
using System.Drawing;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	/// <summary>
	/// Shared makes the composition container hand out a single instance of this endpoint, and
	/// ExportEndpoint marks it as an exported endpoint so composition can find it.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class CloneItemEndpoint : Endpoint<CloneItemRequest, CloneItemResponse>
	{
		/// <summary>
		/// This exact string is what Sender passes to IRequestSender, so the sending and handling
		/// sides must agree on it character for character.
		/// </summary>
		public override string Name => "GanttView/CloneItem";

		/// <summary>
		/// Called when pipe data arrives: the typed request or response is rebuilt through the
		/// reader-taking constructor, whose properties come from the ReadProperties override below.
		/// </summary>
		protected override CloneItemRequest CreateRequest(IDataPipeReader reader) => new CloneItemRequest(reader);
		protected override CloneItemResponse CreateResponse(IDataPipeReader reader) => new CloneItemResponse(reader);

		/// <summary>
		/// Binds this endpoint's name to a request sender so callers get a typed SendRequest; a
		/// default(Sender) has null fields, so obtain it through GetSender or the constructor.
		/// </summary>
		public struct Sender
		{
			private readonly CloneItemEndpoint _endpoint;
			private readonly IRequestSender _requestSender;

			public Sender(CloneItemEndpoint endpoint, IRequestSender requestSender)
			{
				// Both references are checked here, so a missing dependency fails when the Sender
				// is built rather than on the first send.
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// A null item makes the CloneItemRequest constructor throw ArgumentNullException
			/// before anything is sent.
			/// </summary>
			public CloneItemResponse SendRequest(object item) =>
				_requestSender.SendRequest<CloneItemRequest, CloneItemResponse>(_endpoint.Name, new CloneItemRequest(item));
		}

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
	}

	public class CloneItemRequest : Request
	{
		public object Item { get; private set; }

		public CloneItemRequest() {; }
		public CloneItemRequest(object item)
		{
			Item = item ?? throw new ArgumentNullException(nameof(item));
		}
		public CloneItemRequest(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
			// Read with ReadObject under the same "Item" name that WriteProperties uses; renaming
			// one side alone breaks the round trip.
			Item = reader.ReadObject("Item");
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("Item", Item);
		}
	}

	public class CloneItemResponse : Response
	{
		/// <summary>
		/// May be null, unlike Item: the constructor accepts null and serialization treats the
		/// field as optional.
		/// </summary>
		public object Clone { get; private set; }

		public CloneItemResponse() {; }
		public CloneItemResponse(object clone)
		{
			Clone = clone;
		}
		public CloneItemResponse(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
			// Pairs with WriteObjectIfNotNull below: a null Clone is left out of the pipe data and
			// reads back as null.
			Clone = reader.ReadObjectOrNull("Clone");
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObjectIfNotNull("Clone", Clone);
		}
	}

	[Shared]
	[ExportEndpoint]
	public class GetUnitsNameEndpoint : Endpoint<GetUnitsNameRequest, GetUnitsNameResponse>
	{
		public override string Name => "GanttView/GetUnitsName";

		protected override GetUnitsNameRequest CreateRequest(IDataPipeReader reader) => new GetUnitsNameRequest(reader);
		protected override GetUnitsNameResponse CreateResponse(IDataPipeReader reader) => new GetUnitsNameResponse(reader);

		public struct Sender
		{
			private readonly GetUnitsNameEndpoint _endpoint;
			private readonly IRequestSender _requestSender;

			public Sender(GetUnitsNameEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// scaleTier must not be null; the request constructor throws ArgumentNullException
			/// before the send.
			/// </summary>
			public GetUnitsNameResponse SendRequest(object scaleTier) =>
				_requestSender.SendRequest<GetUnitsNameRequest, GetUnitsNameResponse>(_endpoint.Name, new GetUnitsNameRequest(scaleTier));
		}

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
	}

	public class GetUnitsNameRequest : Request
	{
		public object ScaleTier { get; private set; }

		public GetUnitsNameRequest() {; }
		public GetUnitsNameRequest(object scaleTier)
		{
			ScaleTier = scaleTier ?? throw new ArgumentNullException(nameof(scaleTier));
		}
		public GetUnitsNameRequest(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
			ScaleTier = reader.ReadObject("ScaleTier");
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("ScaleTier", ScaleTier);
		}
	}

	public class GetUnitsNameResponse : Response
	{
		public string UnitsName { get; private set; }

		public GetUnitsNameResponse() {; }
		public GetUnitsNameResponse(string unitsName)
		{
			// UnitsName is required, unlike Clone: null is rejected here and the value is written
			// unconditionally with Write.
			UnitsName = unitsName ?? throw new ArgumentNullException(nameof(unitsName));
		}
		public GetUnitsNameResponse(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
			UnitsName = reader.ReadString("UnitsName");
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.Write("UnitsName", UnitsName);
		}
	}

	[Shared]
	[ExportEndpoint]
	public class GetCaptionEndpoint : Endpoint<GetCaptionRequest, GetCaptionResponse>
	{
		public override string Name => "GanttView/GetCaption";

		protected override GetCaptionRequest CreateRequest(IDataPipeReader reader) => new GetCaptionRequest(reader);
		protected override GetCaptionResponse CreateResponse(IDataPipeReader reader) => new GetCaptionResponse(reader);

		public struct Sender
		{
			private readonly GetCaptionEndpoint _endpoint;
			private readonly IRequestSender _requestSender;

			public Sender(GetCaptionEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// scaleTier and format are rejected when null by the request constructor; date is a
			/// value type, so it is passed as given.
			/// </summary>
			public GetCaptionResponse SendRequest(object scaleTier, string format, DateTime date) =>
				_requestSender.SendRequest<GetCaptionRequest, GetCaptionResponse>(_endpoint.Name, new GetCaptionRequest(scaleTier, format, date));
		}

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
	}

	public class GetCaptionRequest : Request
	{
		public object ScaleTier { get; private set; }
		public string Format { get; private set; }
		public DateTime Date { get; private set; }

		public GetCaptionRequest() {; }
		public GetCaptionRequest(object scaleTier, string format, DateTime date)
		{
			ScaleTier = scaleTier ?? throw new ArgumentNullException(nameof(scaleTier));
			Format = format ?? throw new ArgumentNullException(nameof(format));
			Date = date;
		}
		public GetCaptionRequest(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
			ScaleTier = reader.ReadObject("ScaleTier");
			Format = reader.ReadString("Format");
			// Pairs with WriteIfNotDefault below: a Date equal to default(DateTime), which is
			// DateTime.MinValue, is not written, and an absent field reads back as that same
			// default. For example, a request for DateTime.MinValue round-trips with no Date field
			// on the pipe.
			Date = reader.ReadDateTimeOrDefault("Date", default);
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("ScaleTier", ScaleTier);
			writer.Write("Format", Format);
			writer.WriteIfNotDefault("Date", Date, default);
		}
	}

	public class GetCaptionResponse : Response
	{
		public string Caption { get; private set; }

		public GetCaptionResponse() {; }
		public GetCaptionResponse(string caption)
		{
			// Caption is required: null is rejected here and the value is written unconditionally.
			Caption = caption ?? throw new ArgumentNullException(nameof(caption));
		}
		public GetCaptionResponse(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
			Caption = reader.ReadString("Caption");
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.Write("Caption", Caption);
		}
	}

	[Shared]
	[ExportEndpoint]
	public class GetShapeCountEndpoint : Endpoint<GetShapeCountRequest, GetShapeCountResponse>
	{
		public override string Name => "GanttView/GetShapeCount";

		protected override GetShapeCountRequest CreateRequest(IDataPipeReader reader) => new GetShapeCountRequest(reader);
		protected override GetShapeCountResponse CreateResponse(IDataPipeReader reader) => new GetShapeCountResponse(reader);

		public struct Sender
		{
			private readonly GetShapeCountEndpoint _endpoint;
			private readonly IRequestSender _requestSender;

			public Sender(GetShapeCountEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// Sends the shared Empty instance because this request has no fields, so no new object
			/// is needed per call.
			/// </summary>
			public GetShapeCountResponse SendRequest() =>
				_requestSender.SendRequest<GetShapeCountRequest, GetShapeCountResponse>(_endpoint.Name, GetShapeCountRequest.Empty);
		}

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
	}

	public class GetShapeCountRequest : Request
	{
		/// <summary>
		/// Reusable instance. The private constructor means the sending side can only get a request
		/// from here, while the reader constructor serves the receiving side.
		/// </summary>
		public static GetShapeCountRequest Empty { get; } = new GetShapeCountRequest();

		private GetShapeCountRequest() {; }
		public GetShapeCountRequest(IDataPipeReader reader) : base(reader) { }
		/// <summary>
		/// Nothing to read or write: the endpoint name alone identifies this request.
		/// </summary>
		protected override void ReadProperties(IDataPipeReader reader)
		{
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}
	}

	public class GetShapeCountResponse : Response
	{
		public int ShapeCount { get; private set; }

		public GetShapeCountResponse() {; }
		public GetShapeCountResponse(int shapeCount)
		{
			ShapeCount = shapeCount;
		}
		public GetShapeCountResponse(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
			// Zero is the default on both sides. A count of 0 is not written and an absent field
			// reads back as 0, so ShapeCount 0 round-trips as no field, while 5 is written and
			// read back as 5.
			ShapeCount = reader.ReadInt32OrDefault("ShapeCount", 0);
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteIfNotDefault("ShapeCount", ShapeCount, 0);
		}
	}

	[Shared]
	[ExportEndpoint]
	public class GetShapeImageEndpoint : Endpoint<GetShapeImageRequest, GetShapeImageResponse>
	{
		public override string Name => "GanttView/GetShapeImage";

		protected override GetShapeImageRequest CreateRequest(IDataPipeReader reader) => new GetShapeImageRequest(reader);
		protected override GetShapeImageResponse CreateResponse(IDataPipeReader reader) => new GetShapeImageResponse(reader);

		public struct Sender
		{
			private readonly GetShapeImageEndpoint _endpoint;
			private readonly IRequestSender _requestSender;

			public Sender(GetShapeImageEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// Neither argument is checked, since both are value types that go straight into the
			/// request.
			/// </summary>
			public GetShapeImageResponse SendRequest(int index, Color color) =>
				_requestSender.SendRequest<GetShapeImageRequest, GetShapeImageResponse>(_endpoint.Name, new GetShapeImageRequest(index, color));
		}

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
	}

	public class GetShapeImageRequest : Request
	{
		public int Index { get; private set; }
		public Color Color { get; private set; }

		public GetShapeImageRequest() {; }
		public GetShapeImageRequest(int index, Color color)
		{
			Index = index;
			Color = color;
		}
		public GetShapeImageRequest(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
			// Index 0 and default(Color), which is Color.Empty, are omitted by the writer and
			// restored as the same defaults here. For example, a request for index 0 carries no
			// Index field.
			Index = reader.ReadInt32OrDefault("Index", 0);
			Color = reader.ReadColorOrDefault("Color", default);
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteIfNotDefault("Index", Index, 0);
			writer.WriteIfNotDefault("Color", Color, default);
		}
	}

	public class GetShapeImageResponse : Response
	{
		/// <summary>
		/// May be null: it is written only when set and reads back as null when absent.
		/// </summary>
		public object Image { get; private set; }

		public GetShapeImageResponse() {; }
		public GetShapeImageResponse(object image)
		{
			Image = image;
		}
		public GetShapeImageResponse(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
			Image = reader.ReadObjectOrNull("Image");
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObjectIfNotNull("Image", Image);
		}
	}

	[Shared]
	[ExportEndpoint]
	public class GetNullableDateEditUIStringsEndpoint : Endpoint<GetNullableDateEditUIStringsRequest, GetNullableDateEditUIStringsResponse>
	{
		public override string Name => "GanttView/GetNullableDateEditUIStrings";

		protected override GetNullableDateEditUIStringsRequest CreateRequest(IDataPipeReader reader) => new GetNullableDateEditUIStringsRequest(reader);
		protected override GetNullableDateEditUIStringsResponse CreateResponse(IDataPipeReader reader) => new GetNullableDateEditUIStringsResponse(reader);

		public struct Sender
		{
			private readonly GetNullableDateEditUIStringsEndpoint _endpoint;
			private readonly IRequestSender _requestSender;

			public Sender(GetNullableDateEditUIStringsEndpoint endpoint, IRequestSender requestSender)
			{
				_endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
				_requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
			}

			/// <summary>
			/// Sends the shared Empty instance, since the request carries no fields.
			/// </summary>
			public GetNullableDateEditUIStringsResponse SendRequest() =>
				_requestSender.SendRequest<GetNullableDateEditUIStringsRequest, GetNullableDateEditUIStringsResponse>(_endpoint.Name, GetNullableDateEditUIStringsRequest.Empty);
		}

		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);
	}

	public class GetNullableDateEditUIStringsRequest : Request
	{
		/// <summary>
		/// Single reusable instance; the private constructor leaves this and the reader constructor
		/// as the only ways to get a request.
		/// </summary>
		public static GetNullableDateEditUIStringsRequest Empty { get; } = new GetNullableDateEditUIStringsRequest();

		private GetNullableDateEditUIStringsRequest() {; }
		public GetNullableDateEditUIStringsRequest(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}
	}

	public class GetNullableDateEditUIStringsResponse : Response
	{
		public string DefaultCheck { get; private set; }
		public string Time { get; private set; }

		public GetNullableDateEditUIStringsResponse() {; }
		public GetNullableDateEditUIStringsResponse(string defaultCheck, string time)
		{
			// Both strings are required: null throws here, and both are written and read back
			// unconditionally under their own names.
			DefaultCheck = defaultCheck ?? throw new ArgumentNullException(nameof(defaultCheck));
			Time = time ?? throw new ArgumentNullException(nameof(time));
		}
		public GetNullableDateEditUIStringsResponse(IDataPipeReader reader) : base(reader) { }
		protected override void ReadProperties(IDataPipeReader reader)
		{
			DefaultCheck = reader.ReadString("DefaultCheck");
			Time = reader.ReadString("Time");
		}
		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.Write("DefaultCheck", DefaultCheck);
			writer.Write("Time", Time);
		}
	}
}
