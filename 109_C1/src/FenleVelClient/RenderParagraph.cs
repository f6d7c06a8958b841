/*
 * A paragraph render object whose content is a ParagraphObjectCollection of text and image items.
 * The collection is created the first time Content is read, with this paragraph as its owner. Text
 * length, text and copying all walk that collection. The constructors without a document pass a
 * null C1PrintDocument and then set style, font, colour or horizontal alignment on Style. dh lets
 * each item hand its own style to the context after the base work.
 */
using System; using System.Xml; 
namespace C1.FenleVelClient
{
	
		internal class RenderParagraph : RenderTextBase {
		
		[System.Xml.Serialization.XmlElement( "Content" )]
		[C1.FenleVelClient.Serialization.C1CollectionSerialization( false, true )]
		private ParagraphObjectCollection content;
		
		/// <summary>
		/// Each constructor without a document forwards to its matching constructor with a null
		/// document. Those chain to the document-only constructor before touching Style.
		/// </summary>
		public RenderParagraph() : this( (C1PrintDocument)null )
		{
		}
		
		public RenderParagraph( Style style ) : this( (C1PrintDocument)null, style )
		{
		}
		
		public RenderParagraph( System.Drawing.Font font ) : this( (C1PrintDocument)null, font )
		{
		}
		
		public RenderParagraph( System.Drawing.Font font, System.Drawing.Color textColor ) : this( (C1PrintDocument)null, font, textColor )
		{
		}
		
		public RenderParagraph( System.Drawing.Font font, System.Drawing.Color textColor, AlignHorzEnum textAlignHorz ) : this( (C1PrintDocument)null, font, textColor, textAlignHorz )
		{
		}
		
		public RenderParagraph( System.Drawing.Font font, AlignHorzEnum textAlignHorz ) : this( (C1PrintDocument)null, font, textAlignHorz )
		{
		}
		
		public RenderParagraph( AlignHorzEnum textAlignHorz ) : this( (C1PrintDocument)null, textAlignHorz )
		{
		}
		
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderParagraph( C1PrintDocument document ) : base( document )
		{
		}
		
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderParagraph( C1PrintDocument document, Style style ) : this( document )
		{
			if(  style != null  )
				Style.br( style );
		}
		
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderParagraph( C1PrintDocument document, System.Drawing.Font font ) : this( document )
		{
			// Only the font is null-checked; colour and alignment are value types and are always
			// written.
			if(  font != null  )
				Style.Font = font;
		}
		
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderParagraph( C1PrintDocument document, System.Drawing.Font font, System.Drawing.Color textColor ) : this( document, font )
		{
			Style.TextColor = textColor;
		}
		
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderParagraph( C1PrintDocument document, System.Drawing.Font font, System.Drawing.Color textColor, AlignHorzEnum textAlignHorz ) : this( document, font, textColor )
		{
			Style.TextAlignHorz = textAlignHorz;
		}
		
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderParagraph( C1PrintDocument document, System.Drawing.Font font, AlignHorzEnum textAlignHorz ) : this( document, font )
		{
			Style.TextAlignHorz = textAlignHorz;
		}
		
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderParagraph( C1PrintDocument document, AlignHorzEnum textAlignHorz ) : this( document )
		{
			Style.TextAlignHorz = textAlignHorz;
		}
		
		internal override void dh( C1PrintDocument.gt context )
		{
			base.dh( context );
			if(  HasContent  )
				foreach (ParagraphObject item in Content)
					item.c( context );
		}
		
		/// <summary>
		/// A source with missing or empty content sets this content to null rather than leaving an
		/// empty collection. Otherwise o is called on Content with the source's content.
		/// </summary>
		public override void m( RenderObject source, bool A_1, bool A_2, bool A_3, bool A_4, bool A_5, bool A_6 )
		{
			RenderParagraph other;
			
			base.m( source, A_1, A_2, A_3, A_4, A_5, A_6 );
			other = source as RenderParagraph;
			if(  other != null  )
				if(  other.HasContent  )
					Content.o( other.Content );
				else
					this.content = null;
		}
		
		/// <summary>
		/// Reading Content always leaves a collection behind, so code that must not allocate checks
		/// HasContent instead.
		/// </summary>
		public ParagraphObjectCollection Content {
			get {
				if(  this.content == null  )
					this.content = new ParagraphObjectCollection( this );
				return this.content;
			}
		}
		
		public bool HasContent {
			get {
				return this.content != null && this.content.Count > 0;
			}
		}
		
		public override bool HasText {
			get {
				return HasContent;
			}
		}
		
		/// <summary>
		/// Adds up each item's TextLength. For example, "Hello", an image and " world" give 5 + 1 +
		/// 6 = 12.
		/// </summary>
		public override int TextLength {
			get {
				int length;
				
				length = 0;
				if(  HasContent  )
					foreach (ParagraphObject item in this.content)
						length += item.TextLength;
				return length;
			}
		}
		
		/// <summary>
		/// Joins only the ParagraphText items and skips images. The example above gives "Hello
		/// world", which is 11 characters against a TextLength of 12.
		/// </summary>
		public string Text {
			get {
				System.Text.StringBuilder builder;
				ParagraphText text;
				
				if(  !HasContent  )
					return string.Empty;
				
				builder = new System.Text.StringBuilder();
				foreach (ParagraphObject item in this.content)
				{
					text = item as ParagraphText;
					if(  text != null  )
						builder.Append( text.Text );
				}
				
				return builder.ToString();
			}
			set {
				// Null or "" drops the collection entirely, so HasContent becomes false and Text
				// reads back as empty.
				if(  value == null || value.Length == 0  )
				{
					this.content = null;
					return;
				}
				
				// Clear runs before the add, so the paragraph ends up with exactly one text item.
				Content.Clear();
				Content.i( value );
			}
		}
	}
}
