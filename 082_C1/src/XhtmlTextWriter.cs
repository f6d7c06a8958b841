/*
 * Writes XML like a plain text writer, with four switches that reshape the output.
 * OmitXmlDeclaration drops both forms of WriteStartDocument. StripPrefixes clears the prefix of
 * any element or attribute written with an empty namespace. XhtmlOutput swaps whatever doctype is
 * requested for a fixed XHTML one, which is 1.1 unless UseXhtml11 is cleared.
 * StripNamespaceAttributes removes attributes whose local name is xmlns on every element except
 * html, and it relies on WriteStartElement recording the element's name before that element's
 * attributes are written.
 */
using System.Xml;
using System.IO;
using System.Text;

internal class XhtmlTextWriter : XmlTextWriter
{
	private bool _blockDocument = false;
	private bool _removeNamespaces = false;
	private bool _emptyElementsToEmptyValues;
	private bool _applyXhtml;
	private bool _protectXMLNamespace = false;
	/// <summary>
	/// Holds the local name of the most recently started element; attributes follow their element's
	/// start, so this names the element an attribute belongs to.
	/// </summary>
	private string _elementName;

	public XhtmlTextWriter (string filename, Encoding encoding) : base(filename, encoding)
	{
	}

	public XhtmlTextWriter (TextWriter w) : base(w)
	{

	}

	public XhtmlTextWriter (Stream w, Encoding encoding) : base(w, encoding)
	{

	}

	public override void WriteDocType(string name, string pubid, string sysid, string subset)
	{
		if (_applyXhtml)
		{
			if (_xhtml11dtd)
				base.WriteDocType("html", "-//W3C//DTD XHTML 1.1//EN", "http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd", null);
			else
				base.WriteDocType("html", "-//W3C//DTD XHTML 1.0 Transitional//EN", "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd", null);
		}
		else
		base.WriteDocType(name, pubid, sysid, subset);
	}

	internal bool OmitXmlDeclaration
	{
		get
		{
			return _blockDocument;
		}
		set
		{
			_blockDocument = value;
		}
	}

	internal bool StripNamespaceAttributes
	{
		get
		{
			return _protectXMLNamespace;
		}
		set
		{
			_protectXMLNamespace = value;
		}
	}

	internal bool StripPrefixes
	{
		get
		{
			return _emptyElementsToEmptyValues;
		}
		set
		{
			_emptyElementsToEmptyValues = value;
		}
	}

	internal bool XhtmlOutput
	{
		get
		{
			return _applyXhtml;
		}
		set
		{
			_applyXhtml = value;
		}
	}

	internal bool UseXhtml11
	{
		get
		{
			return _xhtml11dtd;
		}
		set
		{
			_xhtml11dtd = value;
		}
	}

	private bool _xhtml11dtd = true;

	public override void WriteStartDocument ()
	{
		if (_blockDocument)
			return;
		
		base.WriteStartDocument ();
	}

	public override void WriteStartDocument (bool standalone)
	{
		if (_blockDocument)
			return;
		
		base.WriteStartDocument(standalone);
	}

	public override void WriteStartAttribute(string prefix, string localName, string ns)
	{
		// Suppression spans three calls: this sets the flag and writes nothing, WriteString then
		// drops the attribute's value, and WriteEndAttribute clears the flag instead of closing an
		// attribute that was never opened.
		if (_protectXMLNamespace && localName == "xmlns" && _elementName != "html")
		{
			XmlnsAttribute = true;
			return;
		}

		if (_emptyElementsToEmptyValues && ns == "" && prefix != "")
		{
			prefix = "";
		}
		base.WriteStartAttribute(prefix, localName, ns);
	}

	public override void WriteString(string text)
	{
		if (!XmlnsAttribute)
		base.WriteString (text);
	}

	public override void WriteEndAttribute()
	{
		if (XmlnsAttribute)
		{
			XmlnsAttribute = false;
			return;
		}
		base.WriteEndAttribute();
	}

	public override void WriteStartElement(string prefix, string localName, string ns)
	{
		if (_emptyElementsToEmptyValues && ns == "" && prefix != "")
		{
			prefix = "";
		}
		_elementName = localName;
		base.WriteStartElement(prefix, localName, ns);
	}

	// ignores xmlns attribute
	private bool XmlnsAttribute = false;
}
