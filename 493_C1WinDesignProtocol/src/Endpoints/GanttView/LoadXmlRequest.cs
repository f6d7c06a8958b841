/*
 * Carries a component object and a file name to the LoadXml handler.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	public class LoadXmlRequest : Request
	{
		public object Component { get; private set; }

		public string FileName { get; private set; }

		public LoadXmlRequest()
		{
		}

		/// <summary>
		/// Both arguments are required, and a null throws ArgumentNullException; the parameterless
		/// and reader constructors make no such check.
		/// </summary>
		public LoadXmlRequest(object component, string fileName)
		{
			this.Component = component ?? throw new ArgumentNullException(nameof(component));
			this.FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
		}

		public LoadXmlRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		/// <summary>
		/// The keys match those in WriteProperties, so renaming a property means changing both
		/// sides.
		/// </summary>
		protected override void ReadProperties(IDataPipeReader reader)
		{
			Component = reader.ReadObject(nameof(Component));
			FileName = reader.ReadString(nameof(FileName));
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject(nameof(Component), Component);
			writer.Write(nameof(FileName), FileName);
		}
	}
}
