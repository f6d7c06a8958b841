using System.Collections.Generic;
using C1.Font;

namespace C1.Xaml.PdfViewer
{
	internal class Type0 : PdfFont
	{
		private CIDFont cidFont;

		public Type0(PdfObject fontObject, PdfParser parser) : base(fontObject, parser)
		{
		}
		
		private FontSourceParser fontSourceParser;

		protected override FontSourceParser FontSourceParser
		{
			get
			{
				// The parser comes from the descendant CID font, and a null result is fetched
				// again on every access.
				if (fontSourceParser == null)
				{
					fontSourceParser = CIDFont.FontSourceParser;
				}
				return fontSourceParser;
			}
		}

		internal CIDFont CIDFont
		{
			get
			{
				if (cidFont == null)
				{
					cidFont= PdfViewer.CIDFont.CreateCIDFont(DescendantFonts, this);
				}
				return cidFont;
			}
		}

		public override IEnumerable<CharObject> GetCharObject(byte[] value)
		{
			if (Encoding != null)
			{
				//convert char code to Character ID, convert CharacterID to glyph ID
				var charObjectsf = Encoding.GetCharObjects(value);
				//Get Glyph ID (Convert CID to GID)
				//convert glyph id to unicode
				return CIDFont.InitializeCharObjects(charObjectsf);
			}
			else
			{
				return base.GetCharObject(value);
			}
		}
	}
}
