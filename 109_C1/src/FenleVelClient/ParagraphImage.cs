/*
 * An inline image inside a paragraph's content. It holds either an Image or the name of a
 * dictionary item, both in a DictionaryImageLink that it owns. Every other constructor chains to
 * the parameterless one, which creates the link, so imageLink is set once construction is done.
 * The link reaches the document's Dictionary through this object and its owning RenderParagraph.
 */
using System; using System.Xml; 

namespace C1.FenleVelClient
{
		internal class ParagraphImage : ParagraphObject, IDictionaryItemLinkOwner
	{
		
		[System.Xml.Serialization.XmlElement("Image")]
		[C1.FenleVelClient.Serialization.C1SerializeContent]
		private DictionaryImageLink imageLink;
		
				public ParagraphImage()
		{
			imageLink = new DictionaryImageLink( this );
		}
		
				public ParagraphImage( System.Drawing.Image image, Style style )
		: this( image )
		{
			if(  style != null  )
				Style.br( style );
		}
		
				public ParagraphImage( System.Drawing.Image image ) : this()
		{
			imageLink.Image = image;
		}
		
				public ParagraphImage( string imageName ) : this()
		{
			imageLink.ItemName = imageName;
		}
		
		/// <summary>
		/// An image counts as one character of paragraph text, so the PositionInText of each later
		/// item moves by one for every image before it.
		/// </summary>
		protected override int j()
		{
			return 1;
		}
		
		/// <summary>
		/// The hyperlink and style are copied by the base first, and then the source's link is
		/// passed to a on this object's own link.
		/// </summary>
		public override void d( ParagraphObject source )
		{
			ParagraphImage other;
			
			base.d( source );
			other = source as ParagraphImage;
			if(  other != null  )
				imageLink.a( other.imageLink );
		}
		
				public System.Drawing.Image Image {
			get {
				return imageLink.Image;
			}
			set {
				imageLink.Image = value;
			}
		}
		
				public string ImageName {
			get {
				return imageLink.ItemName;
			}
			set {
				imageLink.ItemName = value;
			}
		}
		
		/// <summary>
		/// Returns null when the owning paragraph has no document.
		/// </summary>
		Dictionary IDictionaryItemLinkOwner.Dictionary 
		{
			get {
				if(  RenderParagraph.Document != null  )
					return RenderParagraph.Document.Dictionary;
				
				return null;
			}
		}
	}
}
