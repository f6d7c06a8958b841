/*
 * Reads XML with entities expanded and all whitespace kept, and checks each <a> element for a name
 * attribute already seen. Names are lowercased so matching ignores case, and the list grows for
 * the reader's lifetime; a repeat is reported to the handler as a warning at the current position
 * while reading continues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace C1.Win.Xhtml
{
	internal class XmlTextReaderExt : XmlTextReader
	{
		private List<string> _bookmarkNames;
		private AddValidationEventHandler _handler;

		public XmlTextReaderExt(TextReader input, AddValidationEventHandler handler) : base(input)
		{
			_bookmarkNames = new List<string>();
			_handler = handler;
			EntityHandling = EntityHandling.ExpandEntities;
			WhitespaceHandling = WhitespaceHandling.All;
			Normalization = true;
		}

		public override bool Read()
		{
			bool res = base.Read();
			if (NodeType == XmlNodeType.Element && string.Compare(Name, "a", true) == 0)
			{
				string nameAttrValue = GetAttribute("name");
				if (!string.IsNullOrEmpty(nameAttrValue))
				{
					nameAttrValue = nameAttrValue.ToLowerInvariant();
					if (_bookmarkNames.Contains(nameAttrValue))
					{
						LogBookmarkWithNonUniqueError(nameAttrValue);
						return res;
					}
					_bookmarkNames.Add(nameAttrValue);
				}
			}
			return res;
		}

		private void LogBookmarkWithNonUniqueError(string nameAttrValue)
		{
			if (_handler != null)
			{
				// The exception is never thrown; it only formats the message with the line and
				// position.
				XmlException ex = new XmlException(string.Format(StringResources.sBookmarkWithExistingNameValidateError, nameAttrValue), null, LineNumber, LinePosition);
				_handler(ValidateErrorType.Warning, ex.Message, ex.LineNumber, ex.LinePosition);
			}
		}
	}
}
