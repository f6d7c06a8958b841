// Written from its callers: the two members of the SSRS ReportExecution2005 service's proxy (namespace
// C1.Xaml.ImportServices.ReportExecutionXaml, whose generated proxy stands in no part) that the connection
// (ConnectionBase) and the SSRS document source (446) use: the report parameter types, and the SOAP header that
// names a report execution.
using System.ServiceModel.Channels;
using System.Xml;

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
}
