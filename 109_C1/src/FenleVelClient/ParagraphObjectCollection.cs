/*
 * Ordered list of a paragraph's content items, limited to ParagraphObject through x. The factory
 * methods each build a ParagraphText or ParagraphImage from their arguments: text with a font,
 * colour, position or style, or else an image or an image name. Some also attach a C1Hyperlink.
 * Each one then adds the item through a9 and returns it so the caller can adjust it further. The
 * owner passed to the constructor is exposed as RenderParagraph by a cast.
 */
using System; using System.Xml; 
namespace C1.FenleVelClient
{
		
	internal class ParagraphObjectCollection : OwnedCollection {
		internal ParagraphObjectCollection()
		{
		}
		
				internal ParagraphObjectCollection( ICollectionOwner owner ) : 
				base(owner)
		{
		}
		
		protected override Type x()
		{
			return typeof(ParagraphObject);
		}
		
				/// <summary>
				/// a9 and ba forward to the base t and u. Every factory below adds through a9, so
				/// all items created here go through this one path.
				/// </summary>
				public int a9( ParagraphObject item )
		{
			return t( item );
		}
		
				public void ba( ParagraphObject item )
		{
			u( item );
		}
		
				public ParagraphText i( string text )
		{
			ParagraphText item;
			
			item = new ParagraphText( text );
			a9( item );
			return item;
		}
		
				/// <summary>
				/// The style is applied by calling br on the new item's Style, which the getter
				/// creates on first read.
				/// </summary>
				public ParagraphText a0( string text, Style style )
		{
			ParagraphText item;
			
			item = new ParagraphText( text );
			item.Style.br( style );
			a9( item );
			return item;
		}
		
				/// <summary>
				/// The font, colour and position overloads pass their arguments to the matching
				/// ParagraphText constructor, which writes them into the item's Style.
				/// </summary>
				public ParagraphText a1( string text, System.Drawing.Font font )
		{
			ParagraphText item;
			
			item = new ParagraphText( text, font );
			a9( item );
			return item;
		}
		
				public ParagraphText av( string text, System.Drawing.Color textColor )
		{
			ParagraphText item;
			
			item = new ParagraphText( text, textColor );
			a9( item );
			return item;
		}
		
				public ParagraphText ar( string text, TextPositionEnum textPosition )
		{
			ParagraphText item;
			
			item = new ParagraphText( text, textPosition );
			a9( item );
			return item;
		}
		
				public ParagraphText au( string text, System.Drawing.Font font, System.Drawing.Color textColor )
		{
			ParagraphText item;
			
			item = new ParagraphText( text, font, textColor );
			a9( item );
			return item;
		}
		
				public ParagraphText bb( string text, System.Drawing.Font font, TextPositionEnum textPosition )
		{
			ParagraphText item;
			
			item = new ParagraphText( text, font, textPosition );
			a9( item );
			return item;
		}
		
				public ParagraphText a2( string text, System.Drawing.Color textColor, TextPositionEnum textPosition )
		{
			ParagraphText item;
			
			item = new ParagraphText( text, textColor, textPosition );
			a9( item );
			return item;
		}
		
				public ParagraphText az( string text, System.Drawing.Font font, System.Drawing.Color textColor, TextPositionEnum textPosition )
		{
			ParagraphText item;
			
			item = new ParagraphText( text, font, textColor, textPosition );
			a9( item );
			return item;
		}
		
				/// <summary>
				/// A string target is wrapped in a new C1Hyperlink. The overloads below do the same
				/// for C1LinkTarget, RenderObject and ParagraphObject targets.
				/// </summary>
				public ParagraphText at( string text, string linkTarget )
		{
			ParagraphText item;
			
			item = new ParagraphText( text );
			item.Hyperlink = new C1Hyperlink( linkTarget );
			a9( item );
			return item;
		}
		
				/// <summary>
				/// A null style is skipped without reading item.Style, so no style object is
				/// created for the item.
				/// </summary>
				public ParagraphText a4( string text, string linkTarget, Style style )
		{
			ParagraphText item;
			
			item = new ParagraphText( text );
			item.Hyperlink = new C1Hyperlink( linkTarget );
			if(  style != null  )
				item.Style.br( style );
			a9( item );
			return item;
		}
		
				public ParagraphText a5( string text, C1LinkTarget linkTarget )
		{
			ParagraphText item;
			
			item = new ParagraphText( text );
			item.Hyperlink = new C1Hyperlink( linkTarget );
			a9( item );
			return item;
		}
		
				public ParagraphText ap( string text, C1LinkTarget linkTarget, Style style )
		{
			ParagraphText item;
			
			item = new ParagraphText( text );
			item.Hyperlink = new C1Hyperlink( linkTarget );
			if(  style != null  )
				item.Style.br( style );
			a9( item );
			return item;
		}
		
				public ParagraphText aw( string text, RenderObject linkTarget )
		{
			ParagraphText item;
			
			item = new ParagraphText( text );
			item.Hyperlink = new C1Hyperlink( linkTarget );
			a9( item );
			return item;
		}
		
				public ParagraphText a3( string text, ParagraphObject linkTarget )
		{
			ParagraphText item;
			
			item = new ParagraphText( text );
			item.Hyperlink = new C1Hyperlink( linkTarget );
			a9( item );
			return item;
		}
		
				/// <summary>
				/// The image overloads follow the text ones: the hyperlink is set after the item is
				/// constructed and before it is added.
				/// </summary>
				public ParagraphImage ax( System.Drawing.Image image, string linkTarget )
		{
			ParagraphImage item;
			
			item = new ParagraphImage( image );
			item.Hyperlink = new C1Hyperlink( linkTarget );
			a9( item );
			return item;
		}
		
				public ParagraphImage a6( System.Drawing.Image image, C1LinkTarget linkTarget )
		{
			ParagraphImage item;
			
			item = new ParagraphImage( image );
			item.Hyperlink = new C1Hyperlink( linkTarget );
			a9( item );
			return item;
		}
		
				public ParagraphImage ay( System.Drawing.Image image, RenderObject linkTarget )
		{
			ParagraphImage item;
			
			item = new ParagraphImage( image );
			item.Hyperlink = new C1Hyperlink( linkTarget );
			a9( item );
			return item;
		}
		
				public ParagraphImage a8( System.Drawing.Image image, ParagraphObject linkTarget )
		{
			ParagraphImage item;
			
			item = new ParagraphImage( image );
			item.Hyperlink = new C1Hyperlink( linkTarget );
			a9( item );
			return item;
		}
		
				public ParagraphImage a7( System.Drawing.Image image )
		{
			ParagraphImage item;
			
			item = new ParagraphImage( image );
			a9( item );
			return item;
		}
		
				/// <summary>
				/// Sets only ImageName on the new item's link; no Image is passed.
				/// </summary>
				public ParagraphImage h( string imageName )
		{
			ParagraphImage item;
			
			item = new ParagraphImage( imageName );
			a9( item );
			return item;
		}
		
				/// <summary>
				/// Passes the style to the ParagraphImage constructor, which skips a null style.
				/// </summary>
				public ParagraphImage @as( System.Drawing.Image image, Style style )
		{
			ParagraphImage item;
			
			item = new ParagraphImage( image, style );
			a9( item );
			return item;
		}
		
				/// <summary>
				/// A direct cast of Owner, so it fails when the owner is not a RenderParagraph and
				/// returns null when Owner is null.
				/// </summary>
				public RenderParagraph RenderParagraph {
			get {
				return (RenderParagraph)Owner;
			}
		}
		
				/// <summary>
				/// The setter writes through List, so the validation and OnSet hooks run and the owner
				/// is updated.
				/// </summary>
				public ParagraphObject this[ int index ] {
			// Reading goes straight to InnerList and casts the result, without the hooks that the
			// setter goes through.
			get {
				return (ParagraphObject)InnerList[ index ];
			}
			set {
				List[ index ] = value;
			}
		}
	}
}
