/*
 * Describes a tree view's nodes, columns and check box settings as a pipe response. The
 * six-argument constructor builds it on the sending side and rejects null arrays. The reader
 * constructor passes the pipe reader to the Response base. ReadProperties and WriteProperties map
 * the same six keys in the same order.
 */
using System;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.TreeView
{
	public class GetTreeInfoResponse : Response
	{
		public TreeNodeModel[] Nodes { get; private set; }
		public TreeColumnModel[] Columns { get; private set; }
		public CheckState HeaderCheckBoxCheckState { get; private set; }
		public bool AutoCheckChildNodes { get; private set; }
		public bool CheckBoxes { get; private set; }
		public bool HeaderCheckBoxVisible { get; private set; }

		public GetTreeInfoResponse()
		{
		}

		public GetTreeInfoResponse(TreeNodeModel[] nodes, TreeColumnModel[] columns, CheckState headerCheckBoxCheckState, bool autoCheckChildNodes, bool checkBoxes, bool headerCheckBoxVisible)
		{
			// Only the two arrays are checked, because the check state and the flags are value
			// types and cannot be null.
			Nodes = nodes ?? throw new ArgumentNullException(nameof(nodes));
			Columns = columns ?? throw new ArgumentNullException(nameof(columns));
			HeaderCheckBoxCheckState = headerCheckBoxCheckState;
			AutoCheckChildNodes = autoCheckChildNodes;
			CheckBoxes = checkBoxes;
			HeaderCheckBoxVisible = headerCheckBoxVisible;
		}

		public GetTreeInfoResponse(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			Nodes = reader.ReadDataPipeObjectArray<TreeNodeModel>("Nodes");
			Columns = reader.ReadDataPipeObjectArray<TreeColumnModel>("Columns");
			// CheckState travels as its int value and is cast back here, so both sides must agree
			// on the enum numbering.
			HeaderCheckBoxCheckState = (CheckState)reader.ReadInt32OrDefault("HeaderCheckBoxCheckState");
			AutoCheckChildNodes = reader.ReadBooleanOrFalse("AutoCheckChildNodes");
			CheckBoxes = reader.ReadBooleanOrFalse("CheckBoxes");
			HeaderCheckBoxVisible = reader.ReadBooleanOrFalse("HeaderCheckBoxVisible");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteDataPipeObjectArray("Nodes", Nodes);
			writer.WriteDataPipeObjectArray("Columns", Columns);
			// These conditional writes for the state and the flags pair with the OrDefault and
			// OrFalse reads above, which use the same key strings.
			writer.WriteIfNotDefault("HeaderCheckBoxCheckState", (int)HeaderCheckBoxCheckState);
			writer.WriteIfNotFalse("AutoCheckChildNodes", AutoCheckChildNodes);
			writer.WriteIfNotFalse("CheckBoxes", CheckBoxes);
			writer.WriteIfNotFalse("HeaderCheckBoxVisible", HeaderCheckBoxVisible);
		}
	}
}
