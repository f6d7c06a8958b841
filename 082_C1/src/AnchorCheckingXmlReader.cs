/*
 * Reads XML like a plain text reader but watches every element named a, in any letter case, for a
 * name attribute that repeats one already seen by this reader. Names are lowercased before the
 * check, so Top and top clash. Each clash goes to the status handler with the reader's current
 * line and position, and reading carries on.
 */
using System;
using System.Xml;
using System.Collections.Generic;

internal class AnchorCheckingXmlReader : XmlTextReader
{
	private List<string> _anchorNames;
	private StatusHandler handler;

	public AnchorCheckingXmlReader (System.IO.TextReader input, StatusHandler handler) : base (input)
	{
		_anchorNames = new List<string>();
		EntityHandling = EntityHandling.ExpandEntities;
		WhitespaceHandling = WhitespaceHandling.All;
		Normalization = true;
		this.handler = handler;
	}

	public override bool Read ()
	{
		bool retVal = base.Read ();

		if (this.NodeType == XmlNodeType.Element)
		{
			if (string.Compare(this.Name, "a",true) == 0)
			{
				string anchorName = this.GetAttribute("name");
				if (!string.IsNullOrEmpty(anchorName))
				{
					anchorName = anchorName.ToLowerInvariant();
					if (_anchorNames.Contains(anchorName))
					{
						HandlerError(anchorName);
						return retVal;
					}
					else
					{
						_anchorNames.Add(anchorName);
					}
				}
			}
		}

		return retVal;
	}

	private void HandlerError(string badAnchorName)
	{
		if (handler != null)
		{
			// The exception is never thrown; it only carries the formatted message and the
			// position into the handler call.
			XmlException exc = new XmlException(string.Format(ErrorMessages.DuplicateBookmarkMessage, badAnchorName), null, this.LineNumber, this.LinePosition);
			handler(Severity.Value0, exc.Message, exc.LineNumber, exc.LinePosition);
		}
	}
}
