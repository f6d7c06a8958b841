/*
 * Loads and saves XmlDocument files, taking the encoding from the markup itself. Detection reads
 * the whole file as Encoding.Default text and looks for a META tag whose content attribute names a
 * charset. It keeps Encoding.Default when nothing matches or the name is unknown, and the file is
 * then read again with the result. Saving asks the aliased writer to omit the XML declaration when
 * the document does not start with one.
 */
using System.Xml;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using XhtmlTextWriter = C1.Win.Xhtml.XmlTextWriterExt;

/// <summary>
/// Xml Tools-class.
/// The class contains some function for loading &amp; saving xml data.
/// </summary>
internal class XmlDocumentFile
{
	public static XmlDocument LoadXmlDocument(string fileName)
	{
		// Encoding detection does not catch, so a missing or unreadable file throws here even
		// though the load that follows swallows its own errors.
		return LoadXmlDocumentWithEncoding(fileName, DetectFileEncoding(fileName));
	}
	public static XmlDocument LoadXmlDocumentWithEncoding(string fileName, Encoding encoding)
	{
		XmlDocument document = new XmlDocument();
		TryLoadXmlFile(document, fileName, encoding ?? DetectFileEncoding(fileName));
		return document;
	}
	public static void LoadXmlDocumentInto(XmlDocument document, string fileName)
	{
		TryLoadXmlFile(document, fileName, DetectFileEncoding(fileName));
	}
	public static void TryLoadXmlFile(XmlDocument document, string fileName, Encoding encoding)
	{
		StreamReader streamReader = null;
		// Any failure while opening or parsing is swallowed, so the caller gets neither an
		// exception nor a signal. Nulling the reader after Close keeps the finally block from
		// closing it twice.
		try
		{
			streamReader = new StreamReader(fileName, encoding);
			document.Load(streamReader);
			streamReader.Close();
			streamReader = null;
		}
		catch{}
		finally
		{
			if (streamReader != null)
			{
				streamReader.Close();
			}
		}
	}

	/// <summary>
	/// Save xml file, generating an xml declaration only if the document has one.
	/// </summary>
	public static bool SaveXmlDocument(XmlDocument document, string fileName, Encoding encoding)
	{
		
		bool hasXmlDeclaration = document != null && document.FirstChild != null && 
			document.FirstChild.NodeType == XmlNodeType.XmlDeclaration;

		return WriteXmlDocument(document, fileName, encoding, hasXmlDeclaration);
	}

	public static bool WriteXmlDocument(XmlDocument document, string fileName, Encoding encoding, bool hasXmlDeclaration)
	{
		XhtmlTextWriter textWriter = new XhtmlTextWriter(fileName, encoding);
		
		textWriter.OmitXmlDeclaration = !hasXmlDeclaration;

		bool saved = false;

		try
		{
			// Exceptions from Save or Flush are not caught: the writer is still closed in finally,
			// and the exception then reaches the caller.
			document.Save(textWriter);

			textWriter.Flush();
			saved = true;
		}
		finally
		{	
			textWriter.Close();
		}
		return saved;
	}


	public static Encoding DetectFileEncoding(string fileName)
	{
		StreamReader streamReader = null;
		try
		{
			streamReader = new StreamReader(fileName, Encoding.Default);          

			string content = streamReader.ReadToEnd();
			streamReader.Close();
			streamReader = null;

			return DetectMarkupEncoding(content);
		}
		finally
		{
			if (streamReader != null)
			{
				streamReader.Close();
			}
		}
		
	}

	public static Encoding DetectMarkupEncoding(string text)
	{
		return DetectMarkupEncodingWithUtf8Option(text, false);
	}


	public static Encoding DetectMarkupEncodingWithUtf8Option(string text, bool createPreambleForUTF8)
	{
		Encoding encoding = Encoding.Default;

		Regex regexp = new Regex(@"<META\s*[^>]{1,}content\s*=\s*""[^>]{1,}charset\s*=(?<charset>[^;""]{1,})[;""][^>]*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		Match mathces = regexp.Match(text);

		if (mathces.Success)
		{
			try
			{
				// For content="text/html; charset=utf-8" the group is utf-8, which is code page
				// 65001; with createPreambleForUTF8 set this yields a UTF8Encoding that writes no
				// byte order mark. An unknown name makes GetEncoding throw, and the catch leaves
				// Encoding.Default.
				int codePage = Encoding.GetEncoding(mathces.Groups["charset"].Captures[0].Value).CodePage;

				if (codePage == 65001 && createPreambleForUTF8) // UTF-8
					encoding = new UTF8Encoding(false);
				else
					encoding = CodePageEncodings.GetEncodingWithFallback(codePage);

			}
			catch
			{}
		}

		return encoding;
	}
}
