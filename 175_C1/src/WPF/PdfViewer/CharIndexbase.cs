/*
 * Pairs a character ID with Unicode text: the base type returns empty text, while the derived type
 * builds a two-character string from its stored char pair.
 */
using System;

namespace C1.WPF.PdfViewer
{
	internal class CharIndexbase
	{
		public virtual string UnicodeString
		{
			get
			{
				return String.Empty;
			}
		}

		public int CharID { get; set; }
	}

	internal class DoubleCharsIndex:CharIndexbase
	{
	    public override string UnicodeString
	    {
	        get
	        {
	            var c = DoubleChars;
	            // An unset pair holds two '\0' chars, so this yields a two-character string, not
	            // an empty one.
	            return string.Concat(c.Char1, c.Char2);
	        }
	    }

	    public DoubleChars DoubleChars { get; set; }
	}

    struct DoubleChars{
        public char Char1{ get; set; }
        public char Char2{ get; set; }
    }
}
