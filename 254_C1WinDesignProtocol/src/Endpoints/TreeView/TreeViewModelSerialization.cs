/*
 * Data models that carry tree view columns, keyed images and the node hierarchy across the data
 * pipe. Each model reads and writes its properties under fixed field names, and TreeNodeModel
 * nests itself through its Nodes array to describe a whole tree.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.TreeView
{
	/// <summary>
	/// Every column field is written and read unconditionally, so the writing and reading sides
	/// must agree on all six names.
	/// </summary>
	public class TreeColumnModel : IDataPipeObject
	{ 
		public string DisplayFormat { get; set; }
		public bool AutoWidth { get; set; }
		public string HeaderText { get; set; }
		public bool Visible { get; set; }
		public int Width { get; set; }
		public bool IsTypedEditor { get; set; }

		public void ReadProperties(IDataPipeReader reader)
		{
			DisplayFormat = reader.ReadString("DisplayFormat");
			HeaderText = reader.ReadString("HeaderText");
			AutoWidth = reader.ReadBoolean("AutoWidth");
			Visible = reader.ReadBoolean("Visible");
			Width = reader.ReadInt32("Width");
			IsTypedEditor = reader.ReadBoolean("IsTypedEditor");
		}

		public void WriteProperties(IDataPipeWriter writer)
		{
			writer.Write("DisplayFormat", DisplayFormat);
			writer.Write("HeaderText", HeaderText);
			writer.Write("AutoWidth", AutoWidth);
			writer.Write("Visible", Visible);
			writer.Write("Width", Width);
			writer.Write("IsTypedEditor", IsTypedEditor);
		}
	} 

	public class NamedImageData : Common.ImageData
	{
		public NamedImageData() { }

		/// <summary>
		/// The encoded image data goes to the base class; only the key is stored here.
		/// </summary>
		public NamedImageData(string encodedBytes, string key)
			: base(encodedBytes)
		{
			Key = key;
		}

		public string Key { get; private set; }

		public override void ReadProperties(IDataPipeReader reader)
		{
			// Base fields are read first and Key after them, mirroring WriteProperties, so the key
			// travels alongside the inherited image data.
			base.ReadProperties(reader);
			Key = reader.ReadString("Key");
		}

		public override void WriteProperties(IDataPipeWriter writer)
		{
			base.WriteProperties(writer);
			writer.Write("Key", Key);
		}
	}

	public class TreeNodeModel : IDataPipeObject
	{
		public bool Checked { get; set; }
		/// <summary>
		/// Kept separate from Checked and sent as its int value. For example,
		/// CheckState.Indeterminate travels as 2 and is cast back to the enum on read.
		/// </summary>
		public System.Windows.Forms.CheckState CheckState { get; set; }
		public bool Expanded { get; set; }
		public bool Selected { get; set; }
		public bool Enabled { get; set; }

		public object Value { get; set; }
		public int[] Images { get; set; }
		/// <summary>
		/// Child nodes of the same type: reading recurses through ReadDataPipeObject, so a tree of
		/// depth n nests n arrays in the pipe data.
		/// </summary>
		public TreeNodeModel[] Nodes { get; set; }

		public void ReadProperties(IDataPipeReader reader)
		{
			Checked = reader.ReadBoolean("Checked");
			Expanded = reader.ReadBoolean("Expanded");
			Selected = reader.ReadBoolean("Selected");
			Enabled = reader.ReadBoolean("Enabled");
			CheckState = (System.Windows.Forms.CheckState)reader.ReadInt32("CheckState");

			Value = reader.ReadObjectOrNull("Value");
			// Images travel as an array of plain Int32 values, each read back with ReadInt32.
			Images = reader.ReadArray("Images", r => r.ReadInt32());
			Nodes = reader.ReadArray("Nodes", r => r.ReadDataPipeObject<TreeNodeModel>());
		}

		public void WriteProperties(IDataPipeWriter writer)
		{
			writer.Write("Checked", Checked);
			writer.Write("Expanded", Expanded);
			writer.Write("Selected", Selected);
			writer.Write("Enabled", Enabled);
			// The enum is cast to int here to match the ReadInt32 and cast in ReadProperties.
			writer.Write("CheckState", (int)CheckState);

			writer.WriteObject("Value", Value);
			writer.WriteArray("Images", Images, (w, v) => w.Write(v));
			writer.WriteArray("Nodes", Nodes, (w, v) => w.WriteDataPipeObject(v));
		}
	}
}
