// Written from its callers: what the connection (ConnectionBase), the report session (ReportSession), the SSRS
// document source (446) and the viewer's parameters (540) use of the SSRS ReportExecution2005 service's proxy
// (namespace C1.Xaml.ImportServices.ReportExecutionXaml, whose generated proxy stands in no part): the report
// parameter types, the SOAP header that names a report execution, the service contract with the operations the
// session calls, and the data and message types they carry, with the service's element names and the members their
// callers use.
#pragma warning disable 1591
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Xaml.ImportServices.ReportExecutionXaml
{
	/// <summary>
	/// The data type of a report parameter, as the report server names it.
	/// </summary>
	public enum ParameterTypeEnum
	{
		Boolean,
		DateTime,
		Integer,
		Float,
		String,
	}

	/// <summary>
	/// The SOAP header that ties a call to the report server's execution of a report
	/// (&lt;ExecutionHeader&gt;&lt;ExecutionID&gt;…&lt;/ExecutionID&gt;&lt;/ExecutionHeader&gt; in the service's namespace).
	/// </summary>
	public class ExecutionHeader
	{
		internal const string Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";

		/// <summary>
		/// Gets or sets the identifier of the report's execution on the server.
		/// </summary>
		public string ExecutionID { get; set; }

		/// <summary>
		/// Creates the message header that carries this execution's identifier.
		/// </summary>
		public MessageHeader CreateMessageHeader()
		{
			return new Header(ExecutionID);
		}

		class Header : MessageHeader
		{
			readonly string _executionId;

			public Header(string executionId)
			{
				_executionId = executionId;
			}

			public override string Name
			{
				get { return "ExecutionHeader"; }
			}

			public override string Namespace
			{
				get { return ExecutionHeader.Namespace; }
			}

			protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
			{
				if (_executionId != null)
					writer.WriteElementString("ExecutionID", Namespace, _executionId);
			}
		}
	}

	[ServiceContract(Namespace = ExecutionHeader.Namespace, ConfigurationName = "ReportExecutionXaml.ReportExecutionServiceSoap")]
	public interface ReportExecutionServiceSoap
	{
		[OperationContract(Action = ExecutionHeader.Namespace + "/LoadReport", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		[return: MessageParameter(Name = "executionInfo")]
		Task<ExecutionInfo> LoadReportAsync(string Report, string HistoryID);

		[OperationContract(Action = ExecutionHeader.Namespace + "/LoadDrillthroughTarget", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		[return: MessageParameter(Name = "ExecutionInfo")]
		Task<ExecutionInfo> LoadDrillthroughTargetAsync(string DrillthroughID);

		[OperationContract(Action = ExecutionHeader.Namespace + "/GetExecutionInfo", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		[return: MessageParameter(Name = "executionInfo")]
		Task<ExecutionInfo> GetExecutionInfoAsync();

		[OperationContract(Action = ExecutionHeader.Namespace + "/SetExecutionParameters", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		[return: MessageParameter(Name = "executionInfo")]
		Task<ExecutionInfo> SetExecutionParametersAsync(ParameterValue[] Parameters, string ParameterLanguage);

		[OperationContract(Action = ExecutionHeader.Namespace + "/Render", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		Task<RenderResponse> RenderAsync(RenderRequest request);

		[OperationContract(Action = ExecutionHeader.Namespace + "/GetDocumentMap", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		[return: MessageParameter(Name = "result")]
		Task<DocumentMapNode> GetDocumentMapAsync();

		[OperationContract(Action = ExecutionHeader.Namespace + "/NavigateDocumentMap", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		[return: MessageParameter(Name = "PageNumber")]
		Task<int> NavigateDocumentMapAsync(string DocMapID);

		[OperationContract(Action = ExecutionHeader.Namespace + "/NavigateBookmark", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		Task<NavigateBookmarkResponse> NavigateBookmarkAsync(NavigateBookmarkRequest request);

		[OperationContract(Action = ExecutionHeader.Namespace + "/Sort", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		Task<SortResponse> SortAsync(SortRequest request);

		[OperationContract(Action = ExecutionHeader.Namespace + "/ToggleItem", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		[return: MessageParameter(Name = "Found")]
		Task<bool> ToggleItemAsync(string ToggleID);
	}

	public interface ReportExecutionServiceSoapChannel : ReportExecutionServiceSoap, IClientChannel
	{
	}

	/// <summary>A report's execution on the server: its identifier, report, parameters, pages and page settings.</summary>
	[XmlType(Namespace = ExecutionHeader.Namespace)]
	public class ExecutionInfo
	{
		public int NumPages;
		public ReportParameter[] Parameters;
		public bool HasDocumentMap;
		public string ExecutionID;
		public string ReportPath;
		public PageSettings ReportPageSettings;
	}

	/// <summary>A report's page size and margins, in inches.</summary>
	[XmlType(Namespace = ExecutionHeader.Namespace)]
	public class PageSettings
	{
		public ReportPaperSize PaperSize;
		public ReportMargins Margins;
	}

	[XmlType(Namespace = ExecutionHeader.Namespace)]
	public class ReportPaperSize
	{
		public double Height;
		public double Width;
	}

	[XmlType(Namespace = ExecutionHeader.Namespace)]
	public class ReportMargins
	{
		public double Top;
		public double Bottom;
		public double Left;
		public double Right;
	}

	public enum ParameterStateEnum
	{
		HasValidValue,
		MissingValidValue,
		HasOutstandingDependencies,
		DynamicValuesUnavailable,
	}

	public enum SortDirectionEnum
	{
		None,
		Ascending,
		Descending,
	}

	/// <summary>A report parameter as the server defines it for the execution, with its state.</summary>
	[XmlType(Namespace = ExecutionHeader.Namespace)]
	public class ReportParameter
	{
		public string Name;
		public ParameterTypeEnum Type;
		[XmlIgnore] public bool TypeSpecified;
		public bool Nullable;
		[XmlIgnore] public bool NullableSpecified;
		public bool AllowBlank;
		[XmlIgnore] public bool AllowBlankSpecified;
		public bool MultiValue;
		[XmlIgnore] public bool MultiValueSpecified;
		public bool QueryParameter;
		[XmlIgnore] public bool QueryParameterSpecified;
		public string Prompt;
		public bool PromptUser;
		public bool ValidValuesQueryBased;
		public ValidValue[] ValidValues;
		[XmlArrayItem("Value")] public string[] DefaultValues;
		public ParameterStateEnum State;
		[XmlIgnore] public bool StateSpecified;
		public string ErrorMessage;
	}

	[XmlType(Namespace = ExecutionHeader.Namespace)]
	public class ValidValue
	{
		public string Label;
		public string Value;
	}

	/// <summary>A value sent for a report parameter (a multi-value parameter sends one for each value).</summary>
	[XmlType(Namespace = ExecutionHeader.Namespace)]
	public class ParameterValue
	{
		public string Name;
		public string Value;
	}

	/// <summary>A node of a report's document map: its label, the unique name of its report item, and its children.</summary>
	[XmlType(Namespace = ExecutionHeader.Namespace)]
	public class DocumentMapNode
	{
		public string Label;
		public string UniqueName;
		public DocumentMapNode[] Children;
	}

	[MessageContract(WrapperName = "Render", WrapperNamespace = ExecutionHeader.Namespace, IsWrapped = true)]
	public class RenderRequest
	{
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 0)] public string Format;
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 1)] public string DeviceInfo;
	}

	[MessageContract(WrapperName = "RenderResponse", WrapperNamespace = ExecutionHeader.Namespace, IsWrapped = true)]
	public class RenderResponse
	{
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 0)] public byte[] Result;
	}

	[MessageContract(WrapperName = "NavigateBookmark", WrapperNamespace = ExecutionHeader.Namespace, IsWrapped = true)]
	public class NavigateBookmarkRequest
	{
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 0)] public string BookmarkID;
	}

	[MessageContract(WrapperName = "NavigateBookmarkResponse", WrapperNamespace = ExecutionHeader.Namespace, IsWrapped = true)]
	public class NavigateBookmarkResponse
	{
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 0)] public int PageNumber;
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 1)] public string UniqueName;
	}

	[MessageContract(WrapperName = "Sort", WrapperNamespace = ExecutionHeader.Namespace, IsWrapped = true)]
	public class SortRequest
	{
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 0)] public string SortItem;
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 1)] public SortDirectionEnum Direction;
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 2)] public bool Clear;
	}

	[MessageContract(WrapperName = "SortResponse", WrapperNamespace = ExecutionHeader.Namespace, IsWrapped = true)]
	public class SortResponse
	{
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 0)] public int PageNumber;
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 1)] public string ReportItem;
		[MessageBodyMember(Namespace = ExecutionHeader.Namespace, Order = 2)] public int NumPages;
	}
}
