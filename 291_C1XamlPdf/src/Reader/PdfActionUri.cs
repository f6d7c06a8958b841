/*
 * Represents a URI action, taking its target from the /URI entry.
 */
using System.Collections.Generic;

namespace C1.Xaml.Pdf.Reader
{
    internal class PdfActionUri : PdfActionBase
    {
        public PdfActionUri(PdfParser parser, Dictionary<string, object> dict)
            : base( parser, dict )
        {
            object uri;
            if (dict.TryGetValue("/URI", out uri))
            {
                // The stream reader yields strings for names and byte arrays for string literals,
                // so both forms are accepted. A byte array is decoded with PdfParser.GetString,
                // and any other value leaves Uri null.
                _uri = uri as string;
                if (_uri == null)
                {
                    byte[] bytes = uri as byte[];
                    if (bytes != null)
                    {
                        _uri = PdfParser.GetString(bytes);
                    }
                }
            }
        }

        private string _uri;
        public string Uri
        {
            get { return _uri; }
            set { _uri = value; }
        }
    }
}
