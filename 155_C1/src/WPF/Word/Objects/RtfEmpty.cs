/*
 * An object with no content: IsEmpty is true, every read and write override does nothing, and
 * ToString returns an empty string instead of the RTF text the base class would produce.
 */
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace C1.WPF.Word.Objects
{
	/// <exclude/>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	class RtfEmpty : RtfObject
	{
		public override bool IsEmpty
		{
			get { return true; }
		}

		internal override void Read(RtfReader reader)
		{

		}

		internal override void Write(RtfWriter writer)
		{
			
		}

		internal override void Read(XmlReader reader)
		{

		}

		internal override void Write(XmlWriter writer)
		{

		}


		internal override void Read(TextReader reader)
		{

		}

		internal override void Write(TextWriter writer)
		{
			
		}

		public override string ToString()
		{
			return "";
		}
	}
}
