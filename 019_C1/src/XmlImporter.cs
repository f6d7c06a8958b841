/*
 * Loads an XML file, hands it to a subclass's ImportElements, and then releases it. A failed load
 * becomes an error message rather than an exception. The XPath helpers add the subclass's default
 * namespace prefix to each unqualified step, so queries resolve through namespaceManager.
 */
using System;
using System.Text;
using System.Xml;
using System.ComponentModel;

[EditorBrowsable(EditorBrowsableState.Never)]
internal abstract class XmlImporter : ImporterBase
{
	protected string filePath;
	protected XmlDocument xmlDocument;
	protected XmlNamespaceManager namespaceManager;

	public string FilePath
	{
		get
		{
			return filePath;
		}
		set
		{
			filePath = value;
		}
	}

	internal XmlNode SelectNode( XmlNode node, string xpath)
	{
		return node.SelectSingleNode(FixXP(xpath), namespaceManager);
	}

	internal XmlNodeList SelectNodes( XmlNode node, string xpath)
	{
		return node.SelectNodes(FixXP(xpath), namespaceManager);
	}

	// this creates the ful path to the node, something like a filepath,
	// so that it can be debugged.
	internal string GetNodePath ( XmlNode node)
	{
		// For a node c under b under a, the loop yields "#document\a\b\c", because the document
		// node's Name is "#document".
		StringBuilder stringBuilder = new StringBuilder ( node.Name);
		XmlNode parentNode = node.ParentNode;
		while (parentNode != null)
		{
			stringBuilder.Insert(0, "\\");
			stringBuilder.Insert(0, parentNode.Name);
			parentNode = parentNode.ParentNode;
		}

		return stringBuilder.ToString();
	}

	// this returns value for a given xpath from a give node.
	internal string GetNodeText (XmlNode node, string xpath, string theDefaultValue)
	{
		XmlNode valueNode = SelectNode(node, xpath);
		if ( valueNode != null)
		{
			return valueNode.InnerText;
		}
		return theDefaultValue;
	}

	// functions to get typed values. they return the default on failure.

	internal int ParseInt ( XmlNode node, int theDefaultValue)
	{
		if (node == null)
		{
			return theDefaultValue;
		}

		int value;
		// NumberStyles.Any with the invariant culture accepts "1,234" as 1234. Text that overflows
		// Int32 or does not parse falls back to the default.
		if (Int32.TryParse(node.InnerText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		else
		{
			return theDefaultValue;
		}

	}

	internal int GetNodeInt (XmlNode node, string xpath, int theDefaultValue)
	{
		return ParseInt(SelectNode(node, xpath), theDefaultValue);
	}

	private string FixXP ( string xpath)
	{
		StringBuilder stringBuilder = new StringBuilder();
		// Both '/' and '\' split steps. With prefix "x", the path "a/b:c\d" becomes "x:a/b:c/x:d",
		// and steps already holding ':' are left unchanged.
		string[] paths = xpath.Split(new char[] { '/', '\\' });

		for (int i = 0; i < paths.Length; ++i)
		{
			int pos = paths[i].IndexOf(':');

			if ( i > 0 )
			{
				stringBuilder.Append('/');
			}
			if ( pos < 0 )
			{
				stringBuilder.Append(DefaultNamespacePrefix());
				stringBuilder.Append(':');
			}
			stringBuilder.Append(paths[i]);
		}
		return stringBuilder.ToString();
	}

	protected abstract void ImportElements();

	protected virtual string DefaultNamespacePrefix ()
	{
		return null;
	}

	protected virtual void ReleaseDocument()
	{
		xmlDocument = null;
	}

	protected override void Import()
	{
		try
		{
			xmlDocument = new XmlDocument();
			// A null resolver keeps Load from fetching external resources such as DTDs.
			xmlDocument.XmlResolver = null;
			xmlDocument.PreserveWhitespace = false;
			xmlDocument.Load(filePath);
			namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
		}
		catch (Exception e)
		{
			AddMessageFormat(MessageKind.Error,
				C1.FenleVel.Localization.Strings.XmlImporterBase.CantLoadXmlDocument,
				filePath, e.Message);
			return;
		}

		try
		{
			ImportElements();
		}
		finally
		{
			// Runs even when ImportElements throws. That exception is not caught here, so it
			// propagates to the caller of Import.
			ReleaseDocument();
		}
	}

}
