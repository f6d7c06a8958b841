// Written from its callers (C1Theme): reading and writing the XAML documents that the themes merge.
using System.IO;
using System.Xml.Linq;

namespace C1.WPF.Theming
{
	internal static class XDocumentEx
	{
		///<summary>Reads an XML document from the stream.</summary>
		internal static XDocument Load(this Stream stream)
		{
			return XDocument.Load(stream);
		}

		///<summary>Writes the document to a new memory stream, positioned at its start.</summary>
		internal static MemoryStream ToMemoryStream(this XDocument doc)
		{
			var ms = new MemoryStream();
			doc.Save(ms);
			ms.Position = 0;
			return ms;
		}
	}
}
