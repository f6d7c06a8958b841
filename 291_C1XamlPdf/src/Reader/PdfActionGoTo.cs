/*
 * Represents a go-to action whose destination is read from the /D entry through PdfDest.Parse;
 * Dest stays null when /D is absent.
 */
using System.Collections.Generic;

namespace C1.Xaml.Pdf.Reader
{
	internal class PdfActionGoTo : PdfActionBase
	{
		public PdfActionGoTo(PdfParser parser, Dictionary<string, object> dict)
			: base(parser, dict)
		{
			object obj;
			if (dict.TryGetValue("/D", out obj))
			{
				_dest = PdfDest.Parse(parser, obj);
			}
		}

        private PdfDest _dest;
        public PdfDest Dest
        {
            get { return _dest; }
            set { _dest = value; }
        }
    }
}
