using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace Presentation.Win.Xhtml
{
	/// <summary>
	/// The custom reader for specific html reading;
	/// </summary>
	internal class DuplicateAnchorReader : XmlTextReader
	{
        #region ** fields
        /// <summary>
        /// Holds anchor names already seen, lower-cased, so names differing only in case count as
        /// duplicates; lookup is a linear scan.
        /// </summary>
        List<string> _namesCache = new List<string>();
        ElementCallback _errorCallback;
        #endregion
        #region ** constructor
		/// <summary>
        /// initializes a new instance of the DuplicateAnchorReader class;
        /// </summary>
        /// <param name="input">the text reader;</param>
        /// <param name="errorCallback">the callback receiving errors;</param>
		public DuplicateAnchorReader(TextReader input, ElementCallback errorCallback) : base(input)
		{
            _errorCallback = errorCallback;

            // No resolver, so external DTDs and entities are never fetched while reading.
            XmlResolver = null;
            EntityHandling = EntityHandling.ExpandEntities;
            WhitespaceHandling = WhitespaceHandling.All;
            Normalization = true;
		}
        #endregion

        #region ** inheritance
        public override bool Read()
        {
            // The base read is always performed; the duplicate check only reports, it never skips
            // or changes the node.
            bool ret = base.Read();
            // Check if a duplicated "<a name=""></a>" exists and log error.
            if (NodeType == XmlNodeType.Element && String.Compare(Name, "a", true) == 0)
            {
                string name = GetAttribute("name");
                // Anchors with no name attribute, or an empty one, are not tracked.
                if (!String.IsNullOrEmpty(name))
                {
                    name = name.ToLowerInvariant();
                    // Have been attrs with the same name?
                    if (_namesCache.Contains(name))
                    {
                        // THere is dublicated node. Log error and return
                        LogDuplicatedA(name);
                        // A duplicate is reported each time it recurs and is not added to the list
                        // again.
                        return ret;
                    }
                    _namesCache.Add(name);
                }
            }
            return ret;
        }

        void LogDuplicatedA(string name)
        {
            // With a null callback, duplicates are detected but silently ignored.
            if (_errorCallback != null)
            {
                string message = String.Format(StringResources.BookmarkExistsFormat, name);
                // The XmlException is built only to format the message with line and position; it
                // is never thrown.
                XmlException ex = new XmlException(message, null, LineNumber, LinePosition);

                _errorCallback(ParseMode.V0, ex.Message, ex.LineNumber, ex.LinePosition);
            }
        }
        #endregion
    }
}
