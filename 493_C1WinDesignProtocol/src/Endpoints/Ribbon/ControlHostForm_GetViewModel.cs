using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Common;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
	/// <summary>
	/// Request with no payload, so every instance serializes identically and the shared Empty
	/// instance can be reused instead of allocating one per call.
	/// </summary>
	public class RibbonControlHostFormRequest : Request
	{
		// *** BEGIN Insertion Point ***

		public static RibbonControlHostFormRequest Empty { get; } = new RibbonControlHostFormRequest();


		// *** END Insertion Point ***

		private RibbonControlHostFormRequest()
		{
		}

		/// <summary>
		/// Used when the request arrives over the pipe; the base constructor drives ReadProperties
		/// to fill the instance.
		/// </summary>
		public RibbonControlHostFormRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		/// <summary>
		/// Nothing is read because nothing is written; any property added here must be read in the
		/// same order and under the same name that WriteProperties writes it.
		/// </summary>
		protected override void ReadProperties(IDataPipeReader reader)
		{
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}

	/// <summary>
	/// Carries the hosted-control view model back to the designer as a single nested pipe object.
	/// </summary>
	public class RibbonControlHostFormResponse : Response
	{
		public ControlHostFormViewModel ControlHostForm { get; private set; }

		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public RibbonControlHostFormResponse()
		{
		}

		public RibbonControlHostFormResponse(ControlHostFormViewModel controlHostForm
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			// A null view model is rejected at construction, because WriteProperties writes the
			// object unconditionally and has no null path.
			ControlHostForm = controlHostForm ?? throw new ArgumentNullException("controlHostForm");
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public RibbonControlHostFormResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			// The name "ControlHostForm" must match the one used in WriteProperties, or the
			// reading side will not find the value.
			ControlHostForm = reader.ReadDataPipeObject<ControlHostFormViewModel>("ControlHostForm");
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteDataPipeObject("ControlHostForm", ControlHostForm);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}

	/// <summary>
	/// Shared means a single endpoint instance serves all requests, so it must hold no per-request
	/// state.
	/// </summary>
	[Shared]
	[ExportEndpoint]
	public class RibbonControlHostTypeInfoEndpoint : Endpoint<RibbonControlHostTypeInfoRequest, RibbonControlHostTypeInfoResponse>
	{
		/// <summary>
		/// The endpoint is looked up by this string on both sides; renaming it breaks the pairing
		/// between client and server.
		/// </summary>
		public override string Name => "Ribbon/RibbonControlHostTypeInfo";

		protected override RibbonControlHostTypeInfoRequest CreateRequest(IDataPipeReader reader) => new RibbonControlHostTypeInfoRequest(reader);
		protected override RibbonControlHostTypeInfoResponse CreateResponse(IDataPipeReader reader) => new RibbonControlHostTypeInfoResponse(reader);

		/// <summary>
		/// Sender is a struct that pairs the endpoint with a transport, so the caller only supplies
		/// the payload arguments.
		/// </summary>
		public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

		public struct Sender
		{
			private readonly RibbonControlHostTypeInfoEndpoint _endpoint;
			private readonly IRequestSender _requestSender;
			// *** BEGIN Sender Insertion Point ***
			// *** END Sender Insertion Point ***

			public Sender(RibbonControlHostTypeInfoEndpoint endpoint, IRequestSender requestSender
				// *** BEGIN Sender Constructor Parameters ***
				// *** END Sender Constructor Parameters ***
				)
			{
				// Both fields are checked here because a default Sender would otherwise carry
				// nulls and fail only when it sends.
				_endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
				_requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
				// *** BEGIN Sender Constructor Code ***
				// *** END Sender Constructor Code ***
			}

			public RibbonControlHostTypeInfoResponse SendRequest(string className
				// *** BEGIN SendRequest Parameters ***
				// *** END SendRequest Parameters ***
				) => _requestSender.SendRequest<RibbonControlHostTypeInfoRequest, RibbonControlHostTypeInfoResponse>(_endpoint.Name, new RibbonControlHostTypeInfoRequest(className
					// *** BEGIN SendRequest Constructor Arguments ***
					// *** END SendRequest Constructor Arguments ***
					));
		}
	}

	public class RibbonControlHostTypeInfoRequest : Request
	{
		public string ClassName { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public RibbonControlHostTypeInfoRequest()
		{
		}

		public RibbonControlHostTypeInfoRequest(string className
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			// A null class name is rejected because ClassName is written with plain Write and read
			// back with ReadString, which has no null-tolerant variant.
			ClassName = className ?? throw new ArgumentNullException("className");
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public RibbonControlHostTypeInfoRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			ClassName = reader.ReadString("ClassName");
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			// Read and write use the same key and the same order; both must change together.
			writer.Write("ClassName", ClassName);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}

	public class RibbonControlHostTypeInfoResponse : Response
	{
		public ControlHostTypeInfo ControlHostTypeInfo { get; private set; }
		// *** BEGIN Insertion Point ***
		// *** END Insertion Point ***

		public RibbonControlHostTypeInfoResponse()
		{
		}

		public RibbonControlHostTypeInfoResponse(ControlHostTypeInfo controlHostTypeInfo
			// *** BEGIN Constructor Parameters ***
			// *** END Constructor Parameters ***
			)
		{
			// The type info is required, because it is written with WriteDataPipeObject with no
			// "if not null" guard.
			ControlHostTypeInfo = controlHostTypeInfo ?? throw new ArgumentNullException("controlHostTypeInfo");
			// *** BEGIN Constructor Code ***
			// *** END Constructor Code ***
		}

		public RibbonControlHostTypeInfoResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			ControlHostTypeInfo = reader.ReadDataPipeObject<ControlHostTypeInfo>("ControlHostTypeInfo");
			// *** BEGIN Read Insertion Point ***
			// *** END Read Insertion Point ***
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteDataPipeObject("ControlHostTypeInfo", ControlHostTypeInfo);
			// *** BEGIN Write Insertion Point ***
			// *** END Write Insertion Point ***
		}
	}
}
