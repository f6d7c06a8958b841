/*
 * An empty reply for LoadXml: it serializes no properties, and apart from reader construction the
 * static Empty instance is the only one, since the parameterless constructor is private.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	public class LoadXmlResponse : Response
	{
		private LoadXmlResponse()
		{
		}

		public LoadXmlResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
		}

		public static LoadXmlResponse Empty { get; } = new LoadXmlResponse();
	}
}
