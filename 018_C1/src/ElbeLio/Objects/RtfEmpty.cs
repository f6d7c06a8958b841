/*
 * Stands in for absent content: IsEmpty is always true, each Read and Write overload reads and
 * writes nothing, and ToString gives an empty string.
 */
using System.Xml;

namespace C1.ElbeLio.Objects
{
	internal class RtfEmpty : RtfObject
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

		internal override void Read(System.Xml.XmlReader reader)
		{
		}

		internal override void Write(System.Xml.XmlWriter writer)
		{
		}

		internal override void Read(System.IO.TextReader reader)
		{
		}

		internal override void Write(System.IO.TextWriter writer)
		{
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
