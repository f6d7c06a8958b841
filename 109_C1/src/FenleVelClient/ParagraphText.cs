/*
 * A run of plain text within a paragraph. The constructors chain to the text-only one and then set
 * the font, colour or position on Style, which the first such write creates. Of the constructors,
 * only the Style overload skips a null argument. Copying adds the text string to what the base
 * already copies.
 */
using System; using System.Xml; 

namespace C1.FenleVelClient
{
	
		internal class ParagraphText : ParagraphObject {
		[System.Xml.Serialization.XmlAttribute("Text")] 
		private string text;
		
				public ParagraphText()
		{
		}
		
				public ParagraphText( string text, Style style )
		: this( text )
		{
			if(  style != null  )
				Style.br( style );
		}
		
				public ParagraphText( string text ) : this()
		{
			this.text = text;
		}
		
				public ParagraphText( string text, System.Drawing.Font font ) : this( text )
		{
			Style.Font = font;
		}
		
				public ParagraphText( string text, System.Drawing.Color textColor ) : this( text )
		{
			Style.TextColor = textColor;
		}
		
				public ParagraphText( string text, TextPositionEnum textPosition ) : this( text )
		{
			Style.TextPosition = textPosition;
		}
		
				public ParagraphText( string text, System.Drawing.Font font, System.Drawing.Color textColor ) : this( text )
		{
			Style.Font = font;
			Style.TextColor = textColor;
		}
		
				public ParagraphText( string text, System.Drawing.Font font, TextPositionEnum textPosition ) : this( text )
		{
			Style.Font = font;
			Style.TextPosition = textPosition;
		}
		
				public ParagraphText( string text, System.Drawing.Color textColor, TextPositionEnum textPosition ) : this( text )
		{
			Style.TextColor = textColor;
			Style.TextPosition = textPosition;
		}
		
				public ParagraphText( string text, System.Drawing.Font font, System.Drawing.Color textColor, TextPositionEnum textPosition ) : this( text )
		{
			Style.Font = font;
			Style.TextColor = textColor;
			Style.TextPosition = textPosition;
		}
		
		/// <summary>
		/// A null text counts as zero characters, so an empty item adds nothing to the
		/// PositionInText of later items.
		/// </summary>
		protected override int j()
		{
			return (text != null) ? text.Length : 0;
		}
		
		/// <summary>
		/// The string reference is copied after the base copy; strings are immutable, so the two
		/// items never affect each other.
		/// </summary>
		public override void d( ParagraphObject source )
		{
			ParagraphText other;
			
			base.d( source );
			other = source as ParagraphText;
			if(  other != null  )
				text = other.text;
		}
		
				/// <summary>
				/// Returns string.Empty for null, while the setter stores null as given; TextLength
				/// counts both cases as 0.
				/// </summary>
				public string Text {
			get {
				if(  text != null  )
					return text;
				return string.Empty;
			}
			set {
				text = value;
			}
		}
	}
}
