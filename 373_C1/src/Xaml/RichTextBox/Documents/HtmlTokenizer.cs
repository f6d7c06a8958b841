/*
 * Pairs a CSS token kind with its matched text, and names a list type for token sequences.
 */
using System.Collections.Generic;

namespace C1.Xaml.RichTextBox.Documents
{
	internal class CssTokenValue
	{
		public CssToken Token;
		public string Value;
		public CssTokenValue(CssToken token ,string value)
		{
			Token = token;
			Value = value;
		}
		
	}

	internal class TokenList : List<CssTokenValue>
	{
		public TokenList() : base() {}
	}
}
