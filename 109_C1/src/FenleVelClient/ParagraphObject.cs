/*
 * Base for the items that make up a paragraph's content. Each item knows its collection (owner),
 * an optional hyperlink and a style that is created when first read, and it finds the paragraph
 * and document it sits in through the owner. Subclasses report how many text characters they take
 * up through j, which TextLength exposes and PositionInText adds up. Copying goes through n, which
 * builds a new instance of the runtime type and then lets the virtual d copy the state; the
 * subclasses shown call base.d first.
 */
using System; using System.Xml; using System.Reflection; 
namespace C1.FenleVelClient
{
	[C1.FenleVelClient.Serialization.C1ClassSerialization( true )]
	internal abstract class ParagraphObject : IStyleOwner, ICloneable, IOwnedCollectionItem, IDocumentLocation {
		[C1.FenleVelClient.Serialization.C1ParentReference] 
		private ParagraphObjectCollection owner;
		
		[System.Xml.Serialization.XmlElement("Hyperlink")]
		[C1.FenleVelClient.Serialization.C1SerializeContent]
		private C1Hyperlink hyperlink;
		
		[C1.FenleVelClient.Serialization.C1ReferenceDest]
		[System.Xml.Serialization.XmlElement("Style")]
		private Style style;
		
				public ParagraphObject()
		{
		}
		
		/// <summary>
		/// Follows the ShouldSerialize naming pattern for Style. It returns false while style is
		/// null, so an item whose Style getter was never read skips it.
		/// </summary>
		protected bool ShouldSerializeStyle()
		{
			return style != null && ( !style.fh() || style.ChildCount > 0 );
		}
		
				/// <summary>
				/// Passes the item's own style to context.e only if one already exists, because
				/// reading Style here would create one.
				/// </summary>
				internal virtual void c( C1PrintDocument.gt context )
		{
			if(  style != null  )
				context.e( style );
		}

		internal ParagraphObjectCollection OwnerInt {
			get {
				return owner;
			}
			set {
				owner = value;
			}
		}
		
				/// <summary>
				/// The source's link is copied through e() rather than shared. A null source style
				/// sets this style to null; otherwise br is called on this item's Style getter,
				/// which first creates a style if there is none.
				/// </summary>
				public virtual void d( ParagraphObject source )
		{
			if(  source.Hyperlink != null  )
				hyperlink = source.Hyperlink.e();
			else
				hyperlink = null;
			if(  source.style != null  )
				Style.br( source.Style );
			else
				style = null;
		}
				
				/// <summary>
				/// Needs a public parameterless constructor on the runtime type, because
				/// GetConstructor returns null without one and the call then fails. The copy has no
				/// owner, since d does not copy it.
				/// </summary>
				public ParagraphObject n()
		{
			ConstructorInfo constructor;
			ParagraphObject copy;
			
			constructor = GetType().GetConstructor( BindingFlags.Instance | BindingFlags.Public, null, new Type[0], null );
			copy = (ParagraphObject)constructor.Invoke( new object[0] );
			copy.d( this );
			return copy;
		}

				public C1Hyperlink Hyperlink {
			get {
				return hyperlink;
			}
			set {
				hyperlink = value;
			}
		}
		
				/// <summary>
				/// Created on first read through Style.cm with this item as its owner, so reading
				/// Style leaves a non-null style behind.
				/// </summary>
				public Style Style {
			get {
				if(  style == null  )
					style = C1.FenleVelClient.Style.cm( this );
				return style;
			}
		}
		
				public ParagraphObjectCollection Owner {
			get {
				return owner;
			}
		}
		
				public RenderParagraph RenderParagraph {
			get {
				if(  owner != null  )
					return owner.RenderParagraph;
				
				return null;
			}
		}
		
				public C1PrintDocument Document {
			get {
				if(  RenderParagraph != null  )
					return RenderParagraph.Document;
				
				return null;
			}
		}
		
				public int IndexInOwner {
			get {
				if(  owner != null  )
					return owner.v( this );
				
				return -1;
			}
		}
		
				/// <summary>
				/// Adds up TextLength over the items before this one. For example, text "ab", then
				/// an image, then this item gives 2 + 1 = 3. If this item is not found in Owner,
				/// the loop ends with the total length of all items.
				/// </summary>
				public int PositionInText {
			get {
				int position;
				
				if(  Owner == null  )
					return -1;
				
				position = 0;
				foreach (ParagraphObject item in Owner)
				{
					if(  item == this  )
						break;
					
					position += item.TextLength;
				}
				
				return position;
			}
		}

		protected abstract int j();
		
				public int TextLength {
			get {
				return j();
			}
		}

		/// <summary>
		/// All three of these IStyleOwner lookups return null for paragraph items.
		/// </summary>
		object IStyleOwner.eq( int A_0 )
		{
			return null;
		}
		
		object IStyleOwner.eo( int A_0 )
		{
			return null;
		}
		
		object IStyleOwner.ep( int A_0 )
		{
			return null;
		}
		
		/// <summary>
		/// The ambient parent is the owning paragraph, or null when the item has no owner.
		/// </summary>
		IStyleOwner IStyleOwner.AmbientParent 
		{
			get {
				if(  RenderParagraph != null  )
					return RenderParagraph;
				
				return null;
			}
		}
		
		Style IStyleOwner.Style 
		{
			get {
				return Style;
			}
		}
		
		/// <summary>
		/// Dictionary and EmbeddedFonts are read straight from the owning paragraph through its
		/// IStyleOwner implementation.
		/// </summary>
		Dictionary IStyleOwner.Dictionary 
		{
			get {
				return ( (IStyleOwner)RenderParagraph ).Dictionary;
			}
		}
		
		EmbeddedFontCollection IStyleOwner.EmbeddedFonts 
		{
			get {
				return ( (IStyleOwner)RenderParagraph ).EmbeddedFonts;
			}
		}
		
		/// <summary>
		/// Cloning goes through n, so it has the same constructor requirement.
		/// </summary>
		object ICloneable.Clone()
		{
			return n();
		}

		object IOwnedCollectionItem.Owner 
		{
			get {
				return owner;
			}
			set {
				owner = (ParagraphObjectCollection)value;
			}
		}
	}
}
