using System;
using System.Xml;
using System.Text;
using System.IO;

namespace Presentation.Win.Xhtml
{
	/// <summary>
	/// This XmlTextWriter outputs lowercase elements and attributes 
	/// - since XHTML is case sensitive in this respect!
	/// Furthermore, replaces "<![CDATA[" with "<![CDATA[\r\n//" and "]]>" with "\r\n//]]>"
	/// for Script elements.
	/// </summary>
	internal class XhtmlTextWriter : XmlTextWriter
	{
		/// <summary>
		/// Holds the last started element only. End tags do not reset it.
		/// </summary>
		private string current = string.Empty;

		public XhtmlTextWriter(TextWriter w) : base(w)
		{
		}

		public XhtmlTextWriter(StringBuilder sb) : base(new StringWriter(sb))
		{
		}

		public XhtmlTextWriter(Stream w, Encoding encoding) : base(w, encoding)
		{
		}

		/// <summary>
		/// The file is overwritten, not appended to.
		/// </summary>
		public XhtmlTextWriter(string filename, Encoding encoding) : base(new StreamWriter(filename, false, encoding))
		{
		}

		public XhtmlTextWriter(string filename) : this(filename, Encoding.Default)
		{
		}

		public override void WriteStartElement(string prefix, string localName, string ns)
		{
			// XHTML names are case-sensitive and lowercase, so "TD" is written as "td".
			current = localName.ToLowerInvariant();
			base.WriteStartElement(prefix, current, ns);
		}

		public override void WriteStartAttribute(string prefix, string localName, string ns)
		{
			base.WriteStartAttribute(prefix, localName.ToLowerInvariant(), ns);
		}


		public override void WriteCData(string text)
		{
			// For script the output is "\r\n//<![CDATA[text\r\n//]]>", so both CDATA markers sit
			// inside JavaScript line comments.
			if (String.Compare(current, "script", true) == 0)
			{
				this.WriteRaw("\r\n//");
				base.WriteCData(text + "\r\n//");
			}
			else
				base.WriteCData(text);
		}

	}
}
